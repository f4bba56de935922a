/*
 * Stand-in for the maker's template manager ElveRo.PG5.XmlTemplateManager (not to be had): loads the
 * device templates (Templates/*.xml beside this assembly) and answers what the program asks about
 * objects (controllers, extensions, modules), their slots and their property lists.
 *
 * Template files: <TemplateList structversion="1.0" contentversion="1.0"> holding
 *   <Object name="{category}.{type}" category="controller|controllereline|extension|module|onboardmodule"
 *           displayname="PCD3.M5540">
 *     <Description lang="en">...</Description>
 *     <SlotList><Category name="onboardio|onboardslots|slots">
 *       <Slot name="slot0" [visible="false"]>[<Default>fixed object</Default>]<Allowed>object or category</Allowed>...</Slot>
 *       <Slot name="expansion"><Allowed>...</Allowed></Slot></Category></SlotList>
 *     <PropertyList><Category name="..."><Item name="..."><Default>..</Default>[<Range min max/>]
 *       [<StringList lang="en"><StringItem value="..">text</StringItem></StringList>]</Item></Category></PropertyList>
 *   </Object>
 * Objects are found by full name ("module.pcd3e110") or short name ("pcd3e110").
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace ElveRo.PG5.XmlTemplateManager
{
    /// <summary>What the templates tell about one object.</summary>
    public class LanverexObjectData
    {
        /// <summary>Full object name.</summary>
        public string Name { get; set; }

        public string ShortName { get; set; }

        public string Category { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
    }

    public class LanverexObjectManager
    {
        private List<XmlElement> objects = new List<XmlElement>();
        private string language = "en";

        /// <summary>Folder of the template files: Templates beside this assembly.</summary>
        public static string TemplateFolder
        {
            get
            {
                var assemblyPath = new Uri(typeof(LanverexObjectManager).Assembly.CodeBase).LocalPath;
                var folder = Path.Combine(Path.GetDirectoryName(assemblyPath), "Templates");
                return Directory.Exists(folder) ? folder : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
            }
        }

        /// <summary>Loads every template file of the given versions; texts in the given language (falling back to "en").</summary>
        public bool LoadIndex(string language, VersionEx structVersion, VersionEx contentVersion)
        {
            // a new index replaces the old one at once: readers on other threads never see it half loaded
            var loaded = new List<XmlElement>();
            this.language = string.IsNullOrEmpty(language) ? "en" : language;

            var folder = TemplateFolder;
            if (!Directory.Exists(folder))
            {
                objects = loaded;
                return false;
            }

            foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
            {
                var doc = new XmlDocument();
                doc.Load(file);
                var root = doc.DocumentElement;
                if (!IsVersion(root, "structversion", structVersion) || !IsVersion(root, "contentversion", contentVersion))
                    continue;
                loaded.AddRange(root.SelectNodes("Object").Cast<XmlElement>());
            }
            objects = loaded;
            return loaded.Count > 0;
        }

        /// <summary>Objects of a category ("controller", "controllereline", ...) whose full name contains filter.</summary>
        public IEnumerable<LanverexObjectData> GetMultipleObjectsData(string filter, string type)
        {
            return objects.Where(o => (string.IsNullOrEmpty(type) || o.GetAttribute("category") == type)
                                      && (string.IsNullOrEmpty(filter) || o.GetAttribute("name").Contains(filter)))
                          .Select(ToData).ToList();
        }

        /// <summary>Full names of the objects a slot of a container accepts; null when the container has no such
        /// slot (an empty list for a numbered slot).</summary>
        public IEnumerable<string> GetObjectsAllowedInSlot(string containerName, string slotCategory, string slotName)
        {
            var container = Find(containerName);
            var slot = container == null
                           ? null
                           : container.SelectSingleNode(string.Format("SlotList/Category[@name='{0}']/Slot[@name='{1}']", slotCategory, slotName));
            if (slot == null)
                return slotName.StartsWith("slot") ? new List<string>() : null;

            var allowed = new List<string>();
            foreach (XmlNode allowedNode in slot.SelectNodes("Allowed"))
            {
                var name = allowedNode.InnerText.Trim();
                var ofCategory = objects.Where(o => o.GetAttribute("category") == name).ToList();
                if (ofCategory.Count == 0)
                    ofCategory = objects.Where(o => Matches(o, name)).Take(1).ToList();
                allowed.AddRange(ofCategory.Select(o => o.GetAttribute("name")).Where(n => !allowed.Contains(n)));
            }
            return allowed;
        }

        public LanverexObjectData GetObjectData(string name)
        {
            var obj = Find(name);
            return obj == null ? null : ToData(obj);
        }

        public string GetFullObjectNameFromObjectName(string name)
        {
            var obj = Find(name);
            return obj == null ? null : obj.GetAttribute("name");
        }

        public IEnumerable<string> GetAllFullObjectNamesFromObjectName(string name)
        {
            return objects.Where(o => Matches(o, name)).Select(o => o.GetAttribute("name")).ToList();
        }

        /// <summary>The node at xpath below the template's Object element ("." = the Object element); null when unknown.</summary>
        public XmlNode GetTemplateNode(string objectName, string xpath)
        {
            var obj = Find(objectName);
            return obj == null ? null : obj.SelectSingleNode(xpath);
        }

        /// <summary>Appends to objectElem the object's PropertyList in device-file form: Category[@name]/Item[@name]
        /// whose text is the template's default value.</summary>
        public void CreatePropertyListNode(string objectName, XmlElement objectElem)
        {
            var doc = objectElem.OwnerDocument;
            var propertyList = doc.CreateElement("PropertyList");
            var obj = Find(objectName);
            if (obj != null)
            {
                foreach (XmlElement templateCategory in obj.SelectNodes("PropertyList/Category"))
                {
                    var category = doc.CreateElement("Category");
                    category.SetAttribute("name", templateCategory.GetAttribute("name"));
                    foreach (XmlElement templateItem in templateCategory.SelectNodes("Item"))
                    {
                        var item = doc.CreateElement("Item");
                        item.SetAttribute("name", templateItem.GetAttribute("name"));
                        var defaultNode = templateItem.SelectSingleNode("Default");
                        item.InnerText = defaultNode == null ? string.Empty : defaultNode.InnerText;
                        category.AppendChild(item);
                    }
                    propertyList.AppendChild(category);
                }
            }
            objectElem.AppendChild(propertyList);
        }

        private static bool IsVersion(XmlElement root, string attribute, VersionEx expected)
        {
            return expected == null || expected.Equals(VersionEx.Parse(root.GetAttribute(attribute)));
        }

        private static string ShortName(XmlElement obj)
        {
            var name = obj.GetAttribute("name");
            var prefix = obj.GetAttribute("category") + ".";
            return name.StartsWith(prefix, StringComparison.Ordinal) ? name.Substring(prefix.Length) : name;
        }

        private static bool Matches(XmlElement obj, string name)
        {
            return string.Equals(obj.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(ShortName(obj), name, StringComparison.OrdinalIgnoreCase);
        }

        private XmlElement Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return objects.FirstOrDefault(o => string.Equals(o.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase))
                   ?? objects.FirstOrDefault(o => Matches(o, name));
        }

        private LanverexObjectData ToData(XmlElement obj)
        {
            var description = obj.SelectSingleNode(string.Format("Description[@lang='{0}']", language))
                              ?? obj.SelectSingleNode("Description[@lang='en']");
            return new LanverexObjectData
                {
                    Name = obj.GetAttribute("name"),
                    ShortName = ShortName(obj),
                    Category = obj.GetAttribute("category"),
                    DisplayName = obj.GetAttribute("displayname"),
                    Description = description == null ? string.Empty : description.InnerText
                };
        }
    }
}

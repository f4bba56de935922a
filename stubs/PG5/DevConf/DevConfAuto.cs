/*
 * Stand-in for the maker's library ElveRo.PG5.DevConfAuto (not to be had): builds and fills the device
 * document (DevDocument, .saiadev) of a controller from the device templates.
 *
 * Structure written (names of slots and categories as in the templates):
 *   <LanverexObjectData>
 *     <Object name="{controller}">
 *       <SlotList>
 *         <Category name="this"><Slot name="this"><Object name="{controller}"><PropertyList/></Object></Slot></Category>
 *         <Category name="onboardio"><Slot name="slot0"><Object name="{module}"><PropertyList/></Object></Slot>...</Category>
 *         <Category name="onboardslots">
 *           <Slot name="slot0"><Object name="" /></Slot>...                       (empty slot: empty name)
 *           <Slot name="expansion"><Object name="{extension}"><PropertyList/>
 *             <SlotList><Category name="slots"><Slot name="slot0">...</Slot>...<Slot name="expansion">...</Slot></Category></SlotList>
 *           </Object></Slot>
 *         </Category>
 *       </SlotList>
 *     </Object>
 *   </LanverexObjectData>
 * PropertyList in device-file form: Category/Item[@name] whose text is the value (from CreatePropertyListNode).
 * Slot paths: "category.slot" pairs from the controller joined with '.', e.g. "this.this", "onboardio.slot0",
 * "onboardslots.slot3", "onboardslots.expansion.slots.slot1".
 */
using System.Xml;
using ElveRo.PG5.DeviceConfigurator;
using ElveRo.PG5.XmlTemplateManager;
using ElveRo.PG5.XMLTools;

namespace ElveRo.PG5.DevConfAuto
{
    public interface IDevConfAuto
    {
        DevDocument CreateDevice(string controllerName);

        bool PutObjectInSlot(DevDocument document, string objectName, string slotPath, bool askUser);

        bool PutObjectInSlot(DevDocument document, string objectName, int absoluteSlotIdx, bool askUser);

        string GetCompleteSlotPathFromOnboardSlotPosition(DevDocument document, int absoluteSlotIdx);

        bool SetPropertyValue(DevDocument document, string slotPath, string subPath, string propertyName, string value, bool force);
    }

    public class DevConfAuto : IDevConfAuto
    {
        private static readonly object syncRoot = new object();
        private static LanverexObjectManager sharedManager;

        private readonly LanverexObjectManager manager;

        /// <summary>Uses a template manager of its own, loaded once (templates in English).</summary>
        public DevConfAuto()
        {
            lock (syncRoot)
            {
                if (sharedManager == null)
                {
                    VersionEx structVersion, contentVersion;
                    LanverexLib.GetTemplateVersion(out structVersion, out contentVersion);
                    var m = new LanverexObjectManager();
                    m.LoadIndex("en", structVersion, contentVersion);
                    sharedManager = m;
                }
                manager = sharedManager;
            }
        }

        public DevConfAuto(LanverexObjectManager objectManager)
        {
            manager = objectManager;
        }

        /// <summary>The device document of a controller with its fixed and onboard modules; null when the template is unknown.</summary>
        public DevDocument CreateDevice(string controllerName)
        {
            var template = manager.GetTemplateNode(controllerName, ".") as XmlElement;
            if (template == null)
                return null;

            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            var root = doc.AppendChild(doc.CreateElement(DevDocument.RootName));
            var device = (XmlElement)root.AppendChild(doc.CreateElement("Object"));
            device.SetAttribute("name", controllerName);

            var slotList = device.AppendChild(doc.CreateElement("SlotList"));
            var thisCategory = (XmlElement)slotList.AppendChild(doc.CreateElement("Category"));
            thisCategory.SetAttribute("name", "this");
            var thisSlot = (XmlElement)thisCategory.AppendChild(doc.CreateElement("Slot"));
            thisSlot.SetAttribute("name", "this");
            var thisObject = (XmlElement)thisSlot.AppendChild(doc.CreateElement("Object"));
            thisObject.SetAttribute("name", controllerName);
            manager.CreatePropertyListNode(controllerName, thisObject);

            AppendSlots(device, template, (XmlElement)slotList);

            var data = manager.GetObjectData(controllerName);
            return new DevDocument(doc, data == null ? string.Empty : data.Category);
        }

        public bool PutObjectInSlot(DevDocument document, string objectName, string slotPath, bool askUser)
        {
            var slot = DevTool.FindSlotByPath(document.GetDeviceElement(), slotPath);
            if (slot == null)
                return false;

            var objectElem = slot.SelectSingleNode("Object") as XmlElement;
            if (objectElem == null)
                objectElem = (XmlElement)slot.AppendChild(slot.OwnerDocument.CreateElement("Object"));
            return FillObject(objectElem, objectName);
        }

        public bool PutObjectInSlot(DevDocument document, string objectName, int absoluteSlotIdx, bool askUser)
        {
            var path = GetCompleteSlotPathFromOnboardSlotPosition(document, absoluteSlotIdx);
            return path != null && PutObjectInSlot(document, objectName, path, askUser);
        }

        /// <summary>Path of the pluggable slot at an absolute position: the controller's slots, then those of each extension.</summary>
        public string GetCompleteSlotPathFromOnboardSlotPosition(DevDocument document, int absoluteSlotIdx)
        {
            XmlNode container = document.GetDeviceElement();
            var category = "onboardslots";
            var prefix = string.Empty;
            while (container != null && absoluteSlotIdx >= 0)
            {
                var categoryPath = string.Format("SlotList/Category[@name='{0}']/", category);
                var slots = container.SelectNodes(categoryPath + "Slot[starts-with(@name,'slot')]");
                if (absoluteSlotIdx < slots.Count)
                    return prefix + category + "." + slots[absoluteSlotIdx].Attributes["name"].Value;

                absoluteSlotIdx -= slots.Count;
                container = container.SelectSingleNode(categoryPath + "Slot[@name='expansion']/Object[@name!='']");
                prefix += category + ".expansion.";
                category = "slots";
            }
            return null;
        }

        public bool SetPropertyValue(DevDocument document, string slotPath, string subPath, string propertyName, string value, bool force)
        {
            var slot = DevTool.FindSlotByPath(document.GetDeviceElement(), slotPath);
            return slot != null && DevTool.SetPropertyValueStringOfSlot(slot, propertyName, value);
        }

        /// <summary>Makes objectElem the object objectName: its PropertyList and, for a container, its slots.</summary>
        private bool FillObject(XmlElement objectElem, string objectName)
        {
            var template = manager.GetTemplateNode(objectName, ".") as XmlElement;
            if (template == null)
                return false;

            objectElem.RemoveAll();
            objectElem.SetAttribute("name", objectName);
            manager.CreatePropertyListNode(objectName, objectElem);

            if (template.SelectSingleNode("SlotList/Category/Slot") != null)
            {
                var slotList = (XmlElement)objectElem.AppendChild(objectElem.OwnerDocument.CreateElement("SlotList"));
                AppendSlots(objectElem, template, slotList);
            }
            return true;
        }

        /// <summary>Copies the template's slot categories (numbered slots first, then the others such as the expansion
        /// slot); a slot with a Default gets that object.</summary>
        private void AppendSlots(XmlElement objectElem, XmlElement template, XmlElement slotList)
        {
            var doc = objectElem.OwnerDocument;
            foreach (XmlElement templateCategory in template.SelectNodes("SlotList/Category[@name!='this']"))
            {
                var category = (XmlElement)slotList.AppendChild(doc.CreateElement("Category"));
                category.SetAttribute("name", templateCategory.GetAttribute("name"));

                var numbered = templateCategory.SelectNodes("Slot[starts-with(@name,'slot')]");
                var others = templateCategory.SelectNodes("Slot[not(starts-with(@name,'slot'))]");
                foreach (var templateSlots in new[] { numbered, others })
                {
                    foreach (XmlElement templateSlot in templateSlots)
                    {
                        var slot = (XmlElement)category.AppendChild(doc.CreateElement("Slot"));
                        slot.SetAttribute("name", templateSlot.GetAttribute("name"));
                        var obj = (XmlElement)slot.AppendChild(doc.CreateElement("Object"));
                        obj.SetAttribute("name", string.Empty);

                        var defaultNode = templateSlot.SelectSingleNode("Default");
                        if (defaultNode != null && defaultNode.InnerText.Trim() != string.Empty)
                            FillObject(obj, defaultNode.InnerText.Trim());
                    }
                }
            }
        }
    }
}

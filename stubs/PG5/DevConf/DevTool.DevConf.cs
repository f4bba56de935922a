/*
 * Stand-in for the maker's library ElveRo.PG5.XMLTools.DevTool (not to be had): the members that work on
 * a whole device document (slot paths, property values of a slot). Structure and path form: see
 * ../DevConf/DevConfAuto.cs. The members reading a single slot for the templates are in ../TemplateManager/DevTool.cs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace ElveRo.PG5.XMLTools
{
    public static partial class DevTool
    {
        /// <summary>The controller's Object element of the device document being worked on.</summary>
        public static XmlElement xDeviceRoot;

        /// <summary>The Slot element at a slot path below xDeviceRoot (e.g. "this.this"); null if there is none.</summary>
        public static XmlNode GetSlotObject(string slotPath)
        {
            return FindSlotByPath(xDeviceRoot, slotPath);
        }

        /// <summary>Path of the empty expansion slot at the end of the chain controller - extensions; null if the
        /// last container has no expansion slot.</summary>
        public static string GetLastExpansionSlotFullPath()
        {
            XmlNode container = xDeviceRoot;
            var category = "onboardslots";
            var path = string.Empty;
            while (container != null)
            {
                var expansion = container.SelectSingleNode(string.Format("SlotList/Category[@name='{0}']/Slot[@name='expansion']", category));
                if (expansion == null)
                    return null;
                path += category + ".expansion";
                container = expansion.SelectSingleNode("Object[@name!='']");
                if (container == null)
                    return path;
                path += ".";
                category = "slots";
            }
            return null;
        }

        /// <summary>Slot path of a Slot element (inverse of GetSlotObject).</summary>
        public static string GetSlotFullPathFromSlotNode(XmlNode slotNode)
        {
            var parts = new List<string>();
            var node = slotNode;
            while (node != null && node.Name == "Slot" && node.ParentNode != null)
            {
                var category = node.ParentNode;
                parts.Insert(0, category.Attributes["name"].Value + "." + node.Attributes["name"].Value);
                var owner = category.ParentNode == null ? null : category.ParentNode.ParentNode;
                node = owner == null ? null : owner.ParentNode;
            }
            return string.Join(".", parts);
        }

        public static bool SetPropertyValueIntOfSlot(XmlNode slotNode, string propertyName, int value)
        {
            return SetPropertyValueStringOfSlot(slotNode, propertyName, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Sets the value of the property of the slot's object; false if the object has no such property.</summary>
        public static bool SetPropertyValueStringOfSlot(XmlNode slotNode, string propertyName, string value)
        {
            var item = slotNode.SelectSingleNode(string.Format("Object/PropertyList/Category/Item[@name='{0}']", propertyName));
            if (item == null)
                return false;
            item.InnerText = value;
            return true;
        }

        /// <summary>The Slot element at a slot path ("category.slot" pairs) below a device's Object element.</summary>
        internal static XmlNode FindSlotByPath(XmlNode device, string slotPath)
        {
            if (device == null || string.IsNullOrEmpty(slotPath))
                return null;
            var parts = slotPath.Split('.');
            if (parts.Length % 2 != 0)
                return null;

            XmlNode current = device;
            XmlNode slot = null;
            for (var i = 0; i < parts.Length; i += 2)
            {
                if (current == null)
                    return null;
                slot = current.SelectSingleNode(string.Format("SlotList/Category[@name='{0}']/Slot[@name='{1}']", parts[i], parts[i + 1]));
                if (slot == null)
                    return null;
                current = slot.SelectSingleNode("Object");
            }
            return slot;
        }
    }
}

/*
 * Stand-in for the maker's library ElveRo.PG5.XMLTools, class PropTool (not to be had): writes
 * property values in an XML property node (Item elements named by @name, the value in their Value child).
 */
using System.Xml;

namespace ElveRo.PG5.XMLTools
{
    public static class PropTool
    {
        private static XmlElement root;

        /// <summary>The property node the following calls work on.</summary>
        public static XmlElement xPropertiesRoot
        {
            set { root = value; }
        }

        /// <summary>Sets the value of the item named <paramref name="itemName"/>; true when the value changed.</summary>
        public static bool SetPropertyValueString(string itemName, string value)
        {
            if (root == null || itemName.IndexOf('\'') >= 0) return false;
            XmlElement item = root.SelectSingleNode(".//Item[@name='" + itemName + "']") as XmlElement;
            if (item == null) return false;
            XmlNode valueNode = item.SelectSingleNode("Value") ?? item.AppendChild(item.OwnerDocument.CreateElement("Value"));
            if (valueNode.InnerText == value) return false;
            valueNode.InnerText = value;
            return true;
        }
    }
}

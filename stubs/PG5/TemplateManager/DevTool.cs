/*
 * Stand-in for the maker's library ElveRo.PG5.XMLTools.DevTool (not to be had): the members that read and
 * write the property values of one Slot element in device-file form
 * (Slot/Object/PropertyList/Category/Item[@name] whose text is the value). Symbol properties
 * ("flagsymbols{n}", "registersymbols{n}") hold tab-separated triplets: name, comment, data type.
 * The members working on a whole device document are in ../DevConf/DevTool.DevConf.cs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace ElveRo.PG5.XMLTools
{
    public static partial class DevTool
    {
        private static readonly Regex slotPrefix = new Regex(@"^Slot\d+_");

        /// <summary>Makes the default symbol names of the slot's object specific to a slot: "Slot{nn}_{name}".</summary>
        public static void UpdateIOSymbolNames(XmlElement slotNode, int slot)
        {
            var symbolItems = slotNode.SelectNodes(
                "Object/PropertyList/Category[starts-with(@name,'mediamapping')]/Item[contains(@name,'symbols')]");
            foreach (XmlNode item in symbolItems)
            {
                string[] names, comments, types;
                SplitSymbols(item.InnerText, out names, out comments, out types);
                for (var i = 0; i < names.Length; i++)
                {
                    if (names[i] != string.Empty)
                        names[i] = string.Format("Slot{0:00}_{1}", slot, slotPrefix.Replace(names[i], string.Empty));
                }
                item.InnerText = JoinSymbols(names, comments, types);
            }
        }

        /// <summary>The value of a property of the slot's object; null if it has no such property.</summary>
        public static string GetPropertyValueStringFromSlot(XmlNode slotNode, string propertyName)
        {
            var item = FindSlotProperty(slotNode, propertyName);
            return item == null ? null : item.InnerText;
        }

        /// <summary>The symbols of a symbol property (empty arrays if there is none); missing parts are "".</summary>
        public static void GetPropertyValueSymbolsFromSlot(XmlNode slotNode, string propertyName, out string[] names,
                                                           out string[] comments, out string[] types)
        {
            var item = FindSlotProperty(slotNode, propertyName);
            if (item == null)
            {
                names = comments = types = new string[0];
                return;
            }
            SplitSymbols(item.InnerText, out names, out comments, out types);
        }

        public static void SetPropertyValueSymbolsFromSlot(XmlNode slotNode, string propertyName, string[] names,
                                                           string[] comments, string[] types)
        {
            var item = FindSlotProperty(slotNode, propertyName);
            if (item != null)
                item.InnerText = JoinSymbols(names, comments, types);
        }

        private static XmlNode FindSlotProperty(XmlNode slotNode, string propertyName)
        {
            return slotNode.SelectSingleNode(string.Format("Object/PropertyList/Category/Item[@name='{0}']", propertyName));
        }

        private static void SplitSymbols(string text, out string[] names, out string[] comments, out string[] types)
        {
            var parts = text.Split('\t');
            var count = (parts.Length + 2) / 3;
            names = new string[count];
            comments = new string[count];
            types = new string[count];
            for (var i = 0; i < count; i++)
            {
                names[i] = parts[3 * i];
                comments[i] = 3 * i + 1 < parts.Length ? parts[3 * i + 1] : string.Empty;
                types[i] = 3 * i + 2 < parts.Length ? parts[3 * i + 2] : string.Empty;
            }
        }

        private static string JoinSymbols(string[] names, string[] comments, string[] types)
        {
            return string.Join("\t", names.Select((name, i) => string.Join("\t",
                name ?? string.Empty,
                comments != null && i < comments.Length ? comments[i] ?? string.Empty : string.Empty,
                types != null && i < types.Length ? types[i] ?? string.Empty : string.Empty)));
        }
    }
}

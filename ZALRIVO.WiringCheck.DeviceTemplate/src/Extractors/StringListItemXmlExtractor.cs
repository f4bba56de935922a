/*
 * Fills a SelectionOption with items of type T read from an item node's StringList entries.
 * Consider decides whether visible, hidden or all entries are taken. The template language is
 * preferred, with English as the fallback.
 */
using System;
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors {
	public class StringListItemXmlExtractor<T> : IXmlExtractor<SelectionOption> where T : ISelectableItem {
		private SelectionOption selection;

		public StringListItemXmlExtractor() {
			Consider = ConsiderFlags.NonHidden;
		}

		public ConsiderFlags Consider { get; set; }

		public void Extract(XmlNode itemNode, SelectionOption itemSelection) {
			selection = itemSelection;

			selection.Name = itemNode.Attributes["name"].Value;
			selection.DefaultItem = itemNode.SelectSingleNode("Default").InnerText;

			string stringListRestriction;
			// Any Consider value other than the two exact combinations tested here selects only
			// hidden entries.
			if (Consider == (ConsiderFlags.NonHidden | ConsiderFlags.Hidden))
				stringListRestriction = "StringList[@lang='{0}']/StringItem";
			else if (Consider == ConsiderFlags.NonHidden)
				stringListRestriction = "StringList[@lang='{0}']/StringItem[not(@visible='false')]";
			else stringListRestriction = "StringList[@lang='{0}']/StringItem[@visible='false']";
			foreach (XmlNode item in GetTranslatedStringListNodes(itemNode, stringListRestriction)) {
				var selectableItem = Activator.CreateInstance<T>();
				selectableItem.Name = item.Attributes["value"].Value;
				selectableItem.DisplayName = item.InnerText;
				itemSelection.SelectableItems.Add(selectableItem);
				// The default is matched against the value attribute, not the displayed text. If
				// several entries share that value, the last one becomes selected.
				if (selection.DefaultItem == selectableItem.Name)
					itemSelection.SelectedItem = selectableItem;
			}
		}

		private static XmlNodeList GetTranslatedStringListNodes(XmlNode itemNode, string formattedString) {
			var nodeList = itemNode.SelectNodes(string.Format(formattedString, SingletonTemplateMgr.TemplateLanguage));
			// English is used only when the template language yields no entries at all.
			if (nodeList != null && nodeList.Count > 0)
				return nodeList;

			return itemNode.SelectNodes(string.Format(formattedString, "en"));
		}
	}
}

/*
 * Attaches digital input mode options to the module's Digital IOs, one option for each 'mode' item
 * in the digitalinput category. The name of each mode item yields an index range. The matching
 * filtertime item supplies a debounce selection (non-hidden entries) and a release selection
 * (hidden entries). The combined option goes to every Digital IO whose Index lies in that range.
 */
namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
	using System.Linq;
	using System.Xml;
	using DeviceModel.Element;
	using DeviceModel.InputOutput;
	using DeviceModel.PropertyItem;
	using Infrastructure.Interfaces;

	public class DigitalInExtractor : IXmlExtractor<Module>
	{
		/// <summary>
		/// Shared across all iterations, and its Consider flag is stateful, so each Extract call
		/// depends on the flag value set just before it.
		/// </summary>
		private readonly StringListItemXmlExtractor<SelectableItem> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
		private XmlNode propertyListNode;
		private Module module;

		public void Extract(XmlNode propertyListNode, Module module)
		{
			this.propertyListNode = propertyListNode;
			this.module = module;

			var modeNodePath = "Category[@name='digitalinput']/Item[starts-with(@name, 'mode')]";
			var modeNodes = this.propertyListNode.SelectNodes(modeNodePath);
			if (modeNodes == null)
			{
				return;
			}

			foreach (XmlNode modeNode in modeNodes)
			{
				var nameAttr = modeNode.Attributes["name"].Value;
				var rangeExtractor = new RangeFromStringExtractor();
				var range = new Range();
				rangeExtractor.Extract(nameAttr, range);

				// E.g. a range with From 0 and To 3 gives 'filtertime0to3'; a mode item without
				// this matching time item is skipped entirely.
				var filterTimeName = string.Format("filtertime{0}to{1}", range.From, range.To);
				var timeNodePath = string.Format("Category[@name='digitalinput']/Item[@name='{0}']", filterTimeName);
				var timeNode = this.propertyListNode.SelectSingleNode(timeNodePath);
				if (timeNode == null)
				{
					continue;
				}

				// Set again on every pass because the previous pass left the flag at Hidden.
				this.selectionExtractor.Consider = ConsiderFlags.NonHidden;
				var switchMode = new SelectionOption(Infrastructure.Resources.Language.TextMode);
				this.selectionExtractor.Extract(modeNode, switchMode);

				var debounceTime = new SelectionOption(Infrastructure.Resources.Language.TextFilterTime);
				this.selectionExtractor.Extract(timeNode, debounceTime);

				// The same time node is read a second time, now taking only its hidden entries, so
				// debounce and release both come from one item.
				this.selectionExtractor.Consider = ConsiderFlags.Hidden;
				var releaseTime = new SelectionOption(Infrastructure.Resources.Language.TextFilterTime);
				this.selectionExtractor.Extract(timeNode, releaseTime);

				this.ExtractSwitchTypes();

				var modeOption = new DigitalInputModeOption(switchMode, debounceTime, releaseTime);
				
				// Both bounds are inclusive, and all matching IOs receive the same option
				// instance, so a selection made on one shows on every IO in the range.
				var digitalInputs = this.module.Ios.OfType<Digital>().Where(d => d.Index >= range.From && d.Index <= range.To);
				foreach (var digitalInput in digitalInputs)
				{
					digitalInput.IoOptions.Add(modeOption);
				}
			}
		}

		private void ExtractSwitchTypes()
		{
		}
	}
}

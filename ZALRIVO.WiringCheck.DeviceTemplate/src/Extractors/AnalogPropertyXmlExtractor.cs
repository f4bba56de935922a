/*
 * Adds range, reset and filter options to each analog IO of a module, skipping IOs used as
 * AnalogDigital. The options come from the property-list Category whose name is built from the
 * IO's direction and index. Extract stores the module, the current IO and its category node in
 * fields before it calls the three private helpers, so those helpers only work inside that loop.
 * Each helper returns null when its items are absent, and Extract decides how the non-null results
 * are combined before it adds them to IoOptions.
 */
using System.Linq;
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceTemplate.Helpers;
using ZALRIVO.WiringCheck.Infrastructure.Resources;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors {
	public class AnalogPropertyXmlExtractor : IXmlExtractor<Module> {
		private readonly IXmlExtractor<MinMaxValidator> minMaxExtractor = new MinMaxValidatorXmlExtractor();
		/// <summary>
		/// Each helper reassigns this field before using it, so it holds whichever
		/// StringListItemXmlExtractor the last helper created.
		/// </summary>
		private IXmlExtractor<SelectionOption> selectionExtractor;
		private string propertyName;
		private XmlNode currentCategoryNode;
		private Module module;
		private Analog currentAnalogIo;

		public void Extract(XmlNode propertyListNode, Module module) {
			this.module = module;
			foreach (var analogIo in module.Ios.OfType<Analog>().Where(io => io.Usage != IoUsage.AnalogDigital)) {
				currentAnalogIo = analogIo;
				// For example, an output with Index 2 gives analogueoutput2. An IO with no
				// matching Category gets no options.
				propertyName = string.Format("analogue{0}{1}", analogIo.IsInput ? "input" : "output", analogIo.Index);
				currentCategoryNode = propertyListNode.SelectSingleNode(string.Format("Category[@name='{0}']", propertyName));
				if (currentCategoryNode == null)
					continue;

				var rangeItem = ExtractRangeItem();
				var resetItem = ExtractResetItem();
				// A reset that has a mode is merged with a range into one AnalogOutputResetOption,
				// and this applies to inputs as well as outputs. A plain reset value is never
				// merged; it is added beside the range.
				if (resetItem is ResetOption && rangeItem != null)
					analogIo.IoOptions.Add(new AnalogOutputResetOption(rangeItem, resetItem as ResetOption));
				else {
					if (rangeItem != null)
						analogIo.IoOptions.Add(rangeItem);
					if (resetItem != null)
						analogIo.IoOptions.Add(resetItem);
				}

				var filterItem = ExtractFilterItem();
				if (filterItem != null)
					analogIo.IoOptions.Add(filterItem);
			}
		}

		private RangeSelectionOption ExtractRangeItem() {
			var minNode = currentCategoryNode.SelectSingleNode("Item[starts-with(@name, 'min')]");
			var maxNode = currentCategoryNode.SelectSingleNode("Item[starts-with(@name, 'max')]");
			var rangeNode = currentCategoryNode.SelectSingleNode("Item[starts-with(@name, 'range')]");
			// All three items are required; if any one is missing, the IO gets no range option.
			if (minNode == null || maxNode == null || rangeNode == null)
				return null;

			var minName = minNode.Attributes["name"].Value;
			var minValidator = new MinMaxValidator();
			minMaxExtractor.Extract(minNode, minValidator);

			var maxName = maxNode.Attributes["name"].Value;
			var maxValidator = new MinMaxValidator();
			minMaxExtractor.Extract(maxNode, maxValidator);

			var rangeItem = new RangeSelectionOption(Language.TextRange);
			selectionExtractor = new StringListItemXmlExtractor<RangeItem>();
			selectionExtractor.Extract(rangeNode, rangeItem);
			// Each listed range takes its unit, converter, default min and max, and whether the
			// user may edit them, from the helper table keyed by the item's value name and the
			// module type. The two validators built above are shared by every item.
			foreach (var item in rangeItem.SelectableItems.OfType<RangeItem>()) {
				var itemProp = TemplateRangeHelper.AnalogStringItemDict[item.Name][module.Type];

				item.Unit = itemProp.Unit;
				item.UserDefinedMinMax = itemProp.WriteEnabled;
				item.Converter = itemProp.Converter;

				item.MinName = minName;
				item.MinDisplayName = Language.LabelMinValue;
				item.MinValue = itemProp.Min;
				item.DefaultMinValue = itemProp.Min;
				item.MinValidator = minValidator;

				item.MaxName = maxName;
				item.MaxDisplayName = Language.LabelMaxValue;
				item.MaxValue = itemProp.Max;
				item.DefaultMaxValue = itemProp.Max;
				item.MaxValidator = maxValidator;
			}

			return rangeItem;
		}

		private IoOption ExtractResetItem() {
			// Hidden reset items (visible='false') are ignored, so an IO whose reset item is
			// hidden gets no reset option at all.
			var resetItemName = string.Format("Item[starts-with(@name, 'reset{0}') and not(@visible='false')]", currentAnalogIo.IsInput ? "input" : "output");
			var resetValueNode = currentCategoryNode.SelectSingleNode(resetItemName);
			if (resetValueNode == null)
				return null;

			var resetValue = new LinkableResetValue { DisplayName = Language.LabelResetValue };
			var valueOptionExtractor = new ValueOptionExtractor();
			valueOptionExtractor.Extract(resetValueNode, resetValue);

			var resetTypeNode = currentCategoryNode.SelectSingleNode("Item[starts-with(@name, 'resetmode')]");
			// Without a reset mode item, the bare LinkableResetValue is returned, and Extract adds
			// it on its own.
			if (resetTypeNode == null)
				return resetValue;

			var resetType = new SelectionOption(Language.TextResetMode);
			selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
			selectionExtractor.Extract(resetTypeNode, resetType);

			return new ResetOption(resetType, resetValue);
		}

		private SelectionOption ExtractFilterItem() {
			var filterModeNode = currentCategoryNode.SelectSingleNode("Item[starts-with(@name, 'filtermode')]");
			// Because 'filter' is also a prefix of 'filtermode', this finds the first such Item in
			// document order and is non-null whenever filterModeNode is. The caption only records
			// whether a filtermode item exists.
			var filterNode = currentCategoryNode.SelectSingleNode("Item[starts-with(@name, 'filter')]");
			if (filterNode == null && filterModeNode == null)
				return null;

			var filterItem = new SelectionOption(filterModeNode != null ? Language.TextFilterMode : Language.TextFilter);
			selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
			selectionExtractor.Extract(filterNode, filterItem);

			return filterItem;
		}
	}
}

/*
 * Adds a range option to each universal Analog IO that has a universalinput{Index} or
 * universaloutput{Index} category. The template's first min and max items supply only the names
 * and validators. Unit, converter, write permission and the min and max values come from
 * TemplateRangeHelper's table for the 'specific-universal' entry and the module type.
 */
namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
	using System;
	using System.Linq;
	using System.Xml;
	using DeviceModel.Element;
	using DeviceModel.InputOutput;
	using DeviceModel.PropertyItem;
	using DeviceTemplate.Helpers;
	using Infrastructure.Interfaces;
	using Infrastructure.Resources;

	public class UniversalPropertyXmlExtractor : IXmlExtractor<Module>
	{
		private readonly IXmlExtractor<MinMaxValidator> minMaxExtractor = new MinMaxValidatorXmlExtractor();
		private Analog currentUniversalAnalog;
		private string propertyName;
		private XmlNode currentCategoryNode;
		private Module module;

		public void Extract(XmlNode propertyListNode, Module module)
		{
			this.module = module;
			var universalAnalogs = module.Ios.OfType<Analog>().Where(a => a.Usage == IoUsage.Universal);
			foreach (var universalAnalog in universalAnalogs)
			{
				this.currentUniversalAnalog = universalAnalog;
				// E.g. an input with Index 2 reads category 'universalinput2', and an output with
				// Index 0 reads 'universaloutput0'.
				this.propertyName = string.Format("universal{0}{1}", universalAnalog.IsInput ? "input" : "output", universalAnalog.Index);
				this.currentCategoryNode = propertyListNode.SelectSingleNode(string.Format("Category[@name='{0}']", this.propertyName));
				if (this.currentCategoryNode == null)
				{
					continue;
				}

				var rangeSelectionOption = this.ExtractRangeItem();
				if (rangeSelectionOption != null)
				{
					this.currentUniversalAnalog.IoOptions.Add(rangeSelectionOption);
				}
			}
		}

		private RangeSelectionOption ExtractRangeItem()
		{
			// Takes the first Item whose name starts with min and the first whose name starts with
			// max; without both, the IO gets no range option.
			var minItemNode = this.currentCategoryNode.SelectSingleNode("Item[starts-with(@name, 'min')]");
			var maxItemNode = this.currentCategoryNode.SelectSingleNode("Item[starts-with(@name, 'max')]");
			if (minItemNode == null || maxItemNode == null)
			{
				return null;
			}

			var minNodeName = minItemNode.Attributes["name"].Value;
			var minValidator = new MinMaxValidator();
			this.minMaxExtractor.Extract(minItemNode, minValidator);

			var maxNodeName = maxItemNode.Attributes["name"].Value;
			var maxValidator = new MinMaxValidator();
			this.minMaxExtractor.Extract(maxItemNode, maxValidator);

			var stringItem = new UniqueRangeItem();
			stringItem.Name = "specific-universal";
			stringItem.DisplayName = "Specific Universal";

			// Looked up first by the fixed item name, then by module type, so the table must hold
			// that pair for this IO to get its properties.
			var analogStringItemProps = TemplateRangeHelper.AnalogStringItemDict[stringItem.Name][this.module.Type];
			stringItem.Unit = analogStringItemProps.Unit;
			stringItem.UserDefinedMinMax = analogStringItemProps.WriteEnabled;
			stringItem.Converter = analogStringItemProps.Converter;

			stringItem.MinName = minNodeName;
			stringItem.MinDisplayName = Language.LabelMinValue;
			// Current and default limits start equal, and both come from the table rather than the
			// template.
			stringItem.MinValue = analogStringItemProps.Min;
			stringItem.DefaultMinValue = analogStringItemProps.Min;
			stringItem.MinValidator = minValidator;
			stringItem.MaxName = maxNodeName;
			stringItem.MaxDisplayName = Language.LabelMaxValue;
			stringItem.MaxValue = analogStringItemProps.Max;
			stringItem.DefaultMaxValue = analogStringItemProps.Max;
			stringItem.MaxValidator = maxValidator;

			// Holds one item that is also preselected, so the range choice has a single fixed
			// entry.
			var rangeSelection = new RangeSelectionOption(Language.TextRange);
			rangeSelection.SelectableItems.Add(stringItem);
			rangeSelection.SelectedItem = stringItem;
			return rangeSelection;
		}
	}
}

/*
 * Fills a value option from one template item: its limits go into a new validator, its name
 * attribute becomes the option name, and its integer Default sets both the default value and the
 * current value.
 */
namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
	using System.Xml;
	using DeviceModel.PropertyItem;
	using Infrastructure.Interfaces;

	public class ValueOptionExtractor : IXmlExtractor<ValueOption>
	{
		private readonly IXmlExtractor<MinMaxValidator> minMaxExtractor = new MinMaxValidatorXmlExtractor();

		public void Extract(XmlNode itemNode, ValueOption valueOption)
		{
			var minMaxValidator = new MinMaxValidator();
			this.minMaxExtractor.Extract(itemNode, minMaxValidator);
			var defaultValue = int.Parse(itemNode.SelectSingleNode("Default").InnerText);
			valueOption.DefaultValue = defaultValue;
			valueOption.Value = defaultValue;
			valueOption.MinMaxValidator = minMaxValidator;
			valueOption.Name = itemNode.Attributes["name"].Value;
		}
	}
}

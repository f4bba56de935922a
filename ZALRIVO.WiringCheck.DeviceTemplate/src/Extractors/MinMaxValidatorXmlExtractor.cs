/*
 * Copies the integer min and max attributes of the item's Range child into the validator;
 * int.Parse throws FormatException if either one is not a whole number.
 */
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors {
	public class MinMaxValidatorXmlExtractor : IXmlExtractor<MinMaxValidator> {
		public void Extract(XmlNode itemNode, MinMaxValidator validator) {
			var rangeNode = itemNode.SelectSingleNode("Range");
			var minValue = rangeNode.Attributes["min"].Value;
			var maxValue = rangeNode.Attributes["max"].Value;
			validator.Max = int.Parse(maxValue);
			validator.Min = int.Parse(minValue);
		}
	}
}

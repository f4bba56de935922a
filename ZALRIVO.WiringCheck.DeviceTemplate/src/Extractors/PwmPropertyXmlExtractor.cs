/*
 * Reads the pwmusage item of the pwm Category into one SelectionOption and adds that same instance
 * to every digital IO used for pulse width modulation, so all of them share one selection.
 */
using System.Linq;
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.Infrastructure.Resources;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors {
	public class PwmPropertyXmlExtractor : IXmlExtractor<Module> {
		private readonly IXmlExtractor<SelectionOption> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
		public void Extract(XmlNode propertyListNode, Module module) {
			var usageNode = propertyListNode.SelectSingleNode("Category[@name='pwm']/Item[@name='pwmusage']");
			// Without this item, no IO gets a PWM option.
			if (usageNode == null)
				return;

			var usageItem = new SelectionOption(Language.TextPwm);
			selectionExtractor.Extract(usageNode, usageItem);

			foreach (var io in module.Ios.OfType<Digital>().Where(dio => dio.Usage == IoUsage.PulseWidthModulation))
				io.IoOptions.Add(usageItem);
		}
	}
}

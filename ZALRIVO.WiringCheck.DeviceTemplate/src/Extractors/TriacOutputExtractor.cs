/*
 * Adds a type selection and a reset value to each analog IO of a module that has a
 * triacoutput{Index} Category. Extract stores the category in a field and then calls ExtractType
 * and ExtractReset. Each of those adds nothing when its item is missing.
 */
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using System.Linq;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors {
	public class TriacOutputExtractor : IXmlExtractor<Module> {
		/// <summary>
		/// Consider is left at its default, so only visible type entries are listed.
		/// </summary>
		private readonly IXmlExtractor<SelectionOption> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
		private XmlNode currentNode;
		public void Extract(XmlNode propertyListNode, Module module) {
			foreach (var analog in module.Ios.OfType<Analog>()) {
				string categoryName = string.Format("triacoutput{0}", analog.Index);
				currentNode = propertyListNode.SelectSingleNode(string.Format("Category[@name='{0}']", categoryName));
				if (currentNode == null)
					continue;
				ExtractType(analog);
				ExtractReset(analog);
			}
		}

		private void ExtractType(IInputOutput analog) {
			var outputNode = currentNode.SelectSingleNode("Item[starts-with(@name, 'type')]");
			if (outputNode == null)
				return;

			var outputSelection = new SelectionOption(Language.TextType);
			selectionExtractor.Extract(outputNode, outputSelection);
			analog.IoOptions.Add(outputSelection);
		}

		private void ExtractReset(Analog analog) {
			// A reset item marked visible='false' is ignored, so a hidden reset gives the IO no
			// reset value.
			var resetNode = currentNode.SelectSingleNode("Item[starts-with(@name, 'resetoutput') and not(@visible='false')]");
			if (resetNode == null)
				return;

			var resetValue = new LinkableResetValue { DisplayName = Language.LabelResetValue };
			var valueOptionExtractor = new ValueOptionExtractor();
			valueOptionExtractor.Extract(resetNode, resetValue);
			analog.IoOptions.Add(resetValue);
		}
	}
}

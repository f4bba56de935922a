/*
 * Builds a ChannelOption for each analog IO that has a channel{Index} Category holding both a
 * sensortype item and a measurementtype item. Extract sets the current category node in a field
 * and then calls ExtractChannelProperty. That method reads both selections with one shared
 * StringListItemXmlExtractor and splits the measurement types into three subsets.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.Infrastructure.Resources;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors {
	public class ChannelPropertyXmlExtractor : IXmlExtractor<Module> {
		private readonly StringListItemXmlExtractor<SelectableItem> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
		private XmlNode currentNode;
		public void Extract(XmlNode propertyListNode, Module module) {
			foreach (var analog in module.Ios.OfType<Analog>()) {
				string categoryName = string.Format("channel{0}", analog.Index);
				currentNode = propertyListNode.SelectSingleNode(string.Format("Category[@name='{0}']", categoryName));
				if (currentNode == null)
					continue;
				ExtractChannelProperty(analog);
			}
		}

		private void ExtractChannelProperty(Analog analog) {
			var sensortypeNode = currentNode.SelectSingleNode("Item[starts-with(@name, 'sensortype')]");
			var measurementtypeNode = currentNode.SelectSingleNode("Item[starts-with(@name, 'measurementtype')]");
			// Both items are needed; otherwise the IO gets no channel option.
			if (sensortypeNode == null || measurementtypeNode == null)
				return;

			var sensorTypeSelection = new SelectionOption(Language.TextSensorType);
			// Consider persists on the shared extractor, so it is set right before each Extract
			// call. Sensor types list only visible entries, while the measurement types below
			// include hidden ones.
			selectionExtractor.Consider = ConsiderFlags.NonHidden;
			selectionExtractor.Extract(sensortypeNode, sensorTypeSelection);

			var measurementTypeSelection = new SelectionOption(Language.TextMeasurementType);
			selectionExtractor.Consider = ConsiderFlags.NonHidden | ConsiderFlags.Hidden;
			selectionExtractor.Extract(measurementtypeNode, measurementTypeSelection);
			// Subsets are picked by value name: a suffix of wires, a suffix of comp, or exactly
			// voltage. An entry that matches none of these stays only in the full measurement
			// selection.
			var thermalItems = new SelectionOption(measurementTypeSelection)
			{ SelectableItems = new ObservableCollection<ISelectableItem>(measurementTypeSelection.SelectableItems.Where(item => item.Name.EndsWith("wires"))) };

			var resItems = new SelectionOption(measurementTypeSelection)
			{ SelectableItems = new ObservableCollection<ISelectableItem>(measurementTypeSelection.SelectableItems.Where(item => item.Name.EndsWith("comp"))) };

			var voltageItems = new SelectionOption(measurementTypeSelection)
			{ SelectableItems = new ObservableCollection<ISelectableItem>(measurementTypeSelection.SelectableItems.Where(item => item.Name == "voltage")) };

			var analogChannel = new ChannelOption(sensorTypeSelection, measurementTypeSelection, thermalItems, resItems, voltageItems);
			analog.IoOptions.Add(analogChannel);
		}
	}
}

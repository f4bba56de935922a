/*
 * Reads the enabledfilter item once into a single filter selection and adds that one instance to
 * every Digital IO, so they all share one filter setting; without the item the module is left
 * unchanged.
 */
namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
	using System.Linq;
	using System.Xml;
	using DeviceModel.Element;
	using DeviceModel.InputOutput;
	using DeviceModel.PropertyItem;
	using Infrastructure.Interfaces;
	using Infrastructure.Resources;

	public class FilterPropertyXmlExtractor : IXmlExtractor<Module>
	{
		private readonly IXmlExtractor<SelectionOption> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();

		public void Extract(XmlNode propertyListNode, Module module)
		{
			var filterItemNode = propertyListNode.SelectSingleNode("Category[@name='filter']/Item[@name='enabledfilter']");
			if (filterItemNode == null)
			{
				return;
			}

			var filterOption = new SelectionOption(Language.TextFilter);
			this.selectionExtractor.Extract(filterItemNode, filterOption);

			foreach (var digitalIo in module.Ios.OfType<Digital>())
			{
				digitalIo.IoOptions.Add(filterOption);
			}
		}
	}
}

/*
 * Gives each Digital IO of the module its own reset-state option, read from the digitalout item
 * named resetoutputstate{Index}; an IO without a visible item of that name gets none.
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

	public class DigitalOutExtractor : IXmlExtractor<Module>
	{
		private readonly IXmlExtractor<SelectionOption> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();

		public void Extract(XmlNode propertyListNode, Module module)
		{
			foreach (var digitalOutput in module.Ios.OfType<Digital>())
			{
				var itemName = string.Format("resetoutputstate{0}", digitalOutput.Index);
				// Items marked visible='false' count as absent; e.g. Index 2 looks for
				// 'resetoutputstate2'.
				var resetOutputStateNode = propertyListNode.SelectSingleNode(string.Format("Category[@name='digitalout']/Item[@name='{0}' and not(@visible='false')]", itemName));
				if (resetOutputStateNode == null)
				{
					continue;
				}
				
				var resetOption = new LinkableResetOption(Language.TextResetState);
				this.selectionExtractor.Extract(resetOutputStateNode, resetOption);
				digitalOutput.IoOptions.Add(resetOption);
			}
		}
	}
}

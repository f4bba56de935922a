/*
 * Builds the module's IO list from mediamapping categories. The trailing number, media type and
 * direction of each category decide whether Analog IOs (register) or Digital IOs (flag) are added,
 * and whether they are inputs. ExtractIos stores the current category, index, direction and symbol
 * names in fields that the Build methods then read. The usage of each IO comes from a lookup by
 * module type, mapping index and position, and positions with Undefined usage are skipped.
 */
namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Xml;
	using DeviceModel.Element;
	using DeviceModel.InputOutput;
	using DeviceModel.PropertyItem;
	using DeviceTemplate.Helpers;
	using Infrastructure.Interfaces;

	public class MediaXmlExtractor : IXmlExtractor<Module>
	{
		private Module module;
		private XmlNode currentMediaMappingNode;
		private int mediaMappingIndex;
		private bool mediaMappingIsInput;
		private string[] mediaMappingTemplateSymbolNames;
		private XmlNode propertyListNode;

		public void Extract(XmlNode propertyListNode, Module module)
		{
			this.module = module;
			this.propertyListNode = propertyListNode;
			this.ExtractIos();
		}

		private void ExtractIos()
		{
			var mediaMappingNodes = this.propertyListNode.SelectNodes("Category[starts-with(@name, 'mediamapping')]");
			if (mediaMappingNodes == null)
			{
				return;
			}

			foreach (XmlNode mediaMappingNode in mediaMappingNodes)
			{
				// The trailing digits of the name give the index, e.g. 'mediamapping3' gives 3; a
				// name without trailing digits yields an empty string, which int.Parse rejects
				// with an exception.
				var attrValue = Regex.Match(mediaMappingNode.Attributes["name"].Value, @"\d+$").Value;
				this.mediaMappingIndex = int.Parse(attrValue);
				this.currentMediaMappingNode = mediaMappingNode;

				var mediaType = mediaMappingNode.SelectSingleNode(string.Format("Item[@name='typemedia{0}']/Default", this.mediaMappingIndex)).InnerText;

				var mediaMappingDirectionPath = string.Format("Item[@name='directionmediamapping{0}']/Default", this.mediaMappingIndex);
				var mediaMappingDirectionNode = this.currentMediaMappingNode.SelectSingleNode(mediaMappingDirectionPath);
				// Only the value peripheraltomedia marks the mapping as input; any other value
				// makes its IOs outputs.
				this.mediaMappingIsInput = mediaMappingDirectionNode.InnerText == "peripheraltomedia";

				// The item name combines type and index, e.g. 'flagsymbols3'; a missing typemedia,
				// direction or symbols item throws when its text is read.
				var mediaSymbolNamePath = string.Format("Item[@name='{0}symbols{1}']/Default", mediaType, this.mediaMappingIndex);
				var mediaMappingNames = mediaMappingNode.SelectSingleNode(mediaSymbolNamePath).InnerText.Split('\t');
				// Tab-separated entries come in groups of three and only the first of each group
				// is kept: nine entries give the ones at positions 0, 3 and 6.
				this.mediaMappingTemplateSymbolNames = mediaMappingNames.Where((names, i) => i % 3 == 0).ToArray();

				if (mediaType == "register")
				{
					this.BuildAnalogNew();
				}
				else if (mediaType == "flag")
				{
					this.BuildDigitalNew();
				}
			}
		}

		private void BuildDigitalNew()
		{
			for (var i = 0; i < this.mediaMappingTemplateSymbolNames.Length; i++)
			{
				// An empty symbol name leaves its position without an IO, while later IOs keep
				// their own position as Index.
				if (string.IsNullOrEmpty(this.mediaMappingTemplateSymbolNames[i]))
				{
					continue;
				}

				var ioType = TemplateIoUsageHelper.IoUsageTree.Get(this.module.Type, (uint)this.mediaMappingIndex, (uint)i);
				if (ioType == IoUsage.Undefined)
				{
					continue;
				}

				var digital = new Digital
				{
					Index = i,
					IsInput = this.mediaMappingIsInput,
					Usage = ioType
				};

				this.module.Ios.Add(digital);
			}
		}

		private void BuildAnalogNew()
		{
			var numberOfItemsPath = string.Format("Item[@name='numbermedia{0}']/Default", this.mediaMappingIndex);
			// The number of analog IOs comes from numbermedia{index}, not from the symbol names.
			var numberOfItems = int.Parse(this.currentMediaMappingNode.SelectSingleNode(numberOfItemsPath).InnerText);
			for (var i = 0; i < numberOfItems; i++)
			{
				var ioType = TemplateIoUsageHelper.IoUsageTree.Get(this.module.Type, (uint)this.mediaMappingIndex, (uint)i);
				if (ioType == IoUsage.Undefined)
				{
					continue;
				}

				var analog = new Analog
				{
					Index = i,
					IsInput = this.mediaMappingIsInput,
					Usage = ioType
				};

				this.module.Ios.Add(analog);
			}
		}
	}
}

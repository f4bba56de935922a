/*
 * Attaches a channel-direction selection option to a module's digital I/Os, driven by the writable
 * "directionchannel…" items of a property list XML node. For each item, the name is turned into an
 * index range. Extra digital I/Os that share an index in that range are dropped from the module.
 * One option object, filled from the item's selectable entries, is then added to every remaining
 * digital I/O in the range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.Infrastructure.Resources;


namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
    /// <summary>
    /// For pilot specified channel direction modules, such pilot's special property can be recognized as IO's property
    /// </summary>
    public class ChanneldirectionPropertyXmlExtractor : IXmlExtractor<Module>
    {
        /// <summary>
        /// Set at the start of each Extract call, before RemoveDuplicatedIo removes entries from
        /// this module's Ios list.
        /// </summary>
        private Module module;

        public void Extract(XmlNode propertyListNode, Module module)
        {
            this.module = module;
            // Items with no name attribute fail starts-with and are skipped, so the name lookup
            // below always finds the attribute. Items marked ro="true" are excluded.
            var channeldirectionItemNodes = propertyListNode.SelectNodes("Category[@name='channelsdirection']/Item[starts-with(@name, 'directionchannel') and not(@ro='true')]");
            if (channeldirectionItemNodes == null)
            {
                return;
            }

            foreach (XmlNode itemNode in channeldirectionItemNodes)
            {
                var name = itemNode.Attributes["name"].Value;
                var rangeFromStringExtractor = new RangeFromStringExtractor();
                var range = new Range();
                rangeFromStringExtractor.Extract(name, range);
                // Both range bounds are inclusive: a range of 0 to 3 picks digital I/Os with Index
                // 0, 1, 2 and 3.
                var iosOfTargetRange = this.module.Ios.OfType<DeviceModel.InputOutput.Digital>().Where(d => d.Index >= range.From && d.Index <= range.To).ToList();
                RemoveDuplicatedIo(range, iosOfTargetRange);

                // One option instance is shared, so every digital I/O in the range holds a
                // reference to the same object.
                var baseOptions = new ModifiableInputOutputOption(iosOfTargetRange, Language.TextChannelDirection);
                selectionExtractor.Extract(itemNode, baseOptions);
                
                // add options to digital io.
                foreach (var digital in iosOfTargetRange)
                {
                    digital.IoOptions.Add(baseOptions);
                }
            }
        }

        private void RemoveDuplicatedIo(Range range, List<DeviceModel.InputOutput.Digital> iosToLink)
        {
            for (var i = range.From; i <= range.To; i++)
            {
                var index = i;
                var dios = iosToLink.Where(io => io.Index == index).ToList();
                if (dios.Count > 1)
                {
                    // Keeps the first match in module order and removes the rest from both lists.
                    // With I/Os at indices 0, 0, 1, the second index-0 I/O is deleted. Counting j
                    // downward means each RemoveAt leaves the lower positions in place.
                    for (var j = dios.Count - 1; j >= 1; j--)
                    {
                        module.Ios.Remove(dios[j]);
                        iosToLink.Remove(dios[j]);
                        dios.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// A single selection extractor is reused for every item of every Extract call.
        /// </summary>
        private readonly IXmlExtractor<SelectionOption> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
    }
}

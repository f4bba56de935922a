/*
 * Adds PWM time value options from the 'triacpwm' category of a property list to a module's analog
 * IOs. Extract stores the module and node in fields, then pairs each matched pwmtime item, in
 * document order, with a fixed index range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.Infrastructure.Resources;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
    public class TriacPwmExtractor : IXmlExtractor<Module>
    {
        private Module module;
        private XmlNode propertyListNode;

        public void Extract(XmlNode propertyListNode, Module module)
        {
            this.module = module;
            this.propertyListNode = propertyListNode;

            ExtractTimes(ExtractPwmTimeRanges());
        }

        /// <summary>
        /// Two inclusive index ranges: analogs 0 and 1 share the first pwm time, analogs 2 and 3
        /// the second.
        /// </summary>
        private List<Range> ExtractPwmTimeRanges()
        {
            return new List<Range>
            {
                new Range
                {
                    From = 0,
                    To = 1
                },
                new Range
                {
                    From = 2,
                    To = 3
                }
            };
        }

        private void ExtractTimes(List<Range> pwmTimeRanges)
        {
            // Excludes pwmtimeranges so that only the per-range time items are counted and paired.
            string xPath = "Category[@name='triacpwm']/Item[starts-with(@name, 'pwmtime') and not(@name='pwmtimeranges')]";
            XmlNodeList pwmTimeNodeList = propertyListNode.SelectNodes(xPath);

            if (pwmTimeNodeList == null)
            {
                return;
            }

            // Items map to ranges by position, so any count mismatch, e.g. three items against two
            // ranges, adds nothing at all.
            if (pwmTimeRanges.Count != pwmTimeNodeList.Count)
            {
                return;
            }

            for (int i = 0; i < pwmTimeNodeList.Count; i++)
            {
                XmlNode node = pwmTimeNodeList[i];
                ValueOption valueOption = new ValueOption
                {
                    DisplayName = Language.LabelPwmTime
                };

                new ValueOptionExtractor().Extract(node, valueOption);

                // One option instance is shared by every analog in the range; ToList fixes the
                // matches before adding.
                foreach (Analog analog in module.Ios.OfType<Analog>().Where(d => d.Index >= pwmTimeRanges[i].From && d.Index <= pwmTimeRanges[i].To).ToList())
                {
                    analog.IoOptions.Add(valueOption);
                }
            }
        }
    }
}

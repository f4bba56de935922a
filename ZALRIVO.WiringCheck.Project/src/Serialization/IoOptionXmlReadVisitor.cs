/*
 * Restores IO option values from saved XML purely by position. The caller supplies a flat list of
 * `SelectionOption` and `ValueOption` elements, and each selection or value option visited
 * consumes the next element. `RangeItem` visits read from the element consumed last, so they work
 * only after their owning option has been visited. When the elements run out, an error is logged
 * and the option keeps its template value.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using System.Xml.XPath;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using log4net;

namespace ZALRIVO.WiringCheck.Project.Serialization
{
    public class IoOptionXmlReadVisitor : DefaultIoOptionVisitor
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(IoOptionXmlReadVisitor));

        private List<XElement> ioOptionElements;
        /// <summary>
        /// Position of the next unconsumed element. `SetIoOptionLeafElements` resets it to 0.
        /// </summary>
        private int ioOptionIndex;

        /// <summary>
        /// Set only by the two `BuildRelation` overloads that consume an element. It is shared with
        /// `RangeItem` handling.
        /// </summary>
        private XElement currentIoOptionElement;

        public IoOptionXmlReadVisitor()
        {
            ioOptionElements = new List<XElement>();
            ioOptionIndex = 0;
        }

        public void SetIoOptionLeafElements(List<XElement> elements)
        {
            ioOptionElements = elements;
            ioOptionIndex = 0;
        }

        protected override void Visiting(SelectionOption selectionOption)
        {
            BuildRelation(selectionOption);
        }

        protected override void Visiting(ValueOption valueOption)
        {
            BuildRelation(valueOption);
        }

        protected override void Visiting(SelectableItem selectableItem)
        {
            BuildRelation(selectableItem);
        }

        protected override void Visiting(RangeItem rangeItem)
        {
            BuildRelation(rangeItem);
        }

        public void BuildRelation(SelectionOption selectionOption)
        {
            if (ioOptionIndex >= ioOptionElements.Count)
            {
                log.Error("OptionIndex bigger than number of options");
                return;
            }
            // The post-increment hands out this element and moves on, so each element serves
            // exactly one option.
            currentIoOptionElement = ioOptionElements[ioOptionIndex++];

            // Takes the name from the first child carrying a name attribute, which the writer
            // emits as `SelectedItem`.
            var currentIoOptionValue = currentIoOptionElement
                .XPathSelectElement("*[@name]")
                .Attribute("name").Value;

            selectionOption.Select(currentIoOptionValue);
        }

        public void BuildRelation(ValueOption valueOption)
        {
            if (ioOptionIndex >= ioOptionElements.Count)
            {
                log.Error("OptionIndex bigger than number of options");
                return;
            }

            currentIoOptionElement = ioOptionElements[ioOptionIndex++];

            var value = currentIoOptionElement.Element("Value").Value;

            // `int.Parse` throws on non-numeric text. During a load, that exception reaches
            // `ConfigurationSerializer.Load`, which returns null.
            valueOption.Value = int.Parse(value);
        }

        public void BuildRelation(SelectableItem selectableItem)
        {
        }


        /// <summary>
        /// If the current option element has no RangeItem child, the template's Min and Max values
        /// stay unchanged.
        /// </summary>
        public void BuildRelation(RangeItem rangeItem)
        {
            var rangeItemElement = currentIoOptionElement.Element("RangeItem");

            if (rangeItemElement != null)
            {
                rangeItem.MinValue = int.Parse(rangeItemElement.Element("Min").Value);
                rangeItem.MaxValue = int.Parse(rangeItemElement.Element("Max").Value);
            }
        }



    }
}

/*
 * Reads option values for one module from its slot node in a Lanverex Dev XML document. Option and
 * item visits are forwarded to a LanverexDevReadIoOptionVisitor built around the same node.
 * Module, analog and digital visits do nothing, so only option values on the visited model change.
 */
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.PcdFile.LanverexDev
{
    /// <summary>
    /// Visitor dedicated to read module options from Lanverex Dev file.
    /// </summary>    
    public class LanverexDevReadModuleVisitor : DefaultModuleVisitor
    {
        /// <summary>
        /// Holds the slot node given to the constructor and cannot be swapped afterwards, so this
        /// visitor reads every XPath relative to that one slot.
        /// </summary>
        private readonly LanverexDevReadIoOptionVisitor ioOptionExtractor;

        public LanverexDevReadModuleVisitor(XmlNode currentSlotNode)
        {
            ioOptionExtractor = new LanverexDevReadIoOptionVisitor(currentSlotNode);
        }

        protected override void Visiting(Module module)
        {
        }

        protected override void Visiting(Analog analog)
        {
        }

        protected override void Visiting(Digital digital)
        {
        }

        protected override void Visiting(SelectionOption selectionOption)
        {
            ioOptionExtractor.ReadRelation(selectionOption);
        }

        protected override void Visiting(ValueOption valueOption)
        {
            ioOptionExtractor.ReadRelation(valueOption);
        }

        protected override void Visiting(SelectableItem selectableItem)
        {
            ioOptionExtractor.ReadRelation(selectableItem);
        }

        protected override void Visiting(RangeItem rangeItem)
        {
            ioOptionExtractor.ReadRelation(rangeItem);
        }

    }
}

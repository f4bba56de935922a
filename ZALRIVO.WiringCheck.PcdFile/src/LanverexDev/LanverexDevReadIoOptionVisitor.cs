using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.PcdFile.LanverexDev
{
    /// <summary>
    /// Visitor dedicated to read relations from LANVEREX Dev file / Slot / Module.
    /// </summary>    
    public class LanverexDevReadIoOptionVisitor : DefaultIoOptionVisitor
    {
        public XmlNode CurrentSlotNode { get; set; }

        public LanverexDevReadIoOptionVisitor(XmlNode currentSlotNode)
        {
            CurrentSlotNode = currentSlotNode;
        }


        protected override void Visiting(SelectionOption selectionOption)
        {
            ReadRelation(selectionOption);
        }

        protected override void Visiting(ValueOption valueOption)
        {
            ReadRelation(valueOption);
        }

        protected override void Visiting(SelectableItem selectableItem)
        {
            ReadRelation(selectableItem);
        }

        protected override void Visiting(RangeItem rangeItem)
        {
            ReadRelation(rangeItem);
        }

        /// <summary>
        /// Read selec option from Lanverex Dev file        
        /// </summary>
        /// <param name="selectionOption"></param>
        public void ReadRelation(SelectionOption selectionOption)
        {
            if (selectionOption.SelectedItem is UniqueRangeItem) return; // Do not read range item selected by default

            string xPath = string.Format("Object/PropertyList/Category/Item[@name='{0}']", selectionOption.Name);
            string value = CurrentSlotNode.SelectSingleNode(xPath).InnerText;
            selectionOption.Select(value);
        }

        /// <summary>
        /// Read single valuee option from Lanverex Dev file        
        /// </summary>
        /// <param name="valueOption"></param>
        public void ReadRelation(ValueOption valueOption)
        {
            string xPath = string.Format("Object/PropertyList/Category/Item[@name='{0}']", valueOption.Name);
            string value = CurrentSlotNode.SelectSingleNode(xPath).InnerText;
            valueOption.Value = int.Parse(value);
        }

        /// <summary>
        /// Read selectionable item from Lanverex Dev file        
        /// </summary>
        /// <param name="selectableItem"></param>
        public void ReadRelation(SelectableItem selectableItem)
        {
        }

        /// <summary>
        /// Read range item from Lanverex Dev file        
        /// </summary>
        /// <param name="rangeItem"></param>
        public void ReadRelation(RangeItem rangeItem)
        {
            if (!rangeItem.UserDefinedMinMax) return;

            string xPath = string.Format("Object/PropertyList/Category/Item[@name='{0}']", rangeItem.MinName);
            string minValue = CurrentSlotNode.SelectSingleNode(xPath).InnerText;
            rangeItem.MinValue = int.Parse(minValue);

            xPath = string.Format("Object/PropertyList/Category/Item[@name='{0}']", rangeItem.MaxName);
            string maxValue = CurrentSlotNode.SelectSingleNode(xPath).InnerText;
            rangeItem.MaxValue = int.Parse(maxValue);
        }
    }
}

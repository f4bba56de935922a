/*
 * Models one module place in a slot container, with a bindable module and fixed and reserved
 * flags. The absolute index is computed from the container's current slot offset rather than
 * stored, so the container raises its change notification when the offset moves.
 */
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.Element
{
    /// <summary>
    ///     A place for one module in a slot container. Its index is relative to the container; the absolute index
    ///     adds the container's slot offset.
    /// </summary>
    public class Slot : BindableBase, IContainer, IVisitable
    {
        private Module module;
        private bool isModuleFixed;
        private bool reserved;

        /// <summary>
        /// The container's SlotCount setter creates the slots with indexes from 0 to the count
        /// minus one.
        /// </summary>
        public Slot(int slotIndex, AbstractSlotContainer container)
        {
            SlotIndex = slotIndex;
            Container = container;
        }

        public int SlotIndex { get; private set; }

        public AbstractSlotContainer Container { get; private set; }

        public Module Module
        {
            get { return module; }
            set { SetProperty(ref module, value); }
        }

        public bool IsModuleFixed
        {
            get { return isModuleFixed; }
            set { SetProperty(ref isModuleFixed, value); }
        }

        public bool Reserved
        {
            get { return reserved; }
            set { SetProperty(ref reserved, value); }
        }

        public int SlotAbsoluteIndex
        {
            get { return GetAbsoluteSlotIdx(); }
        }

        public int GetAbsoluteSlotIdx()
        {
            // For example, relative slot 2 in an extension whose offset is 4 has absolute index 6.
            return Container.SlotOffset + SlotIndex;
        }

        internal void OnAbsoluteIndexChanged()
        {
            OnPropertyChanged("SlotAbsoluteIndex");
        }

        public virtual void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

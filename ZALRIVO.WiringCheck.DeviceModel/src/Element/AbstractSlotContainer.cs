using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.Element
{
    /// <summary>
    ///     A device holding slots (controller or extension). Its slots are numbered from 0; the slot offset places
    ///     them among all slots of the functional unit.
    /// </summary>
    public abstract class AbstractSlotContainer : ObjectInfo, IContainer, IVisitable, IBuildable
    {
        private int slotOffset;

        protected AbstractSlotContainer()
        {
            Slots = new ObservableCollection<Slot>();
        }

        /// <summary>
        ///     The template category listing the slots.
        /// </summary>
        public abstract string SlotCategory { get; }

        public ObservableCollection<Slot> Slots { get; private set; }

        public int SlotCount
        {
            get
            {
                return Slots.Count;
            }

            set
            {
                Slots.Clear();
                for (var i = 0; i < value; i++)
                {
                    Slots.Add(new Slot(i, this));
                }

                OnPropertyChanged();
            }
        }

        public int SlotOffset
        {
            get
            {
                return slotOffset;
            }

            set
            {
                if (SetProperty(ref slotOffset, value))
                {
                    foreach (var slot in Slots)
                    {
                        slot.OnAbsoluteIndexChanged();
                    }
                }
            }
        }

        /// <param name="includeReserved">Whether the hidden (reserved) slots are included.</param>
        public IEnumerable<Slot> EnumerateSlots(bool includeReserved)
        {
            return Slots.Where(slot => includeReserved || !slot.Reserved);
        }

        public void InsertModule(Module module, int relativeSlotIdx)
        {
            Slots[relativeSlotIdx].Module = module;
        }

        public abstract void Accept(IVisitor visitor);

        public abstract void Accept(IBuilder builder, string objectName);
    }
}

/*
 * Models the controller as a slot container that also owns fixed onboard slots and its own I/O
 * options, and gives the leaf options of those options as one flat sequence. Visitors and builders
 * are dispatched to their Controller overloads.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.Element
{
    /// <summary>
    ///     The controller: its pluggable slots, its onboard slots (fixed onboard I/O) and its own I/O options.
    /// </summary>
    public class Controller : AbstractSlotContainer, IIoOptionRoot
    {
        public Controller()
        {
            OnboardSlots = new ObservableCollection<OnboardSlot>();
            IoOptions = new ObservableCollection<IIoOption>();
        }

        public override string SlotCategory
        {
            get { return "onboardslots"; }
        }

        public ObservableCollection<OnboardSlot> OnboardSlots { get; private set; }

        public ObservableCollection<IIoOption> IoOptions { get; private set; }

        /// <summary>
        /// The sequence is built lazily: each option's leaf options are yielded in list order, so
        /// changes made to IoOptions before enumeration are seen.
        /// </summary>
        public IEnumerable<IIoOption> GetLeafOptions()
        {
            foreach (var ioOption in IoOptions)
            {
                foreach (var option in ioOption.GetLeafOptions())
                {
                    yield return option;
                }
            }
        }

        public override void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override void Accept(IBuilder builder, string objectName)
        {
            builder.Build(this);
        }
    }
}

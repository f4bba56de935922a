/*
 * Folds selected fields of each visited device element into one 64-bit running value, HashValue,
 * with a seed-and-multiply scheme: every step multiplies the current value by 23 and adds one
 * field's GetHashCode. Visiting a Configuration resets the value to 17, which lets one instance
 * hash one configuration after another. The result depends on the order in which DefaultVisitor
 * walks the elements as well as on their fields. FunctionalUnit and SelectionOption add nothing.
 */
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.Online.Services
{
    public class HashVisitor : DefaultVisitor
    {
        /// <summary>
        /// Seed that the running value is reset to before each configuration.
        /// </summary>
        private const int INIT_VALUE = 17;
        private const int MULTIPLIER = 23;
        public long HashValue { get; private set; }

        public HashVisitor()
        {
            Reset();
        }

        private void Reset()
        {
            HashValue = INIT_VALUE;
        }

        protected override void Visiting(Configuration configuration)
        {
            Reset();
        }

        protected override void Visiting(FunctionalUnit functionalUnit)
        {            
        }

        protected override void Visiting(Controller controller)
        {
            VisitContainer(controller);
        }

        protected override void Visiting(Extension extension)
        {
            VisitContainer(extension);
        }

        private void VisitContainer(AbstractSlotContainer container)
        {
            // Starting from the seed, a container whose name hashes to 5 gives 17 * 23 + 5 = 396.
            // In the default unchecked context, long overflow wraps instead of throwing.
            HashValue = HashValue * MULTIPLIER + container.Name.GetHashCode();
            HashValue = HashValue * MULTIPLIER + container.SlotCount.GetHashCode();
            HashValue = HashValue * MULTIPLIER + container.SlotOffset.GetHashCode();
        }

        protected override void Visiting(Slot slot)
        {
            HashValue = HashValue * MULTIPLIER + slot.SlotIndex.GetHashCode();
        }

        protected override void Visiting(OnboardSlot onboardSlot)
        {
            HashValue = HashValue * MULTIPLIER + onboardSlot.SlotIndex.GetHashCode();
        }

        protected override void Visiting(Module module)
        {
            HashValue = HashValue * MULTIPLIER + module.Name.GetHashCode();
        }

        protected override void Visiting(Analog analog)
        {
            VisitInputOutput(analog);
        }

        protected override void Visiting(Digital digital)
        {
            VisitInputOutput(digital);
        }

        private void VisitInputOutput(InputOutput inputOutput)
        {
            // bool.GetHashCode gives 1 for true and 0 for false, so an input and an output with
            // the same index and address still hash differently.
            HashValue = HashValue * MULTIPLIER + inputOutput.IsInput.GetHashCode();
            HashValue = HashValue * MULTIPLIER + inputOutput.Index.GetHashCode();
            HashValue = HashValue * MULTIPLIER + inputOutput.Address.GetHashCode();
        }

        protected override void Visiting(SelectionOption selectionOption)
        {
        }

        /// <summary>
        /// The name and both bounds are hashed, so changing either limit of a range changes the
        /// configuration hash.
        /// </summary>
        protected override void Visiting(RangeItem rangeItem)
        {
            HashValue = HashValue * MULTIPLIER + rangeItem.Name.GetHashCode();
            HashValue = HashValue * MULTIPLIER + rangeItem.MinValue.GetHashCode();
            HashValue = HashValue * MULTIPLIER + rangeItem.MaxValue.GetHashCode();
        }

        protected override void Visiting(ValueOption valueOption)
        {
            HashValue = HashValue * MULTIPLIER + valueOption.Value.GetHashCode();
        }

        protected override void Visiting(SelectableItem itemInfo)
        {
            HashValue = HashValue * MULTIPLIER + itemInfo.Name.GetHashCode();
        }
    }
}

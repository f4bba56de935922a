using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.Element
{
    /// <summary>
    ///     This class is a specialization of Slot class binding it to its container OnboardSlotContainer. The resulting
    ///     device is a OnboardController.
    /// </summary>
    public class OnboardSlot : Slot
    {
        public OnboardSlot(int slotIndex, AbstractSlotContainer container)
            : base(slotIndex, container)
        {
        }

        public override void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

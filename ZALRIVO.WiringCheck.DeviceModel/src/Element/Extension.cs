using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.Element
{
    /// <summary>
    ///     An extension of the controller, adding slots after those of the device before it.
    /// </summary>
    public class Extension : AbstractSlotContainer
    {
        public override string SlotCategory
        {
            get { return "slots"; }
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

/*
 * Marks a model element that an IVisitor can walk through Accept.
 */
namespace ZALRIVO.WiringCheck.DeviceModel.Visitors
{
    public interface IVisitable
    {
        void Accept(IVisitor visitor);
    }
}

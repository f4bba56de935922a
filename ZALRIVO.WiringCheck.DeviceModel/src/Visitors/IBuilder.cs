/*
 * Receives elements to build, with one Build overload each for controller, extension and module.
 */
using ZALRIVO.WiringCheck.DeviceModel.Element;

namespace ZALRIVO.WiringCheck.DeviceModel.Visitors
{
    public interface IBuilder
    {
        void Build(Controller controller);

        void Build(Extension extension);

        void Build(Module module);
    }
}

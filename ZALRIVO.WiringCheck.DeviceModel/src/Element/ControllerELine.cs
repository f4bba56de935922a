/*
 * Declares a Controller subtype that adds no members of its own.
 */
namespace ZALRIVO.WiringCheck.DeviceModel.Element
{
    public class ControllerELine : Controller
    {
    }
}

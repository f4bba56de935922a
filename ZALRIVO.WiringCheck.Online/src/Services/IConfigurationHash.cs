/*
 * Declares a contract that reduces a device-model Configuration to one 64-bit hash.
 */
using ZALRIVO.WiringCheck.DeviceModel;

namespace ZALRIVO.WiringCheck.Online.Services
{
    public interface IConfigurationHash
    {
        long HashConfiguration(Configuration configuration);
    }
}

/*
 * Saves a Configuration to a path, loads one from a path, or builds one from ConfigFileParameters.
 */
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.WiringCheck.DeviceModel;

namespace ZALRIVO.WiringCheck.PcdFile.Services
{
    internal interface IDeviceConfigurationService
    {
        void Save(Configuration configuration, string lanverexDevPath);

        Configuration Load(string lanverexDevPath);

        Configuration Upload(ConfigFileParameters param);
    }
}

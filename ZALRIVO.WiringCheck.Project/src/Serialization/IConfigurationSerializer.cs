/*
 * Contract for loading a Configuration from a named file and saving one back; Save receives no
 * path argument.
 */
using ZALRIVO.WiringCheck.DeviceModel;

namespace ZALRIVO.WiringCheck.Project.Serialization
{
    public interface IConfigurationSerializer
    {
        Configuration Load(string fileName);
        void Save(Configuration configuration);
    }
}

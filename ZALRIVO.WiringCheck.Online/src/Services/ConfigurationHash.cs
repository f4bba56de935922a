/*
 * Hashes a configuration by having it accept a single HashVisitor, kept for the object's lifetime,
 * and returning the value that visitor has accumulated.
 */
using ZALRIVO.WiringCheck.DeviceModel;

namespace ZALRIVO.WiringCheck.Online.Services
{
    public class ConfigurationHash : IConfigurationHash
    {
        private readonly HashVisitor hashVisitor;

        public ConfigurationHash()
        {
            hashVisitor = new HashVisitor();
        }

        public long HashConfiguration(Configuration configuration)
        {
            configuration.Accept(hashVisitor);
            return hashVisitor.HashValue;
        }
    }
}

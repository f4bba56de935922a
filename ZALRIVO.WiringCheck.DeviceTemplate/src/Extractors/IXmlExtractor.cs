using System.Xml;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
    /// <summary>
    /// Extracts data from a template or device-file node into a target.
    /// </summary>
    public interface IXmlExtractor<in T> : IExtractor<XmlNode, T>
    {
    }
}

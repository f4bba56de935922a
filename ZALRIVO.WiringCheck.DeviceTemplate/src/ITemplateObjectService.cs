using System.Xml;

namespace ZALRIVO.WiringCheck.DeviceTemplate
{
    public interface  ITemplateObjectService
    {
        XmlElement GetTemplateFromName(string objetcName);

        XmlElement TemplateToLanverexDevPropertyNode(string objectName);
    }
}

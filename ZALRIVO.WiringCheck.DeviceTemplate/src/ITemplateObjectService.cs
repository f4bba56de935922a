/*
 * Looks up a template XML element, or its lanverex dev property node, by object name.
 */
using System.Xml;

namespace ZALRIVO.WiringCheck.DeviceTemplate
{
    public interface  ITemplateObjectService
    {
        XmlElement GetTemplateFromName(string objectName);

        XmlElement TemplateToLanverexDevPropertyNode(string objectName);
    }
}

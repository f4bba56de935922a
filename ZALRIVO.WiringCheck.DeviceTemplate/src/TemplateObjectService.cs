/*
 * Turns template names into XML from the shared template manager: the template node itself, or a
 * standalone PropertyList built for an object in a new document that belongs to no other tree.
 */
using System.Xml;
using ElveRo.PG5.XmlTemplateManager;

namespace ZALRIVO.WiringCheck.DeviceTemplate
{
    public class TemplateObjectService : ITemplateObjectService
    {
        private static SingletonTemplateMgr TemplateMgr
        {
            get { return SingletonTemplateMgr.Instance; }
        }

        public XmlElement GetTemplateFromName(string objectName)
        {
            // The "as" cast yields null when the returned node is not an element.
            return TemplateMgr.GetTemplateNode(objectName, ".") as XmlElement;
        }

        public XmlElement TemplateToLanverexDevPropertyNode(string objectName)
        {
            var doc = new XmlDocument();
            XmlElement objectElem = doc.CreateElement("Object");
            objectElem.SetAttribute("name", objectName);

            // The manager writes the PropertyList into objectElem; null is returned when it adds
            // none.
            TemplateMgr.CreatePropertyListNode(objectName, objectElem);

            return objectElem.SelectSingleNode("PropertyList") as XmlElement;
        }
    }
}

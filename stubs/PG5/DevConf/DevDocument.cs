/*
 * Stand-in for the maker's library ElveRo.PG5.DeviceConfigurator (not to be had): DevDocument, the
 * device configuration document (.saiadev, XML) of one controller:
 *   <LanverexObjectData><Object name="controller">SlotList...</Object></LanverexObjectData>
 * (structure: see DevConfAuto.cs).
 */
using System;
using System.Xml;

namespace ElveRo.PG5.DeviceConfigurator
{
    public class DevDocument
    {
        public enum SaveResult
        {
            SUCCESS,
            FAILED
        }

        /// <summary>Root element name of a device file.</summary>
        public const string RootName = "LanverexObjectData";

        public DevDocument(XmlDocument document, string deviceCategory)
        {
            Document = document;
            DeviceCategory = deviceCategory;
        }

        public XmlDocument Document { get; private set; }

        /// <summary>Category of the controller's template ("controller", "controllereline", ...).</summary>
        public string DeviceCategory { get; private set; }

        /// <summary>The controller's Object element (the only child Object of the root).</summary>
        public XmlElement GetDeviceElement()
        {
            return Document.DocumentElement == null ? null : Document.DocumentElement.SelectSingleNode("Object") as XmlElement;
        }

        /// <summary>Writes the document to path.</summary>
        public SaveResult SaveAs(bool overwrite, string path, bool updateFileName)
        {
            try
            {
                if (!overwrite && System.IO.File.Exists(path))
                    return SaveResult.FAILED;
                Document.Save(path);
                return SaveResult.SUCCESS;
            }
            catch (Exception)
            {
                return SaveResult.FAILED;
            }
        }
    }
}

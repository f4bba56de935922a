using ElveRo.PG5.XmlTemplateManager;
using ZALRIVO.WiringCheck.DeviceModel;

namespace ZALRIVO.WiringCheck.DeviceTemplate
{
    public static class ObjectInfoExtensions
    {
        /// <summary>
        /// Takes the full name, display name and description of an object from its template data.
        /// </summary>
        public static void ExtractFrom(this ObjectInfo info, LanverexObjectData objData)
        {
            info.Name = objData.Name;
            info.DisplayName = objData.DisplayName;
            info.Description = objData.Description;
        }
    }
}

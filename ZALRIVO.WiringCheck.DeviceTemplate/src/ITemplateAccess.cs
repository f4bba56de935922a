using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;

namespace ZALRIVO.WiringCheck.DeviceTemplate
{
    /// <summary>
    /// This interface is the implementation of the access to the template formats.
    /// </summary>
    public interface ITemplateAccess
    {
        /// <param name="objectName">Unique name of the object where it's template it requested.</param>
        Module GetModuleFromTemplate(string objectName);
        Controller GetControllerFromTemplate(string objectName);
        Extension GetExtensionFromTemplate(string objectName);
        List<Controller> GetAllController();
        List<Module> GetAllAllowedModules(AbstractSlotContainer container, int relativeSlotIdx);
        List<Extension> GetAllAllowedExtensions(AbstractSlotContainer prevContainer);

        ObjectInfo GetObjectInfo(string objectName);
        ObjectInfo[] GetAllObjectInfo(string objectName);

        void UpdateDefaultSymbolNames(Module module, int slot);
        void UpdateDefaultSymbolNames(AbstractSlotContainer container);
    }
}

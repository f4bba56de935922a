/*
 * Gives the rest of the program device model objects made from templates: single modules,
 * controllers and extensions built through ElementBuilder, and lists of allowed choices filtered
 * by SupportedDeviceHelper. Lookups go to the shared SingletonTemplateMgr, while template XML
 * comes from TemplateObjectService. Raw template data becomes model info through ToObjectInfo,
 * which creates the target type and lets it extract its own fields. It also rewrites default IO
 * symbol names for a module or for every filled slot of a container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors.TextMerger;
using ZALRIVO.WiringCheck.DeviceTemplate.Helpers;
using ZALRIVO.WiringCheck.Infrastructure;
using ElveRo.PG5.XmlTemplateManager;
using ElveRo.PG5.XMLTools;

namespace ZALRIVO.WiringCheck.DeviceTemplate
{
    public class TemplateAccess : ITemplateAccess
    {
        private static SingletonTemplateMgr TemplateMgr
        {
            get { return SingletonTemplateMgr.Instance; }
        }

        private readonly ITemplateObjectService objService = new TemplateObjectService();

        /// <summary>
        /// Each call gets its own builder with the template node for objectName; the new object's
        /// Accept receives that builder and the name and fills itself from it.
        /// </summary>
        private T GetObjectFromTemplate<T>(string objectName) where T : DeviceModel.Visitors.IBuildable
        {
            var objElementBuilder = new ElementBuilder { ObjectNode = objService.GetTemplateFromName(objectName) };
            var obj = Activator.CreateInstance<T>();
            obj.Accept(objElementBuilder, objectName);
            return obj;
        }

        public DeviceModel.Element.Module GetModuleFromTemplate(string objectName)
        {
            return GetObjectFromTemplate<DeviceModel.Element.Module>(objectName);
        }

        public Controller GetControllerFromTemplate(string objectName)
        {
            var controllerElementBuilder = new ElementBuilder { ObjectNode = objService.GetTemplateFromName(objectName) };
            // A name containing "controllereline" (case-sensitive) gets the ControllerELine model;
            // any other name gets the base Controller.
            var obj = objectName.Contains("controllereline")
                          ? Activator.CreateInstance<ControllerELine>()
                          : Activator.CreateInstance<Controller>();
            obj.Accept(controllerElementBuilder, objectName);
            return obj;
        }

        public Extension GetExtensionFromTemplate(string objectName)
        {
            return GetObjectFromTemplate<Extension>(objectName);
        }

        private static IEnumerable<T> GetAllowedControllerList<T>(string type) where T : Controller
        {
            // OfType drops any data that is not LanverexObjectData; the rest are kept only when
            // their PcdName type is in AllowedPcds.
            return TemplateMgr.GetMultipleObjectsData(string.Empty, type).OfType<LanverexObjectData>().Where(
                c => SupportedDeviceHelper.AllowedPcds.Contains(new PcdName(c.Name).Type)).ToList().ConvertAll(ToObjectInfo<T>);
        }

        public List<Controller> GetAllController()
        {
            var normalControllerList = GetAllowedControllerList<Controller>("controller");
            var eLineControllerList = GetAllowedControllerList<ControllerELine>("controllereline");

            // Standard controllers come first in the list, then E-Line ones.
            return normalControllerList.Concat(eLineControllerList).ToList();
        }

        public List<DeviceModel.Element.Module> GetAllAllowedModules(AbstractSlotContainer container, int relativeSlotIdx)
        {
            // The slot is named from the relative index, e.g. 2 gives "slot2"; each allowed name
            // is then looked up again for its full object data.
            return TemplateMgr.GetObjectsAllowedInSlot(container.Name, container.SlotCategory, "slot" + relativeSlotIdx)
                              .Where(m => SupportedDeviceHelper.AllowedModules.Contains(new PcdName(m).Type)).ToList().ConvertAll(
                                  module => ToObjectInfo<DeviceModel.Element.Module>(TemplateMgr.GetObjectData(module))).ToList();
        }

        public List<Extension> GetAllAllowedExtensions(AbstractSlotContainer prevContainer)
        {
            var allowedExtensions = TemplateMgr.GetObjectsAllowedInSlot(prevContainer.Name, prevContainer.SlotCategory, "expansion");
            // A container with no expansion slot gives an empty list instead of null.
            if (allowedExtensions == null)
            {
                return new List<Extension>();
            }

            return
                allowedExtensions.Where(e => SupportedDeviceHelper.AllowedExtensions.Contains(new PcdName(e).Type)).ToList().Select(
                    allowedExt => ToObjectInfo<Extension>(TemplateMgr.GetObjectData(allowedExt))).ToList();
        }

        public ObjectInfo GetObjectInfo(string objectName)
        {
            var fullObjectName = TemplateMgr.GetFullObjectNameFromObjectName(objectName);
            return ToObjectInfo<ObjectInfo>(TemplateMgr.GetObjectData(fullObjectName));
        }

        public ObjectInfo[] GetAllObjectInfo(string objectName)
        {
            var objectInfos = new List<ObjectInfo>();
            var allFullObjectNames = TemplateMgr.GetAllFullObjectNamesFromObjectName(objectName);
            // A name with no matches gives an empty array instead of null.
            if (allFullObjectNames != null)
            {
                foreach (var fullObjectName in allFullObjectNames)
                {
                    objectInfos.Add(ToObjectInfo<ObjectInfo>(TemplateMgr.GetObjectData(fullObjectName)));
                }
            }

            return objectInfos.ToArray();
        }

        /// <summary>
        /// Update Device Symbol "slot0/category/symbol" with the following format "slot0/category/slot0X"
        /// X represent the module slot number
        /// </summary>
        /// <param name="module">Wiring Module</param>
        /// <param name="slot">module slot</param>
        public void UpdateDefaultSymbolNames(DeviceModel.Element.Module module, int slot)
        {
            // A detached PropertyList for the module, built in a fresh document by
            // TemplateObjectService.
            var propertyNode = objService.TemplateToLanverexDevPropertyNode(module.Name);

            if(propertyNode.OwnerDocument == null)
                return;
            // Wraps the properties as Slot "slot0" > Object > PropertyList, the shape that the
            // symbol names are written against.
            var tempNode = propertyNode.OwnerDocument.CreateElement("Slot");
            tempNode.SetAttribute("name", "slot0");

            var tempModuleNode = propertyNode.OwnerDocument.CreateElement("Object");
            tempModuleNode.SetAttribute("name", module.Type);

            // AppendChild moves the PropertyList under the new Object element.
            tempModuleNode.AppendChild(propertyNode);
            tempNode.AppendChild(tempModuleNode);

            //Update Default IO Symbol name
            DevTool.UpdateIOSymbolNames(tempNode, slot);

            //extract data
            var extractor = new SymbolNameLanverexDevExtractor(new LanverexDevToModelMerger());
            // Merges the renamed symbols from the wrapper tree back into the module.
            extractor.Extract(tempNode, module);
        }

        /// <summary>
        /// Update Device Symbol "slot0/category/symbol" with the following format "slot0/category/slot0X".
        /// X represent the module slot number
        /// </summary>
        /// <param name="container">Wiring Controller or Extension</param>
        public void UpdateDefaultSymbolNames(AbstractSlotContainer container)
        {
            // Slots from EnumerateSlots(false) and on-board slots are handled alike: only filled
            // slots, each by its absolute index.
            foreach (var slot in container.EnumerateSlots(false).Where(s => s.Module != null))
            {
                UpdateDefaultSymbolNames(slot.Module, slot.GetAbsoluteSlotIdx());
            }

            var controller = container as Controller;
            if (controller != null)
            {
                // On-board slots are held apart from regular slots, so controllers need this
                // second pass.
                foreach (var slot in controller.OnboardSlots.Where(s => s.Module != null))
                {
                    UpdateDefaultSymbolNames(slot.Module, slot.GetAbsoluteSlotIdx());
                }
            }
        }

        /// <summary>
        /// Needs a public parameterless constructor on T; the new instance reads its own fields
        /// from objData.
        /// </summary>
        private static T ToObjectInfo<T>(LanverexObjectData objData) where T : ObjectInfo
        {
            T info = Activator.CreateInstance<T>();
            info.ExtractFrom(objData);
            return info;
        }
    }
}

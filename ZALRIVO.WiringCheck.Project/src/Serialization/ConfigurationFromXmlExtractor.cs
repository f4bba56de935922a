/*
 * Rebuilds a device configuration from the XML layout that `ConfigurationXmlWriteVisitor`
 * produces. Templates supply the structure and the XML supplies the values. The controller is
 * created from its template by name, and its IO options are refilled from the saved XML. Modules
 * already present in its onboard slots are refilled from their saved elements. Extensions are then
 * created from templates in document order, and slot modules are created from templates and
 * inserted by their saved index. The two element fields carry the XML position into the private
 * helpers and are overwritten on every `Extract` call and every loop pass.
 */
using System.Xml.Linq;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

using System.Linq;
using System.Xml.XPath;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.DeviceModel.Element;

namespace ZALRIVO.WiringCheck.Project.Serialization
{
    public class ConfigurationFromXmlExtractor : IExtractor<XDocument, Configuration>
    {
        /// <summary>
        /// A new `TemplateAccess` is created per extractor. The serializer creates a new extractor
        /// for each load, so each load starts from fresh template access.
        /// </summary>
        private readonly ITemplateAccess infoService = new TemplateAccess();

        /// <summary>
        /// Holds the `&lt;Module&gt;` element being read. `BuildModuleRelation` takes it from this
        /// field rather than from a parameter, so the field must be set just before each call.
        /// </summary>
        private XElement moduleElement;
        private XElement controllerElement;

        public void Extract(
            XDocument serializedData,
            DeviceModel.Configuration configuration)
        {
            // The relative XPath "Configuration" selects the root element. If it is missing, the
            // result is null and the next step throws; `ConfigurationSerializer.Load` catches that
            // and returns null.
            var configurationElement = serializedData.XPathSelectElement("Configuration");

            // Build Controller
            controllerElement = configurationElement.XPathSelectElement("Unit/Controller");
            var controllerName = controllerElement.Attribute("name").Value;

            // Only the controller's name is saved. Its onboard slots, with their modules and IO
            // options, come from the template, and the XML later fills in their values.
            var controller = infoService.GetControllerFromTemplate(controllerName);
            var functionalUnit = new DeviceModel.FunctionalUnit { Controller = controller };

            //update default io names
            infoService.UpdateDefaultSymbolNames(controller);

            // Runs after the default symbol names are applied, so the restored IO options act on
            // the template controller with its defaulted names.
            BuildControllerIoOptionRelation(controller);

            // Build OnboardSlot modules
            var onboardSlotElements = controllerElement
                .XPathSelectElements("OnboardSlots/Slot")
                .Where(onboardSlotElement => onboardSlotElement.HasElements);

            // Only slots with child elements, meaning a saved `<Module>`, reach this loop. The
            // index attribute is the writer's `GetAbsoluteSlotIdx`, and here the same number
            // indexes `OnboardSlots` directly.
            foreach (var onboardSlotElement in onboardSlotElements)
            {
                var onboardSlotIndex = int.Parse(onboardSlotElement.Attribute("index").Value);
                moduleElement = onboardSlotElement.XPathSelectElement("Module");
                var moduleName = moduleElement.Attribute("name").Value;

                BuildModuleRelation(functionalUnit.Controller.OnboardSlots[onboardSlotIndex].Module);
            }

            // Build Extension Modules
            var extensionElements = serializedData.XPathSelectElements("Configuration/Unit/Extensions/Extension").ToList();

            // Every extension is added before the slot loop below. That way the unit holds its
            // full extension list when modules are placed by global index.
            foreach (var extensionElement in extensionElements)
            {
                var extensionName = extensionElement.Attribute("name").Value;

                var extension = infoService.GetExtensionFromTemplate(extensionName);
                functionalUnit.AddExtension(extension);

                //update default io names
                infoService.UpdateDefaultSymbolNames(extension);
            }

            // "//Slots/Slot" matches only elements named exactly Slots, so the controller's
            // OnboardSlots container is not picked up here.
            var slotElements = serializedData
                .XPathSelectElements("//Slots/Slot")
                .Where(slotElement => slotElement.HasElements);

            foreach (var slotElement in slotElements)
            {
                // `int.Parse` throws on a missing or non-numeric index. The exception propagates
                // to `Load`, which returns null.
                var slotIndex = int.Parse(slotElement.Attribute("index").Value);
                moduleElement = slotElement.XPathSelectElement("Module");
                var moduleName = moduleElement.Attribute("name").Value;

                var module = infoService.GetModuleFromTemplate(moduleName);
                // The module's values are read from XML before it is inserted into the unit.
                BuildModuleRelation(module);

                functionalUnit.InsertModuleGlobally(module, slotIndex);
            }

            configuration.FunctionalUnit = functionalUnit;
        }

        private void BuildModuleRelation(Module module)
        {
            var visitor = new ModuleXmlReadVisitor(moduleElement);
            module.Accept(visitor);
        }

        /// <summary>
        /// With no IO options on the controller, it returns at once and the XML `IoOptions` element
        /// is never read. Otherwise it collects every `SelectionOption` and `ValueOption` at any
        /// depth under `IoOptions`, in document order. The visitor consumes one element per option
        /// in the order `Accept` visits them, so restored values line up only if the template's
        /// option order matches the saved order.
        /// </summary>
        private void BuildControllerIoOptionRelation(Controller controller)
        {
            if (!controller.IoOptions.Any())
            {
                return;
            }

            var visitor = new IoOptionXmlReadVisitor();

            var ioOptionElements = controllerElement
                .XPathSelectElement("IoOptions")
                .Descendants()
                .Where(e => e.Name == "SelectionOption" || e.Name == "ValueOption")
                .ToList();
            visitor.SetIoOptionLeafElements(ioOptionElements);

            // Options that are not `IVisitable` are skipped and consume no element from the list.
            foreach (var ioOption in controller.IoOptions.OfType<DeviceModel.Visitors.IVisitable>())
            {
                ioOption.Accept(visitor);
            }
        }
    }
}

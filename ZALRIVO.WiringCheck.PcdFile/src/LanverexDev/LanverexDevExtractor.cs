/*
 * Fills a Configuration from a device XML document. A new FunctionalUnit gets the controller built
 * from the template named by the first Object element, the controller's IO option relations are
 * read from its 'this' slot, and then each onboard IO slot and each onboard slot is passed to
 * HandleSlot. HandleSlot takes no arguments: it reads the fields currentSlotNode, currentContainer
 * and isOnboardIoSlot, which callers set before each call. For an expansion slot it recurses into
 * the extension's slots, with currentContainer switched to the extension and restored afterwards.
 * Controllers, modules and extensions missing from the supported lists are reported through
 * DataLogger and skipped.
 */
using System;
using System.Linq;
using System.Xml;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.WiringCheck.Infrastructure;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors.TextMerger;
using ZALRIVO.WiringCheck.DeviceTemplate.Helpers;
using ZALRIVO.WiringCheck.PcdFile.LanverexDev;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using log4net;

namespace ZALRIVO.WiringCheck.PcdFile.LanverexDev
{
    /// <summary>
    /// Implements LanverexDevExtract - extract the controller configuration from a LanverexDev.
    /// </summary>
    public class LanverexDevExtractor : IExtractor<XmlDocument, Configuration>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LanverexDevExtractor));

        private readonly ITemplateAccess infoService = new TemplateAccess();
        /// <summary>
        /// Applied to each module after its values are read, taking symbol names from the module's
        /// slot node.
        /// </summary>
        private readonly IXmlExtractor<Module> symbolNameExtractor =
            new SymbolNameLanverexDevExtractor(new LanverexDevToModelOverwriteMerger());
        /// <summary>
        /// For a slot named slotN, chooses between filling the controller's onboard slot N and
        /// inserting into currentContainer.
        /// </summary>
        private bool isOnboardIoSlot;

        private XmlNode currentSlotNode;
        /// <summary>
        /// Receives inserted modules: the controller, or an extension while that extension's slots
        /// are handled.
        /// </summary>
        private AbstractSlotContainer currentContainer;

        private FunctionalUnit functionalUnit;

        public void Extract(XmlDocument lanverexDevDocument, Configuration configuration)
        {
            functionalUnit = new FunctionalUnit();
            // Assigned before the support check, so an unsupported controller still leaves an
            // empty FunctionalUnit in the configuration.
            configuration.FunctionalUnit = functionalUnit;

            var controllerNode = lanverexDevDocument.DocumentElement.SelectSingleNode("//Object");
            var controllerTypeName = controllerNode.Attributes["name"].Value;

            var pcdName = new PcdName(controllerTypeName);
            if (!SupportedDeviceHelper.AllowedPcds.Contains(pcdName.Type))
            {
                DataLogger.GetInstance().AddFormat("controller {0} not supported", pcdName.FullName);
                return;
            }
            var controller = infoService.GetControllerFromTemplate(controllerTypeName);

            functionalUnit.Controller = controller;
            infoService.UpdateDefaultSymbolNames(controller);
            currentContainer = controller;
            // BuildControllerIoOptionRelation reads this 'this' slot through currentSlotNode, so
            // the field must be set before that call.
            currentSlotNode = controllerNode.SelectSingleNode("SlotList/Category[@name='this']/Slot");

            // we never expect NO this slot - but anyway
            if (currentSlotNode == null)
            {
                log.Error("Device Configuration does not contain a 'this' category");
                return;
            }
            BuildControllerIoOptionRelation(controller);

            XmlNodeList ioSlots = controllerNode.SelectNodes("SlotList/Category[@name='onboardio']/Slot");
            if (ioSlots != null)
            {
                // extract the onboard IO modules
                // //Object/SlotList/Category[@name='onboardio']/Slot[@name='slotn']/Object
                foreach (XmlNode ioSlotNode in ioSlots)
                {
                    currentSlotNode = ioSlotNode;
                    // With this flag set, a slotN module goes into the controller's onboard slot N
                    // instead of being inserted into the container.
                    isOnboardIoSlot = true;

                    HandleSlot();
                }
            }

            XmlNodeList slots = controllerNode.SelectNodes("SlotList/Category[@name='onboardslots']/Slot");
            if (slots != null)
            {
                // extract all pluggable modules
                // //Object/SlotList/Category[@name='onboardslots']/Slot[@name='slotnn']/Object
                foreach (XmlNode node in slots)
                {
                    currentSlotNode = node;
                    isOnboardIoSlot = false;

                    HandleSlot();
                }
            }
        }

        private void HandleSlot()
        {
            var slotName = currentSlotNode.Attributes["name"].Value;
            var moduleNode = currentSlotNode.SelectSingleNode("Object");
            var moduleTypeName = moduleNode.Attributes["name"].Value;

            if (string.IsNullOrEmpty(moduleTypeName))
            {
                return;
            }

            var pcdName = new PcdName(moduleTypeName);
            // A name beginning with slot holds a module, the name expansion holds an extension,
            // and any other name is ignored.
            if (slotName.StartsWith("slot"))
            {
                if (!SupportedDeviceHelper.AllowedModules.Contains(pcdName.Type))
                {
                    DataLogger.GetInstance().AddFormat("Module {0} not supported", pcdName.FullName);
                    return;
                }

                // The slot index is the trailing number of the name, so slot12 gives 12.
                var moduleSlotIndex = int.Parse(System.Text.RegularExpressions.Regex.Match(slotName, @"\d+$").Value);

                var module = infoService.GetModuleFromTemplate(moduleTypeName);
                var visitor = new LanverexDevReadModuleVisitor(currentSlotNode);
                module.Accept(visitor);

                // Runs after the visitor has read the module's values from the same slot node.
                symbolNameExtractor.Extract(currentSlotNode, module);

                if (isOnboardIoSlot)
                {
                    var controller = currentContainer as Controller;
                    // The index must fall below the onboard slot count: with three onboard slots,
                    // slot0 to slot2 are filled, while slot3 is logged and dropped.
                    if (controller != null && moduleSlotIndex < controller.OnboardSlots.Count)
                    {
                        controller.OnboardSlots[moduleSlotIndex].Module = module;
                    }
                    else
                    {
                        DataLogger.GetInstance().AddFormat("Could not add onboard module {0}", pcdName.FullName);
                    }
                }
                else
                {
                    currentContainer.InsertModule(module, moduleSlotIndex);
                }
            }
            else if (slotName == "expansion")
            {
                // for expansions/extensions , we get the type from 'expansion' name
                if (!SupportedDeviceHelper.AllowedExtensions.Contains(pcdName.Type))
                {
                    DataLogger.GetInstance().AddFormat("Extension {0} not supported", pcdName.FullName);
                    return;
                }

                var extension = infoService.GetExtensionFromTemplate(moduleTypeName);

                functionalUnit.AddExtension(extension);

                infoService.UpdateDefaultSymbolNames(extension);

                var container = currentContainer;
                currentContainer = extension;     // important! otherwise modules are inserted in the controller

                // restart handling - getting extension slots
                var slotNodes = moduleNode.SelectNodes("SlotList/Category[@name='slots']/Slot");
                // Nested slots go through this same method, so their modules land in the
                // extension, and their names are again tested for slot or expansion.
                foreach (XmlNode modSlotNode in slotNodes)
                {
                    currentSlotNode = modSlotNode;
                    isOnboardIoSlot = false; // irrelevant
                    HandleSlot();
                }
                currentContainer = container;     // later slots of the list belong to the container again
            }
        }

        /// <summary>
        /// Reads its data through currentSlotNode, the controller's 'this' slot. It does nothing
        /// when the controller has no IO options; otherwise the reading visitor visits each leaf
        /// option that implements IVisitable and skips the others.
        /// </summary>
        private void BuildControllerIoOptionRelation(Controller controller)
        {
            // check whether the controller supports io options (ec-outX, ec-inY, sw-pos)
            if (!controller.IoOptions.Any())
                return;

            var readIoOpVisitor = new LanverexDevReadIoOptionVisitor(currentSlotNode);

            // build the relations (on leaf-options) as described in the sdev file
            foreach (var leaf in controller.GetLeafOptions().OfType<IVisitable>())
            {
                leaf.Accept(readIoOpVisitor);
            }
        }
    }
}

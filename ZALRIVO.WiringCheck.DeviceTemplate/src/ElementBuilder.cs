/*
 * Fills device model objects (controllers, extensions and modules) from one template XML node set
 * in ObjectNode before any Build call. Controllers and extensions take their base data from the
 * template's object info, then get one slot per matching SlotList node; default modules are loaded
 * through ITemplateAccess, and hidden slots are marked reserved. A module takes the object info
 * whose name matches its full module name, then runs a chain of property extractors chosen from
 * the Category children of its PropertyList. Each Build call resets the per-module state, so one
 * builder instance handles one object at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using log4net;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors;
using ZALRIVO.WiringCheck.DeviceTemplate.Helpers;

namespace ZALRIVO.WiringCheck.DeviceTemplate
{
    /// <summary>
    /// Visitor-style builder: each Build overload matches one model type and reads everything from
    /// ObjectNode.
    /// </summary>
    public class ElementBuilder : IBuilder
    {
        /// <summary>
        /// Default modules for slots are created through this, which builds a fresh ElementBuilder
        /// per module.
        /// </summary>
        private readonly ITemplateAccess templateAccess = new TemplateAccess();
        private static readonly ILog log = LogManager.GetLogger(typeof(ElementBuilder));
        /// <summary>
        /// Refilled on every Build(Module); extractors run in the order they were added.
        /// </summary>
        private readonly List<IXmlExtractor<Module>> extractors = new List<IXmlExtractor<Module>>();
        private Module currentModule;
        /// <summary>
        /// Cached by Build(Module) so the Has...Property checks can query it without passing it
        /// around.
        /// </summary>
        private XmlNode propertyListNode;

        public XmlNode ObjectNode { get; set; }

        public void Build(Controller controller)
        {
            log.Debug("Build Controller");
            // Only a controller whose Name is still null is filled; one that already has a name is
            // left unchanged.
            if (controller.Name == null)
            {
                // Base data and regular slots first, then the on-board slots, which live in the
                // separate 'onboardio' category.
                Build((AbstractSlotContainer)controller);
                AddOnboardModules(controller);
            }
        }

        private void AddOnboardModules(Controller controller)
        {
            try
            {
                // Picks only Slot nodes whose name begins with "slot" under the onboardio
                // category, relative to ObjectNode.
                const string onboardModuleXPath =
                    @"SlotList/Category[@name='onboardio']/Slot[starts-with(@name,'slot')]";
                var onboardModules = ObjectNode.SelectNodes(onboardModuleXPath);

                if (onboardModules != null)
                {
                    foreach (XmlNode onboardModuleNode in onboardModules)
                    {
                        // The slot number is the run of trailing digits in the name, e.g. "slot3"
                        // gives 3; a name with no trailing digits makes int.Parse throw, which the
                        // catch below takes, skipping all remaining on-board slots.
                        var newSlot = new OnboardSlot(
                            int.Parse(Regex.Match(onboardModuleNode.Attributes["name"].Value, @"\d+$").Value), controller);

                        // A Slot node without a Default child throws here and is also handled by
                        // the outer catch.
                        var defaultModuleType = onboardModuleNode.SelectSingleNode("Default").InnerText;

                        // A default module whose type is not in the allowed list is reported, but
                        // the slot is still added, just empty.
                        if (SupportedDeviceHelper.AllowedModules.Contains(new PcdName(defaultModuleType).Type))
                        {
                            newSlot.Module = templateAccess.GetModuleFromTemplate(defaultModuleType);
                        }
                        else
                        {
                            DataLogger.GetInstance().AddFormat("Failed to add default module in slot {0}", newSlot.SlotAbsoluteIndex);
                            log.ErrorFormat("Default slot {1} module not allowed: {0}", defaultModuleType, newSlot.SlotAbsoluteIndex);
                        }

                        controller.OnboardSlots.Add(newSlot);
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Could not add onboard modules: {0}", ex.StackTrace);
                DataLogger.GetInstance().Add("Failed to add onboard modules");
            }
        }

        public void Build(Extension extension)
        {
            log.Debug("Build Extension");
            if (extension.Name == null)
            {
                Build((AbstractSlotContainer)extension);
            }
        }

        public void Build(Module module)
        {
            // Reset per call: state from a previously built module must not leak into this one.
            currentModule = module;
            extractors.Clear();

            try
            {
                var moduleNameFromObjectNode = ObjectNode.Attributes["name"].Value;

                // A template name can map to several full object names; the one whose name equals
                // the module's FullModuleName, ignoring case, is preferred.
                var infoToUpdate =
                    templateAccess.GetAllObjectInfo(moduleNameFromObjectNode).FirstOrDefault(
                        x => String.Equals(x.Name, module.FullModuleName, StringComparison.InvariantCultureIgnoreCase));

                if (infoToUpdate != null)
                {
                    currentModule.ExtractFrom(infoToUpdate);
                }
                else
                {
                    // No variant matched, so the plain object info for the template name is used
                    // instead.
                    currentModule.ExtractFrom(templateAccess.GetObjectInfo(moduleNameFromObjectNode));
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Could not build module {0}: {1}", module.FullModuleName, ex.Message);
                DataLogger.GetInstance().AddFormat("Failed to build module {0}", module.FullModuleName);
                // On failure the module keeps whatever was set before the error and no property
                // extractors run.
                return;
            }

            propertyListNode = ObjectNode.SelectSingleNode("PropertyList");
            // A template without a PropertyList keeps only the base object info.
            if (propertyListNode == null) return;

            BuildExtractors();

            foreach (IXmlExtractor<Module> extractor in extractors)
            {
                extractor.Extract(propertyListNode, currentModule);
            }
        }

        /// <summary>
        /// Shared by Build(Controller) and Build(Extension); each slot node's position i is also
        /// the index into container.Slots.
        /// </summary>
        private void Build(AbstractSlotContainer container)
        {
            try
            {
                var moduleNameFromObjectNode = ObjectNode.Attributes["name"].Value;
                container.ExtractFrom(templateAccess.GetObjectInfo(moduleNameFromObjectNode));
            }
            catch (NullReferenceException ex)
            {
                log.ErrorFormat("Could not read the controller or extension template: {0}", ex.StackTrace);
                DataLogger.GetInstance().Add("Failed to read the controller or extension template");
            }

            log.InfoFormat("Building {0} {1}", container.Name, container.Description);
            // The category comes from the container, so controllers and extensions can read
            // different slot groups from the same SlotList layout.
            var slotXPath = string.Format("SlotList/Category[@name='{0}']/Slot[starts-with(@name,'slot')]",
                                          container.SlotCategory);
            var slotNodeList = ObjectNode.SelectNodes(slotXPath);
            if (slotNodeList == null)
            {

                log.FatalFormat("Fail (Build) {0} : {1}", container.Name, slotXPath);
                DataLogger.GetInstance().Add("Fail (Build): " + container.Name);
                return;
            }

            // Set before the loop so the container can size its slots to match the template.
            container.SlotCount = slotNodeList.Count;

            try
            {
                for (var i = 0; i < slotNodeList.Count; i++)
                {
                    XmlNode slotNode = slotNodeList[i];
                    //check defaults
                    XmlNode defaultNode = slotNode.SelectSingleNode("Default");
                    // A Default child with empty text counts as no default: the slot stays free
                    // and is not fixed.
                    if (defaultNode != null && defaultNode.InnerText != "")
                    {
                        Slot slot = container.Slots[i];
                        var defaultModuleType = defaultNode.InnerText;

                        if (SupportedDeviceHelper.AllowedModules.Contains(new PcdName(defaultModuleType).Type))
                        {
                            slot.Module = templateAccess.GetModuleFromTemplate(defaultNode.InnerText);
                        }
                        else
                        {
                            DataLogger.GetInstance().AddFormat("Failed to add default module in slot (offset {0})", slot.SlotIndex);
                            log.ErrorFormat("Default slot (offset {1}) module not allowed: {0}", defaultModuleType, slot.SlotIndex);
                        }
                        // Fixed even when the default type is not allowed, so the slot cannot take
                        // another module.
                        slot.IsModuleFixed = true;
                    }
                    //check hidden
                    if (slotNode.Attributes["visible"] != null && slotNode.Attributes["visible"].Value == "false")
                    {
                        container.Slots[i].Reserved = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here, such as a missing container.Slots entry, stops the loop, so
                // later slots keep no defaults and no reserved flag.
                log.ErrorFormat("Could not add default slot modules: {0}", ex.StackTrace);
                DataLogger.GetInstance().Add("Failed to add default slot modules");
            }
        }

        #region Build Module Extractors

        /// <summary>
        /// Builds the extractors for the current Module node.
        /// </summary>
        private void BuildExtractors()
        {
            // Added for every module with a PropertyList; all others depend on which Category
            // children exist.
            extractors.Add(new MediaXmlExtractor());

            if (HasAnalogChannelProperty())
            {
                extractors.Add(new ChannelPropertyXmlExtractor());
            }
            if (HasAnalogProperty())
            {
                extractors.Add(new AnalogPropertyXmlExtractor());
            }
            if (HasChannelDirectionProperty())
            {
                extractors.Add(new ChanneldirectionPropertyXmlExtractor());
            }
            if (HasDigitalFilterProperty())
            {
                extractors.Add(new FilterPropertyXmlExtractor());
            }
            if (HasPwmProperty())
            {
                extractors.Add(new PwmPropertyXmlExtractor());
            }
            if (HasInterruptProperty())
            {
                extractors.Add(new InterruptPropertyXmlExtractor());
            }
            if (HasWatchDogProperty())
            {
                extractors.Add(new WatchDogPropertyXmlExtractor());
            }
            if (HasUniversalProperty())
            {
                extractors.Add(new UniversalPropertyXmlExtractor());
            }
            if (HasDigitalInProperty())
            {
                extractors.Add(new DigitalInExtractor());
            }
            if (HasDigitalOutProperty())
            {
                extractors.Add(new DigitalOutExtractor());
            }
            if (HasTriacPwmProperty())
            {
                extractors.Add(new TriacPwmExtractor());
            }
            if (HasTriacOutProperty())
            {
                extractors.Add(new TriacOutputExtractor());
            }
        }

        /// <summary>
        /// Each check below looks only at direct Category children of propertyListNode, by exact
        /// name or by name prefix.
        /// </summary>
        private bool HasChannelDirectionProperty()
        {
            return
                propertyListNode.SelectSingleNode("Category[@name = 'channelsdirection']") !=
                null;
        }

        private bool HasDigitalFilterProperty()
        {
            return propertyListNode.SelectSingleNode("Category[@name = 'filter']") != null;
        }

        private bool HasAnalogChannelProperty()
        {
            return
                propertyListNode.SelectSingleNode("Category[@name = 'channel0']") != null;
        }

        /// <summary>
        /// Prefix match, so any category starting with "analogue" enables the analog extractor.
        /// </summary>
        private bool HasAnalogProperty()
        {
            return
                propertyListNode.SelectSingleNode("Category[starts-with(@name,'analogue')]") !=
                null;
        }

        private bool HasPwmProperty()
        {
            return propertyListNode.SelectSingleNode("Category[@name = 'pwm']") != null;
        }

        /// <summary>
        /// True for an exact 'interrupts' category or for any category whose name starts with
        /// 'inputx'.
        /// </summary>
        private bool HasInterruptProperty()
        {
            return
                propertyListNode.SelectSingleNode("Category[@name = 'interrupts']") !=
                null ||
                propertyListNode.SelectSingleNode("Category[starts-with(@name,'inputx')]") !=
                null;
        }

        private bool HasWatchDogProperty()
        {
            return propertyListNode.SelectSingleNode("Category[@name = 'watchdog']") != null;
        }

        /// <summary>
        /// Prefix match: one or more 'universal...' categories enable a single extractor.
        /// </summary>
        private bool HasUniversalProperty()
        {
            return
                propertyListNode.SelectSingleNode(
                    "Category[starts-with(@name,'universal')]") != null;
        }

        private bool HasDigitalInProperty()
        {
            return
                propertyListNode.SelectSingleNode("Category[@name = 'digitalinput']") !=
                null;
        }

        private bool HasDigitalOutProperty()
        {
            return
                propertyListNode.SelectSingleNode("Category[@name = 'digitalout']") !=
                null;
        }

        private bool HasTriacPwmProperty()
        {
            return
                propertyListNode.SelectSingleNode("Category[@name = 'triacpwm']") != null;
        }

        /// <summary>
        /// Prefix match on 'triacoutput', unlike the exact 'triacpwm' check above.
        /// </summary>
        private bool HasTriacOutProperty()
        {
            return propertyListNode.SelectSingleNode("Category[starts-with(@name,'triacoutput')]") != null;
        }

        #endregion
    }
}

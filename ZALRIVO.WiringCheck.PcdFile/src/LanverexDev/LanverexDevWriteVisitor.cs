/*
 * Walks the wiring-check device model and fills a device document created through the configurator
 * automation. Visiting a Controller creates the document and points DevTool at its device element.
 * Visiting a Slot or OnboardSlot sets slotNode, the target for the module, media-mapping and
 * option writes that follow. A null slotNode makes those later visits do nothing. Because of this
 * shared state, the Controller must be visited before its slots, and a SelectionOption before its
 * SelectableItem and RangeItem children. ControllerNode exposes the finished device element.
 */
using System.Xml;
using ElveRo.PG5.DevConfAuto;
using ElveRo.PG5.DeviceConfigurator;
using ElveRo.PG5.XMLTools;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors.TextMerger;
using log4net;

namespace ZALRIVO.WiringCheck.PcdFile.LanverexDev
{
    /// <summary>
    /// Internal traveler through the device structure :
    /// - enable mediamappings according to the module configuration - IO options
    /// - set all property options according to the module configuration - RangeItems and SelectableItems
    /// - set all symbol names on modules
    /// </summary>
    internal class LanverexDevWriteVisitor : DefaultVisitor
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LanverexDevWriteVisitor));

        private readonly IDevConfAuto devConfAuto = new DevConfAuto();
        /// <summary>
        /// Used in Module visits to write the module's symbol names into the current slot node.
        /// </summary>
        private readonly IXmlExtractor<Module> symbolNameExtractor =
            new SymbolNameLanverexDevExtractor(new ModelToLanverexDevMerger());
            
        /// <summary>
        /// Created in the Controller visit. Every later visit that writes to the document depends
        /// on it.
        /// </summary>
        private DevDocument deviceDocument;
        /// <summary>
        /// Set by a SelectionOption visit. It supplies the property name that the following
        /// SelectableItem and RangeItem visits write under.
        /// </summary>
        private SelectionOption currentItemSelection;
        /// <summary>
        /// The node that module and option visits write into. When it is null, those visits are
        /// skipped.
        /// </summary>
        private XmlNode slotNode = null;

        public XmlElement ControllerNode
        {
            get
            {
                // Returns null until a Controller has been visited.
                return deviceDocument == null ? null : deviceDocument.GetDeviceElement();
            }
        }

        protected override void Visiting(Configuration configuration)
        {
            
        }

        protected override void Visiting(FunctionalUnit functionalUnit)
        {
            
        }

        protected override void Visiting(Controller controller)
        {
            // Each Controller visit replaces the previous document, so ControllerNode reflects
            // only the last controller.
            deviceDocument = devConfAuto.CreateDevice(controller.Name);

            //xDeviceRoot is the "current" Controller
            DevTool.xDeviceRoot = ControllerNode;
            // Until a Slot or OnboardSlot is visited, modules and options are written to the slot
            // object found for "this.this".
            slotNode = DevTool.GetSlotObject("this.this");
        }

        protected override void Visiting(Extension extension)
        {
            // get last expansion slot path from type file
            var extSlot = DevTool.GetLastExpansionSlotFullPath();

            // use last expansion slot path to add next extension
            devConfAuto.PutObjectInSlot(deviceDocument, extension.Name, extSlot, false);
        }

        protected override void Visiting(Slot slot)
        {
            // get slot full path (logicalpath) from onboard slot number
            var onboardSlotNr = slot.GetAbsoluteSlotIdx();
            // Converts the model's absolute slot index into the document's full slot path.
            var slotName = devConfAuto.GetCompleteSlotPathFromOnboardSlotPosition(deviceDocument, onboardSlotNr);

            // The node is resolved from the path before the module is placed, so fixed modules and
            // empty slots still get a target for option writes.
            slotNode = DevTool.GetSlotObject(slotName);

            if (slot.Module != null && !slot.IsModuleFixed)
            {
                //add module according to slot
                if (!devConfAuto.PutObjectInSlot(deviceDocument, slot.Module.Name, onboardSlotNr, false))
                {
                    // A failed placement is only logged. The walk continues with the next slot.
                    log.ErrorFormat("Cannot put module [{0}] in slot [{1}]", slot.Module.Name, onboardSlotNr);
                    slotNode = null; // ignore children!
                }
            }
        }

        protected override void Visiting(OnboardSlot onboardSlot)
        {
            // For example, SlotIndex 2 selects Slot[@name='slot2'] in the onboardio category. If
            // nothing matches, SelectSingleNode returns null and the module and option visits
            // under this slot are skipped.
            var xPath = string.Format("//SlotList/Category[@name='onboardio']/Slot[@name='slot{0}']", onboardSlot.SlotIndex);
            slotNode = deviceDocument.GetDeviceElement().SelectSingleNode(xPath);
        }

        protected override void Visiting(Module module)
        {
            // Covers an unresolved onboard slot and a failed module placement.
            if (slotNode == null)
            {
                return;
            }
            // force-enable all mediamappingX for the  module (IO type must fit!)
            EnableMediaMappings(slotNode);
            // Runs after the mappings are enabled, on the same slot node.
            symbolNameExtractor.Extract(slotNode, module);
        }

        protected override void Visiting(Analog analog)
        {
        }

        protected override void Visiting(Digital digital)
        {
        }

        #region IOptionVisitor | | TemplateWriter - visitor
        protected override void Visiting(SelectionOption selectionOption)
        {
            // Nothing is written here. The following item visits use this option's name.
            currentItemSelection = selectionOption;
        }

        protected override void Visiting(ValueOption valueOption)
        {
            if (slotNode == null)
                return;

            // Writes the option's value as an integer property named after the option.
            DevTool.SetPropertyValueIntOfSlot(slotNode, valueOption.Name, valueOption.Value);
        }

        protected override void Visiting(SelectableItem selectableItem)
        {
            if (slotNode == null)
                return;
            // The selection property takes the chosen item's name as its value.
            DevTool.SetPropertyValueStringOfSlot(slotNode, currentItemSelection.Name, selectableItem.Name);
        }

        protected override void Visiting(RangeItem rangeItem)
        {
            if (slotNode == null)
                return;

            // A UniqueRangeItem does not set the selection property, but its max and min limits
            // are still written.
            if (!(rangeItem is UniqueRangeItem))
            {
                DevTool.SetPropertyValueStringOfSlot(slotNode, currentItemSelection.Name, rangeItem.Name);
            }

            DevTool.SetPropertyValueIntOfSlot(slotNode, rangeItem.MaxName, rangeItem.MaxValue);

            DevTool.SetPropertyValueIntOfSlot(slotNode, rangeItem.MinName, rangeItem.MinValue);
        }
        #endregion

        /// <summary>
        /// Enable the (module-specific) IO mediamappings, one enabledmediamappingX property per mapping category.
        /// //Object/PropertyList/Category[starts-with(@name, 'mediamapping')]
        /// </summary>
        /// <param name="slotNode"></param>
        private void EnableMediaMappings(XmlNode slotNode)
        {
            // The path is relative to the slot node, so only this slot's mapping categories are
            // counted.
            var mappingNodes = slotNode.SelectNodes("Object/PropertyList/Category[starts-with(@name, 'mediamapping')]");
            if (mappingNodes == null)
                return;

            // SetPropertyValue addresses the slot by path rather than by node, so the path is
            // derived from the node.
            var slotFullPath = DevTool.GetSlotFullPathFromSlotNode(slotNode); // our slot path
            // Properties are numbered by position, not taken from the category names. For example,
            // three mapping categories set enabledmediamapping0, 1 and 2 to "1".
            for (var n = 0; n < mappingNodes.Count; n++)
            {
                devConfAuto.SetPropertyValue(deviceDocument, slotFullPath, null, string.Format("enabledmediamapping{0}", n), "1", true);
            }

        }
    }
}

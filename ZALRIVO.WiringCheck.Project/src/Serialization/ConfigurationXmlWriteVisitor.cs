/*
 * Serializes a configuration tree to XML through enter/leave visiting. Each `Visiting` override
 * opens an element and may add attributes and leaf children; the matching `Leaving` closes it, so
 * the XML nesting follows the model traversal. The element names are the ones
 * `ConfigurationFromXmlExtractor` and the read visitors search for: Configuration, Unit,
 * Controller, OnboardSlots and Slots with Slot, Extensions with Extension, Module, and IoOptions.
 * The writer belongs to the caller; this class writes to it but never flushes or closes it.
 */
using System.Collections.Generic;
using System.Xml;

using System.Globalization;

using DeviceModel = ZALRIVO.WiringCheck.DeviceModel;
using Element = ZALRIVO.WiringCheck.DeviceModel.Element;
using InOut = ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using Opt = ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace ZALRIVO.WiringCheck.Project.Serialization
{
    public class ConfigurationXmlWriteVisitor : DeviceModel.Visitors.EnterLeaveVisitor
    {
        /// <summary>
        /// Written as the root's version attribute. The extractor does not read it.
        /// </summary>
        private const string VERSION = "0.1";

        private readonly XmlWriter writer;

        public ConfigurationXmlWriteVisitor(XmlWriter writer)
        {
            this.writer = writer;
        }

  
        /// <summary>
        /// `WriteStartDocument` emits the XML declaration and must precede every other write, so
        /// the Configuration node has to be the first one visited.
        /// </summary>
        protected override void Visiting(DeviceModel.Configuration configuration)
        {
            // Opening the document here and ending it in the matching `Leaving` override brackets
            // every other element of the traversal inside the root.
            writer.WriteStartDocument();
            writer.WriteStartElement("Configuration");
            writer.WriteAttributeString("version", VERSION);
        }

        protected override void Leaving(DeviceModel.Configuration configuration)
        {
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        protected override void Visiting(DeviceModel.FunctionalUnit functionalUnit)
        {
            writer.WriteStartElement("Unit");
        }

        protected override void Leaving(DeviceModel.FunctionalUnit functionalUnit)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// Only the controller's name is stored. The reader recreates the controller from its
        /// template by that name, so nothing else about it needs writing.
        /// </summary>
        protected override void Visiting(Element.Controller controller)
        {
            writer.WriteStartElement("Controller");
            writer.WriteAttributeString("name", controller.Name);
        }

        protected override void Leaving(Element.Controller controller)
        {
            writer.WriteEndElement();
        }

        protected override void Leaving(Element.Extension extension)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(Element.Extension extension)
        {
            writer.WriteStartElement("Extension");
            writer.WriteAttributeString("name", extension.Name);
        }

        /// <summary>
        /// The reader selects "Configuration/Unit/Extensions/Extension", so this wrapper is
        /// expected as a direct child of Unit.
        /// </summary>
        protected override void Visiting(ICollection<Element.Extension> extension)
        {
            writer.WriteStartElement("Extensions");
        }

        protected override void Leaving(ICollection<Element.Extension> extension)
        {
            writer.WriteEndElement();
        }


        /// <summary>
        /// The reader searches "Unit/Controller" for "OnboardSlots/Slot", so this container is
        /// expected inside the Controller element.
        /// </summary>
        protected override void Visiting(ICollection<Element.OnboardSlot> onboardSlots)
        {
            writer.WriteStartElement("OnboardSlots");
        } 

        /// <summary>
        /// Distinct from OnboardSlots by name. The reader's "//Slots/Slot" therefore matches only
        /// these slots.
        /// </summary>
        protected override void Visiting(ICollection<Element.Slot> slots)
        {
            writer.WriteStartElement("Slots");
        }

        protected override void Leaving(ICollection<Element.OnboardSlot> onboardSlots)
        {
            writer.WriteEndElement();
        }

        protected override void Leaving(ICollection<Element.Slot> slots)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// The absolute index is stored. The reader passes it unchanged to `InsertModuleGlobally`.
        /// </summary>
        protected override void Visiting(Element.Slot slot)
        {
            writer.WriteStartElement("Slot");
            writer.WriteAttributeString("index", slot.GetAbsoluteSlotIdx().ToString());
        }

        protected override void Leaving(Element.Slot slot)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// Onboard slots also use the element name Slot. The reader tells the two kinds apart only
        /// by their parent container, and uses this index directly as a position in the
        /// controller's `OnboardSlots` list.
        /// </summary>
        protected override void Visiting(Element.OnboardSlot onboardSlot)
        {
            writer.WriteStartElement("Slot");
            writer.WriteAttributeString("index", onboardSlot.GetAbsoluteSlotIdx().ToString());

        }
        protected override void Leaving(Element.OnboardSlot onboardSlot)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// The name attribute is what the reader uses to fetch a module template when restoring
        /// ordinary slots.
        /// </summary>
        protected override void Visiting(Element.Module module)
        {
            writer.WriteStartElement("Module");
            writer.WriteAttributeString("name", module.Name);
        }

        protected override void Leaving(Element.Module module)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(ICollection<InOut.InputOutput> ios)
        {
            writer.WriteStartElement("Ios");
        }

        protected override void Leaving(ICollection<InOut.InputOutput> ios)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// Both IO kinds share one field layout, written by `VisitIo`, and differ only in element
        /// name.
        /// </summary>
        protected override void Visiting(InOut.Analog analog)
        {
            writer.WriteStartElement("Analog");
            VisitIo(analog);
        }

        protected override void Leaving(InOut.Analog analog)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(InOut.Digital digital)
        {
            writer.WriteStartElement("Digital");
            VisitIo(digital);
        }

        protected override void Leaving(InOut.Digital digital)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each IO gets one child element per field. `TimestampChecked` is formatted with the
        /// invariant culture, so its text does not depend on the user's regional settings; the
        /// other fields use their default `ToString`.
        /// </summary>
        private void VisitIo(InOut.InputOutput io)
        {
            writer.WriteElementString("Address", io.Address.ToString());
            writer.WriteElementString("Comment", io.Comment);
            writer.WriteElementString("SymbolComment", io.SymbolComment);
            writer.WriteElementString("Status", io.Status.ToString());
            writer.WriteElementString("SymbolName", io.SymbolName);
            writer.WriteElementString(
                "TimestampChecked",
                io.TimestampChecked.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "ValueAtCheck",
                io.ValueAtCheck.ToString());
        }

        /// <summary>
        /// The reader collects every `SelectionOption` and `ValueOption` at any depth below this
        /// element. The wrapper elements such as `ChannelOption` only add nesting and carry no
        /// data.
        /// </summary>
        protected override void Visiting(ICollection<Opt.IIoOption> ioOptions)
        {
            writer.WriteStartElement("IoOptions");
        }

        protected override void Leaving(ICollection<Opt.IIoOption> ioOptions)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// Like the other option wrappers below, it writes an empty-attribute container whose
        /// children hold the actual values.
        /// </summary>
        protected override void Visiting(Opt.AnalogOutputResetOption analogOutputResetOption)
        {
            writer.WriteStartElement("AnalogOutputResetOption");
        }

        protected override void Leaving(Opt.AnalogOutputResetOption analogOutputResetOption)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(Opt.DigitalInputModeOption digitalInputModeOption)
        {
            writer.WriteStartElement("DigitalInputModeOption");
        }

        protected override void Leaving(Opt.DigitalInputModeOption digitalInputModeOption)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(Opt.ChannelOption channelOption)
        {
            writer.WriteStartElement("ChannelOption");
        }

        protected override void Leaving(Opt.ChannelOption channelOption)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(Opt.InterruptOption interruptOption)
        {
            writer.WriteStartElement("InterruptOption");
        }

        protected override void Leaving(Opt.InterruptOption interruptOption)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(Opt.ModifiableInterruptInputOption modifiableInterruptInputOption)
        {
            writer.WriteStartElement("ModifiableInterruptInputOption");
        }

        protected override void Leaving(Opt.ModifiableInterruptInputOption modifiableInterruptInputOption)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(Opt.ResetOption resetOption)
        {
            writer.WriteStartElement("ResetOption");
        }

        protected override void Leaving(Opt.ResetOption resetOption)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(Opt.WatchDogOption watchDogOption)
        {
            writer.WriteStartElement("WatchDogOption");
        }

        protected override void Leaving(Opt.WatchDogOption watchDogOption)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// The id attribute is written but not read back. The reader pairs options with elements by
        /// position, not by id.
        /// </summary>
        protected override void Visiting(Opt.SelectionOption selectionOption)
        {
            writer.WriteStartElement("SelectionOption");
            writer.WriteAttributeString("id", selectionOption.Name);
        }

        protected override void Leaving(Opt.SelectionOption selectionOption)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// The reader parses Value with `int.Parse`, so this text must come back as an integer to
        /// load.
        /// </summary>
        protected override void Visiting(Opt.ValueOption valueOption)
        {
            writer.WriteStartElement("ValueOption");
            writer.WriteAttributeString("id", valueOption.Name);
            writer.WriteElementString("Value", valueOption.Value.ToString());
        }

        protected override void Leaving(Opt.ValueOption valueOption)
        {
            writer.WriteEndElement();
        }

        protected override void Visiting(Opt.SelectableItem selectableItem)
        {
            writer.WriteStartElement("SelectedItem");
            writer.WriteAttributeString("name", selectableItem.Name);
        }

        protected override void Leaving(Opt.SelectableItem selectableItem)
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// The reader looks for this element as a RangeItem child of the option element it consumed
        /// last, and parses Min and Max as integers.
        /// </summary>
        protected override void Visiting(Opt.RangeItem rangeItem)
        {
            writer.WriteStartElement("RangeItem");
            writer.WriteAttributeString("name", rangeItem.Name);
            writer.WriteElementString("Min", rangeItem.MinValue.ToString());
            writer.WriteElementString("Max", rangeItem.MaxValue.ToString());
        }

        protected override void Leaving(Opt.RangeItem rangeItem)
        {
            writer.WriteEndElement();
        }
    }
}

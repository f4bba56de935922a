/*
 * Copies per-IO data from a module's saved XML element onto a module already built from a
 * template. Visiting the module collects the Ios child elements and requires exactly one per
 * template IO. Each analog or digital visit then takes the next element in order, so the IO visit
 * order must match the XML element order. Option and item visits are passed to one shared
 * IoOptionXmlReadVisitor, which gets the current IO's option elements before those options are
 * visited. Two non-public check fields are written by reflection.
 */
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using log4net;
using SelectableItem = ZALRIVO.WiringCheck.DeviceModel.PropertyItem.SelectableItem;
using Module = ZALRIVO.WiringCheck.DeviceModel.Element.Module;
using System.Xml.XPath;
using System.Globalization;

namespace ZALRIVO.WiringCheck.Project.Serialization
{
    public class ModuleXmlReadVisitor : DefaultModuleVisitor
    {   // log4net.ILog
        private static readonly ILog log = LogManager.GetLogger(typeof (ModuleXmlReadVisitor));
        private readonly XElement moduleElement;
        private readonly IoOptionXmlReadVisitor ioOptionExtractor;
        private XElement ioElement;
        private List<XElement> ioElements;
        private int ioIndex;

        public ModuleXmlReadVisitor(XElement moduleElement)
        {
            this.moduleElement = moduleElement;
            ioOptionExtractor = new IoOptionXmlReadVisitor();
        }

        protected override void Visiting(Module module)
        {
            ioElements = moduleElement.XPathSelectElements("Ios/*").ToList();
            // A template with 8 IOs and XML with 7 fails here, before any IO is changed; the
            // exception has no message, so the detail is only in the log.
            if (module.Ios.Count != ioElements.Count)
            {
                log.ErrorFormat("Io count in xml not same as in template (module: {0})", module.DisplayName);
                throw new ApplicationException();
            }
            // Restarts consumption at the first element each time a module is visited.
            ioIndex = 0;
        }

        protected override void Visiting(Analog analog)
        {
            VisitIo(analog);
        }

        protected override void Visiting(Digital digital)
        {
            VisitIo(digital);
        }

        private void VisitIo(DeviceModel.InputOutput.InputOutput io)
        {
            // Post-increment hands the first IO element 0, the second element 1, and so on; the
            // count check in Visiting(Module) is what keeps this index in range.
            ioElement = ioElements[ioIndex++];
            // element Address, type: uint32
            io.Address = uint.Parse(ioElement.Element("Address").Value);
            // element Comment, type: String
            io.Comment = ioElement.Element("Comment").Value;
            // SymbolComment is optional; when it is absent, the template's existing value is kept.
            io.SymbolComment = (ioElement.Element("SymbolComment") != null)
                ? ioElement.Element("SymbolComment").Value
                : io.SymbolComment;
            // element SymbolName, type: String
            io.SymbolName = ioElement.Element("SymbolName").Value;
            // element Status, type: ZALRIVO.WiringCheck.DeviceModel.InputOutput.IoStatus
            IoStatus status;
            // The TryParse result is ignored, so unknown status text sets default(IoStatus), the
            // enum's zero value.
            Enum.TryParse(ioElement.Element("Status").Value, out status);
            io.Status = status;
            // element TimestampChecked, type: System.DateTime
            var timestampChecked =
                DateTime.Parse(ioElement.Element("TimestampChecked").Value, CultureInfo.InvariantCulture);
            // element ValueAtCheck, type: int
            var valueAtCheck = int.Parse(ioElement.Element("ValueAtCheck").Value);
            // These fields are non-public, so reflection is the only way in. If a field is not
            // found, GetField returns null and the call throws; the error is only logged, the two
            // fields keep their old values and the properties set above remain.
            try
            {
                typeof (DeviceModel.InputOutput.InputOutput).GetField("timestampChecked",
                                                          BindingFlags.Instance | BindingFlags.NonPublic).SetValue(io,
                                                                                                                   timestampChecked);
                typeof (DeviceModel.InputOutput.InputOutput).GetField("valueAtCheck", BindingFlags.Instance | BindingFlags.NonPublic).
                    SetValue(io, valueAtCheck);
            }
            catch (Exception)
            {
                log.ErrorFormat("Could not set timestamp and valueAtCheck");
            }

            // Descendants searches every depth and keeps document order, so nested option elements
            // are included and stay in sequence for the extractor.
            var optionMembers =
                ioElement.Descendants().Where(
                    (e) => e.Name == "SelectionOption" || e.Name == "ValueOption" || e.Name == "RangeOption").ToList();
            ioOptionExtractor.SetIoOptionLeafElements(optionMembers);
        }

        /// <summary>
        /// The extractor matches each visited option or item against the leaf elements set by the
        /// latest VisitIo call.
        /// </summary>
        protected override void Visiting(SelectionOption selectionOption)
        {
            ioOptionExtractor.BuildRelation(selectionOption);
        }

        protected override void Visiting(ValueOption valueOption)
        {
            ioOptionExtractor.BuildRelation(valueOption);
        }

        protected override void Visiting(SelectableItem selectableItem)
        {
            ioOptionExtractor.BuildRelation(selectableItem);
        }

        protected override void Visiting(RangeItem rangeItem)
        {
            ioOptionExtractor.BuildRelation(rangeItem);
        }
    }
}

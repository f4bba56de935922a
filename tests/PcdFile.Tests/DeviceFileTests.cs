/*
 * Exports a device configuration built from templates to a .saiadev file and imports it back,
 * comparing both through Describe. It also checks that import rejects an unsupported controller, a
 * non-XML file and XML of another kind. MakeConfiguration fills a controller and one extension
 * through TemplateAccess, then changes option values, symbol names and comments; the import must
 * reproduce every line Describe prints. Import failures are checked through the user log, and
 * AssertUserLog waits for the expected entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.PcdFile;

namespace PcdFile.Tests
{
    /// <summary>J6 export and J7 import of a device configuration file (.saiadev).</summary>
    public class DeviceFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test writes into its own empty folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PcdFileTests-" + Guid.NewGuid().ToString("N"));
        private readonly TemplateAccess access = new TemplateAccess();
        private readonly PcdFileService service = new PcdFileService();

        public DeviceFileTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>Controller with an analog input module, its fixed digital module, an extension with a digital
        /// output module and an analog output module; options, symbol names and comments changed.</summary>
        private Configuration MakeConfiguration()
        {
            var controller = access.GetControllerFromTemplate("controller.pcd3m5540");
            var configuration = new Configuration { FunctionalUnit = new FunctionalUnit { Controller = controller } };
            // Default symbol names are set once the controller is in the unit, and again for the
            // extension after it is added.
            access.UpdateDefaultSymbolNames(controller);
            var extension = access.GetExtensionFromTemplate("extension.pcd3c100");
            configuration.FunctionalUnit.AddExtension(extension);
            access.UpdateDefaultSymbolNames(extension);

            PutModule(controller.Slots[0], "module.pcd3w340");
            // Extension slot 1 has absolute index 5 and slot 3 has index 7, as the expected lines
            // in the export test show.
            var outputs = PutModule(extension.Slots[1], "module.pcd3a200");
            var analogOutputs = PutModule(extension.Slots[3], "module.pcd3w400");

            var analogInputs = controller.Slots[0].Module;
            // If the selected item is a RangeItem, Describe also prints its bounds, so they are
            // compared too.
            Leaf<SelectionOption>(analogInputs.Ios[1], "rangeinput1").Select("pt1000");
            // Custom names and comments are set after the default names, so they replace them.
            analogInputs.Ios[0].SymbolName = "TankLevel";
            analogInputs.Ios[0].SymbolComment = "Level of the tank";
            Leaf<SelectionOption>(controller.Slots[2].Module.Ios[0], "mode0to7").Select("sink");
            Leaf<SelectionOption>(outputs.Ios[2], "resetoutputstate2").Select("keep");
            outputs.Ios[2].SymbolName = "Pump";
            outputs.Ios[2].SymbolComment = "Pump on";
            Leaf<SelectionOption>(analogOutputs.Ios[1], "resetmodeoutput1").Select("userdef");
            // This value appears in Describe as slot7 resetoutput1=1234.
            Leaf<ValueOption>(analogOutputs.Ios[1], "resetoutput1").Value = 1234;
            // Only the comment of this onboard I/O is changed, while its name stays the default.
            controller.OnboardSlots[0].Module.Ios[3].SymbolComment = "Door contact";
            return configuration;
        }

        private Module PutModule(Slot slot, string name)
        {
            slot.Module = access.GetModuleFromTemplate(name);
            // Default names are built with the module's absolute slot index, so they depend on
            // where the module is placed.
            access.UpdateDefaultSymbolNames(slot.Module, slot.GetAbsoluteSlotIdx());
            return slot.Module;
        }

        private static T Leaf<T>(InputOutput io, string name) where T : IIoOption
        {
            // Flattens the option tree into its leaves and takes the one with this name. Single
            // fails if the name is missing or appears twice.
            return io.IoOptions.SelectMany(o => o.GetLeafOptions()).OfType<T>().Single(o => o.Name == name);
        }

        /// <summary>Hardware, symbol names, comments and option values of a configuration, one line each.</summary>
        private static List<string> Describe(Configuration configuration)
        {
            var unit = configuration.FunctionalUnit;
            // Container names come first, so a lost extension changes the result.
            var lines = unit.EnumerateSlotContainers().Select(c => "container " + c.Name).ToList();
            // Onboard places come first, then every slot. Empty slots are kept and printed as a
            // dash, so a module moved to another slot is noticed.
            var places = unit.Controller.OnboardSlots.Select(s => Tuple.Create("onboard" + s.SlotIndex, s.Module))
                .Concat(unit.EnumerateSlots(false).Select(s => Tuple.Create("slot" + s.GetAbsoluteSlotIdx(), s.Module)));
            foreach (var place in places)
            {
                lines.Add(place.Item1 + " " + (place.Item2 == null ? "-" : place.Item2.Name));
                if (place.Item2 == null)
                    continue;
                foreach (var io in place.Item2.Ios)
                {
                    // For example, slot0 I0 TankLevel 'Level of the tank'.
                    lines.Add(string.Format("{0} {1}{2} {3} '{4}'", place.Item1, io.IsInput ? "I" : "O", io.Index, io.SymbolName, io.SymbolComment));
                    foreach (var option in io.IoOptions.SelectMany(o => o.GetLeafOptions()))
                    {
                        var selection = option as SelectionOption;
                        var range = selection == null ? null : selection.SelectedItem as RangeItem;
                        var value = option as ValueOption;
                        // Prints the selected item's name for a selection or the number for a
                        // value, plus a min..max suffix when the selected item is a RangeItem.
                        lines.Add(string.Format("{0} {1}={2}{3}", place.Item1, option.Name,
                            selection != null ? selection.SelectedItem.Name : value != null ? value.Value.ToString() : "",
                            range != null ? string.Format(" {0}..{1}", range.MinValue, range.MaxValue) : ""));
                    }
                }
            }
            return lines;
        }

        [Fact]
        public void ExportThenImport_KeepsHardwareSymbolsCommentsAndOptions()
        {
            var configuration = MakeConfiguration();
            var path = Path.Combine(folder, "config.saiadev");

            service.CreateLanverexDeviceConfiguration(configuration, path);
            var imported = service.LoadFromLanverexDev(path);

            Assert.NotNull(imported);
            var expected = Describe(configuration);
            // These three lines prove that Describe captured placement, symbols and option values,
            // so the equality below is not between two near-empty lists.
            Assert.Contains("slot5 module.pcd3a200", expected);
            Assert.Contains("slot0 I0 TankLevel 'Level of the tank'", expected);
            Assert.Contains("slot7 resetoutput1=1234", expected);
            Assert.Equal(expected, Describe(imported));
        }

        [Fact]
        public void Import_UnsupportedControllerOrNoDeviceFile_EndsWithoutController()
        {
            var path = Path.Combine(folder, "config.saiadev");
            service.CreateLanverexDeviceConfiguration(MakeConfiguration(), path);
            var document = new XmlDocument();
            document.Load(path);
            // Renames every Object carrying the supported controller's name to pcd3m2330.
            foreach (XmlElement obj in document.SelectNodes("//Object[@name='controller.pcd3m5540']"))
                obj.SetAttribute("name", "controller.pcd3m2330");
            document.Save(path);

            // The file still imports, but without a controller, and the reason goes to the user
            // log.
            var unsupported = service.LoadFromLanverexDev(path);
            Assert.NotNull(unsupported);
            Assert.Null(unsupported.FunctionalUnit.Controller);
            AssertUserLog("controller controller.pcd3m2330 not supported");

            var notXml = Path.Combine(folder, "broken.saiadev");
            File.WriteAllText(notXml, "this is no device file");
            // Text that is not XML gives no configuration at all.
            Assert.Null(service.LoadFromLanverexDev(notXml));
            AssertUserLog("failed to import " + notXml);

            var otherXml = Path.Combine(folder, "other.saiadev");
            File.WriteAllText(otherXml, "<Project><Name>x</Name></Project>");
            // Well-formed XML of another kind also gives no configuration.
            Assert.Null(service.LoadFromLanverexDev(otherXml));
            AssertUserLog("failed to import " + otherXml);
        }

        private static void AssertUserLog(string message)
        {
            var logs = DataLogger.GetInstance().Logs;
            // Copies the log on each check and polls for up to two seconds rather than checking
            // once. The failure text names the entry that was expected.
            Assert.True(SpinWait.SpinUntil(() => logs.ToArray().Contains(message), 2000), "user log: " + message);
        }
    }
}

/*
 * Tests for ConfigurationSerializer: a save-and-load round trip of a project file, importing a
 * plain XML file, and files that fail to open. Build makes one configuration with non-default
 * statuses, addresses, symbols, comments, options and check times. Describe flattens a
 * configuration into text, so a single string comparison covers all of it. Every test works in its
 * own temporary folder, which is created in the constructor and deleted in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Ionic.Zip;
using Xunit;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.Project.Serialization;

namespace Project.Tests
{
    public class ConfigurationSerializerTests : IDisposable
    {
        /// <summary>
        /// The folder name is unique per test instance, so tests never see each other's files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "wcproj-" + Guid.NewGuid().ToString("N"));

        public ConfigurationSerializerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // Controller with an extension, modules in a controller slot and an extension slot, checked
        // I/Os on onboard and slot modules, changed option values.
        private Configuration Build(string fileName)
        {
            var access = new TemplateAccess();
            var controller = access.GetControllerFromTemplate("controller.pcd3m5540");
            access.UpdateDefaultSymbolNames(controller);
            var unit = new FunctionalUnit { Controller = controller };
            var extension = access.GetExtensionFromTemplate("extension.pcd3c100");
            unit.AddExtension(extension);
            access.UpdateDefaultSymbolNames(extension);
            // Global index 1 lands in controller.Slots[1] and index 5 in extension.Slots[1]. The
            // code below reads the modules from those two slots and would fail on a null module
            // otherwise.
            unit.InsertModuleGlobally(access.GetModuleFromTemplate("module.pcd3w400"), 1);
            unit.InsertModuleGlobally(access.GetModuleFromTemplate("module.pcd3w340"), 5);

            // This is the fourth I/O of the first onboard module. Every field that Describe prints
            // is set to a known value.
            var onboardIo = controller.OnboardSlots[0].Module.Ios[3];
            onboardIo.Value = 1;
            onboardIo.Status = IoStatus.Functional;
            onboardIo.Address = 42;
            onboardIo.SymbolName = "Pump";
            onboardIo.Comment = "left; \"main\"";

            var output = controller.Slots[1].Module.Ios[1];
            output.Value = 1234;
            output.Status = IoStatus.NotFunctional;
            output.Address = 17;
            output.SymbolName = "Valve";
            // The first value option becomes 77 and the last selection option takes its last item,
            // so Describe shows both changed options.
            var options = output.GetLeafOptions().ToList();
            options.OfType<ValueOption>().First().Value = 77;
            var mode = options.OfType<SelectionOption>().Last();
            mode.Select(mode.SelectableItems.Last().Name);

            var input = extension.Slots[1].Module.Ios[0];
            input.Comment = "unchecked";
            var range = input.GetLeafOptions().OfType<SelectionOption>().First();
            // The input's first selection option takes its second item while the I/O keeps its
            // status.
            range.Select(range.SelectableItems[1].Name);

            // A check time far from now, so a load that kept the time of loading shows.
            foreach (var io in new[] { onboardIo, output })
                typeof(InputOutput).GetField("timestampChecked", BindingFlags.Instance | BindingFlags.NonPublic)
                                   .SetValue(io, new DateTime(2020, 5, 4, 3, 2, 1));

            // FileName sits inside the test folder, and Save writes there.
            return new Configuration { FunctionalUnit = unit, FileName = Path.Combine(dir, fileName) };
        }

        private static string Describe(Configuration configuration)
        {
            var text = new StringBuilder();
            var unit = configuration.FunctionalUnit;
            text.AppendLine(unit.Controller.Name);
            foreach (var extension in unit.Extensions) text.AppendLine(extension.Name);
            // Onboard slots come first, followed by every slot of the unit. An empty slot is
            // printed as "-" with no I/O lines.
            var slots = unit.Controller.OnboardSlots.Cast<ZALRIVO.WiringCheck.DeviceModel.Element.Slot>()
                            .Concat(unit.EnumerateSlots(true));
            foreach (var slot in slots)
            {
                text.AppendFormat("{0} {1}: {2}\n", slot.GetType().Name, slot.GetAbsoluteSlotIdx(),
                                  slot.Module == null ? "-" : slot.Module.Name);
                if (slot.Module == null) continue;
                foreach (var io in slot.Module.Ios)
                {
                    // The check time is printed in the sortable "s" format (for example
                    // 2020-05-04T03:02:01), but only when the status is not NotVerified.
                    text.AppendFormat("  {0} {1} {2} {3} {4} [{5}] [{6}] [{7}]", io.Index, io.Address, io.Status,
                                      io.Status == IoStatus.NotVerified ? "" : io.TimestampChecked.ToString("s"),
                                      io.ValueAtCheck, io.SymbolName, io.SymbolComment, io.Comment);
                    foreach (var option in io.GetLeafOptions())
                    {
                        var selection = option as SelectionOption;
                        var value = option as ValueOption;
                        // A selection option prints its selected item's name, a value option
                        // prints its number, and any other leaf prints its own name.
                        text.Append(" " + (selection != null ? selection.SelectedItem.Name : value != null ? value.Value.ToString() : option.Name));
                    }
                    text.AppendLine();
                }
            }
            return text.ToString();
        }

        // J3/J4: what Save writes, Load gives back.
        [Fact]
        public void SaveThenLoad_KeepsTheWholeConfiguration()
        {
            var configuration = Build("plant.wcproj");
            new ConfigurationSerializer().Save(configuration);
            // A second save replaces the project file.
            configuration.FunctionalUnit.Controller.OnboardSlots[1].Module.Ios[0].Comment = "second save";
            var expected = Describe(configuration);
            // These checks make sure the expected text really holds the values that were set.
            Assert.Contains("Functional 2020-05-04T03:02:01", expected);
            Assert.Contains("NotFunctional", expected);
            Assert.Contains("module.pcd3w340", expected);

            new ConfigurationSerializer().Save(configuration);
            var loaded = new ConfigurationSerializer().Load(configuration.FileName);

            Assert.NotNull(loaded);
            Assert.Equal(configuration.FileName, loaded.FileName);
            Assert.Equal(expected, Describe(loaded));
        }

        // An .xml file loads as an import: no file name, so the next save asks for one.
        [Fact]
        public void LoadXml_ClearsFileName()
        {
            var configuration = Build("plant.wcproj");
            var xmlPath = Path.Combine(dir, "plant.xml");
            // The XML is written directly through the write visitor, with no zip container around
            // it.
            using (var writer = new XmlTextWriter(xmlPath, Encoding.UTF8))
            {
                configuration.Accept(new ConfigurationXmlWriteVisitor(writer));
            }

            var loaded = new ConfigurationSerializer().Load(xmlPath);

            Assert.NotNull(loaded);
            Assert.Null(loaded.FileName);
            Assert.Equal(Describe(configuration), Describe(loaded));
        }

        // A file that cannot be read gives no configuration and one line in the user log.
        [Fact]
        public void LoadBrokenOrForeignFile_GivesNullAndLogs()
        {
            var notZip = Path.Combine(dir, "text.wcproj");
            File.WriteAllText(notZip, "not a zip");
            var noEntry = Path.Combine(dir, "other.wcproj");
            // This is a valid zip file with only an unrelated entry in it.
            using (var zip = new ZipFile())
            {
                zip.AddEntry("readme.txt", "x");
                zip.Save(noEntry);
            }
            var foreignXml = Path.Combine(dir, "foreign.xml");
            File.WriteAllText(foreignXml, "<Settings><Item/></Settings>");
            var unknownController = Path.Combine(dir, "unknown.xml");
            // The structure is recognised, but the controller name matches no template.
            File.WriteAllText(unknownController,
                              "<Configuration><Unit><Controller name=\"controller.nothing\"/></Unit></Configuration>");

            // Each case, including a file that does not exist, must give null and add exactly the
            // line "Open failed (path)" as the newest log entry.
            foreach (var path in new[] { notZip, noEntry, foreignXml, unknownController, Path.Combine(dir, "missing.wcproj") })
            {
                Assert.Null(new ConfigurationSerializer().Load(path));
                Assert.Equal(string.Format("Open failed ({0})", path), DataLogger.GetInstance().Logs.Last());
            }
        }
    }
}

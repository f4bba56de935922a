/*
 * Tests CsvReport against a configuration built from device templates: a PCD3.M5540 controller
 * with a PCD3.C100 extension and modules put in global slots 1 and 5. Each test gets its own temp
 * folder, created in the constructor and deleted in Dispose. One test checks the report's line
 * order, columns and quoting. The other makes the target file immutable with chattr, to check that
 * the report then goes to a numbered name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.Reporting;

namespace Reporting.Tests
{
    public class CsvReportTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID keeps the folder name unique for each test instance.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "csvreport-" + Guid.NewGuid().ToString("N"));

        public CsvReportTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Marks an I/O as checked. Value and status go through properties, and the check time
        /// through the private timestampChecked field, so the expected date text is fixed.
        /// </summary>
        private static void Check(InputOutput io, int value, IoStatus status)
        {
            io.Value = value;
            io.Status = status;
            typeof(InputOutput).GetField("timestampChecked", BindingFlags.Instance | BindingFlags.NonPublic)
                               .SetValue(io, new DateTime(2024, 3, 9, 14, 5, 6));
        }

        // Controller PCD3.M5540 (onboard modules, fixed PCD3.E110 in slot 2, PCD3.W400 put in slot 1)
        // and extension PCD3.C100 with a PCD3.W340 in its slot 1 (absolute 5).
        private static Configuration Build()
        {
            var access = new TemplateAccess();
            var controller = access.GetControllerFromTemplate("controller.pcd3m5540");
            access.UpdateDefaultSymbolNames(controller);
            var unit = new FunctionalUnit { Controller = controller };
            unit.AddExtension(access.GetExtensionFromTemplate("extension.pcd3c100"));
            unit.InsertModuleGlobally(access.GetModuleFromTemplate("module.pcd3w400"), 1);
            unit.InsertModuleGlobally(access.GetModuleFromTemplate("module.pcd3w340"), 5);

            var onboard = controller.OnboardSlots[0].Module.Ios[2];
            Check(onboard, 1, IoStatus.Functional);
            onboard.Comment = "door; \"left\"";
            var failed = unit.Extensions[0].Slots[1].Module.Ios[1];
            failed.SymbolName = "Level";
            Check(failed, 4711, IoStatus.NotFunctional);
            // A value set without Check still shows an empty value and date and the status
            // NotVerified, as lines[19] expects.
            controller.Slots[1].Module.Ios[0].Value = 99;
            return new Configuration { FunctionalUnit = unit };
        }

        // J16: one line per I/O, onboard slots first, value and time only for checked I/Os.
        [Fact]
        public void CreateReport_WritesALinePerIo()
        {
            var path = Path.Combine(dir, "report.csv");

            // CreateReport returns the path it actually wrote, here the one requested.
            Assert.Equal(path, new CsvReport(Build()).CreateReport(path));

            var lines = File.ReadAllLines(path);
            Assert.Equal("\"Slot Container\";\"Slot\";\"Index\";\"Value\";\"Date\";\"Status\";\"Symbol\";\"Comment\"", lines[0]);
            // One header line plus one line per I/O, 31 lines in all for this configuration.
            Assert.Equal(1 + 16 + 2 + 2 + 8 + 2, lines.Length);
            // lines[3] is index 2 of onboard slot 0. The comment keeps its ';' inside the quotes
            // and doubles its quotes, and the date reads dd.MM.yyyy HH:mm:ss.
            Assert.Equal("\"PCD3.M5540\";\"Onboard-Slot 0: Onboard 8 DI / 8 DO\";\"2\";\"1\";\"09.03.2024 14:05:06\";\"Functional\";\"Slot00_OnbRdDigitalInput2\";\"door; \"\"left\"\"\"", lines[3]);
            Assert.StartsWith("\"PCD3.M5540\";\"Onboard-Slot 1: ", lines[17]);
            Assert.Equal("\"PCD3.M5540\";\"Slot 1: PCD3.W400\";\"0\";\"\";\"\";\"NotVerified\";\"\";\"\"", lines[19]);
            Assert.StartsWith("\"PCD3.M5540\";\"Slot 2: PCD3.E110\";\"0\";", lines[21]);
            Assert.Equal("\"PCD3.C100\";\"Slot 5: PCD3.W340\";\"1\";\"4711\";\"09.03.2024 14:05:06\";\"NotFunctional\";\"Level\";\"\"", lines[30]);
        }

        // Sets or clears the immutable attribute (Linux, root); false where it cannot be set.
        private static bool Immutable(string path, bool on)
        {
            try
            {
                // chattr needs root and a file system that supports the flag; a failed start or a
                // nonzero exit gives false.
                var chattr = Process.Start(new ProcessStartInfo("chattr", (on ? "+i " : "-i ") + path) { UseShellExecute = false, RedirectStandardError = true });
                chattr.WaitForExit();
                return chattr.ExitCode == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // An existing report that cannot be replaced leaves its place to a numbered name beside it.
        [Fact]
        public void CreateReport_NumbersTheNameOfAFileThatCannotBeReplaced()
        {
            var path = Path.Combine(dir, "report.csv");
            File.WriteAllText(path, "old");
            // Without the attribute the test returns early and passes with no checks.
            if (!Immutable(path, true)) return; // no way to keep a file from deletion here
            try
            {
                var written = new CsvReport(Build()).CreateReport(path);

                // report.csv cannot be replaced, so the report goes to report_1.csv beside it and
                // the old file keeps its text.
                Assert.Equal(Path.Combine(dir, "report_1.csv"), written);
                Assert.True(File.ReadAllLines(written).Length > 1);
                Assert.Equal("old", File.ReadAllText(path));
            }
            finally
            {
                // The flag is cleared so that Dispose can delete the folder.
                Immutable(path, false);
            }
        }
    }
}

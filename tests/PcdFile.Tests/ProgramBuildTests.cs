/*
 * Tests for building a controller program from a device configuration and for reading a
 * configuration back from uploaded files. Each test gets a fresh temporary folder that is created
 * in the constructor and deleted in Dispose. ClassicConfiguration and ELineConfiguration build the
 * device trees from templates. Parameters points every output path into that folder. DbxBlock cuts
 * one data block out of a written .pcd file, and the round-trip test uses it to stand in for the
 * block that an upload brings back. Tests run one at a time because the writer keeps static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.PcdFile;
using ZALRIVO.WiringCheck.PcdFile.BlockFiles;
using ZALRIVO.WiringCheck.PcdFile.PcdBuild;

// The device file writer works on static state (DevTool.xDeviceRoot): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PcdFile.Tests
{
    /// <summary>Program build for download (J13) and configuration from uploaded files (J14), through PcdFileService.</summary>
    public class ProgramBuildTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own folder and
        /// no files are shared between tests.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wc-build-" + Guid.NewGuid().ToString("N"));

        public ProgramBuildTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete removes every build output after each test, whether the test
            // passed or failed.
            Directory.Delete(folder, true);
        }

        private static Configuration ClassicConfiguration()
        {
            var access = new TemplateAccess();
            // The classic layout is a controller plus one extension. Each element gets its default
            // symbol names right after it joins the unit.
            var controller = access.GetControllerFromTemplate("controller.pcd3m5540");
            var configuration = new Configuration { FunctionalUnit = new FunctionalUnit { Controller = controller } };
            access.UpdateDefaultSymbolNames(controller);
            var extension = access.GetExtensionFromTemplate("extension.pcd3c100");
            configuration.FunctionalUnit.AddExtension(extension);
            access.UpdateDefaultSymbolNames(extension);
            // Only controller slot 0 and extension slots 1 and 3 get modules. The other slots stay
            // empty, and Modules skips them.
            Put(access, controller.Slots[0], "module.pcd3w340");
            Put(access, extension.Slots[1], "module.pcd3a200");
            Put(access, extension.Slots[3], "module.pcd3w400");
            return configuration;
        }

        private static void Put(TemplateAccess access, Slot slot, string module)
        {
            slot.Module = access.GetModuleFromTemplate(module);
            // The module's absolute slot index is passed with it, so the slot must already belong
            // to the unit. That is why the extension is added before Put is called on its slots.
            access.UpdateDefaultSymbolNames(slot.Module, slot.GetAbsoluteSlotIdx());
        }

        private static Configuration ELineConfiguration()
        {
            var access = new TemplateAccess();
            // The E-Line configuration has no extension and no slot modules, so only its onboard
            // modules carry I/Os.
            var controller = access.GetControllerFromTemplate("controllereline.pcd1g3600");
            access.UpdateDefaultSymbolNames(controller);
            return new Configuration { FunctionalUnit = new FunctionalUnit { Controller = controller } };
        }

        private static List<Module> Modules(Configuration configuration)
        {
            // Onboard modules come first, then modules from the unit's slots. Empty slots give
            // null and are filtered out.
            return configuration.FunctionalUnit.Controller.OnboardSlots.Select(s => s.Module)
                .Concat(configuration.FunctionalUnit.EnumerateSlots(false).Select(s => s.Module))
                .Where(m => m != null).ToList();
        }

        private PcdFilesParameters Parameters(string name)
        {
            // All outputs land in the test folder. The .SCFG file always has the name PCD.SCFG,
            // and the other files take the given name, which is why the assertions look for
            // "plant.*" and "PCD.SCFG".
            return new PcdFilesParameters
                {
                    LanverexDevPath = Path.Combine(folder, name + ".saiadev"),
                    DbxSrcFilePath = Path.Combine(folder, name + ".src"),
                    ScfgFilePath = Path.Combine(folder, "PCD.SCFG"),
                    PcdFilePath = Path.Combine(folder, name + ".pcd"),
                    ProjectFile = Path.Combine(folder, name + ".5hw")
                };
        }

        /// <summary>The bytes of a data block of a program file (format: stubs/native/Sasm52.c).</summary>
        private static byte[] DbxBlock(string pcdFile, int number)
        {
            // The same file is read as bytes and as ASCII text. ASCII decodes one byte to one
            // character, so an index found in the text is also a byte offset.
            var data = File.ReadAllBytes(pcdFile);
            var text = Encoding.ASCII.GetString(data);
            // The leading newline keeps a match from starting in the middle of a line. The
            // trailing space stops "DBX 1 " from matching the start of "DBX 13 ".
            var header = string.Format("\nDBX {0} ", number);
            var at = text.IndexOf(header, StringComparison.Ordinal);
            // A missing block gives an empty array, so the caller's content assertion fails
            // instead of an exception being thrown here.
            if (at < 0)
                return new byte[0];
            // The header line ends with the byte count. For "\nDBX 6 42\n" the substring is "42",
            // and the data is the 42 bytes after that newline.
            var lineEnd = text.IndexOf('\n', at + 1);
            var count = int.Parse(text.Substring(at + header.Length, lineEnd - at - header.Length));
            // Take stops early if the file ends first, so a short file gives a short block.
            return data.Skip(lineEnd + 1).Take(count).ToArray();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UpdateIoAddress_GivesEveryIoADistinctAddressOfItsKind(bool eline)
        {
            var configuration = eline ? ELineConfiguration() : ClassicConfiguration();
            var parameters = Parameters("plant");

            new PcdFileService().UpdateIoAddress(configuration, parameters);

            // The two controller families write different source files. E-Line writes __plant.src
            // and __plant.inc, while classic writes plant_.src and PCD.SCFG. Both write .saiadev,
            // .mak and .pcd.
            var sources = eline ? new[] { "plant.src", "__plant.src", "__plant.inc", "plant.5hw" } : new[] { "plant.src", "plant_.src", "PCD.SCFG", "plant.5hw" };
            foreach (var file in sources.Concat(new[] { "plant.saiadev", "plant.mak", "plant.pcd" }))
                Assert.True(File.Exists(Path.Combine(folder, file)), file);

            var ios = Modules(configuration).SelectMany(m => m.Ios).ToList();
            // The counts are the total I/Os of these templates: 16 onboard for E-Line, and 34 for
            // classic including the three slot modules.
            Assert.Equal(eline ? 16 : 34, ios.Count);
            // Addresses are grouped by the I/O's concrete type, so they only have to be unique
            // within one kind. Zero counts as an unassigned address.
            foreach (var kind in ios.GroupBy(io => io.GetType()))
            {
                var addresses = kind.Select(io => io.Address).ToList();
                Assert.Equal(addresses.Count, addresses.Distinct().Count());
                Assert.DoesNotContain(0u, addresses);
            }
        }

        [Fact]
        public void CreateFilesForDownload_WritesTheProgramIdIntoDbx6()
        {
            var parameters = Parameters("plant");
            // The 64-bit ID is expected in DBX 6 as 16 uppercase hex digits with its leading zero
            // kept: 0x0123456789ABCDEF becomes "0123456789ABCDEF".
            parameters.PcdId = 0x0123456789ABCDEF;

            new PcdFileService().CreateFilesForDownload(ClassicConfiguration(), parameters);

            var dbx6 = Encoding.ASCII.GetString(DbxBlock(parameters.PcdFilePath, 6));
            Assert.Contains("ProgramID=0123456789ABCDEF\n", dbx6);
            Assert.Contains("PcdType=PCD3.M5540\n", dbx6);
        }

        [Fact]
        public void CreateFilesForDownload_WithTwoIosOfOneSymbolName_FailsTheBuild()
        {
            var configuration = ClassicConfiguration();
            var ios = configuration.FunctionalUnit.Controller.Slots[0].Module.Ios;
            // The second I/O of the module in controller slot 0 takes the first I/O's symbol name,
            // which makes a duplicate.
            ios[1].SymbolName = ios[0].SymbolName;
            var parameters = Parameters("plant");

            Assert.Throws<BuildException>(() => new PcdFileService().CreateFilesForDownload(configuration, parameters));
            // A failed build must leave no program file behind.
            Assert.False(File.Exists(parameters.PcdFilePath));
        }

        [Fact]
        public void GetAllFlagsAndRegisters_OfAFileThatIsNoProgram_ThrowsSymbolsError()
        {
            var file = Path.Combine(folder, "plant.pcd");
            // The file has a program extension but holds no DBX content.
            File.WriteAllText(file, "no program");

            Assert.Throws<SymbolsError>(() => Symbols.GetAllFlagsAndRegisters(file));
        }

        [Fact]
        public void ParseDbx_TakesAQuotedStringWhole()
        {
            // The quoted string contains a ';' and is followed by a tab and ";name". The expected
            // data is only the quoted text plus a terminating NUL byte, so the semicolon inside
            // quotes is kept and the one after the tab is dropped.
            var text = "DBX 13\r\n@2: 4\r\n@2: 1\r\n@0: \"PCD3.W340 left; spare\"\t;name\r\nEDBX\r\n";
            List<VarSizeBlock> blocks;

            ParseDbx.Parse(new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(text))), out blocks);

            Assert.Equal("PCD3.W340 left; spare\0", Encoding.ASCII.GetString(Assert.Single(blocks).Data));
        }

        [Fact]
        public void LoadFromConfig_OfFilesFromABuiltProgram_GivesTheSameModulesAndAddresses()
        {
            var configuration = ClassicConfiguration();
            var parameters = Parameters("plant");
            // UpdateIoAddress writes the build files and assigns addresses in this configuration,
            // which then serves as the reference for the comparison.
            new PcdFileService().UpdateIoAddress(configuration, parameters);

            // what the loader stores at download and writes back at upload
            var upload = Path.Combine(folder, "up");
            Directory.CreateDirectory(upload);
            var param = new ConfigFileParameters
                {
                    CfgFile = Path.Combine(upload, "PCD.SCFG"),
                    Dbx13File = Path.Combine(upload, "Wc-dbx13.dat"),
                    OnbrdFile = Path.Combine(upload, "Wc-onbrd.ini"),
                    HwFile = Path.Combine(upload, "Wc-config.5hw"),
                    LanverexDev = Path.Combine(upload, "Wc-config.saiadev")
                };
            // The upload set is rebuilt from the build outputs: the SCFG and 5hw copied, DBX 13
            // cut from the .pcd, and an onboard file that gives only the controller type.
            File.Copy(Path.Combine(folder, "PCD.SCFG"), param.CfgFile);
            File.Copy(Path.Combine(folder, "plant.5hw"), param.HwFile);
            File.WriteAllBytes(param.Dbx13File, DbxBlock(parameters.PcdFilePath, 13));
            File.WriteAllText(param.OnbrdFile, "[Onboard]\r\nPcdType=PCD3.M5540\r\n");

            // LoadFromConfig sees only the files in the upload folder, not the original
            // configuration.
            var uploaded = new PcdFileService().LoadFromConfig(param);

            Assert.Equal(configuration.FunctionalUnit.Controller.Name, uploaded.FunctionalUnit.Controller.Name);
            Assert.Equal(configuration.FunctionalUnit.Extensions.Select(e => e.Name), uploaded.FunctionalUnit.Extensions.Select(e => e.Name));
            // Each I/O is described by absolute slot, module name, I/O type, direction, index and
            // address. Assert.Equal compares the sequences in order, so the order of modules and
            // I/Os must match too.
            Func<Configuration, IEnumerable<string>> describe = c =>
                c.FunctionalUnit.Controller.OnboardSlots.Cast<Slot>().Concat(c.FunctionalUnit.EnumerateSlots(false))
                 .Where(s => s.Module != null)
                 .SelectMany(s => s.Module.Ios.Select(io => string.Format("{0} {1} {2} {3} {4} {5}",
                     s.GetAbsoluteSlotIdx(), s.Module.Name, io.GetType().Name, io.IsInput, io.Index, io.Address)));
            Assert.Equal(describe(configuration), describe(uploaded));
        }
    }
}

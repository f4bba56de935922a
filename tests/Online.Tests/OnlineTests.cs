/*
 * Drives the WiringCheck online service, the cyclic symbol reader, the settings dialog and
 * download and upload against a simulated controller. The simulator's files live in a per-test
 * folder named by SIMPCD_DIR. The constructor creates that folder with a device.ini naming the
 * controller type and points the settings folder at the same root; Dispose removes both. Deleting
 * the simulator folder during a test stands for losing the controller. OnController acts on the
 * simulator through its own connection, which is why tests predict the next connection's handle as
 * its handle plus one. The private download work is called by reflection, so its exceptions arrive
 * wrapped in TargetInvocationException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CyclicComm;
using CyclicComm.entities;
using ElveRo.SCommWrapper;
using Xunit;
using static Tests.SimulatedController;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using ZALRIVO.WiringCheck.Online.Services;
using ZALRIVO.WiringCheck.Online.ViewModels;
using ZALRIVO.WiringCheck.PcdFile;
using Module = ZALRIVO.WiringCheck.DeviceModel.Element.Module;
using OnlineService = ZALRIVO.WiringCheck.Online.Online;

namespace Online.Tests
{
    // Each test makes its own simulated controller (SIMPCD_DIR) and application data folder.
    public class OnlineTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty simulator and
        /// settings folder.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "OnlineTests-" + Guid.NewGuid().ToString("N"));
        private readonly string sim;
        private readonly TemplateAccess templates = new TemplateAccess();

        public OnlineTests()
        {
            sim = Path.Combine(root, "sim");
            Directory.CreateDirectory(sim);
            // PCD3.M5540 matches the controller template that NewConfiguration uses.
            SetControllerType("PCD3.M5540");
            // Both variables are process-wide and are set before any service in the test is
            // created.
            Environment.SetEnvironmentVariable("SIMPCD_DIR", sim);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "appdata"));
        }

        public void Dispose()
        {
            // The recursive delete removes the simulator and settings folders together.
            Directory.Delete(root, true);
        }

        // J10, J11: polling shows the controller's flags and registers in the subscribed module, writes
        // reach the controller and are read back, and after StopPolling nothing is read any more.
        [Fact]
        public void Polling_ShowsControllerValues_WritesReachTheController()
        {
            var online = new OnlineService();
            Module digital = templates.GetModuleFromTemplate("module.pcd3a200");
            Module analog = templates.GetModuleFromTemplate("module.pcd3w400");
            // Both modules start at address 500. Digital I/Os are flags and analog ones are
            // registers ('F' and 'R' below), so the same numbers do not collide.
            SetAddresses(digital, 500);
            SetAddresses(analog, 500);

            online.SubscribeIos(digital);
            online.StartPolling();
            Assert.True(online.IsOnline);
            // Sets flag 500 directly on the controller, bypassing the service; the subscribed
            // digital input must pick it up by polling.
            OnController((s, h) => s.PcdWrOF(h, 'F', 500, 1, "1"));
            Assert.True(Eventually(() => digital.Ios[0].Value == 1));

            online.WriteOutput(digital.Ios[1], 1);
            // Digital output 1 was given flag 501.
            Assert.True(Eventually(() => OnController((s, h) => s.PcdRdIOF(h, 'F', 501, 1)) == "1"));

            // This module is subscribed while polling is already running.
            online.SubscribeIos(analog);
            OnController((s, h) => s.PcdWrRTC(h, 'R', 500, new[] { 1234 }));
            Assert.True(Eventually(() => analog.Ios[0].Value == 1234));
            online.WriteOutput(analog.Ios[1], 777);
            Assert.True(Eventually(() => OnController((s, h) => s.PcdRdRTC(h, 'R', 501, 1))[0] == 777));
            // Clearing the local value and seeing 777 return shows that output values are also
            // read back from the controller.
            analog.Ios[1].Value = 0;
            Assert.True(Eventually(() => analog.Ios[1].Value == 777));
            // Adding the analog module kept the digital one subscribed.
            Assert.Equal(1, digital.Ios[0].Value);

            online.StopPolling();
            Assert.False(online.IsOnline);
            OnController((s, h) => s.PcdWrRTC(h, 'R', 500, new[] { 5 }));
            // Register 500 now holds 5 on the controller, but the shown value must stay 1234
            // because nothing is read after StopPolling.
            Thread.Sleep(2500);
            Assert.Equal(1234, analog.Ios[0].Value);
        }

        // J10: a read result keeps the symbols it was read for while the reader takes in the next ones.
        [Fact]
        public void CyclicRead_ResultKeepsItsSymbols_WhenOthersAreRegistered()
        {
            // A reader with its own connection to the simulator.
            var manager = new SymbolManager(new PcdConnection(Driver(), new tagPCDOPENDATA()));
            PcdSymbolCollection first = null;
            bool secondRead = false;
            manager.ReadCompleted += (sender, e) =>
            {
                // Keeps the first result collection that held flag 500, so it can be checked later
                // for changes.
                if (first == null && e.Symbols.Any(s => s.Address == 500)) { first = e.Symbols; }
                secondRead |= e.Symbols.Any(s => s.Address == 600);
            };
            var symbols = new PcdSymbolCollection();
            symbols.AddFlag(500, false);
            manager.RegisterRead(symbols);
            // Starts cyclic reading, with each finished read raising ReadCompleted.
            manager.StartInforming(10);
            Assert.True(Eventually(() => first != null));

            // The same collection object is emptied and refilled, yet the result kept earlier must
            // still hold only address 500.
            symbols.Clear();
            symbols.AddFlag(600, false);
            manager.RegisterRead(symbols);
            Assert.True(Eventually(() => secondRead));
            manager.StopInforming();
            Assert.Equal(500u, first.Single().Address);
        }

        // J10: a controller lost while reading fails the read and closes its channel, in polling and in
        // a single read.
        [Fact]
        public void ControllerLostWhileReading_ClosesTheChannel()
        {
            var online = new OnlineService();
            online.SubscribeIos(templates.GetModuleFromTemplate("module.pcd3a200"));
            // The polling connection is opened next, so it gets the handle after the one
            // OnController just used.
            uint polling = OnController((s, h) => h) + 1;
            online.StartPolling();
            Assert.True(Connected(polling));
            // Removing the simulator folder makes the controller unreachable.
            Directory.Delete(sim, true);
            // Polling must notice the loss and close its channel.
            Assert.True(Eventually(() => !Connected(polling)));

            // The simulator is restored for the single-read half of the test.
            Directory.CreateDirectory(sim);
            SetControllerType("PCD3.M5540");
            // Each read loads all 2000 flags of the memory, so the loss below lands mid-read.
            OnController((s, h) => s.PcdWrOF(h, 'F', 0, 2000, new string('1', 2000)));
            var symbols = new PcdSymbolCollection();
            for (uint address = 0; address < 2000; address++) { symbols.AddFlag(address, false); }
            var manager = new SymbolManager(new PcdConnection(Driver(), new tagPCDOPENDATA()));
            // Again predicts the handle of the reader's connection, which opens next.
            uint reading = OnController((s, h) => h) + 1;
            // The read runs on another thread so the controller can be removed while it is still
            // in progress.
            Task<AccessResult> read = Task.Run(() => manager.ReadSymbolsSync(symbols));
            // Waits up to ten seconds for the read's connection to open before removing the
            // controller.
            Assert.True(SpinWait.SpinUntil(() => Connected(reading), 10000));
            Directory.Delete(sim, true);
            // Result blocks until the read ends, and the read must report an error rather than
            // throw.
            Assert.True(read.Result.HasError);
            Assert.False(Connected(reading));
        }

        // J12: the edited connection is kept (shown again next time); Cancel keeps the former one.
        [Fact]
        public void OnlineSettings_KeepTheEditedConnection()
        {
            var online = new OnlineService();
            string shown = null;
            // Set up before ShowOnlineSettings because that call returns only after its dialog is
            // closed. The timer then enters the channel and presses OK.
            WithDialog(dialog => { Field<TextBox>(dialog).Text = "TCP/IP"; return dialog.AcceptButton; });
            online.ShowOnlineSettings();
            // On the second opening, records what the field shows, types another value and
            // cancels.
            WithDialog(dialog => { shown = Field<TextBox>(dialog).Text; Field<TextBox>(dialog).Text = "other"; return dialog.CancelButton; });
            online.ShowOnlineSettings();

            // The accepted channel is shown again the next time the dialog opens.
            Assert.Equal("TCP/IP", shown);
            string ini = File.ReadAllText(Path.Combine(Pathname.Appdata, "OpenDataSettings.ini"));
            // The accepted channel is stored in OpenDataSettings.ini in the settings folder.
            Assert.Contains("Channel=TCP/IP", ini);
        }

        // J13, J14: the type must match, the program is loaded, its id skips an unchanged download unless
        // told otherwise, and the upload gives back the configuration with its addresses.
        [Fact]
        public void Download_ChecksTypeAndId_UploadGivesBackTheConfiguration()
        {
            var online = new OnlineService();
            var files = new PcdFileService();
            Configuration configuration = NewConfiguration();
            var context = new Context { Configuration = configuration };
            var progress = new Progress();
            var download = new DownloadViewModel(context, online, null, files);
            // The download work is private, so it is called by reflection with a fresh
            // cancellation source and the progress collector.
            MethodInfo work = typeof(DownloadViewModel).GetMethod("ProjectOnlineDownloadWork", BindingFlags.NonPublic | BindingFlags.Instance);
            Action run = () => work.Invoke(download, new object[] { new CancellationTokenSource(), progress });
            ConfigFileParameters upload = UploadParameters();

            // Before any download the upload fails. A non-zero result means failure, as the zero
            // after a download shows.
            Assert.NotEqual(0, online.UploadConfig(upload));
            // The controller now reports a type other than the configuration's pcd3m5540.
            SetControllerType("PCD3.M3330");
            // Invoke wraps the thrown exception, so the inner one is compared, by type name.
            var wrongType = Assert.Throws<TargetInvocationException>(run).InnerException;
            Assert.Equal("OnlineException", wrongType.GetType().Name);
            Assert.Equal(Language.TextWrongPcdType, wrongType.Message);
            // The id stays at ulong.MaxValue, so the rejected download stored none.
            Assert.Equal(ulong.MaxValue, online.ReadPcdIdNumber());

            SetControllerType("PCD3.M5540");
            Assert.Equal("PCD3.M5540", online.ReadPcdType());
            run();
            Assert.Contains("Download OK", progress.Messages);
            // The stored program id is the configuration's hash, which later downloads compare
            // against.
            Assert.Equal((ulong)new ConfigurationHash().HashConfiguration(configuration), online.ReadPcdIdNumber());
            // A successful download marks the configuration as changed since the last save.
            Assert.True(context.HasConfigurationChangedSinceLastSave);

            context.HasConfigurationChangedSinceLastSave = false;
            progress.Messages.Clear();
            run();
            // The controller's id matches the unchanged configuration, so this run skips loading
            // and reports no Download OK.
            Assert.DoesNotContain("Download OK", progress.Messages);
            Options.Instance.SkipIdCheckOnDownload = true;
            try
            {
                run();
            }
            finally
            {
                // Options is a shared singleton, so the flag is reset even if the run throws,
                // leaving later tests with the id check on.
                Options.Instance.SkipIdCheckOnDownload = false;
            }
            // Messages were cleared before the skipped run, so this Download OK comes from the
            // forced run.
            Assert.Contains("Download OK", progress.Messages);

            // After a download, the upload succeeds and writes the files named by
            // UploadParameters, which LoadFromConfig reads back.
            Assert.Equal(0, online.UploadConfig(upload));
            Configuration uploaded = files.LoadFromConfig(upload);
            Assert.Equal(configuration.FunctionalUnit.Controller.Name, uploaded.FunctionalUnit.Controller.Name);
            // The uploaded configuration has the same modules in the same places with the same I/O
            // addresses.
            Assert.Equal(Describe(configuration), Describe(uploaded));
        }

        // An unreachable controller: polling logs the failure and stays offline; reading, upload and
        // download fail without a crash.
        [Fact]
        public void UnreachableController_EndsInUserLogAndErrors()
        {
            // The controller is removed before the service is created.
            Directory.Delete(sim, true);
            var online = new OnlineService();
            var logs = DataLogger.GetInstance().Logs;

            online.SubscribeIos(templates.GetModuleFromTemplate("module.pcd3e110"));
            online.StartPolling();
            // StartPolling returns with the service offline instead of throwing.
            Assert.False(online.IsOnline);
            // ToList copies the log before searching it, since entries may be added while polling
            // runs.
            Assert.True(Eventually(() => logs.ToList().Any(l => l.StartsWith("Connection failed"))));
            // Writing an output with no connection must not throw.
            online.WriteOutput(templates.GetModuleFromTemplate("module.pcd3a200").Ios[0], 1);

            Assert.Null(online.ReadPcdType());
            Assert.Equal(ulong.MaxValue, online.ReadPcdIdNumber());
            Assert.NotEqual(0, online.UploadConfig(UploadParameters()));
            var context = new Context { Configuration = NewConfiguration() };
            var download = new DownloadViewModel(context, online, null, new PcdFileService());
            MethodInfo work = typeof(DownloadViewModel).GetMethod("ProjectOnlineDownloadWork", BindingFlags.NonPublic | BindingFlags.Instance);
            // The failed download arrives wrapped, as in the download test.
            var failed = Assert.Throws<TargetInvocationException>(() => work.Invoke(download, new object[] { new CancellationTokenSource(), new Progress() }));
            Assert.Equal("OnlineException", failed.InnerException.GetType().Name);
        }

        private Configuration NewConfiguration()
        {
            // A pcd3m5540 controller with module pcd3w340 in slot 0 and pcd3a200 in slot 1.
            // Default symbol names are set after the modules are placed.
            var unit = new FunctionalUnit { Controller = templates.GetControllerFromTemplate("controller.pcd3m5540") };
            unit.Controller.Slots[0].Module = templates.GetModuleFromTemplate("module.pcd3w340");
            unit.Controller.Slots[1].Module = templates.GetModuleFromTemplate("module.pcd3a200");
            templates.UpdateDefaultSymbolNames(unit.Controller);
            return new Configuration { FunctionalUnit = unit };
        }

        // Every module's place, name and I/Os with their addresses.
        private static List<string> Describe(Configuration configuration)
        {
            var unit = configuration.FunctionalUnit;
            // Onboard modules come first, then only the occupied slots, each prefixed with its
            // absolute slot index.
            return unit.Controller.OnboardSlots.Select(s => "onboard" + s.SlotIndex + " " + Ios(s.Module))
                .Concat(unit.EnumerateSlots(false).Where(s => s.Module != null).Select(s => s.GetAbsoluteSlotIdx() + " " + Ios(s.Module)))
                .ToList();
        }

        private static string Ios(Module module)
        {
            // For example, output index 2 at address 502 is written O2@502.
            return module.Name + ": " + string.Join(",", module.Ios.Select(io => (io.IsInput ? "I" : "O") + io.Index + "@" + io.Address));
        }

        private static ConfigFileParameters UploadParameters()
        {
            // All five files are placed in Pathname.TmpdataUp, where the upload writes and
            // LoadFromConfig reads them.
            return new ConfigFileParameters
            {
                CfgFile = Path.Combine(Pathname.TmpdataUp, "PCD.SCFG"),
                Dbx13File = Path.Combine(Pathname.TmpdataUp, "Wc-dbx13.dat"),
                OnbrdFile = Path.Combine(Pathname.TmpdataUp, "Wc-onbrd.ini"),
                HwFile = Path.Combine(Pathname.TmpdataUp, "Wc-config.5hw"),
                LanverexDev = Path.Combine(Pathname.TmpdataUp, "Wc-config.saiadev")
            };
        }

        private static void SetAddresses(Module module, uint first)
        {
            foreach (InputOutput io in module.Ios)
            {
                // Starting at 500, the I/O with index 3 gets address 503.
                io.Address = first + (uint)io.Index;
            }
        }

        private static ISComm Driver()
        {
            // Creates a new driver object from the test's output folder on each call.
            return CSComm.CreateObject(AppDomain.CurrentDomain.BaseDirectory);
        }

        // Handles are counted up, so the next connection after one of OnController gets its handle + 1.
        private static bool Connected(uint handle)
        {
            // Reads the connection state of the given handle through a separate driver.
            return Driver().PcdGetOpenData(handle).bConnected;
        }

        private void SetControllerType(string type)
        {
            // The simulator takes its controller type from this file, and ReadPcdType then reports
            // it, as the download test checks.
            File.WriteAllText(Path.Combine(sim, "device.ini"), "[Device]\nType=" + type + "\n");
        }

        // Acts on the next dialog shown on this thread, then presses the button it returns.
        private static void WithDialog(Func<Form, IButtonControl> act)
        {
            // A WinForms timer ticks only while this thread pumps messages, as it does while a
            // modal dialog is open.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The most recently opened form is taken as the dialog.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
                // If no form is open yet, the timer keeps ticking every 100 ms.
                if (dialog == null) { return; }
                // The timer is disposed before the click, so the action runs only once.
                timer.Dispose();
                act(dialog).PerformClick();
            };
            timer.Start();
        }

        private static T Field<T>(Form dialog) where T : Control
        {
            // Assumes the dialog's first control holds the fields and takes the first control of
            // type T inside it.
            return dialog.Controls[0].Controls.OfType<T>().First();
        }

        private class Context : IWiringCheckContext
        {
            /// <summary>
            /// Required by the interface; never raised here.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            public Configuration Configuration { get; set; }
            public bool HasConfigurationChangedSinceLastSave { get; set; }
        }

        private class Progress : IProgress<string>
        {
            /// <summary>
            /// Collects each progress report so the download tests can look for Download OK.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            public void Report(string value) { Messages.Add(value); }
        }
    }
}

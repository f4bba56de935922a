/*
 * Runs the configurator's navigation and slot view models against a simulated controller kept in a
 * fresh temporary folder. Each test starts with a PCD3.M5540, no flag or register files and no
 * stored program. The constructor points SIMPCD_DIR and XDG_CONFIG_HOME into that folder and
 * builds the context, Online and the navigation view model over it. Every selection request from
 * the navigation view model is answered by picking the item named by the field choice, and the
 * offered names are recorded in offered. Flag and Register read the simulated memory through
 * OnController to check what the view model commands wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Prism.PubSubEvents;
using Xunit;
using static Tests.SimulatedController;
using ZALRIVO.WiringCheck.Configurator.ViewModels;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using ZALRIVO.WiringCheck.Infrastructure.UI;
using Module = ZALRIVO.WiringCheck.DeviceModel.Element.Module;
using OnlineService = ZALRIVO.WiringCheck.Online.Online;

namespace Configurator.Tests
{
    // The program's context and Online over a simulated controller made for each test (SIMPCD_DIR);
    // the selection requests are answered as the selection window would.
    public class ConfiguratorTests : IDisposable
    {
        /// <summary>
        /// These are the module names an empty slot of this controller offers, in the order the
        /// hardware test expects.
        /// </summary>
        private static readonly string[] AnyModule = { "module.pcd3e110", "module.pcd3a200", "module.pcd3w340", "module.pcd3w400" };
        /// <summary>
        /// The folder is unique per instance, and xUnit builds a new instance for every test, so
        /// tests share no simulated memory or settings; Dispose deletes the folder.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ConfiguratorTests-" + Guid.NewGuid().ToString("N"));
        private readonly TemplateAccess templates = new TemplateAccess();
        private readonly WiringCheck.WiringCheckContext context = new WiringCheck.WiringCheckContext();
        private readonly OnlineService online;
        private readonly ProjectNavigationViewModel navigation;
        /// <summary>
        /// This is the name the selection handler picks. Null makes it cancel. A name that is not
        /// among the offered items still confirms, but with no item selected.
        /// </summary>
        private string choice;
        /// <summary>
        /// Holds the names of the last selection request in order. It keeps its old value when no
        /// request is raised, so the online test clears it first.
        /// </summary>
        private List<string> offered;

        public ConfiguratorTests()
        {
            string sim = Path.Combine(root, "sim");
            Directory.CreateDirectory(sim);
            // The simulated controller reports this type, which is the same type as the controller
            // template put into the configuration below.
            File.WriteAllText(Path.Combine(sim, "device.ini"), "[Device]\nType=PCD3.M5540\n");
            // SimPcd reads SIMPCD_DIR on every access, so the simulated controller lives in this
            // test's own folder.
            Environment.SetEnvironmentVariable("SIMPCD_DIR", sim);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "appdata"));

            context.Configuration = new Configuration
            {
                FunctionalUnit = new FunctionalUnit { Controller = templates.GetControllerFromTemplate("controller.pcd3m5540") }
            };
            online = new OnlineService();
            navigation = new ProjectNavigationViewModel(online, new EventAggregator(), context);
            // Answers each request synchronously: it records the offered names, selects the item
            // named by choice, confirms unless choice is null, then calls the callback so the
            // command goes on with that answer.
            navigation.SelectionRequest.Raised += (sender, e) =>
            {
                var notification = (SelectionNotification)e.Context;
                offered = notification.Items.Select(item => item.Name).ToList();
                notification.SelectedItem = notification.Items.FirstOrDefault(item => item.Name == choice);
                notification.Confirmed = choice != null;
                e.Callback();
            };
            // Init runs after the handler is attached; the first assertion of the hardware test
            // expects it to leave an onboard slot selected.
            navigation.Init();
        }

        private FunctionalUnit Unit
        {
            get { return context.Configuration.FunctionalUnit; }
        }

        public void Dispose()
        {
            // Polling is stopped before the recursive delete, so polling does not keep reading the
            // folder being removed.
            if (online.IsOnline)
            {
                online.StopPolling();
            }
            Directory.Delete(root, true);
        }

        // J8: modules, extensions and the controller are put, replaced and removed as the templates
        // allow; each edit sets the changed flag and rebuilds the navigation; cancelling changes nothing.
        [Fact]
        public void Hardware_EditedAsTheTemplatesAllow()
        {
            Controller controller = Unit.Controller;
            Assert.IsType<OnboardSlot>(navigation.SelectedItem);
            // The first onboard slot, the third slot and the controller can't be removed; of
            // these, only the controller can be replaced.
            foreach (IContainer locked in new IContainer[] { controller.OnboardSlots[0], controller.Slots[2], controller })
            {
                navigation.SelectedItem = locked;
                Assert.False(navigation.RemoveSelectedItemCommand.CanExecute());
                Assert.Equal(locked is Controller, navigation.ReplaceSelectedItemCommand.CanExecute());
            }

            Slot slot = controller.Slots[0];
            // A null choice gives Confirmed false, so the slot stays empty and the changed flag
            // stays clear.
            choice = null;
            navigation.SelectModuleIfNullItemCommand.Execute(slot);
            Assert.Equal(AnyModule, offered);
            Assert.Null(slot.Module);
            Assert.False(navigation.RemoveSelectedItemCommand.CanExecute());
            Assert.False(Changed());

            choice = "module.pcd3w400";
            navigation.SelectModuleIfNullItemCommand.Execute(slot);
            Assert.Equal("module.pcd3w400", slot.Module.Name);
            Assert.Equal("Slot00_WrAnalogOutput0", slot.Module.Ios[0].SymbolName);
            // The slot stays selected after the module is put in, so Replace and Remove below act
            // on it.
            Assert.Same(slot, navigation.SelectedItem);
            Assert.True(Changed());
            choice = "module.pcd3a200";
            navigation.ReplaceSelectedItemCommand.Execute();
            Assert.Equal("module.pcd3a200", slot.Module.Name);
            Assert.True(Changed());
            navigation.RemoveSelectedItemCommand.Execute();
            Assert.Null(slot.Module);
            Assert.True(Changed());

            choice = "extension.pcd3c100";
            // With no extension yet both types are offered; once a C100 is in place, only the C100
            // is offered again.
            navigation.AddExtensionCommand.Execute();
            Assert.Equal(new[] { "extension.pcd3c100", "extension.pcd3c200" }, offered);
            navigation.AddExtensionCommand.Execute();
            Assert.Equal(new[] { "extension.pcd3c100" }, offered);
            Assert.True(Changed());
            Extension second = Unit.Extensions[1];
            Assert.Equal(8, second.SlotOffset);
            // The new extension's slots appear in AllElements, which shows the navigation was
            // rebuilt.
            Assert.Contains(second.Slots[0], navigation.AllElements);

            navigation.SelectedItem = second;
            Assert.True(navigation.RemoveSelectedItemCommand.CanExecute());
            navigation.RemoveSelectedItemCommand.Execute();
            Assert.Single(Unit.Extensions);
            Assert.DoesNotContain(second, navigation.AllElements);
            Assert.True(Changed());

            navigation.SelectedItem = Unit.Extensions[0];
            choice = "extension.pcd3c200";
            // Replacing the only extension offers both types again, because the extension being
            // replaced is not counted.
            navigation.ReplaceSelectedItemCommand.Execute();
            Assert.Equal(new[] { "extension.pcd3c100", "extension.pcd3c200" }, offered);
            Assert.Equal("extension.pcd3c200", Unit.Extensions.Single().Name);
            Assert.Contains(Unit.Extensions[0], navigation.AllElements);
            Assert.True(Changed());

            // the E-Line controller takes no extension: the extension goes with the old controller
            navigation.SelectedItem = controller;
            choice = "controllereline.pcd1g3600";
            navigation.ReplaceSelectedItemCommand.Execute();
            Assert.Equal(new[] { "controller.pcd3m5540", "controllereline.pcd1g3600" }, offered);
            Assert.IsType<ControllerELine>(Unit.Controller);
            Assert.Empty(Unit.Extensions);
            // The new controller object heads AllElements, so the navigation was rebuilt from it.
            Assert.Same(Unit.Controller, navigation.AllElements[0]);
            Assert.True(Changed());
        }

        // J9: a status records the value and time of the check; options, symbol names and comments
        // set the changed flag; a module put into the shown slot shows its first I/O.
        [Fact]
        public void Io_StatusRecordsTheCheck_EditsSetTheChangedFlag()
        {
            Slot slot = Unit.Controller.Slots[0];
            slot.Module = templates.GetModuleFromTemplate("module.pcd3w340");
            // Setting Slot selects the module's first I/O.
            var view = new SlotViewModel(online, context) { Slot = slot };
            var io = (Analog)view.SelectedItem;
            Assert.Same(slot.Module.Ios[0], io);

            io.Value = 2500;
            // A status key stores the current Value as ValueAtCheck and the time of the press;
            // reading the clock before and after brackets that time.
            DateTime before = DateTime.Now;
            view.StatusKeyCommand.Execute(IoStatus.NotFunctional);
            Assert.Equal(IoStatus.NotFunctional, io.Status);
            Assert.Equal(2500, io.ValueAtCheck);
            Assert.InRange(io.TimestampChecked, before, DateTime.Now);
            io.Value = 7;
            // A null key sets Functional and, like NotFunctional, stores a new ValueAtCheck, here
            // 7.
            view.StatusKeyCommand.Execute(null);
            Assert.Equal(IoStatus.Functional, io.Status);
            Assert.Equal(7, io.ValueAtCheck);
            io.Value = 9;
            // NotVerified keeps the earlier ValueAtCheck of 7 although Value is now 9.
            view.StatusKeyCommand.Execute(IoStatus.NotVerified);
            Assert.Equal(IoStatus.NotVerified, io.Status);
            Assert.Equal(7, io.ValueAtCheck);
            // Status keys leave the changed flag clear, unlike the edits below.
            Assert.False(Changed());

            ((SelectionOption)io.IoOptions[0]).Select("pt1000");
            Assert.Equal("°C", io.Unit);
            Assert.True(Changed());
            io.SymbolName = "Temperature";
            Assert.True(Changed());
            io.Comment = "boiler";
            Assert.True(Changed());

            // Replacing the module in the shown slot moves the selection to the new module's first
            // I/O.
            slot.Module = templates.GetModuleFromTemplate("module.pcd3e110");
            InputOutput digital = view.SelectedItem;
            Assert.Same(slot.Module.Ios[0], digital);
            var leaf = digital.GetLeafOptions().OfType<SelectionOption>().First();
            // Picks the last item that differs from the current one, so the option really changes.
            leaf.SelectedItem = leaf.SelectableItems.Last(item => item != leaf.SelectedItem);
            Assert.True(Changed());
        }

        // J11, J8: online, the commands write the right value to the controller, analog ones only
        // within the active range, and the hardware cannot be edited; offline nothing is written.
        [Fact]
        public void Online_WritesWithinTheRange_HardwareLocked()
        {
            Slot digitalSlot = Unit.Controller.Slots[1];
            // Each I/O gets address 600 plus its index. Flag and Register then read exactly the
            // cell each command writes.
            digitalSlot.Module = Addressed(templates.GetModuleFromTemplate("module.pcd3a200"));
            Module analogModule = Addressed(templates.GetModuleFromTemplate("module.pcd3w400"));
            var view = new SlotViewModel(online, context) { Slot = digitalSlot };
            InputOutput output = digitalSlot.Module.Ios.First(io => !io.IsInput);
            view.SelectedItem = output;
            // Offline, the set commands can't run.
            Assert.False(view.SetToOneCommand.CanExecute());

            online.StartPolling();
            // IsOnline turns true asynchronously, so the test waits for it.
            Assert.True(Eventually(() => online.IsOnline));
            navigation.SelectedItem = digitalSlot;
            Assert.False(navigation.RemoveSelectedItemCommand.CanExecute()
                         || navigation.ReplaceSelectedItemCommand.CanExecute()
                         || navigation.AddExtensionCommand.CanExecute());
            // offered is cleared so a raised request would show up. Online, no request is raised
            // and the slot stays empty.
            offered = null;
            choice = "module.pcd3e110";
            navigation.SelectModuleIfNullItemCommand.Execute(Unit.Controller.Slots[0]);
            Assert.Null(offered);
            Assert.Null(Unit.Controller.Slots[0].Module);

            view.SetToOneCommand.Execute();
            // Writes reach the controller asynchronously. Each check waits until both the stored
            // flag and the polled Value agree.
            Assert.True(Eventually(() => Flag(output) == "1" && output.Value == 1));
            view.InvertValueCommand.Execute();
            Assert.True(Eventually(() => Flag(output) == "0" && output.Value == 0));
            // For a digital output only 0 and 1 are accepted as values.
            view.StringValueToSetTo = "2";
            Assert.False(view.SetToValueCommand.CanExecute());
            view.StringValueToSetTo = "1";
            Assert.True(view.SetToValueCommand.CanExecute());
            view.SetToValueCommand.Execute();
            Assert.True(Eventually(() => Flag(output) == "1"));
            view.SetToZeroCommand.Execute();
            Assert.True(Eventually(() => Flag(output) == "0"));

            Unit.Controller.Slots[0].Module = analogModule;
            view.Slot = Unit.Controller.Slots[0];
            InputOutput analog = view.SelectedItem;
            Assert.False(analog.IsInput);
            view.StringValueToSetTo = "abc";
            // The analog output's range is 0 to 10. Text that is not a number, or is out of range,
            // gives one error and disables the command.
            Assert.Equal(new[] { Language.ToolTipNotANumber }, view.GetErrors("StringValueToSetTo").Cast<string>());
            view.StringValueToSetTo = "12";
            Assert.Equal(new[] { string.Format(Language.TextValidRange, 0.0, 10.0) }, view.GetErrors("StringValueToSetTo").Cast<string>());
            Assert.False(view.SetToValueCommand.CanExecute());
            // Because "9,999" passes the 0 to 10 check, it is read as 9.999, and it lands in the
            // register as 9999. Increment then reaches 10000, the top of the range.
            view.StringValueToSetTo = "9,999";
            Assert.False(view.HasErrors);
            view.SetToValueCommand.Execute();
            Assert.True(Eventually(() => Register(analog) == 9999 && analog.Value == 9999));
            view.IncrementValueCommand.Execute();
            Assert.True(Eventually(() => Register(analog) == 10000 && analog.Value == 10000));
            view.StringValueToSetTo = "0";
            view.SetToValueCommand.Execute();
            Assert.True(Eventually(() => Register(analog) == 0 && analog.Value == 0));
            // Decrementing from 0 would leave the range, so nothing is written. The fixed wait
            // gives any write time to appear before the register is checked to still be 0.
            view.DecrementValueCommand.Execute();
            Thread.Sleep(1500);
            Assert.Equal(0, Register(analog));
            Assert.Equal(0, analog.Value);
            // Clearing Slot is allowed and leaves Slot null.
            view.Slot = null;
            Assert.Null(view.Slot);

            online.StopPolling();
            Assert.True(Eventually(() => !online.IsOnline));
            // Once polling has stopped, the value commands are disabled again and the hardware can
            // be edited, as AddExtension shows.
            Assert.False(view.SetToOneCommand.CanExecute() || view.SetToValueCommand.CanExecute());
            Assert.True(navigation.AddExtensionCommand.CanExecute());
        }

        private bool Changed()
        {
            // The flag is cleared on every read, so each true result proves an edit made since the
            // previous call.
            bool changed = context.HasConfigurationChangedSinceLastSave;
            context.HasConfigurationChangedSinceLastSave = false;
            return changed;
        }

        private static Module Addressed(Module module)
        {
            // For example, the I/O at index 3 gets address 603. Both modules get the same
            // addresses; this works because flags are read from space F and registers from space
            // R.
            foreach (InputOutput io in module.Ios)
            {
                io.Address = 600 + (uint)io.Index;
            }
            return module;
        }

        private static string Flag(InputOutput io)
        {
            // Reads one flag in space F at the I/O's address; the tests compare the result with
            // "1" and "0".
            return OnController((s, h) => s.PcdRdIOF(h, 'F', io.Address, 1));
        }

        private static int Register(InputOutput io)
        {
            // Reads one register in space R and casts its first value to int.
            return (int)OnController((s, h) => s.PcdRdRTC(h, 'R', io.Address, 1)[0]);
        }
    }
}

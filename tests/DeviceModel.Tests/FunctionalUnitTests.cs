/*
 * Checks how a functional unit keeps the chain of a controller and its extensions. Each
 * container's slot offset is the sum of the slot counts before it, and it must be recomputed after
 * every add, replace and remove. The tests also check the order and filtering of the unit's
 * enumerations, placing a module by absolute slot index, and option validity bubbling up from
 * options through IOs to the unit. The remaining tests cover the value and time an IO records when
 * it is checked, and the short type derived from object names.
 */
using System;
using System.Linq;
using Xunit;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace DeviceModel.Tests
{
    public class FunctionalUnitTests
    {
        [Fact]
        public void SlotOffsetsFollowEveryChangeOfTheChain()
        {
            var unit = new FunctionalUnit { Controller = Build.Controller("c", 4) };
            var a = Build.Container<Extension>("a", 3);
            var b = Build.Container<Extension>("b", 2);
            unit.AddExtension(a);
            unit.AddExtension(b);
            // The slot counts are 4, 3 and 2, so the offsets are 0, 4 and 4 + 3 = 7. Slot 1 of b
            // is therefore at absolute index 7 + 1 = 8.
            Assert.Equal(new[] { 0, 4, 7 }, unit.EnumerateSlotContainers().Select(c => c.SlotOffset));
            Assert.Equal(8, b.Slots[1].GetAbsoluteSlotIdx());
            Assert.Same(b, unit.LastContainer());

            var c5 = Build.Container<Extension>("c5", 5);
            // The replacement keeps a's position in the chain. b's offset becomes 4 + 5 = 9.
            unit.ReplaceExtension(a, c5);
            Assert.Equal(new[] { "c", "c5", "b" }, unit.EnumerateSlotContainers().Select(c => c.Name));
            Assert.Equal(9, b.SlotOffset);

            unit.ReplaceController(Build.Controller("big", 6));
            // A 6-slot controller moves every later offset: 0, 6 and 6 + 5 = 11.
            Assert.Equal(new[] { 0, 6, 11 }, unit.EnumerateSlotContainers().Select(c => c.SlotOffset));

            unit.RemoveExtension(c5);
            // Removing null is expected to do nothing rather than throw.
            unit.RemoveExtension(null);
            Assert.Equal(6, b.SlotOffset);
            // The slot's stored SlotAbsoluteIndex must be refreshed together with the container
            // offset, not only the computed index.
            Assert.Equal(6, b.Slots[0].SlotAbsoluteIndex);

            unit.RemoveExtension(b);
            // With no extensions left, LastContainer falls back to the controller.
            Assert.Same(unit.Controller, unit.LastContainer());
        }

        [Fact]
        public void EnumerationsFollowTheNavigationOrderAndSkipReservedSlots()
        {
            var controller = Build.Controller("c", 2, onboardCount: 2);
            controller.Slots[1].Reserved = true;
            var unit = new FunctionalUnit { Controller = controller };
            unit.AddExtension(Build.Container<Extension>("e", 2));

            Assert.Equal(new[] { "c", "e" }, unit.EnumerateSlotContainers().Select(c => c.Name));
            // With false, the reserved slot s1 is skipped. With true, it is included. Onboard
            // slots never appear in EnumerateSlots.
            Assert.Equal(new[] { "s0", "s2", "s3" }, Build.Names(unit.EnumerateSlots(false)));
            Assert.Equal(new[] { "s0", "s1", "s2", "s3" }, Build.Names(unit.EnumerateSlots(true)));
            // Each container comes first, then its onboard slots, then its regular slots, and then
            // the next container. Reserved slots are left out here too.
            Assert.Equal(new[] { "c", "o0", "o1", "s0", "e", "s2", "s3" }, Build.Names(unit.EnumerateAllElements(false)));
        }

        [Fact]
        public void InsertModuleGloballyPlacesByAbsoluteIndex()
        {
            var unit = new FunctionalUnit { Controller = Build.Controller("c", 3) };
            var extension = Build.Container<Extension>("e", 4);
            unit.AddExtension(extension);
            var module = Build.Module("m");

            // Absolute index 5 lands in the extension: offset 3 plus local slot 2.
            unit.InsertModuleGlobally(module, 5);
            Assert.Same(module, extension.Slots[2].Module);
            // The same module instance is placed again, this time at controller slot 2.
            unit.InsertModuleGlobally(module, 2);
            Assert.Same(module, unit.Controller.Slots[2].Module);
            extension.InsertModule(module, 0);
            // Local slot 0 of the extension, at offset 3, is absolute slot 3.
            Assert.Same(module, unit.EnumerateSlots(false).Single(s => s.GetAbsoluteSlotIdx() == 3).Module);
            // There are 3 + 4 = 7 slots in total, numbered 0 to 6, so index 7 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => unit.InsertModuleGlobally(module, 7));
        }

        [Fact]
        public void ValidityOfOptionsBubblesUpToTheUnit()
        {
            var resetValue = Build.Value("resetoutput0", 0, 0, 100);
            var reset = new ResetOption(Build.Selection("resetmode0", "userdef", "minvalue", "userdef"), resetValue);
            var output = Build.Io<Analog>(0, false, reset);
            var onboardValue = Build.Value("xob", 5, 0, 10);
            var input = Build.Io<Digital>(0, true, onboardValue);
            var controller = Build.Controller("c", 1, onboardCount: 1);
            controller.OnboardSlots[0].Module = Build.Module("onboard", input);
            var unit = new FunctionalUnit { Controller = controller };
            unit.AddExtension(Build.Container<Extension>("e", 1));
            unit.InsertModuleGlobally(Build.Module("m", output), 1);
            Assert.True(unit.IsValid());

            // 101 is above the validator maximum of 100. The reset option, its output IO and the
            // whole unit all report invalid.
            resetValue.Value = 101;
            Assert.False(reset.IsValid);
            Assert.False(output.IsValid);
            Assert.False(unit.IsValid());
            resetValue.Value = 50;
            Assert.True(output.IsValid);

            // Modules in onboard slots also count toward the unit's validity.
            onboardValue.Value = 11;
            Assert.False(input.IsValid);
            Assert.False(unit.IsValid());
            onboardValue.Value = 10;
            Assert.True(unit.IsValid());
        }

        [Fact]
        public void CheckingAnIoKeepsItsValueAndTime()
        {
            var io = Build.Io<Digital>(0, true);
            io.Value = 1;
            // Setting NotVerified records nothing: the check value and timestamp keep their
            // defaults.
            io.Status = IoStatus.NotVerified;
            Assert.Equal(0, io.ValueAtCheck);
            Assert.Equal(default(DateTime), io.TimestampChecked);
            // Setting NotFunctional captures the current value 1 and a timestamp. A later change
            // of Value must not alter the captured ValueAtCheck.
            io.Status = IoStatus.NotFunctional;
            io.Value = 0;
            Assert.Equal(1, io.ValueAtCheck);
            Assert.NotEqual(default(DateTime), io.TimestampChecked);
        }

        [Fact]
        public void ObjectNamesGiveTheShortTypeOfTheLists()
        {
            // The cases cover names with and without a group prefix, a version suffix and inner
            // dots. Type is expected in lower case without dots, and FullName is expected to
            // return the given name unchanged.
            Assert.Equal("pcd3m5540", new PcdName("controller.pcd3m5540.v2").Type);
            Assert.Equal("pcd1g3600", new PcdName("controllereline.PCD1.G3600").Type);
            Assert.Equal("pcd2e110", new PcdName("PCD2.E110").Type);
            Assert.Equal("pcd1m2110r1", new PcdName("pcd1m2110r1").Type);
            Assert.Equal("pcd3c200", new Extension { Name = "extension.pcd3c200.1_0" }.Type);
            Assert.Equal("module.pcd2e110.v1", new PcdName("module.pcd2e110.v1").FullName);
        }
    }
}

/*
 * Checks that visitors walk a configuration in a fixed order and that this order is enough to copy
 * option values between two equal module trees. RecordingVisitor logs each enter and leave, and
 * the expected log string pins down the whole walk. PositionVisitor first records option values in
 * visit order, then replays them by position into a fresh tree. MakeConfiguration builds the same
 * small tree each time it is called, so the written and read trees line up option for option.
 */
using System.Collections.Generic;
using Xunit;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace DeviceModel.Tests
{
    public class VisitorTests
    {
        /// <summary>
        /// Each container-like node logs "&lt;X" on entry and "X&gt;" on leave. Items only override
        /// Visiting, so each item appears as a single entry.
        /// </summary>
        private class RecordingVisitor : EnterLeaveVisitor
        {
            public readonly List<string> Log = new List<string>();

            protected override void Visiting(Configuration x) { Log.Add("<Configuration"); }
            protected override void Leaving(Configuration x) { Log.Add("Configuration>"); }
            protected override void Visiting(FunctionalUnit x) { Log.Add("<Unit"); }
            protected override void Leaving(FunctionalUnit x) { Log.Add("Unit>"); }
            protected override void Visiting(Controller x) { Log.Add("<" + x.Name); }
            protected override void Leaving(Controller x) { Log.Add(x.Name + ">"); }
            protected override void Visiting(Extension x) { Log.Add("<" + x.Name); }
            protected override void Leaving(Extension x) { Log.Add(x.Name + ">"); }
            protected override void Visiting(ICollection<Extension> x) { Log.Add("<Extensions"); }
            protected override void Leaving(ICollection<Extension> x) { Log.Add("Extensions>"); }
            protected override void Visiting(ICollection<OnboardSlot> x) { Log.Add("<OnboardSlots"); }
            protected override void Leaving(ICollection<OnboardSlot> x) { Log.Add("OnboardSlots>"); }
            protected override void Visiting(ICollection<Slot> x) { Log.Add("<Slots"); }
            protected override void Leaving(ICollection<Slot> x) { Log.Add("Slots>"); }
            protected override void Visiting(ICollection<InputOutput> x) { Log.Add("<Ios"); }
            protected override void Leaving(ICollection<InputOutput> x) { Log.Add("Ios>"); }
            protected override void Visiting(ICollection<IIoOption> x) { Log.Add("<Options"); }
            protected override void Leaving(ICollection<IIoOption> x) { Log.Add("Options>"); }
            protected override void Visiting(OnboardSlot x) { Log.Add("<o" + x.SlotIndex); }
            protected override void Leaving(OnboardSlot x) { Log.Add("o" + x.SlotIndex + ">"); }
            protected override void Visiting(Slot x) { Log.Add("<s" + x.GetAbsoluteSlotIdx()); }
            protected override void Leaving(Slot x) { Log.Add("s" + x.GetAbsoluteSlotIdx() + ">"); }
            protected override void Visiting(Module x) { Log.Add("<" + x.Name); }
            protected override void Leaving(Module x) { Log.Add(x.Name + ">"); }
            protected override void Visiting(Analog x) { Log.Add("<Analog"); }
            protected override void Leaving(Analog x) { Log.Add("Analog>"); }
            protected override void Visiting(Digital x) { Log.Add("<Digital"); }
            protected override void Leaving(Digital x) { Log.Add("Digital>"); }
            protected override void Visiting(AnalogOutputResetOption x) { Log.Add("<AnalogReset"); }
            protected override void Leaving(AnalogOutputResetOption x) { Log.Add("AnalogReset>"); }
            protected override void Visiting(ResetOption x) { Log.Add("<Reset"); }
            protected override void Leaving(ResetOption x) { Log.Add("Reset>"); }
            protected override void Visiting(SelectionOption x) { Log.Add("<" + x.Name); }
            protected override void Leaving(SelectionOption x) { Log.Add(x.Name + ">"); }
            protected override void Visiting(ValueOption x) { Log.Add("<" + x.Name); }
            protected override void Leaving(ValueOption x) { Log.Add(x.Name + ">"); }
            protected override void Visiting(SelectableItem x) { Log.Add("item " + x.Name); }
            protected override void Visiting(RangeItem x) { Log.Add("range " + x.Name); }
        }

        /// <summary>Writes the option values in visit order, or reads them back by position.</summary>
        private class PositionVisitor : DefaultModuleVisitor
        {
            public readonly List<string> Values = new List<string>();
            public readonly List<string> Seen = new List<string>();
            public bool Reading;
            /// <summary>
            /// A single position counter is shared by selection and value options. Reading works
            /// only if the tree is walked in the same order the values were written.
            /// </summary>
            private int position;

            protected override void Visiting(SelectionOption x)
            {
                if (Reading) x.Select(Values[position++]);
                else Values.Add(x.SelectedItem.Name);
            }

            protected override void Visiting(ValueOption x)
            {
                if (Reading) x.Value = int.Parse(Values[position++]);
                else Values.Add(x.Value.ToString());
            }

            /// <summary>
            /// Seen records every selectable item the walk reaches. The test shows that this is
            /// only the selected item of each selection.
            /// </summary>
            protected override void Visiting(SelectableItem x)
            {
                Seen.Add(x.Name);
            }
        }

        /// <summary>
        /// The controller has 2 slots and 1 onboard slot holding a digital input. The extension has
        /// 1 slot, so absolute index 2 places the analog output module in the extension's slot 0.
        /// </summary>
        private static Configuration MakeConfiguration()
        {
            var controller = Build.Controller("c", 2, onboardCount: 1);
            controller.OnboardSlots[0].Module = Build.Module("onb", Build.Io<Digital>(0, true, Build.Selection("filter", "on", "off", "on")));
            var unit = new FunctionalUnit { Controller = controller };
            unit.AddExtension(Build.Container<Extension>("e", 1));
            var reset = new ResetOption(Build.Selection("mode", "userdef", "minvalue", "userdef"), Build.Value("rv", 7, 0, 10));
            var analogReset = new AnalogOutputResetOption(Build.Ranges(Build.Range("0..10", 0, 10, 1, "-")), reset);
            unit.InsertModuleGlobally(Build.Module("m", Build.Io<Analog>(0, false, analogReset)), 2);
            return new Configuration { FunctionalUnit = unit };
        }

        [Fact]
        public void VisitorsWalkTheConfigurationInTheDocumentedOrder()
        {
            var visitor = new RecordingVisitor();
            MakeConfiguration().Accept(visitor);

            // Inside a container, its options come first, then its onboard slots, then its slots,
            // and extensions follow the controller's slots. Empty slots are entered and left with
            // nothing inside. In the analog reset option, the ranges come before the reset, and
            // the reset visits its value before its mode. Only the selected item of each selection
            // is visited ("item on", never off).
            Assert.Equal(
                "<Configuration <Unit <c <Options Options> <OnboardSlots <o0 <onb <Ios <Digital <Options <filter item on filter> "
                + "Options> Digital> Ios> onb> o0> OnboardSlots> <Slots <s0 s0> <s1 s1> Slots> c> <Extensions <e <Slots <s2 <m <Ios "
                + "<Analog <Options <AnalogReset <range0 range 0..10 range0> <Reset <rv rv> <mode item userdef mode> Reset> AnalogReset> "
                + "Options> Analog> Ios> m> s2> Slots> e> Extensions> Unit> Configuration>",
                string.Join(" ", visitor.Log));
        }

        [Fact]
        public void ReadersMatchOptionsByPositionAndSeeTheNewSelection()
        {
            var configuration = MakeConfiguration();
            var module = configuration.FunctionalUnit.Extensions[0].Slots[0].Module;
            var writer = new PositionVisitor();
            module.Accept(writer);
            // The values are the range item name, the reset value and the mode, in visit order.
            Assert.Equal(new[] { "0..10", "7", "userdef" }, writer.Values);

            var fresh = MakeConfiguration().FunctionalUnit.Extensions[0].Slots[0].Module;
            var options = (AnalogOutputResetOption)fresh.Ios[0].IoOptions[0];
            // The fresh tree is changed on purpose, so the asserts show that the reader restored
            // the written values.
            options.ResetOption.ResetValueOption.Value = 3;
            options.ResetOption.ModeSelection.Select("minvalue");
            var reader = new PositionVisitor { Reading = true };
            reader.Values.AddRange(writer.Values);
            fresh.Accept(reader);
            Assert.Equal(7, options.ResetOption.ResetValueOption.Value);
            Assert.Equal("userdef", options.ResetOption.ModeSelection.SelectedItem.Name);
            // Only "userdef" is seen, which is the item visited after the reader's Select. The
            // walk therefore reads the item list after the selection option has been visited.
            Assert.Equal(new[] { "userdef" }, reader.Seen);
        }
    }
}

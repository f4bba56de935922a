/*
 * Checks the behaviour of single options and of composite options that link several options
 * together. The tests cover selection fallback and the order of change events, and validity events
 * that fire only on transitions. Other tests cover range-driven units and conversion on analog
 * IOs, and reset values derived from the selected range. The remaining tests cover how composites
 * pass ReadOnly down and report their child and leaf options, a sensor type that picks which
 * filtered measurement list is active, and a direction option that switches linked digital IOs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;
using ZALRIVO.WiringCheck.DeviceModel.Converters;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace DeviceModel.Tests
{
    public class OptionTests
    {
        [Fact]
        public void SelectionKeepsAnItemSelectedAndReportsChanges()
        {
            var option = Build.Selection("filter", "b", "a", "b", "c");
            Assert.Equal("b", option.SelectedItem.Name);
            // "none" is not an offered item, so the first item stays selected.
            Assert.Equal("a", Build.Selection("filter", "none", "a", "b").SelectedItem.Name);

            var events = new List<string>();
            option.PropertyChanged += (s, e) => events.Add(e.PropertyName);
            option.IoOptionChanged += (s, e) => events.Add("changed");
            // An unknown name changes nothing and raises no event.
            option.Select("unknown");
            Assert.Empty(events);
            option.Select("c");
            Assert.Equal("c", option.SelectedItem.Name);
            // PropertyChanged for SelectedItem is raised before IoOptionChanged.
            Assert.Equal(new[] { "SelectedItem", "changed" }, events);

            // The copy keeps the source's Name. The source has "c" selected, which the new item
            // list no longer offers, and the copy is expected to end up on the default "b".
            var filtered = new SelectionOption(option)
                {
                    SelectableItems = new ObservableCollection<ISelectableItem>(option.SelectableItems.Where(i => i.Name != "c"))
                };
            Assert.Equal("filter", filtered.Name);
            Assert.Equal("b", filtered.SelectedItem.Name);
        }

        [Fact]
        public void ValueOptionValidatesAndReportsValidityChanges()
        {
            var option = Build.Value("xob", 5, 0, 10);
            var validity = new List<bool>();
            option.ValidityChanged += (s, e) => validity.Add(e.ValidChange);
            var changes = 0;
            option.IoOptionChanged += (s, e) => changes++;

            option.Value = 11;
            option.Value = 12;
            option.Value = 10;
            // ValidityChanged fires only when validity flips. 11 fires false, 12 is still invalid
            // and fires nothing, and 10 fires true. IoOptionChanged still fires for all three
            // writes.
            Assert.Equal(new[] { false, true }, validity);
            Assert.Equal(3, changes);
            Assert.True(option.IsValid);
        }

        [Fact]
        public void AnalogShowsTheSelectedRangeWithItsUnitAndConverter()
        {
            var volts = Build.Range("0..10000", 0, 10000, 1000, "V");
            var raw = Build.Range("0..4095", 0, 4095, 1, "-");
            var ranges = Build.Ranges(volts, raw);
            var analog = Build.Io<Analog>(0, true, ranges);

            // The volts range has a divisor of 1000: raw 2500 reads as 2.5 V, and writing 7.25
            // stores raw 7250.
            analog.Value = 2500;
            Assert.Same(volts, analog.ActiveRangeItem);
            Assert.Equal("V", analog.Unit);
            Assert.Equal(2.5, analog.ConvertedValue);
            analog.ConvertedValue = 7.25;
            Assert.Equal(7250, analog.Value);

            var units = new List<string>();
            analog.PropertyChanged += (s, e) => units.Add(e.PropertyName);
            // Switching to the raw range with divisor 1 raises Unit and ConvertedValue changes.
            // The raw value 7250 is kept and now shows as 7250.
            ranges.Select("0..4095");
            Assert.Contains("Unit", units);
            Assert.Contains("ConvertedValue", units);
            Assert.Equal(7250, analog.ConvertedValue);
            // The None converter turns 1.4 back into 1.
            Assert.Equal(1, DecimalConverter.None.ConvertBackTo(1.4));

            // A MaxValue of 5000 exceeds the range validator's 4095, which invalidates the range
            // option and the IO that holds it. 4000 is back inside the limits.
            raw.MaxValue = 5000;
            Assert.False(ranges.IsValid);
            Assert.False(analog.IsValid);
            raw.MaxValue = 4000;
            Assert.True(analog.IsValid);
        }

        [Fact]
        public void AnalogOutputResetFollowsTheRange()
        {
            var ranges = Build.Ranges(Build.Range("0..10000", 0, 10000, 1000, "V"), Build.Range("-10000..10000", -10000, 10000, 1000, "V"));
            var resetValue = Build.Value("resetoutput0", 0, -10000, 10000);
            var mode = Build.Selection("resetmode0", "maxvalue", "highimpedance", "halfvalue", "maxvalue", "userdef");
            var composite = new AnalogOutputResetOption(ranges, new ResetOption(mode, resetValue));
            var output = Build.Io<Analog>(0, false, composite);
            // The maxvalue reset mode takes the selected range's maximum, 10000, as soon as the
            // composite is built.
            Assert.Equal(10000, resetValue.Value);
            Assert.Same(ranges.SelectedRangeItem, output.ActiveRangeItem);

            mode.Select("halfvalue");
            ranges.Select("-10000..10000");
            // Halfvalue on -10000..10000 gives the midpoint 0. After MinValue becomes -5000, the
            // value follows the range: (-5000 + 10000) / 2 = 2500.
            Assert.Equal(0, resetValue.Value);
            ranges.SelectedRangeItem.MinValue = -5000;
            Assert.Equal(2500, resetValue.Value);
            // A reset value derived from the mode is read-only. Only userdef lets the user edit
            // it.
            Assert.True(resetValue.ReadOnly);
            mode.Select("userdef");
            Assert.False(resetValue.ReadOnly);

            var changes = 0;
            output.IoOptionChanged += (s, e) => changes++;
            // 20000 is beyond the validator's 10000. The change reaches the output as exactly one
            // IoOptionChanged, and the output becomes invalid.
            resetValue.Value = 20000;
            Assert.Equal(1, changes);
            Assert.False(output.IsValid);
            // The leaf order is the range option, then the reset value, then the mode, even though
            // ResetOption takes the mode first.
            Assert.Equal(new IIoOption[] { ranges, resetValue, mode }, composite.GetLeafOptions());
        }

        [Fact]
        public void CompositesPassReadOnlyAndExposeTheirParts()
        {
            var mode = Build.Selection("interruptx0", "disabled", "disabled", "rising");
            var xob = Build.Value("interruptx0xob", 20, 20, 25);
            var info = Build.Value("interruptx0xobinfo", 0, 0, 9);
            var interrupt = new InterruptOption(mode, xob, info);
            // ReadOnly set on the composite is pushed to all three parts.
            interrupt.ReadOnly = true;
            Assert.True(mode.ReadOnly && xob.ReadOnly && info.ReadOnly);
            Assert.Equal(new IIoOption[] { mode, xob, info }, interrupt.GetLeafOptions());

            var inputMode = Build.Selection("inputx0mode", "interrupt", "interrupt", "counter");
            var counter = Build.Selection("counterx0", "up", "up", "down");
            // With the input mode on "interrupt", the interrupt parts are editable and the counter
            // selection is read-only.
            var modifiable = new ModifiableInterruptInputOption(inputMode, new InterruptOption(mode, xob, info), counter);
            Assert.False(xob.ReadOnly);
            Assert.True(counter.ReadOnly);
            var validity = new List<bool>();
            modifiable.ValidityChanged += (s, e) => validity.Add(e.ValidChange);
            // 30 is above the maximum of 25. A single false validity event bubbles up through the
            // nested composite.
            xob.Value = 30;
            Assert.Equal(new[] { false }, validity);
            Assert.False(modifiable.IsValid);

            var switchMode = Build.Selection("mode0to3", "switch", "switch", "pushbutton");
            var debounce = Build.Selection("filtertime0to3", "8", "1", "8");
            var release = Build.Selection("filtertime0to3", "8", "8", "50");
            // ReadOnly on the composite also marks the release selection read-only.
            var digitalMode = new DigitalInputModeOption(switchMode, debounce, release) { ReadOnly = true };
            Assert.True(release.ReadOnly);
            debounce.Select("1");
            // "1" is not one of the release items, and release is expected to stay at 8.
            Assert.Equal("8", release.SelectedItem.Name);
            release.Select("50");
            debounce.Select("8");
            // Selecting 8 for debounce pulls release back from 50 to 8.
            Assert.Equal("8", release.SelectedItem.Name);
            Assert.Equal(new IIoOption[] { switchMode, debounce, release }, digitalMode.GetChildOptions());
        }

        [Fact]
        public void ChannelSensorTypeChoosesTheMeasurementType()
        {
            var sensor = Build.Selection("sensortype0", "pt1000", "pt1000", "voltage", "resistance");
            var measurement = Build.Selection("measurementtype0", "2wires", "2wires", "3wires", "resistancecomp", "voltage");
            // Each filtered list is a copy of the measurement option that keeps only the items
            // passing the predicate.
            Func<Func<string, bool>, SelectionOption> filter = keep => new SelectionOption(measurement)
                {
                    SelectableItems = new ObservableCollection<ISelectableItem>(measurement.SelectableItems.Where(i => keep(i.Name)))
                };
            var thermal = filter(n => n.EndsWith("wires"));
            var resistance = filter(n => n.EndsWith("comp"));
            var voltage = filter(n => n == "voltage");
            var channel = new ChannelOption(sensor, measurement, thermal, resistance, voltage);
            // With the pt1000 sensor, the active measurement list is the thermal one.
            Assert.Equal(new IIoOption[] { sensor, thermal }, channel.GetChildOptions());

            thermal.Select("3wires");
            // A selection made in the filtered copy is written through to the full measurement
            // option.
            Assert.Equal("3wires", measurement.SelectedItem.Name);
            sensor.Select("voltage");
            Assert.Equal("voltage", measurement.SelectedItem.Name);
            // After switching to a voltage sensor, the thermal list is read-only and the voltage
            // list is editable.
            Assert.True(thermal.ReadOnly);
            Assert.False(voltage.ReadOnly);
            sensor.Select("resistance");
            // The resistance sensor forces its only measurement item, resistancecomp.
            Assert.Equal("resistancecomp", measurement.SelectedItem.Name);
            measurement.Select("2wires");
            // A selection on the full option flows back into the thermal copy.
            Assert.Equal("2wires", thermal.SelectedItem.Name);
            // The leaf options are the sensor and the full measurement option, not the filtered
            // copies.
            Assert.Equal(new IIoOption[] { sensor, measurement }, channel.GetLeafOptions());
        }

        [Fact]
        public void ChannelDirectionSwitchesTheLinkedDigitals()
        {
            var ios = new List<Digital> { Build.Io<Digital>(0, true), Build.Io<Digital>(1, true) };
            // Selecting a direction sets IsInput on every listed digital IO at once.
            var direction = new ModifiableInputOutputOption(ios, "Direction") { Name = "directionchannel0to1", DefaultItem = "input" };
            direction.SelectableItems.Add(new SelectableItem { Name = "input" });
            direction.SelectableItems.Add(new SelectableItem { Name = "output" });
            direction.Select("output");
            Assert.All(ios, io => Assert.False(io.IsInput));
            direction.Select("input");
            Assert.All(ios, io => Assert.True(io.IsInput));
        }
    }
}

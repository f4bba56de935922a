/*
 * Keeps an analog input's measurement type consistent with its sensor type across three filtered
 * copies of the measurement type list. A sensor type change picks the active copy by name and, if
 * the current measurement type is not in that copy, takes the copy's selection. A measurement type
 * change is passed by name to all three copies, and a choice in the active copy is passed back to
 * the measurement type. The echo stops because selecting the item that is already selected leaves
 * SelectedItem unchanged and raises nothing.
 */
using System.Collections.Generic;
using System.Linq;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     This class synchronizes the channel options of an analog input: sensor type and measurement type. The
    ///     measurement types are offered through three filtered copies (wirings of thermal sensors, compensated
    ///     resistances, voltage); the sensor type chooses the copy in use ("volt..." voltage, "res..."/"ohm..."
    ///     resistance, others thermal) and its choice is the measurement type.
    /// </summary>
    public class ChannelOption : IoOption, IVisitable
    {
        private readonly SelectionOption sensorTypeSelection;
        private readonly SelectionOption measurementTypeSelection;
        private readonly SelectionOption thermalSelection;
        private readonly SelectionOption resistanceSelection;
        private readonly SelectionOption voltageSelection;

        private bool readOnly;

        public ChannelOption(SelectionOption sensorTypeSelection, SelectionOption measurementTypeSelection,
                             SelectionOption thermalSelection, SelectionOption resistanceSelection,
                             SelectionOption voltageSelection)
        {
            this.sensorTypeSelection = sensorTypeSelection;
            this.measurementTypeSelection = measurementTypeSelection;
            this.thermalSelection = thermalSelection;
            this.resistanceSelection = resistanceSelection;
            this.voltageSelection = voltageSelection;

            this.sensorTypeSelection.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "SelectedItem")
                    {
                        AdaptMeasurementType();
                    }
                };

            this.measurementTypeSelection.PropertyChanged += (sender, args) =>
                {
                    // A null measurement type is not mirrored; a name missing from a copy leaves
                    // that copy's selection as it is.
                    if (args.PropertyName == "SelectedItem" && MeasurementTypeSelection.SelectedItem != null)
                    {
                        foreach (var filtered in FilteredSelections)
                        {
                            filtered.Select(MeasurementTypeSelection.SelectedItem.Name);
                        }
                    }
                };

            foreach (var filtered in FilteredSelections)
            {
                // Each handler captures its own copy of the loop variable, so it compares against
                // the right selection.
                var selection = filtered;
                selection.PropertyChanged += (sender, args) =>
                    {
                        // Only the copy matching the current sensor type may drive the measurement
                        // type; choices in inactive copies stay local.
                        if (args.PropertyName == "SelectedItem" && selection == ActiveMeasurementSelection
                            && selection.SelectedItem != null)
                        {
                            MeasurementTypeSelection.Select(selection.SelectedItem.Name);
                        }
                    };
            }

            // Only the sensor and measurement type selections report upward, so changes in the
            // filtered copies reach listeners through the measurement type they update.
            this.sensorTypeSelection.IoOptionChanged += OnIoOptionChanged;
            this.measurementTypeSelection.IoOptionChanged += OnIoOptionChanged;

            this.sensorTypeSelection.ValidityChanged += BubbleOnValidityChanged;
            this.measurementTypeSelection.ValidityChanged += BubbleOnValidityChanged;

            // Sets the initial read-only state of the parts and leaves only the active copy
            // editable.
            AdaptAccessibility();
        }

        public SelectionOption SensorTypeSelection
        {
            get { return sensorTypeSelection; }
        }

        public SelectionOption MeasurementTypeSelection
        {
            get { return measurementTypeSelection; }
        }

        /// <summary>
        ///     The filtered copy of the measurement types that the selected sensor type uses.
        /// </summary>
        public SelectionOption ActiveMeasurementSelection
        {
            get
            {
                // Example: a sensor named "Voltage 10V" lowers to "voltage 10v", contains "volt"
                // and yields the voltage copy, while "PT100" matches no test and yields the
                // thermal copy, as does a missing name. "volt" is tested first, so a name
                // containing both "volt" and "res" gives the voltage copy.
                var sensor = SensorTypeSelection.SelectedItem == null || SensorTypeSelection.SelectedItem.Name == null
                                 ? string.Empty
                                 : SensorTypeSelection.SelectedItem.Name.ToLowerInvariant();
                if (sensor.Contains("volt"))
                {
                    return voltageSelection;
                }

                return sensor.Contains("res") || sensor.Contains("ohm") ? resistanceSelection : thermalSelection;
            }
        }

        private IEnumerable<SelectionOption> FilteredSelections
        {
            get
            {
                yield return thermalSelection;
                yield return resistanceSelection;
                yield return voltageSelection;
            }
        }

        public override bool ReadOnly
        {
            get
            {
                return readOnly;
            }

            set
            {
                // The flag is stored before AdaptAccessibility, which reads it to set every part.
                SetProperty(ref readOnly, value);
                AdaptAccessibility();
            }
        }

        public override bool IsValid
        {
            get { return SensorTypeSelection.IsValid && MeasurementTypeSelection.IsValid; }
        }

        private void AdaptMeasurementType()
        {
            var active = ActiveMeasurementSelection;
            // The measurement type is kept when the active copy still offers it; it is replaced
            // only when the active copy has a selection to offer.
            if (active.SelectedItem != null && !active.SelectableItems.Contains(MeasurementTypeSelection.SelectedItem))
            {
                MeasurementTypeSelection.Select(active.SelectedItem.Name);
            }

            // Runs on every sensor change because the active copy may have switched.
            AdaptAccessibility();
        }

        private void AdaptAccessibility()
        {
            SensorTypeSelection.ReadOnly = ReadOnly;
            MeasurementTypeSelection.ReadOnly = ReadOnly;
            var active = ActiveMeasurementSelection;
            foreach (var filtered in FilteredSelections)
            {
                // Inactive copies stay read-only even when the option is editable; all copies are
                // read-only when it is not.
                filtered.ReadOnly = ReadOnly || filtered != active;
            }
        }

        public override IEnumerable<IIoOption> GetLeafOptions()
        {
            // The filtered copies are not leaves; the measurement type selection holds the value.
            return SensorTypeSelection.GetLeafOptions().Concat(MeasurementTypeSelection.GetLeafOptions());
        }

        public override IEnumerable<IIoOption> GetChildOptions()
        {
            // Children are the sensor type and whichever copy is active now, without their own
            // children.
            yield return SensorTypeSelection;
            yield return ActiveMeasurementSelection;
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

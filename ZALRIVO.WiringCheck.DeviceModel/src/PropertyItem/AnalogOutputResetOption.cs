/*
 * Keeps an analog output's reset values in step with its selected range and presents the range
 * selection and the reset option as one option. The constructor wires every update: a new selected
 * range, or a new MinValue or MaxValue on the selected range, calls AdaptResetToRange, which hands
 * the range bounds to the reset option. Change and validity events of both parts are forwarded to
 * this option's listeners, and ReadOnly is pushed down to both parts.
 */
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     This class links the range of an analog output to its reset option: the reset values min, half and max
    ///     follow the selected range and its bounds.
    /// </summary>
    public class AnalogOutputResetOption : IoOption, IVisitable
    {
        private readonly RangeSelectionOption rangeSelection;
        private readonly ResetOption resetOption;

        private bool readOnly;

        public AnalogOutputResetOption(RangeSelectionOption rangeSelection, ResetOption resetOption)
        {
            this.rangeSelection = rangeSelection;
            this.resetOption = resetOption;

            // A newly selected range must move the reset values to its bounds.
            this.rangeSelection.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "SelectedItem")
                    {
                        AdaptResetToRange();
                    }
                };

            // Only the RangeItems in the list when the constructor runs get this handler; items of
            // other types are skipped.
            foreach (var item in this.rangeSelection.SelectableItems)
            {
                var rangeItem = item as RangeItem;
                if (rangeItem == null)
                {
                    continue;
                }

                rangeItem.PropertyChanged += (sender, args) =>
                    {
                        // Bound edits on ranges that are not selected are ignored, since the reset
                        // values follow only the selected range.
                        if (sender == this.rangeSelection.SelectedItem
                            && (args.PropertyName == "MinValue" || args.PropertyName == "MaxValue"))
                        {
                            AdaptResetToRange();
                        }
                    };
            }

            this.rangeSelection.IoOptionChanged += OnIoOptionChanged;
            this.resetOption.IoOptionChanged += OnIoOptionChanged;

            // Bubbling also raises PropertyChanged for IsValid on this option, whose validity is
            // that of both parts.
            this.rangeSelection.ValidityChanged += BubbleOnValidityChanged;
            this.resetOption.ValidityChanged += BubbleOnValidityChanged;

            // Aligns the reset values with the range selected at construction, before any event
            // has fired.
            AdaptResetToRange();
        }

        public RangeSelectionOption RangeSelection
        {
            get { return rangeSelection; }
        }

        public ResetOption ResetOption
        {
            get { return resetOption; }
        }

        public override bool ReadOnly
        {
            get
            {
                return readOnly;
            }

            set
            {
                // Both parts take the same accessibility as the composite.
                SetProperty(ref readOnly, value);
                RangeSelection.ReadOnly = value;
                ResetOption.ReadOnly = value;
            }
        }

        public override bool IsValid
        {
            get { return RangeSelection.IsValid && ResetOption.IsValid; }
        }

        private void AdaptResetToRange()
        {
            // Nothing changes when no item is selected or the selected item is not a RangeItem.
            var rangeItem = RangeSelection.SelectedRangeItem;
            if (rangeItem != null)
            {
                ResetOption.SetValueAccordingSelection(rangeItem.MinValue, rangeItem.MaxValue);
            }
        }

        public override IEnumerable<IIoOption> GetLeafOptions()
        {
            foreach (var option in rangeSelection.GetLeafOptions())
            {
                yield return option;
            }

            foreach (var option in resetOption.GetLeafOptions())
            {
                yield return option;
            }
        }

        public override IEnumerable<IIoOption> GetChildOptions()
        {
            yield return rangeSelection;

            foreach (var item in rangeSelection.GetChildOptions())
            {
                yield return item;
            }

            yield return resetOption;

            foreach (var item in resetOption.GetChildOptions())
            {
                yield return item;
            }
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

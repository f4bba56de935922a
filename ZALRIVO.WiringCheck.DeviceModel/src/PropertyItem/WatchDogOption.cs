/*
 * Couples a watchdog usage selection with its time selection, so the time can be edited only while
 * usage is "watchdog". AdaptAccessibility runs on construction, on each change of the usage's
 * selected item and on each ReadOnly change of this object. Change and validity events of both
 * parts bubble through this object, and IsValid requires both parts to be valid.
 */
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     This class synchronizes the two watchdog options in Setting1 : usage selection & time selection.
    /// </summary>
    public class WatchDogOption : IoOption, IVisitable
    {
        private readonly SelectionOption usageSelection;
        private readonly SelectionOption timeSelection;

        private bool readOnly;

        /// <summary>
        /// The usage selection must already have a selected item, since the closing
        /// AdaptAccessibility call reads its Name.
        /// </summary>
        public WatchDogOption(SelectionOption usageSelection, SelectionOption timeSelection)
        {
            this.usageSelection = usageSelection;
            this.timeSelection = timeSelection;

            // Only the usage selection is watched; editability depends only on the usage, not on
            // the time.
            UsageSelection.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "SelectedItem")
                    {
                        AdaptAccessibility();
                    }
                };

            this.usageSelection.IoOptionChanged += OnIoOptionChanged;
            this.timeSelection.IoOptionChanged += OnIoOptionChanged;

            this.usageSelection.ValidityChanged += BubbleOnValidityChanged;
            this.timeSelection.ValidityChanged += BubbleOnValidityChanged;

            AdaptAccessibility();
        }

        public SelectionOption UsageSelection
        {
            get
            {
                return usageSelection;
            }
        }

        public SelectionOption TimeSelection
        {
            get
            {
                return timeSelection;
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
                SetProperty(ref readOnly, value);

                AdaptAccessibility();
            }
        }

        /// <summary>
        /// Derived from the two parts on each read.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return UsageSelection.IsValid && TimeSelection.IsValid;
            }
        }

        private void AdaptAccessibility()
        {
            if ((UsageSelection == null) || (TimeSelection == null))
            {
                return;
            }

            UsageSelection.ReadOnly = ReadOnly;
            // Example: with ReadOnly false and usage "watchdog", the time stays editable; any
            // other usage name, or ReadOnly true, locks it. The usage selection itself only
            // follows ReadOnly.
            TimeSelection.ReadOnly = ReadOnly || UsageSelection.SelectedItem.Name != "watchdog";
        }

        public override IEnumerable<IIoOption> GetLeafOptions()
        {
            foreach (var option in usageSelection.GetLeafOptions())
            {
                yield return option;
            }

            foreach (var option in timeSelection.GetLeafOptions())
            {
                yield return option;
            }
        }

        /// <summary>
        /// Pre-order: usage and its descendants first, then time and its descendants.
        /// </summary>
        public override IEnumerable<IIoOption> GetChildOptions()
        {
            yield return usageSelection;

            foreach (var item in usageSelection.GetChildOptions())
            {
                yield return item;
            }

            yield return timeSelection;

            foreach (var item in timeSelection.GetChildOptions())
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

/*
 * Links a reset-mode selection to the reset value it produces. A mode change updates which parts
 * are editable and also writes a value derived from the mode and from the bounds last given to
 * SetValueAccordingSelection. Only the "userdef" mode leaves the value to the user. Change and
 * validity events of both parts bubble through this object, whose IsValid requires both parts to
 * be valid.
 */
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     This class synchronizes the reset options in DIO Setting2 : mode selection & reset value.
    ///     Because reset value input argument is limited in size, the value is validated and a corresponding error message
    ///     provided.
    /// </summary>
    public class ResetOption : IoOption, IVisitable
    {
        private readonly SelectionOption modeSelection;
        private readonly ValueOption resetValueOption;
        /// <summary>
        /// Bounds used by the min, half and max modes. Both stay 0 until SetValueAccordingSelection
        /// is called, so those modes write 0 before then.
        /// </summary>
        private int currentMax;
        private int currentMin;

        private bool readOnly;

        /// <summary>
        /// The mode selection must already have a selected item, since both adaptation calls at the
        /// end read its Name.
        /// </summary>
        public ResetOption(SelectionOption modeSelection, ValueOption resetValueOption)
        {
            this.modeSelection = modeSelection;
            this.resetValueOption = resetValueOption;

            this.modeSelection.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "SelectedItem")
                    {
                        AdaptAccessibility();
                        AdaptAccessibilityToMode();
                    }
                };

            // A value change only re-evaluates editability; the mode is not reapplied, so a value
            // written by the mode logic does not feed back into it.
            this.resetValueOption.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "Value")
                    {
                        AdaptAccessibility();
                    }
                };

            this.modeSelection.IoOptionChanged += OnIoOptionChanged;
            this.resetValueOption.IoOptionChanged += OnIoOptionChanged;

            this.modeSelection.ValidityChanged += BubbleOnValidityChanged;
            this.resetValueOption.ValidityChanged += BubbleOnValidityChanged;

            AdaptAccessibility();
            AdaptAccessibilityToMode();
        }

        public ValueOption ResetValueOption
        {
            get
            {
                return resetValueOption;
            }
        }

        public SelectionOption ModeSelection
        {
            get
            {
                return modeSelection;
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

        public override bool IsValid
        {
            get
            {
                return ResetValueOption.IsValid && ModeSelection.IsValid;
            }
        }

        private void AdaptAccessibility()
        {
            if ((ModeSelection == null) || (ResetValueOption == null))
            {
                return;
            }

            ModeSelection.ReadOnly = ReadOnly;

            // The value is editable only in "userdef" mode, and only while this option isn't
            // read-only.
            ResetValueOption.ReadOnly = ReadOnly || ModeSelection.SelectedItem.Name != "userdef";
        }

        private void AdaptAccessibilityToMode()
        {
            if ((ModeSelection == null) || (ResetValueOption == null))
            {
                return;
            }

            // A mode name that matches no case leaves the value as it is.
            switch (ModeSelection.SelectedItem.Name)
            {
                case "highimpedance":
                    ResetValueOption.Value = 0;
                    break;
                case "minvalue":
                    ResetValueOption.Value = currentMin;
                    break;
                case "halfvalue":
                    // Integer division truncates toward zero; for example, min 0 and max 255 give
                    // 127, and min -5 and max 0 give -2.
                    ResetValueOption.Value = (currentMin + currentMax)/2;
                    break;
                case "maxvalue":
                    ResetValueOption.Value = currentMax;
                    break;
                case "userdef":
                    break;
            }
        }

        /// <summary>
        /// The value is set after the mode, so it ends at 0 whatever the mode logic wrote in
        /// between.
        /// </summary>
        public void SetDefault()
        {
            ModeSelection.Select(ModeSelection.DefaultItem);
            ResetValueOption.Value = 0;
        }

        /// <summary>
        /// Stores the new bounds and reapplies the current mode at once; for example, bounds of 0
        /// to 1000 in "maxvalue" mode set the value to 1000.
        /// </summary>
        public void SetValueAccordingSelection(int min, int max)
        {
            currentMin = min;
            currentMax = max;

            AdaptAccessibilityToMode();
        }

        public override IEnumerable<IIoOption> GetLeafOptions()
        {
            foreach (var option in resetValueOption.GetLeafOptions())
            {
                yield return option;
            }

            foreach (var option in modeSelection.GetLeafOptions())
            {
                yield return option;
            }
        }

        /// <summary>
        /// Unlike the other composites, this one lists the value part before the mode selection,
        /// here and in GetLeafOptions.
        /// </summary>
        public override IEnumerable<IIoOption> GetChildOptions()
        {
            yield return resetValueOption;

            foreach (var item in resetValueOption.GetChildOptions())
            {
                yield return item;
            }

            yield return modeSelection;

            foreach (var item in modeSelection.GetChildOptions())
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

/*
 * Holds an integer value with a default and an optional MinMaxValidator, and announces value
 * changes and validity flips to its listeners.
 */
using System;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     An option holding an integer value, valid within the bounds of its validator.
    /// </summary>
    public class ValueOption : IoOption, IVisitable, IItemValue
    {
        private int value;
        private int defaultValue;
        private MinMaxValidator minMaxValidator;

        public int Value
        {
            get
            {
                return value;
            }

            set
            {
                // Validity is read before the change, so only a flip raises ValidityChanged, for
                // example when a value moves outside the validator's bounds; an equal value raises
                // nothing.
                var wasValid = IsValid;
                if (!SetProperty(ref this.value, value))
                {
                    return;
                }

                OnIoOptionChanged(this, EventArgs.Empty);
                if (wasValid != IsValid)
                {
                    OnValidityChanged();
                }
            }
        }

        public int DefaultValue
        {
            get { return defaultValue; }
            // Changing the default does not change Value.
            set { SetProperty(ref defaultValue, value); }
        }

        public MinMaxValidator MinMaxValidator
        {
            get { return minMaxValidator; }
            set { SetProperty(ref minMaxValidator, value); }
        }

        public override bool IsValid
        {
            // Without a validator every value is valid.
            get { return MinMaxValidator == null || MinMaxValidator.IsValid(Value); }
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

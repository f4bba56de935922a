/*
 * Describes one selectable measuring range with editable minimum and maximum values, their names,
 * defaults, unit and a value converter. Setting either bound revalidates both against their
 * MinMaxValidators and the rule MinValue <= MaxValue. At most one error text per bound is kept in
 * a dictionary, which INotifyDataErrorInfo exposes to bindings. Analog reads the selected item's
 * Unit and Converter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ZALRIVO.WiringCheck.DeviceModel.Converters;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public class RangeItem : SelectableItem, INotifyDataErrorInfo
    {
        private int minValue;
        private int maxValue;
        private string unit;
        private string minName;
        private string maxName;
        private string minDisplayName;
        private string maxDisplayName;
        private int defaultMinValue;
        private int defaultMaxValue;
        private MinMaxValidator minValidator;
        private MinMaxValidator maxValidator;
        public bool UserDefinedMinMax { get; set; }
        private readonly Dictionary<string, ICollection<string>> validationErrors = new Dictionary<string, ICollection<string>>();
        private IValueToDecimalConverter converter;

        public RangeItem()
        {
        }

        /// <summary>
        /// Values are assigned before the validators, so validation skips them here; errors appear
        /// only on a later MinValue or MaxValue assignment.
        /// </summary>
        public RangeItem(IItemValue minItemValue, IItemValue maxItemValue)
        {
            MinName = minItemValue.Name;
            MaxName = maxItemValue.Name;
            MinDisplayName = minItemValue.DisplayName;
            MaxDisplayName = maxItemValue.DisplayName;
            MinValue = minItemValue.Value;
            MaxValue = maxItemValue.Value;
            DefaultMinValue = minItemValue.DefaultValue;
            DefaultMaxValue = maxItemValue.DefaultValue;
            MinValidator = minItemValue.MinMaxValidator;
            MaxValidator = maxItemValue.MinMaxValidator;
        }

        public string MinName
        {
            get { return minName; }
            set { SetProperty(ref minName, value); }
        }

        public string MaxName
        {
            get { return maxName; }
            set { SetProperty(ref maxName, value); }
        }

        public string MinDisplayName
        {
            get { return minDisplayName; }
            set { SetProperty(ref minDisplayName, value); }
        }

        public string MaxDisplayName
        {
            get { return maxDisplayName; }
            set { SetProperty(ref maxDisplayName, value); }
        }

        public string Unit
        {
            get { return unit; }
            set { SetProperty(ref unit, value); }
        }

        public int MinValue
        {
            get { return minValue; }
            set
            {
                SetProperty(ref minValue, value);
                ValidateProperty();
                // The other bound is rechecked too, because the ordering rule links them: lowering
                // MinValue to or below MaxValue can clear an error that MaxValue was carrying.
                ValidateProperty("MaxValue");
            }
        }

        public int MaxValue
        {
            get { return maxValue; }
            set
            {
                SetProperty(ref maxValue, value);
                ValidateProperty();
                ValidateProperty("MinValue");
            }
        }

        public int DefaultMinValue
        {
            get { return defaultMinValue; }
            set { SetProperty(ref defaultMinValue, value); }
        }

        public int DefaultMaxValue
        {
            get { return defaultMaxValue; }
            set { SetProperty(ref defaultMaxValue, value); }
        }

        public MinMaxValidator MinValidator
        {
            get { return minValidator; }
            set { SetProperty(ref minValidator, value); }
        }

        public MinMaxValidator MaxValidator
        {
            get { return maxValidator; }
            set { SetProperty(ref maxValidator, value); }
        }

        public IValueToDecimalConverter Converter
        {
            get { return converter; }
            set { SetProperty(ref converter, value); }
        }

        public override void Accept(Visitors.IVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Inclusive at both ends; for example, with a range of 4 to 20, both 4 and 20 pass.
        /// </summary>
        public bool IsValueInRange(int value)
        {
            return (value <= MaxValue) && (value >= MinValue);
        }

        private bool IsMinValid()
        {
            // A missing validator counts as invalid here, but ValidateProperty never calls this
            // without one.
            return (MinValidator != null) && (MinValidator.IsValid(MinValue)) && (MinValue <= MaxValue);
        }

        private bool IsMaxValid()
        {
            return (MaxValidator != null) && (MaxValidator.IsValid(MaxValue)) && (MinValue <= MaxValue);
        }

        /// <summary>
        /// Returns null, not an empty list, for empty names and for properties that never had an
        /// error; a property whose errors were cleared returns its now-empty list.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (String.IsNullOrEmpty(propertyName) || !validationErrors.ContainsKey(propertyName))
            {
                return null;
            }

            return validationErrors[propertyName];
        }

        public bool HasErrors
        {
            get
            {
                // Cleared lists stay in the dictionary as keys, so the check looks at their counts
                // rather than at whether the dictionary is empty.
                return validationErrors.Any(item => item.Value.Count != 0);
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private void OnErrorsChanged(string propertyName)
        {
            var handler = ErrorsChanged;
            if (handler != null)
            {
                handler(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling setter's name. Other names, and bounds without a
        /// validator, do nothing and leave earlier errors in place.
        /// </summary>
        private void ValidateProperty([CallerMemberName] string propertyName = null)
        {
            if (propertyName == "MinValue" && MinValidator != null)
            {
                if (!IsMinValid())
                {
                    // The message shows the allowed span, capped by the current maximum; for
                    // example, validator 0 to 100, MaxValue 50 and MinValue 60 give "[0-50]".
                    AddError(propertyName, string.Format("[{0}-{1}]", MinValidator.Min, Math.Min(MinValidator.Max, MaxValue)));
                }
                else
                {
                    ClearErrors(propertyName);
                }
            }
            else if (propertyName == "MaxValue" && MaxValidator != null)
            {
                if (!IsMaxValid())
                {
                    // The mirror case raises the lower end instead; for example, validator 0 to
                    // 100, MinValue 60 and MaxValue 50 give "[60-100]".
                    AddError(propertyName, string.Format("[{0}-{1}]", Math.Max(MaxValidator.Min, MinValue), MaxValidator.Max));
                }
                else
                {
                    ClearErrors(propertyName);
                }
            }
        }

        /// <summary>
        /// Keeps a single message per property, replacing any earlier one, and always raises
        /// ErrorsChanged.
        /// </summary>
        private void AddError(string propertyName, string error)
        {
            if (!validationErrors.ContainsKey(propertyName))
            {
                validationErrors.Add(propertyName, new List<string>() { error });
            }
            else
            {
                validationErrors[propertyName].Clear();
                validationErrors[propertyName].Add(error);
            }
            OnErrorsChanged(propertyName);
        }

        /// <summary>
        /// Raises ErrorsChanged only when there was something to clear, so repeated valid
        /// assignments stay silent.
        /// </summary>
        private void ClearErrors(string propertyName)
        {
            if (validationErrors.ContainsKey(propertyName) && validationErrors[propertyName].Count > 0)
            {
                validationErrors[propertyName].Clear();
                OnErrorsChanged(propertyName);
            }
        }
    }
}

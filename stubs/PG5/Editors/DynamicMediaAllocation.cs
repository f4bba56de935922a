/*
 * Stand-in for the maker's library ElveRo.PG5.DynamicMediaAllocation (not to be had): the value
 * descriptions and the interface of the media-allocation input controls.
 */
using System;

namespace ElveRo.PG5.DynamicMediaAllocation
{
    /// <summary>Result of checking a value entered in a media control.</summary>
    public enum ValidationResult
    {
        IsValid,
        OutOfRange
    }

    public delegate void BoolChangeEventDelegate(object sender, EventArgs e);

    /// <summary>A control editing one media value.</summary>
    public interface IMediaControl
    {
        void SetDefault();
        ValidationResult GetValue(out string sMessage);
        void SetReadOnly();
    }

    public class BoolValueDescription
    {
        public bool Value { get; set; }
        public bool DefaultValue { get; set; }
    }

    /// <summary>An inclusive range of integers.</summary>
    public class IntRange
    {
        public IntRange(int firstValue, int lastValue)
        {
            FirstValue = firstValue;
            LastValue = lastValue;
        }

        public int FirstValue { get; private set; }
        public int LastValue { get; private set; }
    }

    public class IntValueDescription
    {
        public int Value { get; set; }
        public int DefaultValue { get; set; }
        public IntRange Range { get; set; }

        /// <summary>IsValid when <paramref name="value"/> lies in Range (any value without a range).</summary>
        public ValidationResult IsValid(int value)
        {
            if (Range == null || (value >= Range.FirstValue && value <= Range.LastValue)) return ValidationResult.IsValid;
            return ValidationResult.OutOfRange;
        }
    }
}

/*
 * Holds an inclusive integer bound pair with change notification. IsValid accepts values with Min
 * <= value <= Max, so while both bounds are left at 0, only 0 passes. Clone copies both bounds
 * through the protected copy constructor.
 */
using System;
using Microsoft.Practices.Prism.Mvvm;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public class MinMaxValidator : BindableBase, ICloneable
    {
        private int max;
        private int min;
        public MinMaxValidator()
        {
        }

        protected MinMaxValidator(MinMaxValidator other)
        {
            Min = other.Min;
            Max = other.Max;
        }

        public int Min
        {
            get { return min; }
            set { SetProperty(ref min, value); }
        }

        public int Max
        {
            get { return max; }
            set { SetProperty(ref max, value); }
        }

        public object Clone()
        {
            return new MinMaxValidator(this);
        }

        public bool IsValid(int value)
        {
            return value >= min && value <= max;
        }
    }
}

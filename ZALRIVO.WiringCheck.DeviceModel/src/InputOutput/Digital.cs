using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.InputOutput
{
    /// <summary>
    ///     This class specilizes the Inputoutput class to Digital.
    ///     Further it relaces the bool input device_driver / resource libray value to the inputoutput.Value property via
    ///     BooleanValue property. This is necessary as bool values cannot be used for error correction on ui.
    /// </summary>
    public class Digital : InputOutput
    {
        public Digital()
        {
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "Value")
                {
                    OnPropertyChanged("BooleanValue");
                }
            };
        }

        public bool BooleanValue
        {
            get
            {
                return Value != 0;
            }
            set
            {
                Value = value ? 1 : 0;
                OnPropertyChanged();
            }
        }

        public override void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

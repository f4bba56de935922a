using System.Linq;
using ZALRIVO.WiringCheck.DeviceModel.Converters;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.InputOutput
{
    /// <summary>
    ///     This class specilizes the Inputoutput class to Analog.
    ///     An analog objects property Value decribes the raw value received from device driver / resource library.
    ///     For the correct display (and simple referencing these values are also reported for a second property of the
    ///     analog: ConvertedValue.
    ///     This converted value is only exchanged if a intuitive user changes it. If the raw value is changed the converted
    ///     value will be updated
    ///     and thus also be shown on ui.
    /// </summary>
    public class Analog : InputOutput
    {
        private RangeSelectionOption rangeSelection;

        public Analog()
        {
            PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "Value")
                    {
                        OnPropertyChanged("ConvertedValue");
                    }
                };
        }

        public IValueToDecimalConverter Converter
        {
            get
            {
                var activeRangeItem = ActiveRangeItem;
                return activeRangeItem == null ? DecimalConverter.None : activeRangeItem.Converter;
            }
        }

        public string Unit
        {
            get
            {
                var activeRangeItem = ActiveRangeItem;
                return activeRangeItem == null ? string.Empty : activeRangeItem.Unit;
            }
        }

        public RangeItem ActiveRangeItem
        {
            get
            {
                if (rangeSelection == null)
                {
                    rangeSelection = IoOptionsOfType<RangeSelectionOption>().FirstOrDefault();
                    if (rangeSelection == null)
                    {
                        return null;
                    }

                    rangeSelection.PropertyChanged += (sender, args) =>
                        {
                            if (args.PropertyName == "SelectedItem")
                            {
                                OnPropertyChanged("Unit");
                                OnPropertyChanged("ConvertedValue");
                            }
                        };
                }

                return rangeSelection.SelectedRangeItem;
            }
        }

        public double ConvertedValue
        {
            get
            {
                return Converter.Convert(Value);
            }
            set
            {
                Value = Converter.ConvertBackTo(value);
                OnPropertyChanged();
            }
        }

        public override void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     The direction of a group of channels usable as inputs or outputs: the selected item (an "...out..." name
    ///     for outputs, any other for inputs) sets the direction of the linked digitals.
    /// </summary>
    public class ModifiableInputOutputOption : SelectionOption
    {
        private readonly List<Digital> ios;

        public ModifiableInputOutputOption(List<Digital> ios, string displayName)
            : base(displayName)
        {
            this.ios = ios;
        }

        protected override void OnSelectedItemChanged()
        {
            if (ios == null || SelectedItem == null || SelectedItem.Name == null)
            {
                return;
            }

            var isInput = !SelectedItem.Name.ToLowerInvariant().Contains("out");
            foreach (var io in ios)
            {
                io.IsInput = isInput;
            }
        }
    }
}

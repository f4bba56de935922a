/*
 * Bundles an interrupt mode selection and two number values into one option. Parts fixes their
 * order (mode, object number, info number), and every composite behaviour walks it: event
 * forwarding, read-only propagation and the leaf and child listings.
 */
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     This class groups the interrupt options of an input: mode selection, number and start info of the object
    ///     called on interrupt.
    /// </summary>
    public class InterruptOption : IoOption, IVisitable
    {
        private readonly SelectionOption modeSelection;
        private readonly ValueOption objectNumberOption;
        private readonly ValueOption infoNumberOption;

        private bool readOnly;

        public InterruptOption(SelectionOption modeSelection, ValueOption objectNumberOption, ValueOption infoNumberOption)
        {
            this.modeSelection = modeSelection;
            this.objectNumberOption = objectNumberOption;
            this.infoNumberOption = infoNumberOption;

            // Each part's changes reach this option's listeners with the part as sender; validity
            // changes also raise PropertyChanged for IsValid here.
            foreach (var option in Parts)
            {
                option.IoOptionChanged += OnIoOptionChanged;
                option.ValidityChanged += BubbleOnValidityChanged;
            }
        }

        public SelectionOption ModeSelection
        {
            get { return modeSelection; }
        }

        public ValueOption ObjectNumberOption
        {
            get { return objectNumberOption; }
        }

        public ValueOption InfoNumberOption
        {
            get { return infoNumberOption; }
        }

        /// <summary>
        /// Typed as IIoOption so that the selection and the two values share one sequence.
        /// </summary>
        private IEnumerable<IIoOption> Parts
        {
            get
            {
                yield return modeSelection;
                yield return objectNumberOption;
                yield return infoNumberOption;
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
                // The flag is stored on the composite, then pushed to every part so that no part
                // stays editable on its own.
                SetProperty(ref readOnly, value);
                foreach (var option in Parts)
                {
                    option.ReadOnly = value;
                }
            }
        }

        public override bool IsValid
        {
            // Example: a valid mode selection and object number, together with an info number
            // outside its validator's bounds, make the whole option invalid.
            get { return ModeSelection.IsValid && ObjectNumberOption.IsValid && InfoNumberOption.IsValid; }
        }

        public override IEnumerable<IIoOption> GetLeafOptions()
        {
            // With the base GetLeafOptions each part yields itself, so three leaves result in
            // Parts order.
            foreach (var part in Parts)
            {
                foreach (var option in part.GetLeafOptions())
                {
                    yield return option;
                }
            }
        }

        public override IEnumerable<IIoOption> GetChildOptions()
        {
            foreach (var part in Parts)
            {
                // A part comes before its children; with the base GetChildOptions the parts have
                // none.
                yield return part;

                foreach (var item in part.GetChildOptions())
                {
                    yield return item;
                }
            }
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

/*
 * Groups the switch mode, debounce time and release time selections of digital inputs into one
 * option and keeps the two time selections on the same choice. Each time selection copies its
 * selected name into the other; the echo ends because selecting the item that is already selected
 * changes nothing. Parts fixes the order (switch mode, debounce, release) used for event wiring,
 * read-only propagation and the leaf and child listings.
 */
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     This class groups the input mode options of a range of digital inputs: switch mode, debounce time and
    ///     release time (the hidden items of the filter time). Debounce and release time are one property of the
    ///     device: choosing a time in one selects the same time in the other.
    /// </summary>
    public class DigitalInputModeOption : IoOption, IVisitable
    {
        private readonly SelectionOption switchModeSelection;
        private readonly SelectionOption debounceTimeSelection;
        private readonly SelectionOption releaseTimeSelection;

        private bool readOnly;

        public DigitalInputModeOption(SelectionOption switchModeSelection, SelectionOption debounceTimeSelection,
                                      SelectionOption releaseTimeSelection)
        {
            this.switchModeSelection = switchModeSelection;
            this.debounceTimeSelection = debounceTimeSelection;
            this.releaseTimeSelection = releaseTimeSelection;

            // Both directions are linked so that an edit on either side is mirrored; a name the
            // other side lacks leaves that side unchanged.
            LinkSelection(this.debounceTimeSelection, this.releaseTimeSelection);
            LinkSelection(this.releaseTimeSelection, this.debounceTimeSelection);

            // Every part forwards its changes here, and its validity changes bubble here and also
            // raise PropertyChanged for IsValid.
            foreach (var option in Parts)
            {
                option.IoOptionChanged += OnIoOptionChanged;
                option.ValidityChanged += BubbleOnValidityChanged;
            }
        }

        private static void LinkSelection(SelectionOption source, SelectionOption target)
        {
            source.PropertyChanged += (sender, args) =>
                {
                    // A cleared selection is not mirrored, so the other side keeps its item.
                    if (args.PropertyName == "SelectedItem" && source.SelectedItem != null)
                    {
                        target.Select(source.SelectedItem.Name);
                    }
                };
        }

        public SelectionOption SwitchModeSelection
        {
            get { return switchModeSelection; }
        }

        public SelectionOption DebounceTimeSelection
        {
            get { return debounceTimeSelection; }
        }

        public SelectionOption ReleaseTimeSelection
        {
            get { return releaseTimeSelection; }
        }

        private IEnumerable<SelectionOption> Parts
        {
            get
            {
                yield return switchModeSelection;
                yield return debounceTimeSelection;
                yield return releaseTimeSelection;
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
                // The composite's flag is stored first, then the same value is given to each part.
                SetProperty(ref readOnly, value);
                foreach (var option in Parts)
                {
                    option.ReadOnly = value;
                }
            }
        }

        public override bool IsValid
        {
            // The option is invalid as soon as any one of the three parts is.
            get { return SwitchModeSelection.IsValid && DebounceTimeSelection.IsValid && ReleaseTimeSelection.IsValid; }
        }

        public override IEnumerable<IIoOption> GetLeafOptions()
        {
            // Leaves are gathered part by part in Parts order.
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
            // Each part comes before its own children, which gives a pre-order listing.
            foreach (var part in Parts)
            {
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

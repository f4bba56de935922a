/*
 * A selection of RangeItems whose validity follows the error state of the selected range, and
 * which announces SelectedRangeItem whenever the selection changes.
 */
using System.Collections.Specialized;
using System.Linq;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     A selection of analog ranges. It is valid while the selected range's min and max values are.
    /// </summary>
    public class RangeSelectionOption : SelectionOption
    {
        public RangeSelectionOption(string displayName)
            : base(displayName)
        {
        }

        public RangeItem SelectedRangeItem
        {
            get { return SelectedItem as RangeItem; }
        }

        public override bool IsValid
        {
            // No selection, or a selected item that is not a RangeItem, counts as valid.
            get { return SelectedRangeItem == null || !SelectedRangeItem.HasErrors; }
        }

        protected override void OnSelectedItemChanged()
        {
            OnPropertyChanged("SelectedRangeItem");
        }

        protected override void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // A Reset, which the base SelectableItems setter also raises, carries no NewItems, so
            // the whole list is scanned instead.
            var newItems = args.Action == NotifyCollectionChangedAction.Reset ? SelectableItems : args.NewItems;
            if (newItems != null)
            {
                foreach (var item in newItems.OfType<RangeItem>())
                {
                    item.ErrorsChanged += (o, e) =>
                        {
                            // Error changes on ranges that are not selected do not change this
                            // option's validity.
                            if (o == SelectedItem)
                            {
                                OnValidityChanged();
                            }
                        };
                }
            }

            // The base call runs last, so the default or first item is selected after the handlers
            // are attached.
            base.OnItemsChanged(sender, args);
        }
    }
}

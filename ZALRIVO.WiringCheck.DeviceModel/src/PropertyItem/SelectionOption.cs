/*
 * Holds a list of selectable items and one selected item, and chooses the selection again whenever
 * the list changes. Selecting an item runs the OnSelectedItemChanged hook, then raises
 * IoOptionChanged and, only if validity flipped, ValidityChanged. Derived selections hook into
 * both this step and the list handler.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     An option choosing one of its selectable items. Once it holds items one of them is selected: the default
    ///     item if it is among them, else the first one.
    /// </summary>
    public class SelectionOption : IoOption, IVisitable
    {
        private ObservableCollection<ISelectableItem> selectableItems;
        private ISelectableItem selectedItem;
        private string defaultItem;

        public SelectionOption(string displayName)
        {
            DisplayName = displayName;
            SelectableItems = new ObservableCollection<ISelectableItem>();
        }

        public SelectionOption(SelectionOption other)
            : this(other.DisplayName)
        {
            Name = other.Name;
            DefaultItem = other.DefaultItem;
            ReadOnly = other.ReadOnly;
            // A new collection of the same item objects, so the copy's list can change on its own
            // while its items stay shared.
            SelectableItems = new ObservableCollection<ISelectableItem>(other.SelectableItems);
            // Set after the list so that the source's selection overrides the default picked by
            // the reset pass.
            SelectedItem = other.SelectedItem;
        }

        public ObservableCollection<ISelectableItem> SelectableItems
        {
            get
            {
                return selectableItems;
            }

            set
            {
                if (selectableItems != null)
                {
                    // Unhooks the old list so its later changes no longer choose this option's
                    // selection.
                    selectableItems.CollectionChanged -= OnItemsChanged;
                }

                SetProperty(ref selectableItems, value);
                selectableItems.CollectionChanged += OnItemsChanged;
                // The Reset pass keeps the current item if the new list has it, otherwise it
                // selects the default or the first item. The value must not be null, since the
                // subscription above dereferences it.
                OnItemsChanged(selectableItems, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public string DefaultItem
        {
            get { return defaultItem; }
            set { SetProperty(ref defaultItem, value); }
        }

        public ISelectableItem SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                // Validity is read before the change, so ValidityChanged fires only when it
                // actually flips.
                var wasValid = IsValid;
                if (!SetProperty(ref selectedItem, value))
                {
                    return;
                }

                OnSelectedItemChanged();
                OnIoOptionChanged(this, EventArgs.Empty);
                if (wasValid != IsValid)
                {
                    OnValidityChanged();
                }
            }
        }

        public void Select(string name)
        {
            // Example: for items named A, B and B, Select("B") selects the first B; an unknown
            // name leaves the selection unchanged.
            var item = SelectableItems.FirstOrDefault(i => i.Name == name);
            if (item != null)
            {
                SelectedItem = item;
            }
        }

        protected virtual void OnSelectedItemChanged()
        {
        }

        protected virtual void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (selectedItem != null && selectableItems.Contains(selectedItem))
            {
                return;
            }

            // Example: with items A, B and C, DefaultItem "B" and the selected C removed, B is
            // chosen; with no B, A is chosen; an empty list sets the selection to null.
            SelectedItem = selectableItems.FirstOrDefault(i => i.Name == DefaultItem) ?? selectableItems.FirstOrDefault();
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

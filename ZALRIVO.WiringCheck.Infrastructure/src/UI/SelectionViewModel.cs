/*
 * Drives the filterable selection dialog. When a SelectionNotification arrives, its whole item
 * list is copied into FilteredItems, and each change of Filter rebuilds that list and preselects
 * its first entry. The OK and Cancel commands write the outcome back into the stored notification
 * and then call FinishInteraction to end the interaction. Filter reads the stored notification's
 * items, so a notification must be assigned before Filter is set.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZALRIVO.WiringCheck.DeviceModel;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace ZALRIVO.WiringCheck.Infrastructure.UI
{
    /// <summary>
    /// NonShared gives each MEF import its own instance, so one dialog's filter and selection are
    /// not shared with another.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectionViewModel : BindableBase, IInteractionRequestAware
    {
        private SelectionNotification notification;
        private IObjectInfo selectedItem;
        private string filter;

        [ImportingConstructor]
        public SelectionViewModel()
        {
            this.SelectItemCommand = new DelegateCommand(this.AcceptSelectedItem);
            this.CancelCommand = new DelegateCommand(this.CancelInteraction);
            this.FilteredItems = new ObservableCollection<IObjectInfo>();
        }

        public ObservableCollection<IObjectInfo> FilteredItems { get; private set; }


        /// <summary>
        /// Gets or sets the string used for filtering the items.
        /// </summary>
        public string Filter
        {
            get { return this.filter; }
            set 
            {
                this.SetProperty(ref this.filter, value, "Filter");
                // FilterChanged runs even when SetProperty finds the value unchanged, so assigning
                // the same text still rebuilds the list.
                this.FilterChanged();
            }
        }

        /// <summary>
        /// Gets or sets the item selected by the user.
        /// </summary>
        public IObjectInfo SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                this.SetProperty(ref this.selectedItem, value, "SelectedItem");
            }
        }

        public ICommand SelectItemCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        #region IInteractionRequestAware Members

        public INotification Notification
        {
            get { return this.notification; }
            set
            {
                // Notifications of any other type are ignored, and the previous one stays in
                // place.
                if (value is SelectionNotification)
                {
                    this.notification = (SelectionNotification)value;
                    this.OnPropertyChanged(() => this.Notification);
                    // Resetting the filter clears leftover text and, through FilterChanged, shows
                    // every item of the new notification with the first one preselected.
                    this.Filter = string.Empty;
                }
            }
        }

        public Action FinishInteraction { get; set; }

        #endregion


        public void AcceptSelectedItem()
        {
            if (this.notification != null)
            {
                // SelectedItem may be null when the filter matched nothing, and it is passed on as
                // is with Confirmed set to true.
                notification.SelectedItem = this.SelectedItem;
                notification.Confirmed = true;
            }

            FinishInteraction();
        }

        public void CancelInteraction()
        {
            if (this.notification != null)
            {
                notification.SelectedItem = null;
                notification.Confirmed = false;
            }

            FinishInteraction();
        }

        private void FilterChanged()
        {
            FilteredItems.Clear();
            var filteredItems = string.IsNullOrEmpty(this.Filter) ?
                this.notification.Items :
                this.notification.Items.Where(objectInfo => objectInfo.DisplayName.ToLower().Contains(this.Filter.ToLower()));
            foreach (var item in filteredItems)
                FilteredItems.Add(item);
            // Preselects the first match, or null when nothing matches.
            SelectedItem = FilteredItems.FirstOrDefault();
        }
    }
}

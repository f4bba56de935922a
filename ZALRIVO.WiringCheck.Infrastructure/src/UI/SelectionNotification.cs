/*
 * Carries the choices for a selection dialog and brings back the user's pick. The caller fills
 * Items and raises the request, then reads SelectedItem together with the Confirmed flag inherited
 * from Prism's Confirmation.
 */
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace ZALRIVO.WiringCheck.Infrastructure.UI
{
    public class SelectionNotification : Confirmation
    {
        public SelectionNotification()
        {
            Items = new List<IObjectInfo>();
            SelectedItem = null;
        }

        /// <summary>
        /// Create a new instance of SelectionNotification with the presented items to select.
        /// </summary>
        /// <param name="items">The items to select.</param>
        public SelectionNotification(IEnumerable<IObjectInfo> items)
            : this()
        {
            // Copies the sequence into a new list, so the caller's collection is enumerated once
            // and later changes to it are not seen here.
            foreach (var item in items)
                Items.Add(item);
        }

        /// <summary>
        /// Gets the list of items to select.
        /// </summary>
        public IList<IObjectInfo> Items { get; private set; }

        /// <summary>
        /// Gets or sets the item selected by the user.
        /// </summary>
        public IObjectInfo SelectedItem { get; set; }
    }
}

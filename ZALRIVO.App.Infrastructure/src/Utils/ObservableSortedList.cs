using System;
using System.Collections.ObjectModel;

namespace ZALRIVO.App.Infrastructure.Utils
{
    /// <summary>
    /// Observable collection that keeps its items sorted by their IComparable order; an item
    /// goes behind the items that compare equal to it.
    /// </summary>
    public class ObservableSortedList<T> : ObservableCollection<T> where T : IComparable<T>
    {
        protected override void InsertItem(int index, T item)
        {
            int position = 0;
            while (position < Count && this[position].CompareTo(item) <= 0)
            {
                position++;
            }

            base.InsertItem(position, item);
        }
    }
}

/*
 * Holds one toolbar button for binding. Command, icon and label raise change notification when
 * set, while Path, Order and IsSeparator are plain values. Like the menu items, it sorts by Order
 * and is identified by Path, but it has no children and no enabled flag.
 */
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using Microsoft.Practices.Prism.Mvvm;

namespace ZALRIVO.App.Infrastructure.ViewModels
{
    public class ToolbarItemViewModel : BindableBase, IEquatable<ToolbarItemViewModel>, IComparable<ToolbarItemViewModel>
    {
        public ToolbarItemViewModel(string path)
        {
            Path = path;
            Order = 0;
            IsSeparator = false;
        }

        #region View properties

        private ICommand command;
        public ICommand Command
        {
            get { return command; }
            set { SetProperty(ref command, value, "Command"); }
        }

        private BitmapImage imageSource;
        public BitmapImage ImageSource
        {
            get { return imageSource; }
            set { SetProperty(ref imageSource, value, "ImageSource"); }
        }

        #endregion

        public string Path { get; private set; }

        private string text;
        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value, "Text"); }
        }

        public bool IsSeparator { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// A higher Order sorts later, equal Orders compare as 0, and a null other counts as
        /// smaller.
        /// </summary>
        public int CompareTo(ToolbarItemViewModel other)
        {
            if (other != null)
            {
                return Order.CompareTo(other.Order);
            }

            return 1;
        }

        public bool Equals(ToolbarItemViewModel other)
        {
            // The Path comparison is ordinal, and a null Path makes every comparison false.
            return other != null && Path != null && Path.Equals(other.Path);
        }
    }
}

/*
 * Holds one menu entry for binding: its label, icon, command, enabled state and child entries. The
 * bindable properties raise change notification through the Prism base class when set. Entries are
 * identified by Path but ranked by Order, so two entries can tie when sorted yet still differ in
 * identity.
 */
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using Microsoft.Practices.Prism.Mvvm;

namespace ZALRIVO.App.Infrastructure.ViewModels
{
    [ContentProperty("Children")]
    public class MenuItemViewModel : BindableBase, IEquatable<MenuItemViewModel>, IComparable<MenuItemViewModel>
    {
        public MenuItemViewModel(string path)
        {
            Path = path;
            Order = 0;
            IsSeparator = false;
            Children = new Utils.ObservableSortedList<MenuItemViewModel>();
            IsEnabled = true;
        }

        public Utils.ObservableSortedList<MenuItemViewModel> Children { get; set; }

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

        /// <summary>
        /// KeyBinding and InputGestureText raise no change notification, so the view sees only the
        /// values they hold when the binding reads them.
        /// </summary>
        public KeyBinding KeyBinding { get; set; }

        public string InputGestureText { get; set; }

        private string text;
        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value, "Text"); }
        }

        public bool IsSeparator { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Sorts by Order alone, and a null other counts as smaller, so it sorts first. For
        /// example, Order 5 against Order 10 gives a negative result.
        /// </summary>
        public int CompareTo(MenuItemViewModel other)
        {
            if (other != null)
            {
                return Order.CompareTo(other.Order);
            }

            return 1;
        }

        public bool Equals(MenuItemViewModel other)
        {
            // Matches Path by ordinal comparison, and an item with a null Path equals nothing,
            // itself included.
            return other != null && Path != null && Path.Equals(other.Path);
        }

        private bool isEnabled;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { SetProperty(ref isEnabled, value, "IsEnabled"); }
        }
    }
}

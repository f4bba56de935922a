/*
 * Stand-in for Prism 5 (Microsoft.Practices.Prism.Mvvm), which is not served: BindableBase, the
 * base of view models and model objects. No WPF type is touched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Microsoft.Practices.Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // A null expression gives NullReferenceException here, and a static property is
            // accepted, unlike Prism 5's PropertySupport, which throws ArgumentNullException or
            // ArgumentException.
            var member = propertyExpression.Body as MemberExpression;
            var property = member == null ? null : member.Member as PropertyInfo;
            if (property == null)
                throw new ArgumentException("The expression is not a property access.", "propertyExpression");
            OnPropertyChanged(property.Name);
        }
    }
}

/*
 * Base for named choice entries, giving each a Name used for matching and a DisplayName, both with
 * change notification. Accept is virtual so that subclasses such as RangeItem can override it and
 * pass the visitor their own type.
 */
using System.ComponentModel;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public class SelectableItem : BindableBase, ISelectableItem, IIdentifiable, INotifyPropertyChanged, IVisitable
    {
        private string name;
        private string displayName;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                SetProperty(ref name, value);
            }
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                SetProperty(ref displayName, value);
            }
        }

        public virtual void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

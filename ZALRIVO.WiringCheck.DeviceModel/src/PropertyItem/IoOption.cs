/*
 * Holds the name, display name and read-only flag shared by all I/O options, with property
 * notifications through BindableBase. It also relays change and validity events from parts to the
 * composite's listeners. A plain option counts as valid, is its own only leaf and has no children;
 * composites override these.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Mvvm;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     Base of every I/O option: name, display name, accessibility, validity and the change events that the
    ///     composites and the I/O listen to.
    /// </summary>
    public abstract class IoOption : BindableBase, IIoOption
    {
        private string name;
        private string displayName;
        private bool readOnly;

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { SetProperty(ref displayName, value); }
        }

        public virtual bool ReadOnly
        {
            get { return readOnly; }
            set { SetProperty(ref readOnly, value); }
        }

        public virtual bool IsValid
        {
            get { return true; }
        }

        public virtual IEnumerable<IIoOption> GetLeafOptions()
        {
            yield return this;
        }

        public virtual IEnumerable<IIoOption> GetChildOptions()
        {
            yield break;
        }

        public event EventHandler<EventArgs> IoOptionChanged;

        public event EventHandler<ValitationEventArgs> ValidityChanged;

        protected void OnIoOptionChanged(object sender, EventArgs eventArgs)
        {
            // Copying the handler to a local avoids a null call if the last subscriber leaves
            // after the check; the part's sender is passed on unchanged.
            var handler = IoOptionChanged;
            if (handler != null)
            {
                handler(sender, eventArgs);
            }
        }

        protected void BubbleOnValidityChanged(object sender, ValitationEventArgs validationEventArgs)
        {
            // PropertyChanged for IsValid is raised first so that bound views reread the
            // composite's validity, which derives from its parts.
            OnPropertyChanged("IsValid");
            var handler = ValidityChanged;
            if (handler != null)
            {
                handler(sender, validationEventArgs);
            }
        }

        /// <summary>
        ///     Tells the listeners the validity this option has now.
        /// </summary>
        protected void OnValidityChanged()
        {
            // Carries the validity read after the change, so listeners get the new state.
            BubbleOnValidityChanged(this, new ValitationEventArgs(IsValid));
        }
    }
}

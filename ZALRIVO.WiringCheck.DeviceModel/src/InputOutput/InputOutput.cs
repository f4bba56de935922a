/*
 * Holds the state of one input or output channel: its address, index, direction, usage, symbol
 * texts, the raw integer value and a verification status that snapshots the value and the time
 * when it is set. Every property raises change notification through Prism's BindableBase. The
 * object also owns the top-level option tree in IoOptions; options added there are wired so their
 * change and validity events bubble up through this object, and their validity is folded into
 * IsValid. GetIoOptionsFlat walks the whole tree and IoOptionsOfType filters it, which Analog uses
 * to find its range selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.InputOutput
{
    /// <summary>
    ///     This base class for InputOutput is standard device_model class.
    ///     Adittionally to the Channel base class it stores the IoOptions list that contains all options ooptions of
    ///     InputOutput.
    ///     This enables to access all options automatically.
    /// </summary>
    public abstract class InputOutput : BindableBase, IInputOutput, IValidity, IIoOptionRoot, IVisitable
    {
        private uint address;
        private IoStatus status;
        private DateTime timestampChecked;
        private int value;
        private int valueAtCheck;
        private int index;
        private bool isInput;
        private IoUsage usage;
        private bool isValid;
        private string comment = "";
        private string symbolName = "";
        private string symbolComment = "";

        protected InputOutput()
        {
            Init();
        }

        public bool IsInput
        {
            get
            {
                return isInput;
            }
            set
            {
                SetProperty(ref isInput, value);
            }
        }

        public string SymbolName
        {
            get
            {
                return symbolName;
            }
            set
            {
                SetProperty(ref symbolName, value);
            }
        }

        public string SymbolComment
        {
            get
            {
                return symbolComment;
            }
            set
            {
                SetProperty(ref symbolComment, value);
            }
        }

        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                SetProperty(ref comment, value);
            }
        }

        public int Index
        {
            get
            {
                return index;
            }

            set
            {
                SetProperty(ref index, value);
            }
        }

        public IoUsage Usage
        {
            get
            {
                return usage;
            }

            set
            {
                SetProperty(ref usage, value);
            }
        }

        public IoStatus Status
        {
            get
            {
                return status;
            }

            // Any status other than NotVerified copies the current Value into ValueAtCheck and
            // stamps the local time, even when the same status is set again, because the block
            // runs whether or not SetProperty saw a change. Setting NotVerified leaves the last
            // snapshot in place.
            set
            {
                SetProperty(ref status, value);

                if (status != IoStatus.NotVerified)
                {
                    valueAtCheck = this.value;
                    timestampChecked = DateTime.Now;
                    OnPropertyChanged("ValueAtCheck");
                    OnPropertyChanged("TimestampChecked");
                }
            }
        }

        /// <summary>
        /// Has no setter; it changes only through the Status setter, which raises its notification
        /// by name.
        /// </summary>
        public int ValueAtCheck
        {
            get
            {
                return valueAtCheck;
            }
        }

        public DateTime TimestampChecked
        {
            get
            {
                return timestampChecked;
            }
        }

        public uint Address
        {
            get
            {
                return address;
            }

            set
            {
                SetProperty(ref address, value);
            }
        }

        /// <summary>
        /// Virtual so subclasses can override it; Analog and Digital instead listen for its "Value"
        /// notification to refresh their derived properties.
        /// </summary>
        public virtual int Value
        {
            get
            {
                return value;
            }

            set
            {
                SetProperty(ref this.value, value);
            }
        }

        public ObservableCollection<IIoOption> IoOptions { get; private set; }

        /// <summary>
        /// Calls each top-level option's GetLeafOptions in collection order and concatenates the
        /// results.
        /// </summary>
        public IEnumerable<IIoOption> GetLeafOptions()
        {
            foreach (var ioOption in IoOptions)
            {
                foreach (var option in ioOption.GetLeafOptions())
                {
                    yield return option;
                }
            }
        }

        /// <summary>
        /// Pre-order walk: each top-level option is yielded before its descendants, so composites
        /// such as ResetOption appear next to their parts. Results are lazy and reflect IoOptions
        /// at the time of enumeration.
        /// </summary>
        public IEnumerable<IIoOption> GetIoOptionsFlat()
        {
            foreach (var ioOption in IoOptions)
            {
                yield return ioOption;

                foreach (var childOption in ioOption.GetChildOptions())
                {
                    yield return childOption;
                }
            }
        }

        public IEnumerable<T> IoOptionsOfType<T>()
        {
            return GetIoOptionsFlat().OfType<T>();
        }

        /// <summary>
        /// Only Add notifications are handled, and only the first entry of NewItems is wired;
        /// ObservableCollection.Add reports one item per notification.
        /// </summary>
        private void Init()
        {
            IoOptions = new ObservableCollection<IIoOption>();
            IoOptions.CollectionChanged += (sender, args) =>
                {
                    if (args.Action == NotifyCollectionChangedAction.Add && args.NewItems.Count > 0)
                    {
                        var ioOption = args.NewItems[0] as IIoOption;
                        ioOption.IoOptionChanged += OnIoOptionChanged;
                        ioOption.ValidityChanged += OnValidityChanged;
                    }
                };

            // An object with no options starts valid.
            IsValid = true;
        }

        public bool IsValid
        {
            get { return isValid; }
            private set { SetProperty(ref isValid, value); }
        }

        /// <summary>
        /// A failure takes the cheap path, since one invalid option makes the whole IO invalid at
        /// once. Recovery needs a full rescan because another top-level option may still be
        /// invalid. For example, if options A and B are both invalid and A turns valid, All still
        /// finds B and IsValid stays false.
        /// </summary>
        private void AdaptValidity(bool latestOptionValidity)
        {
            if (IsValid && !latestOptionValidity)
            {
                IsValid = false;
            }
            else if (!IsValid & latestOptionValidity)
            {
                IsValid = IoOptions.All(ioOption => ioOption.IsValid);
            }
        }

        public event EventHandler<EventArgs> IoOptionChanged;

        /// <summary>
        /// Forwards the original sender, so listeners can tell which option changed rather than
        /// seeing only this IO.
        /// </summary>
        protected void OnIoOptionChanged(object sender, EventArgs eventArgs)
        {
            var handler = IoOptionChanged;
            if (handler != null)
            {
                handler(sender, eventArgs);
            }
        }

        public event EventHandler<ValitationEventArgs> ValidityChanged;

        /// <summary>
        /// Updates IsValid before forwarding, so ValidityChanged subscribers already see the new
        /// aggregate state.
        /// </summary>
        protected void OnValidityChanged(object sender, ValitationEventArgs validationEventArgs)
        {
            AdaptValidity(validationEventArgs.ValidChange);
            var handler = ValidityChanged;
            if (handler != null)
            {
                handler(sender, validationEventArgs);
            }
        }

        public abstract void Accept(IVisitor visitor);
    }
}

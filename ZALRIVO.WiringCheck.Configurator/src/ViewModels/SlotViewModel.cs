/*
 * View model for one slot: it shows the slot's module IOs, tracks one selected IO, and writes
 * values to it through IOnline. Setting Slot raises PropertyChanged, and the constructor's handler
 * reacts to that. If the system is online, it subscribes the module's IOs. It also hooks the slot
 * so that a module change reselects an IO, and it selects the first IO. Setting SelectedItem moves
 * handlers that flag the configuration as changed in the shared IWiringCheckContext. Typed text
 * goes through StringValueToSetTo, which parses it into valueToSetTo, validates it against the
 * analog range through INotifyDataErrorInfo and re-evaluates SetToValueCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace ZALRIVO.WiringCheck.Configurator.ViewModels
{
    /// <summary>
    /// MEF exports this as non-shared, so each import gets its own instance and its own handler
    /// subscriptions.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SlotViewModel : BindableBase, INotifyDataErrorInfo
    {
        private Slot slot;
        private InputOutput selectedItem;
        private int? valueToSetTo;
        private string stringToSetTo;
        private readonly IWiringCheckContext wiringCheckContext;
        /// <summary>
        /// These three handlers are kept in fields because they are lambdas. The setters can only
        /// detach them with -= by using the same delegate instance.
        /// </summary>
        private PropertyChangedEventHandler slotChangedHandler;
        private EventHandler<EventArgs> ioOptionChangedHandler;
        private PropertyChangedEventHandler ioChangedHandler;

        [ImportingConstructor]
        public SlotViewModel(IOnline online, IWiringCheckContext wiringCheckContext)
        {
            validationErrors = new Dictionary<string, ICollection<string>>();
            Online = online;
            this.wiringCheckContext = wiringCheckContext;
            // This command has no CanExecute, so it works offline. It flips BooleanValue on the
            // model object directly instead of going through Online.WriteOutput.
            ToggleOutputCmd =
                new DelegateCommand<Digital>(digitalOutput => digitalOutput.BooleanValue = !digitalOutput.BooleanValue);
            // The value commands are enabled only while Online.IsOnline. The Online handler below
            // raises CanExecuteChanged, because DelegateCommand does not re-query its predicate by
            // itself.
            SetToZeroCommand = new DelegateCommand(SetToZeroAction, () => Online.IsOnline);
            SetToOneCommand = new DelegateCommand(SetToOneAction, () => Online.IsOnline);
            InvertValueCommand = new DelegateCommand(InvertAction, () => Online.IsOnline);
            DecrementValueCommand = new DelegateCommand(DecrementValueAction, () => Online.IsOnline);
            IncrementValueCommand = new DelegateCommand(IncrementValueAction, () => Online.IsOnline);
            SetToValueCommand = new DelegateCommand(SetToValueAction, () => Online.IsOnline && CanSetToValue());
            // A null parameter falls back to IoStatus.Functional.
            StatusKeyCommand = new DelegateCommand<IoStatus?>(status => SelectedItem.Status = status ?? IoStatus.Functional);
            valueToSetTo = null;

            Online.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "IsOnline")
                    {
                        SetToZeroCommand.RaiseCanExecuteChanged();
                        SetToOneCommand.RaiseCanExecuteChanged();
                        InvertValueCommand.RaiseCanExecuteChanged();
                        DecrementValueCommand.RaiseCanExecuteChanged();
                        IncrementValueCommand.RaiseCanExecuteChanged();
                        SetToValueCommand.RaiseCanExecuteChanged();

                        // Going online subscribes the IOs of the slot that is already shown; the
                        // Slot branch below covers a slot chosen while online.
                        if (Online.IsOnline && slot != null)
                        {
                            Online.SubscribeIos(slot.Module);
                        }
                        
                    }
                };

            // The order matters: visibility is refreshed first, then the slot handler is attached,
            // and then the first IO is selected. The SelectedItem setter then hooks that IO.
            PropertyChanged += (sender, args) =>
                {
                    // IF THE Slot has been selected, set the view to visible
                    // Also, reselect the IOS of the newly selected SLOT
                    if (args.PropertyName == "Slot")
                    {
                        if (Online.IsOnline && slot != null)
                        {
                            Online.SubscribeIos(slot.Module);
                        }

                        OnPropertyChanged("SlotVisibility");
                    }

                    if (args.PropertyName == "SelectedItem" && Online.IsOnline && SelectedItem != null)
                    {
                        // Clearing the text runs its setter: the parse fails, valueToSetTo becomes
                        // null and SetToValueCommand is disabled. This happens only while online,
                        // so offline the old text stays.
                        StringValueToSetTo = string.Empty;
                    }

                    if (args.PropertyName == "Slot" && Slot != null)
                    {
                        // when the IO has been replaced set the new IO
                        slotChangedHandler = (o, eventArgs) =>
                            {
                                if (eventArgs.PropertyName == "Module" && Slot.Module != null)
                                {
                                    // FirstOrDefault yields null when the new module has no IOs,
                                    // which leaves nothing selected.
                                    SelectedItem = Slot.Module.Ios.FirstOrDefault();
                                }

                                OnPropertyChanged("SlotVisibility");
                            };
                        Slot.PropertyChanged += slotChangedHandler;
                    }

                    if (args.PropertyName == "Slot" && Slot != null && Slot.Module != null)
                    {
                        SelectedItem = Slot.Module.Ios.FirstOrDefault();
                    }
                };
        }

        private readonly Dictionary<string, ICollection<string>> validationErrors;

        private void SetToValueAction()
        {
            // This requires valueToSetTo to have a value. CanSetToValue guards it, because it
            // returns false for null.
            Online.WriteOutput(SelectedItem, valueToSetTo.Value);
        }

        private void IncrementValueAction()
        {
            // The write happens only if the next value is inside the active range. For example,
            // with a range of 0..100 and a value of 100, 101 fails and nothing is written.
            // CheckRange is false for non-analog IOs, so this does nothing on them.
            if (CheckRange(SelectedItem.Value + 1)) Online.WriteOutput(SelectedItem, SelectedItem.Value + 1);
        }

        private void DecrementValueAction()
        {
            if (CheckRange(SelectedItem.Value - 1)) Online.WriteOutput(SelectedItem, SelectedItem.Value - 1);
        }

        private void InvertAction()
        {
            // Only 1 maps to 0; any other value maps to 1 (0→1, 5→1).
            Online.WriteOutput(SelectedItem, SelectedItem.Value == 1 ? 0 : 1);
        }

        private void SetToOneAction()
        {
            Online.WriteOutput(SelectedItem, 1);
        }

        private void SetToZeroAction()
        {
            Online.WriteOutput(SelectedItem, 0);
        }

        public DelegateCommand SetToZeroCommand { get; private set; }

        public DelegateCommand SetToOneCommand { get; private set; }

        public DelegateCommand InvertValueCommand { get; private set; }

        public DelegateCommand DecrementValueCommand { get; private set; }

        public DelegateCommand IncrementValueCommand { get; private set; }

        public DelegateCommand SetToValueCommand { get; private set; }

        public DelegateCommand<IoStatus?> StatusKeyCommand { get; private set; }

        public IOnline Online { get; private set; }

        public Slot Slot
        {
            get { return slot; }
            set
            {
                // The handler is detached only when a different slot replaces this one. When the
                // same slot is assigned again, SetProperty raises nothing, so no second handler
                // gets attached.
                if (slot != null && slot != value)
                {
                    slot.PropertyChanged -= slotChangedHandler;
                }
                SetProperty(ref slot, value);
            }
        }

        public DelegateCommand<Digital> ToggleOutputCmd { get; private set; }

        public InputOutput SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // The old handlers are detached first, and new ones are attached after every
                // assignment. Even when the same item is reassigned, the current item carries
                // exactly one pair.
                if (selectedItem != null)
                {
                    selectedItem.IoOptionChanged -= ioOptionChangedHandler;
                    selectedItem.PropertyChanged -= ioChangedHandler;
                }
                SetProperty(ref selectedItem, value);
                if (selectedItem != null)
                {
                    ioOptionChangedHandler =
                        (sender, args) =>
                        {
                            wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
                        };
                    ioChangedHandler =
                        (sender, args) =>
                        {
                            // Only SymbolName and Comment edits mark the configuration dirty;
                            // value or status changes through PropertyChanged do not.
                            if (args.PropertyName == "SymbolName" || args.PropertyName == "Comment")
                                wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
                        };
                    selectedItem.IoOptionChanged += ioOptionChangedHandler;
                    selectedItem.PropertyChanged += ioChangedHandler;
                }
            }
        }

        public string StringValueToSetTo
        {
            get { return stringToSetTo; }
            set
            {
                SetProperty(ref stringToSetTo, value);
                double result;
                // A comma is read as a decimal point under the invariant culture, so "12,5" and
                // "12.5" both give 12.5, and "1,000" gives 1.0.
                if (double.TryParse(value.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    // An analog IO converts the displayed value back to its raw integer through
                    // its converter. Any other IO truncates toward zero, so "1.9" becomes 1.
                    valueToSetTo = SelectedItem is Analog
                        ? ((Analog)SelectedItem).Converter.ConvertBackTo(result)
                        : (int)result;
                }
                else
                    valueToSetTo = null;
                // CallerMemberName supplies "StringValueToSetTo" here, which is the only name
                // ValidateProperty acts on.
                ValidateProperty();
                SetToValueCommand.RaiseCanExecuteChanged();
            }
        }

        private void ValidateProperty([CallerMemberName]string propertyName = null)
        {
            if (propertyName != "StringValueToSetTo") return;
            ClearErrors(propertyName);
            // Empty text is not an error, so any old messages are cleared and none are added.
            if (string.IsNullOrEmpty(StringValueToSetTo)) return;
            var rangeItem = GetRangeItemFromSelectedIo();
            // IOs that are not analog get no range, so no error is shown, even for text that is
            // not a number. CanSetToValue still keeps the command disabled in that case.
            if (rangeItem == null) return;
            // value must be set
            if (!valueToSetTo.HasValue)
            {
                AddError(propertyName, Language.ToolTipNotANumber);
                return;
            }
            if (!rangeItem.IsValueInRange(valueToSetTo.Value))
            {
                // The cast holds because a range item exists only for an Analog item. The message
                // shows the limits converted to display units.
                var converter = ((Analog) SelectedItem).Converter;
                AddError(propertyName, string.Format(Language.TextValidRange, converter.Convert(rangeItem.MinValue), converter.Convert(rangeItem.MaxValue)));
            }
            else
            {
                ClearErrors(propertyName);
            }
        }

        private RangeItem GetRangeItemFromSelectedIo()
        {
            var selectedAnalog = SelectedItem as Analog;
            if (selectedAnalog == null) return null;
            return selectedAnalog.ActiveRangeItem;
        }

        private bool CheckRange(int value)
        {
            RangeItem rangeItem = GetRangeItemFromSelectedIo();
            if (rangeItem == null)
                return false;
            if (rangeItem.IsValueInRange(value))
            {
                return true;
            }
            return false;
        }

        private bool CanSetToValue()
        {
            // A digital IO accepts only a parsed 0 or 1. Every other IO needs a non-null value
            // inside its active analog range, and without a range it is rejected.
            if (SelectedItem is Digital)
            {
                if (valueToSetTo != null)
                {
                    return valueToSetTo == 0 || valueToSetTo == 1;
                }
                return false;
            }
            if (valueToSetTo == null)
                return false;
            var rangeItem = GetRangeItemFromSelectedIo();
            return rangeItem != null
                   && rangeItem.IsValueInRange((int)valueToSetTo);
        }

        public Visibility SlotVisibility
        {
            // The view stays hidden until a slot with a module is set.
            get { return Slot == null || Slot.Module == null ? Visibility.Hidden : Visibility.Visible; }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // An unknown or empty property name returns null instead of an empty list.
            if (string.IsNullOrEmpty(propertyName) || !validationErrors.ContainsKey(propertyName)) return null;
            return validationErrors[propertyName];
        }

        public bool HasErrors
        {
            // Cleared properties stay in the dictionary with empty lists, so the check counts
            // non-empty lists instead of keys.
            get { return validationErrors.Any(item => item.Value.Count != 0); }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private void OnErrorsChanged(string propertyName)
        {
            // The handler is copied to a local so a concurrent unsubscribe cannot null it between
            // the check and the call.
            var handler = ErrorsChanged;
            if (handler != null)
                handler(this, new DataErrorsChangedEventArgs(propertyName));
        }

        private void AddError(string propertyName, string error)
        {
            if (!validationErrors.ContainsKey(propertyName))
                validationErrors.Add(propertyName, new List<string> { error });
            else
            {
                validationErrors[propertyName].Add(error);
            }
            OnErrorsChanged(propertyName);
        }

        private void ClearErrors(string propertyName)
        {
            // ErrorsChanged fires only when messages were actually removed.
            if (validationErrors.ContainsKey(propertyName) && validationErrors[propertyName].Count > 0)
            {
                validationErrors[propertyName].Clear();
                OnErrorsChanged(propertyName);
            }
        }
    }
}

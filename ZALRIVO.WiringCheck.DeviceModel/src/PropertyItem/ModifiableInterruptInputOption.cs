/*
 * Combines three options for a digital input: a mode selection and the interrupt and counter
 * settings it governs. Whenever the mode's selected item or this object's ReadOnly changes,
 * AdaptAccessibility locks the setting that doesn't match the mode. Change and validity events of
 * the three parts are rerouted through this object, and its IsValid is theirs combined. An
 * instance can also follow another instance's mode through LinkedInterruptInputOption, taking over
 * a counter selection from it.
 */
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     This class synchronizes the options for Digital IN in DIO_Setting2 :
    ///     intput mode selection interupt / counter (only multiple latch), interrupt option, counter option.
    ///     In input interrupt mode the counter is not usable, in counter mode interrupt not usable.
    /// </summary>
    public class ModifiableInterruptInputOption : IoOption, IVisitable
    {
        private readonly SelectionOption inputModeSelection;
        private readonly InterruptOption interruptOption;
        private readonly SelectionOption counterSelection;

        private ModifiableInterruptInputOption linkedInterruptInputOption;

        private bool readOnly;

        /// <summary>
        /// All three arguments must be non-null, and the mode selection must already have a
        /// selected item, because the final AdaptAccessibility call reads its Name.
        /// </summary>
        public ModifiableInterruptInputOption(SelectionOption inputModeSelection, InterruptOption interruptOption,
                                              SelectionOption counterSelection)
        {
            this.inputModeSelection = inputModeSelection;
            this.interruptOption = interruptOption;
            this.counterSelection = counterSelection;

            this.inputModeSelection.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "SelectedItem")
                    {
                        AdaptAccessibility();
                    }
                };

            this.inputModeSelection.IoOptionChanged += OnIoOptionChanged;
            this.interruptOption.IoOptionChanged += OnIoOptionChanged;
            this.counterSelection.IoOptionChanged += OnIoOptionChanged;

            this.inputModeSelection.ValidityChanged += BubbleOnValidityChanged;
            this.interruptOption.ValidityChanged += BubbleOnValidityChanged;
            this.counterSelection.ValidityChanged += BubbleOnValidityChanged;

            AdaptAccessibility();
        }

        public ModifiableInterruptInputOption LinkedInterruptInputOption // other option link
        {
            get
            {
                return linkedInterruptInputOption;
            }

            // The link is one-way: this option reacts to the linked one's mode, not the reverse,
            // so two inputs that should share the counter must each be linked to the other. The
            // value must be non-null because its mode selection is subscribed at once.
            set
            {
                linkedInterruptInputOption = value;

                linkedInterruptInputOption.inputModeSelection.PropertyChanged += (sender, args) =>
                    {
                        if (args.PropertyName == "SelectedItem")
                        {
                            if (linkedInterruptInputOption.InputModeSelection.SelectedItem != null)
                            {
                                // if the linked has counter selected, set the counter on this too
                                if (linkedInterruptInputOption.InputModeSelection.SelectedItem.Name == "counter")
                                {
                                    InputModeSelection.Select(linkedInterruptInputOption.InputModeSelection.SelectedItem.Name);
                                }
                                // unselect the counter if counter is not selected elsewhere
                                else if ((InputModeSelection.SelectedItem != null) && (InputModeSelection.SelectedItem.Name == "counter"))
                                {
                                    // For example, if the linked option switches from counter to
                                    // interrupt while this one shows counter, this one returns to
                                    // its default item; an interrupt selection on this side is
                                    // left alone.
                                    InputModeSelection.Select(InputModeSelection.DefaultItem);
                                }
                            }
                        }
                    };
            }
        }

        public SelectionOption InputModeSelection
        {
            get
            {
                return inputModeSelection;
            }
        }

        public InterruptOption InterruptOption
        {
            get
            {
                return interruptOption;
            }
        }

        public SelectionOption CounterSelection
        {
            get
            {
                return counterSelection;
            }
        }

        public override bool ReadOnly
        {
            get
            {
                return readOnly;
            }

            // Reapplied to the parts right away, so locking this option locks all three.
            set
            {
                SetProperty(ref readOnly, value);

                AdaptAccessibility();
            }
        }

        /// <summary>
        /// Computed from the three parts on each read, so no stored state is needed.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return InputModeSelection.IsValid && InterruptOption.IsValid && CounterSelection.IsValid;
            }
        }

        /// <summary>
        /// Example: with ReadOnly false and mode "interrupt", the interrupt option stays editable
        /// and the counter is locked; with ReadOnly true, all three are locked whatever the mode.
        /// Mode names are compared as exact strings.
        /// </summary>
        private void AdaptAccessibility()
        {
            if ((InputModeSelection == null) || (InterruptOption == null) || (CounterSelection == null))
            {
                return;
            }

            InputModeSelection.ReadOnly = ReadOnly;
            InterruptOption.ReadOnly = ReadOnly || InputModeSelection.SelectedItem.Name != "interrupt";
            CounterSelection.ReadOnly = ReadOnly || InputModeSelection.SelectedItem.Name != "counter";
        }

        /// <summary>
        /// Leaves come in a fixed order: mode, then interrupt, then counter.
        /// </summary>
        public override IEnumerable<IIoOption> GetLeafOptions()
        {
            foreach (var option in inputModeSelection.GetLeafOptions())
            {
                yield return option;
            }

            foreach (var option in interruptOption.GetLeafOptions())
            {
                yield return option;
            }

            foreach (var option in counterSelection.GetLeafOptions())
            {
                yield return option;
            }
        }

        /// <summary>
        /// Each part is yielded before its own descendants, giving the pre-order listing that
        /// InputOutput.GetIoOptionsFlat builds on.
        /// </summary>
        public override IEnumerable<IIoOption> GetChildOptions()
        {
            yield return inputModeSelection;

            foreach (var item in inputModeSelection.GetChildOptions())
            {
                yield return item;
            }

            yield return interruptOption;

            foreach (var item in interruptOption.GetChildOptions())
            {
                yield return item;
            }

            yield return counterSelection;

            foreach (var item in counterSelection.GetChildOptions())
            {
                yield return item;
            }
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

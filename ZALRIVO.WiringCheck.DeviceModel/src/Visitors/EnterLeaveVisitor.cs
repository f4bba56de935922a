/*
 * Gives every configuration element a Visit method that brackets its children between empty
 * Visiting and Leaving hooks. Subclasses override only the hooks they need and inherit the
 * traversal. Children are reached through Accept on IVisitable parts, so each element's Accept
 * chooses its own Visit overload; parts that are null or not visitable are skipped without notice.
 * Collections get their own hooks before and after their items, even when they are empty.
 */
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace ZALRIVO.WiringCheck.DeviceModel.Visitors
{
    /// <summary>
    ///     Walks the configuration in one fixed order, pre-order: Visiting(x), the children of x, Leaving(x). A
    ///     collection of children is bracketed by Visiting and Leaving of the collection. Order:
    ///     configuration, functional unit, controller (its I/O options, onboard slots, slots), the extensions (each
    ///     with its slots); a slot its module; a module its I/Os; an I/O its options; a selection the item selected
    ///     when it is reached (after Visiting of the selection); a composite its parts.
    /// </summary>
    public abstract class EnterLeaveVisitor : IVisitor
    {
        /// <summary>
        /// A configuration without a functional unit still gets both hooks.
        /// </summary>
        public virtual void Visit(Configuration configuration)
        {
            Visiting(configuration);
            if (configuration.FunctionalUnit != null)
            {
                configuration.FunctionalUnit.Accept(this);
            }
            Leaving(configuration);
        }

        /// <summary>
        /// The controller comes before all extensions, so the hooks for controller content always
        /// precede those of the extensions.
        /// </summary>
        public virtual void Visit(FunctionalUnit functionalUnit)
        {
            Visiting(functionalUnit);
            if (functionalUnit.Controller != null)
            {
                functionalUnit.Controller.Accept(this);
            }

            // The type argument picks the Extension collection hooks; the collection must not be
            // null, since it is enumerated.
            VisitCollection<Extension>(functionalUnit.Extensions, Visiting, Leaving);
            Leaving(functionalUnit);
        }

        public virtual void Visit(Controller controller)
        {
            Visiting(controller);
            // Controller-level options come first, then onboard slots, then slots; reordering
            // these calls changes the order that every derived visitor sees.
            VisitCollection<IIoOption>(controller.IoOptions, Visiting, Leaving);
            VisitCollection<OnboardSlot>(controller.OnboardSlots, Visiting, Leaving);
            VisitCollection<Slot>(controller.Slots, Visiting, Leaving);
            Leaving(controller);
        }

        public virtual void Visit(Extension extension)
        {
            Visiting(extension);
            // Each extension visits its slots between its own hooks, and the slots are bracketed
            // by the Slot collection hooks.
            VisitCollection<Slot>(extension.Slots, Visiting, Leaving);
            Leaving(extension);
        }

        /// <summary>
        /// An empty slot yields Visiting and Leaving with nothing between them.
        /// </summary>
        public virtual void Visit(Slot slot)
        {
            Visiting(slot);
            if (slot.Module != null)
            {
                slot.Module.Accept(this);
            }
            Leaving(slot);
        }

        public virtual void Visit(OnboardSlot onboardSlot)
        {
            Visiting(onboardSlot);
            if (onboardSlot.Module != null)
            {
                onboardSlot.Module.Accept(this);
            }
            Leaving(onboardSlot);
        }

        public virtual void Visit(Module module)
        {
            Visiting(module);
            // Each I/O is handed to VisitPart and is visited only if it is IVisitable.
            VisitCollection<InputOutput.InputOutput>(module.Ios, Visiting, Leaving);
            Leaving(module);
        }

        public virtual void Visit(Analog analog)
        {
            Visiting(analog);
            // An analog's options are visited in list order, and each composite option then walks
            // its own parts.
            VisitCollection<IIoOption>(analog.IoOptions, Visiting, Leaving);
            Leaving(analog);
        }

        public virtual void Visit(Digital digital)
        {
            Visiting(digital);
            // Digital uses the same option walk as Analog.
            VisitCollection<IIoOption>(digital.IoOptions, Visiting, Leaving);
            Leaving(digital);
        }

        public virtual void Visit(SelectionOption selectionOption)
        {
            Visiting(selectionOption);
            // Only the item selected at the moment of the visit is reached, not the whole list; a
            // null selection gives just the two hooks.
            VisitPart(selectionOption.SelectedItem);
            Leaving(selectionOption);
        }

        /// <summary>
        /// A value has no children, so its hooks follow each other directly.
        /// </summary>
        public virtual void Visit(ValueOption valueOption)
        {
            Visiting(valueOption);
            Leaving(valueOption);
        }

        public virtual void Visit(SelectableItem selectableItem)
        {
            // A selectable item reached from a selection has no children.
            Visiting(selectableItem);
            Leaving(selectableItem);
        }

        public virtual void Visit(RangeItem rangeItem)
        {
            Visiting(rangeItem);
            Leaving(rangeItem);
        }

        public virtual void Visit(ResetOption resetOption)
        {
            Visiting(resetOption);
            // The reset value is visited before the mode selection.
            VisitPart(resetOption.ResetValueOption);
            VisitPart(resetOption.ModeSelection);
            Leaving(resetOption);
        }

        public virtual void Visit(WatchDogOption watchDogOption)
        {
            Visiting(watchDogOption);
            // Usage comes before time, in the same order for every watchdog option.
            VisitPart(watchDogOption.UsageSelection);
            VisitPart(watchDogOption.TimeSelection);
            Leaving(watchDogOption);
        }

        public virtual void Visit(ModifiableInterruptInputOption modifiableInterruptInputOption)
        {
            Visiting(modifiableInterruptInputOption);
            // The order is input mode, interrupt option, counter, so the interrupt option's own
            // parts come between the input mode and the counter.
            VisitPart(modifiableInterruptInputOption.InputModeSelection);
            VisitPart(modifiableInterruptInputOption.InterruptOption);
            VisitPart(modifiableInterruptInputOption.CounterSelection);
            Leaving(modifiableInterruptInputOption);
        }

        public virtual void Visit(InterruptOption interruptOption)
        {
            Visiting(interruptOption);
            // The part order is the same as in InterruptOption's Parts: mode, object number, info
            // number.
            VisitPart(interruptOption.ModeSelection);
            VisitPart(interruptOption.ObjectNumberOption);
            VisitPart(interruptOption.InfoNumberOption);
            Leaving(interruptOption);
        }

        public virtual void Visit(ChannelOption channelOption)
        {
            Visiting(channelOption);
            // Only the sensor and measurement type selections are visited; the three filtered
            // copies are not, so the measurement type carries the choice.
            VisitPart(channelOption.SensorTypeSelection);
            VisitPart(channelOption.MeasurementTypeSelection);
            Leaving(channelOption);
        }

        public virtual void Visit(DigitalInputModeOption digitalInputModeOption)
        {
            Visiting(digitalInputModeOption);
            // The order is switch mode, debounce, release, matching the order of the option's
            // Parts.
            VisitPart(digitalInputModeOption.SwitchModeSelection);
            VisitPart(digitalInputModeOption.DebounceTimeSelection);
            VisitPart(digitalInputModeOption.ReleaseTimeSelection);
            Leaving(digitalInputModeOption);
        }

        public virtual void Visit(AnalogOutputResetOption analogOutputResetOption)
        {
            Visiting(analogOutputResetOption);
            // Range comes before reset. The range selection is visited through the SelectionOption
            // overload, which reaches its selected range item.
            VisitPart(analogOutputResetOption.RangeSelection);
            VisitPart(analogOutputResetOption.ResetOption);
            Leaving(analogOutputResetOption);
        }

        /// <summary>
        /// The hooks are empty so that a subclass overrides only those it needs; each pair
        /// surrounds the children of its element.
        /// </summary>
        protected virtual void Visiting(Configuration configuration)
        {
        }

        protected virtual void Leaving(Configuration configuration)
        {
        }

        protected virtual void Visiting(FunctionalUnit functionalUnit)
        {
        }

        protected virtual void Leaving(FunctionalUnit functionalUnit)
        {
        }

        protected virtual void Visiting(Controller controller)
        {
        }

        protected virtual void Leaving(Controller controller)
        {
        }

        protected virtual void Visiting(Extension extension)
        {
        }

        protected virtual void Leaving(Extension extension)
        {
        }

        protected virtual void Visiting(Slot slot)
        {
        }

        protected virtual void Leaving(Slot slot)
        {
        }

        protected virtual void Visiting(OnboardSlot onboardSlot)
        {
        }

        protected virtual void Leaving(OnboardSlot onboardSlot)
        {
        }

        protected virtual void Visiting(Module module)
        {
        }

        protected virtual void Leaving(Module module)
        {
        }

        protected virtual void Visiting(Analog analog)
        {
        }

        protected virtual void Leaving(Analog analog)
        {
        }

        protected virtual void Visiting(Digital digital)
        {
        }

        protected virtual void Leaving(Digital digital)
        {
        }

        protected virtual void Visiting(SelectionOption selectionOption)
        {
        }

        protected virtual void Leaving(SelectionOption selectionOption)
        {
        }

        protected virtual void Visiting(ValueOption valueOption)
        {
        }

        protected virtual void Leaving(ValueOption valueOption)
        {
        }

        protected virtual void Visiting(SelectableItem selectableItem)
        {
        }

        protected virtual void Leaving(SelectableItem selectableItem)
        {
        }

        protected virtual void Visiting(RangeItem rangeItem)
        {
        }

        protected virtual void Leaving(RangeItem rangeItem)
        {
        }

        protected virtual void Visiting(ResetOption resetOption)
        {
        }

        protected virtual void Leaving(ResetOption resetOption)
        {
        }

        protected virtual void Visiting(WatchDogOption watchDogOption)
        {
        }

        protected virtual void Leaving(WatchDogOption watchDogOption)
        {
        }

        protected virtual void Visiting(ModifiableInterruptInputOption modifiableInterruptInputOption)
        {
        }

        protected virtual void Leaving(ModifiableInterruptInputOption modifiableInterruptInputOption)
        {
        }

        protected virtual void Visiting(InterruptOption interruptOption)
        {
        }

        protected virtual void Leaving(InterruptOption interruptOption)
        {
        }

        protected virtual void Visiting(ChannelOption channelOption)
        {
        }

        protected virtual void Leaving(ChannelOption channelOption)
        {
        }

        protected virtual void Visiting(DigitalInputModeOption digitalInputModeOption)
        {
        }

        protected virtual void Leaving(DigitalInputModeOption digitalInputModeOption)
        {
        }

        protected virtual void Visiting(AnalogOutputResetOption analogOutputResetOption)
        {
        }

        protected virtual void Leaving(AnalogOutputResetOption analogOutputResetOption)
        {
        }

        /// <summary>
        /// Collection hooks run before the first item and after the last, even when the collection
        /// is empty.
        /// </summary>
        protected virtual void Visiting(ICollection<Extension> extensions)
        {
        }

        protected virtual void Leaving(ICollection<Extension> extensions)
        {
        }

        protected virtual void Visiting(ICollection<OnboardSlot> onboardSlots)
        {
        }

        protected virtual void Leaving(ICollection<OnboardSlot> onboardSlots)
        {
        }

        protected virtual void Visiting(ICollection<Slot> slots)
        {
        }

        protected virtual void Leaving(ICollection<Slot> slots)
        {
        }

        protected virtual void Visiting(ICollection<InputOutput.InputOutput> ios)
        {
        }

        protected virtual void Leaving(ICollection<InputOutput.InputOutput> ios)
        {
        }

        protected virtual void Visiting(ICollection<IIoOption> ioOptions)
        {
        }

        protected virtual void Leaving(ICollection<IIoOption> ioOptions)
        {
        }

        /// <summary>
        /// Passing the method group Visiting or Leaving as an action on ICollection&lt;T&gt;
        /// selects the collection overload that matches T; for example, T = Slot selects
        /// Visiting(ICollection&lt;Slot&gt;).
        /// </summary>
        private void VisitCollection<T>(ICollection<T> collection, System.Action<ICollection<T>> visiting,
                                        System.Action<ICollection<T>> leaving)
        {
            visiting(collection);
            // Items go through VisitPart, so each one chooses its overload through its own Accept.
            foreach (var item in collection)
            {
                VisitPart(item);
            }

            leaving(collection);
        }

        private void VisitPart(object part)
        {
            // Double dispatch: Accept calls the Visit overload for the part's own type, while null
            // and non-visitable parts, such as a null selection, are skipped.
            var visitable = part as IVisitable;
            if (visitable != null)
            {
                visitable.Accept(this);
            }
        }
    }
}

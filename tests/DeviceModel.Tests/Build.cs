/*
 * Builds small device-model objects by hand for the tests. The helpers make containers with a slot
 * count, controllers with optional onboard slots, selection, value and range options, modules
 * filled with IOs, and IOs filled with options. Each helper returns its object fully populated, so
 * a test can attach it to a functional unit or to another option right away. Names turns an
 * enumeration of slots and containers into short labels, so a test can compare the order of a walk
 * as a plain string list.
 */
using System.Collections.Generic;
using System.Linq;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace DeviceModel.Tests
{
    /// <summary>Small model objects built by hand, as the template builder would make them.</summary>
    internal static class Build
    {
        public static T Container<T>(string name, int slotCount) where T : AbstractSlotContainer, new()
        {
            // DisplayName is set to the same text as Name, so a test may check either property.
            return new T { Name = name, DisplayName = name, SlotCount = slotCount };
        }

        public static Controller Controller(string name, int slotCount, int onboardCount = 0)
        {
            var controller = Container<Controller>(name, slotCount);
            // Onboard slots get indices 0 to onboardCount - 1 and a reference back to their
            // controller. With the default count of zero, the controller has no onboard slots.
            for (var i = 0; i < onboardCount; i++)
            {
                controller.OnboardSlots.Add(new OnboardSlot(i, controller));
            }

            return controller;
        }

        public static SelectionOption Selection(string name, string defaultItem, params string[] items)
        {
            var option = new SelectionOption(name) { Name = name, DefaultItem = defaultItem };
            foreach (var item in items)
            {
                option.SelectableItems.Add(new SelectableItem { Name = item, DisplayName = item });
            }

            // Select runs only after every item is added. The option tests expect a default that
            // is not among the items to leave the first item selected.
            option.Select(defaultItem);
            return option;
        }

        public static ValueOption Value(string name, int value, int min, int max)
        {
            return new ValueOption
                {
                    Name = name, Value = value, DefaultValue = value, MinMaxValidator = new MinMaxValidator { Min = min, Max = max }
                };
        }

        public static RangeSelectionOption Ranges(params RangeItem[] items)
        {
            // The option is always named "range0". The visitor log in VisitorTests expects that
            // name.
            var option = new RangeSelectionOption("Range") { Name = "range0" };
            foreach (var item in items)
            {
                option.SelectableItems.Add(item);
            }

            return option;
        }

        public static RangeItem Range(string name, int min, int max, int divisor, string unit)
        {
            // One validator instance guards both bounds, so MinValue and MaxValue are each checked
            // against the same [min, max] interval.
            var validator = new MinMaxValidator { Min = min, Max = max };
            return new RangeItem
                {
                    Name = name, MinName = "min0", MaxName = "max0", MinValue = min, MaxValue = max,
                    MinValidator = validator, MaxValidator = validator, Unit = unit,
                    Converter = new ZALRIVO.WiringCheck.DeviceModel.Converters.DecimalConverter(divisor)
                };
        }

        public static Module Module(string name, params InputOutput[] ios)
        {
            var module = new Module { Name = name, DisplayName = name };
            foreach (var io in ios)
            {
                module.Ios.Add(io);
            }

            return module;
        }

        public static T Io<T>(int index, bool isInput, params IIoOption[] options) where T : InputOutput, new()
        {
            var io = new T { Index = index, IsInput = isInput };
            foreach (var option in options)
            {
                io.IoOptions.Add(option);
            }

            return io;
        }

        /// <summary>
        /// A slot becomes "o" for onboard or "s" otherwise, followed by its absolute slot index; an
        /// onboard slot at index 0 gives "o0". Any other item is cast to AbstractSlotContainer and
        /// gives its Name, so an item that is neither a slot nor a container throws
        /// InvalidCastException.
        /// </summary>
        public static List<string> Names(IEnumerable<object> items)
        {
            return items.Select(item =>
                {
                    var slot = item as Slot;
                    return slot != null
                               ? (slot is OnboardSlot ? "o" : "s") + slot.GetAbsoluteSlotIdx()
                               : ((AbstractSlotContainer)item).Name;
                }).ToList();
        }
    }
}

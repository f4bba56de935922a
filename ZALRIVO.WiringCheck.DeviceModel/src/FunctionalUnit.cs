using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel
{
    /// <summary>
    ///     A controller and its chain of extensions. The slots of all of them are numbered through: each extension's
    ///     slot offset follows the last slot of the device before it.
    /// </summary>
    public class FunctionalUnit : IVisitable
    {
        private Controller controller;

        public FunctionalUnit()
        {
            Extensions = new ObservableCollection<Extension>();
        }

        public Controller Controller
        {
            get
            {
                return controller;
            }

            set
            {
                controller = value;
                UpdateSlotOffsets();
            }
        }

        public ObservableCollection<Extension> Extensions { get; private set; }

        public void AddExtension(Extension extension)
        {
            Extensions.Add(extension);
            UpdateSlotOffsets();
        }

        public void RemoveExtension(Extension extension)
        {
            if (extension == null)
            {
                return;
            }

            Extensions.Remove(extension);
            UpdateSlotOffsets();
        }

        public void ReplaceExtension(Extension oldExtension, Extension newExtension)
        {
            var index = Extensions.IndexOf(oldExtension);
            if (index < 0)
            {
                return;
            }

            Extensions[index] = newExtension;
            UpdateSlotOffsets();
        }

        public void ReplaceController(Controller newController)
        {
            Controller = newController;
        }

        /// <summary>
        ///     The device a further extension is added to: the last extension, else the controller.
        /// </summary>
        public AbstractSlotContainer LastContainer()
        {
            return (AbstractSlotContainer)Extensions.LastOrDefault() ?? Controller;
        }

        /// <summary>
        ///     The controller followed by the extensions in their order.
        /// </summary>
        public IEnumerable<AbstractSlotContainer> EnumerateSlotContainers()
        {
            if (Controller != null)
            {
                yield return Controller;
            }

            foreach (var extension in Extensions)
            {
                yield return extension;
            }
        }

        /// <summary>
        ///     The pluggable slots of all containers in order (not the onboard slots).
        /// </summary>
        /// <param name="includeReserved">Whether the hidden (reserved) slots are included.</param>
        public IEnumerable<Slot> EnumerateSlots(bool includeReserved)
        {
            return EnumerateSlotContainers().SelectMany(container => container.EnumerateSlots(includeReserved));
        }

        /// <summary>
        ///     Each container followed by its slots, the controller's onboard slots before its pluggable ones.
        /// </summary>
        /// <param name="includeReserved">Whether the hidden (reserved) slots are included.</param>
        public IEnumerable<IContainer> EnumerateAllElements(bool includeReserved)
        {
            foreach (var container in EnumerateSlotContainers())
            {
                yield return container;

                var asController = container as Controller;
                if (asController != null)
                {
                    foreach (var onboardSlot in asController.OnboardSlots)
                    {
                        yield return onboardSlot;
                    }
                }

                foreach (var slot in container.EnumerateSlots(includeReserved))
                {
                    yield return slot;
                }
            }
        }

        /// <summary>
        ///     Puts the module into the slot with the given absolute index.
        /// </summary>
        public void InsertModuleGlobally(Module module, int absoluteSlotIdx)
        {
            var container = EnumerateSlotContainers().FirstOrDefault(
                c => absoluteSlotIdx >= c.SlotOffset && absoluteSlotIdx < c.SlotOffset + c.SlotCount);
            if (container == null)
            {
                throw new ArgumentOutOfRangeException("absoluteSlotIdx", absoluteSlotIdx, "No slot with this index");
            }

            container.InsertModule(module, absoluteSlotIdx - container.SlotOffset);
        }

        /// <summary>
        ///     True while the controller's options and every I/O of every module (onboard ones included) are valid.
        /// </summary>
        public bool IsValid()
        {
            var slots = Controller == null
                            ? EnumerateSlots(true)
                            : Controller.OnboardSlots.Cast<Slot>().Concat(EnumerateSlots(true));
            return (Controller == null || Controller.IoOptions.All(option => option.IsValid))
                   && slots.Where(slot => slot.Module != null).SelectMany(slot => slot.Module.Ios).All(io => io.IsValid);
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }

        private void UpdateSlotOffsets()
        {
            var offset = 0;
            foreach (var container in EnumerateSlotContainers())
            {
                container.SlotOffset = offset;
                offset += container.SlotCount;
            }
        }
    }
}

/*
 * Declares one Visit overload for each device-model type, from Configuration and FunctionalUnit
 * through controllers, extensions, slots and modules down to analog and digital IOs and property
 * options. Which overload runs is chosen by the compile-time type of the argument passed.
 */
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace ZALRIVO.WiringCheck.DeviceModel.Visitors
{
    public interface IVisitor
    {
        void Visit(Configuration configuration);
        void Visit(FunctionalUnit functionalUnit);
        /// <summary>
        /// An implementing class has to provide all twenty overloads, including the ones it leaves
        /// empty.
        /// </summary>
        void Visit(Controller controller);
        void Visit(Extension extension);
        void Visit(Slot slot);
        void Visit(OnboardSlot onboardSlot);
        void Visit(Module module);
        void Visit(Analog analog);
        void Visit(Digital digital);
        void Visit(SelectionOption selectionOption);
        void Visit(ValueOption valueOption);
        void Visit(SelectableItem selectableItem);
        void Visit(RangeItem rangeItem);
        void Visit(ResetOption resetOption);
        void Visit(WatchDogOption watchDogOption);
        void Visit(ModifiableInterruptInputOption modifiableInterruptInputOption);
        void Visit(InterruptOption interruptOption);
        void Visit(ChannelOption channelOption);
        void Visit(DigitalInputModeOption digitalInputModeOption);
        void Visit(AnalogOutputResetOption analogOutputResetOption);
    }
}

namespace ZALRIVO.WiringCheck.DeviceModel.Visitors
{
    /// <summary>
    ///     Base of the visitors that walk a module and its I/Os. The traversal is the one of <see cref="EnterLeaveVisitor" />, so
    ///     writers and readers meet the options in the same order.
    /// </summary>
    public abstract class DefaultModuleVisitor : EnterLeaveVisitor
    {
    }
}

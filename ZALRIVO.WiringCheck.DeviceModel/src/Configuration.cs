using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel
{
    /// <summary>
    ///     A hardware configuration and the file it is kept in.
    /// </summary>
    public class Configuration : IVisitable
    {
        public FunctionalUnit FunctionalUnit { get; set; }

        public string FileName { get; set; }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

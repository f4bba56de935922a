using System.Collections.ObjectModel;
using ZALRIVO.WiringCheck.DeviceModel.Visitors;

namespace ZALRIVO.WiringCheck.DeviceModel.Element
{
    /// <summary>
    ///     An I/O module with its inputs and outputs.
    /// </summary>
    public class Module : ObjectInfo, IVisitable, IBuildable
    {
        private string fullModuleName;

        public Module()
        {
            Ios = new ObservableCollection<InputOutput.InputOutput>();
        }

        public ObservableCollection<InputOutput.InputOutput> Ios { get; private set; }

        /// <summary>
        ///     The object name the module was requested by (it chooses among the variants of one template).
        /// </summary>
        public string FullModuleName
        {
            get { return fullModuleName; }
            set { SetProperty(ref fullModuleName, value); }
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }

        public void Accept(IBuilder builder, string objectName)
        {
            FullModuleName = objectName;
            builder.Build(this);
        }
    }
}

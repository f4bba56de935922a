using Microsoft.Practices.Prism.Mvvm;

namespace ZALRIVO.WiringCheck.DeviceModel
{
    /// <summary>
    ///     The identity of a device object as the templates name it: full object name, display name, description.
    /// </summary>
    public class ObjectInfo : BindableBase, IObjectInfo
    {
        private string name;
        private string displayName;
        private string description;

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public string DisplayName
        {
            get { return displayName ?? string.Empty; }
            set { SetProperty(ref displayName, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        /// <summary>
        ///     The short lower-case type of the object (see <see cref="PcdName" />).
        /// </summary>
        public string Type
        {
            get { return Name == null ? null : new PcdName(Name).Type; }
        }

        public void ExtractFrom(ObjectInfo other)
        {
            Name = other.Name;
            DisplayName = other.DisplayName;
            Description = other.Description;
        }
    }
}

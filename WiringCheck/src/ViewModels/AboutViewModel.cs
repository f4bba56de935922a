/*
 * Supplies the name and version shown in the About box, both read from the running assembly.
 */
using System.IO;
using System.Reflection;
using Microsoft.Practices.Prism.Mvvm;

namespace WiringCheck.ViewModels
{
    public class AboutViewModel : BindableBase
    {
        public string Title
        {
            get
            {
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }


        public string Version
        {
            get
            {
                System.Version version = Assembly.GetExecutingAssembly().GetName().Version;
                // Falls back to "1.0" when the assembly name carries no version.
                return (version != null) ? version.ToString() : "1.0";
            }
        }

        public AboutViewModel()
        {
            
        }
    }
}

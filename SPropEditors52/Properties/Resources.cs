/*
 * The images of the assembly (Properties/Images/*.png, embedded; blank placeholders), in the form
 * the designer code reads them: SPropEditors52.Properties.Resources.<name>.
 */
using System.Drawing;

namespace SPropEditors52.Properties
{
    internal static class Resources
    {
        internal static Bitmap OpenFile
        {
            get { return Load("OpenFile"); }
        }

        internal static Bitmap Save
        {
            get { return Load("Save"); }
        }

        internal static Bitmap Check
        {
            get { return Load("Check"); }
        }

        private static Bitmap Load(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("SPropEditors52.Properties.Images." + name + ".png"))
            {
                return new Bitmap(stream);
            }
        }
    }
}

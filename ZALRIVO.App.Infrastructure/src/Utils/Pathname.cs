/*
 * Gives the application's data folders under the user's roaming application data. Every property
 * read calls Directory.CreateDirectory, so the returned folder exists.
 */
using System;
using System.IO;

namespace ZALRIVO.App.Infrastructure.Utils
{
    /// <summary>
    /// Folders of the application's data; each is created when asked for.
    /// </summary>
    public static class Pathname
    {
        public static string Appdata
        {
            get
            {
                return Create(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZALRIVO", "WiringCheck"));
            }
        }

        public static string TmpdataUp
        {
            get { return Create(Path.Combine(Appdata, "tmpdata", "up")); }
        }

        public static string TmpdataDn
        {
            get { return Create(Path.Combine(Appdata, "tmpdata", "dn")); }
        }

        private static string Create(string path)
        {
            // This does nothing when the folder already exists, and it creates any missing parent
            // folders too.
            Directory.CreateDirectory(path);
            return path;
        }
    }
}

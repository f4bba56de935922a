/*
 * Holds the application options as one lazily loaded instance. The first read of Instance
 * deserializes Options.xml from the application data folder, or builds defaults if the file is
 * absent. Save serializes that same instance back over the file.
 */
using System.IO;
using System.Xml.Serialization;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace ZALRIVO.App.Infrastructure.Utils
{
    /// <summary>
    /// Options of the application, read from Options.xml under Pathname.Appdata on first use and
    /// written back by Save.
    /// </summary>
    public class Options
    {
        private static Options instance;

        public Options()
        {
            PdfOptions = new PdfOptions();
            // These start as empty strings rather than null. When Options.xml lacks these
            // elements, deserialization keeps these values, because XmlSerializer creates the
            // object through this constructor.
            ExtraUpldSw = string.Empty;
            ExtraDnldAllSw = string.Empty;
        }

        public static Options Instance
        {
            // Once set, the cached instance is returned, so edits to it stay in memory until Save
            // writes them.
            get { return instance ?? (instance = Load()); }
        }

        public PdfOptions PdfOptions { get; set; }

        /// <summary>Extra command-line switches for the loader's upload.</summary>
        public string ExtraUpldSw { get; set; }

        /// <summary>Extra command-line switches for the loader's download.</summary>
        public string ExtraDnldAllSw { get; set; }

        public bool SkipIdCheckOnDownload { get; set; }

        private static string FileName
        {
            get { return Path.Combine(Pathname.Appdata, "Options.xml"); }
        }

        private static Options Load()
        {
            if (File.Exists(FileName))
            {
                using (var stream = File.OpenRead(FileName))
                {
                    return (Options)new XmlSerializer(typeof(Options)).Deserialize(stream);
                }
            }

            return new Options();
        }

        public static void Save()
        {
            // File.Create truncates any existing file. Save goes through Instance, so calling it
            // before any read loads the file first and then writes it back.
            using (var stream = File.Create(FileName))
            {
                new XmlSerializer(typeof(Options)).Serialize(stream, Instance);
            }
        }
    }

    public class PdfOptions
    {
        public PdfOptions()
        {
            DistributorName = string.Empty;
            Author = string.Empty;
        }

        public Orientations Orientation { get; set; }

        public string DistributorName { get; set; }

        public string Author { get; set; }
    }
}

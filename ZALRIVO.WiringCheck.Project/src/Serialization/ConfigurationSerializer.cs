/*
 * Loads and saves configurations. Save runs `ConfigurationXmlWriteVisitor` into memory and stores
 * the result as the single entry config.xml in a zip archive at the configuration's `FileName`.
 * Load treats a case-insensitive ".xml" extension as plain XML and any other extension, including
 * none, as such a zip. Both load paths hand the XML to `ConfigurationFromXmlExtractor`. Any
 * exception during loading is logged and turns into a null result.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;

using Ionic.Zip;
using System.Xml.Linq;

using log4net;
using ZALRIVO.App.Infrastructure.Services;

namespace ZALRIVO.WiringCheck.Project.Serialization
{
    public class ConfigurationSerializer : IConfigurationSerializer
    {
        /// <summary>
        /// The logger is named after the Configuration type rather than this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceModel.Configuration));

        private const string CONFIG_ENTRY_NAME = "config.xml";


        /// <summary>
        /// Returns null instead of throwing when loading fails, so callers must check for null.
        /// </summary>
        public DeviceModel.Configuration Load(string fileName)
        {
            var configuration = new DeviceModel.Configuration { FileName = fileName };

            try
            {
                if (string.Equals(Path.GetExtension(fileName), ".xml", StringComparison.OrdinalIgnoreCase))
                {
                    ReadXml(configuration);
                    // Clearing `FileName` marks a configuration loaded from plain XML as having no
                    // save target. `CanExit` then treats it as unsaved.
                    configuration.FileName = null;
                }
                else
                {
                    ReadZip(configuration);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Open failed, {0} ({1})", ex.Message, fileName);
                DataLogger.GetInstance().AddFormat("Open failed ({0})", fileName);
                return null;
            }

            return configuration;
        }

        private static void ReadXml(DeviceModel.Configuration configuration)
        {
            var extractor = new ConfigurationFromXmlExtractor();

            var configXml = XDocument.Load(configuration.FileName);

            extractor.Extract(configXml, configuration);
        }


        private static void ReadZip(DeviceModel.Configuration configuration)
        {
            using (var memoryConfigStream = new MemoryStream())
            {
                using (var zip = ZipFile.Read(configuration.FileName))
                {
                    // If the archive lacks a config.xml entry or cannot be read, the exception is
                    // caught in `Load`.
                    zip[CONFIG_ENTRY_NAME].Extract(memoryConfigStream);
                }

                // Extraction leaves the stream positioned at its end. Rewinding lets the XML
                // reader start from byte 0.
                memoryConfigStream.Position = 0;

                var extractor = new ConfigurationFromXmlExtractor();
                // With `XmlResolver` set to null, the reader resolves no external entities or DTD
                // references in the archived XML.
                using (var configXmlReader = new XmlTextReader(memoryConfigStream) { XmlResolver = null })
                {
                    var configXml = XDocument.Load(configXmlReader);

                    extractor.Extract(configXml, configuration);
                }
            }
        }

        /// <summary>
        /// There is no try/catch here, so write and zip failures reach the caller. The whole XML
        /// document is built in memory before the archive is written to `FileName`.
        /// </summary>
        public void Save(DeviceModel.Configuration configuration)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var configXmlWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    var visitor = new ConfigurationXmlWriteVisitor(configXmlWriter);
                    configuration.Accept(visitor);

                    // Flushing pushes the writer's buffered output into `memoryStream`. Without
                    // it, the rewound stream could be missing the end of the document.
                    configXmlWriter.Flush();

                    memoryStream.Position = 0;
                    using (var zip = new ZipFile())
                    {
                        // The zip is saved inside both using blocks, while `memoryStream` is still
                        // open, so the entry is read from a live stream.
                        zip.AddEntry(CONFIG_ENTRY_NAME, memoryStream);
                        zip.Save(configuration.FileName);
                    }
                }
            }

            log.InfoFormat("Saved {0}", configuration.FileName);
        }

    }
}

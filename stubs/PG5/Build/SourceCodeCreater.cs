/*
 * Stand-in for the maker's library ElveRo.PG5.SourceCodeCreater (not to be had): generators of the
 * controller program sources and configuration files from a device file (.saiadev).
 */
using System;
using System.Xml;
using ElveRo.PG5.XmlTemplateManager;

namespace ElveRo.PG5.SourceCodeCreater
{
    /// <summary>Builds the I/O handling source: symbol declarations and the DBX 13 I/O description.</summary>
    public class IOHandlingDBxBuilder
    {
        public string DBxString { get; private set; }

        public void GeneratesData(XmlElement device, LanverexObjectManager objectManager, ClassicCpuFilesGenerator generator)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>Generator for classic controllers (passed to the DBX builder).</summary>
    public class ClassicCpuFilesGenerator
    {
    }

    /// <summary>Writes PCD.SCFG and the .5hw hardware file beside the device file.</summary>
    public class INIFilesGenerator
    {
        public void GenerateFiles(string devConfigPath, XmlElement device, LanverexObjectManager objectManager)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>Writes __name.src and __name.inc for an E-Line controller beside the device file.</summary>
    public class ElineCpuFilesGenerator
    {
        public void GenerateFiles(string devConfigPath, XmlElement device, LanverexObjectManager objectManager)
        {
            throw new NotImplementedException();
        }
    }
}

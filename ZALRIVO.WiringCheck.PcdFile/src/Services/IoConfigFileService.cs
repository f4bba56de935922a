using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.PcdFile.BlockFiles;
using ElveRo.PG5.SourceCodeCreater;
using ElveRo.PG5.XmlTemplateManager;
using log4net;

namespace ZALRIVO.WiringCheck.PcdFile.Services
{
    public class IoConfigFileService : IIoConfigFileService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(IoConfigFileService));
        private static SingletonTemplateMgr TemplateMgr { get { return SingletonTemplateMgr.Instance; } }

        /// <summary>
        /// Create the dbxsrc file, which will later be compiled to dbx and downloaded on the controller.
        /// </summary>
        /// <param name="srcFilePath"></param> 
        /// <param name="devConfigPath"></param>
        public void CreateSrcFile(string srcFilePath, string devConfigPath)
        {
            var builder = new IOHandlingDBxBuilder();
            var generator = new ClassicCpuFilesGenerator();

            XmlElement objElement = GetObjElementFromLanverexDev(devConfigPath);
            builder.GeneratesData(objElement, TemplateMgr, generator);

            using (var writer = new StreamWriter(srcFilePath))
            {
                writer.Write(builder.DBxString);
            }
        }

        /// <summary>
        /// Create config file such as SIOMDLx.Py or SETMODEL.ini.
        /// </summary>
        /// <param name="pcdConfigFilePath"></param>
        /// <param name="devConfigPath"></param>
        public void CreatePcdConfigFile(string pcdConfigFilePath, string devConfigPath)
        {
            var generator = new INIFilesGenerator();
            XmlElement objElement = GetObjElementFromLanverexDev(devConfigPath);
            generator.GenerateFiles(devConfigPath, objElement, TemplateMgr);
        }

        /// <summary>
        /// Create the siocfg file, which will later be download and used by the simulator.
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="siocfgFile"></param>
        public void CreateSiocfgFile(string srcFilePath, string siocfgFile)
        {
            //Parse the CFG DBX and create an SIO-CFG structure.
            List<VarSizeBlock> blocks;
            using (var sr = new StreamReader(File.OpenRead(srcFilePath), Encoding.ASCII))
            {
                ParseDbx.Parse(sr, out blocks);
            }

            var blocklist = new BlockList();
            blocklist.AddRange(blocks.Cast<BlockFile>());

            var container = new ContainerBlock(0, blocklist);

            using (var binaryWriter = new BinaryWriter(File.Create(siocfgFile)))
            {
                container.Write(binaryWriter);
            }
        }

        public void CreateELineFiles(string srcFilePath, string devConfigPath, string iniFile)
        {
            var generator = new ElineCpuFilesGenerator();
            XmlElement objElement = GetObjElementFromLanverexDev(devConfigPath);
            generator.GenerateFiles(devConfigPath, objElement, TemplateMgr);
        }

        private static XmlElement GetObjElementFromLanverexDev(string devConfigPath)
        {
            var doc = new XmlDocument();
            doc.Load(devConfigPath);
            return doc.SelectSingleNode("/LanverexObjectData/Object") as XmlElement;
        }
    }
}

/*
 * Converts between the in-memory Configuration and a Lanverex Dev XML file, and builds a
 * Configuration by uploading from a controller. Save walks the configuration with a write visitor
 * and saves the document that owns the visitor's controller node. Load parses the file with
 * LanverexDevExtractor into a fresh Configuration. Upload fetches the device into a DevDocument,
 * saves it as a Lanverex Dev file and reloads it through Load. For non E-Line devices it then
 * fills IO addresses from dbx media mappings using LanverexMediaExtractor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.PcdFile.LanverexDev;
using ElveRo.PG5.ConfigurationConversion;
using ElveRo.PG5.DeviceConfigurator;
using ElveRo.PG5.UpDownloadManagement;
using ElveRo.PG5.SymbolDefinitionBuilder;
using log4net;

namespace ZALRIVO.WiringCheck.PcdFile.Services
{
    class DeviceConfigurationFileService : IDeviceConfigurationService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceConfigurationFileService));

        public void Save(Configuration configuration, string lanverexDevPath)
        {
            var lanverexDevVisitor = new LanverexDevWriteVisitor();
            configuration.Accept(lanverexDevVisitor);
            // The visitor builds its XML inside a single document. Saving the controller node's
            // owner writes that whole tree.
            XmlDocument xmlDoc = lanverexDevVisitor.ControllerNode.OwnerDocument;
            xmlDoc.Save(lanverexDevPath);
        }

        public Configuration Load(string lanverexDevPath)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(lanverexDevPath);

            var configuration = new Configuration();
            var extractor = new LanverexDevExtractor();
            // XmlDocument.Load throws on a missing or malformed file, and nothing here catches it,
            // so the exception reaches the caller.
            extractor.Extract(xmlDoc, configuration);

            return configuration;
        }

        public Configuration Upload(ConfigFileParameters param)
        {
            var uploader = new UpDownloadManager();
            var lanverexObjectManager = SingletonTemplateMgr.Instance;

            DevDocument devDoc;
            // devDoc is read only after the status check below has passed.
            int uploadStatus = uploader.UploadDeviceSettingsAndIOHandlingDBx_ex(lanverexObjectManager, null, out devDoc,
                param.HwFile, param.Dbx13File, param.CfgFile, param.OnbrdFile);

            //-9 means no expansion modules

            if (uploadStatus != 0 && uploadStatus != -9)
            {
                // Any status other than 0 or -9 ends the upload with null.
                log.Error("Falied to upload from PCD");
                return null;
            }

            // The device category string chooses the branch: E-Line devices are only saved and
            // reloaded, while the others may also get IO addresses from the dbx.
            if (devDoc.DeviceCategory != @"controllereline")
            {
                List<MediaMappingFromDbx> mappings = null;
                // With status -9 the dbx is not read and mappings stays null, so the reloaded
                // configuration keeps the addresses parsed from the Lanverex Dev file.
                if (uploadStatus != -9)
                {
                    var conversion = new DBxReader();
                    IEnumerable<ModuleConfiguration> configs = conversion.OpenAndRead(param.Dbx13File, param.HwFile);
                    mappings = ProcessMadiaMappingFromDbx(configs);
                }

                // Saving and then calling Load turns the DevDocument into a Configuration through
                // the same parser used for file imports. A failed save falls through to return
                // null.
                DevDocument.SaveResult result = devDoc.SaveAs(true, param.LanverexDev, true);
                if (result != DevDocument.SaveResult.SUCCESS)
                {
                    log.Error("Cannot save saiadev file");
                }
                else
                {
                    Configuration configuration = Load(param.LanverexDev); // get device from generated xml file (lanverexDev)
                    if (configuration != null)
                    {
                        if (mappings != null)
                        {
                            var extractor = new LanverexMediaExtractor();
                            extractor.Extract(mappings, configuration);
                        }
                        return configuration;
                    }
                }
            }
            else
            {
                DevDocument.SaveResult result = devDoc.SaveAs(true, param.LanverexDev, true);
                if (result == DevDocument.SaveResult.SUCCESS)
                {
                    return Load(param.LanverexDev);
                }
                log.Error("Cannot save saiadev file");
            }

            return null;
        }

        /// <summary>
        /// Flattens each module's transfer lists into one entry per IO. Index counts separately for
        /// inputs and outputs within a module: a module with two inputs and three outputs yields IN
        /// 0,1 and OUT 0,1,2. LanverexMediaExtractor matches this numbering against io.Index and
        /// io.IsInput.
        /// </summary>
        private static List<MediaMappingFromDbx> ProcessMadiaMappingFromDbx(IEnumerable<ModuleConfiguration> configs)
        {
            var ret = new List<MediaMappingFromDbx>(); 
            foreach (ModuleConfiguration config in configs)
            {
                if (config.inputTransferDefinitionList != null && config.inputTransferDefinitionList.Count > 0)
                {
                    int index = 0;
                    foreach (InputTransferDefinition definition in config.inputTransferDefinitionList)
                    {
                        // The slot number comes from the module's first slot configuration entry,
                        // so ioSlotConfiguration must hold at least one entry whenever a transfer
                        // list is non-empty.
                        var mapping = new MediaMappingFromDbx
                        {
                            SlotNbr = config.ioSlotConfiguration[0].usGlobalSlotNumber, 
                            IsInput = true, 
                            Type = definition.DestinationMediaType, 
                            Address = definition.iDestinationMediaAddress, 
                            ModuleName = config.sModuleIndentifier, 
                            Index = index++,
                            SlotType = config.slotType
                        };
                        ret.Add(mapping);
                    }
                }
                if (config.outputTransferDefinitionList != null && config.outputTransferDefinitionList.Count > 0)
                {
                    int index = 0;
                    foreach (OutputTransferDefinition definition in config.outputTransferDefinitionList)
                    {
                        var mapping = new MediaMappingFromDbx
                        {
                            SlotNbr = config.ioSlotConfiguration[0].usGlobalSlotNumber, 
                            IsInput = false, 
                            Type = definition.SourceMediaType, 
                            Address = definition.iSourceMediaAddress, 
                            ModuleName = config.sModuleIndentifier, 
                            Index = index++,
                            SlotType = config.slotType
                        };
                        ret.Add(mapping);
                    }
                }
            }
            return ret;
        }
    }

    // Contains all required fields for a given input/output
    internal class MediaMappingFromDbx
    {
        /// <summary>
        /// LanverexMediaExtractor compares this with slot.GetAbsoluteSlotIdx(): it subtracts one
        /// for onboard slots and uses the value as is for expansion slots.
        /// </summary>
        public int SlotNbr;
        /// <summary>
        /// Position of the IO within its module's input or output list, counting from 0.
        /// </summary>
        public int Index;
        public bool IsInput;
        public SymbolType Type;
        /// <summary>
        /// Media address from the dbx definition. It is copied to the IO's Address when exactly one
        /// mapping matches.
        /// </summary>
        public uint Address;
        public string ModuleName;
        public SlotTypes SlotType;

        /// <summary>
        /// Written to the debug log for each mapping before extraction.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} type={1} slot={2} index={3} {4} {5} {6}", 
                ModuleName, SlotType, SlotNbr, Index, Address, Type, IsInput ? "IN" : "OUT");
        }
    }
}

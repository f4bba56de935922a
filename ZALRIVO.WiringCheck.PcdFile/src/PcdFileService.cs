/*
 * Drives download file generation for a device configuration and loads configurations back from a
 * Lanverex Dev file or from the controller. Each step logs, reports a progress message when
 * Progress is set, and hands the work to one of three file services created in the constructor.
 * CreateFilesForDownload writes the Lanverex Dev file first, because the later steps take that
 * path as input. It then takes either the E-Line branch or the classic branch. UpdateIoAddress
 * reruns the whole build and then copies addresses from the built program's symbol table onto the
 * configuration's IOs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.PcdFile.Services;
using log4net;

namespace ZALRIVO.WiringCheck.PcdFile
{
    /// <summary>
    /// Exported with the shared creation policy, so importers from one container get the same
    /// instance and with it the same Progress and ProgramFileService state.
    /// </summary>
    [Export(typeof(IPcdFileService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PcdFileService : IPcdFileService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PcdFileService));

        /// <summary>
        /// The three services are created in the constructor rather than imported, and live as long
        /// as this instance.
        /// </summary>
        private readonly IIoConfigFileService cfgFileService;
        private readonly IProgramFileService programFileService;
        private readonly IDeviceConfigurationService lanverexDevService;

        /// <summary>
        /// Fetches the logger singleton on each access; it is used here to show load failures to
        /// the user.
        /// </summary>
        public IDataLogger UserLogger { get { return DataLogger.GetInstance(); } }

        [ImportingConstructor]
        public PcdFileService()
        {
            lanverexDevService = new DeviceConfigurationFileService();
            cfgFileService = new IoConfigFileService();
            programFileService = new ProgramFileService();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="parameters"></param>
        public void CreateFilesForDownload(Configuration configuration, PcdFilesParameters parameters)
        {
            // Must run first: every later step reads parameters.LanverexDevPath.
            CreateLanverexDeviceConfiguration(configuration, parameters.LanverexDevPath);
            // E-Line controllers get their own file set and program build. The return keeps the
            // classic dbx, config file and program steps from also running.
            if (configuration.FunctionalUnit.Controller is ControllerELine)
            {
                CreateELine(parameters.DbxSrcFilePath, parameters.LanverexDevPath, parameters.ProjectFile);
                CreatePcdFileForEline(parameters);
                return;
            }
            // Classic controllers run three steps in order: the dbx source, then the controller
            // config file, then the program build, whose make file is given DbxSrcFilePath.
            CreateDbx(parameters.DbxSrcFilePath, parameters.LanverexDevPath);
            CreateSpcdFile(parameters.ScfgFilePath, parameters.LanverexDevPath);
            CreatePcdFile(parameters);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="lanverexDevPath"></param>
        public void CreateLanverexDeviceConfiguration(Configuration configuration, string lanverexDevPath)
        {
            log.InfoFormat("CreateLanverexDeviceConfiguration: Configuration=\"{0}\" file=\"{1}\"", configuration.FileName, lanverexDevPath);
            ReportProgress(string.Format("Generate {0}", lanverexDevPath));

            lanverexDevService.Save(configuration, lanverexDevPath);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dbxSrcFilePath"></param>
        /// <param name="lanverexDevPath"></param>
        public void CreateDbx(string dbxSrcFilePath, string lanverexDevPath)
        {
            log.InfoFormat("CreateDbx: file=\"{0}\"", dbxSrcFilePath);
            ReportProgress(string.Format("Generate {0}", dbxSrcFilePath));
            cfgFileService.CreateSrcFile(dbxSrcFilePath, lanverexDevPath);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="scfgFilePath"></param>
        /// <param name="lanverexDevPath"></param>
        public void CreateSpcdFile(string scfgFilePath, string lanverexDevPath)
        {
            log.InfoFormat("CreateSpcdFile: file=\"{0}\"", scfgFilePath);
            ReportProgress(string.Format("Generate {0}", scfgFilePath));
            cfgFileService.CreatePcdConfigFile(scfgFilePath, lanverexDevPath);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parameters"></param>
        public void CreatePcdFile(PcdFilesParameters parameters)
        {
            log.InfoFormat("CreatePcdfile: file=\"{0}\"", parameters.PcdFilePath);
            ReportProgress(string.Format("Generate {0}", parameters.PcdFilePath));
            programFileService.CreatePcdFile(parameters);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parameters"></param>
        public void CreatePcdFileForEline(PcdFilesParameters parameters)
        {
            log.InfoFormat("CreatePcdFileForEline: file=\"{0}\"", parameters.PcdFilePath);
            ReportProgress(string.Format("Generate {0}", parameters.PcdFilePath));
            programFileService.CreatePcdFileForEline(parameters);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="lanverexDevPath"></param>
        /// <param name="iniFile"></param>
        public void CreateELine(string srcFilePath, string lanverexDevPath, string iniFile)
        {
            log.InfoFormat("CreateELine: file=\"{0}\"", srcFilePath);
            ReportProgress(string.Format("Generate {0}", srcFilePath));
            cfgFileService.CreateELineFiles(srcFilePath, lanverexDevPath, iniFile);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="parameters"></param>
        public void UpdateIoAddress(Configuration configuration, PcdFilesParameters parameters)
        {
            // Rebuilds everything first, so the symbol table read next from the program file
            // matches the current configuration. A BuildException from the build leaves every
            // address untouched.
            CreateFilesForDownload(configuration, parameters);
            // The map is keyed by symbol name, and Item2 is the address written to the IO. The
            // service returns an empty map when the program file is missing, and then no address
            // changes.
            Dictionary<string, Tuple<string, uint>> symbols = programFileService.GetFlagsAndRegisterSymbols();

            // Update Modules IOs
            foreach (Slot slot in configuration.FunctionalUnit.EnumerateSlots(false).Where(s => s.Module != null))
            {
                // IOs whose SymbolName has no entry keep their current Address. Example: if the
                // map holds only "X" with address 40, only the IO named X is set to 40.
                foreach (InputOutput io in slot.Module.Ios.Where(inputOutput => symbols.ContainsKey(inputOutput.SymbolName)))
                {
                    io.Address = symbols[io.SymbolName].Item2;
                }
            }
            // Update Onboard slots
            foreach (OnboardSlot onboardSlot in configuration.FunctionalUnit.Controller.OnboardSlots.Where(s => s.Module != null))
            {
                // Onboard slots are not part of EnumerateSlots, so they come from the controller
                // and get the same lookup.
                foreach (InputOutput io in onboardSlot.Module.Ios.Where(inputOutput => symbols.ContainsKey(inputOutput.SymbolName)))
                {
                    io.Address = symbols[io.SymbolName].Item2;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public Configuration LoadFromLanverexDev(string filePath)
        {
            try
            {
                // Any load or parse exception is logged for developers and for the user, and null
                // is returned instead, so callers must check for null.
                return lanverexDevService.Load(filePath);
            }
            catch (Exception e)
            {
                log.ErrorFormat("LoadFromLanverexDev {0} failed: {1}", filePath, e.Message);
                UserLogger.AddFormat("failed to import {0}", filePath);
            }
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public Configuration LoadFromConfig(ConfigFileParameters param)
        {
            try
            {
                // Unlike LoadFromLanverexDev, this method rethrows after logging. The service can
                // also return null without throwing when the upload or the save fails.
                return lanverexDevService.Upload(param);
            }
            catch (Exception e)
            {
                log.ErrorFormat("LoadFromConfig {0} failed: {1}", param.CfgFile, e.Message);
                UserLogger.AddFormat("failed to load {0}", param.CfgFile);
                throw;
            }
        }

        // Progress reported

        public IProgress<string> Progress { get; set; }

        private void ReportProgress(string progressMessage)
        {
            // Progress is optional: with none set, the message is dropped and generation carries
            // on.
            if (Progress != null) Progress.Report(progressMessage);
        }
    }
}

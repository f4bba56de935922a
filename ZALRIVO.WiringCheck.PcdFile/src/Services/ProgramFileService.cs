/*
 * Builds the controller program file by generating a main source file and a make file next to the
 * Lanverex Dev file and running make, then reads symbols back from the built program file. Both
 * build methods store their parameters in fileparam. The symbol and filename getters read
 * PcdFilePath from fileparam, so a build method must run first on the same instance. Build
 * failures are logged and raised as a BuildException with no message.
 */
using System.Collections.Generic;
using System.IO;
using log4net;
using ZALRIVO.WiringCheck.PcdFile.PcdBuild;

namespace ZALRIVO.WiringCheck.PcdFile.Services
{
    public class ProgramFileService : IProgramFileService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProgramFileService));
        /// <summary>
        /// Set by the most recent build call and read by every getter; it stays null until a build
        /// method runs.
        /// </summary>
        private PcdFilesParameters fileparam;

        public static ILog Log { get { return log; } }


        /// <summary>
        /// Generates the main source file and the make file, then builds the program file with make.
        /// </summary>
        /// <param name="parameters"></param>
        public void CreatePcdFile(PcdFilesParameters parameters)
        {
            fileparam = parameters;
            // The Lanverex Dev file is only checked for existence here; its directory and name
            // decide where the generated files are placed.
            if (!File.Exists(parameters.LanverexDevPath))
            {
                log.ErrorFormat("File {0} not found, cannot proceed", parameters.LanverexDevPath);
                throw new BuildException();
            }

            // For LanverexDevPath proj/Plant.dev: baseName is proj/Plant, makFile is
            // proj/Plant.mak, the main source is proj/Plant_.src and the scfg file is
            // proj/PCD.SCFG.
            string localProjectDir = Path.GetDirectoryName(parameters.LanverexDevPath);
            string baseName = Path.Combine(localProjectDir, Path.GetFileNameWithoutExtension(parameters.LanverexDevPath));
            string makFile = Path.ChangeExtension(baseName, ".mak");
            string mainSrcFileName = Path.ChangeExtension(baseName + "_", ".src");
            string scfgFile = Path.Combine(localProjectDir, "PCD.SCFG");

            ProgGen.GenerateMainFile(mainSrcFileName, scfgFile, parameters.PcdId);
            ProgGen.GenerateMakeFile(makFile, parameters.PcdFilePath, parameters.DbxSrcFilePath, mainSrcFileName, parameters.ProjectFile);

            // Any non-zero make result counts as failure. The result code goes only to the log,
            // and the exception carries no detail.
            int result = BuildHelper.Make(makFile);
            if (result != 0)
            {
                log.ErrorFormat("Program generation failed, error = {0}", result);
                throw new BuildException();
            }
        }

        /// <summary>
        /// Generates the main file and the make file for an E-Line controller, then builds the program file with make.
        /// </summary>
        /// <param name="parameters"></param>
        public void CreatePcdFileForEline(PcdFilesParameters parameters)
        {
            fileparam = parameters;
            if (!File.Exists(parameters.LanverexDevPath))
            {
                log.ErrorFormat("File {0} not found, cannot proceed", parameters.LanverexDevPath);
                throw new BuildException();
            }

            string baseName = Path.Combine(Path.GetDirectoryName(parameters.LanverexDevPath),
                Path.GetFileNameWithoutExtension(parameters.LanverexDevPath));
            string makFile = Path.ChangeExtension(baseName, ".mak");

            // The E-Line build gives both generators the base name without an extension and uses
            // neither an scfg file nor the dbx source.
            ProgGen.GenerateMainFileForEline(baseName, parameters.PcdId);
            ProgGen.GenerateMakeFileForEline(makFile, parameters.PcdFilePath, baseName, parameters.ProjectFile);

            int result = BuildHelper.Make(makFile);
            if (result != 0)
            {
                log.ErrorFormat("Program generation failed, error = {0}", result);
                throw new BuildException();
            }
        }

        /// <summary>
        /// Load all symbols from map file generated with make
        /// </summary>
        /// <returns>List of symbols</returns>
        public List<Symbol> GetAllSybols()
        {
            // A missing program file yields an empty list rather than an exception, so callers see
            // no symbols instead of an error.
            if (!File.Exists(fileparam.PcdFilePath))
            {
                log.ErrorFormat("Pcd File {0} not found, cannot proceed", fileparam.PcdFilePath);
                return new List<Symbol>();
            }

            return Symbols.GetSymbols(fileparam.PcdFilePath);
        }

        /// <summary>
        /// Load all flags and register symbols from map file generated with make
        /// </summary>
        /// <returns>Tuple of Name and Address</returns>
        public Dictionary<string, System.Tuple<string, uint>> GetFlagsAndRegisterSymbols()
        {
            // An empty dictionary here makes UpdateIoAddress leave every IO address as it was.
            if (!File.Exists(fileparam.PcdFilePath))
            {
                log.ErrorFormat("Pcd File {0} not found, cannot proceed", fileparam.PcdFilePath);
                return new Dictionary<string, System.Tuple<string, uint>>();
            }

            return Symbols.GetAllFlagsAndRegisters(fileparam.PcdFilePath);
        }

        /// <summary>
        /// Path from the most recent build call.
        /// </summary>
        public string GetPcdFilename()
        {
            return fileparam.PcdFilePath;
        }
    }
}

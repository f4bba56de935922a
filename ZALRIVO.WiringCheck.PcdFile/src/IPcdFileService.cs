/*
 * Public contract for building download and device files from a device Configuration and file
 * paths, and for reading a Configuration back from a device file or from config parameters.
 */
using System;
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.WiringCheck.DeviceModel;

namespace ZALRIVO.WiringCheck.PcdFile
{
    public interface IPcdFileService
    {
        /// <summary>
        /// Settable sink for text progress messages; being an IProgress, any reports it receives
        /// arrive as strings.
        /// </summary>
        IProgress<string> Progress { get; set; }

        void CreateFilesForDownload(
          ZALRIVO.WiringCheck.DeviceModel.Configuration configuration,
          PcdFilesParameters parameters);

        void CreateLanverexDeviceConfiguration(Configuration configuration, string lanverexDevPath);

        void CreateDbx(string dbxSrcFilePath, string lanverexDevPath);

        void CreateSpcdFile(string scfgFilePath, string lanverexDevPath);

        void CreatePcdFile(PcdFilesParameters parameters);

        void CreatePcdFileForEline(PcdFilesParameters parameters);

        void CreateELine(string srcFilePath, string lanverexDevPath, string iniFile);

        void UpdateIoAddress(Configuration configuration, PcdFilesParameters parameters);

        /// <summary>
        /// Reads from a file path, whereas LoadFromConfig builds from ConfigFileParameters.
        /// </summary>
        Configuration LoadFromLanverexDev(string filePath);

        Configuration LoadFromConfig(ConfigFileParameters param);
    }
}

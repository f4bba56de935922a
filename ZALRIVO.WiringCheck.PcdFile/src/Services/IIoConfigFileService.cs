/*
 * Creates source, PCD config, siocfg and ELine files from given paths; the ELine variant also
 * takes an ini path.
 */
namespace ZALRIVO.WiringCheck.PcdFile.Services
{
    internal interface IIoConfigFileService
    {
        void CreateSrcFile(string srcFilePath, string devConfigPath);

        void CreatePcdConfigFile(string pcdConfigFilePath, string devConfigPath);

        void CreateSiocfgFile(string srcFilePath, string siocfgFile);

        void CreateELineFiles(string srcFilePath, string devConfigPath, string iniFile);
    }
}

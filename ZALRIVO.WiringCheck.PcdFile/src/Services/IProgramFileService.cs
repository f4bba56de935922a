/*
 * Builds PCD program files and exposes symbols, both as a full Symbol list and as a string-keyed
 * map of string-uint pairs.
 */
using ZALRIVO.WiringCheck.PcdFile.PcdBuild;
using System.Collections.Generic;

namespace ZALRIVO.WiringCheck.PcdFile.Services
{
    internal interface IProgramFileService
    {
        void CreatePcdFile(PcdFilesParameters parameters);

        void CreatePcdFileForEline(PcdFilesParameters parameters);

        List<Symbol> GetAllSybols();

        Dictionary<string, System.Tuple<string, uint>> GetFlagsAndRegisterSymbols();
    }
}

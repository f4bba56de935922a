/*
 * Plain holder for the file paths, PcdId and project file that each generation step reads.
 */
namespace ZALRIVO.WiringCheck.PcdFile
{
    public class PcdFilesParameters
    {
        public string LanverexDevPath { get; set; }
        public string DbxSrcFilePath { get; set; }
        public string ScfgFilePath { get; set; }
        public string PcdFilePath { get; set; }
        public ulong PcdId { get; set; }
        public string ProjectFile { get; set; }
    }
}

using System.Runtime.InteropServices;
using ZALRIVO.WiringCheck.PcdFile.Services;

namespace ZALRIVO.WiringCheck.PcdFile.PcdBuild
{
    public class BuildHelper
    {
        const uint SASMFLG_ALWAYSCLOSE = 0x0004; // If no global window created by this call, close output window after 10 sec. (always!)
        const uint SASMFLG_MAKEALL = 0x0020; // Force full recompilation/rebuild - needed for onboard changed symbol exchange
        const uint SASMFLG_NOUSERCHECK = 0x8000; // No user check before sending - useful if wiring check supplies its own dialog

        [DllImport("Sasm52.dll", CharSet = CharSet.Ansi)]
        static extern int PcdMake(
              string makeFileName,
              uint flags,
              ref uint errors,
              ref uint warnings
              );


        public static int Make(string makeFile)
        {
            uint err = 0, warn = 0;

            ProgramFileService.Log.Info("PcdMake " + makeFile);

            return PcdMake(makeFile, SASMFLG_MAKEALL | SASMFLG_ALWAYSCLOSE | SASMFLG_NOUSERCHECK, ref err, ref warn);
        }

    }
}

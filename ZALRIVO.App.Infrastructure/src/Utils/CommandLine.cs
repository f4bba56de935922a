using System.Diagnostics;
using System.IO;

namespace ZALRIVO.App.Infrastructure.Utils
{
    public static class CommandLine
    {
        /// <summary>
        /// Starts dir/exe with the arguments in dir, waits for it and returns its exit code.
        /// </summary>
        public static int RunProcess(string exe, string args, string dir)
        {
            var startInfo = new ProcessStartInfo(Path.Combine(dir, exe), args)
            {
                WorkingDirectory = dir,
                UseShellExecute = false
            };
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}

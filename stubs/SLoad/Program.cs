// Stand-in for the maker's loader program SLOAD52.EXE: downloads a .pcd program into the simulated
// controller (SimPcd.cs) and uploads its configuration files.
//   /DNLD=ALL <file.pcd>        store the program's DBX blocks and the PCD.SCFG and <name>.5hw beside it
//   /UPHW <file>                write the stored .5hw
//   /UPSCFG=<name>,<folder>     write the stored PCD.SCFG as folder/name
//   /UPLDBLK=DBX<n>,<file>      write the raw bytes of the stored DBX n
//   /RDONBOARDINFO=<file>       write "[Onboard] PcdType=<type>"
// /OPENDATA, /RUN and other switches are accepted. Exit codes: 0 done, 1 bad arguments,
// 2 controller unreachable, 3 no program on the controller, 4 file error, 28 cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElveRo.SCommWrapper;

namespace SLOAD52
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Console.CancelKeyPress += (sender, e) => Environment.Exit(28);
            var actions = new List<Func<int>>();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                string value = arg.Contains("=") ? arg.Substring(arg.IndexOf('=') + 1) : null;
                string next = i + 1 < args.Length ? args[i + 1] : null;
                if (Is(arg, "/DNLD=ALL") && next != null)
                {
                    actions.Add(() => Download(next));
                    i++;
                }
                else if (Is(arg, "/UPHW") && next != null)
                {
                    actions.Add(() => CopyStored(SimPcd.HwFile, next));
                    i++;
                }
                else if (Is(arg, "/UPSCFG=") && value.Contains(","))
                {
                    string[] parts = value.Split(new[] { ',' }, 2);
                    actions.Add(() => CopyStored(SimPcd.ScfgFile, Path.Combine(parts[1], parts[0])));
                }
                else if (Is(arg, "/UPLDBLK=DBX") && value.Contains(","))
                {
                    string[] parts = value.Split(new[] { ',' }, 2);
                    uint number;
                    if (!uint.TryParse(parts[0].Substring(3), out number)) { return Fail(1, "Bad block " + parts[0]); }
                    actions.Add(() => UploadBlock(number, parts[1]));
                }
                else if (Is(arg, "/RDONBOARDINFO="))
                {
                    actions.Add(() => Upload(() => Ini.WriteSection(value, "Onboard",
                        new Dictionary<string, string> { { "PcdType", SimPcd.ReadType() } })));
                }
            }
            if (actions.Count == 0) { return Fail(1, "Nothing to do"); }
            if (!SimPcd.Reachable) { return Fail(2, "No response from the controller"); }
            foreach (Func<int> action in actions)
            {
                int status = action();
                if (status != 0) { return status; }
            }
            return 0;
        }

        private static bool Is(string arg, string switchName)
        {
            return arg.StartsWith(switchName, StringComparison.OrdinalIgnoreCase);
        }

        private static int Fail(int status, string message)
        {
            Console.Error.WriteLine("SLOAD52: " + message);
            return status;
        }

        /// <summary>Stores the program of a .pcd: its "DBX n count" records, each followed by count bytes.</summary>
        private static int Download(string pcdFile)
        {
            if (!File.Exists(pcdFile)) { return Fail(4, "File not found: " + pcdFile); }
            byte[] data = File.ReadAllBytes(pcdFile);
            var blocks = new Dictionary<uint, byte[]>();
            int pos = 0;
            while (pos < data.Length)
            {
                int end = Array.IndexOf(data, (byte)'\n', pos);
                if (end < 0) { end = data.Length; }
                string[] words = Encoding.ASCII.GetString(data, pos, end - pos).Trim().Split(' ');
                pos = end + 1;
                uint number;
                int count;
                if (words.Length == 3 && words[0] == "DBX" && uint.TryParse(words[1], out number) && int.TryParse(words[2], out count))
                {
                    if (pos + count > data.Length) { return Fail(4, "Truncated DBX " + number + " in " + pcdFile); }
                    byte[] block = new byte[count];
                    Array.Copy(data, pos, block, 0, count);
                    blocks[number] = block;
                    pos += count;
                }
            }
            if (blocks.Count == 0) { return Fail(4, "No program in " + pcdFile); }
            string dir = Path.GetDirectoryName(Path.GetFullPath(pcdFile));
            SimPcd.StoreProgram(blocks, Path.Combine(dir, SimPcd.ScfgFile),
                Path.Combine(dir, Path.GetFileNameWithoutExtension(pcdFile) + ".5hw"));
            Console.WriteLine("SLOAD52: downloaded " + pcdFile);
            return 0;
        }

        private static int CopyStored(string storedName, string target)
        {
            string stored = SimPcd.PathOf(storedName);
            if (!File.Exists(stored)) { return Fail(3, "No " + storedName + " on the controller"); }
            return Upload(() => File.Copy(stored, target, true));
        }

        private static int UploadBlock(uint number, string target)
        {
            if (!SimPcd.HasProgram) { return Fail(3, "No program on the controller"); }
            byte[] block = SimPcd.ReadBlock(number) ?? new byte[0];
            return Upload(() => File.WriteAllBytes(target, block));
        }

        private static int Upload(Action write)
        {
            if (!SimPcd.HasProgram) { return Fail(3, "No program on the controller"); }
            try
            {
                write();
                return 0;
            }
            catch (Exception e)
            {
                return Fail(4, e.Message);
            }
        }
    }
}

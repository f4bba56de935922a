// Stand-in: the simulated controller behind the driver (ElveRo.SCommWrapper) and the loader
// (SLOAD52.EXE). A folder (SIMPCD_DIR, else "SimPcd" beside this assembly) holds device.ini
// ([Device] Type=...), the flag and register memory (F.mem, R.mem: "address=value" lines) and the
// last downloaded program (DBX<n>.dat blocks, PCD.SCFG, Program.5hw).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ElveRo.SCommWrapper
{
    internal static class SimPcd
    {
        private static readonly object memoryLock = new object();

        internal const string ScfgFile = "PCD.SCFG";
        internal const string HwFile = "Program.5hw";

        internal static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("SIMPCD_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Path.GetDirectoryName(typeof(SimPcd).Assembly.Location), "SimPcd");
                }
                return dir;
            }
        }

        internal static bool Reachable { get { return Directory.Exists(Folder); } }

        internal static string PathOf(string name) { return Path.Combine(Folder, name); }

        /// <summary>The type string the controller reports (device.ini [Device] Type).</summary>
        internal static string ReadType()
        {
            return Ini.Read(PathOf("device.ini"), "Device", "Type");
        }

        internal static uint[] Read(char space, uint address, uint count)
        {
            lock (memoryLock)
            {
                Dictionary<uint, uint> memory = LoadMemory(space);
                uint[] values = new uint[count];
                for (uint i = 0; i < count; i++)
                {
                    memory.TryGetValue(address + i, out values[i]);
                }
                return values;
            }
        }

        internal static void Write(char space, uint address, uint[] values)
        {
            lock (memoryLock)
            {
                Dictionary<uint, uint> memory = LoadMemory(space);
                for (uint i = 0; i < values.Length; i++)
                {
                    memory[address + i] = values[i];
                }
                File.WriteAllLines(PathOf(space + ".mem"), memory.Select(kv => kv.Key + "=" + kv.Value));
            }
        }

        private static Dictionary<uint, uint> LoadMemory(char space)
        {
            var memory = new Dictionary<uint, uint>();
            string file = PathOf(space + ".mem");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('=');
                    if (parts.Length == 2)
                    {
                        memory[uint.Parse(parts[0])] = uint.Parse(parts[1]);
                    }
                }
            }
            return memory;
        }

        /// <summary>The stored data block DBX n of the program, null when there is none.</summary>
        internal static byte[] ReadBlock(uint number)
        {
            string file = PathOf("DBX" + number + ".dat");
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        internal static bool HasProgram { get { return File.Exists(PathOf("DBX6.dat")); } }

        /// <summary>Replaces the stored program by the given blocks and configuration files.</summary>
        internal static void StoreProgram(IDictionary<uint, byte[]> blocks, string scfgFile, string hwFile)
        {
            foreach (string old in Directory.GetFiles(Folder, "DBX*.dat").Concat(new[] { PathOf(ScfgFile), PathOf(HwFile) }))
            {
                File.Delete(old);
            }
            foreach (var block in blocks)
            {
                File.WriteAllBytes(PathOf("DBX" + block.Key + ".dat"), block.Value);
            }
            if (File.Exists(scfgFile)) { File.Copy(scfgFile, PathOf(ScfgFile)); }
            if (File.Exists(hwFile)) { File.Copy(hwFile, PathOf(HwFile)); }
        }
    }

    /// <summary>Plain INI files: case-insensitive sections and keys.</summary>
    internal static class Ini
    {
        internal static string Read(string file, string section, string key)
        {
            return ReadSection(file, section).TryGetValue(key, out string value) ? value : null;
        }

        internal static Dictionary<string, string> ReadSection(string file, string section)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(file)) { return values; }
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    inSection = string.Equals(line.Trim('[', ']'), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return values;
        }

        /// <summary>Replaces one section, keeping the others.</summary>
        internal static void WriteSection(string file, string section, IEnumerable<KeyValuePair<string, string>> values)
        {
            var text = new StringBuilder();
            bool skip = false;
            if (File.Exists(file))
            {
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("["))
                    {
                        skip = string.Equals(line.Trim('[', ']'), section, StringComparison.OrdinalIgnoreCase);
                    }
                    if (!skip) { text.AppendLine(raw); }
                }
            }
            text.AppendLine("[" + section + "]");
            foreach (var kv in values)
            {
                text.AppendLine(kv.Key + "=" + kv.Value);
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, text.ToString());
        }
    }
}

/*
 * Stand-in for the maker's library ElveRo.PG5.SNetConfigReading (not to be had): reads an S-Net
 * configuration, here in the stand-in's own plain INI form:
 *   [Bus]     Profile, BaudRate, SlotTime, MinTsdr, MaxTsdr, QuietTime, SetupTime, GAP, HSA, Retries (integers)
 *   [Master]  Path (device file, relative to the configuration file or rooted), Address
 *   [Slave...] one section per slave (any name starting with "Slave"): Path, Address
 * ConfigValid is false when the file is missing or a value is missing or not an integer.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ElveRo.PG5.SNetConfigReading
{
    public class SNetConfigReader
    {
        /// <summary>A device of the network: its device file (full path) and its bus address.</summary>
        public class Device
        {
            public string sPath;
            public int iAddress;
        }

        /// <summary>The bus parameters.</summary>
        public class Bus
        {
            public int iProfile, iBaudRate, iSlotTime, iMinTsdr, iMaxTsdr, iQuietTime, iSetupTime, iGAP, iHSA, iRetries;
        }

        private readonly List<Device> slaves = new List<Device>();

        public SNetConfigReader()
        {
            BusSettings = new Bus();
        }

        public bool ConfigValid { get; private set; }
        public Device Master { get; private set; }
        public IEnumerable<Device> SlaveList { get { return slaves; } }
        public Bus BusSettings { get; private set; }

        /// <summary>Reads the configuration file at <paramref name="path"/>.</summary>
        public void Read(string path)
        {
            ConfigValid = false;
            Master = null;
            slaves.Clear();
            if (!File.Exists(path)) return;

            var sections = new List<KeyValuePair<string, Dictionary<string, string>>>();
            Dictionary<string, string> current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';') continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    sections.Add(new KeyValuePair<string, Dictionary<string, string>>(line.Substring(1, line.Length - 2).Trim(), current));
                }
                else if (current != null && line.IndexOf('=') > 0)
                {
                    int eq = line.IndexOf('=');
                    current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }

            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            bool valid = true, busFound = false;
            foreach (var section in sections)
            {
                if (string.Equals(section.Key, "Bus", StringComparison.OrdinalIgnoreCase))
                {
                    busFound = true;
                    Bus b = BusSettings;
                    valid &= Int(section.Value, "Profile", out b.iProfile) & Int(section.Value, "BaudRate", out b.iBaudRate)
                           & Int(section.Value, "SlotTime", out b.iSlotTime) & Int(section.Value, "MinTsdr", out b.iMinTsdr)
                           & Int(section.Value, "MaxTsdr", out b.iMaxTsdr) & Int(section.Value, "QuietTime", out b.iQuietTime)
                           & Int(section.Value, "SetupTime", out b.iSetupTime) & Int(section.Value, "GAP", out b.iGAP)
                           & Int(section.Value, "HSA", out b.iHSA) & Int(section.Value, "Retries", out b.iRetries);
                }
                else if (string.Equals(section.Key, "Master", StringComparison.OrdinalIgnoreCase))
                {
                    Master = ReadDevice(section.Value, dir, ref valid);
                }
                else if (section.Key.StartsWith("Slave", StringComparison.OrdinalIgnoreCase))
                {
                    slaves.Add(ReadDevice(section.Value, dir, ref valid));
                }
            }
            ConfigValid = valid && busFound && Master != null;
            if (Master == null) Master = new Device();
        }

        private static Device ReadDevice(Dictionary<string, string> values, string dir, ref bool valid)
        {
            Device device = new Device();
            string file;
            if (values.TryGetValue("Path", out file) && file.Length > 0)
                device.sPath = LanverexLib.GetFullPath(dir, file);
            else
                valid = false;
            valid &= Int(values, "Address", out device.iAddress);
            return device;
        }

        private static bool Int(Dictionary<string, string> values, string key, out int value)
        {
            string text;
            value = 0;
            return values.TryGetValue(key, out text) && int.TryParse(text, out value);
        }
    }
}

/*
 * Stand-in for the maker's library ElveRo.PG5.UpDownloadManagement (not to be had): rebuilds the device
 * document of a controller from the configuration files uploaded from it: the hardware file (.5hw,
 * written at download by SourceCodeCreater: the controller, then one section per filled slot with its
 * object and property values), PCD.SCFG (its PCDType must be the hardware file's PcdType) and the DBX 13
 * bytes (none: -9, the I/O description is then not read); the onboard file is not needed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ElveRo.PG5.DeviceConfigurator;
using ElveRo.PG5.XmlTemplateManager;
using ElveRo.PG5.XMLTools;

namespace ElveRo.PG5.UpDownloadManagement
{
    public class UpDownloadManager
    {
        public const int OK = 0;
        public const int NoHardwareFile = -1;
        public const int UnknownController = -2;
        public const int UnknownObject = -3;
        public const int OtherController = -4;
        public const int NoExpansionModules = -9;

        /// <summary>0 = OK, -9 = OK without expansion modules (no DBX 13 I/O description), other = failure.</summary>
        public int UploadDeviceSettingsAndIOHandlingDBx_ex(LanverexObjectManager objectManager, object owner, out DevDocument devDocument,
            string hwFile, string dbx13File, string cfgFile, string onbrdFile)
        {
            devDocument = null;
            if (!File.Exists(hwFile))
                return NoHardwareFile;
            var hw = IniFile.Read(hwFile);
            var pcd = hw.FirstOrDefault(s => s.Key == "Pcd").Value;
            string controller, pcdType;
            if (pcd == null || !pcd.TryGetValue("Object", out controller) || !pcd.TryGetValue("PcdType", out pcdType))
                return UnknownController;
            var config = File.Exists(cfgFile) ? IniFile.Read(cfgFile).FirstOrDefault(s => s.Key == "ConfigNT").Value : null;
            string configType;
            if (config != null && config.TryGetValue("PCDType", out configType) && configType.Trim() != pcdType.Trim())
                return OtherController;

            var devConfAuto = new DevConfAuto.DevConfAuto(objectManager);
            var document = devConfAuto.CreateDevice(controller);
            if (document == null)
                return UnknownController;

            foreach (var section in hw.Where(s => s.Key.StartsWith("Slot ")))
            {
                var path = section.Key.Substring(5);
                string objectName;
                section.Value.TryGetValue("Object", out objectName);
                var slot = DevTool.FindSlotByPath(document.GetDeviceElement(), path);
                var current = slot == null ? null : slot.SelectSingleNode("Object") as XmlElement;
                if (current == null || current.GetAttribute("name") != objectName)
                {
                    if (!devConfAuto.PutObjectInSlot(document, objectName, path, false))
                        return UnknownObject;
                    slot = DevTool.FindSlotByPath(document.GetDeviceElement(), path);
                }
                foreach (var value in section.Value.Where(v => v.Key != "Object"))
                    DevTool.SetPropertyValueStringOfSlot(slot, value.Key, value.Value);
            }

            devDocument = document;
            var dbx13 = File.Exists(dbx13File) ? File.ReadAllBytes(dbx13File) : new byte[0];
            return dbx13.Length == 0 ? NoExpansionModules : OK;
        }
    }

    /// <summary>Sections of an INI file in file order, keys as written; values are the text after '='.</summary>
    internal static class IniFile
    {
        public static List<KeyValuePair<string, Dictionary<string, string>>> Read(string path)
        {
            var result = new List<KeyValuePair<string, Dictionary<string, string>>>();
            Dictionary<string, string> current = null;
            foreach (var line in File.ReadAllLines(path))
            {
                var trimmed = line.Trim();
                if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                {
                    current = new Dictionary<string, string>();
                    result.Add(new KeyValuePair<string, Dictionary<string, string>>(trimmed.Substring(1, trimmed.Length - 2).Trim(), current));
                    continue;
                }
                var eq = line.IndexOf('=');
                if (current == null || eq < 0 || trimmed.StartsWith(";"))
                    continue;
                current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
            }
            return result;
        }
    }
}

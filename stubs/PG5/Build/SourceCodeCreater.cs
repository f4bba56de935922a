/*
 * Stand-in for the maker's library ElveRo.PG5.SourceCodeCreater (not to be had): generators of the
 * controller program sources and configuration files from a device file (.saiadev, structure: see
 * ../DevConf/DevConfAuto.cs). The sources are in the form the assembler stand-in reads
 * (stubs/native/Sasm52.c).
 *
 * I/O symbols: for every module, every enabled media mapping (enabledmediamapping{n} = 1) and every
 * non-empty name of its "{flag|register}symbols{n}" list: "name EQU F" (flag) or "name EQU R"
 * (register) and "PUBL name"; the assembler gives each its address.
 * DBX 13 (I/O description), records "@size: value" (size 1, 2 or 4, big-endian; "@0:" a string):
 *   header: @2 length 8, @2 type 1, @2 version 1, @2 module count
 *   module: @2 length, @2 type 2, @1 slot type (0 onboard, 1 slot), @2 global slot number (onboard:
 *           slot index + 1, others: absolute slot index), @2 input count, @2 output count,
 *           @0 module object name + @1 0, then per input and per output channel (in mapping order,
 *           channel index = position): @1 media (0 flag, 1 register), @4 address (0FFFFFFFFh: unnamed)
 * Hardware file (.5hw, INI): [Pcd] PcdType and Object (the controller), [ConfigNT] PCDType, then one
 * section "[Slot {slot path}]" per filled slot in document order: Object={object name} and the values of
 * its properties ({item name}={value}). PCD.SCFG (INI): [ConfigNT] PCDType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ElveRo.PG5.XmlTemplateManager;
using ElveRo.PG5.XMLTools;

namespace ElveRo.PG5.SourceCodeCreater
{
    /// <summary>Builds the I/O handling source: symbol declarations and the DBX 13 I/O description.</summary>
    public class IOHandlingDBxBuilder
    {
        public string DBxString { get; private set; }

        public void GeneratesData(XmlElement device, LanverexObjectManager objectManager, ClassicCpuFilesGenerator generator)
        {
            var modules = DeviceModules.Read(device);
            var text = new StringBuilder();
            text.AppendLine(";I/O handling: media of the enabled media mappings");
            DeviceModules.AppendDeclarations(text, modules);

            text.AppendLine();
            text.AppendLine("DBX 13\t\t;I/O description");
            text.AppendLine("@2: 8\t\t;header record");
            text.AppendLine("@2: 1");
            text.AppendLine("@2: 1\t\t;version");
            text.AppendFormat("@2: {0}\t\t;modules\r\n", modules.Count);
            foreach (var module in modules)
            {
                var inputs = module.Channels.Where(c => c.IsInput).ToList();
                var outputs = module.Channels.Where(c => !c.IsInput).ToList();
                var length = 2 + 2 + 1 + 2 + 2 + 2 + Encoding.ASCII.GetByteCount(module.ObjectName) + 1 + 5 * module.Channels.Count;
                text.AppendFormat("@2: {0}\t\t;module record, slot {1}\r\n", length, module.SlotPath);
                text.AppendLine("@2: 2");
                text.AppendFormat("@1: {0}\r\n", module.IsOnboard ? 0 : 1);
                text.AppendFormat("@2: {0}\r\n", module.GlobalSlotNumber);
                text.AppendFormat("@2: {0}\r\n", inputs.Count);
                text.AppendFormat("@2: {0}\r\n", outputs.Count);
                text.AppendFormat("@0: \"{0}\"\r\n", module.ObjectName);
                text.AppendLine("@1: 0");
                foreach (var channel in inputs.Concat(outputs))
                {
                    text.AppendFormat("@1: {0}\r\n", channel.IsRegister ? 1 : 0);
                    text.AppendFormat("@4: {0}\r\n", string.IsNullOrEmpty(channel.Symbol) ? "0FFFFFFFFh" : channel.Symbol);
                }
            }
            text.AppendLine("EDBX");
            DBxString = text.ToString();
        }
    }

    /// <summary>Generator for classic controllers (passed to the DBX builder).</summary>
    public class ClassicCpuFilesGenerator
    {
    }

    /// <summary>Writes PCD.SCFG and the .5hw hardware file beside the device file.</summary>
    public class INIFilesGenerator
    {
        public void GenerateFiles(string devConfigPath, XmlElement device, LanverexObjectManager objectManager)
        {
            DeviceModules.WriteConfigFiles(devConfigPath, device, objectManager);
        }
    }

    /// <summary>Writes __name.src (declarations), __name.inc (EXTN of them) and the configuration files
    /// beside the device file of an E-Line controller.</summary>
    public class ElineCpuFilesGenerator
    {
        public void GenerateFiles(string devConfigPath, XmlElement device, LanverexObjectManager objectManager)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(devConfigPath));
            var baseName = "__" + Path.GetFileNameWithoutExtension(devConfigPath);
            var modules = DeviceModules.Read(device);

            var src = new StringBuilder(";I/O handling: media of the enabled media mappings\r\n");
            DeviceModules.AppendDeclarations(src, modules);
            File.WriteAllText(Path.Combine(folder, baseName + ".src"), src.ToString(), Encoding.ASCII);

            var inc = new StringBuilder(";I/O symbols\r\n");
            foreach (var channel in modules.SelectMany(m => m.Channels).Where(c => !string.IsNullOrEmpty(c.Symbol)))
                inc.AppendFormat("EXTN {0}\r\n", channel.Symbol);
            File.WriteAllText(Path.Combine(folder, baseName + ".inc"), inc.ToString(), Encoding.ASCII);

            DeviceModules.WriteConfigFiles(devConfigPath, device, objectManager);
        }
    }

    /// <summary>The modules of a device document with their slots and media channels.</summary>
    internal class DeviceModules
    {
        internal class Channel
        {
            public bool IsInput;
            public bool IsRegister;
            public string Symbol;
        }

        public string SlotPath;
        public string ObjectName;
        public bool IsOnboard;
        public int GlobalSlotNumber;
        public readonly List<Channel> Channels = new List<Channel>();

        /// <summary>Onboard modules (global slot = index + 1), then the modules of the pluggable slots of the
        /// controller and of each extension (global slot = absolute slot index).</summary>
        public static List<DeviceModules> Read(XmlElement device)
        {
            var result = new List<DeviceModules>();
            foreach (XmlElement slot in device.SelectNodes("SlotList/Category[@name='onboardio']/Slot[starts-with(@name,'slot')]"))
                Add(result, slot, true, int.Parse(slot.GetAttribute("name").Substring(4)) + 1);

            XmlNode container = device;
            var category = "onboardslots";
            var offset = 0;
            while (container != null)
            {
                var path = string.Format("SlotList/Category[@name='{0}']/", category);
                var slots = container.SelectNodes(path + "Slot[starts-with(@name,'slot')]");
                for (var i = 0; i < slots.Count; i++)
                    Add(result, (XmlElement)slots[i], false, offset + i);
                offset += slots.Count;
                container = container.SelectSingleNode(path + "Slot[@name='expansion']/Object[@name!='']");
                category = "slots";
            }
            return result;
        }

        private static void Add(List<DeviceModules> result, XmlElement slot, bool onboard, int globalSlot)
        {
            var obj = slot.SelectSingleNode("Object") as XmlElement;
            if (obj == null || obj.GetAttribute("name") == string.Empty)
                return;
            var module = new DeviceModules
                {
                    SlotPath = DevTool.GetSlotFullPathFromSlotNode(slot),
                    ObjectName = obj.GetAttribute("name"),
                    IsOnboard = onboard,
                    GlobalSlotNumber = globalSlot
                };
            foreach (XmlElement mapping in obj.SelectNodes("PropertyList/Category[starts-with(@name,'mediamapping')]"))
            {
                var n = mapping.GetAttribute("name").Substring("mediamapping".Length);
                if (Value(mapping, "enabledmediamapping" + n) != "1")
                    continue;
                var type = Value(mapping, "typemedia" + n);
                var isInput = Value(mapping, "directionmediamapping" + n) == "peripheraltomedia";
                string[] names, comments, types;
                DevTool.GetPropertyValueSymbolsFromSlot(slot, type + "symbols" + n, out names, out comments, out types);
                int count;
                if (type == "register" && int.TryParse(Value(mapping, "numbermedia" + n), out count))
                    Array.Resize(ref names, count);
                foreach (var name in names)
                    module.Channels.Add(new Channel { IsInput = isInput, IsRegister = type == "register", Symbol = name });
            }
            result.Add(module);
        }

        private static string Value(XmlElement category, string item)
        {
            var node = category.SelectSingleNode(string.Format("Item[@name='{0}']", item));
            return node == null ? null : node.InnerText.Trim();
        }

        public static void AppendDeclarations(StringBuilder text, IEnumerable<DeviceModules> modules)
        {
            foreach (var module in modules)
            {
                text.AppendFormat(";{0} in {1}\r\n", module.ObjectName, module.SlotPath);
                foreach (var channel in module.Channels.Where(c => !string.IsNullOrEmpty(c.Symbol)))
                {
                    text.AppendFormat("{0} EQU {1}\r\n", channel.Symbol, channel.IsRegister ? "R" : "F");
                    text.AppendFormat("PUBL {0}\r\n", channel.Symbol);
                }
            }
        }

        /// <summary>Writes PCD.SCFG and {name}.5hw beside the device file.</summary>
        public static void WriteConfigFiles(string devConfigPath, XmlElement device, LanverexObjectManager objectManager)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(devConfigPath));
            var controller = device.GetAttribute("name");
            var data = objectManager.GetObjectData(controller);
            var pcdType = data == null ? controller : data.DisplayName;

            File.WriteAllText(Path.Combine(folder, "PCD.SCFG"), string.Format("[ConfigNT]\r\nPCDType={0}\r\n", pcdType), Encoding.ASCII);

            var hw = new StringBuilder();
            hw.AppendFormat("[Pcd]\r\nPcdType={0}\r\nObject={1}\r\n[ConfigNT]\r\nPCDType={0}\r\n", pcdType, controller);
            foreach (XmlElement slot in device.SelectNodes(".//Slot"))
            {
                var obj = slot.SelectSingleNode("Object") as XmlElement;
                if (obj == null || obj.GetAttribute("name") == string.Empty)
                    continue;
                hw.AppendFormat("[Slot {0}]\r\nObject={1}\r\n", DevTool.GetSlotFullPathFromSlotNode(slot), obj.GetAttribute("name"));
                foreach (XmlElement item in obj.SelectNodes("PropertyList/Category/Item"))
                    hw.AppendFormat("{0}={1}\r\n", item.GetAttribute("name"), item.InnerText.Replace("\r", " ").Replace("\n", " "));
            }
            File.WriteAllText(Path.Combine(folder, Path.GetFileNameWithoutExtension(devConfigPath) + ".5hw"), hw.ToString(), new UTF8Encoding(false));
        }
    }
}

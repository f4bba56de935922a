/*
 * Stand-in for the maker's library ElveRo.PG5.ConfigurationConversion (not to be had): reads the DBX 13
 * I/O description uploaded from a controller (the assembled block written by IOHandlingDBxBuilder, format
 * in SourceCodeCreater.cs) into one ModuleConfiguration per module: its object name, slot and the media
 * type and address of each input and output channel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElveRo.PG5.SymbolDefinitionBuilder;

namespace ElveRo.PG5.ConfigurationConversion
{
    public enum SlotTypes
    {
        ST_ONBOARD,
        ST_SLOT
    }

    public class InputTransferDefinition
    {
        public SymbolType DestinationMediaType;
        public uint iDestinationMediaAddress;
    }

    public class OutputTransferDefinition
    {
        public SymbolType SourceMediaType;
        public uint iSourceMediaAddress;
    }

    public struct IoSlotConfiguration
    {
        public ushort usGlobalSlotNumber;
    }

    public class ModuleConfiguration
    {
        public List<InputTransferDefinition> inputTransferDefinitionList = new List<InputTransferDefinition>();
        public List<OutputTransferDefinition> outputTransferDefinitionList = new List<OutputTransferDefinition>();
        public IoSlotConfiguration[] ioSlotConfiguration;
        public string sModuleIndentifier;
        public SlotTypes slotType;
    }

    public class DBxReader
    {
        private const int HeaderRecord = 1;
        private const int ModuleRecord = 2;

        /// <summary>The modules described by the DBX 13 bytes; InvalidDataException when they are malformed.</summary>
        public IEnumerable<ModuleConfiguration> OpenAndRead(string dbx13File, string hwFile)
        {
            var data = File.ReadAllBytes(dbx13File);
            var result = new List<ModuleConfiguration>();
            var pos = 0;
            while (pos + 4 <= data.Length)
            {
                var start = pos;
                var length = (int)Read(data, ref pos, 2);
                var type = Read(data, ref pos, 2);
                if (length < 4 || start + length > data.Length)
                    throw new InvalidDataException(string.Format("DBX 13: bad record at {0}", start));
                if (type == ModuleRecord)
                {
                    var config = new ModuleConfiguration
                        {
                            slotType = Read(data, ref pos, 1) == 0 ? SlotTypes.ST_ONBOARD : SlotTypes.ST_SLOT,
                            ioSlotConfiguration = new[] { new IoSlotConfiguration { usGlobalSlotNumber = (ushort)Read(data, ref pos, 2) } }
                        };
                    var inputs = (int)Read(data, ref pos, 2);
                    var outputs = (int)Read(data, ref pos, 2);
                    var end = Array.IndexOf(data, (byte)0, pos);
                    if (end < 0 || end >= start + length)
                        throw new InvalidDataException(string.Format("DBX 13: bad module name at {0}", pos));
                    config.sModuleIndentifier = Encoding.ASCII.GetString(data, pos, end - pos);
                    pos = end + 1;
                    if (pos + 5 * (inputs + outputs) != start + length)
                        throw new InvalidDataException(string.Format("DBX 13: bad channel count at {0}", start));
                    for (var i = 0; i < inputs + outputs; i++)
                    {
                        var media = Read(data, ref pos, 1) == 0 ? SymbolType.Flag : SymbolType.Register;
                        var address = Read(data, ref pos, 4);
                        if (i < inputs)
                            config.inputTransferDefinitionList.Add(new InputTransferDefinition { DestinationMediaType = media, iDestinationMediaAddress = address });
                        else
                            config.outputTransferDefinitionList.Add(new OutputTransferDefinition { SourceMediaType = media, iSourceMediaAddress = address });
                    }
                    result.Add(config);
                }
                else if (type != HeaderRecord)
                {
                    throw new InvalidDataException(string.Format("DBX 13: unknown record type {0}", type));
                }
                pos = start + length;
            }
            return result;
        }

        /// <summary>Reads a big-endian number of size bytes.</summary>
        private static uint Read(byte[] data, ref int pos, int size)
        {
            if (pos + size > data.Length)
                throw new InvalidDataException("DBX 13: unexpected end");
            uint value = 0;
            for (var i = 0; i < size; i++)
                value = (value << 8) | data[pos++];
            return value;
        }
    }
}

/*
 * Stand-in for the maker's library ElveRo.PG5.ConfigurationConversion (not to be had): reads the DBX 13
 * I/O description uploaded from a controller into one ModuleConfiguration per module.
 */
using System;
using System.Collections.Generic;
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
        public IEnumerable<ModuleConfiguration> OpenAndRead(string dbx13File, string hwFile)
        {
            throw new NotImplementedException();
        }
    }
}

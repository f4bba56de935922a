using System.Collections.Generic;
using System.Linq;
using log4net;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;

namespace ZALRIVO.WiringCheck.PcdFile.Services
{
    // Update modules io.Address from mapping
    // Mapping is build from Lanverex generated dbx file
    class LanverexMediaExtractor : IExtractor<List<MediaMappingFromDbx>, Configuration>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LanverexMediaExtractor));

        public void Extract(List<MediaMappingFromDbx> mapping, Configuration config) 
        {
            foreach (MediaMappingFromDbx param in mapping)
            {
                log.Debug(param.ToString());
            }

            // Update Onboard slots
            foreach (OnboardSlot result in config.FunctionalUnit.Controller.OnboardSlots.Where(s => s.Module != null))
            {
                OnboardSlot result1 = result;
                // Get All defined IOs from mapping for the current module
                MediaMappingFromDbx[] inoutForSlot = mapping.Where(x => x.SlotType == ElveRo.PG5.ConfigurationConversion.SlotTypes.ST_ONBOARD &&
                    x.ModuleName == result1.Module.Name).ToArray();
                foreach (var module in result.Module.Ios)
                {
                    var m = module;
                    // Could be speed and improved because order of io from module and order of input from mapping set is the same
                    var addressFromMapping = inoutForSlot.Where(x => x.SlotNbr-1 == result1.GetAbsoluteSlotIdx() &&
                        x.Index == m.Index && x.IsInput == m.IsInput).Select(x => x.Address).ToArray();

                    if (addressFromMapping.Length != 1)
                    {
                        log.ErrorFormat("Error Module={0} Slot={1} Io index={2} {3}", result1.Module.Name, result1.GetAbsoluteSlotIdx(), m.Index, m.IsInput ? "input" : "output");
                    }
                    else
                    {
                        m.Address = addressFromMapping[0];
                    }
                }
            }

            // Update expansion slots
            foreach (Slot result in config.FunctionalUnit.EnumerateSlots(false).Where(x => x.Module != null))
            {
                Slot result1 = result;
                // Get All defined IOs from mapping for the current module
                MediaMappingFromDbx[] inoutForSlot = mapping.Where(x => x.SlotType != ElveRo.PG5.ConfigurationConversion.SlotTypes.ST_ONBOARD &&
                    x.ModuleName == result1.Module.Name).ToArray();
                foreach (var module in result.Module.Ios)
                {
                    var m = module;
                    // Could be speed and improved because order of io from module and order of input from mapping set is the same
                    var addressFromMapping = inoutForSlot.Where(x => x.SlotNbr == result1.GetAbsoluteSlotIdx() &&
                        x.Index == m.Index && x.IsInput == m.IsInput).Select(x => x.Address).ToArray();

                    if (addressFromMapping.Length != 1)
                    {
                        log.ErrorFormat("Error Module={0} Slot={1} Io index={2} {3}", result1.Module.Name, result1.GetAbsoluteSlotIdx(), m.Index, m.IsInput ? "input" : "output");
                    }
                    else
                    {
                        m.Address = addressFromMapping[0];
                    }
                }
            }

        }
    }
}

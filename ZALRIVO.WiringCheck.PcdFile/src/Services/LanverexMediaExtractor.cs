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
            foreach (OnboardSlot onboardSlot in config.FunctionalUnit.Controller.OnboardSlots.Where(s => s.Module != null))
            {
                // Get All defined IOs from mapping for the current module
                MediaMappingFromDbx[] inoutForSlot = mapping.Where(x => x.SlotType == ElveRo.PG5.ConfigurationConversion.SlotTypes.ST_ONBOARD &&
                    x.ModuleName == onboardSlot.Module.Name).ToArray();
                foreach (var io in onboardSlot.Module.Ios)
                {
                    // Could be speed and improved because order of io from module and order of input from mapping set is the same
                    var addressFromMapping = inoutForSlot.Where(x => x.SlotNbr-1 == onboardSlot.GetAbsoluteSlotIdx() &&
                        x.Index == io.Index && x.IsInput == io.IsInput).Select(x => x.Address).ToArray();

                    if (addressFromMapping.Length != 1)
                    {
                        log.ErrorFormat("Error Module={0} Slot={1} Io index={2} {3}", onboardSlot.Module.Name, onboardSlot.GetAbsoluteSlotIdx(), io.Index, io.IsInput ? "input" : "output");
                    }
                    else
                    {
                        io.Address = addressFromMapping[0];
                    }
                }
            }

            // Update expansion slots
            foreach (Slot slot in config.FunctionalUnit.EnumerateSlots(false).Where(x => x.Module != null))
            {
                // Get All defined IOs from mapping for the current module
                MediaMappingFromDbx[] inoutForSlot = mapping.Where(x => x.SlotType != ElveRo.PG5.ConfigurationConversion.SlotTypes.ST_ONBOARD &&
                    x.ModuleName == slot.Module.Name).ToArray();
                foreach (var io in slot.Module.Ios)
                {
                    // Could be speed and improved because order of io from module and order of input from mapping set is the same
                    var addressFromMapping = inoutForSlot.Where(x => x.SlotNbr == slot.GetAbsoluteSlotIdx() &&
                        x.Index == io.Index && x.IsInput == io.IsInput).Select(x => x.Address).ToArray();

                    if (addressFromMapping.Length != 1)
                    {
                        log.ErrorFormat("Error Module={0} Slot={1} Io index={2} {3}", slot.Module.Name, slot.GetAbsoluteSlotIdx(), io.Index, io.IsInput ? "input" : "output");
                    }
                    else
                    {
                        io.Address = addressFromMapping[0];
                    }
                }
            }

        }
    }
}

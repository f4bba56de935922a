using System;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Helpers
{
    /// <summary>
    /// Manages <see cref="IoUsageTree"/> for the raw templates
    /// </summary>
    public static class TemplateIoUsageHelper
    {
        /// <summary>
        /// Contains the tree of <see cref="IoUsage"/> for the raw templates
        /// </summary>
        public static readonly IoUsageTree IoUsageTree;

        /// <summary>
        /// Initializes the <see cref="TemplateIoUsageHelper"/>.
        /// </summary>
        static TemplateIoUsageHelper()
        {
            // Default 'Free'
            IoUsageTree = new IoUsageTree(IoUsage.Free);

            // DIN rail modules
            // ... of the PCD2
            IoUsageTree.Add("pcd2b100", IoUsage.Power);
            IoUsageTree.Add("pcd3b100", IoUsage.Power);
            IoUsageTree.Add("pcd2b160", 0, IoUsage.Power);
            IoUsageTree.Add("pcd2b160", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("pcd2b160", 2, IoUsage.Power);

            IoUsageTree.Add("pcd3b160", 0, IoUsage.Power);
            IoUsageTree.Add("pcd3b160", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("pcd3b160", 2, IoUsage.Power);

            // Compact modules
            IoUsageTree.Add("pcd3a810", 1, new Tuple<uint, uint>(0, 3), IoUsage.AnalogueSupplyVoltage);

            // I/O modules
            // 2 Analogue inputs 0 ... 10 V/DC (w305)
            IoUsageTree.Add("pcd2w305", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("pcd3w305", 1, IoUsage.AnalogueSupplyVoltage);
            // 2 Analogue inputs 4 ... 20 mA (w315)
            IoUsageTree.Add("pcd2w315", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("pcd3w315", 1, IoUsage.AnalogueSupplyVoltage);
            // 2 Analogue outputs 0 ... 10 V/DC (w325)
            IoUsageTree.Add("pcd2w325", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("pcd3w325", 1, IoUsage.AnalogueSupplyVoltage);
            // 2 Analogue outputs 4 ... 20 mA (w380)
            IoUsageTree.Add("pcd2w380", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("pcd3w380", 1, IoUsage.AnalogueSupplyVoltage);
            // 1 Analogue input LC, 1 analogue output LC (w745)
            IoUsageTree.Add("pcd2w745", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("pcd3w745", 1, IoUsage.AnalogueSupplyVoltage);
            // 2 universal inputs/outputs (w525), 4 digital inputs, 2 digital outputs (configurable relay / transistor)
            IoUsageTree.Add("pcd2w525", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("pcd3w525", 1, IoUsage.AnalogueSupplyVoltage);
            // 8 inputs/outputs, of which 2 can be used as universal analogue inputs and 6 as outputs (190_16digitalinputsoutputs)
            IoUsageTree.Add("16digitalinputsoutputs", 0, new Tuple<uint, uint>(8, 9), IoUsage.DigitalSupplyVoltage);
            IoUsageTree.Add("16digitalinputsoutputs", 1, 8, IoUsage.AnalogueReference);
            IoUsageTree.Add("16digitalinputsoutputs", 1, 9, IoUsage.AnalogueGround);


            // Onboard I/Os
            // ... of the PCD1
            IoUsageTree.Add("2analogueinputs", 1, IoUsage.AnalogueSupplyVoltage);
            IoUsageTree.Add("2digitalinputs", 0, new Tuple<uint, uint>(0, 1), IoUsage.DigitalSupplyVoltage);
            IoUsageTree.Add("2digitalinputs", 0, 4, IoUsage.AnalogueGround);

            // ... of the PCD2 (M401 - M440)
            IoUsageTree.Add("onboardiopcd2m4xx0", 1, 0, IoUsage.AnalogueGround);


            // Field I/O Modules
            // 2 Outputs (configurable relay/transistor)
            IoUsageTree.Add("g3600triacoutputs", 1, IoUsage.AnalogueSupplyVoltage);
            // 4 Analogue inputs 0 ... 20 mA
            IoUsageTree.Add("g3600analoginputs", 1, IoUsage.AnalogueSupplyVoltage);
            // 4 Analogue outputs 0 ... 20 mA
            IoUsageTree.Add("g3600analogoutputs", 1, IoUsage.AnalogueSupplyVoltage);
            // 8 Analogue inputs 0 ... 20 mA
            IoUsageTree.Add("w5300analoginputs", 1, IoUsage.AnalogueSupplyVoltage);
            // 8 Analogue outputs 0 ... 20 mA
            IoUsageTree.Add("w5300analogoutputs", 1, IoUsage.AnalogueSupplyVoltage);
            // 4 Analogue outputs 0 ... 10 V
            IoUsageTree.Add("g1100analogoutputs", 1, IoUsage.AnalogueSupplyVoltage);

            // M9
            // XT600 using the X7 connector with 8 Inputs/Outputs, 5 of which can be used as universal analogue inputs
            IoUsageTree.Add("m90io8analoginput5universalinputs", 1, IoUsage.CommonSupplyVoltage);
            IoUsageTree.Add("m90io8analoginput5universalinputs", 2, IoUsage.CommonSupplyVoltage);
            IoUsageTree.Add("m90io8analoginput5universalinputs", 3, IoUsage.AnalogueSupplyVoltage);
        }
    }
}

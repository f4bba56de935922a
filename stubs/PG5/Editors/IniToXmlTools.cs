/*
 * Stand-in for the maker's library ElveRo.PG5.DeviceConfigurationConversion (not to be had):
 * turns the numeric codes of an S-Net configuration into the values of the bus properties.
 * An unknown code is returned unchanged.
 */
namespace ElveRo.PG5.DeviceConfigurationConversion
{
    public static class IniToXmlTools
    {
        private static readonly string[] Profiles = { "dp", "sbus", "dpsbus" };
        private static readonly string[] BaudRates = { "9600", "19200", "45450", "93750", "187500", "500000", "1500000", "3000000", "6000000", "12000000" };

        /// <summary>Bus profile value of a profile id (0 DP, 1 S-Bus, 2 DP and S-Bus).</summary>
        public static string GetProfileFromProfileID(string profileId)
        {
            return Map(Profiles, profileId);
        }

        /// <summary>Baud rate (bit/s) of a baud-rate code (0 = 9600 ... 9 = 12000000).</summary>
        public static string GetBaudRateProfiSBusFromCode(string code)
        {
            return Map(BaudRates, code);
        }

        private static string Map(string[] table, string code)
        {
            int i;
            return int.TryParse(code, out i) && i >= 0 && i < table.Length ? table[i] : code;
        }
    }
}

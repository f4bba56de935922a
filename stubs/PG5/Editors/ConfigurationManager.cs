/*
 * Stand-in for the maker's library ElveRo.PG5.ConfigurationManager (not to be had): the S-Net file
 * dialog imports the namespace and calls none of its members; this one type makes it exist.
 */
namespace ElveRo.PG5.ConfigurationManager
{
    public static class ConfigurationFileExtensions
    {
        /// <summary>Extension of a device file.</summary>
        public const string DeviceFile = ".lanverex5pc";
    }
}

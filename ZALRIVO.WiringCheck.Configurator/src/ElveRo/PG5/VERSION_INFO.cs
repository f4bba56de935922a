/*
 * Holds the same PG5 version constants as the copy in App.Infrastructure, with matching values.
 */
namespace ElveRo.PG5
{
    internal class VERSION_INFO
    {
        public const bool PG5_DOLLAR_VERSION = false;
        /// <summary>
        /// The forms are derived from one another: "2.3" written without its dot gives "23", a
        /// leading "V" gives "V23", and adding build 192 gives "2.3.192".
        /// </summary>
        public const string PG5_MAJOR_MINOR = "23";
        public const string PG5_V_MAJOR_MINOR = "V23";
        public const string PG5_MAJOR_DOT_MINOR = "2.3";
        public const string PG5_V_MAJOR_DOT_MINOR = "V2.3";
        public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.3.192";
        public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V2.3.192";
    }
}

/*
 * Compile-time version constants for PG5. Each "V" constant is built by prefixing the plain
 * digits, so both forms of one version always agree.
 */
namespace ElveRo.PG5
{
    class VERSION_INFO
    {

        /// <summary>
        /// Being const, any branch that tests this flag is fixed when the code is compiled.
        /// </summary>
        public const bool PG5_DOLLAR_VERSION = false;

        // Two digits, ("XY")
        public const string PG5_MAJOR_MINOR = "23";
        public const string PG5_V_MAJOR_MINOR = "V" + PG5_MAJOR_MINOR;

        // Three digits ("X.Y")
        public const string PG5_MAJOR_DOT_MINOR = "2.3";
        public const string PG5_V_MAJOR_DOT_MINOR = "V" + PG5_MAJOR_DOT_MINOR;

        // Five digits ("X.Y.Z")
        public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.3.192";
        public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V" + PG5_MAJOR_DOT_MINOR_DOT_BUILD;
    }
}

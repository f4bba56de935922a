/*
 * Compile-time constants that spell one version number in several string forms, with or without
 * dots and a leading V, plus a boolean flag.
 */
using System;

namespace ElveRo.PG5
{
    class VERSION_INFO
    {
        public const Boolean PG5_DOLLAR_VERSION = false;

        public const String PG5_MAJOR_MINOR = "23";
        public const String PG5_V_MAJOR_MINOR = "V23";

        public const String PG5_MAJOR_DOT_MINOR = "2.3";
        public const String PG5_V_MAJOR_DOT_MINOR = "V2.3";

        public const String PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.3.192";
        public const String PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V2.3.192";
    }
}

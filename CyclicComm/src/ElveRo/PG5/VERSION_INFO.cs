using System;

namespace ElveRo.PG5
{
    //* Pool version variant for different Pcd-driver versions
    class VERSION_INFO				// Remote access-Version_Info
    {
        public const bool PG5_DOLLAR_VERSION = false;	// Set or unset Beta-Version

        public const string PG5_MAJOR_MINOR = "23";
        public const string PG5_V_MAJOR_MINOR = "V23";
        public const string PG5_MAJOR_DOT_MINOR = "2.3";
        public const string PG5_V_MAJOR_DOT_MINOR = "V2.3";
        public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.3.192";
        public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V2.3.192";
    }
}

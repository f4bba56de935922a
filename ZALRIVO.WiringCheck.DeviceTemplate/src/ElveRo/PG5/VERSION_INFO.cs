namespace ElveRo.PG5
{
    /// <summary>
    /// Describes version information.
    /// </summary>
    internal  class VERSION_INFO
    {
        /// <summary>
        /// The PG5 Dollar version flag.
        /// </summary>
        public const bool PG5_DOLLAR_VERSION = false;

        
        /// <summary>
        /// The PG5 version as major.minor format.
        /// </summary>
        public const string PG5_MAJOR_MINOR = "23";

        
        /// <summary>
        /// The PG5 version as major.minor format with prefix v.
        /// </summary>
        public const string PG5_V_MAJOR_MINOR = "V23";


        /// <summary>
        /// The PG5 version as major.minor format with dots.
        /// </summary>
        public const string PG5_MAJOR_DOT_MINOR = "2.3";

        
        /// <summary>
        /// The PG5 version as v.major.minor format with dots.
        /// </summary>
        public const string PG5_V_MAJOR_DOT_MINOR = "V2.3";

        
        /// <summary>
        /// The PG5 version as major.minor.build format with dots.
        /// </summary>
        public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.3.192";

        
        /// <summary>
        /// The PG5 version as v.major.minor.build format with dots.
        /// </summary>
        public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V2.3.192";
    }
}

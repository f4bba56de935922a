/*
 * Version strings for the product in several formats, plain and prefixed with V, plus a flag. As
 * const fields, their values are built into any code that uses them.
 */
namespace ElveRo.PG5
{
	class VERSION_INFO
	{
		public const bool PG5_DOLLAR_VERSION = false;

		// MAIN product verion numbers
		public const string PG5_MAJOR_MINOR                = "23";
		public const string PG5_V_MAJOR_MINOR              = "V23";
		public const string PG5_MAJOR_DOT_MINOR            = "2.3";
		public const string PG5_V_MAJOR_DOT_MINOR          = "V2.3";
		public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD  = "2.3.192";
		public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD= "V2.3.192"; 
	}
}

/*
 * Converts motion profiles between a flat ';'-separated string of 16×7 = 112 values and a
 * [profile, parameter] string grid, in both directions. Values stay as text and are not checked
 * against the limit constants here.
 */
using System;
using System.Text;

namespace ElveRo.PG5.MotionProfiles
{
    internal class MotionProfilesConverter
    {
        #region public Constants
        /// <summary>
        /// The two sizes multiply to the 112 fields that the parser requires.
        /// </summary>
        public const int iNUMBEROFPROFILES = 16;
        public const int iNUMBEROFDATAINAPROFILE = 7;
        // Motion profiles parameters limits
        public const int iVMIN_MIN = 10;
        public const int iVMIN_MAX = 10000;
        public const int iVMAX_MIN = 20;
        public const int iVMAX_MAX = 20000;
        public const int iACC_MIN = 1;
        public const int iACC_MAX = 1000;
        public const int iJERK_MIN = 0;
        public const int iJERK_MAX = 50;

        #endregion

        #region Public static methods
        /// <summary>
        /// Returns null when the field count is not exactly 112; for example, an empty string
        /// splits into one field and gives null.
        /// </summary>
        public static string[,] GetMotionProfilesFromString(string sMotionProfiles)
        {
            //
            //  16 profiles of 7 parameters, separated by a ';'
            //  16*7 in total.
            //
            string[] stringProfiles = sMotionProfiles.Split(';');
            if (stringProfiles == null)
                return null;

            // Check total number of parameters
            if (stringProfiles.Length != 112)
                return null;

            // The flat field i*7+j goes to profile i, parameter j; for example, field 9 lands in
            // profile 1, parameter 2.
            string[,] motionProfiles = new string[iNUMBEROFPROFILES,iNUMBEROFDATAINAPROFILE];
            for (int i = 0; i < iNUMBEROFPROFILES; i++)
                for (int j = 0; j < iNUMBEROFDATAINAPROFILE; j++)
                    motionProfiles[i, j] = stringProfiles[i * iNUMBEROFDATAINAPROFILE + j];

            return motionProfiles;
        }

        public static string GetStringFromMotionProfiles(string[,] sMotionProfiles)
        {
            //
            //  16 profiles of 7 parameters, separated by a ';'
            //  16*7 in total as a string.       
            //
            StringBuilder motionProfilesStr = new StringBuilder();
            // A separator is written only between values, so 112 values give 111 separators and
            // the result splits back into exactly 112 fields.
            bool isFirst = true;
            for (int i = 0; i < iNUMBEROFPROFILES; i++)
                for (int j = 0; j < iNUMBEROFDATAINAPROFILE; j++)
                {
                    if (isFirst) isFirst = false;
                    else         motionProfilesStr.Append(';');
                    // The input grid must be at least 16 by 7, and null entries are written as
                    // empty fields.
                    motionProfilesStr.Append(sMotionProfiles[i, j]);
                }

            return motionProfilesStr.ToString();


        }

        #endregion
    }
}

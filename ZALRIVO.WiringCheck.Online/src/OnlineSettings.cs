/*
 * Keeps the PCD connection parameters in an ini file under the application data folder, in section
 * "GoOnline", and reads, edits and saves them through the SComm interface passed in. GetOpenData
 * reads the file if it exists and otherwise returns a fixed default set. Display opens SComm's
 * connection dialog preloaded with those values and writes the result back only when the dialog
 * returns 1. The SComm exceptions each method catches are logged, not rethrown.
 */
using log4net;
using ZALRIVO.App.Infrastructure.Utils;
using ElveRo.SCommWrapper;
using System;
using System.IO;

namespace ZALRIVO.WiringCheck.Online
{
    /// <summary>
    /// Handles the PCD access parameters configuration
    /// </summary>
    internal class OnlineSettings
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OnlineSettings));
        private readonly ISComm scomm;

        /// <summary>
        /// Public because Online passes this path to SLOAD52 through the /OPENDATA switch.
        /// </summary>
        public readonly String OpenDataFile = Path.Combine(Pathname.Appdata, "OpenDataSettings.ini");
        /// <summary>
        /// This file and the next are passed only to the connection dialog.
        /// </summary>
        private readonly String persistFile = Path.Combine(Pathname.Appdata, "SXTPSettings.ini");
        private readonly String channelFile = Path.Combine(Pathname.Appdata, "ChannelSettings.ini");

        /// <summary>
        /// Ini section used for every read and write of the settings, and passed by Online to
        /// SLOAD52 along with the file.
        /// </summary>
        public const String SETTING_SECTION = "GoOnline";

        public OnlineSettings(ISComm scomm)
        {
            this.scomm = scomm;
        }

        public void Display()
        {
            try
            {
                tagPCDOPENDATA openData = GetOpenData();
                int result = scomm.PcdConnectionDialogEx2(IntPtr.Zero, persistFile, channelFile, 0, ref openData);
                // Any result other than 1 leaves the file unchanged.
                if (result == 1) { scomm.PcdWriteOpendata(ref openData, this.OpenDataFile, SETTING_SECTION, 0); }
            }
            catch (FunctionNotFoundException e)
            {
                log.ErrorFormat("OnlineSettings: {0}", e.Message);
            }
            catch (SCommErrorException e)
            {
                log.ErrorFormat("OnlineSettings: {0}", e.Message);
            }
        }

        public tagPCDOPENDATA GetOpenData()
        {
            tagPCDOPENDATA openData = new tagPCDOPENDATA();
            try
            {
                // Without the file, a fixed default set on the "S-Bus USB" channel is returned and
                // nothing is written to disk.
                if (File.Exists(this.OpenDataFile))
                {
                    scomm.PcdReadOpendata(ref openData, this.OpenDataFile, SETTING_SECTION, 0);
                }
                else
                {
                    openData = new tagPCDOPENDATA()
                    {
                        dwType = 7,
                        Port = 6,
                        Device = 0,
                        Protocol = 1,
                        Timeout = 250,
                        Channel = "S-Bus USB",
                        bPguMode = true
                    };
                }
            }
            catch (SCommErrorException e)
            {
                // After a read error, the method returns whatever openData holds at that point,
                // not the default set.
                log.ErrorFormat("GetOpenData: {0}", e.Message);
            }

            return openData;
        }

        public void SaveOpenData(tagPCDOPENDATA openData)
        {
            try
            {
                scomm.PcdWriteOpendata(ref openData, this.OpenDataFile, SETTING_SECTION, 0);
            }
            catch (SCommErrorException e)
            {
                log.ErrorFormat("SaveOpenData: {0}", e.Message);
            }
        }
        /// <summary>
        /// Writes the current settings back, which creates the file with the defaults when it did
        /// not exist yet.
        /// </summary>
        public void SaveDefaultOpenData()
        {
            SaveOpenData(GetOpenData());
        }
    }
}

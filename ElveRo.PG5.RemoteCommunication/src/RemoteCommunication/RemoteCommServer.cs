/*
 * Forwards calls on server instances to two static hooks: an event that receives command-line
 * arguments and a delegate that checks whether a device file is open. Because the hooks are
 * static, all instances share them, so host code must assign them before the calls can succeed.
 */
using System;

namespace ElveRo.PG5.RemoteCommunication
{
    public class RemoteCommServer : MarshalByRefObject
    {
        ///Enthaltene Events/Funktiosdelegaten ///
        public static CheckIfDeviceOpenDelegate CheckIfDeviceOpen;
        public static event ReceiveCommandEventHandler ReceiveCommandEvent;

        /// <summary>
        /// Raises ReceiveCommandEvent with the wrapped arguments. bCommandSended is true only when
        /// a subscriber existed; it does not say whether the command was handled.
        /// </summary>
        public  void SendCommandLineArguments(string[] sCommandLineArguments, out bool bCommandSended)
        {
            CommandLineEventArgs args = new CommandLineEventArgs(sCommandLineArguments);
            if (ReceiveCommandEvent != null)
            {
                ReceiveCommandEvent(this, args);
                bCommandSended = true;
            }
            else
            {
                bCommandSended = false;
            }
        }

        /// <summary>
        /// The return value tells whether a check delegate was set. bDeviceOpen carries that
        /// delegate's answer and stays false when none is set.
        /// </summary>
        public bool IsDeviceOpen(string sDeviceFilePath, out bool bDeviceOpen )
        {
            bDeviceOpen = false;
            if (CheckIfDeviceOpen == null)
            {
                return false;
            }
            else
            {
                bDeviceOpen = CheckIfDeviceOpen(sDeviceFilePath);
                return true;
            }
        }

    } // class

    [Serializable]
    public class CommandLineEventArgs : EventArgs
    {
        private string[] sCommandLineArguments;
        public CommandLineEventArgs(string[] sCommandLineArguments)
        {
            this.sCommandLineArguments = sCommandLineArguments;
        }
        public string[] CommandLineArguments
        {
            get { return sCommandLineArguments; }
        }
    }
    /// <summary>
    /// Helper Definitionen zum Erstellen von erwünschten delegaten
    /// </summary>
    public delegate bool CheckIfDeviceOpenDelegate(string sDeviceFilePath);

    // ReceiveCommandEventHandler
	public delegate void ReceiveCommandEventHandler(object sender, CommandLineEventArgs e);
}

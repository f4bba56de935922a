/*
 * Stand-in for the maker's library ElveRo.PG5.BACnetAutoConnectDialog (not to be had): edits the
 * BACnet auto-connect list, the device instances (0 to 4194302) connected to at start-up,
 * separated by commas (empty: none).
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ElveRo.PG5.BACnetAutoConnectDialog
{
    public class BACnetAutoConnectDialog : SmallDialog
    {
        private const int MaxInstance = 4194302;
        private readonly TextBox textBoxDevices;

        public BACnetAutoConnectDialog() : base("BACnetAutoConnectDialog", "BACnet auto-connect", "TPC_BACnetAutoConnectDialog")
        {
            textBoxDevices = AddRow("Device instances:", new TextBox { Name = "textBoxDevices" });
        }

        /// <summary>The list, with the blanks around its entries removed.</summary>
        public string AutoConnect
        {
            get { return string.Join(",", Entries(textBoxDevices.Text)); }
            set { textBoxDevices.Text = value ?? string.Empty; }
        }

        /// <summary>True when every entry of the list is a device instance.</summary>
        public static bool Check(string value)
        {
            int instance;
            return Entries(value ?? string.Empty).All(s => int.TryParse(s, out instance) && instance >= 0 && instance <= MaxInstance);
        }

        protected override bool Accept()
        {
            if (Check(textBoxDevices.Text)) return true;
            ShowError("@BACnetAutoConnect_Invalid");
            return false;
        }

        private static string[] Entries(string value)
        {
            return value.Trim().Length == 0 ? new string[0] : value.Split(',').Select(s => s.Trim()).ToArray();
        }
    }
}

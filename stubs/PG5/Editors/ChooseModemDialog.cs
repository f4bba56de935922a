/*
 * Stand-in for the maker's library ElveRo.PG5.ModemDialogs (not to be had): the dialog choosing the
 * modem model, from a list of common models or typed in.
 */
using System.Windows.Forms;

namespace ElveRo.PG5.ModemDialogs
{
    public class ChooseModemDialog : SmallDialog
    {
        private static readonly string[] Models =
        {
            "Standard modem (Hayes AT)", "Analog modem V.34", "Analog modem V.90", "ISDN terminal adapter",
            "GSM modem", "GPRS modem", "UMTS modem", "LTE modem"
        };

        private readonly ComboBox comboBoxModem;

        public ChooseModemDialog() : base("ChooseModemDialog", "Modem", "TPC_ChooseModemDialog")
        {
            comboBoxModem = AddRow("Modem:", new ComboBox { Name = "comboBoxModem", DropDownStyle = ComboBoxStyle.DropDown });
            comboBoxModem.Items.AddRange(Models);
        }

        public string ModemName
        {
            get { return comboBoxModem.Text.Trim(); }
            set { comboBoxModem.Text = value ?? string.Empty; }
        }

        public bool ReadOnly
        {
            get { return !comboBoxModem.Enabled; }
            set { comboBoxModem.Enabled = !value; }
        }
    }
}

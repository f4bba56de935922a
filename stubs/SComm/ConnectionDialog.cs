// Stand-in for the driver's connection dialog (PcdConnectionDialogEx2): the channel parameters of
// a tagPCDOPENDATA in a small WinForms form.
using System;
using System.Windows.Forms;

namespace ElveRo.SCommWrapper
{
    internal class ConnectionDialog : Form
    {
        private readonly TextBox channel = new TextBox();
        private readonly NumericUpDown port = Number();
        private readonly NumericUpDown device = Number();
        private readonly NumericUpDown protocol = Number();
        private readonly NumericUpDown timeout = Number();
        private readonly CheckBox pguMode = new CheckBox { Text = "PGU mode" };
        private tagPCDOPENDATA openData;

        internal ConnectionDialog(tagPCDOPENDATA openData)
        {
            this.openData = openData;
            Text = "Online Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            var table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, AutoSize = true };
            Row(table, "Channel", channel);
            Row(table, "Port", port);
            Row(table, "Station", device);
            Row(table, "Protocol", protocol);
            Row(table, "Timeout (ms)", timeout);
            Row(table, "", pguMode);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Row(table, "", new FlowLayoutPanel { Controls = { ok, cancel }, AutoSize = true });
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            channel.Text = openData.Channel ?? "";
            port.Value = openData.Port;
            device.Value = openData.Device;
            protocol.Value = openData.Protocol;
            timeout.Value = openData.Timeout;
            pguMode.Checked = openData.bPguMode;
        }

        /// <summary>The parameters as edited.</summary>
        internal tagPCDOPENDATA OpenData
        {
            get
            {
                openData.Channel = channel.Text;
                openData.Port = (int)port.Value;
                openData.Device = (int)device.Value;
                openData.Protocol = (int)protocol.Value;
                openData.Timeout = (int)timeout.Value;
                openData.bPguMode = pguMode.Checked;
                return openData;
            }
        }

        private static NumericUpDown Number()
        {
            return new NumericUpDown { Minimum = 0, Maximum = int.MaxValue };
        }

        private static void Row(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }
    }
}

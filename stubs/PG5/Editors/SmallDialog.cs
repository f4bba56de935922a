/*
 * Part of the stand-ins of the maker's dialog libraries (ModemDialogs, TimeZoneDaylightSavingTimeDialog,
 * BACnetAutoConnectDialog): the common frame of those small dialogs (rows of labelled controls,
 * OK / Cancel / Help). OK closes the dialog only when Accept() agrees.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElveRo.PG5.HelpManagement;
using ElveRo.PG5.LanguageManagement;

namespace ElveRo.PG5
{
    public class SmallDialog : Form
    {
        private readonly TableLayoutPanel body;
        private readonly FlowLayoutPanel buttons;
        private readonly string helpTopic;
        protected readonly LanguageManager languageManager;

        protected SmallDialog(string name, string title, string helpTopic)
        {
            Name = name;
            Text = title;
            this.helpTopic = helpTopic;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;

            body = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(8) };
            Button ok = new Button { Name = "buttonOK", Text = "OK" };
            Button cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button help = new Button { Name = "buttonHelp", Text = "Help" };
            ok.Click += (s, e) => { if (Accept()) DialogResult = DialogResult.OK; };
            help.Click += (s, e) => ShowHelp();
            HelpRequested += (s, e) => { ShowHelp(); e.Handled = true; };
            buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom, Padding = new Padding(8) };
            buttons.Controls.AddRange(new Control[] { cancel, ok, help });
            Controls.Add(body);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            languageManager = new LanguageManager(this);
        }

        public HelpManager HelpManager { get; set; }

        /// <summary>Adds a row with a label and a control.</summary>
        protected T AddRow<T>(string label, T control) where T : Control
        {
            control.Width = 320;
            body.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            body.Controls.Add(control);
            return control;
        }

        /// <summary>Called by OK: false keeps the dialog open.</summary>
        protected virtual bool Accept()
        {
            return true;
        }

        /// <summary>Shows a message key of the language file as an error.</summary>
        protected void ShowError(string messageKey)
        {
            languageManager.Show(this, messageKey, messageKey + "Title", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        protected override void OnLoad(EventArgs e)
        {
            languageManager.SetControlLanguage(this);
            // Sized from its rows and buttons: under Mono an auto-sized form with docked panels is 0 wide.
            ClientSize = new Size(Math.Max(body.PreferredSize.Width, buttons.PreferredSize.Width), body.PreferredSize.Height + buttons.PreferredSize.Height);
            base.OnLoad(e);
        }

        private void ShowHelp()
        {
            if (HelpManager != null) HelpManager.ShowTopic(this, helpTopic);
        }
    }
}

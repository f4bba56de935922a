#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.HelpManagement;

#endregion

namespace ElveRo.PG5.NetworkGroupsDialog
{
    partial class NetworkGroupsDialog
    {
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref LVHITTESTINFO lParam);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ListView listViewGroups;
        private System.Windows.Forms.ColumnHeader columnHeaderGroup;
        private System.Windows.Forms.ColumnHeader columnHeaderClient;
        private System.Windows.Forms.ColumnHeader columnHeaderServer;
        private System.Windows.Forms.GroupBox groupBoxGroup;
        private System.Windows.Forms.CheckBox checkBoxClient;
        private System.Windows.Forms.CheckBox checkBoxServer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Forms Designer generated code
   
        /// <summary>
        /// Initialize the user interface.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.listViewGroups = new System.Windows.Forms.ListView();
            this.columnHeaderGroup = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderClient = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderServer = new System.Windows.Forms.ColumnHeader();
            this.groupBoxGroup = new System.Windows.Forms.GroupBox();
            this.checkBoxServer = new System.Windows.Forms.CheckBox();
            this.checkBoxClient = new System.Windows.Forms.CheckBox();
            this.groupBoxGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonHelp.Location = new System.Drawing.Point(12, 350);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 6;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(201, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.Location = new System.Drawing.Point(120, 350);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // listViewGroups
            // 
            this.listViewGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewGroups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderGroup,
            this.columnHeaderClient,
            this.columnHeaderServer});
            this.listViewGroups.FullRowSelect = true;
            this.listViewGroups.GridLines = true;
            this.listViewGroups.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            new System.Windows.Forms.ListViewItem(new string[] {
                        "0",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "1",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "2",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "3",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "4",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "5",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "6",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "7",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "8",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "9",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "10",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "11",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "12",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "13",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "14",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "15",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "16",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "17",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "18",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "19",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "20",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "21",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "22",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "23",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "24",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "25",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "26",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "27",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "28",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "29",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "30",
                        "",
                        ""}, -1),
            new System.Windows.Forms.ListViewItem(new string[] {
                        "31",
                        "",
                        ""}, -1)});
            this.listViewGroups.Location = new System.Drawing.Point(13, 13);
            this.listViewGroups.MultiSelect = false;
            this.listViewGroups.Name = "listViewGroups";
            this.listViewGroups.Size = new System.Drawing.Size(162, 321);
            this.listViewGroups.TabIndex = 9;
            this.listViewGroups.UseCompatibleStateImageBehavior = false;
            this.listViewGroups.View = System.Windows.Forms.View.Details;
            this.listViewGroups.SelectedIndexChanged += new System.EventHandler(this.listViewGroups_SelectedIndexChanged);
            this.listViewGroups.DoubleClick += new System.EventHandler(this.listViewGroups_DoubleClick);
            // 
            // columnHeaderGroup
            // 
            this.columnHeaderGroup.Text = "Group";
            this.columnHeaderGroup.Width = 46;
            // 
            // columnHeaderClient
            // 
            this.columnHeaderClient.Text = "Client";
            this.columnHeaderClient.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeaderClient.Width = 40;
            // 
            // columnHeaderServer
            // 
            this.columnHeaderServer.Text = "Server";
            this.columnHeaderServer.Width = 43;
            // 
            // groupBoxGroup
            // 
            this.groupBoxGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxGroup.Controls.Add(this.checkBoxServer);
            this.groupBoxGroup.Controls.Add(this.checkBoxClient);
            this.groupBoxGroup.Location = new System.Drawing.Point(186, 8);
            this.groupBoxGroup.Name = "groupBoxGroup";
            this.groupBoxGroup.Size = new System.Drawing.Size(94, 67);
            this.groupBoxGroup.TabIndex = 10;
            this.groupBoxGroup.TabStop = false;
            this.groupBoxGroup.Text = "Group";
            // 
            // checkBoxServer
            // 
            this.checkBoxServer.Location = new System.Drawing.Point(14, 43);
            this.checkBoxServer.Name = "checkBoxServer";
            this.checkBoxServer.Size = new System.Drawing.Size(65, 15);
            this.checkBoxServer.TabIndex = 1;
            this.checkBoxServer.Text = "Server";
            this.checkBoxServer.Click += new System.EventHandler(this.checkBoxServer_Click);
            // 
            // checkBoxClient
            // 
            this.checkBoxClient.Location = new System.Drawing.Point(14, 20);
            this.checkBoxClient.Name = "checkBoxClient";
            this.checkBoxClient.Size = new System.Drawing.Size(65, 15);
            this.checkBoxClient.TabIndex = 0;
            this.checkBoxClient.Text = "Client";
            this.checkBoxClient.Click += new System.EventHandler(this.checkBoxClient_Click);
            // 
            // NetworkGroupsDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(292, 384);
            this.Controls.Add(this.groupBoxGroup);
            this.Controls.Add(this.listViewGroups);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(308, 420);
            this.Name = "NetworkGroupsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TCP/IP Network Groups";
            this.Load += new System.EventHandler(this.NetworkGroupsDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NetworkGroupsDialog_HelpRequested);
            this.groupBoxGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private struct POINT 
        {
            public int x;
            public int y;
        }

        private struct LVHITTESTINFO 
        {
            public POINT pt;
            public uint flags;
            public int iItem;
            public int iSubItem;
        }
    }
}

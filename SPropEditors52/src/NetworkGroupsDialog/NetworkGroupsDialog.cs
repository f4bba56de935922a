/*
 * Lets the user mark each of 32 network groups as client, server or both, and keeps the marks in
 * two 32-bit flag values where bit i belongs to list row i. On load, SetFlags spreads the flags
 * into "C" and "S" texts in the list's second and third columns. From then on those cell texts are
 * the only working state, and they are changed either by the checkboxes or by double-clicking a
 * cell. On OK, GetFlags packs the texts back into the flag fields unless the dialog is read-only.
 * Callers set ServerFlags, ClientFlags, ReadOnly and HelpManager before showing the dialog, and
 * read the flags after it returns OK.
 */
#region Using Directives

using System;
using System.Drawing;

using System.Windows.Forms;

using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.HelpManagement;

#endregion // Using Directives

namespace ElveRo.PG5.NetworkGroupsDialog
{
    public partial class NetworkGroupsDialog : Form, ILanguage
    {
        #region Variables

        LanguageManager languageManager;
        
        /// <summary>
        /// Bit i is set when group i is a server; SetFlags reads it at load and GetFlags rewrites
        /// it on OK.
        /// </summary>
        private int iServerFlags;
        private int iClientFlags;
        /// <summary>
        /// Row whose marks the checkboxes show and edit; it starts at 0, matching the row that Load
        /// selects.
        /// </summary>
        private int iSelectedIndex;
        private bool bReadOnly;

        private const string sHELPTOPIC = "TPC_NetworkGroupsDialog";
        private HelpManager helpManager = null;

        #endregion

        #region Constructor

        public NetworkGroupsDialog()
        {
            InitializeComponent();
            // SetLanguage touches the list columns, so it must run after InitializeComponent has
            // created them.
            SetLanguage();
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Must be set before the dialog loads; later changes are not shown in the list, since only
        /// Load calls SetFlags.
        /// </summary>
        public int ServerFlags
        {
            get { return iServerFlags; }
            set { iServerFlags = value; }
        }

        public int ClientFlags
        {
            get { return iClientFlags; }
            set { iClientFlags = value; }
        }

        public bool ReadOnly
        {
            get { return bReadOnly; }
            set { bReadOnly = value; }
        }

        public HelpManager HelpManager
        {
            set
            {
                helpManager = value;
            }
        }

        #endregion

        #region Flag Handling
        
        private void SetFlags()
        {
            int iClientFlags = this.iClientFlags;
            int iServerFlags = this.iServerFlags;

            // Tests the low bit of local copies and shifts them right once per row, so row i shows
            // bit i; e.g. client flags 5 (binary 101) mark rows 0 and 2 with "C". The copies leave
            // the fields unchanged, and 32 iterations reach every bit, including the sign bit.
            for (int i = 0; i < 32; i++)
            {
                listViewGroups.Items[i].SubItems[1].Text = ((iClientFlags & 1) > 0) ? "C" : String.Empty;
                listViewGroups.Items[i].SubItems[2].Text = ((iServerFlags & 1) > 0) ? "S" : String.Empty;
                iClientFlags >>= 1;
                iServerFlags >>= 1;
            }
        }

        #endregion

        #region Flag Handling

        /// <summary>
        /// This method gets the flags...
        /// </summary>
        private void GetFlags()
        {
            int iClientFlags = 0;
            int iServerFlags = 0;

            // Walks the rows from 31 down, ORing each mark into bit 0 and shifting left between
            // rows, so row 31 ends in bit 31 and row 0 in bit 0; e.g. marks on rows 0 and 2 give
            // 5. The break at row 0 skips the last shift, which would push every bit one place too
            // high.
            for (int i = 31; i >= 0; i--)
            {
                iClientFlags = ("C" == listViewGroups.Items[i].SubItems[1].Text) ? ((iClientFlags | 1)) : iClientFlags;
                iServerFlags = ("S" == listViewGroups.Items[i].SubItems[2].Text) ? ((iServerFlags | 1)) : iServerFlags;

                if (0 >= i)
                    break;

                iClientFlags <<= 1;
                iServerFlags <<= 1;
            }

            this.iClientFlags = iClientFlags;
            this.iServerFlags = iServerFlags;
        }

        #endregion

        #region Event Handling

        private void NetworkGroupsDialog_Load(object sender, EventArgs e)
        {
            SetFlags();
            // The selection handler skips the row equal to iSelectedIndex, which is already 0, so
            // the checkboxes for row 0 are set here directly.
            checkBoxClient.Checked = ("C" == listViewGroups.Items[0].SubItems[1].Text);
            checkBoxServer.Checked = ("S" == listViewGroups.Items[0].SubItems[2].Text);
            listViewGroups.Items[0].Selected = true;
            listViewGroups.Select();
            // In read-only mode the checkboxes are disabled and double-clicks are ignored, so the
            // list cannot be changed.
            if (this.bReadOnly)
            {
                checkBoxClient.Enabled = false;
                checkBoxServer.Enabled = false;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // When read-only, the flags keep the values the caller passed in.
            if (!this.bReadOnly)
                GetFlags();
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region ListView

        private void listViewGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The iSelectedIndex check skips re-selecting the same row, and the count check skips
            // the moment when nothing is selected between two selections.
            if ((0 < listViewGroups.SelectedItems.Count) && (iSelectedIndex != listViewGroups.SelectedIndices[0]))
            {
                groupBoxGroup.Text = languageManager.GetMessage("@NetworkGroups_Group") + " " + listViewGroups.SelectedItems[0].SubItems[0].Text;
                checkBoxClient.Checked = ("C" == listViewGroups.SelectedItems[0].SubItems[1].Text);
                checkBoxServer.Checked = ("S" == listViewGroups.SelectedItems[0].SubItems[2].Text);
                iSelectedIndex = listViewGroups.SelectedIndices[0];
            }
        }
        
        private void checkBoxClient_Click(object sender, EventArgs e)
        {
            // Click fires after Checked has toggled, so the new state is copied into the selected
            // row; Select then returns focus to the list.
            listViewGroups.Items[iSelectedIndex].SubItems[1].Text = checkBoxClient.Checked ? "C" : String.Empty;
            listViewGroups.Select();
        }

        private void checkBoxServer_Click(object sender, EventArgs e)
        {
            listViewGroups.Items[iSelectedIndex].SubItems[2].Text = checkBoxServer.Checked ? "S" : String.Empty;
            listViewGroups.Select();
        }

        private void listViewGroups_DoubleClick(object sender, EventArgs e)
        {
            if (this.bReadOnly)
                return;
            //The location of the mouse pointer in the ListView as a Point obj
            Point myPoint = listViewGroups.PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));

            //  Pass the mouse location to our HitTest function and get back
            //    the row and column number that contain this point.
            int iRow, iColumn;
            // Only a double-click on a Client or Server cell of the row already selected toggles
            // its mark; hits elsewhere, on the group number column or on another row, do nothing.
            if (!HitTest(myPoint, out iRow, out iColumn))
                return;

            if (iRow != iSelectedIndex)
                return;

            if (iColumn == 0)
                return;

            string sNewText = String.Empty;
            CheckBox checkBoxColumn = null;

            if (iColumn == 1)
            {
                sNewText = "C";
                checkBoxColumn = checkBoxClient;
            }
            else if (iColumn == 2)
            {
                sNewText = "S";
                checkBoxColumn = checkBoxServer;
            }

            // Toggles the cell: an existing mark is cleared and an empty cell gets the column's
            // letter, then the matching checkbox follows so both views agree.
            sNewText = (!String.IsNullOrEmpty(listViewGroups.Items[iRow].SubItems[iColumn].Text)) ? String.Empty : sNewText;

            listViewGroups.Items[iRow].SubItems[iColumn].Text = sNewText;
            checkBoxColumn.Checked = !String.IsNullOrEmpty(sNewText);
        }

        // Does a hit test on the listView
        private bool HitTest(Point hitPoint, out int iRow, out int iColumn)
        {
            //  Initialize the row and column that we are returning to -1.
            //    This will tell the calling code if we didn't hit a cell.
            iRow = iColumn = -1;
            // Stays false, with row and column left at -1, unless the message succeeds and the
            // returned flags pass both mask tests.
            bool retVal = false;

            LVHITTESTINFO myHittestinfo = new LVHITTESTINFO();

            // The point that's passed back from this function contains the mouse location.
            //  I need to put this location into a format that Windows will understand!
            myHittestinfo.pt.x = hitPoint.X;
            myHittestinfo.pt.y = hitPoint.Y;

            //  Call the LVM_SUBITEMHITTEST message, and pass in the myHittestinfo variable.
            if (SendMessage(listViewGroups.Handle, 0x1039, 0, ref myHittestinfo) != -1)
            {
                //  Take all the data that's been filled in the myHittestinfo structure and 
                //   get ready to return it to the calling code.
                uint flags = myHittestinfo.flags;
                bool bOnItem = ((flags & 0x0E) != 0);
                bool bNowhere = ((flags & 0x01) != 0);

                if (bOnItem && !bNowhere)
                {
                    iRow = myHittestinfo.iItem;
                    iColumn = myHittestinfo.iSubItem;
                    retVal = true;
                }
            }
            return retVal;
        }

        #endregion
        
        #region Multi-Language Support

        public void SetLanguage()
        {
            // Creates the language manager on the first call and reuses it afterwards; the
            // selection handler also uses it for the group box caption.
            if (null == languageManager)
                languageManager = new LanguageManager(this);
            languageManager.SetControlLanguage(this);

            listViewGroups.Columns[ 0 ].Text = languageManager.GetMessage( "@NetworkGroups_ColumnTitle0" );
			// A width of -2 sizes each column to fit its translated header text.
			listViewGroups.Columns[ 0 ].Width = -2;
            listViewGroups.Columns[ 1 ].Text = languageManager.GetMessage( "@NetworkGroups_ColumnTitle1" );
			listViewGroups.Columns[ 1 ].Width = -2;
            listViewGroups.Columns[ 2 ].Text = languageManager.GetMessage( "@NetworkGroups_ColumnTitle2" );
			listViewGroups.Columns[ 2 ].Width = -2;
        }

        #endregion

        #region Help

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Without a help manager, both the button and F1 do nothing.
            if (helpManager == null) return;
            helpManager.ShowTopic(this, sHELPTOPIC);
        }

        private void NetworkGroupsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (helpManager == null) return;
            helpManager.ShowTopic(this, sHELPTOPIC);
            // Marks the event handled so the help request is not passed on to the parent control.
            hlpevent.Handled = true;
        }

        #endregion
    }
}

/*
 * Edits a fixed-length list of address, mask and description triples passed in through the three
 * public arrays. The length of ipList sets the number of rows. On load, one row is built per array
 * index, and each editable cell is wired to ValidateMethod for checks while editing. validateData
 * rechecks every cell, colours failures red and writes a summary into the status box. CSV import
 * changes only the cells and CSV export reads only the cells; the arrays are written back only by
 * the OK handler, and only once validation passes. ipList, maskList and descList must be set
 * before the form loads, and DeviceFilePath before either CSV command is used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;

using ElveRo.PG5.HelpManagement;
using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.CSV;

namespace ElveRo.PG5.NetIPCtrlListDialog
{
    public partial class NetIPCtrlListDialog : Form, ILanguage
    {
        #region Column Name enum

        /// <summary>
        /// Cell positions within a row. Index 0 is the button cell and 1 the row number, so the
        /// editable data starts at 2. These are the values used for the Cells lookups and the index
        /// that ValidateMethod switches on.
        /// </summary>
        private enum Column 
        { 
            Button = 0, 
            Number = 1, 
            Ip = 2,
            Mask = 3,
            Description = 4 
        };

        #endregion
        #region fields

        #region Help

        /// <summary>
        /// Topic key passed to HelpManager by both the Help button and F1.
        /// </summary>
        private const string sHELPTOPIC = "TPC_NetIPCtrlListDialog";

        #endregion

        #region Regular Expressions

        /// Regex to check an IP
        readonly Regex ValidIpRe = new Regex(@"^([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])$");
        /// Regex to detect an empty IP
        readonly Regex EmptyIpRe = new Regex(@"^0{1,3}\.0{1,3}\.0{1,3}\.0{1,3}$");
        /// Regex to detect an invalid mask
        readonly Regex InvalidMaskRe = new Regex(@"^0{1,3}\.0{1,3}\.0{1,3}\.0{1,3}$");

        #endregion

        #region CSV Constants
        /// <summary>
        /// The same separator and qualifier are used for export and import, so an exported file
        /// reads back into the same three columns.
        /// </summary>
        const char csvSeparator   = ';';
        const char csvQualifier   = '\"';
        #endregion

        #region Description Constants
        /// <summary>
        /// Maximum description length in characters, checked by both ValidateMethod and
        /// validateData; a 32-character description is marked red and blocks OK.
        /// </summary>
        const int DescriptionSize = 31;
        #endregion

        #region Property fields
        /// <summary>
        /// The ip list in string format
        /// </summary>
        public string[] ipList { get; set; }

        /// <summary>
        /// The mask list in string format
        /// </summary>
        public string[] maskList { get; set; }

        /// <summary>
        /// The description list in string format
        /// </summary>
        public string[] descList { get; set; }

        /// <summary>
        /// The HelpManager
        /// </summary>
        public HelpManager HelpManager { private get; set; }


        /// <summary>
        /// The LanguageManager
        /// </summary>
        public LanguageManager LanguageManager { get; private set; }

        /// <summary>
        /// Its directory becomes the starting folder of the CSV dialogs; an empty string falls back
        /// to the projects directory.
        /// </summary>
        public string DeviceFilePath { get; set; }

        /// <summary>
        /// When true, OK asks for confirmation if every address in the list is empty.
        /// </summary>
        public bool isWhiteList { get; set; }

        #endregion

        #endregion

        #region ctor
        /// <summary>
        /// Default ctor
        /// </summary>
        public NetIPCtrlListDialog()
        {
            // The controls are created before SetLanguage runs, so they exist when it is applied
            // to the form.
            InitializeComponent();
            //
            // initialise language
            //
            SetLanguage();
            // Defaults to no empty-list warning unless the caller sets it to true.
            isWhiteList = false;
        }
        #endregion

        #region Validation methods

        /// <summary>
        /// Validade the IP address
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool Check(string value)
        {
            return (true);
        }


        #endregion

        #region Language Management

        #region OnHelpRequested

        /// <summary>
        /// Sends F1 to the same handler as the Help button; marking the event handled stops it from
        /// reaching parent controls.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            hevent.Handled = true;
            buttonHelp_Click(this, hevent);
        }
        #endregion

        #region buttonHelp_Click

        /// <summary>
        /// Bring up help topic when Help button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // With no HelpManager assigned, both Help and F1 do nothing.
            if (null == HelpManager) return;
            HelpManager.ShowTopic( this, sHELPTOPIC );
        }

        #endregion

        #region SetLanguage
        /// <summary>
        /// Set up language handler
        /// </summary>
        public void SetLanguage()
        {
            // An existing manager is reused, so repeated calls do not replace it; the setter is
            // private, so this is the only place it is assigned.
            if (LanguageManager == null)
            {
                // No language manager assigned, create a standard language manager
                // that will look for a language folder for any place where a resource
                // is present
                LanguageManager = new ElveRo.PG5.LanguageManagement.LanguageManager(this);
            }
            LanguageManager.SetControlLanguage(this);
        }
        #endregion

        #endregion
        #region List view management
        private void NetIPCtrlListDialog_Load(object sender, EventArgs e)
        {
            m_listView.ListMode = true;
            // Column headers come from the language manager; the widths are in pixels.
            m_listView.Columns.Add(LanguageManager.GetMessage("@NetIPCtrlListDialog_Nbr"), 30);
            m_listView.Columns.Add(LanguageManager.GetMessage("@NetIPCtrlListDialog_IP"), 100);
            m_listView.Columns.Add(LanguageManager.GetMessage("@NetIPCtrlListDialog_Mask"), 100);
            m_listView.Columns.Add(LanguageManager.GetMessage("@NetIPCtrlListDialog_Description"),400);
            // ipList, maskList and descList should all have same length
            for (int n = 0; n < ipList.Length; n++)
            {
                // convert empty ip to 0.0.0.0
                if (EmptyIpRe.IsMatch(ipList[n]))
                    ipList[n] = "0.0.0.0";
                // Add a node for this row
                TreeListView.Node curNode = m_listView.Nodes.Add(String.Format("{0,2}",n));
                // Add first cell
                TreeListView.Node.Cell curIp = curNode.Cells.Add(ipList[n]);
                // All three cells share one validator, which tells them apart by the column index
                // it receives.
                curIp.Editor = TreeListView.Editor.TextBox;
                curIp.ValidateMethod += new TreeListView.Node.Cell.ValidateDelegate(this.ValidateMethod);
                // Add second cell
                TreeListView.Node.Cell curMask = curNode.Cells.Add(maskList[n]);
                curMask.Editor = TreeListView.Editor.TextBox;
                curMask.ValidateMethod += new TreeListView.Node.Cell.ValidateDelegate(this.ValidateMethod);
                // Add third cell
                TreeListView.Node.Cell curDesc = curNode.Cells.Add(descList[n]);
                curDesc.Editor = TreeListView.Editor.TextBox;
                curDesc.ValidateMethod += new TreeListView.Node.Cell.ValidateDelegate(this.ValidateMethod);
            }
            //
            // Internationalisation of Menus
            //
            loadCSVToolStripMenuItem.Text = LanguageManager.GetMessage("@NetIPCtrlListDialog_MenuLoad");
            // The menu texts are localized here because the designer only sets fixed English
            // defaults.
            saveCSVToolStripMenuItem.Text = LanguageManager.GetMessage("@NetIPCtrlListDialog_MenuSave");
            validateToolStripMenuItem.Text = LanguageManager.GetMessage("@NetIPCtrlListDialog_MenuVerify");

            // List view requires a call back method for directing status bar messages
            m_listView.StatusBarMessageMethod += new TreeListView.StatusBarMessageDelegate(StatusBarMessageMethod);

            // Validate the first set of data
            validateData();
            // Positions some focus on the list view
            m_listView.Focus();
        }



        #endregion
        #region OK button
        /// <summary>
        /// Copy data back to strings when OK button pressed
        /// if OK button not pressed then data not changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            //
            // Do not allow any change if data invalid any time OK pressed
            //
            if (!validateData())
            {
                // The dialog stays open so the red cells can be corrected.
                return;
            }

            // Stays true only if every row's address matches the empty pattern, whatever its mask
            // or description.
            bool isEmptyWhiteList = true;   // inspect if the whitelist is empty

            TreeListView.NodeCollection nodes = m_listView.Nodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeListView.Node.Cell cellNr   = nodes[i].Cells[(int)Column.Number];
                TreeListView.Node.Cell cellIP   = nodes[i].Cells[(int)Column.Ip];
                // Convert empty ip to the shorthand 0.0.0.0
                if (EmptyIpRe.IsMatch(cellIP.Text))
                {
                    cellIP.Text = "0.0.0.0";
                }
                else 
                    isEmptyWhiteList = false;

            }

            // Check if the whitelist is empty
            if (isWhiteList && isEmptyWhiteList)
            {
                // Show a warning message
                string title = LanguageManager.GetMessage("@NetIPCtrlListDialog_WhiteList_Empty_title");
                // Cancel is the default button, so pressing Enter on the warning keeps the dialog
                // open; only an explicit OK lets the empty allow-list through.
                if (MessageBox.Show(LanguageManager.GetMessage("@NetIPCtrlListDialog_WhiteList_Empty"), title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                    return;
            }
            //
            // Now copy data to output strings, only once the list is accepted
            //
            // Rows map one-to-one onto array indices, because Load built exactly one row per
            // element of ipList.
            for (int i = 0; i < nodes.Count; i++)
            {
                ipList[i] = nodes[i].Cells[(int)Column.Ip].Text;
                maskList[i] = nodes[i].Cells[(int)Column.Mask].Text;
                descList[i] = nodes[i].Cells[(int)Column.Description].Text;
            }
            // Set only once accepted: under Mono a result once set closes the form, even when reset to None.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Validate method that is called everytime an attempt is made to change an edit cell
        /// </summary>
        /// <param name="value"></param>
        /// <param name="tag"></param>
        /// <param name="index"></param>
        /// <param name="bModified"></param>
        /// <returns></returns>
        string ValidateMethod(ref object value, object tag, int index, bool bModified)
        {
            // A null return means the value is accepted; otherwise the localized error text is
            // returned to the list view.
            string status = null;
            // Validate the IP address
            if (value is string)
            {
                bool isValid = true;
                string sValue = value as string;
                // The red or black colour is applied to the list view's focused cell, not to a
                // cell passed in as a parameter.
                TreeListView.Node.Cell focusedCell = m_listView.FocusedCell;
                switch (index)
                {
                    case (int)Column.Ip:
                        isValid = ValidIpRe.IsMatch(sValue);
                        if (!isValid)
                            status = LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgDataErrorIP");
                        break;
                    case (int)Column.Mask:
                        isValid = ValidIpRe.IsMatch(sValue) && !(InvalidMaskRe.IsMatch(sValue));
                        if (!isValid)
                            status = LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgDataErrorMask");
                        break;
                    case (int)Column.Description:
                        // Only the length is limited; any characters are accepted.
                        isValid = sValue.Length <= DescriptionSize;
                        if (!isValid)
                            status = LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgDataErrorDesc");
                        break;
                }
                // Resets the colour to black on success, so a corrected cell stops showing red.
                focusedCell.ForeBrush = isValid ? Brushes.Black : Brushes.Red;
            }
            return status;
        }
        #endregion
        #region Validate

        /// <summary>
        /// Method used to validate data as user moves out of cells validation function for each cell
        /// is active. This method catches errors where a user switches immediately from one menu to another.
        /// </summary>
        /// <returns>True if correct, false if not correct</returns>
        bool validateData()
        {
            bool bValidData = true; // Return value for whole method
            // One message slot per column, so each kind of error is listed once however many rows
            // fail; for example, three bad masks still produce a single mask line.
            string[] dataError ={ string.Empty, string.Empty, string.Empty };
            // Get the nodes, this is the starting place for all rows of data
            TreeListView.NodeCollection nodes = m_listView.Nodes;
            //
            // For each Node and for each Cell validate the data in the cell and validate whether
            // valid or not. First validate the range and then look for the "Brush"
            //
            for (int n = 0; n < nodes.Count; n++)
            {
                // Only the three editable columns are checked; the default branch below is never
                // reached with this set.
                foreach (Column col in new Column[]{Column.Ip, Column.Mask, Column.Description})
                {
                    TreeListView.Node.Cell cell = nodes[n].Cells[(int)col];
                    string sValue = cell.Text;
                    bool isValid = true; // Value of validity
                    switch (col)
                    {
                        case Column.Ip:
                            isValid = ValidIpRe.IsMatch(sValue);
                            if ((!isValid) && (dataError[0].Length == 0))
                                dataError[0] = LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgDataErrorIP");
                            break;
                        case Column.Mask:
                            isValid = ValidIpRe.IsMatch(sValue) && !(InvalidMaskRe.IsMatch(sValue));
                            if ((!isValid) && (dataError[1].Length == 0))
                                dataError[1] = LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgDataErrorMask"); 
                            break;
                        case Column.Description:
                            isValid = sValue.Length <= DescriptionSize;
                            if ((!isValid) && (dataError[2].Length == 0))
                                dataError[2] = LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgDataErrorDesc");
                            break;
                        default:
                            continue;
                    }
                    //
                    // Set red text if error detected.
                    //
                    if (isValid)
                        cell.ForeBrush = Brushes.Black;
                    else
                    {
                        // One bad cell makes the whole result false, but the loops continue so
                        // that every bad cell is coloured.
                        cell.ForeBrush = Brushes.Red;
                        bValidData = false;
                    }
                }
            }
            #region Data Error status bar
            // When all cells are valid this stays empty, so the text assigned below clears any
            // earlier error summary.
            StringBuilder sb = new StringBuilder();
            //
            // Report the errors that have been found
            //
            foreach (string s in Array.FindAll(dataError, s => s.Length > 0))
            {
                // Each column's message gets its own line, and a general error note is appended
                // after them.
                sb.Append(s + "\r\n");
            }
            if (sb.Length > 0)
            {
                sb.Append(LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgDataError"));
            }
            //
            // Error message on the listview
            //
            txtStatus.ForeColor = Color.Red;
            txtStatus.BackColor = this.txtStatus.BackColor;
            txtStatus.Text = sb.ToString();
            // Forces an immediate repaint, so the colours and status show before any dialog or
            // return that follows.
            this.Update();
            #endregion
            //
            // End validation
            //
            return (bValidData);
        }
        #endregion
        #region Import and Export CSV file
        #region saveCSVToolStripMenuItem_Click
        /// <summary>
        /// Validation runs first, so a table with red cells is never exported.
        /// </summary>
        private void saveCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Validate before the save
            if (!validateData()) return;
            //
            // Initial directory is the config directory
            //
            string sInitialDirectory = (DeviceFilePath.Length > 0) ?
                                Path.GetDirectoryName(DeviceFilePath) :
                                LanverexLib.GetLanverexPG5ProjectsDirectory();
            //
            // bring up a dialog box for saving
            //
            using SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Filter = LanguageManager.GetMessage("@NetIPCtrlListDialog_FileFilter"),
                FilterIndex = 0,
                Title = LanguageManager.GetMessage("@NetIPCtrlListDialog_Save"),
                InitialDirectory = sInitialDirectory,
                FileName = "IP_Filter_List.csv",
                OverwritePrompt=true
            };
            // Closing the dialog without choosing a file writes nothing.
            if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
            //
            // Save to that file
            //
            CSVWriter writer = null;
            try
            {
                // Create the csv file
                writer = new CSVWriter(new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.Read), csvSeparator, csvQualifier);

                // Write heading
                writer.WriteLine(new string[] { LanguageManager.GetMessage("@NetIPCtrlListDialog_IP"),
                    LanguageManager.GetMessage("@NetIPCtrlListDialog_Mask"),
                    LanguageManager.GetMessage("@NetIPCtrlListDialog_Description") }, false);
                // Write data
                TreeListView.NodeCollection nodes = m_listView.Nodes;
                for (int i = 0; i < nodes.Count; i++)
                {
                    TreeListView.Node.Cell cellNr   = nodes[i].Cells[(int)Column.Number];
                    TreeListView.Node.Cell cellIP   = nodes[i].Cells[(int)Column.Ip];
                    TreeListView.Node.Cell cellMask = nodes[i].Cells[(int)Column.Mask];
                    TreeListView.Node.Cell cellDesc = nodes[i].Cells[(int)Column.Description];
                    // Only address, mask and description are written; the row number is not saved.
                    writer.WriteLine(new string[] { cellIP.Text, cellMask.Text, cellDesc.Text }, false);
                }
            }
            catch (IOException ex)
            {
                // Only IOException is caught here and reported with the file system's message;
                // other exceptions propagate.
                MessageBox.Show(ex.Message, LanguageManager.GetMessage("@NetIPCtrlListDialog_SaveError"));
                return;
            }
            finally
            {
                // Disposing the writer in finally runs on success and on error.
                if (writer != null) writer.Dispose();
            }
        }

        #endregion

        #region loadCSVToolStripMenuItem_Click
        /// <summary>
        /// Fills the existing rows from a CSV file, never adding or removing rows. Leftover rows
        /// are reset to empty defaults, extra lines are dropped with a warning, and the result is
        /// then revalidated. The arrays are left unchanged until OK.
        /// </summary>
        private void loadCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Number of ip filter available for that device
            int NumberOfIpFilter = this.ipList.Length;

            //
            // Initial directory is the ip filter directory
            //
            string sInitialDirectory = (DeviceFilePath.Length > 0) ?
                                Path.GetDirectoryName(DeviceFilePath) :
                                LanverexLib.GetLanverexPG5ProjectsDirectory();
            //
            // bring up a dialog box for opening
            //
            using OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                Filter = LanguageManager.GetMessage("@NetIPCtrlListDialog_FileFilter"),
                FilterIndex = 0,
                Title = LanguageManager.GetMessage("@NetIPCtrlListDialog_Open"),
                InitialDirectory = sInitialDirectory,
                FileName = "IP_Filter_List.csv",
                CheckFileExists = true
            };
            if (openFileDialog.ShowDialog() != DialogResult.OK) return;
            //
            // open the csv file
            //
            bool bTooMany = false;
            CSVReader reader = null;
            try
            {
                // Read the csv file
                reader = new CSVReader(new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), csvSeparator, csvQualifier, true);
                // Each element is one CSV line already split into fields.
                IEnumerable<string[]> lines = reader.Lines();
                TreeListView.NodeCollection nodes = m_listView.Nodes;
                int i = 0;
                foreach (string[] lineIn in lines)
                {
                    // The counter starts at the row count and drops once per line read; when it
                    // reaches zero and another line remains, the import stops. For example, with
                    // 10 rows and 12 lines, the first 10 lines are used and the 11th sets
                    // bTooMany.
                    if (NumberOfIpFilter <= 0) // Too many ip filter configured for that device
                    {
                        bTooMany = true;
                        break;
                    }
                    nodes[i].Cells[(int)Column.Ip].Text   = (lineIn.Length > 0) ? lineIn[0] : "0.0.0.0";
                    nodes[i].Cells[(int)Column.Mask].Text = (lineIn.Length > 1) ? lineIn[1] : "255.255.255.255";
                    nodes[i].Cells[(int)Column.Description].Text   = (lineIn.Length > 2) ? lineIn[2] : "";
                    i++;
                    NumberOfIpFilter--;
                }
                // Empty the remaining ip filter that have not been attributed
                while (NumberOfIpFilter > 0)
                {
                    nodes[i].Cells[(int)Column.Ip].Text          = "0.0.0.0";
                    nodes[i].Cells[(int)Column.Mask].Text        = "255.255.255.255";
                    nodes[i].Cells[(int)Column.Description].Text = "";
                    i++;
                    NumberOfIpFilter--;
                }
            }
            catch (IOException ex)
            {
                // After a read error the rows may be partly overwritten, and this return skips the
                // revalidation below.
                MessageBox.Show(ex.Message, LanguageManager.GetMessage("@NetIPCtrlListDialog_OpenError"));
                return;
            }
            finally
            {
                // The reader is disposed on both success and error.
                if (reader != null) 
                    reader.Dispose();
            }
            // Validate the csv file
            validateData();
            // Show too many ip filter warning
            if (bTooMany) MessageBox.Show(string.Format(LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgTooMany"), this.ipList.Length),
                LanguageManager.GetMessage("@NetIPCtrlListDialog_MsgTooManyTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion

        #region validateToolStripMenuItem_Click
        /// <summary>
        /// Lets the user recheck the whole table on demand, refreshing the colours and status text.
        /// </summary>
        private void validateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            validateData();
        }
        #endregion
        #endregion
        #region StatusBarMessageMethod
        /// <summary>
        /// Call back method for dealing with messages to status bar
        /// </summary>
        /// <param name="sMessage"></param>
        /// <param name="bError"></param>
        void StatusBarMessageMethod(string sMessage, bool bError)
        {
            //
            // Error message on the listview
            //
            txtStatus.ForeColor = bError?Color.Red:Color.Black;
            txtStatus.BackColor = this.txtStatus.BackColor;
            // Shows list-view messages in black, or in red for errors, replacing whatever
            // validateData last wrote.
            txtStatus.Text = sMessage;
        }
        #endregion

    }
}

/*
 * Shows a modal dialog for editing one FTP user: a name, a password, a single owning group held as
 * one bit value, and a bit mask of groups whose files the user may reach. The caller sets the
 * properties before showing the form, and OnShown copies those values into the controls exactly
 * once. Only after that are the change handlers attached, so that from then on _iGroupeId and
 * _iRightAccess follow the user's clicks. The name and password boxes drop disallowed characters
 * as the user types. A strength label and the OK button react to the input, and OK asks for
 * confirmation before closing when the password is weak.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using ElveRo.PG5.HelpManagement;
using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.PasswordEval;
using EventArgsData = ElveRo.PG5.FtpServerUserNameFullDialog.EventArgsData;

#endregion

namespace ElveRo.PG5.FtpServerUserNameDialog
{
    /// <summary>
    /// Also serves as the base of the full dialog, which the constructor recognises by its runtime
    /// type name.
    /// </summary>
    public class FtpServerUserNameDialog : Form, ILanguage
    {
        #region Fields

        private LanguageManager _languageManager;

        /// <summary>
        /// When true, OnShown disables the name, password and both group boxes after loading the
        /// values, so the dialog only displays them.
        /// </summary>
        private bool _bReadOnly;
        /// <summary>
        /// Stored form of LengthMax: 1 means no limit, any other value is halved to give each text
        /// box its maximum length.
        /// </summary>
        private int _iLengthMax;
        /// <summary>
        /// Holds one of the bit values 1, 2, 4 … 128 carried in the radio buttons' Tags; 16 matches
        /// the designer, which checks Group 1 by default.
        /// </summary>
        private int _iGroupeId = 16;
        /// <summary>
        /// Bit mask using the checkbox Tags as bits; the default 16 matches the designer's checked
        /// and locked Group 1 box.
        /// </summary>
        private int _iRightAccess = 16;
        private bool _isNewUser;
        private readonly bool _isFullDialog;
        /// <summary>
        /// Background colours indexed by _pwdEvalCat from 0 (weakest, red) to 4 (strongest, green).
        /// </summary>
        readonly Color[] _pwdBackColor = { Color.FromArgb(255, 0x3F, 0x3F), Color.FromArgb(255, 0x9F, 0x3F), Color.FromArgb(255, 0xFF, 0x3F), Color.FromArgb(0x9F, 255, 0x3F), Color.FromArgb(0x3F, 255, 0x3F) };
        /// <summary>
        /// Text colours for the same five categories, darker shades of the matching background
        /// colours.
        /// </summary>
        readonly Color[] _pwdForeColor = { Color.FromArgb(0x3F, 0x00, 0x00), Color.FromArgb(0x3F, 0x1F, 0x00), Color.FromArgb(0x3F, 0x3F, 0x00), Color.FromArgb(0x1F, 0x3F, 0x00), Color.FromArgb(0x00, 0x3F, 0x00) };

        private System.ComponentModel.Container components;
        Button buttonHelp;
        Button buttonCancel;
        Button buttonOK;
        GroupBox groupBoxGroup;
        TextBox textBoxUserName;
        TextBox textBoxPassword;
        Label labelUserName;
        Label labelPassword;
        GroupBox groupBoxRightAccess;
        RadioButton radioButtonConfig;
        RadioButton radioButtonPLCG;
        RadioButton radioButtonDownload;
        RadioButton radioButtonUserGroup4;
        RadioButton radioButtonUserGroup3;
        RadioButton radioButtonUserGroup2;
        RadioButton radioButtonUserGroup1;
        RadioButton radioButtonWEB;
        CheckBox checkBoxUserGroup1;
        CheckBox checkBoxWEB;
        CheckBox checkBoxDownload;
        CheckBox checkBoxConfig;
        CheckBox checkBoxPLCG;
        RadioButton radioButtonRW;
        RadioButton radioButtonRO;
        private CheckBox checkBoxUserGroup4;
        private CheckBox checkBoxUserGroup3;
        private CheckBox checkBoxUserGroup2;
        GroupBox groupBoxAccessType;
        private Label labelPasswordEval;
        private Label labelUserNameEval;
        private Label labelStrength;
        /// <summary>
        /// Last strength category computed, from 0 to 4; buttonOK_Click reads it to decide whether
        /// to warn.
        /// </summary>
        private int _pwdEvalCat;

        #endregion Fields
        
        #region Constructors

        public FtpServerUserNameDialog()
        {
            InitializeComponent();
            Shown += OnShown;
            SetLanguage();
            // Set from the runtime type, so only a subclass with exactly that name keeps the PLC,
            // Config and Download controls.
            _isFullDialog = GetType().Name == "FtpServerUserNameFullDialog";
        }

        #endregion Constructors
        
        #region Event Handling

        private void OnShown(object sender, EventArgs e)
        {
            // Runs only on the first display, because it also wires handlers that must not be
            // attached twice.
            Shown -= OnShown;

            // A user counts as new when no name was preset through UserName; SetLabelUserNameEval
            // uses this to choose between the "new" and "removed" messages.
            _isNewUser = string.IsNullOrEmpty(textBoxUserName.Text);

            if (!_isFullDialog)
            {
                radioButtonDownload.Visible = false;
                radioButtonConfig.Visible = false;
                radioButtonPLCG.Visible = false;
                checkBoxDownload.Visible = false;
                checkBoxConfig.Visible = false;
                checkBoxPLCG.Visible = false;

                // The reduced dialog cannot show the PLC, Config or Download groups. A user in one
                // of them is moved to Group 1, and that group's access bit is set, because the
                // Group 1 box becomes checked and locked.
                if (_iGroupeId == 1 ||
                    _iGroupeId == 2 ||
                    _iGroupeId == 4)
                {
                    _iGroupeId = 16;

                    _iRightAccess |= 0x10;
                }
                // Clears bits 1, 2 and 4. Example: group 2 with rights 0x07 becomes group 16 with
                // (0x07 | 0x10) & 0xF8 = 0x10.
                _iRightAccess &= 0xF8;

                // With the designer positions this is 88 − 65 = 23 pixels, the height of the
                // hidden radio row. The group box shrinks by that amount and the box below moves
                // up to close the gap.
                int nHeightDiff = radioButtonConfig.Location.Y - radioButtonWEB.Location.Y;
                groupBoxGroup.Size = new Size(groupBoxGroup.Size.Width, groupBoxGroup.Size.Height - nHeightDiff);
                groupBoxRightAccess.Location = new Point(groupBoxRightAccess.Location.X, groupBoxRightAccess.Location.Y - nHeightDiff);

                // Again 88 − 65 = 23 for the hidden checkbox row. The form shrinks by both gaps
                // together, 46 pixels with the designer layout.
                int nHeightDiffAccess = (checkBoxConfig.Location.Y - checkBoxWEB.Location.Y);
                groupBoxAccessType.Location = new Point(groupBoxAccessType.Location.X, groupBoxAccessType.Location.Y - nHeightDiffAccess );
                groupBoxRightAccess.Size = new Size(groupBoxRightAccess.Size.Width, groupBoxRightAccess.Size.Height - nHeightDiffAccess);
                Size = new Size(Size.Width, Size.Height - nHeightDiffAccess - nHeightDiff);
            }

            // Preset text longer than half of LengthMax is truncated. Example: LengthMax 40 keeps
            // at most 20 characters in each box.
            if (LengthMax > 0 && textBoxUserName.Text.Length > LengthMax / 2) textBoxUserName.Text = textBoxUserName.Text.Substring(0, LengthMax / 2);
            if (LengthMax > 0 && textBoxPassword.Text.Length > LengthMax / 2) textBoxPassword.Text = textBoxPassword.Text.Substring(0, LengthMax / 2);

            // When _iLengthMax is 1 or 0 this gives 0, which a WinForms TextBox treats as its
            // largest allowed length.
            textBoxUserName.MaxLength = _iLengthMax / 2;
            textBoxPassword.MaxLength = _iLengthMax / 2;

            if (textBoxUserName.Text.Length == 0)
            {
                textBoxPassword.Enabled = false;
                groupBoxGroup.Enabled = false;
                groupBoxRightAccess.Enabled = false;
            }
            else
            {
                textBoxPassword.Enabled = true;
                groupBoxGroup.Enabled = true;
                groupBoxRightAccess.Enabled = true;

                // Exactly one radio matches the group bit. Its access checkbox is disabled, so the
                // user's own group cannot be unticked by hand.
                bool bIsGroup = _iGroupeId == 1;
                radioButtonPLCG.Checked = bIsGroup;
                checkBoxPLCG.Enabled = !bIsGroup;

                bIsGroup = _iGroupeId == 2;
                radioButtonConfig.Checked = bIsGroup;
                checkBoxConfig.Enabled = !bIsGroup;

                bIsGroup = _iGroupeId == 4;
                radioButtonDownload.Checked = bIsGroup;
                checkBoxDownload.Enabled = !bIsGroup;

                bIsGroup = _iGroupeId == 8;
                radioButtonWEB.Checked = bIsGroup;
                checkBoxWEB.Enabled = !bIsGroup;

                bIsGroup = _iGroupeId == 16;
                radioButtonUserGroup1.Checked = bIsGroup;
                checkBoxUserGroup1.Enabled = !bIsGroup;

                bIsGroup = _iGroupeId == 32;
                radioButtonUserGroup2.Checked = bIsGroup;
                checkBoxUserGroup2.Enabled = !bIsGroup;

                bIsGroup = _iGroupeId == 64;
                radioButtonUserGroup3.Checked = bIsGroup;
                checkBoxUserGroup3.Enabled = !bIsGroup;

                bIsGroup = _iGroupeId == 128;
                radioButtonUserGroup4.Checked = bIsGroup;
                checkBoxUserGroup4.Enabled = !bIsGroup;

                // These writes happen before the CheckedChanged handlers are attached, so loading
                // the values does not add the Tags into _iRightAccess a second time.
                checkBoxPLCG.Checked = (_iRightAccess & 1) != 0;
                checkBoxConfig.Checked = (_iRightAccess & 2) != 0;
                checkBoxDownload.Checked = (_iRightAccess & 4) != 0;
                checkBoxWEB.Checked = (_iRightAccess & 8) != 0;
                checkBoxUserGroup1.Checked = (_iRightAccess & 16) != 0;
                checkBoxUserGroup2.Checked = (_iRightAccess & 32) != 0;
                checkBoxUserGroup3.Checked = (_iRightAccess & 64) != 0;
                checkBoxUserGroup4.Checked = (_iRightAccess & 128) != 0;
            }

            textBoxUserName.TextChanged += OnUserNameChanged;
            textBoxPassword.TextChanged += OnPasswordChanged;

            radioButtonPLCG.CheckedChanged += OnGroupBoxGroupRadioCheckedChanged;
            radioButtonConfig.CheckedChanged += OnGroupBoxGroupRadioCheckedChanged;
            radioButtonDownload.CheckedChanged += OnGroupBoxGroupRadioCheckedChanged;
            radioButtonWEB.CheckedChanged += OnGroupBoxGroupRadioCheckedChanged;
            radioButtonUserGroup1.CheckedChanged += OnGroupBoxGroupRadioCheckedChanged;
            radioButtonUserGroup2.CheckedChanged += OnGroupBoxGroupRadioCheckedChanged;
            radioButtonUserGroup3.CheckedChanged += OnGroupBoxGroupRadioCheckedChanged;
            radioButtonUserGroup4.CheckedChanged += OnGroupBoxGroupRadioCheckedChanged;

            checkBoxPLCG.CheckedChanged += OnGroupBoxRightAccessCheckedChanged;
            checkBoxConfig.CheckedChanged += OnGroupBoxRightAccessCheckedChanged;
            checkBoxDownload.CheckedChanged += OnGroupBoxRightAccessCheckedChanged;
            checkBoxWEB.CheckedChanged += OnGroupBoxRightAccessCheckedChanged;
            checkBoxUserGroup1.CheckedChanged += OnGroupBoxRightAccessCheckedChanged;
            checkBoxUserGroup2.CheckedChanged += OnGroupBoxRightAccessCheckedChanged;
            checkBoxUserGroup3.CheckedChanged += OnGroupBoxRightAccessCheckedChanged;
            checkBoxUserGroup4.CheckedChanged += OnGroupBoxRightAccessCheckedChanged;

            buttonHelp.Click += ButtonHelpClick;
            HelpRequested += FtpServerUserNameDialogHelpRequested;
            // Applied last so it overrides the enabling done above for users who already have a
            // name.
            if (_bReadOnly)
            {
                textBoxUserName.Enabled = false;
                textBoxPassword.Enabled = false;
                groupBoxGroup.Enabled = false;
                groupBoxRightAccess.Enabled = false;
            }
 
            // The strength label is shown only when a name exists, because the password box is
            // disabled without one.
            labelPasswordEval.Visible = !string.IsNullOrEmpty(textBoxUserName.Text);
            labelStrength.Visible = labelPasswordEval.Visible;
            if (labelPasswordEval.Visible) SetLabelPasswordEval();
            SetLabelUserNameEval();
        }

        private void OnUserNameChanged(object sender, EventArgs e)
        {
            int index = textBoxUserName.SelectionStart;
            string text = textBoxUserName.Text;
            // Walks backwards so that removing a character does not shift positions not yet
            // visited. The caret moves left once for each removal before it. Example: "ab c" with
            // the caret at 4 becomes "abc" with the caret at 3.
            for (int i = text.Length - 1; i >= 0; i--)
            {
                char c = text[i];
                // Keeps printable ASCII from '!' to '~' except ',' and '#'. This also removes
                // spaces and any non-ASCII character.
                if ( c < '!' || c > '~' || c == ',' || c == '#')
                {
                    text = text.Remove(i, 1);
                    if (i < index) index--;
                }
            }
            // Assigning Text raises TextChanged again, but the second pass finds nothing to
            // remove, so the recursion stops there.
            if (text != textBoxUserName.Text)
            {
                textBoxUserName.Text = text;
                textBoxUserName.SelectionStart = index;
            }

            bool bHasUserName = textBoxUserName.Text.Length != 0;
            // The controls are toggled only when the state actually flips, that is when the name
            // goes from empty to non-empty or back.
            if (bHasUserName ^ textBoxPassword.Enabled)
            {
                textBoxPassword.Enabled = bHasUserName;
                groupBoxGroup.Enabled = bHasUserName;
                groupBoxRightAccess.Enabled = bHasUserName;
            }

            labelPasswordEval.Visible = !string.IsNullOrEmpty(textBoxUserName.Text);
            labelStrength.Visible = labelPasswordEval.Visible;
            if (labelPasswordEval.Visible) SetLabelPasswordEval();
            SetLabelUserNameEval();
        }

        private void OnPasswordChanged(object sender, EventArgs e)
        {
            int index = textBoxPassword.SelectionStart;
            string text = textBoxPassword.Text;
            for (int i = text.Length - 1; i >= 0; i--)
            {
                char c = text[i];
                if (c < '!' || c > '~' || c == ',' || c == '#')
                {
                    text = text.Remove(i, 1);
                    if (i < index) index--;
                }
            }
            if (text != textBoxPassword.Text)
            {
                textBoxPassword.Text = text;
                textBoxPassword.SelectionStart = index;
            }
            SetLabelPasswordEval();
        }

        private void SetLabelUserNameEval()
        {
            // OK is allowed for an empty name or one of at least 3 characters. A 1- or 2-character
            // name disables OK and shows the too-short message.
            buttonOK.Enabled = textBoxUserName.Text.Length == 0 || textBoxUserName.Text.Length >=3;
            if (!buttonOK.Enabled)
            {
                labelUserNameEval.Text = _languageManager.GetMessage("FtpServerUserNameDialog", "labelUserNameEval_ToShort");
                return;
            }
            // An empty name on a preset user is reported as a removal, while an empty name on a
            // new user shows nothing.
            if (_isNewUser)
            {
                if (string.IsNullOrEmpty(textBoxUserName.Text)) labelUserNameEval.Text = "";
                else labelUserNameEval.Text = _languageManager.GetMessage("FtpServerUserNameDialog", "labelUserNameEval_New");
            }
            else if (string.IsNullOrEmpty(textBoxUserName.Text)) labelUserNameEval.Text = _languageManager.GetMessage("FtpServerUserNameDialog", "labelUserNameEval_Removed");
            else labelUserNameEval.Text = "";
        }


        private void SetLabelPasswordEval()
        {
            // The password is scored in lower case. Example: a score of 65 falls in category 2 and
            // picks the middle colours along with the message key "labelStrength_2".
            int nPasswordEval = PasswordEval.PasswordEval.Eval(textBoxPassword.Text.ToLowerInvariant());

            if (nPasswordEval < 40) _pwdEvalCat = 0;
            else if (nPasswordEval < 60) _pwdEvalCat = 1;
            else if (nPasswordEval < 80) _pwdEvalCat = 2;
            else if (nPasswordEval < 100) _pwdEvalCat = 3;
            else _pwdEvalCat = 4;

            labelPasswordEval.BackColor = _pwdBackColor[_pwdEvalCat];
            labelPasswordEval.ForeColor = _pwdForeColor[_pwdEvalCat];
            labelPasswordEval.Text = _languageManager.GetMessage("FtpServerUserNameDialog", "labelStrength_" + _pwdEvalCat);
        }
        #endregion

        private void OnGroupBoxGroupRadioCheckedChanged(object sender, EventArgs e)
        {
            // Called both for the radio that loses its check and for the one that gains it. In
            // each call _iGroupeId takes the sender's Tag.
            bool bIsChecked = (sender as RadioButton).Checked;
            _iGroupeId = (int)(sender as RadioButton).Tag;
            switch (_iGroupeId)
            {
                // Setting the checkbox fires OnGroupBoxRightAccessCheckedChanged, so the group's
                // bit is added or removed through that handler.
                case 1: checkBoxPLCG.Checked = bIsChecked; checkBoxPLCG.Enabled = !bIsChecked; break;
                case 2: checkBoxConfig.Checked = bIsChecked; checkBoxConfig.Enabled = !bIsChecked; break;
                case 4: checkBoxDownload.Checked = bIsChecked; checkBoxDownload.Enabled = !bIsChecked; break;
                case 8: checkBoxWEB.Checked = bIsChecked; checkBoxWEB.Enabled = !bIsChecked; break;
                case 16: checkBoxUserGroup1.Checked = bIsChecked; checkBoxUserGroup1.Enabled = !bIsChecked; break;
                case 32: checkBoxUserGroup2.Checked = bIsChecked; checkBoxUserGroup2.Enabled = !bIsChecked; break;
                case 64: checkBoxUserGroup3.Checked = bIsChecked; checkBoxUserGroup3.Enabled = !bIsChecked; break;
                case 128: checkBoxUserGroup4.Checked = bIsChecked; checkBoxUserGroup4.Enabled = !bIsChecked; break;
            }
        }

        private void OnGroupBoxRightAccessCheckedChanged(object sender, EventArgs e)
        {
            // Adds or subtracts the Tag on each toggle, which keeps the sum equal to the set bits
            // as long as every box changes state once per event. Example: 16 becomes 24 when WEB
            // (8) is checked, and returns to 16 when it is unchecked.
            if ((sender as CheckBox).Checked) _iRightAccess += (int)(sender as CheckBox).Tag;
            else _iRightAccess -= (int)(sender as CheckBox).Tag;
        }

        #region Overrides

        private void ButtonHelpClick(object sender, EventArgs e)
        {
            // Help is silently skipped until a HelpManager has been assigned through the property.
            if (_helpManager == null) return;

            _helpManager.ShowTopic(this, SHelptopic);
        }

        private void FtpServerUserNameDialogHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (_helpManager == null) return;

            _helpManager.ShowTopic(this, SHelptopic);
            // Marks the F1 request as handled so it is not passed on to parent controls.
            hlpevent.Handled = true;
        }

        #endregion Ovveride

        #region Public Methods

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The warning appears only for a visible strength label with a score below 60
            // (category 0 or 1). Answering No keeps the dialog open.
            if(labelPasswordEval.Visible && _pwdEvalCat < 2 && MessageBox.Show(_languageManager.GetMessage("FtpServerUserNameDialog", "WarningPasswordWeek"), _languageManager.GetMessage("FtpServerUserNameDialog", "WarningPasswordWeekTitle"), 
            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No) return;
            
            // The OK button has no DialogResult of its own in the designer, so setting it here is
            // what closes the modal form.
            DialogResult = DialogResult.OK;
        }

        public void SetLanguage()
        {
            // The manager is created on first use and reused on later calls, which then only
            // re-apply the texts to the controls.
            if (_languageManager == null) _languageManager = new LanguageManager(this);
            _languageManager.SetControlLanguage(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            // Detaches every handler that OnShown attached, so the controls keep no references
            // back to this form.
            textBoxUserName.TextChanged -= OnUserNameChanged;
            textBoxPassword.TextChanged -= OnPasswordChanged;

            radioButtonPLCG.CheckedChanged -= OnGroupBoxGroupRadioCheckedChanged;
            radioButtonConfig.CheckedChanged -= OnGroupBoxGroupRadioCheckedChanged;
            radioButtonDownload.CheckedChanged -= OnGroupBoxGroupRadioCheckedChanged;
            radioButtonWEB.CheckedChanged -= OnGroupBoxGroupRadioCheckedChanged;
            radioButtonUserGroup1.CheckedChanged -= OnGroupBoxGroupRadioCheckedChanged;
            radioButtonUserGroup2.CheckedChanged -= OnGroupBoxGroupRadioCheckedChanged;
            radioButtonUserGroup3.CheckedChanged -= OnGroupBoxGroupRadioCheckedChanged;
            radioButtonUserGroup4.CheckedChanged -= OnGroupBoxGroupRadioCheckedChanged;

            checkBoxPLCG.CheckedChanged -= OnGroupBoxRightAccessCheckedChanged;
            checkBoxConfig.CheckedChanged -= OnGroupBoxRightAccessCheckedChanged;
            checkBoxDownload.CheckedChanged -= OnGroupBoxRightAccessCheckedChanged;
            checkBoxWEB.CheckedChanged -= OnGroupBoxRightAccessCheckedChanged;
            checkBoxUserGroup1.CheckedChanged -= OnGroupBoxRightAccessCheckedChanged;
            checkBoxUserGroup2.CheckedChanged -= OnGroupBoxRightAccessCheckedChanged;
            checkBoxUserGroup3.CheckedChanged -= OnGroupBoxRightAccessCheckedChanged;
            checkBoxUserGroup4.CheckedChanged -= OnGroupBoxRightAccessCheckedChanged;

            buttonHelp.Click -= ButtonHelpClick;
            HelpRequested -= FtpServerUserNameDialogHelpRequested;
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Each setter writes only while IsAccessible is false. The values must be set before Show,
        /// because OnShown reads them once.
        /// </summary>
        public string UserName { get { return textBoxUserName.Text; } set { if(!IsAccessible) textBoxUserName.Text = value; } }
        public string Password { get { return textBoxPassword.Text; } set { if (!IsAccessible) textBoxPassword.Text = value; } }
        public int GroupeId { get { return _iGroupeId; } set { if (!IsAccessible) _iGroupeId = value; } }
        public int RightAccess { get { return _iRightAccess; } set { if (!IsAccessible) _iRightAccess = value; } }
        public bool AccessTypeReadOnly { get { return radioButtonRO.Checked; } set { if (!IsAccessible) radioButtonRO.Checked = value; } }
        public bool ReadOnly { get { return _bReadOnly; } set { if (!IsAccessible) _bReadOnly = value; } }
        /// <summary>
        /// Values above 1 are stored as given, 0 or less becomes 1 (read back as 0, no limit), and
        /// 1 becomes 2, giving one character per box.
        /// </summary>
        public int LengthMax { get { return _iLengthMax == 1 ? 0 : _iLengthMax; } set { if (!IsAccessible) { if (value > 1) _iLengthMax = value; else if (value <= 0) _iLengthMax = 1; else _iLengthMax = 2; } } }

        /// <summary>
        /// Write-only; both help paths read it and do nothing while it is null.
        /// </summary>
        public HelpManager HelpManager { set { _helpManager = value; } }

        /// <summary>
        /// Event signature that carries the full dialog's EventArgsData.
        /// </summary>
        public delegate void EventHandlerData(object sender, EventArgsData e);
        #endregion Properties

        /// <summary>
        /// The radio and checkbox Tags set here are boxed ints holding the group bits that the
        /// handlers cast with (int). A non-int Tag would make that cast throw.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxGroup = new System.Windows.Forms.GroupBox();
            this.radioButtonUserGroup4 = new System.Windows.Forms.RadioButton();
            this.radioButtonUserGroup3 = new System.Windows.Forms.RadioButton();
            this.radioButtonUserGroup2 = new System.Windows.Forms.RadioButton();
            this.radioButtonUserGroup1 = new System.Windows.Forms.RadioButton();
            this.radioButtonWEB = new System.Windows.Forms.RadioButton();
            this.radioButtonDownload = new System.Windows.Forms.RadioButton();
            this.radioButtonConfig = new System.Windows.Forms.RadioButton();
            this.radioButtonPLCG = new System.Windows.Forms.RadioButton();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.groupBoxRightAccess = new System.Windows.Forms.GroupBox();
            this.groupBoxAccessType = new System.Windows.Forms.GroupBox();
            this.radioButtonRW = new System.Windows.Forms.RadioButton();
            this.radioButtonRO = new System.Windows.Forms.RadioButton();
            this.checkBoxUserGroup4 = new System.Windows.Forms.CheckBox();
            this.checkBoxConfig = new System.Windows.Forms.CheckBox();
            this.checkBoxUserGroup3 = new System.Windows.Forms.CheckBox();
            this.checkBoxUserGroup2 = new System.Windows.Forms.CheckBox();
            this.checkBoxUserGroup1 = new System.Windows.Forms.CheckBox();
            this.checkBoxWEB = new System.Windows.Forms.CheckBox();
            this.checkBoxDownload = new System.Windows.Forms.CheckBox();
            this.checkBoxPLCG = new System.Windows.Forms.CheckBox();
            this.labelPasswordEval = new System.Windows.Forms.Label();
            this.labelUserNameEval = new System.Windows.Forms.Label();
            this.labelStrength = new System.Windows.Forms.Label();
            this.groupBoxGroup.SuspendLayout();
            this.groupBoxRightAccess.SuspendLayout();
            this.groupBoxAccessType.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonHelp.Location = new System.Drawing.Point(12, 384);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 25;
            this.buttonHelp.Text = "Help";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(263, 384);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 27;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(182, 384);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 26;
            this.buttonOK.Text = "Ok";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBoxGroup
            // 
            this.groupBoxGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxGroup.Controls.Add(this.radioButtonUserGroup4);
            this.groupBoxGroup.Controls.Add(this.radioButtonUserGroup3);
            this.groupBoxGroup.Controls.Add(this.radioButtonUserGroup2);
            this.groupBoxGroup.Controls.Add(this.radioButtonUserGroup1);
            this.groupBoxGroup.Controls.Add(this.radioButtonWEB);
            this.groupBoxGroup.Controls.Add(this.radioButtonDownload);
            this.groupBoxGroup.Controls.Add(this.radioButtonConfig);
            this.groupBoxGroup.Controls.Add(this.radioButtonPLCG);
            this.groupBoxGroup.Enabled = false;
            this.groupBoxGroup.Location = new System.Drawing.Point(12, 102);
            this.groupBoxGroup.Name = "groupBoxGroup";
            this.groupBoxGroup.Size = new System.Drawing.Size(326, 111);
            this.groupBoxGroup.TabIndex = 4;
            this.groupBoxGroup.TabStop = false;
            this.groupBoxGroup.Text = "User\'s Groups";
            // 
            // radioButtonUserGroup4
            // 
            this.radioButtonUserGroup4.AutoSize = true;
            this.radioButtonUserGroup4.Location = new System.Drawing.Point(164, 42);
            this.radioButtonUserGroup4.Name = "radioButtonUserGroup4";
            this.radioButtonUserGroup4.Size = new System.Drawing.Size(63, 17);
            this.radioButtonUserGroup4.TabIndex = 12;
            this.radioButtonUserGroup4.Tag = 128;
            this.radioButtonUserGroup4.Text = "Group 4";
            this.radioButtonUserGroup4.UseVisualStyleBackColor = true;
            // 
            // radioButtonUserGroup3
            // 
            this.radioButtonUserGroup3.AutoSize = true;
            this.radioButtonUserGroup3.Location = new System.Drawing.Point(13, 42);
            this.radioButtonUserGroup3.Name = "radioButtonUserGroup3";
            this.radioButtonUserGroup3.Size = new System.Drawing.Size(63, 17);
            this.radioButtonUserGroup3.TabIndex = 11;
            this.radioButtonUserGroup3.Tag = 64;
            this.radioButtonUserGroup3.Text = "Group 3";
            this.radioButtonUserGroup3.UseVisualStyleBackColor = true;
            // 
            // radioButtonUserGroup2
            // 
            this.radioButtonUserGroup2.AutoSize = true;
            this.radioButtonUserGroup2.Location = new System.Drawing.Point(164, 19);
            this.radioButtonUserGroup2.Name = "radioButtonUserGroup2";
            this.radioButtonUserGroup2.Size = new System.Drawing.Size(63, 17);
            this.radioButtonUserGroup2.TabIndex = 10;
            this.radioButtonUserGroup2.Tag = 32;
            this.radioButtonUserGroup2.Text = "Group 2";
            this.radioButtonUserGroup2.UseVisualStyleBackColor = true;
            // 
            // radioButtonUserGroup1
            // 
            this.radioButtonUserGroup1.AutoSize = true;
            this.radioButtonUserGroup1.Checked = true;
            this.radioButtonUserGroup1.Location = new System.Drawing.Point(13, 19);
            this.radioButtonUserGroup1.Name = "radioButtonUserGroup1";
            this.radioButtonUserGroup1.Size = new System.Drawing.Size(63, 17);
            this.radioButtonUserGroup1.TabIndex = 9;
            this.radioButtonUserGroup1.TabStop = true;
            this.radioButtonUserGroup1.Tag = 16;
            this.radioButtonUserGroup1.Text = "Group 1";
            this.radioButtonUserGroup1.UseVisualStyleBackColor = true;
            // 
            // radioButtonWEB
            // 
            this.radioButtonWEB.AutoSize = true;
            this.radioButtonWEB.Location = new System.Drawing.Point(13, 65);
            this.radioButtonWEB.Name = "radioButtonWEB";
            this.radioButtonWEB.Size = new System.Drawing.Size(82, 17);
            this.radioButtonWEB.TabIndex = 8;
            this.radioButtonWEB.Tag = 8;
            this.radioButtonWEB.Text = "WEB Group";
            this.radioButtonWEB.UseVisualStyleBackColor = true;
            // 
            // radioButtonDownload
            // 
            this.radioButtonDownload.AutoSize = true;
            this.radioButtonDownload.Location = new System.Drawing.Point(164, 65);
            this.radioButtonDownload.Name = "radioButtonDownload";
            this.radioButtonDownload.Size = new System.Drawing.Size(105, 17);
            this.radioButtonDownload.TabIndex = 7;
            this.radioButtonDownload.Tag = 4;
            this.radioButtonDownload.Text = "Download Group";
            this.radioButtonDownload.UseVisualStyleBackColor = true;
            // 
            // radioButtonConfig
            // 
            this.radioButtonConfig.AutoSize = true;
            this.radioButtonConfig.Location = new System.Drawing.Point(13, 88);
            this.radioButtonConfig.Name = "radioButtonConfig";
            this.radioButtonConfig.Size = new System.Drawing.Size(87, 17);
            this.radioButtonConfig.TabIndex = 6;
            this.radioButtonConfig.Tag = 2;
            this.radioButtonConfig.Text = "Config Group";
            this.radioButtonConfig.UseVisualStyleBackColor = true;
            // 
            // radioButtonPLCG
            // 
            this.radioButtonPLCG.AutoSize = true;
            this.radioButtonPLCG.Location = new System.Drawing.Point(164, 88);
            this.radioButtonPLCG.Name = "radioButtonPLCG";
            this.radioButtonPLCG.Size = new System.Drawing.Size(77, 17);
            this.radioButtonPLCG.TabIndex = 5;
            this.radioButtonPLCG.Tag = 1;
            this.radioButtonPLCG.Text = "PLC Group";
            this.radioButtonPLCG.UseVisualStyleBackColor = true;
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUserName.Location = new System.Drawing.Point(12, 31);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(200, 20);
            this.textBoxUserName.TabIndex = 1;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPassword.Enabled = false;
            this.textBoxPassword.Location = new System.Drawing.Point(12, 76);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
            this.textBoxPassword.TabIndex = 3;
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(12, 14);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(66, 13);
            this.labelUserName.TabIndex = 0;
            this.labelUserName.Text = "User Name :";
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(12, 59);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(59, 13);
            this.labelPassword.TabIndex = 2;
            this.labelPassword.Text = "Password :";
            // 
            // groupBoxRightAccess
            // 
            this.groupBoxRightAccess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxRightAccess.Controls.Add(this.groupBoxAccessType);
            this.groupBoxRightAccess.Controls.Add(this.checkBoxUserGroup4);
            this.groupBoxRightAccess.Controls.Add(this.checkBoxConfig);
            this.groupBoxRightAccess.Controls.Add(this.checkBoxUserGroup3);
            this.groupBoxRightAccess.Controls.Add(this.checkBoxUserGroup2);
            this.groupBoxRightAccess.Controls.Add(this.checkBoxUserGroup1);
            this.groupBoxRightAccess.Controls.Add(this.checkBoxWEB);
            this.groupBoxRightAccess.Controls.Add(this.checkBoxDownload);
            this.groupBoxRightAccess.Controls.Add(this.checkBoxPLCG);
            this.groupBoxRightAccess.Enabled = false;
            this.groupBoxRightAccess.Location = new System.Drawing.Point(12, 219);
            this.groupBoxRightAccess.Name = "groupBoxRightAccess";
            this.groupBoxRightAccess.Size = new System.Drawing.Size(326, 159);
            this.groupBoxRightAccess.TabIndex = 13;
            this.groupBoxRightAccess.TabStop = false;
            this.groupBoxRightAccess.Text = "Access To Files Created By Other Groups";
            // 
            // groupBoxAccessType
            // 
            this.groupBoxAccessType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxAccessType.Controls.Add(this.radioButtonRW);
            this.groupBoxAccessType.Controls.Add(this.radioButtonRO);
            this.groupBoxAccessType.Location = new System.Drawing.Point(6, 111);
            this.groupBoxAccessType.Name = "groupBoxAccessType";
            this.groupBoxAccessType.Size = new System.Drawing.Size(314, 42);
            this.groupBoxAccessType.TabIndex = 22;
            this.groupBoxAccessType.TabStop = false;
            this.groupBoxAccessType.Text = "Access Rights";
            // 
            // radioButtonRW
            // 
            this.radioButtonRW.AutoSize = true;
            this.radioButtonRW.Checked = true;
            this.radioButtonRW.Location = new System.Drawing.Point(13, 19);
            this.radioButtonRW.Name = "radioButtonRW";
            this.radioButtonRW.Size = new System.Drawing.Size(87, 17);
            this.radioButtonRW.TabIndex = 23;
            this.radioButtonRW.TabStop = true;
            this.radioButtonRW.Tag = false;
            this.radioButtonRW.Text = "Read / Write";
            this.radioButtonRW.UseVisualStyleBackColor = true;
            // 
            // radioButtonRO
            // 
            this.radioButtonRO.AutoSize = true;
            this.radioButtonRO.Location = new System.Drawing.Point(157, 19);
            this.radioButtonRO.Name = "radioButtonRO";
            this.radioButtonRO.Size = new System.Drawing.Size(75, 17);
            this.radioButtonRO.TabIndex = 24;
            this.radioButtonRO.Tag = true;
            this.radioButtonRO.Text = "Read Only";
            this.radioButtonRO.UseVisualStyleBackColor = true;
            // 
            // checkBoxUserGroup4
            // 
            this.checkBoxUserGroup4.AutoSize = true;
            this.checkBoxUserGroup4.Location = new System.Drawing.Point(163, 42);
            this.checkBoxUserGroup4.Name = "checkBoxUserGroup4";
            this.checkBoxUserGroup4.Size = new System.Drawing.Size(64, 17);
            this.checkBoxUserGroup4.TabIndex = 21;
            this.checkBoxUserGroup4.Tag = 128;
            this.checkBoxUserGroup4.Text = "Group 4";
            this.checkBoxUserGroup4.UseVisualStyleBackColor = true;
            // 
            // checkBoxConfig
            // 
            this.checkBoxConfig.AutoSize = true;
            this.checkBoxConfig.Location = new System.Drawing.Point(12, 88);
            this.checkBoxConfig.Name = "checkBoxConfig";
            this.checkBoxConfig.Size = new System.Drawing.Size(88, 17);
            this.checkBoxConfig.TabIndex = 15;
            this.checkBoxConfig.Tag = 2;
            this.checkBoxConfig.Text = "Config Group";
            this.checkBoxConfig.UseVisualStyleBackColor = true;
            // 
            // checkBoxUserGroup3
            // 
            this.checkBoxUserGroup3.AutoSize = true;
            this.checkBoxUserGroup3.Location = new System.Drawing.Point(12, 42);
            this.checkBoxUserGroup3.Name = "checkBoxUserGroup3";
            this.checkBoxUserGroup3.Size = new System.Drawing.Size(64, 17);
            this.checkBoxUserGroup3.TabIndex = 20;
            this.checkBoxUserGroup3.Tag = 64;
            this.checkBoxUserGroup3.Text = "Group 3";
            this.checkBoxUserGroup3.UseVisualStyleBackColor = true;
            // 
            // checkBoxUserGroup2
            // 
            this.checkBoxUserGroup2.AutoSize = true;
            this.checkBoxUserGroup2.Location = new System.Drawing.Point(163, 19);
            this.checkBoxUserGroup2.Name = "checkBoxUserGroup2";
            this.checkBoxUserGroup2.Size = new System.Drawing.Size(64, 17);
            this.checkBoxUserGroup2.TabIndex = 19;
            this.checkBoxUserGroup2.Tag = 32;
            this.checkBoxUserGroup2.Text = "Group 2";
            this.checkBoxUserGroup2.UseVisualStyleBackColor = true;
            // 
            // checkBoxUserGroup1
            // 
            this.checkBoxUserGroup1.AutoSize = true;
            this.checkBoxUserGroup1.Checked = true;
            this.checkBoxUserGroup1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUserGroup1.Enabled = false;
            this.checkBoxUserGroup1.Location = new System.Drawing.Point(12, 19);
            this.checkBoxUserGroup1.Name = "checkBoxUserGroup1";
            this.checkBoxUserGroup1.Size = new System.Drawing.Size(64, 17);
            this.checkBoxUserGroup1.TabIndex = 18;
            this.checkBoxUserGroup1.Tag = 16;
            this.checkBoxUserGroup1.Text = "Group 1";
            this.checkBoxUserGroup1.UseVisualStyleBackColor = true;
            // 
            // checkBoxWEB
            // 
            this.checkBoxWEB.AutoSize = true;
            this.checkBoxWEB.Location = new System.Drawing.Point(12, 65);
            this.checkBoxWEB.Name = "checkBoxWEB";
            this.checkBoxWEB.Size = new System.Drawing.Size(83, 17);
            this.checkBoxWEB.TabIndex = 17;
            this.checkBoxWEB.Tag = 8;
            this.checkBoxWEB.Text = "WEB Group";
            this.checkBoxWEB.UseVisualStyleBackColor = true;
            // 
            // checkBoxDownload
            // 
            this.checkBoxDownload.AutoSize = true;
            this.checkBoxDownload.Location = new System.Drawing.Point(163, 65);
            this.checkBoxDownload.Name = "checkBoxDownload";
            this.checkBoxDownload.Size = new System.Drawing.Size(106, 17);
            this.checkBoxDownload.TabIndex = 16;
            this.checkBoxDownload.Tag = 4;
            this.checkBoxDownload.Text = "Download Group";
            this.checkBoxDownload.UseVisualStyleBackColor = true;
            // 
            // checkBoxPLCG
            // 
            this.checkBoxPLCG.AutoSize = true;
            this.checkBoxPLCG.Location = new System.Drawing.Point(163, 88);
            this.checkBoxPLCG.Name = "checkBoxPLCG";
            this.checkBoxPLCG.Size = new System.Drawing.Size(78, 17);
            this.checkBoxPLCG.TabIndex = 14;
            this.checkBoxPLCG.Tag = 1;
            this.checkBoxPLCG.Text = "PLC Group";
            this.checkBoxPLCG.UseVisualStyleBackColor = true;
            // 
            // labelPasswordEval
            // 
            this.labelPasswordEval.BackColor = System.Drawing.Color.Lime;
            this.labelPasswordEval.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelPasswordEval.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPasswordEval.Location = new System.Drawing.Point(227, 76);
            this.labelPasswordEval.Name = "labelPasswordEval";
            this.labelPasswordEval.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.labelPasswordEval.Size = new System.Drawing.Size(99, 20);
            this.labelPasswordEval.TabIndex = 28;
            this.labelPasswordEval.Text = "Very strong";
            this.labelPasswordEval.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelUserNameEval
            // 
            this.labelUserNameEval.AutoSize = true;
            this.labelUserNameEval.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUserNameEval.Location = new System.Drawing.Point(224, 34);
            this.labelUserNameEval.Name = "labelUserNameEval";
            this.labelUserNameEval.Size = new System.Drawing.Size(52, 13);
            this.labelUserNameEval.TabIndex = 29;
            this.labelUserNameEval.Text = "New user";
            // 
            // labelStrength
            // 
            this.labelStrength.AutoSize = true;
            this.labelStrength.Location = new System.Drawing.Point(224, 59);
            this.labelStrength.Name = "labelStrength";
            this.labelStrength.Size = new System.Drawing.Size(102, 13);
            this.labelStrength.TabIndex = 30;
            this.labelStrength.Text = "Password Strength :";
            // 
            // FtpServerUserNameDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(350, 419);
            this.Controls.Add(this.labelStrength);
            this.Controls.Add(this.labelUserNameEval);
            this.Controls.Add(this.labelPasswordEval);
            this.Controls.Add(this.groupBoxRightAccess);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.groupBoxGroup);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FtpServerUserNameDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FTP Server User Name And Access Rights";
            this.groupBoxGroup.ResumeLayout(false);
            this.groupBoxGroup.PerformLayout();
            this.groupBoxRightAccess.ResumeLayout(false);
            this.groupBoxRightAccess.PerformLayout();
            this.groupBoxAccessType.ResumeLayout(false);
            this.groupBoxAccessType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Constants

        /// <summary>
        /// Topic key passed to HelpManager.ShowTopic by both the Help button and F1.
        /// </summary>
        private const string SHelptopic = "TPC_FtpServerUserNameDialog";
        #endregion Constants

        #region Fields

        /// <summary>
        /// Assigned only through the HelpManager property.
        /// </summary>
        private HelpManager _helpManager;
        #endregion Fields
    }
}

/*
 * Edits one FTP server user account in a modal Windows Forms dialog: its name, its password, the
 * single group it belongs to, a bitmask of other groups whose files it may reach, and a read-only
 * or read/write access type. The caller sets the properties before showing the form, and reads
 * them back after the dialog returns OK. All control setup and event wiring waits until the first
 * Shown event, so values the caller set are already in place and loading them into the controls
 * does not fire the change handlers. From then on, the name and password handlers remove
 * characters that are not allowed and refresh the status labels. The group handlers keep
 * _iGroupeId and _iRightAccess in step with the radio buttons and check boxes.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;

using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.HelpManagement;
using ElveRo.PG5.PasswordEval;

#endregion

namespace ElveRo.PG5.FtpServerUserNameFullDialog
{
	/// <summary>
	/// Zusammenfassung für FtpServerUserNameDialog.
	/// </summary>
	public class FtpServerUserNameFullDialog : Form, ILanguage
	{
		#region Data area

		private LanguageManager _languageManager;
		/// <summary>
		/// Own group as a single bit value (1, 2, 4 … 128), matching the Tag of the group radio
		/// buttons; 16 is Group 1.
		/// </summary>
		private int _iGroupeId = 16;		// Default
		/// <summary>
		/// Bitmask of groups whose files the user may access: bit 0 PLC, 1 Config, 2 Download, 3
		/// WEB, 4 to 7 Groups 1 to 4, the same values as the check box Tags. The default 16 sets
		/// only the own-group bit, as the designer does by pre-checking and locking Group 1.
		/// </summary>
		private int _iRightAccess = 16;		// Default
		private bool _bReadOnly;
		private int _iLengthMax;
		/// <summary>
		/// Captured once when the dialog is shown. An empty name then means the dialog is creating
		/// a user; otherwise, clearing the name is reported as removing that user.
		/// </summary>
		private bool _isNewUser;

		// This global var is used to choose what control to display. Used if the user is not PG
		private readonly bool _isFullDialog;

		private const string SHelptopic = "TPC_FtpServerUserNameDialog";
		private HelpManager _helpManager;
		/// <summary>
		/// Strength category from 0 to 4 computed by SetLabelPasswordEval; it indexes the colour
		/// arrays and is read again when OK is clicked.
		/// </summary>
		private int _pwdEvalCat;

		#endregion

		#region Property

		/// <summary>
		/// Each setter below except HelpManager's applies its value only while the form's
		/// IsAccessible property is false; otherwise the assignment is silently ignored.
		/// </summary>
		public string UserName
		{
			get { return textBoxUserName.Text; }
			set { if (!IsAccessible) textBoxUserName.Text = value; }
		}

		public string Password
		{
			get { return textBoxPassword.Text; }
			set { if (!IsAccessible) textBoxPassword.Text = value; }
		}

		public int GroupeId
		{
			get { return _iGroupeId;  }
			set { if (!IsAccessible) _iGroupeId = value; }
		}

		public int RightAccess
		{
			get { return _iRightAccess; }
			set { if (!IsAccessible) _iRightAccess = value; }
		}

		public bool AccessTypeReadOnly
		{
			get { return radioButtonRO.Checked; }
			set { if (!IsAccessible) radioButtonRO.Checked = value; }
		}

		public bool ReadOnly
		{
			get { return _bReadOnly; }
			set { if (!IsAccessible) _bReadOnly = value; }
		}

		public int LengthMax
		{
			// The stored value encodes "unset" as 1 and a request of 1 as 2, so an input of 0 or
			// less reads back as 0, an input of 1 reads back as 2, and 20 reads back as 20. A
			// value never set reads back as 0.
			get { return (_iLengthMax == 1) ? 0 : _iLengthMax; }
			set
			{
				// value -> 0 no Limit
				// value -> 1 limit set then return 0
				if (!IsAccessible)
				{
					// Different dispatching case
					if (value > 1)
						_iLengthMax = value;
					else if (value <= 0)
						_iLengthMax = 1;
					else
						_iLengthMax = 2;				// if value == 1
				}
			}
		}

		/// <summary>
		/// Optional; both help handlers do nothing while this stays null.
		/// </summary>
		public HelpManager HelpManager
		{
			set { _helpManager = value; }
		}

		#endregion

		/// <summary>
		/// Background colours indexed by _pwdEvalCat, from red for category 0 to green for category
		/// 4; _pwdForeColor holds the matching text colour at the same index.
		/// </summary>
		private readonly Color[] _pwdBackColor =
		{
			Color.FromArgb(255, 63, 63),
			Color.FromArgb(255, 159, 63),
			Color.FromArgb(255, 255, 63),
			Color.FromArgb(159, 255, 63),
			Color.FromArgb(63, 255, 63)
		};

		private readonly Color[] _pwdForeColor =
		{
			Color.FromArgb(63, 0, 0),
			Color.FromArgb(63, 31, 0),
			Color.FromArgb(63, 63, 0),
			Color.FromArgb(31, 63, 0),
			Color.FromArgb(0, 63, 0)
		};

		#region Controls

		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.GroupBox groupBoxGroup;
		private System.Windows.Forms.TextBox textBoxUserName;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.GroupBox groupBoxRightAccess;
		private System.Windows.Forms.RadioButton radioButtonConfig;
		private System.Windows.Forms.RadioButton radioButtonPLCG;
		private System.Windows.Forms.RadioButton radioButtonDownload;
		private System.Windows.Forms.RadioButton radioButtonUserGroup4;
		private System.Windows.Forms.RadioButton radioButtonUserGroup3;
		private System.Windows.Forms.RadioButton radioButtonUserGroup2;
		private System.Windows.Forms.RadioButton radioButtonUserGroup1;
		private System.Windows.Forms.RadioButton radioButtonWEB;
		private System.Windows.Forms.CheckBox checkBoxUserGroup1;
		private System.Windows.Forms.CheckBox checkBoxWEB;
		private System.Windows.Forms.CheckBox checkBoxDownload;
		private System.Windows.Forms.CheckBox checkBoxConfig;
		private System.Windows.Forms.CheckBox checkBoxPLCG;
		private System.Windows.Forms.RadioButton radioButtonRW;
		private System.Windows.Forms.RadioButton radioButtonRO;
		private System.Windows.Forms.CheckBox checkBoxUserGroup4;
		private System.Windows.Forms.CheckBox checkBoxUserGroup3;
		private System.Windows.Forms.CheckBox checkBoxUserGroup2;
		private System.Windows.Forms.GroupBox groupBoxAccessType;
		private  System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labelPasswordEval;
		private System.Windows.Forms.Label labelUserNameEval;
		private System.Windows.Forms.Label labelStrength;

		#endregion

		#region Constructor

		/// <summary>
		/// Only the Shown subscription happens here. All other handlers are attached in OnShown
		/// after the controls are filled, so that filling them does not change the stored group
		/// values.
		/// </summary>
		public FtpServerUserNameFullDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Shown += OnShown;

			SetLanguage();

			// Decided by the runtime type name, so a derived class with another name gets the
			// reduced dialog without PLC, Config and Download.
			_isFullDialog = GetType().Name == "FtpServerUserNameFullDialog";
		}

		#endregion

		#region Destructor

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			// Detaching is harmless even if OnShown never ran, because removing a handler that was
			// never added has no effect.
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

		#region OnShown

		private void OnShown(object sender, EventArgs e)
		{
			// Unsubscribes itself so the setup below runs only on the first showing.
			Shown -= OnShown;

			_isNewUser = string.IsNullOrEmpty(textBoxUserName.Text);

			// Hide some controls if the dialog user is not PG
			if (!_isFullDialog)
			{
				radioButtonDownload.Visible = false;
				radioButtonConfig.Visible = false;
				radioButtonPLCG.Visible = false;
				checkBoxDownload.Visible = false;
				checkBoxConfig.Visible = false;
				checkBoxPLCG.Visible = false;

				// Reset if needed
				if (_iGroupeId == 1 || _iGroupeId == 2 || _iGroupeId == 4)
				{
					// The reduced dialog cannot display the PLC, Config or Download groups, so a
					// user in one of them is moved to Group 1 and given access to Group 1 files.
					_iGroupeId = 16;
					_iRightAccess = _iRightAccess | 0x10;	// Set bit 4, the own group
				}
				// Clears the PLC, Config and Download access bits. Because the mask is 0xF8, any
				// bit above 7 is cleared as well; for example 0x27 becomes 0x20.
				_iRightAccess = _iRightAccess & 0xF8;                // Reset bits 0, 1, 2

				// One row of radio buttons: Config at y=88 minus WEB at y=65 gives 23 pixels. The
				// group box, the boxes below it and the form are each shifted or shrunk by this
				// amount.
				var height = radioButtonConfig.Location.Y - radioButtonWEB.Location.Y;

				groupBoxGroup.Size = new Size(groupBoxGroup.Size.Width, groupBoxGroup.Size.Height - height);
				groupBoxRightAccess.Location = new Point(groupBoxRightAccess.Location.X, groupBoxRightAccess.Location.Y - height);

				var heightChb = checkBoxConfig.Location.Y - checkBoxWEB.Location.Y;
				groupBoxAccessType.Location = new Point(groupBoxAccessType.Location.X, groupBoxAccessType.Location.Y - heightChb);
				groupBoxRightAccess.Size = new Size(groupBoxRightAccess.Size.Width, groupBoxRightAccess.Size.Height - heightChb);

				Size = new Size(Size.Width, Size.Height - heightChb - height);
			}


			// User Name and Password
			if (LengthMax > 0 && textBoxUserName.Text.Length > LengthMax/2)
				textBoxUserName.Text = textBoxUserName.Text.Substring(0, LengthMax/2);
			// Each text box is limited to half of LengthMax; for example, a LengthMax of 20 allows
			// 10 characters in the name and 10 in the password.
			if (LengthMax > 0 && textBoxPassword.Text.Length > LengthMax/2)
				textBoxPassword.Text = textBoxPassword.Text.Substring(0, LengthMax/2);

			// Uses the raw stored value. A stored 1 (no limit) gives 0, which a TextBox treats as
			// no fixed limit, and a stored 2 gives 1.
			textBoxUserName.MaxLength = _iLengthMax/2;
			textBoxPassword.MaxLength = _iLengthMax/2;

			if (textBoxUserName.Text.Length == 0)
			{
				// Disable User Group and Access Right
				// if there is not User Name.
				textBoxPassword.Enabled = false;
				groupBoxGroup.Enabled = false;
				groupBoxRightAccess.Enabled = false;
			}
			else
			{
				textBoxPassword.Enabled = true;
				groupBoxGroup.Enabled = true;
				groupBoxRightAccess.Enabled = true;

				// Set User Groupes
				var bIsGroup = (_iGroupeId == 1);
				// For each group, the own group's radio button is checked and its access check box
				// is disabled, so a user cannot remove access to their own group's files.
				radioButtonPLCG.Checked = bIsGroup;
				checkBoxPLCG.Enabled = !bIsGroup;
				bIsGroup = (_iGroupeId == 2);
				radioButtonConfig.Checked = bIsGroup;
				checkBoxConfig.Enabled = !bIsGroup;
				bIsGroup = (_iGroupeId == 4);
				radioButtonDownload.Checked = bIsGroup;
				checkBoxDownload.Enabled = !bIsGroup;
				bIsGroup = (_iGroupeId == 8);
				radioButtonWEB.Checked = bIsGroup;
				checkBoxWEB.Enabled = !bIsGroup;
				bIsGroup = (_iGroupeId == 16);
				radioButtonUserGroup1.Checked = bIsGroup;
				checkBoxUserGroup1.Enabled = !bIsGroup;
				bIsGroup = (_iGroupeId == 32);
				radioButtonUserGroup2.Checked = bIsGroup;
				checkBoxUserGroup2.Enabled = !bIsGroup;
				bIsGroup = (_iGroupeId == 64);
				radioButtonUserGroup3.Checked = bIsGroup;
				checkBoxUserGroup3.Enabled = !bIsGroup;
				bIsGroup = (_iGroupeId == 128);
				radioButtonUserGroup4.Checked = bIsGroup;
				checkBoxUserGroup4.Enabled = !bIsGroup;

				// Chk Box
				checkBoxPLCG.Checked = (_iRightAccess & (1 << 0)) != 0;
				// Each check box mirrors one bit of _iRightAccess; for example, 0x18 checks WEB
				// and Group 1.
				checkBoxConfig.Checked = (_iRightAccess & (1 << 1)) != 0;
				checkBoxDownload.Checked = (_iRightAccess & (1 << 2)) != 0;
				checkBoxWEB.Checked = (_iRightAccess & (1 << 3)) != 0;
				checkBoxUserGroup1.Checked = (_iRightAccess & (1 << 4)) != 0;
				checkBoxUserGroup2.Checked = (_iRightAccess & (1 << 5)) != 0;
				checkBoxUserGroup3.Checked = (_iRightAccess & (1 << 6)) != 0;
				checkBoxUserGroup4.Checked = (_iRightAccess & (1 << 7)) != 0;
			}

			// Add controler
			textBoxUserName.TextChanged += OnUserNameChanged;
			// Attached only after the controls are filled, so the programmatic Checked changes
			// above do not add to or subtract from _iRightAccess.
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


			// Set user option
			if (_bReadOnly)
			{
				// Disable all editable control
				textBoxUserName.Enabled = false;
				// Runs after the enable logic above, so read-only mode overrides whatever state
				// the name gave.
				textBoxPassword.Enabled = false;
				groupBoxGroup.Enabled = false;
				groupBoxRightAccess.Enabled = false;
			}

			// Set Label for Password
			labelPasswordEval.Visible = !string.IsNullOrEmpty(textBoxUserName.Text);
			// The strength label and its caption are shown only while a user name exists.
			labelStrength.Visible = labelPasswordEval.Visible;
			if (labelPasswordEval.Visible)
				SetLabelPasswordEval();

			SetLabelUserNameEval();
		}

		#endregion

		#region Callback

		private void OnUserNameChanged(object sender, EventArgs e)
		{
			// Reset the user name
			// because some char are not available for User Name
			// like : #, ,
			var iSelectionStart = textBoxUserName.SelectionStart;
			// Allowed characters are printable ASCII from '!' to '~', minus ',' and '#'; space and
			// non-ASCII are dropped. The scan runs from the end so that earlier indices stay valid
			// after a removal, and the caret moves left once for each character removed before it.
			// For example, "ab c" with the caret at 4 becomes "abc" with the caret at 3.
			var sText = textBoxUserName.Text;
			for (var i = sText.Length - 1; i >= 0; i--)
			{
				char c = sText[i];
				if ((c < '!') || (c > '~') || (c == ',') || (c == '#'))
				{
					sText = sText.Remove(i, 1);
					if (i < iSelectionStart)
						iSelectionStart--;
				}
			}
			if (sText != textBoxUserName.Text)
			{
				// Assigning Text raises TextChanged again; that nested call finds nothing to
				// remove and finishes the label updates.
				textBoxUserName.Text = sText;
				textBoxUserName.SelectionStart = iSelectionStart;
			}


			// Enable password and check box
			// if there is at least a user point.
			var bIsText = textBoxUserName.Text.Length != 0;
			// The XOR is true only when the name's emptiness and the password box's enabled state
			// disagree, so the three controls are toggled only on the change between empty and
			// non-empty.
			if (bIsText ^ textBoxPassword.Enabled)
			{
				textBoxPassword.Enabled = bIsText;
				groupBoxGroup.Enabled = bIsText;
				groupBoxRightAccess.Enabled = bIsText;
			}

			// Label for Password
			labelPasswordEval.Visible = !string.IsNullOrEmpty(textBoxUserName.Text);
			labelStrength.Visible = labelPasswordEval.Visible;
			if (labelPasswordEval.Visible)
				SetLabelPasswordEval();

			SetLabelUserNameEval();
		}

		private void OnPasswordChanged(object sender, EventArgs e)
		{
			// Remove the char not available for the password
			var iSelectionStart = textBoxPassword.SelectionStart;
			var sText = textBoxPassword.Text;
			for (var i = sText.Length - 1; i >= 0; i--)
			{
				char c = sText[i];
				if ((c < '!') || (c > '~') || (c == ',') || (c == '#'))
				{
					sText = sText.Remove(i, 1);
					if (i < iSelectionStart)
						iSelectionStart--;
				}
			}
			if (sText != textBoxPassword.Text)
			{
				textBoxPassword.Text = sText;
				textBoxPassword.SelectionStart = iSelectionStart;
			}

			SetLabelPasswordEval();
		}

		private void SetLabelUserNameEval()
		{
			// OK is allowed for an empty name or one of at least 3 characters, so names of 1 or 2
			// characters block confirmation.
			buttonOK.Enabled = (textBoxUserName.Text.Length == 0) || (textBoxUserName.Text.Length >= 3);
			if (!buttonOK.Enabled)
				labelUserNameEval.Text = _languageManager.GetMessage("FtpServerUserNameDialog", "labelUserNameEval_ToShort"); //"User name too short";
			else if (_isNewUser)
			{
				if (string.IsNullOrEmpty(textBoxUserName.Text))
					labelUserNameEval.Text = "";
				else
					labelUserNameEval.Text = _languageManager.GetMessage("FtpServerUserNameDialog", "labelUserNameEval_New"); // "New user";
			}
			else
			{
				// For an existing user, an empty name is reported as removing the user, and a
				// valid name shows no text.
				if (string.IsNullOrEmpty(textBoxUserName.Text))
					labelUserNameEval.Text = _languageManager.GetMessage("FtpServerUserNameDialog", "labelUserNameEval_Removed"); // "Remove user";
				else
					labelUserNameEval.Text = ""; // Existing user
			}
		}

		private void SetLabelPasswordEval()
		{
			// Scores the lower-cased password and buckets the score: below 40 gives 0, 40 to 59
			// gives 1, 60 to 79 gives 2, 80 to 99 gives 3, and 100 or more gives 4. For example, a
			// score of 65 selects category 2, the yellow colours and message key
			// "labelStrength_2".
			var pasEval = PasswordEval.PasswordEval.Eval(textBoxPassword.Text.ToLowerInvariant());
			if (pasEval < 40)
				_pwdEvalCat = 0;
			else if (pasEval < 60)
				_pwdEvalCat = 1;
			else if (pasEval < 80)
				_pwdEvalCat = 2;
			else if (pasEval < 100)
				_pwdEvalCat = 3;
			else
				_pwdEvalCat = 4;


			labelPasswordEval.BackColor = _pwdBackColor[_pwdEvalCat];
			labelPasswordEval.ForeColor = _pwdForeColor[_pwdEvalCat];
			labelPasswordEval.Text = _languageManager.GetMessage("FtpServerUserNameDialog", "labelStrength_" + _pwdEvalCat);
		}

		private void OnGroupBoxGroupRadioCheckedChanged(object sender, EventArgs e)
		{
			// Runs both for the radio button being cleared and for the one being checked. The
			// group being left gets its check box unchecked and re-enabled; the new group's check
			// box is checked and locked. _iGroupeId is taken from the sender's Tag on each call.
			var bIsChk = (sender as RadioButton).Checked;

			// La tag control a le Id du group
			_iGroupeId = (int)(sender as RadioButton).Tag;
			// Setting a check box's Checked here raises OnGroupBoxRightAccessCheckedChanged when
			// the state actually changes, which updates _iRightAccess.
			switch (_iGroupeId)
			{
				case 1:
					// PLCG
					checkBoxPLCG.Checked = bIsChk;
					checkBoxPLCG.Enabled = !bIsChk;
					break;
				case 2:
					// Config
					checkBoxConfig.Checked = bIsChk;
					checkBoxConfig.Enabled = !bIsChk;
					break;
				case 4:
					// Download
					checkBoxDownload.Checked = bIsChk;
					checkBoxDownload.Enabled = !bIsChk;
					break;
				case 8:
					// WEB
					checkBoxWEB.Checked = bIsChk;
					checkBoxWEB.Enabled = !bIsChk;
					break;
				case 16:
					// Group1
					checkBoxUserGroup1.Checked = bIsChk;
					checkBoxUserGroup1.Enabled = !bIsChk;
					break;
				case 32:
					// Group2
					checkBoxUserGroup2.Checked = bIsChk;
					checkBoxUserGroup2.Enabled = !bIsChk;
					break;
				case 64:
					// group3
					checkBoxUserGroup3.Checked = bIsChk;
					checkBoxUserGroup3.Enabled = !bIsChk;
					break;
				case 128:
					// group4
					checkBoxUserGroup4.Checked = bIsChk;
					checkBoxUserGroup4.Enabled = !bIsChk;
					break;
				default:
					break;
			}
		}

		private void OnGroupBoxRightAccessCheckedChanged(object sender, EventArgs e)
		{
			// La tag control a le code bit à positioner pour l'accèes au file
			// des autres groups
			var chkBoc = sender as CheckBox;
			// Adds or subtracts the Tag bit on each toggle. This equals setting or clearing the
			// bit only while the mask stays in step with the check boxes, which OnShown ensures by
			// loading them before this handler is attached. For example, checking WEB turns 0x10
			// into 0x18.
			if (chkBoc.Checked)
				_iRightAccess += (int)(sender as CheckBox).Tag;
			else
				_iRightAccess -= (int)(sender as CheckBox).Tag;
		}

		private void ButtonHelpClick(object sender, EventArgs e)
		{
			if (_helpManager == null) return;
			_helpManager.ShowTopic(this, SHelptopic);
		}

		private void FtpServerUserNameDialogHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if (_helpManager == null) return;
			_helpManager.ShowTopic(this, SHelptopic);
			// Marked handled only when a topic was actually shown.
			hlpevent.Handled = true;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Warns only when the strength label is visible and the category is 0 or 1. Answering
			// No leaves the dialog open; otherwise, setting DialogResult closes it with OK. The OK
			// button has no DialogResult of its own, so this line is the only way it closes the
			// form. Enter reaches this method too, because buttonOK is the AcceptButton.
			if (labelPasswordEval.Visible && _pwdEvalCat < 2 && // <60 : weak, very weak password
			    MessageBox.Show(_languageManager.GetMessage("FtpServerUserNameDialog", "WarningPasswordWeek"),
			                    _languageManager.GetMessage("FtpServerUserNameDialog", "WarningPasswordWeekTitle"),
			                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.No)
			{
				return;
			}

			DialogResult = DialogResult.OK;
		}

		#endregion

		#region Language

		/// <summary>
		/// Creates the language manager on first use, then applies the translated texts to the
		/// form's controls. The constructor calls it after InitializeComponent so that the controls
		/// already exist.
		/// </summary>
		public void SetLanguage()
		{
			if (_languageManager == null)
			{
				_languageManager = new LanguageManager(this);
			}
			_languageManager.SetControlLanguage(this);
		}

		#endregion

		#region Designer generated code

		/// <summary>
		/// Benötigte Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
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
            this.buttonHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonHelp.Location = new System.Drawing.Point(12, 384);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 25;
            this.buttonHelp.Text = "Help";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(263, 384);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 27;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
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
            this.radioButtonUserGroup4.Tag = ((Int32)(128));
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
            this.radioButtonUserGroup3.Tag = ((Int32)(64));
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
            this.radioButtonUserGroup2.Tag = ((Int32)(32));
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
            this.radioButtonUserGroup1.Tag = ((Int32)(16));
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
            this.radioButtonWEB.Tag = ((Int32)(8));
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
            this.radioButtonDownload.Tag = ((Int32)(4));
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
            this.radioButtonConfig.Tag = ((Int32)(2));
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
            this.radioButtonPLCG.Tag = ((Int32)(1));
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
            this.checkBoxUserGroup4.Tag = ((Int32)(128));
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
            this.checkBoxConfig.Tag = ((Int32)(2));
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
            this.checkBoxUserGroup3.Tag = ((Int32)(64));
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
            this.checkBoxUserGroup2.Tag = ((Int32)(32));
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
            this.checkBoxUserGroup1.Tag = ((Int32)(16));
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
            this.checkBoxWEB.Tag = ((Int32)(8));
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
            this.checkBoxDownload.Tag = ((Int32)(4));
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
            this.checkBoxPLCG.Tag = ((Int32)(1));
            this.checkBoxPLCG.Text = "PLC Group";
            this.checkBoxPLCG.UseVisualStyleBackColor = true;
            // 
            // labelPasswordEval
            // 
            this.labelPasswordEval.BackColor = System.Drawing.Color.Lime;
            this.labelPasswordEval.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelPasswordEval.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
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
            this.labelUserNameEval.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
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
            // FtpServerUserNameFullDialog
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
            this.Name = "FtpServerUserNameFullDialog";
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

		#endregion

		/// <summary>
		/// Nested delegate signature whose event data is an EventArgsData.
		/// </summary>
		public delegate void EventHandlerData(object sender, EventArgsData e);
	}
}

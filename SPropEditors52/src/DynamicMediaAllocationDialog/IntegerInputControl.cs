using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ElveRo.PG5.DynamicMediaAllocation;

namespace ElveRo.PG5.DynamicMediaAllocationDialog
{
  /// <summary>
  /// Summary description for IntegerInputControl.
  /// </summary>
  public class IntegerInputControl : UserControl, IMediaControl, ElveRo.PG5.LanguageManagement.ILanguage
  {
    #region Variables

    private bool bEnabled = true;
    private IntValueDescription intValue;
    private ElveRo.PG5.LanguageManagement.LanguageManager languageManager;
    private Label label;
    private Syncfusion.Windows.Forms.Tools.IntegerTextBox intText;

    #endregion

    #region Constructor

    /// <summary>
    ///  Constructor for IntegerInputControl class.
    /// </summary>
    public IntegerInputControl()
    {
      InitializeComponent();

      // set the language
      SetLanguage();
    }
    #endregion

    #region Properties

    public string LabelText
    {
      get
      {
        return label.Text;
      }
      set
      {
        label.Text = value;
      }
    }


    /// <summary>
    ///  Property to set the IntValueDescription.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public IntValueDescription Value
    {
      set
      {
        if (value != null)
        {
          // set
          intValue = value;
          SetValue();
        }
      }
    }

    /// <summary>
    ///  Property to set whether the IntegerInputControl is enabled.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return bEnabled;
      }
      set
      {
        bEnabled = value;
        SetEnabled();
      }
    }
    #endregion

    #region Functions

    /// <summary>
    ///  Set the enabled state of the IntegerInputControl.
    /// </summary>
    private void SetEnabled()
    {
      if (bEnabled)
      {
        intText.Enabled = true;
        SetValue();
      }
      else
      {
        // get the current value - clear the
        // text box so that the user does not get
        // confused.
        intValue.Value = (int)intText.IntegerValue;	// will not have been updated if text box made disabled asap
        intText.Text = String.Empty;
        intText.Enabled = false;
      }
    }

    /// <summary>
    ///  Set the value of the int value description.
    /// </summary>
    private void SetValue()
    {
      // set
      intText.IntegerValue = intValue.Value;
    }
    #endregion

    #region IMediaControl Members

    /// <summary>
    ///  Set the default value defined in the IntValueDescription.
    /// </summary>
    public void SetDefault()
    {
      if (Enabled)
      {
        intText.IntegerValue = intValue.DefaultValue;
      }
      else
      {
        intValue.Value = intValue.DefaultValue; // will not have been updated if text box made disabled asap        
      }
    }

    /// <summary>
    ///  Get the current value.
    /// </summary>
    /// <returns>A ValidationResult value indicating the validity of the entered integer value.</returns>
    public ValidationResult GetValue(out string sMessage)
    {
      sMessage = String.Empty;
      ValidationResult result = ValidationResult.IsValid;
      if (Enabled)
      {
        // check for validity
        result = intValue.IsValid((int)intText.IntegerValue);
        if (result == ValidationResult.IsValid)
        {
          // update
          intValue.Value = (int)intText.IntegerValue;
        }
        else
        {
          sMessage = String.Format(languageManager.GetMessage("@IntegerCtrl_IntegerBetween"), intValue.Range.FirstValue, intValue.Range.LastValue);
          intText.SelectAll();
          intText.Focus();
        }
      }
      return result;
    }

    /// <summary>
    ///  Set the control is read only.
    /// </summary>
    public void SetReadOnly()
    {
      intText.Enabled = false;
    }
    #endregion

    #region ILanguage Members

    public void SetLanguage()
    {
      if (languageManager == null)
      {
        languageManager = new ElveRo.PG5.LanguageManagement.LanguageManager(this);
      }
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.label = new System.Windows.Forms.Label();
      this.intText = new Syncfusion.Windows.Forms.Tools.IntegerTextBox();
      ((System.ComponentModel.ISupportInitialize)(this.intText)).BeginInit();
      this.SuspendLayout();
      // 
      // label
      // 
      this.label.Location = new System.Drawing.Point(2, 4);
      this.label.Name = "label";
      this.label.Size = new System.Drawing.Size(129, 13);
      this.label.TabIndex = 0;
      this.label.Text = "Text  :";
      // 
      // intText
      // 
      this.intText.IntegerValue = ((long)(0));
      this.intText.Location = new System.Drawing.Point(133, 1);
      this.intText.MaxLength = 5;
      this.intText.MaxValue = ((long)(99999));
      this.intText.MinValue = ((long)(0));
      this.intText.Name = "intText";
      this.intText.NegativeInputPendingOnSelectAll = false;
      this.intText.NullString = "";
      this.intText.NumberGroupSeparator = "";
      this.intText.Size = new System.Drawing.Size(37, 20);
      this.intText.TabIndex = 1;
      this.intText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // IntegerInputControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label);
      this.Controls.Add(this.intText);
      this.Name = "IntegerInputControl";
      this.Size = new System.Drawing.Size(176, 24);
      ((System.ComponentModel.ISupportInitialize)(this.intText)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}

/*
 * Binds a checkbox to a BoolValueDescription and keeps the two in step. Setting Value copies the
 * description's value onto the checkbox. Reading Value, calling GetValue or a user click writes
 * the checkbox state back into that same object. BoolChange fires only when a click changes the
 * stored value, or when SetDefault changes the checkbox. Value must be assigned before any click,
 * SetDefault or GetValue, because those use the description without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElveRo.PG5.DynamicMediaAllocation;

namespace ElveRo.PG5.DynamicMediaAllocationDialog
{
  public class BoolInputControl : UserControl, IMediaControl
  {
    #region Variables

    private BoolChangeEventDelegate boolChange;
    private BoolValueDescription boolValue;
    private CheckBox checkBox;

    #endregion

    #region Events

    public event BoolChangeEventDelegate BoolChange
    {
      add { boolChange = (BoolChangeEventDelegate)Delegate.Combine(boolChange, value); }
      remove { boolChange = (BoolChangeEventDelegate)Delegate.Remove(boolChange, value); }
    }
    #endregion

    #region Constructor

    /// <summary>
    ///  BoolInputControl constructor.
    /// </summary>
    public BoolInputControl()
    {
      InitializeComponent();
    }
    #endregion

    #region Properties

    public string LabelText
    {
      get
      {
        return checkBox.Text;
      }
      set
      {
        checkBox.Text = value;
      }
    }

    /// <summary>
    ///  Property to get and set the BoolValueDescription.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public BoolValueDescription Value
    {
      get
      {
        // The checkbox state is copied in first, so the returned object matches the screen; null
        // until a description is assigned.
        if (boolValue != null)
        {
          // get
          boolValue.Value = checkBox.Checked;
        }
        return boolValue;
      }
      set
      {
        // A null assignment is ignored, so the previous description and checkbox state stay.
        if (value != null)
        {
          // set
          boolValue = value;
          SetValue();
        }
      }
    }
    #endregion

    #region Functions

    /// <summary>
    ///  Set the value and displays it.
    /// </summary>
    private void SetValue()
    {
      // set it
      checkBox.Checked = boolValue.Value;
    }
    #endregion

    #region Event handling

    private void checkBox_Click(object sender, EventArgs e)
    {
      // Click runs after the checkbox has toggled, so equality here means nothing actually changed
      // and no event is raised.
      if (checkBox.Checked == boolValue.Value)
      {
        return;
      }

      boolValue.Value = checkBox.Checked;

      if (boolChange != null)
      {
        boolChange(sender, e);
      }
    }
    #endregion

    #region IMediaControl Members

    /// <summary>
    ///  Set the default value defined in the BoolValueDescription.
    /// </summary>
    public void SetDefault()
    {
      // The description's Value is not updated here, because setting Checked from code does not
      // raise Click; it catches up on the next GetValue or Value read.
      if (checkBox.Checked != boolValue.DefaultValue)
      {
        checkBox.Checked = boolValue.DefaultValue;

        if (boolChange != null)
        {
          // Handlers must accept a null sender and null arguments.
          boolChange(null, null);
        }
      }
    }

    /// <summary>
    ///  Get the current value from the bool value control.
    /// </summary>
    public ValidationResult GetValue(out string sMessage)
    {
      sMessage = string.Empty;
      boolValue.Value = checkBox.Checked;
      // A checkbox can only hold true or false, so this result is always valid.
      return ValidationResult.IsValid;
    }

    /// <summary>
    ///  Set the control is read only.
    /// </summary>
    public void SetReadOnly()
    {
      checkBox.Enabled = false;
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
            this.checkBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBox
            // 
            this.checkBox.Location = new System.Drawing.Point(3, 1);
            this.checkBox.Name = "checkBox";
            this.checkBox.Size = new System.Drawing.Size(180, 17);
            this.checkBox.TabIndex = 17;
            this.checkBox.Text = "Text";
            this.checkBox.UseVisualStyleBackColor = true;
            this.checkBox.Click += new System.EventHandler(this.checkBox_Click);
            // 
            // BoolInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox);
            this.Name = "BoolInputControl";
            this.Size = new System.Drawing.Size(188, 21);
            this.ResumeLayout(false);

    }
  }
}

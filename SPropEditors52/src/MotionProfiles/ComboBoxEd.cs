/*
 * A combo box that raises its own KeyDown event for Tab, Shift+Tab, Escape and Enter, and reports
 * those keys as handled so that no further command-key processing takes them. All other keys go
 * through the normal ComboBox handling.
 */
using System.Windows.Forms;

namespace ElveRo.PG5.MotionProfiles
{
    class ComboBoxEd : ComboBox
    {
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData == (Keys.Tab)) || (keyData == (Keys.Tab | Keys.Shift)))
            {
                this.OnKeyDown(new KeyEventArgs(keyData));
                // Returning true marks the key as processed, so the normal focus change for Tab
                // does not happen.
                return true;
            }
            if (keyData == Keys.Escape)
            {
                this.OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }
            if (keyData == Keys.Enter)
            {
                this.OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}

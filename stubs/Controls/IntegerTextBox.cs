/*
 * Stand-in for the commercial control Syncfusion.Windows.Forms.Tools.IntegerTextBox (not to be had):
 * a text box taking an integer between MinValue and MaxValue (digits and a leading minus only; a value
 * out of range is brought back into it when the box is left).
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class IntegerTextBox : TextBox, ISupportInitialize
    {
        private long minValue = long.MinValue;
        private long maxValue = long.MaxValue;

        public long MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public long MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        /// <summary>The value shown (NullString or an empty box counts as 0).</summary>
        public long IntegerValue
        {
            get
            {
                long value;
                return long.TryParse(Text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            set { Text = value.ToString(CultureInfo.InvariantCulture); }
        }

        public bool NegativeInputPendingOnSelectAll { get; set; }
        public string NullString { get; set; }
        public string NumberGroupSeparator { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            bool minus = e.KeyChar == '-' && minValue < 0 && SelectionStart == 0 && !Text.Substring(SelectionLength).Contains("-");
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && !minus) e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            long value = IntegerValue;
            if (value < minValue) IntegerValue = minValue;
            else if (value > maxValue) IntegerValue = maxValue;
            base.OnValidating(e);
        }
    }
}

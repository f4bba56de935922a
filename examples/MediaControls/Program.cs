/*
 * Example: the media-allocation input controls of SPropEditors52 on a form, as a dialog of another program hosts them.
 *   MediaControls.exe [bool value] [int value]
 * Shows a check box control (default false) and an integer control (range 0..255, default 1); OK takes
 * both values (an integer out of range shows the control's message and keeps the form open), Default
 * sets the defaults. The values taken are printed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ElveRo.PG5.DynamicMediaAllocation;
using ElveRo.PG5.DynamicMediaAllocationDialog;

namespace MediaControls
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var boolValue = new BoolValueDescription { Value = args.Length > 0 && bool.Parse(args[0]), DefaultValue = false };
            var intValue = new IntValueDescription { Value = args.Length > 1 ? int.Parse(args[1]) : 1, DefaultValue = 1, Range = new IntRange(0, 255) };

            var boolControl = new BoolInputControl { LabelText = "Use media", Value = boolValue, Location = new Point(12, 12) };
            var intControl = new IntegerInputControl { LabelText = "Number of media :", Value = intValue, Location = new Point(12, 40) };
            boolControl.BoolChange += (s, e) => Console.WriteLine("BoolChange: " + boolValue.Value);
            IMediaControl[] controls = { boolControl, intControl };

            var form = new Form { Text = "Media allocation", ClientSize = new Size(300, 110), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen };
            var ok = new Button { Text = "OK", Location = new Point(132, 76) };
            var defaults = new Button { Text = "Default", Location = new Point(213, 76) };
            defaults.Click += (s, e) => Array.ForEach(controls, c => c.SetDefault());
            ok.Click += (s, e) =>
            {
                foreach (IMediaControl control in controls)
                {
                    string message;
                    if (control.GetValue(out message) != ValidationResult.IsValid)
                    {
                        MessageBox.Show(form, message, form.Text);
                        return;
                    }
                }
                form.DialogResult = DialogResult.OK;
            };
            form.Controls.AddRange(new Control[] { boolControl, intControl, ok, defaults });
            form.AcceptButton = ok;

            Application.EnableVisualStyles();
            DialogResult result = form.ShowDialog();
            Console.WriteLine("Result: " + result);
            Console.WriteLine("Bool value: " + boolValue.Value);
            Console.WriteLine("Int value: " + intValue.Value);
            return 0;
        }
    }
}

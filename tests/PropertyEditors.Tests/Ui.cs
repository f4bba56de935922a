using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using ElveRo.PG5.XmlPropertyGrid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PropertyEditors.Tests
{
    /// <summary>Answers the dialogs an editor opens, as a user would, from a timer of the dialog's message loop.</summary>
    internal static class Ui
    {
        public delegate string Editor(IWin32Window parent, ElveRo.PG5.HelpManagement.HelpManager help, string value, object def,
                                      string name, XmlNode node, string device, bool readOnly, XmlPropertiesUpdateIndicator ind);

        /// <summary>Calls an editor the way the property grid does, running <paramref name="answers"/> on the dialogs in turn.</summary>
        public static string Run(Editor editor, string value, object def, string name, XmlNode node, string device, bool readOnly,
                                 XmlPropertiesUpdateIndicator ind, params Action<Form>[] answers) =>
            Run(editor, value, def, name, node, device, readOnly, ind, answers.Select(a => (Func<Form, Task>)(f => { a(f); return Task.CompletedTask; })).ToArray());

        /// <summary>As above, with answers that wait (for real input) while the dialog's own message loop runs.</summary>
        public static string Run(Editor editor, string value, object def, string name, XmlNode node, string device, bool readOnly,
                                 XmlPropertiesUpdateIndicator ind, params Func<Form, Task>[] answers)
        {
            Exception failure = null;
            int next = 0;
            Form last = null;
            var timer = new Timer { Interval = 100 };
            DateTime progress = DateTime.Now;
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (form != null && DateTime.Now - progress > TimeSpan.FromSeconds(10))
                {   // a dialog nobody answers: fail instead of hanging
                    failure = failure ?? new TimeoutException("dialog left open: " + form.Text);
                    form.DialogResult = DialogResult.Cancel;
                    form.Close();
                    return;
                }
                if (form == null || form == last || next >= answers.Length) return;
                last = form;
                progress = DateTime.Now;
                Func<Form, Task> answer = answers[next++];
                // answered after this tick returns, so that a dialog the answer opens gets its own ticks
                form.BeginInvoke((MethodInvoker)(async () =>
                {
                    try { await answer(form); }
                    catch (Exception ex) { failure = failure ?? ex; form.DialogResult = DialogResult.Cancel; }
                }));
            };
            timer.Tick += (s, e) => { if (Application.OpenForms.Count == 0) last = null; };
            timer.Start();
            try
            {
                string result = editor(null, null, value, def, name, node, device, readOnly, ind ?? new XmlPropertiesUpdateIndicator());
                if (failure != null) throw new Exception("answering a dialog failed", failure);
                Assert.Equal(answers.Length, next);
                return result;
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        public static T Find<T>(Control root, string name = null) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T && (name == null || c.Name == name || c.Text == name)) return (T)c;
                T found = Find<T>(c, name);
                if (found != null) return found;
            }
            return null;
        }

        public static void Click(Form form, string button) => Find<Button>(form, button).PerformClick();

        /// <summary>A user's click on a control (a check box toggles, then raises Click).</summary>
        public static void UserClick(Control c) => Raise(c, "OnClick", EventArgs.Empty);

        /// <summary>A real left click (xdotool, through the X server) at <paramref name="p"/> of a control, by default its middle.</summary>
        public static Task MouseClick(Control c, Point? p = null)
        {
            Point at = c.PointToScreen(p ?? new Point(c.Width / 2, c.Height / 2));
            return XdoTool("mousemove", at.X.ToString(), at.Y.ToString(), "click", "1");
        }

        /// <summary>Real key presses (xdotool names: Return, Escape, Tab, ctrl+a) to the focused control.</summary>
        public static Task Press(params string[] keys) => XdoTool(new[] { "key" }.Concat(keys).ToArray());

        /// <summary>Text typed on the real keyboard into the focused control.</summary>
        public static Task Type(string text) => XdoTool("type", text);

        /// <summary>Text put on the clipboard and pasted (ctrl+v) into the focused control.</summary>
        public static Task Paste(string text)
        {
            Clipboard.SetText(text);
            return Press("ctrl+v");
        }

        /// <summary>Runs xdotool; the awaited delay lets the dialog's message loop (dialog keys included) handle the input.</summary>
        private static Task XdoTool(params string[] args)
        {
            Assert.IsType<WindowsFormsSynchronizationContext>(System.Threading.SynchronizationContext.Current);
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false }))
                p.WaitForExit();
            return Task.Delay(300);
        }

        /// <summary>Calls a control's event method (OnClick, OnDoubleClick) directly, past the message loop a real input takes.</summary>
        public static void Raise(Control c, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });

        /// <summary>Answers a file dialog with <paramref name="path"/>: the user goes to its folder, then names the file.</summary>
        public static Action<Form> FileDialog(string path) => f =>
        {
            ComboBox name = f.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First();
            Button open = Find<Button>(f, "Open") ?? Find<Button>(f, "Save");
            name.Text = System.IO.Path.GetDirectoryName(path);
            open.PerformClick();
            name.Text = System.IO.Path.GetFileName(path);
            open.PerformClick();
        };

        public static XmlElement Xml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }
    }
}

/*
 * Stand-in for the maker's library ElveRo.PG5.LanguageManagement (not to be had): texts of the
 * dialogs read from a plain language file shipped beside the assembly
 * (Language/PG5Language.<two-letter language>.ini, falling back to "en"). The file holds INI sections:
 * [Messages] for the "@..." message keys, one section per dialog (named like its class) whose keys are
 * control names (the dialog's own name gives its title), [Help] for the help topics. "\n" in a text
 * stands for a line break.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace ElveRo.PG5.LanguageManagement
{
    /// <summary>Implemented by the dialogs that set their texts from the language file.</summary>
    public interface ILanguage
    {
        void SetLanguage();
    }

    public class LanguageManager
    {
        private const string MessagesSection = "Messages";
        private static Dictionary<string, Dictionary<string, string>> sections;
        private readonly string ownerSection;

        /// <param name="owner">The object whose texts are wanted; its class name is its section.</param>
        public LanguageManager(object owner)
        {
            ownerSection = owner == null ? MessagesSection : owner.GetType().Name;
        }

        /// <summary>Sets the text of the control and of every child control named in the owner's section.</summary>
        public void SetControlLanguage(Control control)
        {
            if (control == null) return;
            string text = Lookup(ownerSection, control.Name);
            if (text != null) control.Text = text;
            foreach (Control child in control.Controls) SetControlLanguage(child);
        }

        /// <summary>The message of <paramref name="key"/> (or the key itself when the file does not hold it).</summary>
        public string GetMessage(string key)
        {
            return Lookup(MessagesSection, key) ?? key;
        }

        /// <summary>The text of <paramref name="key"/> in <paramref name="section"/> (or the key itself).</summary>
        public string GetMessage(string section, string key)
        {
            return Lookup(section, key) ?? key;
        }

        /// <summary>The text of <paramref name="key"/> in <paramref name="section"/> (or the key itself).</summary>
        public string GetString(string section, string key)
        {
            return Lookup(section, key) ?? key;
        }

        /// <summary>Shows a message box with the messages of the two keys.</summary>
        public DialogResult Show(IWin32Window owner, string messageKey, string titleKey, MessageBoxButtons buttons,
                                 MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, GetMessage(messageKey), GetMessage(titleKey), buttons, icon, defaultButton);
        }

        /// <summary>The text of a key in a section of the language file, null when missing.</summary>
        internal static string Lookup(string section, string key)
        {
            Dictionary<string, string> entries;
            string text;
            if (key != null && Sections.TryGetValue(section, out entries) && entries.TryGetValue(key, out text))
                return text;
            return null;
        }

        private static Dictionary<string, Dictionary<string, string>> Sections
        {
            get
            {
                if (sections == null) sections = Load();
                return sections;
            }
        }

        private static Dictionary<string, Dictionary<string, string>> Load()
        {
            var result = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            // CodeBase: the assembly's own folder, also when a test runner runs a shadow copy
            string dir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(LanguageManager).Assembly.CodeBase).LocalPath), "Language");
            string file = Path.Combine(dir, "PG5Language." + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ".ini");
            if (!File.Exists(file)) file = Path.Combine(dir, "PG5Language.en.ini");
            if (!File.Exists(file)) return result;

            Dictionary<string, string> current = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';') continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2);
                    if (!result.TryGetValue(name, out current))
                        result[name] = current = new Dictionary<string, string>(StringComparer.Ordinal);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq <= 0 || current == null) continue;
                current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            }
            return result;
        }
    }
}

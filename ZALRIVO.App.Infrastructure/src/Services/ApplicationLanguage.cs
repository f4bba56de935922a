/*
 * Holds the interface language as one shared MEF part. The constructor reads the saved code from
 * the file, or uses "en" when there is no file. Setting Language saves the new code and then
 * raises LanguageChaged with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Utils;

namespace ZALRIVO.App.Infrastructure.Services
{
    /// <summary>
    /// The interface language, kept in Language.txt under Pathname.Appdata.
    /// </summary>
    [Export(typeof(IApplicationLanguage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ApplicationLanguage : IApplicationLanguage
    {
        private string language;

        public ApplicationLanguage()
        {
            SupportedLanguages = new List<string> { "en", "de", "fr", "it" };
            // Trim drops a trailing newline or spaces from the saved text; the code read is not
            // checked against SupportedLanguages.
            language = File.Exists(FileName) ? File.ReadAllText(FileName).Trim() : "en";
        }

        public event EventHandler<string> LanguageChaged;

        private static string FileName
        {
            get { return Path.Combine(Pathname.Appdata, "Language.txt"); }
        }

        public string Language
        {
            get { return language; }
            set
            {
                // Assigning the current value again neither rewrites the file nor raises the
                // event.
                if (language == value) return;
                language = value;
                File.WriteAllText(FileName, value);
                // The handler is copied to a local so that a listener removing itself between the
                // null check and the call cannot cause a null call.
                var handler = LanguageChaged;
                if (handler != null)
                {
                    handler(this, value);
                }
            }
        }

        public List<string> SupportedLanguages { get; private set; }
    }
}

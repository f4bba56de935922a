using System;
using System.Collections.Generic;

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    /// <summary>
    /// Provides notification when application language is changed
    /// </summary>
    public interface IApplicationLanguage
    {
        /// <summary>
        /// Current Language
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// List of supported languages
        /// </summary>
        List<string> SupportedLanguages { get; }

        /// <summary>
        /// Event fired, when language is changed
        /// </summary>
        event EventHandler<string> LanguageChaged;
    }
}

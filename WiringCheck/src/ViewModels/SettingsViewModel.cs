/*
 * Backs the settings dialog with copies of the interface language and the PDF report options. The
 * constructor loads the current values, so edits stay local until Save. Save applies them: the
 * language only when it changed, together with a restart message, and the PDF options into
 * Options.Instance, which OnExit writes out later. Setting CloseTrigger signals that the dialog
 * should close.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.App.Infrastructure.ViewModels;
using ZALRIVO.WiringCheck.Infrastructure.Resources;

namespace WiringCheck.ViewModels
{
    [Export(typeof(SettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SettingsViewModel : BindableBase
    {
        private bool closeTrigger;
       
        public IApplicationLanguage ApplicationLanguage { get; set; }

        [ImportingConstructor]
        public SettingsViewModel(IApplicationLanguage applicationLanguage)
        {
            ApplicationLanguage = applicationLanguage;
            // Copies taken here let a cancelled dialog leave the language and options untouched.
            SelectedLanguage = ApplicationLanguage.Language;
            SelectedOrientation = Options.Instance.PdfOptions.Orientation;
            DistributorName = Options.Instance.PdfOptions.DistributorName;
            Author = Options.Instance.PdfOptions.Author;
            SaveCommand = new DelegateCommand(Save);
        }

        private void Save()
        {
            // The restart message appears only for an actual change. Re-selecting the current
            // language shows nothing.
            if (SelectedLanguage != ApplicationLanguage.Language)
            {
                ApplicationLanguage.Language = SelectedLanguage;
                MessageBox.Show(Language.MsgRestartNeeded);
            }

            Options.Instance.PdfOptions.Orientation = SelectedOrientation;
            Options.Instance.PdfOptions.DistributorName = DistributorName;
            Options.Instance.PdfOptions.Author = Author;

            // SetProperty raises a change only on a new value. Once this is true, a second Save on
            // the same instance raises nothing.
            CloseTrigger = true;
        }

        public bool CloseTrigger
        {
            get { return closeTrigger; }
            set { SetProperty(ref closeTrigger, value); }
        }

        /// <summary>
        /// Plain auto-properties without change notification, so the view sees only the values set
        /// in the constructor.
        /// </summary>
        public string SelectedLanguage { get; set; }
        public Orientations SelectedOrientation { get; set; }
        public string DistributorName { get; set; }
        public string Author { get; set; }
        public DelegateCommand SaveCommand { get; private set; }

    }
}

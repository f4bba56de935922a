/*
 * The progress window of download and upload: its text, icon and text colour, a running bar while
 * the work is in progress, and Cancel and Close bound to the commands that Start receives. Each
 * importer gets its own window.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.Commands;
using ZALRIVO.App.Infrastructure.Interfaces;

namespace WiringCheck.Views
{
    [Export(typeof(IProgressView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ProgressView : Window, IProgressView
    {
        public ProgressView()
        {
            InitializeComponent();
        }

        public bool IsInProgress
        {
            get { return Bar.IsIndeterminate; }
        }

        public bool IsProgressShown
        {
            get { return IsVisible; }
            set
            {
                if (value)
                    Show();
                else
                    Hide();
            }
        }

        public string ProgressText
        {
            get { return Text.Text; }
            set { Text.Text = value; }
        }

        public Brush ProgressForeground
        {
            get { return Text.Foreground; }
            set { Text.Foreground = value; }
        }

        public BitmapImage IconSource
        {
            get { return Icon.Source as BitmapImage; }
            set { Icon.Source = value; }
        }

        public void Stop()
        {
            Bar.IsIndeterminate = false;
        }

        public void Start(DelegateCommand cancelCommand, DelegateCommand closeCommand)
        {
            CancelButton.Command = cancelCommand;
            CloseButton.Command = closeCommand;
            Bar.IsIndeterminate = true;
            Owner = Application.Current.MainWindow;
            Show();
        }
    }
}

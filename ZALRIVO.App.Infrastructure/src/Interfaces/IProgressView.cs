/*
 * Declares a progress display with text, foreground brush and icon, whose visibility is set
 * through IsProgressShown.
 */
using Microsoft.Practices.Prism.Commands;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    public interface IProgressView
    {
        bool IsInProgress { get; }
        bool IsProgressShown { get; set; }
        string ProgressText { get; set; }
        Brush ProgressForeground { get; set; }
        BitmapImage IconSource { get; set; }
        void Close();
        void Stop();
        /// <summary>
        /// Receives two Prism commands, one for cancelling and one for closing.
        /// </summary>
        void Start(DelegateCommand cancelCommand, DelegateCommand closeCommand);
    }
}

/*
 * Shows a raised selection request: SelectionView in a modal window, its view model handed the
 * notification and the way to finish, and the request's callback run when the window closes.
 */
using System.Windows;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace ZALRIVO.WiringCheck.Infrastructure.UI
{
    public static class SelectionWindow
    {
        public static void Show(DependencyObject owner, InteractionRequestedEventArgs e)
        {
            var view = new SelectionView();
            var window = new Window
            {
                Content = view,
                Title = e.Context.Title,
                Owner = Window.GetWindow(owner),
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ResizeMode = ResizeMode.NoResize
            };
            var aware = (IInteractionRequestAware)view.DataContext;
            aware.Notification = e.Context;
            aware.FinishInteraction = window.Close;
            window.Closed += (sender, args) => e.Callback();
            window.ShowDialog();
        }
    }
}

/*
 * Checks the WiringCheck selection view model and the English resource texts. A
 * SelectionNotification carries the items in and the outcome out. Assigning it to the view model
 * resets the filter and the list, and Filter narrows the list and moves the selection. The select
 * and cancel commands write Confirmed and SelectedItem back to that notification and call
 * FinishInteraction.
 */
using Xunit;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using ZALRIVO.WiringCheck.Infrastructure.UI;

namespace Infrastructure.Tests
{
    public class WiringCheckInfrastructureTests
    {
        private class Info : IObjectInfo
        {
            public Info(string name) { Name = name; DisplayName = name + " controller"; }
            public string Name { get; private set; }
            public string DisplayName { get; private set; }
        }

        // J2, J8: the selection dialog filters, preselects the first match, confirms and cancels.
        [Fact]
        public void SelectionFiltersPreselectsConfirmsAndCancels()
        {
            var items = new IObjectInfo[] { new Info("PCD3.M5540"), new Info("PCD3.M3330"), new Info("PCD1.M2120") };
            var viewModel = new SelectionViewModel();
            int finished = 0;
            viewModel.FinishInteraction = () => finished++;
            var first = new SelectionNotification(items);
            // Assigning a notification starts a new interaction: all items are shown and the first
            // is preselected.
            viewModel.Notification = first;
            Assert.Equal(items, viewModel.FilteredItems);
            Assert.Same(items[0], viewModel.SelectedItem);

            // Lower-case pcd3 still matches PCD3, so matching ignores case. Only PCD3.M3330
            // contains this text, and it becomes the selection.
            viewModel.Filter = "pcd3.M3";
            Assert.Equal(new[] { items[1] }, viewModel.FilteredItems);
            Assert.Same(items[1], viewModel.SelectedItem);
            // Confirming writes the current selection back to the first notification.
            viewModel.SelectItemCommand.Execute(null);
            Assert.True(first.Confirmed);
            Assert.Same(items[1], first.SelectedItem);

            var second = new SelectionNotification(items);
            viewModel.Notification = second;
            // A new notification clears the previous filter.
            Assert.Equal(string.Empty, viewModel.Filter);
            Assert.Equal(3, viewModel.FilteredItems.Count);
            viewModel.Filter = "none";
            Assert.Empty(viewModel.FilteredItems);
            // With no match, nothing is selected.
            Assert.Null(viewModel.SelectedItem);
            viewModel.CancelCommand.Execute(null);
            Assert.False(second.Confirmed);
            // Cancel leaves the notification unconfirmed with no selected item.
            Assert.Null(second.SelectedItem);
            // Each of the two commands called FinishInteraction once.
            Assert.Equal(2, finished);
        }

        // Every text of the WiringCheck resources resolves to its English text.
        [Fact]
        public void LanguageTextsResolve()
        {
            Assert.Equal("Author:", Language.LabelAuthor);
            // The expected text includes its line break exactly.
            Assert.Equal("Wiring Check is an application to monitor the status of physical\ninputs and outputs of automation products made by ZALRIVO.", Language.LabelApplicationDescription);
            AppInfrastructureTests.AssertAllResolve(typeof(Language));
        }
    }
}

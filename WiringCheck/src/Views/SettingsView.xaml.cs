/*
 * Modal settings window, non-shared, so each opening gets a SettingsViewModel freshly loaded from
 * the current options.
 */
using System.ComponentModel.Composition;
using System.Windows;
using ZALRIVO.App.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using ZALRIVO.App.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.PubSubEvents;
using WiringCheck;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;

using WiringCheck.ViewModels;

namespace WiringCheck.Views
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    [Export(typeof(SettingsView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SettingsView
    {        
        [ImportingConstructor]
        public SettingsView(SettingsViewModel viewModel)
        {
            InitializeComponent();
            // Distributor, Author and OK bind through this context. Cancel closes through IsCancel
            // without running SaveCommand, so Options stay as they were.
            DataContext = viewModel;
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "CloseTrigger" && viewModel.CloseTrigger)
                    Close();
            };
        }
    }
}

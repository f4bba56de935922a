/*
 * Adds two toolbar buttons, one that writes a PDF report and one that exports a CSV file for the
 * current wiring-check configuration. The constructor builds both commands with the same enable
 * rule, a loaded configuration, and re-evaluates it when the context reports a Configuration
 * change. Initialize registers the buttons. Each action asks for a target file, builds the report,
 * passes the returned path to Process.Start, and logs any exception instead of letting it reach
 * the caller.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Win32;

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;

using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.App.Infrastructure.ViewModels;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;

using Color = MigraDoc.DocumentObjectModel.Color;
using Image = MigraDoc.DocumentObjectModel.Shapes.Image;
using Paragraph = MigraDoc.DocumentObjectModel.Paragraph;
using Table = MigraDoc.DocumentObjectModel.Tables.Table;

namespace ZALRIVO.WiringCheck.Reporting
{
    /// <summary>
    /// Exported to Prism through MEF as an IModule; the shared creation policy gives one instance
    /// per container.
    /// </summary>
    [ModuleExport("ReportingModule", typeof (IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ReportingModule : IModule
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ReportingModule));

        private readonly DelegateCommand createReportCommand;
        private readonly IToolbarService toolbarService;
        private readonly IWiringCheckContext wiringCheckContext;
        private readonly DelegateCommand createReportCsvCommand;

        /// <summary>
        /// MEF supplies both services.
        /// </summary>
        [ImportingConstructor]
        public ReportingModule(IToolbarService toolbarService, IWiringCheckContext wiringCheckContext)
        {
            this.toolbarService = toolbarService;
            this.wiringCheckContext = wiringCheckContext;

            // Both commands are enabled only while a configuration is loaded.
            this.createReportCommand = new DelegateCommand(CreateReportAction, () => this.wiringCheckContext.Configuration != null);
            this.createReportCsvCommand = new DelegateCommand(CreateReportCsvAction, () => this.wiringCheckContext.Configuration != null);

            // Without this handler the buttons would keep the enable state from construction time;
            // only a change named Configuration triggers a re-check.
            this.wiringCheckContext.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "Configuration")
                    {
                        this.createReportCommand.RaiseCanExecuteChanged();
                        this.createReportCsvCommand.RaiseCanExecuteChanged();
                    }
                };
        }        
        
        /// <summary>
        /// Called by Prism after construction; both items use Order 5 and the command instances
        /// built in the constructor.
        /// </summary>
        public void Initialize()
        {
            this.toolbarService.RegisterToolbarItem(
                new ToolbarItemViewModel("createreport")
                    {
                        Text = Language.LabelCreateReport,
                        ImageSource = Application.Current.FindResource("ReportIconImage") as BitmapImage,
                    Command = this.createReportCommand,
                    Order = 5
                    }
                );

            this.toolbarService.RegisterToolbarItem(
                new ToolbarItemViewModel("exportcsv")
                {
                    Text = Language.LabelExportCsv,
                    ImageSource = Application.Current.FindResource("ReportCsvIconImage") as BitmapImage,
                    Command = this.createReportCsvCommand,
                    Order = 5
                }
                );
        }

        #region Events

        /// <summary>
        /// Any exception, from building the report to opening it, is logged to log4net and the
        /// DataLogger instead of propagating.
        /// </summary>
        private void CreateReportAction()
        {
            try
            {
                PdfReport report = new PdfReport(this.wiringCheckContext.Configuration);

                SaveFileDialog dlg = new SaveFileDialog
                    {
                        AddExtension = true,
                        DefaultExt = ".pdf",
                        FileName = Path.GetFileNameWithoutExtension(this.wiringCheckContext.Configuration.FileName),
                        Filter = "Pdf Files|*.pdf",
                        OverwritePrompt = true
                    };

                // A cancelled or closed dialog returns false or null, and both are treated as
                // cancel.
                if (!dlg.ShowDialog(Application.Current.MainWindow).GetValueOrDefault())
                {
                    return;
                }

                // Passes the path CreateReport returns, which may carry a numeric suffix, to
                // Process.Start.
                Process.Start(report.CreateReport(dlg.FileName));
            }
            catch (Exception ex)
            {
                ReportingModule.log.Error("Error creating pdf", ex);
                DataLogger.GetInstance().AddFormat("Error creating pdf: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Same flow as the PDF action, with a CsvReport and a .csv filter and extension.
        /// </summary>
        private void CreateReportCsvAction()
        {
            try
            {
                CsvReport report = new CsvReport(this.wiringCheckContext.Configuration);

                SaveFileDialog dlg = new SaveFileDialog
                                         {
                                             AddExtension = true,
                                             DefaultExt = ".csv",
                                             FileName = Path.GetFileNameWithoutExtension(this.wiringCheckContext.Configuration.FileName),
                                             Filter = "CSV Files|*.csv",
                                             OverwritePrompt = true
                                         };

                if (!dlg.ShowDialog(Application.Current.MainWindow).GetValueOrDefault())
                {
                    return;
                }

                // Passes whatever path CsvReport.CreateReport returns to Process.Start.
                Process.Start(report.CreateReport(dlg.FileName));
            }
            catch (Exception ex)
            {
                ReportingModule.log.Error("Error creating csv", ex);
                DataLogger.GetInstance().AddFormat("Error creating csv: {0}", ex.Message);
            }
        }

        #endregion
    }
}

/*
 * Reads the configuration back from the connected device and makes it the application's current
 * one, behind a progress dialog. StartUpload sets UPLOADING on the UI thread, opens the progress
 * view and runs ProjectUploadWork on a background task. That task has the device write its
 * configuration files into the temp upload folder and imports them into a Configuration. Back on
 * the UI thread, the result replaces the context's configuration and keeps the previous file name;
 * it gets its IO addresses updated when the controller is a ControllerELine and is announced
 * through ConfigurationOpenedEvent. The state, cancel and close handling follow the same pattern
 * as DownloadViewModel.
 */
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.Infrastructure.Events;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using ZALRIVO.WiringCheck.PcdFile;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ZALRIVO.WiringCheck.DeviceModel.Element;

namespace ZALRIVO.WiringCheck.Online.ViewModels
{
    [Export(typeof (UploadViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UploadViewModel : BindableBase
    {
        /// <summary>
        /// Cancel is enabled only in UPLOADING, and Close in every state except UPLOADING and
        /// CANCELING.
        /// </summary>
        enum State
        {
            IDLE = 0,
            UPLOADING = 1,
            CANCELING = 2,
            CANCELED = 3,
            ERROR = 4,
            COMPLETED = 5,
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(UploadViewModel));
        private readonly IEventAggregator eventAggregator;
        private readonly IOnline online;
        private readonly IPcdFileService pcdFileService;
        private readonly IProgressView progressView;
        private readonly IWiringCheckContext wiringCheckContext;
        /// <summary>
        /// Holds the current token source's Cancel while an upload runs and is cleared afterwards.
        /// CancelCommand calls it without a check, relying on its CanExecute.
        /// </summary>
        private Action cancelWork;
        private State state = State.IDLE;

        [ImportingConstructor]
        public UploadViewModel(IEventAggregator eventAggregator, IWiringCheckContext wiringCheckContext, IOnline online,
            IProgressView progressView, IPcdFileService pcdFileService)
        {
            this.eventAggregator = eventAggregator;
            this.wiringCheckContext = wiringCheckContext;
            this.online = online;
            this.progressView = progressView;
            this.pcdFileService = pcdFileService;
            ProgressList = new ObservableCollection<string>();

            // The state moves to CANCELING before the token is cancelled, so both buttons stay
            // disabled until the worker stops.
            CancelCommand = new DelegateCommand(
                () =>
                {
                    UploadState = State.CANCELING;
                    cancelWork();
                },
                () => UploadState == State.UPLOADING);

            CloseCommand = new DelegateCommand(
                () =>
                {
                    this.progressView.Stop();
                    this.progressView.Close();
                },
                () => UploadState != State.UPLOADING && UploadState != State.CANCELING);
        }

        public DelegateCommand CancelCommand { get; private set; }

        public DelegateCommand CloseCommand { get; private set; }

        private State UploadState
        {
            get => state;
            // Every state change must pass through this setter so that both commands and the
            // progress view are refreshed together.
            set
            {
                state = value;
                CloseCommand.RaiseCanExecuteChanged();
                CancelCommand.RaiseCanExecuteChanged();
                UpdateState();
            }
        }

        public ObservableCollection<string> ProgressList { get; private set; }

        /// <summary>
        /// Only the terminal states set an icon; IDLE and unknown values clear the text.
        /// </summary>
        private void UpdateState()
        {
            switch (state)
            {
                case State.UPLOADING:
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = Language.TextUploadConfiguration;
                    break;
                case State.CANCELING:
                    progressView.ProgressForeground = Brushes.Gainsboro;
                    progressView.ProgressText = Language.TextCancellingUpload;
                    break;
                case State.CANCELED:
                    progressView.IconSource = Application.Current.FindResource("WarningIconImage") as System.Windows.Media.Imaging.BitmapImage;
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = Language.TextCancelledUpload;
                    break;
                case State.ERROR:
                    progressView.IconSource = Application.Current.FindResource("ErrorBigIconImage") as System.Windows.Media.Imaging.BitmapImage;
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = Language.TextErrorUpload;
                    break;
                case State.COMPLETED:
                    progressView.IconSource = Application.Current.FindResource("SuccessIconImage") as System.Windows.Media.Imaging.BitmapImage;
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = Language.TextCompletedUpload;
                    break;
                case State.IDLE:
                default:
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = "";
                    break;
            }
        }

        public async void StartUpload()
        {
            UploadState = State.UPLOADING;
            progressView.Start(CancelCommand, CloseCommand);

            var tokenSource = new CancellationTokenSource();
            cancelWork = tokenSource.Cancel;

            IProgress<string> progressReport = new Progress<string>(x => ProgressList.Add(x));

            // string.Format with no arguments returns the text unchanged.
            progressReport.Report(string.Format("Uploading"));

            // The file names are fixed, so each upload overwrites the files of the previous one in
            // the same folder.
            var configFileParameters = new ConfigFileParameters
            {
                CfgFile = Path.Combine(Pathname.TmpdataUp, "PCD.SCFG"),
                Dbx13File = Path.Combine(Pathname.TmpdataUp, "Wc-dbx13.dat"),
                OnbrdFile = Path.Combine(Pathname.TmpdataUp, "Wc-onbrd.ini"),
                HwFile = Path.Combine(Pathname.TmpdataUp, "Wc-config.5hw"),
                LanverexDev = Path.Combine(Pathname.TmpdataUp, "Wc-config.saiadev")
            };

            // The worker checks this token, so a cancel surfaces here as an
            // OperationCanceledException when the task is awaited.
            var uploadTask = Task<Configuration>.Factory.StartNew(() => ProjectUploadWork(tokenSource, configFileParameters, progressReport), tokenSource.Token);
            try
            {
                await uploadTask;
                // The uploaded configuration takes over the current file name, or an empty one
                // when nothing was loaded, and is marked as unsaved.
                var fileName = wiringCheckContext.Configuration != null ? wiringCheckContext.Configuration.FileName : "";
                // The task has completed by this point, so Result returns at once.
                wiringCheckContext.Configuration = uploadTask.Result;
                wiringCheckContext.Configuration.FileName = fileName;
                wiringCheckContext.HasConfigurationChangedSinceLastSave = true;

                // For this controller type, the PCD file parameters are derived from the uploaded
                // files: Wc-config.saiadev gives Wc-config.src and Wc-config.pcd in the same
                // folder, and the uploaded 5hw and scfg files are reused as they are.
                if (wiringCheckContext.Configuration.FunctionalUnit.Controller is ControllerELine)
                {
                    string path = Path.GetDirectoryName(configFileParameters.LanverexDev);
                    string fileNameOfsaiadev = Path.GetFileNameWithoutExtension(configFileParameters.LanverexDev);

                    var pcdFileParameters = new PcdFilesParameters()
                    {
                        LanverexDevPath = configFileParameters.LanverexDev,
                        ProjectFile = configFileParameters.HwFile,
                        ScfgFilePath = configFileParameters.CfgFile,
                        DbxSrcFilePath = Path.Combine(path, fileNameOfsaiadev + ".src"),
                        PcdFilePath = Path.Combine(path, fileNameOfsaiadev + ".pcd")
                    };
                    pcdFileService.UpdateIoAddress(wiringCheckContext.Configuration, pcdFileParameters);
                }

                // Published after the new configuration and its IO addresses are in place; the
                // payload is null.
                eventAggregator.GetEvent<ConfigurationOpenedEvent>().Publish(null);
                // UploadCommand is enabled only while offline, so this branch normally starts
                // polling.
                if (!online.IsOnline)
                {
                    online.StartPolling();
                }
                else
                {
                    online.StopPolling();
                }
                UploadState = State.COMPLETED;
                progressView.Stop();
                progressView.Close();
            }
            catch (OperationCanceledException exc)
            {
                Log.Info(string.Format("ProjectOnlineUpload cancelled {0}", exc.Message));
                progressView.Stop();
                UploadState = State.CANCELED;
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("ProjectOnlineUpload failed {0}", exc.Message));
                progressView.Stop();
                UploadState = State.ERROR;
            }

            // All exceptions are caught above, so cancelWork is cleared on every path.
            cancelWork = null;
        }

        /// <summary>
        /// Cancellation is checked only after UploadConfig returns 0. A cancel during the transfer
        /// therefore takes effect once the transfer finishes, and a nonzero result throws before
        /// the check and ends in ERROR.
        /// </summary>
        private Configuration ProjectUploadWork(CancellationTokenSource tokenSource,
            ConfigFileParameters parameters, IProgress<string> progress)
        {
            progress.Report("Starting File Upload");            
            int result = online.UploadConfig(parameters);
            if (result != 0)
            {
                string msg = string.Format("Error {0}", result);
                Log.Error(msg);
                throw new Exception(msg);
            }
            tokenSource.Token.ThrowIfCancellationRequested();

            progress.Report("Starting import");
            // No cancellation check follows the import, so a cancel requested during it still ends
            // with the new configuration applied.
            var configuration = pcdFileService.LoadFromConfig(parameters);
            progress.Report("Import done");

            return configuration;
        }        
    }
}

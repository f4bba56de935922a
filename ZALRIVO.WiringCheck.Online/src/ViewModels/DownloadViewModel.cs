/*
 * Downloads the current configuration to the connected device behind a progress dialog.
 * StartDownload runs on the UI thread: it sets the state to DOWNLOADING, opens the progress view
 * with the Cancel and Close commands, and runs ProjectOnlineDownloadWork on a background task,
 * which the Cancel command reaches only through cancelWork. The worker builds temp file paths,
 * updates IO addresses and hashes the configuration to skip a download the device already holds.
 * It then checks the device type, generates the files and sends the PCD file. StartDownload maps
 * success, cancellation or an exception onto DownloadState, whose setter refreshes both commands
 * and the progress view.
 */
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using ZALRIVO.WiringCheck.Online.Services;
using ZALRIVO.WiringCheck.PcdFile;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ZALRIVO.WiringCheck.Online.ViewModels
{
    [Export(typeof (DownloadViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DownloadViewModel : BindableBase
    {
        /// <summary>
        /// Dialog lifecycle: Cancel is enabled only in DOWNLOADING, and Close in every state except
        /// DOWNLOADING and CANCELING.
        /// </summary>
        enum State
        {
            IDLE = 0,
            DOWNLOADING = 1,
            CANCELING = 2,
            CANCELED = 3,
            ERROR = 4,
            COMPLETED = 5,
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(DownloadViewModel));
        private readonly IOnline online;
        private readonly IProgressView progressView;
        private readonly IWiringCheckContext wiringCheckContext;
        /// <summary>
        /// Set to the current token source's Cancel when a download starts and cleared when it
        /// ends. CancelCommand calls it directly, and its CanExecute restricts that to the
        /// DOWNLOADING state, during which this field is set.
        /// </summary>
        private Action cancelWork;
        private State state = State.IDLE;
        private readonly IPcdFileService pcdFileService;


        [ImportingConstructor]
        public DownloadViewModel(IWiringCheckContext wiringCheckContext, IOnline online, IProgressView progressView, IPcdFileService pcdFileService)
        {
            this.wiringCheckContext = wiringCheckContext;
            this.online = online;
            this.progressView = progressView;
            this.pcdFileService = pcdFileService;
            ProgressList = new ObservableCollection<string>();

            // The state moves to CANCELING before the token is cancelled, so Close stays disabled
            // and Cancel becomes disabled until the worker has actually stopped.
            CancelCommand = new DelegateCommand(
                () =>
                {
                    DownloadState = State.CANCELING;
                    cancelWork();
                },
                () => DownloadState == State.DOWNLOADING);

            CloseCommand = new DelegateCommand(() =>
            {
                this.progressView.Stop();
                this.progressView.Close();
            }, () => DownloadState != State.DOWNLOADING && DownloadState != State.CANCELING);
        }

        public DelegateCommand CancelCommand { get; private set; }

        public DelegateCommand CloseCommand { get; private set; }

        private State DownloadState
        {
            get => state;
            // All state changes go through this setter so that both commands re-query CanExecute
            // and the progress view shows the matching text and colour; writing the field directly
            // would leave the buttons stale.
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
        /// Only the terminal states CANCELED, ERROR and COMPLETED set an icon; IDLE and any unknown
        /// value clear the text.
        /// </summary>
        private void UpdateState()
        {
            switch (state)
            {
                case State.DOWNLOADING:
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = Language.TextDownloadConfiguration;
                    break;
                case State.CANCELING:   
                    progressView.ProgressForeground = Brushes.Gainsboro;
                    progressView.ProgressText = Language.TextCancellingDownload;
                    break;
                case State.CANCELED:    
                    progressView.IconSource = Application.Current.FindResource("WarningIconImage") as System.Windows.Media.Imaging.BitmapImage;
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = Language.TextCancelledDownload;
                    break;
                case State.ERROR:
                    progressView.IconSource = Application.Current.FindResource("ErrorBigIconImage") as System.Windows.Media.Imaging.BitmapImage;
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = Language.TextErrorDownload;
                    break;
                case State.COMPLETED:
                    progressView.IconSource = Application.Current.FindResource("SuccessIconImage") as System.Windows.Media.Imaging.BitmapImage;
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = Language.TextCompletedDownload;
                    break;
                case State.IDLE:
                default:
                    progressView.ProgressForeground = Brushes.White;
                    progressView.ProgressText = "";
                    break;
            }
        }

        public async void StartDownload()
        {
            DownloadState = State.DOWNLOADING;
            progressView.Start(CancelCommand, CloseCommand);

            var tokenSource = new CancellationTokenSource();
            cancelWork = tokenSource.Cancel;

            // A Progress<T> created here on the UI thread posts each report back to that thread,
            // so the worker can add to the bound ProgressList.
            IProgress<string> progressReport = new Progress<string>(x => ProgressList.Add(x));

            progressReport.Report(string.Format("Downloading {0}", wiringCheckContext.Configuration.FileName));

            // The worker checks this same token, so on cancellation the task ends Canceled and
            // awaiting it throws an OperationCanceledException, which is caught below.
            var downloadTask = Task.Factory.StartNew(() => ProjectOnlineDownloadWork(tokenSource, progressReport), tokenSource.Token);
            try
            {                
                await downloadTask;
                // Success toggles polling. DownloadCommand in OnlineModuleViewModel is enabled
                // only while offline, so this normally starts polling.
                if (!online.IsOnline)
                {
                    online.StartPolling();
                }
                else
                {
                    online.StopPolling();
                }
                // The dialog closes itself only on success; on cancel or error it stays open with
                // the result shown until the user presses Close.
                DownloadState = State.COMPLETED;
                progressView.Stop();
                progressView.Close();
            }
            catch (OperationCanceledException exc)
            {
                Log.Info("ProjectOnlineDownload cancelled", exc);
                progressView.Stop();
                DownloadState = State.CANCELED;
            }
            catch (OnlineException onlineExc)
            {
                Log.Error("ProjectOnlineDownload failed", onlineExc);
                progressView.Stop();
                DownloadState = State.ERROR;
                // The message is appended after the state is set because the setter overwrites
                // ProgressText.
                if (!string.IsNullOrEmpty(onlineExc.Message))
                {
                    progressView.ProgressText += " - " + onlineExc.Message;
                }
            }
            catch (BuildException buildExc)
            {
                Log.Error("ProjectOnlineDownload failed", buildExc);
                progressView.Stop();
                DownloadState = State.ERROR;
                progressView.ProgressText += " - " + Language.TextBuildFailed;
            }
            catch (Exception exc)
            {
                Log.Error("ProjectOnlineDownload failed", exc);
                progressView.Stop();
                DownloadState = State.ERROR;
            }

            // Every exception is caught above, so cancelWork is cleared on all paths before the
            // next download.
            cancelWork = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread and checks the token between steps, so a cancel takes
        /// effect only at those checkpoints and not in the middle of a service call.
        /// </summary>
        private void ProjectOnlineDownloadWork(CancellationTokenSource tokenSource, IProgress<string> progress)
        {
            string tmppath = Pathname.TmpdataDn;
            string fileName = "empty";
            // Without a file name the files are based on "empty". A FileName of "line1.cfg" gives
            // line1.saiadev, line1.src, line1.pcd and line1.5hw in the temp folder, while the scfg
            // file is always PCD.scfg.
            if (!string.IsNullOrEmpty(wiringCheckContext.Configuration.FileName))
            {
                fileName = Path.GetFileNameWithoutExtension(wiringCheckContext.Configuration.FileName);
            }
            PcdFilesParameters pcdfileParams = new PcdFilesParameters
            {                
                LanverexDevPath = Path.Combine(tmppath, fileName + ".saiadev"),
                DbxSrcFilePath = Path.Combine(tmppath, fileName + ".src"),
                ScfgFilePath = Path.Combine(tmppath, "PCD.scfg"),
                PcdFilePath = Path.Combine(tmppath, fileName + ".pcd"),
                ProjectFile = Path.Combine(tmppath, fileName + ".5hw")
            };

            tokenSource.Token.ThrowIfCancellationRequested();

            pcdFileService.UpdateIoAddress(wiringCheckContext.Configuration, pcdfileParams);

            tokenSource.Token.ThrowIfCancellationRequested();

            var configurationHash = new ConfigurationHash();
            // In an unchecked context the long hash is reinterpreted as ulong, so negative values
            // become large ones: -1 becomes 18446744073709551615.
            ulong uploadPcdChecksum = (ulong)configurationHash.HashConfiguration(wiringCheckContext.Configuration);
            pcdfileParams.PcdId = uploadPcdChecksum;

            tokenSource.Token.ThrowIfCancellationRequested();

            // When the device already reports this ID, the worker returns early without generating
            // or sending files, and StartDownload reports COMPLETED. Otherwise the configuration
            // is flagged as changed since the last save.
            if (!Options.Instance.SkipIdCheckOnDownload)
            {
                var pcdId = online.ReadPcdIdNumber();
                if (pcdId == uploadPcdChecksum)
                {
                    Log.DebugFormat("Skip downloading, ID {0} is matching", pcdId);
                    return;
                }
                wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
            }
            string pcdTypeFromDevice = online.ReadPcdType();
            if (pcdTypeFromDevice == null)
            {
                Log.Error("ProjectOnlineDownload failed");
                throw new OnlineException();
            }

            string pcdType = DownloadHelper.GetDownloadPcdType(wiringCheckContext.Configuration);
            // A device type that differs from the one the configuration needs fails with a
            // message, which StartDownload appends to the error text.
            if (pcdTypeFromDevice != pcdType)
            {
                Log.Error("ProjectOnlineDownload failed. Wrong PCD type.");
                throw new OnlineException(Language.TextWrongPcdType);
            }

            tokenSource.Token.ThrowIfCancellationRequested();

            progress.Report("Starting File Generation");
            // The service reports its own file-generation steps through the same progress sink.
            pcdFileService.Progress = progress;
            pcdFileService.CreateFilesForDownload(wiringCheckContext.Configuration, pcdfileParams);
            tokenSource.Token.ThrowIfCancellationRequested();
            progress.Report("File Generation done");

            if (pcdfileParams.PcdFilePath != null)
            {                
                progress.Report("Dowloading " + pcdfileParams.PcdFilePath);
                online.Progress = progress;
                int result = online.DownloadPcdFile(pcdfileParams.PcdFilePath);
   
                // A result of 0 counts as success, 28 as a cancellation, and any other value as an
                // error.
                progress.Report(result == 0 ? "Download OK" : "Download " + (result == 28 ? "cancelled" : "failed"));            

                if (result == 28)
                {
                    // Cancelling the token here lets the check below throw
                    // OperationCanceledException, so result 28 ends in the same CANCELED state as
                    // the Cancel button.
                    tokenSource.Cancel();
                }
                else if (result != 0)
                {
                    Log.ErrorFormat("Error {0}", result);
                    throw new OnlineException();
                }
                tokenSource.Token.ThrowIfCancellationRequested();
            }
        }       
    }
}

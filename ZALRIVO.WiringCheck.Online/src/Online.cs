/*
 * Connects the application to a PCD controller through one SComm interface shared by every
 * instance. The constructor loads SComm once; after that, a lazily created symbol manager reads
 * the IOs of the subscribed module and writes outputs in cycles, and the SLOAD52 command-line tool
 * uploads and downloads configurations. Connection parameters come from OnlineSettings, and each
 * upload or download first writes them to its ini file, where the tool reads them. Cyclic read and
 * write results return through CycleCompleted, which copies the values into the IO objects of the
 * last subscribed module. ReadPcdIdNumber and ReadPcdType each open a short connection of their
 * own and close it in a finally block.
 */
using log4net;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.App.Infrastructure.Utils;
using CyclicComm;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ElveRo.SCommWrapper;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CyclicComm.entities;
using System.Linq;

namespace ZALRIVO.WiringCheck.Online
{
    /// <summary>
    /// Interface to device. Required to download and upload <see cref="Configuration"/>s and to cycle ios.
    /// </summary>
    [Export(typeof(Infrastructure.Interfaces.IOnline))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class Online : BindableBase, Infrastructure.Interfaces.IOnline
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Online));

        private const string SLOAD52 = "SLOAD52.EXE";
        /// <summary>
        /// Placeholders in order: open-data ini file, its section, hardware file, the "PCD.SCFG"
        /// name, the temporary upload directory, the target file for DBX13, the onboard info file,
        /// then extra switches taken from the options.
        /// </summary>
        private const string SLOAD52_UP_CMD = "/OPENDATA=\"{0}\",\"{1}\" /UPHW \"{2}\" /UPSCFG=\"{3}\",\"{4}\" /UPLDBLK=DBX13,\"{5}\" /RDONBOARDINFO=\"{6}\" {7}";
        /// <summary>
        /// Placeholders in order: open-data ini file, its section, extra switches from the options,
        /// then the full path of the file to download.
        /// </summary>
        private const string SLOAD52_DN_PCD_CMD = "/OPENDATA=\"{0}\",\"{1}\" {2} /RUN /DNLD=ALL \"{3}\"";

        /// <summary>
        /// Static, so all instances share one object, and only the first constructor that finds it
        /// null creates it; it stays null if SComm could not be loaded from either directory.
        /// </summary>
        private static ISComm scomm;

        private readonly OnlineSettings onlineSettings;

        /// <summary>
        /// Manages OutputReads and InputWrites to local and remote PCDs.
        /// Manages poll/inform cycle
        /// </summary>
        private SymbolManager cyclicManager;

        /// <summary>
        /// Backing field for IsOnline; SetProperty raises the change notification that bindings
        /// rely on.
        /// </summary>
        private bool isOnline;

        [ImportingConstructor]
        public Online()
        {
            if (scomm == null)
            {
                // The assembly's own directory is tried first, then its parent directory.
                string thisPath = Assembly.GetExecutingAssembly().Location;
                string scommDirectory = Path.GetDirectoryName(thisPath);
                scomm = CSComm.CreateObject(scommDirectory);
                if (scomm == null)
                {
                    scommDirectory = Path.Combine(Path.GetDirectoryName(thisPath), "..");
                    scomm = CSComm.CreateObject(scommDirectory);
                }
                if (scomm == null)
                {
                    // A missing SComm is only logged, so construction still completes with a null
                    // interface.
                    log.ErrorFormat("Online: SComm not found at: {0}", scommDirectory);
                }
            }
            onlineSettings = new OnlineSettings(scomm);
        }

        /// <summary>
        /// The module whose IOs CycleCompleted updates; it is null until the first SubscribeIos and
        /// is replaced by each later call.
        /// </summary>
        private DeviceModel.Element.Module subscribedModule;

        /// <inheritdoc />
        public IDataLogger UserLogger { get { return DataLogger.GetInstance(); } }

        /// <inheritdoc />
        public bool IsOnline { get { return isOnline; } set { SetProperty(ref isOnline, value); } }

        /// <summary>
        /// Optional; ReportProgress does nothing while it is null.
        /// </summary>
        public IProgress<string> Progress { get; set; }

        /// <inheritdoc />
        public void ShowOnlineSettings()
        {
            onlineSettings.Display();
        }
        #region cyclic
        #region public

        /// <inheritdoc />
        public void SubscribeIos(DeviceModel.Element.Module module)
        {
            // A null module is ignored, and any earlier subscription stays in place.
            if (module == null) { return; }

            if (cyclicManager == null) { InitCycling(); }
            subscribedModule = module;

            // Builds one symbol per IO: Analog IOs become type R, and every other IO becomes type
            // F.
            var symbols = new PcdSymbolCollection();
            foreach (InputOutput io in module.Ios)
            {
                symbols.Add(new PcdSymbol(io.Address, GetPcdSymbolType(io)));
            }

            // Read results arrive through the ReadCompleted event, which InitCycling wires to
            // CycleCompleted.
            cyclicManager.RegisterRead(symbols);
        }

        private static PcdSymbol.Type GetPcdSymbolType(InputOutput io)
        {
            // Any IO that is not Analog maps to F, including IOs of other subclasses.
            return io is Analog ? PcdSymbol.Type.R : PcdSymbol.Type.F;
        }
        
        private static bool IsSameType(InputOutput io, PcdSymbol.Type type)
        {
            // Stricter than GetPcdSymbolType: an IO that is neither Analog nor Digital matches no
            // type, so CycleCompleted never updates it.
            return io is Analog && PcdSymbol.Type.R == type ||
                   io is Digital && PcdSymbol.Type.F == type;
        }

        /// <inheritdoc />
        public void WriteOutput(InputOutput output, int writeValue)
        {
            if (cyclicManager == null) { InitCycling(); }

            var symbols = new PcdSymbolCollection();
            // The cast to uint wraps negative values in the default unchecked context; for
            // example, -1 is sent as 4294967295.
            symbols.Add(output.Address, GetPcdSymbolType(output), (uint) writeValue);

            // The WriteCompleted event, which also goes to CycleCompleted, reports the result; it
            // updates the IO only if the subscribed module contains it.
            cyclicManager.Write(symbols);
        }

        /// <inheritdoc />
        public void StartPolling()
        {
            log.Info("Start polling");
            if (cyclicManager == null) { InitCycling(); }

            cyclicManager.StartInforming(1000);
        }

        /// <inheritdoc />
        public void StopPolling()
        {
            log.Info("Stop polling");
            // This creates a manager even if none existed yet, so StopInforming always has an
            // object to act on.
            if (cyclicManager == null) { InitCycling(); }

            cyclicManager.StopInforming();
        }

        /// <inheritdoc />
        public void UnloadDriver()
        {
            // Does nothing when SComm could not be loaded.
            if (scomm != null)
            {
                log.Info("Unload driver");
                try
                {
                    scomm.PcdComUnloadDrv(true);
                }
                catch (FunctionNotFoundException e)
                {
                    log.ErrorFormat("Could not unload driver: {0}", e.Message);
                }
            }
        }
        #endregion public
        #region private
        /// <summary>
        /// Create the <see cref="SymbolManager"/> instance
        /// Set event handlers for ReadCompleted, WriteCompleted and OnlineStateChanged
        /// </summary>
        private void InitCycling()
        {
            // The connection takes the settings as they are at this moment, and the manager is
            // created only while the field is null, so settings changed later do not reach it.
            cyclicManager = new SymbolManager(new PcdConnection(scomm, onlineSettings.GetOpenData()));
            cyclicManager.ReadCompleted += CycleCompleted;
            cyclicManager.WriteCompleted += CycleCompleted;
            // IsOnline follows the manager's connection state, which raises the property change
            // for the UI.
            cyclicManager.OnlineStateChanged += (sender, args) => IsOnline = args.IsOnline;
        }

        /// <summary>
        /// Handles the results of a cyclic read or write.
        /// Takes the PCD symbols sent as arguments and updates the corresponding IOs in <see cref="subscribedModule"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="symbolAccessEventArgs">Contain the <see cref="PcdSymbolCollection"/>.</param>
        private void CycleCompleted(object sender, SymbolAccessEventArgs symbolAccessEventArgs)
        {
            // Only error-free results change IOs; on an error the message goes to the user log and
            // no value is touched.
            if (!symbolAccessEventArgs.HasError)
            {
                foreach (PcdSymbol symbol in symbolAccessEventArgs.Symbols)
                {
                    // An IO is matched by both address and type. For example, a symbol of type R
                    // at address 12 updates an Analog IO at address 12 but not a Digital one
                    // there. With no subscribed module, the lookup yields null and the symbol is
                    // skipped.
                    InputOutput affectedIo = subscribedModule?.Ios.FirstOrDefault(io =>
                        io.Address == symbol.Address
                        && IsSameType(io, symbol.SymType));

                    if (affectedIo != null)
                        affectedIo.Value = (int) symbol.Value;
                }
            }
            else
            {
                UserLogger.Add(string.Format("Connection failed: {0}", symbolAccessEventArgs.Error.Message));
            }
        }
#endregion private
        #endregion cyclic
        #region upload/download
        /// <inheritdoc />
        public int UploadConfig(ConfigFileParameters param)
        {
            // Writes the current settings, or the defaults if no file exists yet, to the ini file
            // that the /OPENDATA switch points SLOAD52 at.
            onlineSettings.SaveDefaultOpenData();

            // SLOAD52 stores PCD.SCFG in this directory, so the directory must exist before the
            // tool runs.
            if (!Directory.Exists(App.Infrastructure.Utils.Pathname.TmpdataUp)) { Directory.CreateDirectory(App.Infrastructure.Utils.Pathname.TmpdataUp); }

            string commandLine = string.Format(SLOAD52_UP_CMD,
                            onlineSettings.OpenDataFile,
                            OnlineSettings.SETTING_SECTION,
                            param.HwFile,
                            "PCD.SCFG",
                            App.Infrastructure.Utils.Pathname.TmpdataUp,
                            param.Dbx13File,
                            param.OnbrdFile,
                            App.Infrastructure.Utils.Options.Instance.ExtraUpldSw);

            // The tool's exit status is returned unchanged; any non-zero value is logged as a
            // failure.
            int status = CommandLine.RunProcess(SLOAD52, commandLine, scomm.DllPath);
            if (0 != status)
            {
                log.ErrorFormat("{0} failed with status {1}", SLOAD52, status);
            } else
            {
                // Progress is reported only after a successful run.
                ReportProgress(string.Format("Upownload {0} to {1} and {2}", "PCD.SCFG", App.Infrastructure.Utils.Pathname.TmpdataUp, param.Dbx13File));
            }
            return status;
        }

        /// <inheritdoc />
        public int DownloadPcdFile(string pcdFileName)
        {
            onlineSettings.SaveDefaultOpenData();

            ReadPcdIdNumber();
            // The given name is resolved inside the temporary download directory.
            string dnldPcdFile = Path.Combine(App.Infrastructure.Utils.Pathname.TmpdataDn, pcdFileName);
            string commandLine = string.Format(SLOAD52_DN_PCD_CMD, onlineSettings.OpenDataFile, OnlineSettings.SETTING_SECTION, App.Infrastructure.Utils.Options.Instance.ExtraDnldAllSw, dnldPcdFile);
            log.DebugFormat("Execute: {0} {1}", SLOAD52, commandLine);
            int status = CommandLine.RunProcess(SLOAD52, commandLine, scomm.DllPath);
            if (0 != status)
            {
                log.ErrorFormat("{0} failed with status {1}", SLOAD52, status);
            }

            return status;
        }

        /// <inheritdoc />
        public ulong ReadPcdIdNumber()
        {
            // A failed connection or block read gives null here, which maps to UInt64.MaxValue
            // like every other failure in this method.
            byte[] dbx6 = ReadDBx(6);
            if (dbx6 == null) { return UInt64.MaxValue; }
            string configData = System.Text.Encoding.Default.GetString(dbx6);

            // Searches the DBX text, decoded with the system default encoding, for "ProgramID =
            // <hex>" in any letter case. For example, "ProgramID = 1A2F" returns 0x1A2F, which is
            // 6703.
            Regex regx = new Regex("ProgramID\\s*=\\s*([0-9A-Fa-f]+)", RegexOptions.IgnoreCase);
            Match match = regx.Match(configData);

            if (!match.Success) { return UInt64.MaxValue; }

            try
            {
                // More than 16 hex digits overflow a ulong; the catch below turns that into
                // UInt64.MaxValue.
                return Convert.ToUInt64(match.Groups[1].Value, 16);
            }
            catch
            {
                return UInt64.MaxValue;
            }
        }

        /// <inheritdoc />
        public string ReadPcdType()
        {
            // Opens its own connection with the stored settings. It returns null when the
            // connection fails and an empty string when reading fails; either way the channel is
            // closed in the finally block.
            uint hConn = 0;
            tagPCDOPENDATA openData = onlineSettings.GetOpenData();
            byte[] info = new byte[128];

            try
            {
                scomm.PcdConnectChannel(ref hConn, ref openData, 0, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return null;
            }

            try
            {
                info = scomm.PcdRdSystemInfo(hConn, 10, info);
                // The controller name is the text in front of the first zero byte in the 128-byte
                // system info buffer.
                int firstZero = App.Infrastructure.Utils.Tools.GetFirstOccurance<byte>(info, 0);
                string name = Encoding.Default.GetString(info, 0, firstZero);

                info = App.Infrastructure.Utils.Tools.SubArray<byte>(info, firstZero + 1);

                return name;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return String.Empty;
            }
            finally
            {
                scomm.PcdComClose(hConn, 0, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Asks for the block size first so the buffer matches the block exactly, then fills it by
        /// passing its first element by reference. A size of 0 makes dbx[0] throw
        /// IndexOutOfRangeException, which the catch turns into null. The channel is closed in
        /// every case.
        /// </summary>
        private byte[] ReadDBx(uint number)
        {
            uint hConn = 0;
            tagPCDOPENDATA openData = onlineSettings.GetOpenData();

            try
            {
                scomm.PcdConnectChannel(ref hConn, ref openData, 0, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return null;
            }

            try
            {
                uint size = 0;
                scomm.PcdRdBlockSize(hConn, Convert.ToUInt32('A'), number, 1, ref size);
                byte[] dbx = new byte[size];
                scomm.PcdRdDBX(hConn, number, 0, size, ref dbx[0]);

                return dbx;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return null;
            }
            finally
            {
                scomm.PcdComClose(hConn, 0, IntPtr.Zero);
            }
        }
        #endregion upload/download
        
        /// <summary>
        /// Forwards the message only when a Progress sink has been set.
        /// </summary>
        private void ReportProgress(string reportMessage)
        {
            if (Progress != null)
            {
                Progress.Report(reportMessage);
            }
        }
    }
}

using System.ComponentModel;
using ZALRIVO.App.Infrastructure.Share;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;

namespace ZALRIVO.WiringCheck.Infrastructure.Interfaces
{
    /// <summary>
    ///   Interface for online functionality.
    /// </summary>
    public interface IOnline : INotifyPropertyChanged
    {
        /// <summary>
        ///   Gets or sets a value indicating whether the status is online or offline.
        /// </summary>
        /// <value> true if online; otherwise, false. </value>
        bool IsOnline { get; set; }

        /// <summary>
        ///   Gets or sets an interface that wraps updating the UI with a string.
        /// </summary>
        /// <value> The interface for progress reporting. </value>
        System.IProgress<string> Progress { get; set; }

        /// <summary>
        ///   Shows the online settings.
        /// </summary>
        void ShowOnlineSettings();
        /// <summary>
        ///   Starts to poll all input and output values of the provided module.
        /// </summary>
        /// <param name="module"> The module. </param>
        void SubscribeIos(Module module);
        /// <summary>
        ///   Writes an output value.
        /// </summary>
        /// <param name="output"> The output. </param>
        /// <param name="writeValue"> The value to write. </param>
        void WriteOutput(InputOutput output, int writeValue);
        /// <summary>
        /// Online variable polling will begin on a backgroud thread.
        /// </summary>
        void StartPolling();
        /// <summary>
        /// Online variable polling will stop, this also unloads the dll.
        /// </summary>
        void StopPolling();
        /// <summary>
        /// Unloads the DLL without stopping polling.
        /// </summary>
        /// <remarks>
        /// This allows the DLL to be unloaded so it can be
        /// replaced while the program is running.
        /// </remarks>
        void UnloadDriver();
        /// <summary>
        /// Upload configuration from device.
        /// </summary>
        /// <param name="param"> Settings for upload. </param>
        /// <returns> Number of modules read from the device. </returns>
        int UploadConfig(ConfigFileParameters param);
        /// <summary>
        /// Download PCD File to controller.
        /// </summary>
        /// <param name="pcdFileName"> Complete path to PCD file. </param>
        /// <returns>Total number of writes. </returns>
        int DownloadPcdFile(string pcdFileName);
        /// <summary>
        /// Read the PCD Id Number from the target controller.
        /// </summary>
        /// <remarks>Utilizes the target controller's PCD driver.</remarks>
        ulong ReadPcdIdNumber();
        /// <summary>
        /// Read the PCD Type from the target controller.
        /// </summary>
        /// <remarks>Utilizes the target controller's PCD driver.</remarks>
        string ReadPcdType();
    }
}

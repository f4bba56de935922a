using ZALRIVO.WiringCheck.DeviceModel;

namespace ZALRIVO.WiringCheck.Online
{
    /// <summary>
    /// Contains methods to handle the upload and download of configurations to the physical device
    /// </summary>
    public static class DownloadHelper
    {
        /// <summary>
        /// Determines the DownloadPCDType based on the display name of the controller.
        /// In special cases: PCD3.M5540 with PCD3.M90IOB = PCD3.M90SAI010
        /// </summary>
        /// <returns>The correct device type required by SLoad.</returns>
        public static string GetDownloadPcdType(Configuration configuration)
        {
            string downloadPcdType = configuration.FunctionalUnit.Controller.DisplayName;

            switch (downloadPcdType)
            {
                case "PCD3.M5540":
                    if (0 < configuration.FunctionalUnit.Extensions.Count && "PCD3.M90IOB" == configuration.FunctionalUnit.Extensions[0].DisplayName) // special case
                        downloadPcdType = "PCD3.M90SAI010";
                    break;
                default:
                    break;
            }

            return downloadPcdType;
        }
    }
}

/*
 * Stand-in for the maker's library ElveRo.PG5.UpDownloadManagement (not to be had): rebuilds a device
 * document from the configuration files uploaded from a controller.
 */
using System;
using ElveRo.PG5.DeviceConfigurator;
using ElveRo.PG5.XmlTemplateManager;

namespace ElveRo.PG5.UpDownloadManagement
{
    public class UpDownloadManager
    {
        /// <summary>0 = OK, -9 = OK without expansion modules, other = failure.</summary>
        public int UploadDeviceSettingsAndIOHandlingDBx_ex(LanverexObjectManager objectManager, object owner, out DevDocument devDocument,
            string hwFile, string dbx13File, string cfgFile, string onbrdFile)
        {
            throw new NotImplementedException();
        }
    }
}

using System.Xml;

using ElveRo.PG5.SNetConfigReading;
using ElveRo.PG5.XMLTools;
using ElveRo.PG5.DeviceConfigurationConversion;

namespace ElveRo.PG5.SNetConfigFileDlg
{
	public class SNetSettingsUpdater
	{
		SNetConfigReader configReader;							//!< Reader of ini file.

		/// <summary>
		/// Constructor
		/// </summary>
		public SNetSettingsUpdater()
		{
		}

		/// <summary>
		/// Updates Xml settings using an S-Net configuration ini-file.
		/// </summary>
		/// <param name="sSNetConfigFilePath">Full path to S-Net configuration file (ini-file).</param>
		/// <param name="xPropertyNode">Xml node of a device configuration file corresponding to SNet settings.</param>
		/// <param name="sDeviceFile">Path to a device file.</param>
		/// <param name="bXmlModified">Modify flag, changes after all update procedures.</param>
		/// <returns>TRUE if the device defined by \a sDeviceFile exists in the S-Net configuration and the Xml properties
		/// are up-to-date after this call, FALSE otherwise.</returns>
		public bool UpdateXmlSettingsFromSNet(string sSNetConfigFilePath, XmlNode xPropertyNode, string sDeviceFile, out bool bXmlModified)
		{
			bXmlModified = false;

			// Read ini-file
			configReader = new SNetConfigReader();
			configReader.Read(sSNetConfigFilePath);

			// Check validity read data.
			if (!configReader.ConfigValid)
			{
				return false;
			}

			// Check device existance in the 'SNet' network.
			bool bMaster;
			int iAddress;
			if (!IsDeviceInProject(sDeviceFile, out bMaster, out iAddress))
			{
				return false;
			}

			// Update bus properties.
			bXmlModified = UpdateBusSettings(xPropertyNode);

			// Update Address and Device type properties.
			bXmlModified |= UpdateAddressAndDeviceType(xPropertyNode, iAddress, bMaster);

			return true;
		}

		/// <summary>
		/// Checks if \a sDeviceFilePath found in S-Net configuration file?
		/// </summary>
		/// <param name="sDeviceFilePath">The device file path.</param>
		/// <param name="bMaster">Return TRUE if a device is master node, FALSE otherwise.</param>
		/// <param name="iAddress">Device address.</param>
		/// <returns>TRUE if this device found, FALSE - otherwise.</returns>
		private bool IsDeviceInProject(string sDeviceFilePath, out bool bMaster, out int iAddress)
		{
			bMaster = true;
			iAddress = -1;

			string sDeviceFilePathDot = LanverexLib.ChangeFileExtension(sDeviceFilePath, ".lanverex5pc");
			// Check if this device is master device.
			if (configReader.Master.sPath == sDeviceFilePathDot)
			{
				iAddress = configReader.Master.iAddress;
				return true;
			}

			// Check if this is slave.
			foreach (SNetConfigReader.Device slave in configReader.SlaveList)
			{
				if (slave.sPath == sDeviceFilePathDot)
				{
					bMaster = false;
					iAddress = slave.iAddress;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Updates bus settings in Xml using data from S-Net configuation ini-file.
		/// </summary>
		/// <param name="xPropertyNode">Xml node of the <c>bus</c> item.</param>
		/// <returns>TRUE - the Xml properties had been modified, FALSE otherwise.</returns>
		private bool UpdateBusSettings(XmlNode xPropertyNode)
		{
			// update all bus settings in Xml

			PropTool.xPropertiesRoot = (System.Xml.XmlElement)xPropertyNode;

			return
				PropTool.SetPropertyValueString(
					"busprofile", IniToXmlTools.GetProfileFromProfileID(configReader.BusSettings.iProfile.ToString())) |
				PropTool.SetPropertyValueString(
					"baudrateprofisbus", IniToXmlTools.GetBaudRateProfiSBusFromCode(configReader.BusSettings.iBaudRate.ToString())) |
				PropTool.SetPropertyValueString("slottime", configReader.BusSettings.iSlotTime.ToString()) |
				PropTool.SetPropertyValueString("mintsdr", configReader.BusSettings.iMinTsdr.ToString()) |
				PropTool.SetPropertyValueString("maxtsdr", configReader.BusSettings.iMaxTsdr.ToString()) |
				PropTool.SetPropertyValueString("quiettime", configReader.BusSettings.iQuietTime.ToString()) |
				PropTool.SetPropertyValueString("setuptime", configReader.BusSettings.iSetupTime.ToString()) |
				PropTool.SetPropertyValueString("gap", configReader.BusSettings.iGAP.ToString()) |
				PropTool.SetPropertyValueString("hsa", configReader.BusSettings.iHSA.ToString()) |
				PropTool.SetPropertyValueString("retries", configReader.BusSettings.iRetries.ToString());
		}

		/// <summary>
		/// Updates Address and Device type in Xml using values from S-Net configuration ini-file.
		/// </summary>
		/// <param name="xPropertyNode">Xml node of the <c>bus</c> item.</param>
		/// <param name="iAddress">Device address.</param>
		/// <param name="bMaster">TRUE if device is master, FALSE - otherwise.</param>
		/// <returns>TRUE - the Xml properties had been modified, FALSE otherwise.</returns>
		private bool UpdateAddressAndDeviceType(XmlNode xPropertyNode, int iAddress, bool bMaster)
		{
			PropTool.xPropertiesRoot = (System.Xml.XmlElement)xPropertyNode;

			return
				PropTool.SetPropertyValueString("address", iAddress.ToString()) |
				PropTool.SetPropertyValueString("slaveprofisbus", bMaster ? "0" : "1");
		}
	}
}

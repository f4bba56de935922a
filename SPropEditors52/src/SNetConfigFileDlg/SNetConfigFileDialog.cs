using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using ElveRo.PG5.ConfigurationManager;
using ElveRo.PG5.ModemDialogs;
using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.SNetConfigFileDlg;
using ElveRo.PG5.XmlPropertyGrid;
using ElveRo.PG5.SNetConfigReading;
using ElveRo.PG5.XMLTools;
using ElveRo.PG5.DeviceConfigurationConversion;

namespace ElveRo.PG5.SNetConfigFileDlg
{
	public class SNetConfigFileDialog
	{
		private LanguageManager _languageManager;                  //!< The language management.

		private string sRelativeFileName;                           //!< The S-Net configuration file.
		private XmlNode xPopertyNode;                               //!< Reference on Xml node with GUI property description.
		private string sDeviceFilePath;                             //!< Device file path.
		private bool bXmlPropertiesModified;                        //!< Properties of xml modified?

		/// <summary>
		/// Constructor
		/// </summary>
		public SNetConfigFileDialog()
		{
			_languageManager = new LanguageManager(this);
		}
		public void ShowDialog(IWin32Window parentForm)
		{
			using OpenFileDialog selecteSNetConfigFileDlg = new OpenFileDialog();

			string sProjectDirectoryPath = GetProjectDirectoryPathFromDeviceFilePath(sDeviceFilePath);
			if (!string.IsNullOrEmpty(sProjectDirectoryPath))
			{
				selecteSNetConfigFileDlg.InitialDirectory = sProjectDirectoryPath;
			}

			string sDeviceFileDirectory = GetDeviceDirectoryPathFromDeviceFilePath(sDeviceFilePath);

			if (!string.IsNullOrEmpty(sRelativeFileName))
			{
				selecteSNetConfigFileDlg.FileName = LanverexLib.GetFullPath(sDeviceFileDirectory, sRelativeFileName);
			}

			//
			// Files filter
			//
			selecteSNetConfigFileDlg.Title = _languageManager.GetMessage("@S-NetOpenFileDialogTitle");            // "Select file containing S-Net configuration";
			selecteSNetConfigFileDlg.DefaultExt = _languageManager.GetMessage("@S-NetOpenFileDialogDefaultExtension");
			selecteSNetConfigFileDlg.Filter = _languageManager.GetMessage("@S-NetOpenFileDialogFilter");          // "S-Net configuration files (*.xml)|*.xml|All files (*.*)|*.*";
			//
			// Show Open file dialog to select the S-Net configuration file
			//
			if (selecteSNetConfigFileDlg.ShowDialog(parentForm) == DialogResult.OK)
			{
				SNetSettingsUpdater updater = new SNetSettingsUpdater();
				bool bModified;

				if (!updater.UpdateXmlSettingsFromSNet(selecteSNetConfigFileDlg.FileName, xPopertyNode, sDeviceFilePath, out bModified))
				{
					_languageManager.Show(parentForm, "@S_NetOpenFileDialogDeviceNotInNetwork", "@S_NetOpenFileDialogDeviceNotInNetworkTitle", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

					bXmlPropertiesModified = false;
					RelativeFileName = String.Empty;

					return;
				}

				bXmlPropertiesModified = bModified;
				sRelativeFileName = LanverexLib.GetRelativePath(sDeviceFileDirectory, selecteSNetConfigFileDlg.FileName);
			}
		}

		/// <summary>
		/// Getter and setter for the relative path of the S-Net configuration file.
		/// </summary>
		public string RelativeFileName
		{
			get { return sRelativeFileName; }
			set { sRelativeFileName = value; }
		}

		/// <summary>
		/// Xml node of the property, which is being edited
		/// </summary>
		public XmlNode PropertyNode
		{
			set { xPopertyNode = value; }
		}

		/// <summary>
		/// Access to the deevice file dath
		/// </summary>
		public string DeviceFilePath
		{
			set { sDeviceFilePath = value; }
		}

		/// <summary>
		/// Access to the Xml properties modify flag
		/// </summary>
		public bool XmlPropertiesModified
		{
			get { return bXmlPropertiesModified; }
		}

		/// <summary>
		/// Gets the path of project directory from device file path.
		/// </summary>
		/// <param name="sDeviceFilePath">Device file path.</param>
		/// <returns>The path of project directory if success, otherwise null.</returns>
		private string GetProjectDirectoryPathFromDeviceFilePath(string sDeviceFilePath)
		{
			if (String.IsNullOrEmpty(sDeviceFilePath)) return null;

			try
			{
				string sDeviceDirProject = LanverexLib.GetParentDir(sDeviceFilePath); // returns "....\DeviceName.pc4"
				return sDeviceDirProject.Remove(sDeviceDirProject.LastIndexOf('\\'));

			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the path of device file directory from device file path.
		/// </summary>
		/// <param name="sDeviceFilePath">Device file path.</param>
		/// <returns>The path of device file directory if success, otherwise null.</returns>
		private string GetDeviceDirectoryPathFromDeviceFilePath(string sDeviceFilePath)
		{
			if (String.IsNullOrEmpty(sDeviceFilePath)) return null;

			try
			{
				return LanverexLib.GetParentDir(sDeviceFilePath);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}

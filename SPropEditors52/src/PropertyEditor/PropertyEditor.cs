using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;

using ElveRo.PG5.XmlPropertyGrid;
using ElveRo.PG5.ModemDialogs;
using ElveRo.PG5.NetworkGroupsDialog;
using ElveRo.PG5.FtpServerUserNameFullDialog;
using ElveRo.PG5.FtpServerUserNameDialog;
using ElveRo.PG5.HelpManagement;
using ElveRo.PG5.SNetConfigFileDlg;
using ElveRo.PG5.MotionProfiles;
using ElveRo.PG5.TimeZoneDaylightSavingTimeDialog;
using ElveRo.PG5.NetIPCtrlListDialog;
using ElveRo.PG5.BACnetAutoConnectDialog;

namespace ElveRo.PG5.PropertyEditor
{
    /// <summary>
    /// Methods used by the Lanverex PG5 Property Grid to display different editors and check them.
    /// </summary>
    public sealed class PropertyEditor
    {
        /// <summary>
        /// Called by Lanverex PG5 Property grid when user clicks on a ... element.
        /// </summary>
        /// <param name="parentForm">Window that owns this dialog box.</param>
        /// <param name="helpManager">The help manager used to show help for this dialog box.</param>
        /// <param name="sModemName">Modem model name.</param>
        /// <param name="DefaultModem">Default modem model name.</param>
        /// <param name="sDisplayedPropertyName">Currently edited property name.</param>
        /// <param name="xPropertyNode">XML property node of the currently edited property.</param>
        /// <param name="sDeviceFilePath">Path and Filename of the current device file.</param>
        /// <param name="bReadOnly">Used. Property is read-only.</param>
        public static string ModemNameDialog(IWin32Window parentForm,
                                HelpManager helpManager,
                                string sModemName,
                                Object DefaultModem,
                                string sDisplayedPropertyName,
                                XmlNode xPropertyNode,
                                string sDeviceFilePath,
                                bool bReadOnly,
                                XmlPropertiesUpdateIndicator xmlUpdateIndicator)
        {
            using ChooseModemDialog dlg = new ChooseModemDialog();
            dlg.HelpManager = helpManager;
            dlg.ModemName = sModemName;
            dlg.ReadOnly = bReadOnly;

            if (dlg.ShowDialog(parentForm) == DialogResult.OK)
            {
                return dlg.ModemName;
            }

            return sModemName;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// A valid value is a value that is displayed by the ModemNameDialog too.
        /// If no check is done, every modem name is valid.
        /// </summary>
        /// <param name="sModemName">Modem name to check.</param>
        /// <returns>True if the modem name is listed as supported modem name. Otherwise, False</returns>
        public static bool ModemNameCheck(string sModemName)
        {
            return true;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid when user clicks on a ... element.
        /// </summary>
        /// <param name="parentForm">Window that owns this dialog box.</param>
        /// <param name="helpManager">The help manager used to show help for this dialog box.</param>
        /// <param name="sNetworkGroups">Network groups.</param>
        /// <param name="DefaultNetworkGroup">Default network groups.</param>
        /// <param name="sDisplayedPropertyName">Currently edited property name.</param>
        /// <param name="xPropertyNode">XML property node of the currently edited property.</param>
        /// <param name="sDeviceFilePath">Path and Filename of the current device file.</param>
        /// <param name="bReadOnly">Used. Property is read-only.</param>
        public static string NetworkGroupsDialog(IWin32Window parentForm,
                                HelpManager helpManager,
                                string sNetworkGroups,
                                Object DefaultNetworkGroup,
                                string sDisplayedPropertyName,
                                XmlNode xPropertyNode,
                                string sDeviceFilePath,
                                bool bReadOnly,
                                XmlPropertiesUpdateIndicator xmlUpdateIndicator)
        {
            int iClientGroups = 0;
            int iServerGroups = 0;

            string[] sGroupsParts = sNetworkGroups.Split(new char[] { ';' }, 2);
            if (sGroupsParts.Length >= 2 && sGroupsParts[0] != null && sGroupsParts[1] != null)
            {
                try
                {
                    iClientGroups = Int32.Parse(sGroupsParts[0]);
                    iServerGroups = Int32.Parse(sGroupsParts[1]);
                }
                catch
                {
                    iClientGroups = 0;
                    iServerGroups = 0;
                }
            }

            using NetworkGroupsDialog.NetworkGroupsDialog dlg = new NetworkGroupsDialog.NetworkGroupsDialog();
            dlg.ClientFlags = iClientGroups;
            dlg.ServerFlags = iServerGroups;
            dlg.ReadOnly = bReadOnly;
            dlg.HelpManager = helpManager;

            if (dlg.ShowDialog(parentForm) == DialogResult.OK)
            {
                iClientGroups = dlg.ClientFlags;
                iServerGroups = dlg.ServerFlags;

                return iClientGroups.ToString() + ";" + iServerGroups.ToString();
            }

            return sNetworkGroups;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// Every value is valid.
        /// </summary>
        public static bool NetworkGroupsCheck(string sValue)
        {
            return true;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property Grid when user clicks on a ... element.
        /// </summary>
        /// <param name="parentForm">Window that owns this dialog box.</param>
        /// <param name="helpManager">The help manager used to show help for this dialog box.</param>
        /// <param name="sFtpServerUserName">FTP server user name.</param>
        /// <param name="defaultFtpServerUserName">FTP server user name (default value)</param>
        /// <param name="sDisplayedPropertyFtpServerUserName">Currently edited property name.</param>
        /// <param name="xPropertyNode">XML property node of the currently edited property.</param>
        /// <param name="sDeviceFilePath">Path and Filename of the current device file.</param>
        /// <param name="bReadOnly">Used. Property is read-only.</param>
        /// <param name="xmlUpdateIndicator">updated flag.</param>
        public static string FtpServerUserNameFullDialog(IWin32Window parentForm,
                                HelpManager helpManager,
                                string sFtpServerUserName,
                                Object defaultFtpServerUserName,
                                string sDisplayedPropertyFtpServerUserName,
                                XmlNode xPropertyNode,
                                string sDeviceFilePath,
                                bool bReadOnly,
                                XmlPropertiesUpdateIndicator xmlUpdateIndicator)
        {
            using FtpServerUserNameFullDialog.FtpServerUserNameFullDialog dlg = new FtpServerUserNameFullDialog.FtpServerUserNameFullDialog();
            dlg.HelpManager = helpManager;

            string value = sFtpServerUserName;

            string[] tokens = sFtpServerUserName.Split(new char[] { ',' }, 5);
            for (int i = 0; i < tokens.Length; ++i)
            {
                switch (i)
                {
                    case 0: dlg.UserName = tokens[0]; break;
                    case 1: dlg.Password = tokens[1]; break;
                    case 2: {
                        if (tokens[2].Length > 2)
                        {
                            int code_buff;
                            if (Int32.TryParse(tokens[2].Substring(2),
                                System.Globalization.NumberStyles.AllowHexSpecifier,
                                System.Globalization.NumberFormatInfo.CurrentInfo,
                                out code_buff)
                            )
                            {
                                dlg.GroupeId = code_buff;
                            }
                        }
                    } break;
                    case 3: {
                        if (tokens[3].Length > 2)
                        {
                            int code_buff;
                            if (Int32.TryParse(tokens[3].Substring(2),
                                System.Globalization.NumberStyles.AllowHexSpecifier,
                                System.Globalization.NumberFormatInfo.CurrentInfo,
                                out code_buff)
                            )
                            {
                                dlg.RightAccess = code_buff;
                            }
                        }
                    } break;
                    case 4: dlg.AccessTypeReadOnly = (String.Compare(tokens[4], "rd_only", true) == 0); break;
                    default: i = tokens.Length; break; // exit loop
                }
            }

            string xpathMaxLen = string.Format("Category/Item[@type=\"callback\" and Desc=\"{0}\" and Settings/@method=\"FtpServerUserNameFull\"]/Length/@max", sDisplayedPropertyFtpServerUserName);
            XmlNode nodeMaxLen = xPropertyNode.SelectSingleNode(xpathMaxLen);
            int iMaxLengthNode;
            if (nodeMaxLen != null && Int32.TryParse(nodeMaxLen.Value, out iMaxLengthNode))
            {
                iMaxLengthNode -= 19; // 19 is the number of additional fields in ftpserverusername.
                if (iMaxLengthNode < 2)
                {
                    iMaxLengthNode = 2;
                }

                dlg.LengthMax = iMaxLengthNode;
            }

            dlg.ReadOnly = bReadOnly;

            DialogResult iRet = dlg.ShowDialog(parentForm);
            if (!(dlg.ReadOnly) && iRet == DialogResult.OK)
            {
                if (dlg.UserName.Length == 0)
                {
                    value = String.Empty;
                }
                else
                {
                    value = string.Format("{0},{1},0x{2},0x{3}", dlg.UserName, dlg.Password, dlg.GroupeId.ToString("X"), dlg.RightAccess.ToString("X"));
                    if (dlg.AccessTypeReadOnly)
                    {
                        value += ",rd_only";
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// Every value is valid.
        /// </summary>
        public static bool FtpServerUserNameFullCheck(string sFtpServerUserName)
        {
            return true;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property Grid when user clicks on a ... element.
        /// </summary>
        /// <param name="parentForm">Window that owns this dialog box.</param>
        /// <param name="helpManager">The help manager used to show help for this dialog box.</param>
        /// <param name="sFtpServerUserName">FTP server user name.</param>
        /// <param name="defaultFtpServerUserName">FTP server user name (default value)</param>
        /// <param name="sDisplayedPropertyFtpServerUserName">Currently edited property name.</param>
        /// <param name="xPropertyNode">XML property node of the currently edited property.</param>
        /// <param name="sDeviceFilePath">Path and Filename of the current device file.</param>
        /// <param name="bReadOnly">Used. Property is read-only.</param>
        /// <param name="xmlUpdateIndicator">updated flag.</param>
        /// <returns>up-to-date value of sFtpServerUserName</returns>
        public static string FtpServerUserNameDialog(IWin32Window parentForm,
                                HelpManager helpManager,
                                string sFtpServerUserName,
                                Object defaultFtpServerUserName,
                                string sDisplayedPropertyFtpServerUserName,
                                XmlNode xPropertyNode,
                                string sDeviceFilePath,
                                bool bReadOnly,
                                XmlPropertiesUpdateIndicator xmlUpdateIndicator)
        {
            using FtpServerUserNameDialog.FtpServerUserNameDialog dlg = new FtpServerUserNameDialog.FtpServerUserNameDialog();
            dlg.HelpManager = helpManager;

            string value = sFtpServerUserName;

            string[] tokens = sFtpServerUserName.Split(new char[] { ',' }, 5);
            for (int i = 0; i < tokens.Length; ++i)
            {
                switch (i)
                {
                    case 0: dlg.UserName = tokens[0]; break;
                    case 1: dlg.Password = tokens[1]; break;
                    case 2:
                        {
                            if (tokens[2].Length > 2)
                            {
                                int code_buff;
                                if (Int32.TryParse(tokens[2].Substring(2),
                                    System.Globalization.NumberStyles.AllowHexSpecifier,
                                    System.Globalization.NumberFormatInfo.CurrentInfo,
                                    out code_buff)
                                )
                                {
                                    dlg.GroupeId = code_buff;
                                }
                            }
                        }
                        break;
                    case 3:
                        {
                            if (tokens[3].Length > 2)
                            {
                                int code_buff;
                                if (Int32.TryParse(tokens[3].Substring(2),
                                    System.Globalization.NumberStyles.AllowHexSpecifier,
                                    System.Globalization.NumberFormatInfo.CurrentInfo,
                                    out code_buff)
                                )
                                {
                                    dlg.RightAccess = code_buff;
                                }
                            }
                        }
                        break;
                    case 4: dlg.AccessTypeReadOnly = (String.Compare(tokens[4], "rd_only", true) == 0); break;
                    default: i = tokens.Length; break; // exit loop
                }
            }

            string xpathMaxLen = string.Format("Category/Item[@type=\"callback\" and Desc=\"{0}\" and Settings/@method=\"FtpServerUserName\"]/Length/@max", sDisplayedPropertyFtpServerUserName);
            XmlNode nodeMaxLen = xPropertyNode.SelectSingleNode(xpathMaxLen);
            int iMaxLengthNode;
            if (nodeMaxLen != null && Int32.TryParse(nodeMaxLen.Value, out iMaxLengthNode))
            {
                iMaxLengthNode -= 19; // 19 is the number of additional fields in ftpserverusername.
                if (iMaxLengthNode < 2)
                {
                    iMaxLengthNode = 2;
                }

                dlg.LengthMax = iMaxLengthNode;
            }

            dlg.ReadOnly = bReadOnly;

            DialogResult iRet = dlg.ShowDialog(parentForm);
            if (!(dlg.ReadOnly) && iRet == DialogResult.OK)
            {
                if (dlg.UserName.Length == 0)
                {
                    value = String.Empty;
                }
                else
                {
                    value = string.Format("{0},{1},0x{2},0x{3}", dlg.UserName, dlg.Password, dlg.GroupeId.ToString("X"), dlg.RightAccess.ToString("X"));
                    if (dlg.AccessTypeReadOnly)
                    {
                        value += ",rd_only";
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// Every value is valid.
        /// </summary>
        public static bool FtpServerUserNameCheck(string sFtpServerUserName)
        {
            return true;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid when user clicks on a ... element.
        /// </summary>
        /// <param name="parentForm">Window that owns this dialog box.</param>
        /// <param name="helpManager">The help manager used to show help for this dialog box.</param>
        /// <param name="sFileName">Edited file name.</param>
        /// <param name="DefaultSettings">Default value.</param>
        /// <param name="sDisplayedPropertyName">Currently edited property name.</param>
        /// <param name="xPopertyNode">XML property node of the currently edited property.</param>
        /// <param name="sDeviceFilePath">Path and Filename of the current device file.</param>
        /// <param name="bReadOnly">Used. Property is read-only.</param>
        /// <param name="xmlUpdateIndicator">Indicates that RC module has changed the properties.</param>
		public static string SNetConfigFileDialog(IWin32Window parentForm,
								HelpManager helpManager,
								string sFileName,
								Object DefaultSettings,
								string sDisplayedPropertyName,
								XmlNode xPopertyNode,
								string sDeviceFilePath,
								bool bReadOnly,
								XmlPropertiesUpdateIndicator xmlUpdateIndicator)
        {
			SNetConfigFileDialog dlg = new SNetConfigFileDialog();
			dlg.RelativeFileName = sFileName;
			dlg.PropertyNode = xPopertyNode;
			dlg.DeviceFilePath = sDeviceFilePath;

            dlg.ShowDialog(parentForm);

			xmlUpdateIndicator.PropertyUpdated = dlg.XmlPropertiesModified;

			return dlg.RelativeFileName;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// If no check is done, every value is valid.
        /// </summary>
		/// <param name="sValue">Value to check.</param>
        /// <returns>True if the value is valid. Otherwise, false</returns>
		public static bool SNetConfigFileCheck(string sValue)
        {
            return true;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid when user clicks on a ... element.
        /// Shows the motion profiles editor.
        /// </summary>
        public static string MotionProfilesDialog(IWin32Window parentForm,
                                HelpManager helpManager,
                                string sMotionProfiles,
                                Object DefaultMotionProfiles,
                                string sDisplayedPropertyMotionProfiles,
                                XmlNode xPropertyNode,
                                string sDeviceFilePath,
                                bool bReadOnly,
                                XmlPropertiesUpdateIndicator xmlUpdateIndicator)
        {
            using MotionProfilesDialog dlg = new MotionProfilesDialog();
            dlg.MotionProfiles = sMotionProfiles;
            dlg.DefaultMotionProfiles = (string) DefaultMotionProfiles;
            dlg.HelpManager = helpManager;
            dlg.ReadOnly = bReadOnly;

            if (dlg.ShowDialog(parentForm) == DialogResult.OK)
            {
                return dlg.MotionProfiles;
            }

            return sMotionProfiles;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// Every value is valid.
        /// </summary>
        public static bool MotionProfilesCheck(string sMotionProfiles)
        {
            return true;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid when user clicks on a ... element.
        /// Shows the time zone editor and updates the time zone and country zone properties.
        /// </summary>
        public static string TimeZoneDaylightSavingTimeDialog(IWin32Window parentForm,
                                HelpManager helpManager,
                                string sTimeZoneDaylightSavingTime,
                                Object DefaultTimeZoneDaylightSavingTime,
                                string sDisplayedPropertyName,
                                XmlNode xPropertyNode,
                                string sDeviceFilePath,
                                bool bReadOnly,
                                XmlPropertiesUpdateIndicator xmlUpdateIndicator)
        {
            using TimeZoneDaylightSavingTimeDialog.TimeZoneDaylightSavingTimeDialog dlg = new TimeZoneDaylightSavingTimeDialog.TimeZoneDaylightSavingTimeDialog();

            string sDescQuote = sDisplayedPropertyName.Contains("'") ? "\"" : "'";
            XmlNode nodeTZDCCombo = xPropertyNode.SelectSingleNode(string.Format("./Category/Item[Desc/.={1}{0}{1}]/Value", @sDisplayedPropertyName, sDescQuote));
            XmlNode nodeTZDCCountry = nodeTZDCCombo?.SelectSingleNode("../../Item[@name='rtccountryzone']/Value");
            XmlNode nodeTZDCCode = nodeTZDCCombo?.SelectSingleNode("../../Item[@name='rtctimezone']/Value");

            if (nodeTZDCCode == null)
            {
                return sTimeZoneDaylightSavingTime;
            }

            string sTimeZoneCode = string.Empty;
            if (nodeTZDCCode.FirstChild == null)
            {
                nodeTZDCCode.AppendChild(nodeTZDCCode.OwnerDocument.CreateTextNode(""));
            }
            else
            {
                sTimeZoneCode = nodeTZDCCode.FirstChild.Value;
            }

            if (nodeTZDCCountry != null)
            {
                if (nodeTZDCCountry.FirstChild == null)
                {
                    nodeTZDCCountry.AppendChild(nodeTZDCCountry.OwnerDocument.CreateTextNode(""));
                }
                else
                {
                    dlg.TrySetCountryName(nodeTZDCCountry.FirstChild.Value);
                }
            }

            dlg.HelpManager = helpManager;
            dlg.TimeZoneCode = sTimeZoneCode;
            dlg.ReadOnly = bReadOnly;

            DialogResult iRet = dlg.ShowDialog(parentForm);
            if (!bReadOnly && iRet == DialogResult.OK)
            {
                nodeTZDCCode.FirstChild.Value = dlg.TimeZoneCode;

                if (nodeTZDCCountry != null)
                {
                    if (dlg.IsTimeZoneNameCustom)
                    {
                        nodeTZDCCountry.FirstChild.Value = (string) DefaultTimeZoneDaylightSavingTime;
                    }
                    else
                    {
                        nodeTZDCCountry.FirstChild.Value = dlg.TimeZoneName;
                    }

                    xmlUpdateIndicator.PropertyUpdated = true;
                }
            }

            return ((nodeTZDCCombo == nodeTZDCCountry) ? nodeTZDCCountry.FirstChild.Value : nodeTZDCCode.FirstChild.Value);
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// Every value is valid.
        /// </summary>
        public static bool TimeZoneDaylightSavingTimeCheck(string sTimeZoneDaylightSavingTime)
        {
            return true;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid when user clicks on a ... element.
        /// Shows the extended time zone editor and updates the time zone name and id properties.
        /// </summary>
        public static string TimeZoneDaylightSavingTimeExDialog(IWin32Window parentForm,
                                HelpManager helpManager,
                                string sTimeZoneDaylightSavingTime,
                                Object defaultTimeZoneDaylightSavingTime,
                                string sDisplayedPropertyName,
                                XmlNode xPropertyNode,
                                string sDeviceFilePath,
                                bool bReadOnly,
                                XmlPropertiesUpdateIndicator xmlUpdateIndicator)
        {
            using TimeZoneDaylightSavingTimeExDialog dlg = new TimeZoneDaylightSavingTimeExDialog();

            string sDescQuote = sDisplayedPropertyName.Contains("'") ? "\"" : "'";
            XmlNode nodeTZDCCombo = xPropertyNode.SelectSingleNode(string.Format("./Category/Item[Desc/.={1}{0}{1}]/Value", @sDisplayedPropertyName, sDescQuote));
            XmlNode nodeTZDCName = nodeTZDCCombo?.SelectSingleNode("../../Item[@name='timezonename']/Value");
            XmlNode nodeTZDCId = nodeTZDCCombo?.SelectSingleNode("../../Item[@name='timezoneid']/Value");

            if (nodeTZDCId == null || nodeTZDCName == null)
            {
                return sTimeZoneDaylightSavingTime;
            }

            if (nodeTZDCId.FirstChild == null)
            {
                nodeTZDCId.AppendChild(nodeTZDCId.OwnerDocument.CreateTextNode(""));
            }

            if (nodeTZDCName.FirstChild == null)
            {
                nodeTZDCName.AppendChild(nodeTZDCName.OwnerDocument.CreateTextNode(""));
            }

            dlg.TimeZoneId = nodeTZDCId.FirstChild.Value;

            dlg.HelpManager = helpManager;

            DialogResult iRet = dlg.ShowDialog(parentForm);
            if (!bReadOnly && iRet == DialogResult.OK)
            {
                nodeTZDCName.FirstChild.Value = dlg.TimeZoneName;
                nodeTZDCId.FirstChild.Value = dlg.TimeZoneId;

                xmlUpdateIndicator.PropertyUpdated = true;
            }

            return nodeTZDCName.FirstChild.Value;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// Every value is valid.
        /// </summary>
        public static bool TimeZoneDaylightSavingTimeExCheck(string sTimeZoneDaylightSavingTime)
        {
            return true;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid when user clicks on a ... element.
        /// Shows the IP access control list editor and writes the edited lists back to the properties.
        /// </summary>
		public static string NetIPCtrlListDialog(IWin32Window             parentForm,
							HelpManager              helpManager,
							string                   PropName,
							Object                   PropDefault,
							string                   PropDisplay,
							XmlNode                  xPropertyNode,
							string                   sDeviceFilePath,
							bool                     bReadOnly,
							XmlPropertiesUpdateIndicator  xmlUpdateIndicator)
		{
			using NetIPCtrlListDialog.NetIPCtrlListDialog dlg = new NetIPCtrlListDialog.NetIPCtrlListDialog()
			{
				HelpManager    = helpManager,
				DeviceFilePath = sDeviceFilePath
			};

			XmlNodeList ctrlIPNodes   = null;
			XmlNodeList ctrlMaskNodes = null;
			XmlNodeList ctrlDescNodes = null;

            // the name of the xml nodes that will be looked for based on index n:
            string ipListName = "aclipip";  // concatenated with "" for n=0, or n for n>0
            string maskListName = "aclipmask"; // concatenated with "" for n=0, or n for n>0
            string descListName = "aclipdesc"; // concatenated with "" for n=0, or n for n>0
            string policyName = "aclippolicy"; // concatenated with "" for n=0, or n for n>0

			try
			{
				// In case there is more than one IP control (more than one DNS settings?),
				// select right one and select right name of nodes using its value "aclipdialog_n"
				string xpath = string.Format("./Category[Item[starts-with(@name,'{0}') and @type='callback']]", PropDefault as string);
				XmlNode nodeAclProps = xPropertyNode.SelectSingleNode(xpath);
				if (nodeAclProps != null)
				{
                    XmlNode nodeAclDialog = nodeAclProps.SelectSingleNode("Item[starts-with(@name,'aclipdialog')]/@name");
                    if (nodeAclDialog != null && nodeAclDialog != null)
                    {
                        int i;
                        if (int.TryParse(nodeAclDialog.Value.Substring(nodeAclDialog.Value.Length - 1, 1), out i)
                            && i > 0)
                        {
                            ipListName = String.Format(ipListName + "{0}", i);
                            maskListName = String.Format(maskListName + "{0}", i);
                            descListName = String.Format(descListName + "{0}", i);
                            policyName = String.Format(policyName + "{0}", i);
                        }
                    }

					ctrlIPNodes   = nodeAclProps.SelectNodes(string.Format("Item[starts-with(@name,'{0}')]/Value", ipListName));
					ctrlMaskNodes = nodeAclProps.SelectNodes(string.Format("Item[starts-with(@name,'{0}')]/Value", maskListName));
					ctrlDescNodes = nodeAclProps.SelectNodes(string.Format("Item[starts-with(@name,'{0}')]/Value", descListName));

					// determine if it is a whitelist setup
                    XmlNode policyNode = nodeAclProps.SelectSingleNode(string.Format("Item[starts-with(@name,'{0}')]/Value", policyName));
                    dlg.isWhiteList = policyNode != null && policyNode.InnerText == "DROP";
				}
			}
			catch (System.Xml.XPath.XPathException)
			{
			}

			if (ctrlIPNodes == null || ctrlMaskNodes == null || ctrlDescNodes == null)
			{
				MessageBox.Show(dlg.LanguageManager.GetMessage("@NetIPCtrlListDialog_Invalid_ACL"),
								dlg.LanguageManager.GetString("NetIPCtrlListDialog", "NetIPCtrlListDialog"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return string.Empty;
			}

			if (ctrlIPNodes.Count == 0 || ctrlMaskNodes.Count == 0 || ctrlDescNodes.Count == 0)
			{
				MessageBox.Show(dlg.LanguageManager.GetMessage("@NetIPCtrlListDialog_No_ACL"),
								dlg.LanguageManager.GetString("NetIPCtrlListDialog", "NetIPCtrlListDialog"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return string.Empty;
			}

			dlg.ipList = new string[ctrlIPNodes.Count];

			for (int j = 0; j < ctrlIPNodes.Count ; j++)
			{
				dlg.ipList[j] =  ctrlIPNodes.Item(j).InnerText;
			}

			dlg.maskList = new string[ctrlMaskNodes.Count];

			for (int j = 0; j < ctrlMaskNodes.Count ; j++)
			{
				dlg.maskList[j] =  ctrlMaskNodes.Item(j).InnerText;
			}

			dlg.descList = new string[ctrlDescNodes.Count];

			for (int j = 0; j < ctrlDescNodes.Count ; j++)
			{
				dlg.descList[j] =  ctrlDescNodes.Item(j).InnerText;
			}

			if (dlg.ShowDialog(parentForm) == DialogResult.OK)
			{
				for (int j = 0; j < Math.Min(ctrlIPNodes.Count, dlg.ipList.Length); j++)
				{
					ctrlIPNodes.Item(j).InnerText = dlg.ipList[j];
				}
				for (int j = 0; j < Math.Min(ctrlMaskNodes.Count, dlg.maskList.Length); j++)
				{
					ctrlMaskNodes.Item(j).InnerText = dlg.maskList[j];
				}
				for (int j = 0; j < Math.Min(ctrlDescNodes.Count, dlg.descList.Length); j++)
				{
					ctrlDescNodes.Item(j).InnerText = dlg.descList[j];
				}

				xmlUpdateIndicator.PropertyUpdated = true;
			}

			return string.Empty;
		}

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// </summary>
		public static bool NetIPCtrlListCheck(string value )
		{
			return ElveRo.PG5.NetIPCtrlListDialog.NetIPCtrlListDialog.Check(value);
		}


        /// <summary>
        /// Called by Lanverex PG5 Property grid when user clicks on a ... element.
        /// Shows the BACnet auto-connect editor.
        /// </summary>
        public static string BACnetAutoConnectDialog(IWin32Window             parentForm,
							HelpManager              helpManager,
							string                   PropName,
							Object                   PropDefault,
							string                   PropDisplay,
							XmlNode                  xPropertyNode,
							string                   sDeviceFilePath,
							bool                     bReadOnly,
                            XmlPropertiesUpdateIndicator  xmlUpdateIndicator)
        {
            using BACnetAutoConnectDialog.BACnetAutoConnectDialog dlg = new BACnetAutoConnectDialog.BACnetAutoConnectDialog();
            dlg.HelpManager = helpManager;
            dlg.AutoConnect = PropName;

            if (dlg.ShowDialog(parentForm) != DialogResult.OK)
            {
                return PropName;
            }

            return dlg.AutoConnect;
        }

        /// <summary>
        /// Called by Lanverex PG5 Property grid to verify if the given value is valid.
        /// </summary>
        public static bool BACnetAutoConnectCheck(string value)
        {
            return ElveRo.PG5.BACnetAutoConnectDialog.BACnetAutoConnectDialog.Check(value);
        }
    }
}

/*
 * UI tests for property editor dialogs, each driven through Ui.Run. The call passes the editor,
 * the current value, a default value, a title, the property XML node, the device file path, a
 * read-only flag and an update indicator. The callbacks after these handle the windows that open,
 * in turn: the dialog, then any message box, then the dialog again. The tests check the returned
 * string, the values written into the XML node and whether the indicator reports a change. Ui.Xml
 * builds property nodes, and Value reads one item's value back out of them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ElveRo.PG5.PropertyEditor;
using ElveRo.PG5.XmlPropertyGrid;
using Xunit;

namespace PropertyEditors.Tests
{
    public class EditorsTests
    {
        /// <summary>
        /// The XPath starts at the document root, so it finds the first item of that name anywhere.
        /// A missing item makes InnerText throw a NullReferenceException.
        /// </summary>
        private static string Value(XmlNode node, string item) => node.SelectSingleNode("//Item[@name='" + item + "']/Value").InnerText;

        // L5: the chosen S-Net file updates the bus settings, address and role; the value becomes the path relative to the device.
        [Fact]
        public void SNetConfigFileUpdatesTheBusSettings()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The "proj" subfolder is the device folder, and the network file sits one level above
            // it.
            Directory.CreateDirectory(Path.Combine(dir, "proj"));
            string cfg = Path.Combine(dir, "snet.ini");
            // Slave paths are written with both separators. Slave1 names proj\dev1, which matches
            // the device at proj/dev1.xml, so that device should get address 5.
            File.WriteAllText(cfg, "[Bus]\nProfile=1\nBaudRate=6\nSlotTime=300\nMinTsdr=11\nMaxTsdr=60\nQuietTime=0\nSetupTime=1\nGAP=10\nHSA=126\nRetries=1\n"
                                 + "[Master]\nPath=proj/master.lanverex5pc\nAddress=0\n[Slave1]\nPath=proj\\dev1.lanverex5pc\nAddress=5\n");
            // Every bus property starts at "0", so any value the editor writes shows up as a
            // change.
            XmlElement node = Ui.Xml("<P><Category name='bus'>" + string.Concat(new[] { "busprofile", "baudrateprofisbus", "slottime", "mintsdr", "maxtsdr",
                "quiettime", "setuptime", "gap", "hsa", "retries", "address", "slaveprofisbus" }.Select(n => "<Item name='" + n + "'><Value>0</Value></Item>")) + "</Category></P>");
            try
            {
                var ind = new XmlPropertiesUpdateIndicator();
                // Ui.FileDialog answers the file dialog with cfg. The result is made relative to
                // the device's folder: from proj, snet.ini one level up becomes ".." plus the
                // separator plus "snet.ini".
                string result = Ui.Run(PropertyEditor.SNetConfigFileDialog, "", "", "S-Net file", node, Path.Combine(dir, "proj", "dev1.xml"), false, ind, Ui.FileDialog(cfg));
                Assert.Equal(".." + Path.DirectorySeparatorChar + "snet.ini", result);
                Assert.True(ind.PropertyUpdated);
                // Profile and baud rate are stored as the editor's own values rather than the raw
                // numbers in the ini file. Slot time, HSA and retries are copied as they are, and
                // the address comes from the matching Slave1 entry.
                Assert.Equal(new[] { "sbus", "1500000", "300", "126", "1", "5", "1" },
                    new[] { "busprofile", "baudrateprofisbus", "slottime", "hsa", "retries", "address", "slaveprofisbus" }.Select(n => Value(node, n)));

                // The same file again changes nothing; a device outside the network gets a message and no file.
                Assert.Equal(result, Ui.Run(PropertyEditor.SNetConfigFileDialog, result, "", "S-Net file", node, Path.Combine(dir, "proj", "dev1.xml"), false, ind, Ui.FileDialog(cfg)));
                // The same indicator object reports false after a run that changed nothing.
                Assert.False(ind.PropertyUpdated);
                // The device other.xml matches no slave path, so a message box appears. After it
                // is acknowledged with OK, the result is an empty string.
                Assert.Equal("", Ui.Run(PropertyEditor.SNetConfigFileDialog, result, "", "S-Net file", node, Path.Combine(dir, "proj", "other.xml"), false, ind,
                    Ui.FileDialog(cfg), box => Ui.Click(box, "OK")));
                Assert.False(ind.PropertyUpdated);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // L7: the 16x7 table is filled from the value, edited in place (Tab moves on, Escape cancels), checked against the limits.
        [Fact]
        public void MotionProfilesAreEditedWithinTheirLimits()
        {
            // The value is 16 rows of 7 fields, 112 in all. Row i starts with 100+i and 1000+i,
            // and field row*7+c sits in list column c+1.
            string value = string.Join(";", Enumerable.Range(0, 16).SelectMany(i => new[] { 100 + i, 1000 + i, 50, 50, 5, 5, 100 }));
            string result = Ui.Run(PropertyEditor.MotionProfilesDialog, value, "", "Profiles", null, "", false, null,
                async f =>
                {
                    var list = Ui.Find<ListView>(f);
                    // Row 3, column 2 is field 3*7+1, which is 1000+3.
                    Assert.Equal("1003", list.Items[3].SubItems[2].Text);
                    var cell = list.Items[2].SubItems[3].Bounds;
                    // Clicking the centre of row 2, column 3 opens the in-place combo box on field
                    // 2*7+2.
                    await Ui.MouseClick(list, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
                    var editor = Ui.Find<ComboBox>(f, "comboBoxEdit");
                    Assert.Equal("50", editor.Text);
                    await Ui.Press("ctrl+a");
                    await Ui.Type("777");
                    // Tab commits 777 and moves the editor to the next cell, field 2*7+3. There
                    // 888 is typed and then dropped by Escape, so that field stays 50 and the
                    // dialog stays open.
                    await Ui.Press("Tab");
                    await Ui.Press("ctrl+a");
                    await Ui.Type("888");
                    await Ui.Press("Escape");
                    Assert.Equal(DialogResult.None, f.DialogResult);
                    // 20001 is out of limits, so OK brings up a message box (the second callback),
                    // and then the dialog opens again. The third callback enters 20000, which is
                    // accepted.
                    list.Items[3].SubItems[2].Text = "20001";
                    Ui.Click(f, "OK");
                },
                async box => Ui.Click(box, "OK"),
                async f => { Ui.Find<ListView>(f).Items[3].SubItems[2].Text = "20000"; Ui.Click(f, "OK"); });
            string[] fields = result.Split(';');
            Assert.Equal(112, fields.Length);
            // Field 4*7 is the first column of row 4 and keeps its start value, 100+4.
            Assert.Equal(new[] { "777", "50", "20000", "104" }, new[] { 2 * 7 + 2, 2 * 7 + 3, 3 * 7 + 1, 4 * 7 }.Select(i => fields[i]));

            // A value that is not a table takes the default; Cancel and read-only keep the value.
            Assert.Equal(value, Ui.Run(PropertyEditor.MotionProfilesDialog, "1;2", value, "Profiles", null, "", false, null, f => Ui.Click(f, "OK")));
            Assert.Equal("1;2", Ui.Run(PropertyEditor.MotionProfilesDialog, "1;2", value, "Profiles", null, "", false, null, f => Ui.Click(f, "Cancel")));
            Assert.Equal("1;2", Ui.Run(PropertyEditor.MotionProfilesDialog, "1;2", value, "Profiles", null, "", true, null, f => Ui.Click(f, "OK")));
        }

        // L8: the country and the time zone rule are written to their properties; a typed rule makes the country the default.
        [Fact]
        public void TimeZoneWritesCountryAndRule()
        {
            // A factory gives each case a fresh node, so values written in one case don't carry
            // over into the next.
            Func<XmlElement> props = () => Ui.Xml("<P><Category><Item name='rtccountryzone'><Desc>Country</Desc><Value>Switzerland</Value></Item>"
                + "<Item name='rtctimezone'><Desc>Time zone</Desc><Value>CET-1CEST,M3.5.0,M10.5.0/3</Value></Item></Category></P>");
            XmlElement node = props();
            var ind = new XmlPropertiesUpdateIndicator();
            // Choosing Japan returns the country name and writes that country's rule, JST-9, into
            // rtctimezone.
            Assert.Equal("Japan", Ui.Run(PropertyEditor.TimeZoneDaylightSavingTimeDialog, "Switzerland", "Custom", "Country", node, "", false, ind, async f =>
            {
                var country = Ui.Find<ComboBox>(f, "comboBoxCountry");
                Assert.Equal("Switzerland", country.Text);
                country.SelectedItem = "Japan";
                await Ui.MouseClick(Ui.Find<Button>(f, "buttonOK"));
            }));
            Assert.True(ind.PropertyUpdated);
            Assert.Equal("JST-9", Value(node, "rtctimezone"));

            node = props();
            // A typed code is returned as the value, and the country property gets the second
            // string argument, "Custom".
            Assert.Equal("XYZ-2", Ui.Run(PropertyEditor.TimeZoneDaylightSavingTimeDialog, "CET-1CEST,M3.5.0,M10.5.0/3", "Custom", "Time zone", node, "", false, null,
                f => { Ui.Find<TextBox>(f, "textBoxCode").Text = "XYZ-2"; Ui.Click(f, "buttonOK"); }));
            Assert.Equal("Custom", Value(node, "rtccountryzone"));

            node = props();
            ind = new XmlPropertiesUpdateIndicator();
            // In read-only mode OK returns the value unchanged and the indicator stays false.
            Assert.Equal("Switzerland", Ui.Run(PropertyEditor.TimeZoneDaylightSavingTimeDialog, "Switzerland", "Custom", "Country", node, "", true, ind,
                f => Ui.Click(f, "buttonOK")));
            Assert.False(ind.PropertyUpdated);
        }

        // L8 (ex): the chosen system time zone's name and id are written.
        [Fact]
        public void TimeZoneExWritesNameAndId()
        {
            XmlElement node = Ui.Xml("<P><Category><Item name='timezonename'><Desc>Time zone</Desc><Value>x</Value></Item>"
                + "<Item name='timezoneid'><Desc>Id</Desc><Value>none</Value></Item></Category></P>");
            var ind = new XmlPropertiesUpdateIndicator();
            // The value "x" matches no system zone, so the list starts with nothing selected. The
            // zone is selected by Id, its DisplayName is returned, and the Id is written to
            // timezoneid.
            TimeZoneInfo zone = TimeZoneInfo.GetSystemTimeZones().Last();
            Assert.Equal(zone.DisplayName, Ui.Run(PropertyEditor.TimeZoneDaylightSavingTimeExDialog, "x", "", "Time zone", node, "", false, ind, async f =>
            {
                Assert.Equal(-1, Ui.Find<ComboBox>(f, "comboBoxZone").SelectedIndex);
                Ui.Find<ComboBox>(f, "comboBoxZone").SelectedItem = zone.Id;
                await Ui.MouseClick(Ui.Find<Button>(f, "buttonOK"));
            }));
            Assert.Equal(zone.Id, Value(node, "timezoneid"));
            Assert.True(ind.PropertyUpdated);
        }

        // L6, L9, L10: modem name and BACnet list are edited and returned; the checks answer.
        [Fact]
        public void ModemAndBACnetEditorsAndChecks()
        {
            Assert.Equal("LTE modem", Ui.Run(PropertyEditor.ModemNameDialog, "GSM modem", "", "Modem", null, "", false, null, async f =>
            {
                Assert.Equal("GSM modem", Ui.Find<ComboBox>(f, "comboBoxModem").Text);
                // Clicking into the combo box, selecting all and typing replaces the whole text.
                await Ui.MouseClick(Ui.Find<ComboBox>(f, "comboBoxModem"), new Point(20, 10));
                await Ui.Press("ctrl+a");
                await Ui.Type("LTE modem");
                await Ui.MouseClick(Ui.Find<Button>(f, "buttonOK"));
            }));
            Assert.Equal("GSM modem", Ui.Run(PropertyEditor.ModemNameDialog, "GSM modem", "", "Modem", null, "", false, null, f => Ui.Click(f, "buttonCancel")));

            // OK takes the spaces out of the device list: "1, 2" becomes "1,2".
            Assert.Equal("1,2", Ui.Run(PropertyEditor.BACnetAutoConnectDialog, "1, 2", "", "Auto", null, "", false, null, f => Ui.MouseClick(Ui.Find<Button>(f, "buttonOK"))));
            // "x" is rejected with a message box. The dialog then opens again and is cancelled, so
            // the original "1" comes back.
            Assert.Equal("1", Ui.Run(PropertyEditor.BACnetAutoConnectDialog, "1", "", "Auto", null, "", false, null,
                f => { Ui.Find<TextBox>(f, "textBoxDevices").Text = "x"; Ui.Click(f, "buttonOK"); },
                box => Ui.Click(box, "OK"),
                f => Ui.Click(f, "buttonCancel")));
            // 4194302 is accepted and 4194303 is not, so the check's upper limit lies between
            // them.
            Assert.True(PropertyEditor.BACnetAutoConnectCheck("5,4194302"));
            Assert.False(PropertyEditor.BACnetAutoConnectCheck("4194303"));
            // Each of these checks returns true for the simple inputs given here.
            Assert.True(new[] { PropertyEditor.ModemNameCheck("m"), PropertyEditor.NetworkGroupsCheck("x"), PropertyEditor.FtpServerUserNameCheck("x"),
                PropertyEditor.FtpServerUserNameFullCheck("x"), PropertyEditor.SNetConfigFileCheck("x"), PropertyEditor.MotionProfilesCheck("x"),
                PropertyEditor.TimeZoneDaylightSavingTimeCheck("x"), PropertyEditor.TimeZoneDaylightSavingTimeExCheck("x") }.All(b => b));
        }
    }
}

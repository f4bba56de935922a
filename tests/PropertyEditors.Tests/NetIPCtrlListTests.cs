/*
 * Drives the ACL list dialog that the property editor opens for a callback item, against the XML
 * properties tree built by Acl. With the name aclipdialog the tests expect the rows of the items
 * numbered 1, as the callback item aclipdialog1 has. The dialog fills a TreeListView with one row
 * per entry from the aclipip, aclipmask and aclipdesc items and checks edits in place and again on
 * OK. It then writes the rows back into the same node and sets the update indicator. The second
 * test round-trips the rows through CSV, using the list's context menu and file dialogs answered
 * by Ui.
 */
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
    public class NetIPCtrlListTests
    {
        private static XmlElement Acl(string policy) => Ui.Xml("<P><Category name='other'><Item name='aclipip_0'><Value>9.9.9.9</Value></Item></Category>"
            + "<Category name='acl'><Item name='aclipdialog1' type='callback'><Desc>Access list</Desc><Settings method='NetIPCtrlList'/></Item>"
            + "<Item name='aclippolicy1'><Value>" + policy + "</Value></Item>"
            + "<Item name='aclipip1_0'><Value>192.168.1.0</Value></Item><Item name='aclipip1_1'><Value>000.0.0.0</Value></Item>"
            + "<Item name='aclipmask1_0'><Value>255.255.255.0</Value></Item><Item name='aclipmask1_1'><Value>255.255.255.255</Value></Item>"
            + "<Item name='aclipdesc1_0'><Value>office</Value></Item><Item name='aclipdesc1_1'><Value>spare</Value></Item></Category></P>");

        /// <summary>
        /// Returns the Value text of the first Item with that name anywhere in the document;
        /// SelectSingleNode gives null for a missing item, so the call then throws.
        /// </summary>
        private static string Value(XmlNode node, string item) => node.SelectSingleNode("//Item[@name='" + item + "']/Value").InnerText;

        // L4: the lists of the numbered ACL are edited (an empty value too); invalid entries keep the dialog open; OK writes the XML back.
        [Fact]
        public void EditsVerifiesAndWritesBackTheList()
        {
            XmlElement node = Acl("ACCEPT");
            // Empties the second description, so the dialog must show an empty cell for it.
            node.SelectSingleNode("//Item[@name='aclipdesc1_1']/Value").RemoveAll();
            var ind = new XmlPropertiesUpdateIndicator();
            string result = Ui.Run(PropertyEditor.NetIPCtrlListDialog, "", "aclipdialog", "Access list", node, "", false, ind, async f =>
            {
                var nodes = Ui.Find<TreeListView>(f).Nodes;
                Assert.Equal(2, nodes.Count);
                // These tests read the address, mask and description from cells 2, 3 and 4 of each
                // row.
                Assert.Equal(new[] { "192.168.1.0", "255.255.255.0", "office" }, new[] { 2, 3, 4 }.Select(i => nodes[0].Cells[i].Text));
                Assert.Equal("0.0.0.0", nodes[1].Cells[2].Text);
                Assert.Equal("", nodes[1].Cells[4].Text);
                var list = Ui.Find<TreeListView>(f);
                var cell = list.Items[0].SubItems[1].Bounds; // cell 2, in place: the validator marks it and reports
                Point middle = new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
                await Ui.MouseClick(list, middle);
                await Ui.Type("1.2.3");
                Assert.Equal("1.2.3", f.GetChildAtPoint(f.PointToClient(list.PointToScreen(middle))).Text); // the editor lies over the rows
                await Ui.Press("Tab"); // accepts, and edits the mask
                Assert.Equal("1.2.3", nodes[0].Cells[2].Text);
                Assert.Same(Brushes.Red, nodes[0].Cells[2].ForeBrush);
                Assert.StartsWith("An IP address is not valid", Ui.Find<TextBox>(f, "txtStatus").Text);
                Assert.Same(nodes[0].Cells[3], list.FocusedCell);
                // Escape drops the typed x and restores the mask, and the dialog stays open with
                // DialogResult None.
                await Ui.Type("x");
                await Ui.Press("Escape");
                Assert.Equal(DialogResult.None, f.DialogResult);
                Assert.Equal("255.255.255.0", nodes[0].Cells[3].Text);
                await Ui.MouseClick(list, middle);
                await Ui.Type("192.168.1.0");
                // Return commits the cell edit inside the list rather than accepting the dialog,
                // so the form stays open.
                await Ui.Press("Return");
                Assert.Equal(DialogResult.None, f.DialogResult);
                Assert.Equal("192.168.1.0", nodes[0].Cells[2].Text);
                nodes[1].Cells[2].Text = "300.0.0.1";
                nodes[1].Cells[3].Text = "0.0.0.0";
                await Ui.MouseClick(Ui.Find<Button>(f, "OK"));
                // With invalid rows, OK leaves the form visible, marks the address red and reports
                // both faults in the status box.
                Assert.True(f.Visible);
                Assert.Same(Brushes.Red, nodes[1].Cells[2].ForeBrush);
                Assert.Contains("IP address is not valid", Ui.Find<TextBox>(f, "txtStatus").Text);
                Assert.Contains("mask is not valid", Ui.Find<TextBox>(f, "txtStatus").Text);
                nodes[1].Cells[2].Text = "10.0.0.7";
                nodes[1].Cells[3].Text = "255.0.0.0";
                nodes[1].Cells[4].Text = "plc";
                Ui.Click(f, "OK");
            });
            // The editor returns an empty string; its result is in the XML, which node now holds,
            // and in the indicator.
            Assert.Equal("", result);
            Assert.True(ind.PropertyUpdated);
            Assert.Equal(new[] { "10.0.0.7", "255.0.0.0", "plc", "9.9.9.9" },
                new[] { "aclipip1_1", "aclipmask1_1", "aclipdesc1_1", "aclipip_0" }.Select(i => Value(node, i)));

            // A white list (policy DROP) left empty is kept only once the user agrees.
            node = Acl("DROP");
            ind = new XmlPropertiesUpdateIndicator();
            Ui.Run(PropertyEditor.NetIPCtrlListDialog, "", "aclipdialog", "Access list", node, "", false, ind,
                f => { Ui.Find<TreeListView>(f).Nodes[0].Cells[2].Text = "0.0.0.0"; Ui.Click(f, "OK"); },
                box => { Assert.Equal("Empty list of allowed addresses", box.Text); Ui.Click(box, "OK"); });
            Assert.True(ind.PropertyUpdated);
            Assert.Equal("0.0.0.0", Value(node, "aclipip1_0"));

            // No ACL in the properties: a message, no dialog.
            Assert.Equal("", Ui.Run(PropertyEditor.NetIPCtrlListDialog, "", "nosuchacl", "Access list", node, "", false, null, box => Ui.Click(box, "OK")));
            // NetIPCtrlListCheck is expected to accept any value text.
            Assert.True(PropertyEditor.NetIPCtrlListCheck("anything"));
        }

        // The list is exported to CSV and imported back (fields with separator and qualifier kept; missing lines reset).
        [Fact]
        public void ExportsAndImportsTheListAsCsv()
        {
            // A random folder under the temp path holds the CSV and is deleted with its contents
            // in finally.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string csv = Path.Combine(dir, "acl.csv");
            TreeListView.NodeCollection nodes = null;
            try
            {
                // The answers run on the next dialog each in turn: main form, save dialog, main
                // form, open dialog, main form. Ui.Run checks that all five were used.
                Ui.Run(PropertyEditor.NetIPCtrlListDialog, "", "aclipdialog", "Access list", Acl("ACCEPT"), Path.Combine(dir, "dev.xml"), false, null,
                    f =>
                    {
                        nodes = Ui.Find<TreeListView>(f).Nodes;
                        // A description holding the separator and quotes forces the writer to
                        // quote the field and double the quotes inside it.
                        nodes[0].Cells[4].Text = "office; \"main\"";
                        Menu(f, "saveCSVToolStripMenuItem");
                    },
                    Ui.FileDialog(csv),
                    f =>
                    {
                        // Fields are separated by ';' with a header line first, and a field is
                        // quoted when it holds the separator or a quote.
                        Assert.Equal(new[] { "IP address;Mask;Description", "192.168.1.0;255.255.255.0;\"office; \"\"main\"\"\"", "0.0.0.0;255.255.255.255;spare" },
                                     File.ReadAllLines(csv));
                        // The file gets a header and one data line. Row 1's address is changed
                        // first, so the load must visibly reset a row the file does not cover.
                        File.WriteAllLines(csv, new[] { "h", "10.1.1.1;255.255.0.0;\"a;b\"" });
                        nodes[1].Cells[2].Text = "1.2.3.4";
                        Menu(f, "loadCSVToolStripMenuItem");
                    },
                    Ui.FileDialog(csv),
                    f =>
                    {
                        Assert.Equal(new[] { "10.1.1.1", "255.255.0.0", "a;b", "0.0.0.0", "255.255.255.255", "" },
                                     new[] { 0, 1 }.SelectMany(n => new[] { 2, 3, 4 }.Select(i => nodes[n].Cells[i].Text)));
                        Ui.Click(f, "Cancel");
                    });
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Picks a named item of the list's context menu, as the user would.
        /// </summary>
        private static void Menu(Form f, string item) => Ui.Find<TreeListView>(f).ContextMenuStrip.Items[item].PerformClick();
    }
}

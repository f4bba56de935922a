/*
 * Checks the network groups dialog, whose value is two signed 32-bit masks, client then server,
 * joined by ';', with one list row per bit.
 */
using System.Linq;
using System.Windows.Forms;
using ElveRo.PG5.PropertyEditor;
using Xunit;

namespace PropertyEditors.Tests
{
    public class NetworkGroupsTests
    {
        // L1: "client;server" flags: row i shows bit i; a checkbox click edits the selected row; OK packs them back.
        [Fact]
        public void EditsClientAndServerGroups()
        {
            // 5 sets bits 0 and 2 of the client mask; -2147483647 is 0x80000001, bits 0 and 31 of
            // the server mask.
            string result = Ui.Run(PropertyEditor.NetworkGroupsDialog, "5;-2147483647", "0;0", "Groups", null, "", false, null, f =>
            {
                var list = Ui.Find<ListView>(f);
                Assert.Equal(new[] { "C", "", "C" }, new[] { 0, 1, 2 }.Select(i => list.Items[i].SubItems[1].Text));
                Assert.Equal("S", list.Items[31].SubItems[2].Text);
                list.Items[1].Selected = true;
                Ui.UserClick(Ui.Find<CheckBox>(f, "checkBoxClient"));
                // Ticking Client on row 1 makes the client mask 7. Unticking Server on row 0
                // leaves only bit 31, which packs back as -2147483648.
                list.Items[0].Selected = true;
                Ui.UserClick(Ui.Find<CheckBox>(f, "checkBoxServer"));
                Ui.Raise(list, "OnDoubleClick", System.EventArgs.Empty); // the hit test answers "no hit"
                Ui.Click(f, "OK");
            });
            Assert.Equal("7;-2147483648", result);

            // Cancel returns the value as given, whatever the check boxes show.
            Assert.Equal("5;3", Ui.Run(PropertyEditor.NetworkGroupsDialog, "5;3", "0;0", "Groups", null, "", false, null, f =>
            {
                Ui.UserClick(Ui.Find<CheckBox>(f, "checkBoxClient"));
                Ui.Click(f, "Cancel");
            }));
            // Read-only disables the check boxes, and OK then returns the value unchanged.
            Assert.Equal("5;3", Ui.Run(PropertyEditor.NetworkGroupsDialog, "5;3", "0;0", "Groups", null, "", true, null, f =>
            {
                Assert.False(Ui.Find<CheckBox>(f, "checkBoxClient").Enabled);
                Ui.Click(f, "OK");
            }));
            // An unparsable client mask yields 0;0, which is also the def passed here.
            Assert.Equal("0;0", Ui.Run(PropertyEditor.NetworkGroupsDialog, "x;3", "0;0", "Groups", null, "", false, null, f => Ui.Click(f, "OK")));
        }
    }
}

using System.Windows.Forms;
using ElveRo.PG5.PropertyEditor;
using ElveRo.PG5.XmlPropertyGrid;
using Xunit;

namespace PropertyEditors.Tests
{
    public class FtpServerUserNameTests
    {
        private const string Props = "<P><Category><Item type='callback' name='ftp1'><Desc>FTP user 1</Desc>"
                                   + "<Settings method='FtpServerUserNameFull'/><Length max='35'/></Item></Category></P>";

        // L2/L3: "user,pwd,0xGRP,0xRIGHTS,rd_only" parsed into the dialog (names cut to (max-19)/2), edited, formatted back.
        [Fact]
        public void FullDialogParsesLimitsAndFormatsTheUser()
        {
            string result = Ui.Run(PropertyEditor.FtpServerUserNameFullDialog, "administrator,Pa55,0x10,0x18,rd_only", "", "FTP user 1",
                Ui.Xml(Props), "", false, null, async f =>
            {
                Assert.Equal("administ", Ui.Find<TextBox>(f, "textBoxUserName").Text);
                Assert.Equal("Pa55", Ui.Find<TextBox>(f, "textBoxPassword").Text);
                Assert.True(Ui.Find<RadioButton>(f, "radioButtonRO").Checked);
                Assert.True(Ui.Find<RadioButton>(f, "radioButtonUserGroup1").Checked);
                Assert.True(Ui.Find<CheckBox>(f, "checkBoxWEB").Checked);
                // a pasted name or password loses its spaces, commas and hashes, wherever they stand
                await Ui.MouseClick(Ui.Find<TextBox>(f, "textBoxUserName"));
                await Ui.Press("ctrl+a");
                await Ui.Paste("ad m,i#n");
                await Ui.MouseClick(Ui.Find<TextBox>(f, "textBoxPassword"));
                await Ui.Press("ctrl+a");
                await Ui.Paste("k7 mq2!z");
                Ui.Find<RadioButton>(f, "radioButtonUserGroup2").Checked = true;
                Ui.Click(f, "buttonOK");
            });
            Assert.Equal("admin,k7mq2!z,0x20,0x28,rd_only", result);

            // An emptied user name removes the user; read-only keeps the value.
            Assert.Equal("", Ui.Run(PropertyEditor.FtpServerUserNameFullDialog, "old,k7#mq2!zx9,0x10,0x10", "", "FTP user 1", Ui.Xml(Props), "", false, null, f =>
            {
                Ui.Find<TextBox>(f, "textBoxUserName").Text = "";
                Assert.Equal("User will be removed", Ui.Find<Label>(f, "labelUserNameEval").Text);
                Ui.Click(f, "buttonOK");
            }));
            Assert.Equal("old,pwd,0x10,0x10", Ui.Run(PropertyEditor.FtpServerUserNameFullDialog, "old,pwd,0x10,0x10", "", "FTP user 1", Ui.Xml(Props), "", true, null, f =>
            {
                Assert.False(Ui.Find<TextBox>(f, "textBoxUserName").Enabled);
                Ui.Click(f, "buttonOK");
            }, box => Ui.Click(box, "Yes")));
        }

        // The user dialog hides the PLC groups (a PLC group becomes group 1, with access to its own files; bits 0-2
        // cleared), rates the password in five bands, asks before it keeps a weak one, and drops what a name or
        // password may not hold from pasted text.
        [Fact]
        public void UserDialogRatesPasswordsAndWarnsOfWeakOnes()
        {
            string result = Ui.Run(PropertyEditor.FtpServerUserNameDialog, "bob,x,0x1,0x1F", "", "FTP user", Ui.Xml("<P/>"), "", false, null,
                async f =>
                {
                    Assert.False(Ui.Find<RadioButton>(f, "radioButtonPLCG").Visible);
                    Assert.True(Ui.Find<CheckBox>(f, "checkBoxUserGroup1").Checked);
                    await Ui.MouseClick(Ui.Find<TextBox>(f, "textBoxUserName"));
                    await Ui.Press("ctrl+a");
                    await Ui.Paste("bo b,2");
                    var password = Ui.Find<TextBox>(f, "textBoxPassword");
                    var rating = Ui.Find<Label>(f, "labelPasswordEval");
                    foreach (var pair in new[] { "abc|Very weak", "password|Weak", "passw0rd!|Medium", "k7%mq2!zx9|Strong", "K7%mq2!zx9v$t|Very strong" })
                    {
                        password.Text = pair.Split('|')[0];
                        Assert.Equal(pair.Split('|')[1], rating.Text);
                    }
                    password.Text = "abc";
                    Ui.Click(f, "buttonOK");
                },
                async box => Ui.Click(box, "No"),
                async f =>
                {
                    await Ui.MouseClick(Ui.Find<TextBox>(f, "textBoxPassword"));
                    await Ui.Paste("x y#z");
                    Ui.Click(f, "buttonOK");
                },
                async box => Ui.Click(box, "Yes"));
            Assert.Equal("bob2,abcxyz,0x10,0x18", result);
        }
    }
}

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
                Ui.Xml(Props), "", false, null, f =>
            {
                Assert.Equal("administ", Ui.Find<TextBox>(f, "textBoxUserName").Text);
                Assert.Equal("Pa55", Ui.Find<TextBox>(f, "textBoxPassword").Text);
                Assert.True(Ui.Find<RadioButton>(f, "radioButtonRO").Checked);
                Assert.True(Ui.Find<RadioButton>(f, "radioButtonUserGroup1").Checked);
                Assert.True(Ui.Find<CheckBox>(f, "checkBoxWEB").Checked);
                Ui.Find<TextBox>(f, "textBoxPassword").Text = "k7#mq2!z";
                Ui.Find<RadioButton>(f, "radioButtonUserGroup2").Checked = true;
                Ui.Click(f, "buttonOK");
            });
            Assert.Equal("administ,k7#mq2!z,0x20,0x28,rd_only", result);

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

        // The user dialog hides the PLC groups (a PLC group becomes group 1, bits 0-2 cleared), rates the password
        // in five bands and asks before it keeps a weak one.
        [Fact]
        public void UserDialogRatesPasswordsAndWarnsOfWeakOnes()
        {
            string result = Ui.Run(PropertyEditor.FtpServerUserNameDialog, "bob,x,0x1,0x1F", "", "FTP user", Ui.Xml("<P/>"), "", false, null,
                f =>
                {
                    Assert.False(Ui.Find<RadioButton>(f, "radioButtonPLCG").Visible);
                    var password = Ui.Find<TextBox>(f, "textBoxPassword");
                    var rating = Ui.Find<Label>(f, "labelPasswordEval");
                    foreach (var pair in new[] { "abc|Very weak", "password|Weak", "passw0rd!|Medium", "k7#mq2!zx9|Strong", "K7#mq2!zx9v$t|Very strong" })
                    {
                        password.Text = pair.Split('|')[0];
                        Assert.Equal(pair.Split('|')[1], rating.Text);
                    }
                    password.Text = "abc";
                    Ui.Click(f, "buttonOK");
                },
                box => Ui.Click(box, "No"),
                f => Ui.Click(f, "buttonOK"),
                box => Ui.Click(box, "Yes"));
            Assert.Equal("bob,abc,0x10,0x8", result);
        }
    }
}

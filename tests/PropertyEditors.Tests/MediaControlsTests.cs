/*
 * Exercises two value input controls on their own, without a dialog. Each test builds a value
 * description and binds it through the control's Value property. It then drives the inner WinForms
 * control that Ui.Find returns, and checks how GetValue, SetDefault, SetReadOnly and Enabled move
 * the value between the control and its description.
 */
using System.Windows.Forms;
using ElveRo.PG5.DynamicMediaAllocation;
using ElveRo.PG5.DynamicMediaAllocationDialog;
using Xunit;

namespace PropertyEditors.Tests
{
    public class MediaControlsTests
    {
        // L11: the bool control shows, changes (raising BoolChange), defaults and returns its value.
        [Fact]
        public void BoolControlSetsChecksAndReturnsItsValue()
        {
            var value = new BoolValueDescription { Value = true, DefaultValue = false };
            var control = new BoolInputControl { Value = value };
            var box = Ui.Find<CheckBox>(control);
            int changes = 0;
            control.BoolChange += (s, e) => changes++;
            Assert.True(box.Checked);
            // UserClick calls OnClick, so the box toggles as it would for a user: the description
            // follows at once, before any GetValue, and BoolChange is counted once.
            Ui.UserClick(box);
            Assert.False(value.Value);
            Assert.Equal(1, changes);
            box.Checked = true;
            string message;
            Assert.Equal(ValidationResult.IsValid, control.GetValue(out message));
            Assert.True(value.Value);
            // Between the click and this call, exactly one more BoolChange is counted, and
            // SetDefault puts the DefaultValue false back into the description.
            control.SetDefault();
            Assert.False(control.Value.Value);
            Assert.Equal(2, changes);
            control.SetReadOnly();
            Assert.False(box.Enabled);
        }

        // L11: the integer control takes only values in the range (with a message naming it), keeps the value while disabled.
        [Fact]
        public void IntegerControlChecksTheRange()
        {
            var value = new IntValueDescription { Value = 5, DefaultValue = 10, Range = new IntRange(1, 100) };
            var control = new IntegerInputControl { Value = value };
            var text = Ui.Find<TextBox>(control);
            Assert.Equal("5", text.Text);
            string message;
            // 150 lies outside the range 1..100, so GetValue reports OutOfRange with a message
            // built from both bounds and leaves the description at 5.
            text.Text = "150";
            Assert.Equal(ValidationResult.OutOfRange, control.GetValue(out message));
            Assert.Equal("Enter an integer between 1 and 100.", message);
            Assert.Equal(5, value.Value);
            text.Text = "42";
            Assert.Equal(ValidationResult.IsValid, control.GetValue(out message));
            Assert.Equal(42, value.Value);
            // A disabled control shows an empty text but keeps its value. SetDefault still writes
            // 10 into the description, and enabling the control again shows it.
            control.Enabled = false;
            Assert.Equal("", text.Text);
            control.SetDefault();
            Assert.Equal(10, value.Value);
            control.Enabled = true;
            Assert.Equal("10", text.Text);
        }
    }
}

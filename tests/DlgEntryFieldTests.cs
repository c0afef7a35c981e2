/*
 * Tests DlgEntryField by showing the real modal dialog and driving it from its Shown event. OK
 * must return the edited text, uppercased only when the third argument is true. Cancel must leave
 * entryField at the starting text.
 */
using System.Windows.Forms;
using Xunit;

namespace DualRFHeadUSB.Tests
{
    public class DlgEntryFieldTests
    {
        // Shows the real dialog, types text into its field and presses OK or Cancel.
        static DialogResult Run(DlgEntryField dlg, string text, bool ok)
        {
            dlg.Shown += (s, e) =>
            {
                // The field is found by the control name tbEntryField, so renaming that control
                // breaks these tests.
                var field = (TextBox)dlg.Controls["tbEntryField"];
                // Selecting all first makes Paste replace the starting text "start" instead of
                // adding to it.
                field.SelectAll();
                field.Paste(text);
                ((Button)(ok ? dlg.AcceptButton : dlg.CancelButton)).PerformClick();
            };
            return dlg.ShowDialog();
        }

        [Fact]
        public void OkReturnsEditedTextInCaseAsAsked()
        {
            var upper = new DlgEntryField("Command", "start", true);
            Assert.Equal(DialogResult.OK, Run(upper, "gain=2", true));
            Assert.Equal("GAIN=2", upper.entryField);

            var lower = new DlgEntryField("Command", "start", false);
            Assert.Equal(DialogResult.OK, Run(lower, "gain=2", true));
            Assert.Equal("gain=2", lower.entryField);
        }

        [Fact]
        public void CancelKeepsStartingText()
        {
            var dlg = new DlgEntryField("Command", "start", true);
            Assert.Equal(DialogResult.Cancel, Run(dlg, "edited", false));
            Assert.Equal("start", dlg.entryField);
        }
    }
}

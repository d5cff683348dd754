/*
 * Runs PDFForm on its own message loop, as Main does for a spooled PDF, and checks both ways the
 * window can end. An action button sends its command and the file, then closes the window; closing
 * it without an action sends nothing. Either way the spooled file is deleted.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace printManagement.Tests
{
    /// <summary>The PDF printer's window, run as Main runs it for a spooled PDF.</summary>
    public class PDFFormTests : ChannelTest
    {
        readonly string spooled = Path.Combine(Scratch, "pdfjob.tmp");

        public PDFFormTests()
        {
            // Each test starts with a small spooled file that must be gone by the end.
            File.WriteAllText(spooled, "%PDF-1.4 report");
        }

        [Fact]
        public void AnActionSendsItsCommandAndTheFileUnderTheTitleThenDeletesTheFile()
        {
            var closed = ClosingWindows(() =>
            {
                var form = new PDFForm(spooled, "Quarterly report.pdf");
                // Clicking Save once the window shows closes the form by itself, so ClosingWindows
                // finds nothing to close.
                form.Shown += (sender, e) => ((Button)form.Controls["buttonSave"]).PerformClick();
                Application.Run(form);
            });

            Assert.Empty(closed);

            var messages = Messages();
            Assert.Equal(Method + "sendfile" + Terminator, Head(messages[0]));
            // The file is sent under the title given to the form, not under its spooled name
            // pdfjob.tmp.
            Assert.Equal("Quarterly report.pdf" + Terminator, Head(messages[1]));
            Assert.Equal("%PDF-1.4 report", System.Text.Encoding.UTF8.GetString(messages[1].Skip(1024).ToArray()));
            Assert.False(File.Exists(spooled));
        }

        [Fact]
        public void ClosingWithoutAnActionDeletesTheFileAndSendsNothing()
        {
            var closed = ClosingWindows(() => Application.Run(new PDFForm(spooled, "Quarterly report.pdf")));

            Assert.Equal(new[] { "PDF Printer" }, closed);
            Assert.Empty(Messages());
            Assert.False(File.Exists(spooled));
        }
    }
}

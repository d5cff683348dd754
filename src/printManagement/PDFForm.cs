using System;
using System.IO;
using System.Windows.Forms;

namespace printManagement
{
    /// <summary>
    /// The PDF printer's window: the user picks what the client program does with the spooled
    /// PDF. The spooled file is deleted when the window closes, with or without an action.
    /// </summary>
    public partial class PDFForm : Form
    {
        private string pdfFile;
        private string title;

        public PDFForm(string pdfFile, string title)
        {
            InitializeComponent();
            this.pdfFile = pdfFile;
            this.title = title;
            labelTitle.Text = title;
        }

        // Sent like the other routes: the command, then the file under the title.
        private void sendToClient(string command)
        {
            Helper.communication(command, "49#6%$9$3!1#%");
            Helper.SendData(pdfFile, title);
            this.Close();
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            sendToClient(Program.DEFAULTPRINTER);
        }

        private void buttonPrintDialog_Click(object sender, EventArgs e)
        {
            sendToClient("adobeprintdialog");
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            sendToClient("openfile");
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            sendToClient("sendfile");
        }

        private void buttonMail_Click(object sender, EventArgs e)
        {
            sendToClient("mail");
        }

        private void PDFForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            File.Delete(pdfFile);
        }
    }
}

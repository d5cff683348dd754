using System;
using System.Windows.Forms;

namespace TSAddinInCSServer
{
    /// <summary>
    /// Shown when neither virtual channel takes the data.
    /// </summary>
    public partial class CommunicationError : Form
    {
        public CommunicationError()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

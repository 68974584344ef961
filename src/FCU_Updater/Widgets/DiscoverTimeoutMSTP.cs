using System;
using System.Windows.Forms;

namespace FCU_Updater.Widgets
{
    /// <summary>
    /// Asks how long to listen for I-Am answers after Who-Is.
    /// </summary>
    public partial class DiscoverTimeoutMSTP : Form
    {
        /// <summary>Listening time in milliseconds.</summary>
        public int Timeout { get; private set; }

        public DiscoverTimeoutMSTP()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            Timeout = (int)nud_Timeout.Value * 1000;
            DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}

using System;
using System.Windows.Forms;

namespace FCU_Updater.Widgets
{
    /// <summary>
    /// Says which LP firmware version will be uploaded and asks to go on.
    /// </summary>
    public partial class UploadFormLP : Form
    {
        public UploadFormLP(string firmwareVersion)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            lbl_Information.Text = string.Format("The LP device will be updated to firmware version {0}.", firmwareVersion);
        }

        private void OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}

using System;
using System.Windows.Forms;

namespace FCU_Updater.Widgets
{
    /// <summary>
    /// Lets the user pick a Sedona application (.sab or .sax). OK has the main form prepare it as the
    /// shadow application; ApplicationPath is then the shadow app.sab, which the custom application
    /// upload works on.
    /// </summary>
    public partial class ApplicationPathChooser : Form
    {
        public string ApplicationPath { get; private set; }

        public ApplicationPathChooser()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
        }

        private void btn_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Sedona applications (*.sab;*.sax)|*.sab;*.sax";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                tb_ApplicationPath.Text = ofd.FileName;
            }
            ofd.Dispose();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            MainForm mainForm = (MainForm)Application.OpenForms[0];
            if (!mainForm.CheckIfApplicationIsCompatibleWithFirmware(tb_ApplicationPath.Text))
            {
                MessageBox.Show("Chosen file is not a compatible Sedona application.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            ApplicationPath = Application.UserAppDataPath + "\\sedona\\apps\\app.sab";
            DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}

/*
 * Asks for a Modbus address range and accepts it only when start is not above stop; the caller
 * reads both values after ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace FCU_Updater.Widgets
{
    /// <summary>
    /// Asks for the range of Modbus addresses to scan.
    /// </summary>
    public partial class DiscoverRTU : Form
    {
        public byte StartAddress { get; private set; }
        public byte StopAddress { get; private set; }

        public DiscoverRTU()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // Equal values pass, so a range like 5 to 5 scans one address.
            if (nud_StartAddress.Value > nud_StopAddress.Value)
            {
                MessageBox.Show("The start address must not be above the stop address.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The casts cannot overflow: both spin boxes are limited to 1 through 255.
            StartAddress = (byte)nud_StartAddress.Value;
            StopAddress = (byte)nud_StopAddress.Value;
            DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}

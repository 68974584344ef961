namespace FCU_Updater
{
    using System.Windows.Forms;
    using EVMEMEX.USBHid;

    /// <summary>
    /// Shows the console text of the device attached to USB. MainForm appends the text to
    /// richTextBox1 as it arrives.
    /// </summary>
    public partial class Console : Form
    {
        private USBHid usbHidPort;

        public Console(USBHid usbHid)
        {
            this.InitializeComponent();
            this.usbHidPort = usbHid;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private void Console_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The main form disabled its Console button when this window opened.
            ((MainForm)Application.OpenForms[0]).EnableConsoleButton();
        }
    }
}

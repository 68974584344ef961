/*
 * Shows a modal dialog where the user picks one upload, restore or backup action for the devices.
 * OK_Click uses GetChosenOption to turn the checked radio button into an option constant. For the
 * custom application option it first asks for a path in a nested dialog. It then asks for Yes/No
 * confirmation before closing. Option is set only when the dialog ends with DialogResult.OK.
 */
namespace FCU_Updater
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using FCU_Updater.Widgets;

    /// <summary>
    /// Form for the upload process.
    /// Has logic for choosing the upload options.
    /// </summary>
    public partial class UploadFormFCU : Form
    {
        /// <summary>
        /// 0 – Upload firmware.
        /// 1 – Upload firmware and default application.
        /// 2 – Upload custom application and firmware optionally.
        /// 3 – Restore backup to devices.
        /// 4 – Backup applications from devices.
        /// </summary>
        public int Option { get; private set; }

        /// <summary>
        /// Set only when the custom application option is picked and the path chooser returns OK;
        /// otherwise it stays null.
        /// </summary>
        public string ApplicationPath { get; private set; }

        public UploadFormFCU(string firmwareVersion, bool isAnyOfDevicesInBootloader)
        {
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
            // With a device in bootloader the firmware-only choice is disabled and unchecked. The
            // check moves to the firmware-plus-default-application button, so a usable option is
            // still selected by default.
            if (isAnyOfDevicesInBootloader)
            {
                this.rb_UploadFirmware.Enabled = false;
                this.rb_UploadFirmware.Checked = false;
                this.rb_UploadFirmwareAndDefaultApplication.Checked = true;
            }
        }

        /// <summary>
        /// Initializes the form.
        /// </summary>
        public UploadFormFCU()
        {
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Tests the buttons in layout order and returns the constant of the first checked one, or
        /// -1 when none is checked.
        /// </summary>
        private int GetChosenOption()
        {
            if (this.rb_UploadFirmware.Checked)
            {
                return BackupRestoreUploadForm.UploadOptions.UploadFirmware;
            }
            if (this.rb_UploadFirmwareAndDefaultApplication.Checked)
            {
                return BackupRestoreUploadForm.UploadOptions.UploadFirmwareAndDefaultApplication;
            }
            if (this.rb_UploadCustomApplicationAndFirmwareOptionally.Checked)
            {
                return BackupRestoreUploadForm.UploadOptions.UploadCustomApplicationAndFirmwareOptionally;
            }
            if (this.rb_RestoreBackupToDevices.Checked)
            {
                return BackupRestoreUploadForm.UploadOptions.RestoreBackupToDevices;
            }
            if (this.rb_BackupApplicationsFromDevices.Checked)
            {
                return BackupRestoreUploadForm.UploadOptions.BackupApplicationFromDevices;
            }
            return -1;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            int option = this.GetChosenOption();
            // On -1 a warning is shown and the dialog stays open, so Option keeps its previous
            // value.
            if (option != -1)
            {
                string action = string.Empty;
                switch (option)
                {
                    case BackupRestoreUploadForm.UploadOptions.UploadFirmware:
                        action = "Chosen devices will be updated to the latest version of firmware.";
                        break;
                    case BackupRestoreUploadForm.UploadOptions.UploadFirmwareAndDefaultApplication:
                        action = "Chosen devices will be updated to the latest version of firmware that contains default application.";
                        break;
                    case BackupRestoreUploadForm.UploadOptions.UploadCustomApplicationAndFirmwareOptionally:
                        // Cancelling this nested modal dialog returns before the confirmation
                        // prompt, leaving this form open with Option unchanged.
                        var pathChooser = new ApplicationPathChooser();
                        if (pathChooser.ShowDialog() == DialogResult.OK)
                        {
                            this.ApplicationPath = pathChooser.ApplicationPath;
                            pathChooser.Dispose();
                            action = "Selected devices will have chosen application uploaded. If needed, the firmware will also be uploaded.";
                        }
                        else
                        {
                            pathChooser.Dispose();
                            return;
                        }

                        break;
                    case BackupRestoreUploadForm.UploadOptions.RestoreBackupToDevices:
                        action = "Selected devices will be restored with chosen backups.";
                        break;
                    case BackupRestoreUploadForm.UploadOptions.BackupApplicationFromDevices:
                        action = "Chosen devices will have application backup created.";
                        break;
                }
                // Assigning DialogResult closes the modal form and lets the caller read Option.
                // Answering No leaves the form open so the user can pick again.
                if (MessageBox.Show(string.Format("{0}{1}Are you sure to continue?", action, Environment.NewLine), "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    this.Option = option;
                    this.DialogResult = DialogResult.OK;
                }
            }
            else
            {
                MessageBox.Show("Please choose an option.", "Choose", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Closes the dialog with Cancel without touching Option or ApplicationPath.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}

namespace FCU_Updater
{
    public partial class UploadFormFCU
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel TLPMain;
        private System.Windows.Forms.TableLayoutPanel TLPDown;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.TableLayoutPanel TLPUp;
        private System.Windows.Forms.RadioButton rb_UploadCustomApplicationAndFirmwareOptionally;
        private System.Windows.Forms.RadioButton rb_UploadFirmwareAndDefaultApplication;
        private System.Windows.Forms.RadioButton rb_UploadFirmware;
        private System.Windows.Forms.RadioButton rb_BackupApplicationsFromDevices;
        private System.Windows.Forms.RadioButton rb_RestoreBackupToDevices;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadFormFCU));
            this.TLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.TLPDown = new System.Windows.Forms.TableLayoutPanel();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.TLPUp = new System.Windows.Forms.TableLayoutPanel();
            this.rb_UploadFirmware = new System.Windows.Forms.RadioButton();
            this.rb_UploadFirmwareAndDefaultApplication = new System.Windows.Forms.RadioButton();
            this.rb_UploadCustomApplicationAndFirmwareOptionally = new System.Windows.Forms.RadioButton();
            this.rb_RestoreBackupToDevices = new System.Windows.Forms.RadioButton();
            this.rb_BackupApplicationsFromDevices = new System.Windows.Forms.RadioButton();
            this.TLPMain.SuspendLayout();
            this.TLPDown.SuspendLayout();
            this.TLPUp.SuspendLayout();
            this.SuspendLayout();
            // 
            // TLPMain
            // 
            this.TLPMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TLPMain.ColumnCount = 1;
            this.TLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPMain.Controls.Add(this.TLPDown, 0, 1);
            this.TLPMain.Controls.Add(this.TLPUp, 0, 0);
            this.TLPMain.Location = new System.Drawing.Point(12, 12);
            this.TLPMain.Name = "TLPMain";
            this.TLPMain.RowCount = 2;
            this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 81.81818F));
            this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.TLPMain.Size = new System.Drawing.Size(348, 222);
            this.TLPMain.TabIndex = 2;
            // 
            // TLPDown
            // 
            this.TLPDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TLPDown.ColumnCount = 2;
            this.TLPDown.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPDown.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPDown.Controls.Add(this.OK, 0, 0);
            this.TLPDown.Controls.Add(this.Cancel, 1, 0);
            this.TLPDown.Location = new System.Drawing.Point(3, 184);
            this.TLPDown.Name = "TLPDown";
            this.TLPDown.RowCount = 1;
            this.TLPDown.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPDown.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.TLPDown.Size = new System.Drawing.Size(342, 35);
            this.TLPDown.TabIndex = 0;
            // 
            // OK
            // 
            this.OK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.OK.Location = new System.Drawing.Point(33, 3);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(105, 28);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Cancel.Location = new System.Drawing.Point(204, 3);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(105, 28);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // TLPUp
            // 
            this.TLPUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TLPUp.ColumnCount = 1;
            this.TLPUp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPUp.Controls.Add(this.rb_UploadFirmware, 0, 0);
            this.TLPUp.Controls.Add(this.rb_UploadFirmwareAndDefaultApplication, 0, 1);
            this.TLPUp.Controls.Add(this.rb_UploadCustomApplicationAndFirmwareOptionally, 0, 2);
            this.TLPUp.Controls.Add(this.rb_RestoreBackupToDevices, 0, 4);
            this.TLPUp.Controls.Add(this.rb_BackupApplicationsFromDevices, 0, 5);
            this.TLPUp.Location = new System.Drawing.Point(3, 3);
            this.TLPUp.Name = "TLPUp";
            this.TLPUp.RowCount = 6;
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.TLPUp.Size = new System.Drawing.Size(342, 175);
            this.TLPUp.TabIndex = 3;
            // 
            // rb_UploadFirmware
            // 
            this.rb_UploadFirmware.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rb_UploadFirmware.AutoSize = true;
            this.rb_UploadFirmware.Checked = true;
            this.rb_UploadFirmware.Location = new System.Drawing.Point(3, 6);
            this.rb_UploadFirmware.Name = "rb_UploadFirmware";
            this.rb_UploadFirmware.Size = new System.Drawing.Size(206, 17);
            this.rb_UploadFirmware.TabIndex = 1;
            this.rb_UploadFirmware.TabStop = true;
            this.rb_UploadFirmware.Text = "Upload firmware and keep application.";
            this.rb_UploadFirmware.UseVisualStyleBackColor = true;
            // 
            // rb_UploadFirmwareAndDefaultApplication
            // 
            this.rb_UploadFirmwareAndDefaultApplication.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rb_UploadFirmwareAndDefaultApplication.AutoSize = true;
            this.rb_UploadFirmwareAndDefaultApplication.Location = new System.Drawing.Point(3, 36);
            this.rb_UploadFirmwareAndDefaultApplication.Name = "rb_UploadFirmwareAndDefaultApplication";
            this.rb_UploadFirmwareAndDefaultApplication.Size = new System.Drawing.Size(214, 17);
            this.rb_UploadFirmwareAndDefaultApplication.TabIndex = 2;
            this.rb_UploadFirmwareAndDefaultApplication.TabStop = true;
            this.rb_UploadFirmwareAndDefaultApplication.Text = "Upload firmware and default application.";
            this.rb_UploadFirmwareAndDefaultApplication.UseVisualStyleBackColor = true;
            // 
            // rb_UploadCustomApplicationAndFirmwareOptionally
            // 
            this.rb_UploadCustomApplicationAndFirmwareOptionally.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rb_UploadCustomApplicationAndFirmwareOptionally.AutoSize = true;
            this.rb_UploadCustomApplicationAndFirmwareOptionally.Location = new System.Drawing.Point(3, 66);
            this.rb_UploadCustomApplicationAndFirmwareOptionally.Name = "rb_UploadCustomApplicationAndFirmwareOptionally";
            this.rb_UploadCustomApplicationAndFirmwareOptionally.Size = new System.Drawing.Size(275, 17);
            this.rb_UploadCustomApplicationAndFirmwareOptionally.TabIndex = 3;
            this.rb_UploadCustomApplicationAndFirmwareOptionally.TabStop = true;
            this.rb_UploadCustomApplicationAndFirmwareOptionally.Text = "Upload custom application (and firmware if outdated).";
            this.rb_UploadCustomApplicationAndFirmwareOptionally.UseVisualStyleBackColor = true;
            // 
            // rb_RestoreBackupToDevices
            // 
            this.rb_RestoreBackupToDevices.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rb_RestoreBackupToDevices.AutoSize = true;
            this.rb_RestoreBackupToDevices.Location = new System.Drawing.Point(3, 117);
            this.rb_RestoreBackupToDevices.Name = "rb_RestoreBackupToDevices";
            this.rb_RestoreBackupToDevices.Size = new System.Drawing.Size(156, 17);
            this.rb_RestoreBackupToDevices.TabIndex = 4;
            this.rb_RestoreBackupToDevices.TabStop = true;
            this.rb_RestoreBackupToDevices.Text = "Restore backup to devices.";
            this.rb_RestoreBackupToDevices.UseVisualStyleBackColor = true;
            // 
            // rb_BackupApplicationsFromDevices
            // 
            this.rb_BackupApplicationsFromDevices.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rb_BackupApplicationsFromDevices.AutoSize = true;
            this.rb_BackupApplicationsFromDevices.Location = new System.Drawing.Point(3, 149);
            this.rb_BackupApplicationsFromDevices.Name = "rb_BackupApplicationsFromDevices";
            this.rb_BackupApplicationsFromDevices.Size = new System.Drawing.Size(187, 17);
            this.rb_BackupApplicationsFromDevices.TabIndex = 0;
            this.rb_BackupApplicationsFromDevices.Text = "Backup applications from devices.";
            this.rb_BackupApplicationsFromDevices.UseVisualStyleBackColor = true;
            // 
            // UploadFormFCU
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 246);
            this.Controls.Add(this.TLPMain);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadFormFCU";
            this.Text = "Update Options";
            this.TLPMain.ResumeLayout(false);
            this.TLPDown.ResumeLayout(false);
            this.TLPUp.ResumeLayout(false);
            this.TLPUp.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

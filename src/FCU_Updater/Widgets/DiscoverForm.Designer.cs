namespace FCU_Updater.Widgets
{
    partial class DiscoverForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lbl_FoundDevices;
        private System.Windows.Forms.Button Cancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverForm));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lbl_FoundDevices = new System.Windows.Forms.Label();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(300, 23);
            this.progressBar.TabIndex = 0;
            // 
            // lbl_FoundDevices
            // 
            this.lbl_FoundDevices.AutoSize = true;
            this.lbl_FoundDevices.Location = new System.Drawing.Point(12, 46);
            this.lbl_FoundDevices.Name = "lbl_FoundDevices";
            this.lbl_FoundDevices.Text = "Found devices: 0";
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(237, 41);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // DiscoverForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(324, 76);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lbl_FoundDevices);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiscoverForm";
            this.Text = "Discovering devices";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

namespace FCU_Updater.Widgets
{
    partial class DiscoverTimeoutMSTP
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbl_Timeout;
        private System.Windows.Forms.NumericUpDown nud_Timeout;
        private System.Windows.Forms.Button OK;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverTimeoutMSTP));
            this.lbl_Timeout = new System.Windows.Forms.Label();
            this.nud_Timeout = new System.Windows.Forms.NumericUpDown();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Timeout)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Timeout
            // 
            this.lbl_Timeout.AutoSize = true;
            this.lbl_Timeout.Location = new System.Drawing.Point(12, 16);
            this.lbl_Timeout.Name = "lbl_Timeout";
            this.lbl_Timeout.Text = "Timeout [s]";
            // 
            // nud_Timeout
            // 
            this.nud_Timeout.Location = new System.Drawing.Point(110, 14);
            this.nud_Timeout.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.nud_Timeout.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nud_Timeout.Name = "nud_Timeout";
            this.nud_Timeout.Size = new System.Drawing.Size(80, 20);
            this.nud_Timeout.TabIndex = 0;
            this.nud_Timeout.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(34, 50);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 1;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(115, 50);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // DiscoverTimeoutMSTP
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(210, 85);
            this.Controls.Add(this.lbl_Timeout);
            this.Controls.Add(this.nud_Timeout);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiscoverTimeoutMSTP";
            this.Text = "Discover BACnet MS/TP devices";
            ((System.ComponentModel.ISupportInitialize)(this.nud_Timeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

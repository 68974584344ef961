namespace FCU_Updater.Widgets
{
    partial class DiscoverRTU
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbl_StartAddress;
        private System.Windows.Forms.Label lbl_StopAddress;
        private System.Windows.Forms.NumericUpDown nud_StartAddress;
        private System.Windows.Forms.NumericUpDown nud_StopAddress;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverRTU));
            this.lbl_StartAddress = new System.Windows.Forms.Label();
            this.lbl_StopAddress = new System.Windows.Forms.Label();
            this.nud_StartAddress = new System.Windows.Forms.NumericUpDown();
            this.nud_StopAddress = new System.Windows.Forms.NumericUpDown();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nud_StartAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_StopAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_StartAddress
            // 
            this.lbl_StartAddress.AutoSize = true;
            this.lbl_StartAddress.Location = new System.Drawing.Point(12, 16);
            this.lbl_StartAddress.Name = "lbl_StartAddress";
            this.lbl_StartAddress.Text = "Start address";
            // 
            // lbl_StopAddress
            // 
            this.lbl_StopAddress.AutoSize = true;
            this.lbl_StopAddress.Location = new System.Drawing.Point(12, 46);
            this.lbl_StopAddress.Name = "lbl_StopAddress";
            this.lbl_StopAddress.Text = "Stop address";
            // 
            // nud_StartAddress
            // 
            this.nud_StartAddress.Location = new System.Drawing.Point(110, 14);
            this.nud_StartAddress.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nud_StartAddress.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nud_StartAddress.Name = "nud_StartAddress";
            this.nud_StartAddress.Size = new System.Drawing.Size(80, 20);
            this.nud_StartAddress.TabIndex = 0;
            this.nud_StartAddress.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nud_StopAddress
            // 
            this.nud_StopAddress.Location = new System.Drawing.Point(110, 44);
            this.nud_StopAddress.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nud_StopAddress.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nud_StopAddress.Name = "nud_StopAddress";
            this.nud_StopAddress.Size = new System.Drawing.Size(80, 20);
            this.nud_StopAddress.TabIndex = 1;
            this.nud_StopAddress.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(34, 80);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 2;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(115, 80);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 3;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // DiscoverRTU
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(210, 115);
            this.Controls.Add(this.lbl_StartAddress);
            this.Controls.Add(this.lbl_StopAddress);
            this.Controls.Add(this.nud_StartAddress);
            this.Controls.Add(this.nud_StopAddress);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiscoverRTU";
            this.Text = "Discover Modbus RTU devices";
            ((System.ComponentModel.ISupportInitialize)(this.nud_StartAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_StopAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

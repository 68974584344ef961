namespace FCU_Updater.Widgets
{
    partial class ApplicationPathChooser
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbl_ApplicationPath;
        private System.Windows.Forms.TextBox tb_ApplicationPath;
        private System.Windows.Forms.Button btn_Browse;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationPathChooser));
            this.lbl_ApplicationPath = new System.Windows.Forms.Label();
            this.tb_ApplicationPath = new System.Windows.Forms.TextBox();
            this.btn_Browse = new System.Windows.Forms.Button();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_ApplicationPath
            // 
            this.lbl_ApplicationPath.AutoSize = true;
            this.lbl_ApplicationPath.Location = new System.Drawing.Point(12, 15);
            this.lbl_ApplicationPath.Name = "lbl_ApplicationPath";
            this.lbl_ApplicationPath.Text = "Application";
            // 
            // tb_ApplicationPath
            // 
            this.tb_ApplicationPath.Location = new System.Drawing.Point(80, 12);
            this.tb_ApplicationPath.Name = "tb_ApplicationPath";
            this.tb_ApplicationPath.Size = new System.Drawing.Size(300, 20);
            this.tb_ApplicationPath.TabIndex = 0;
            // 
            // btn_Browse
            // 
            this.btn_Browse.Location = new System.Drawing.Point(386, 10);
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.Size = new System.Drawing.Size(75, 23);
            this.btn_Browse.TabIndex = 1;
            this.btn_Browse.Text = "Browse";
            this.btn_Browse.UseVisualStyleBackColor = true;
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(305, 45);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 2;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(386, 45);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 3;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // ApplicationPathChooser
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(473, 80);
            this.Controls.Add(this.lbl_ApplicationPath);
            this.Controls.Add(this.tb_ApplicationPath);
            this.Controls.Add(this.btn_Browse);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplicationPathChooser";
            this.Text = "Choose Application";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

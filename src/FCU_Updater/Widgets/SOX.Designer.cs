namespace FCU_Updater.Widgets
{
    partial class SOX
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOX));
            this.tlp_Sox = new System.Windows.Forms.TableLayoutPanel();
            this.PortLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tb_SoxPort = new System.Windows.Forms.TextBox();
            this.btn_SOXBeginCommunication = new System.Windows.Forms.Button();
            this.btn_SOXStopCommunication = new System.Windows.Forms.Button();
            this.tb_Sox = new System.Windows.Forms.TextBox();
            this.bw_Sox = new System.ComponentModel.BackgroundWorker();
            this.tlp_Sox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlp_Sox
            // 
            this.tlp_Sox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlp_Sox.ColumnCount = 1;
            this.tlp_Sox.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_Sox.Controls.Add(this.PortLabel, 0, 0);
            this.tlp_Sox.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tlp_Sox.Controls.Add(this.tb_Sox, 0, 2);
            this.tlp_Sox.Location = new System.Drawing.Point(23, 17);
            this.tlp_Sox.Name = "tlp_Sox";
            this.tlp_Sox.RowCount = 3;
            this.tlp_Sox.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
            this.tlp_Sox.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13F));
            this.tlp_Sox.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.tlp_Sox.Size = new System.Drawing.Size(639, 369);
            this.tlp_Sox.TabIndex = 2;
            // 
            // PortLabel
            // 
            this.PortLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.PortLabel.AutoSize = true;
            this.PortLabel.Location = new System.Drawing.Point(3, 6);
            this.PortLabel.Name = "PortLabel";
            this.PortLabel.Size = new System.Drawing.Size(26, 13);
            this.PortLabel.TabIndex = 0;
            this.PortLabel.Text = "Port";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.Controls.Add(this.tb_SoxPort, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btn_SOXBeginCommunication, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btn_SOXStopCommunication, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 28);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(633, 41);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tb_SoxPort
            // 
            this.tb_SoxPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_SoxPort.Location = new System.Drawing.Point(3, 10);
            this.tb_SoxPort.Name = "tb_SoxPort";
            this.tb_SoxPort.Size = new System.Drawing.Size(57, 20);
            this.tb_SoxPort.TabIndex = 0;
            this.tb_SoxPort.Text = "1876";
            // 
            // btn_SOXBeginCommunication
            // 
            this.btn_SOXBeginCommunication.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_SOXBeginCommunication.Location = new System.Drawing.Point(66, 9);
            this.btn_SOXBeginCommunication.Name = "btn_SOXBeginCommunication";
            this.btn_SOXBeginCommunication.Size = new System.Drawing.Size(152, 23);
            this.btn_SOXBeginCommunication.TabIndex = 1;
            this.btn_SOXBeginCommunication.Text = "Begin Communication";
            this.btn_SOXBeginCommunication.UseVisualStyleBackColor = true;
            this.btn_SOXBeginCommunication.Click += new System.EventHandler(this.btn_SOXBeginCommunication_Click);
            // 
            // btn_SOXStopCommunication
            // 
            this.btn_SOXStopCommunication.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_SOXStopCommunication.Enabled = false;
            this.btn_SOXStopCommunication.Location = new System.Drawing.Point(224, 9);
            this.btn_SOXStopCommunication.Name = "btn_SOXStopCommunication";
            this.btn_SOXStopCommunication.Size = new System.Drawing.Size(152, 23);
            this.btn_SOXStopCommunication.TabIndex = 2;
            this.btn_SOXStopCommunication.Text = "Stop Communication";
            this.btn_SOXStopCommunication.UseVisualStyleBackColor = true;
            this.btn_SOXStopCommunication.Click += new System.EventHandler(this.btn_SOXStopCommunication_Click);
            // 
            // tb_Sox
            // 
            this.tb_Sox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Sox.Location = new System.Drawing.Point(3, 75);
            this.tb_Sox.Multiline = true;
            this.tb_Sox.Name = "tb_Sox";
            this.tb_Sox.Size = new System.Drawing.Size(633, 291);
            this.tb_Sox.TabIndex = 2;
            // 
            // bw_Sox
            // 
            this.bw_Sox.WorkerSupportsCancellation = true;
            this.bw_Sox.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_Sox_DoWork);
            this.bw_Sox.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_Sox_RunWorkerCompleted);
            // 
            // SOX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(685, 404);
            this.Controls.Add(this.tlp_Sox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SOX";
            this.Text = "SOX";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOX_FormClosing);
            this.tlp_Sox.ResumeLayout(false);
            this.tlp_Sox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tlp_Sox;
        private System.Windows.Forms.Label PortLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox tb_SoxPort;
        private System.Windows.Forms.Button btn_SOXBeginCommunication;
        private System.Windows.Forms.Button btn_SOXStopCommunication;
        private System.Windows.Forms.TextBox tb_Sox;
        private System.ComponentModel.BackgroundWorker bw_Sox;
    }
}

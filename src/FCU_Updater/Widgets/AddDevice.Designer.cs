namespace FCU_Updater.Widgets
{
    partial class AddDevice
    {
        private System.Windows.Forms.TableLayoutPanel TLPMain;
        private System.Windows.Forms.TableLayoutPanel TLPDown;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.TableLayoutPanel TLPUp;
        private System.Windows.Forms.Label macAddressLabel;
        private System.Windows.Forms.Label bacnetIdLabel;
        private System.Windows.Forms.TextBox macAddressTextBox;
        private System.Windows.Forms.TextBox bacnetIdTextBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddDevice));
            this.TLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.TLPDown = new System.Windows.Forms.TableLayoutPanel();
            this.Cancel = new System.Windows.Forms.Button();
            this.OK = new System.Windows.Forms.Button();
            this.TLPUp = new System.Windows.Forms.TableLayoutPanel();
            this.macAddressLabel = new System.Windows.Forms.Label();
            this.bacnetIdLabel = new System.Windows.Forms.Label();
            this.macAddressTextBox = new System.Windows.Forms.TextBox();
            this.bacnetIdTextBox = new System.Windows.Forms.TextBox();
            this.TLPMain.SuspendLayout();
            this.TLPDown.SuspendLayout();
            this.TLPUp.SuspendLayout();
            this.SuspendLayout();
            // 
            // TLPMain
            // 
            this.TLPMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPMain.ColumnCount = 1;
            this.TLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TLPMain.Controls.Add(this.TLPDown, 0, 1);
            this.TLPMain.Controls.Add(this.TLPUp, 0, 0);
            this.TLPMain.Location = new System.Drawing.Point(13, 13);
            this.TLPMain.Name = "TLPMain";
            this.TLPMain.RowCount = 2;
            this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.TLPMain.Size = new System.Drawing.Size(314, 148);
            this.TLPMain.TabIndex = 0;
            // 
            // TLPDown
            // 
            this.TLPDown.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.TLPDown.ColumnCount = 2;
            this.TLPDown.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPDown.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPDown.Controls.Add(this.Cancel, 1, 0);
            this.TLPDown.Controls.Add(this.OK, 0, 0);
            this.TLPDown.Location = new System.Drawing.Point(28, 96);
            this.TLPDown.Name = "TLPDown";
            this.TLPDown.RowCount = 1;
            this.TLPDown.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TLPDown.Size = new System.Drawing.Size(257, 43);
            this.TLPDown.TabIndex = 0;
            // 
            // Cancel
            // 
            this.Cancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Cancel.Location = new System.Drawing.Point(145, 9);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(94, 25);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // OK
            // 
            this.OK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.OK.Location = new System.Drawing.Point(17, 9);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(94, 25);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // TLPUp
            // 
            this.TLPUp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPUp.ColumnCount = 2;
            this.TLPUp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.TLPUp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.TLPUp.Controls.Add(this.macAddressLabel, 0, 0);
            this.TLPUp.Controls.Add(this.bacnetIdLabel, 0, 1);
            this.TLPUp.Controls.Add(this.macAddressTextBox, 1, 0);
            this.TLPUp.Controls.Add(this.bacnetIdTextBox, 1, 1);
            this.TLPUp.Location = new System.Drawing.Point(3, 3);
            this.TLPUp.Name = "TLPUp";
            this.TLPUp.RowCount = 2;
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.TLPUp.Size = new System.Drawing.Size(308, 82);
            this.TLPUp.TabIndex = 1;
            // 
            // macAddressLabel
            // 
            this.macAddressLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.macAddressLabel.AutoSize = true;
            this.macAddressLabel.Location = new System.Drawing.Point(3, 14);
            this.macAddressLabel.Name = "macAddressLabel";
            this.macAddressLabel.Size = new System.Drawing.Size(71, 13);
            this.macAddressLabel.TabIndex = 1;
            this.macAddressLabel.Text = "MAC Address";
            // 
            // bacnetIdLabel
            // 
            this.bacnetIdLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.bacnetIdLabel.AutoSize = true;
            this.bacnetIdLabel.Location = new System.Drawing.Point(3, 55);
            this.bacnetIdLabel.Name = "bacnetIdLabel";
            this.bacnetIdLabel.Size = new System.Drawing.Size(57, 13);
            this.bacnetIdLabel.TabIndex = 2;
            this.bacnetIdLabel.Text = "BACnet ID";
            // 
            // macAddressTextBox
            // 
            this.macAddressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.macAddressTextBox.Location = new System.Drawing.Point(141, 10);
            this.macAddressTextBox.Name = "macAddressTextBox";
            this.macAddressTextBox.Size = new System.Drawing.Size(164, 20);
            this.macAddressTextBox.TabIndex = 4;
            this.macAddressTextBox.Text = "1";
            this.macAddressTextBox.TextChanged += new System.EventHandler(this.macAddressTextBox_TextChanged);
            this.macAddressTextBox.Leave += new System.EventHandler(this.macAddressTextBox_Leave);
            // 
            // bacnetIdTextBox
            // 
            this.bacnetIdTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.bacnetIdTextBox.Location = new System.Drawing.Point(141, 51);
            this.bacnetIdTextBox.Name = "bacnetIdTextBox";
            this.bacnetIdTextBox.Size = new System.Drawing.Size(164, 20);
            this.bacnetIdTextBox.TabIndex = 5;
            this.bacnetIdTextBox.Text = "826001";
            // 
            // AddDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(339, 173);
            this.Controls.Add(this.TLPMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "AddDevice";
            this.Text = "Add Device";
            this.TLPMain.ResumeLayout(false);
            this.TLPDown.ResumeLayout(false);
            this.TLPUp.ResumeLayout(false);
            this.TLPUp.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

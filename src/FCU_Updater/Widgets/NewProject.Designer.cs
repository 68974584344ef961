namespace FCU_Updater.Widgets
{
    partial class NewProject
    {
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProject));
            this.TLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.TLPOKCancelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.TLPBottom = new System.Windows.Forms.TableLayoutPanel();
            this.lbl_Location = new System.Windows.Forms.Label();
            this.tb_Location = new System.Windows.Forms.TextBox();
            this.lbl_Name = new System.Windows.Forms.Label();
            this.tb_Name = new System.Windows.Forms.TextBox();
            this.btn_Browse = new System.Windows.Forms.Button();
            this.TLPUp = new System.Windows.Forms.TableLayoutPanel();
            this.TLPUpLeft = new System.Windows.Forms.TableLayoutPanel();
            this.rb_ModbusRTU = new System.Windows.Forms.RadioButton();
            this.rb_BacnetMSTP = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.TLPUpRight = new System.Windows.Forms.TableLayoutPanel();
            this.lbl_ComPort = new System.Windows.Forms.Label();
            this.lbl_Baudrate = new System.Windows.Forms.Label();
            this.lbl_ParityBits = new System.Windows.Forms.Label();
            this.lbl_SoftwareBACnetID = new System.Windows.Forms.Label();
            this.cb_ComPort = new System.Windows.Forms.ComboBox();
            this.cb_Baudrate = new System.Windows.Forms.ComboBox();
            this.cb_ParityBits = new System.Windows.Forms.ComboBox();
            this.tb_SoftwareBACnetID = new System.Windows.Forms.TextBox();
            this.TLPMain.SuspendLayout();
            this.TLPOKCancelButtons.SuspendLayout();
            this.TLPBottom.SuspendLayout();
            this.TLPUp.SuspendLayout();
            this.TLPUpLeft.SuspendLayout();
            this.panel1.SuspendLayout();
            this.TLPUpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // TLPMain
            // 
            this.TLPMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPMain.ColumnCount = 1;
            this.TLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPMain.Controls.Add(this.TLPOKCancelButtons, 0, 2);
            this.TLPMain.Controls.Add(this.TLPBottom, 0, 1);
            this.TLPMain.Controls.Add(this.TLPUp, 0, 0);
            this.TLPMain.Location = new System.Drawing.Point(13, 13);
            this.TLPMain.Name = "TLPMain";
            this.TLPMain.RowCount = 3;
            this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.TLPMain.Size = new System.Drawing.Size(630, 301);
            this.TLPMain.TabIndex = 0;
            // 
            // TLPOKCancelButtons
            // 
            this.TLPOKCancelButtons.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.TLPOKCancelButtons.ColumnCount = 2;
            this.TLPOKCancelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPOKCancelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPOKCancelButtons.Controls.Add(this.OK, 0, 0);
            this.TLPOKCancelButtons.Controls.Add(this.Cancel, 1, 0);
            this.TLPOKCancelButtons.Location = new System.Drawing.Point(183, 248);
            this.TLPOKCancelButtons.Name = "TLPOKCancelButtons";
            this.TLPOKCancelButtons.RowCount = 1;
            this.TLPOKCancelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPOKCancelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.TLPOKCancelButtons.Size = new System.Drawing.Size(264, 45);
            this.TLPOKCancelButtons.TabIndex = 0;
            // 
            // OK
            // 
            this.OK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.OK.Location = new System.Drawing.Point(8, 11);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(115, 23);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Cancel.Location = new System.Drawing.Point(140, 11);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(115, 23);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // TLPBottom
            // 
            this.TLPBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPBottom.ColumnCount = 3;
            this.TLPBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.35857F));
            this.TLPBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72.70916F));
            this.TLPBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.93227F));
            this.TLPBottom.Controls.Add(this.lbl_Location, 0, 1);
            this.TLPBottom.Controls.Add(this.tb_Location, 1, 1);
            this.TLPBottom.Controls.Add(this.lbl_Name, 0, 0);
            this.TLPBottom.Controls.Add(this.tb_Name, 1, 0);
            this.TLPBottom.Controls.Add(this.btn_Browse, 2, 1);
            this.TLPBottom.Location = new System.Drawing.Point(3, 138);
            this.TLPBottom.Name = "TLPBottom";
            this.TLPBottom.RowCount = 2;
            this.TLPBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPBottom.Size = new System.Drawing.Size(624, 99);
            this.TLPBottom.TabIndex = 1;
            // 
            // lbl_Location
            // 
            this.lbl_Location.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_Location.AutoSize = true;
            this.lbl_Location.Location = new System.Drawing.Point(3, 67);
            this.lbl_Location.Name = "lbl_Location";
            this.lbl_Location.Size = new System.Drawing.Size(48, 13);
            this.lbl_Location.TabIndex = 1;
            this.lbl_Location.Text = "Location";
            // 
            // tb_Location
            // 
            this.tb_Location.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Location.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::FCU_Updater.Properties.Settings.Default, "NewProjectLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tb_Location.Location = new System.Drawing.Point(67, 64);
            this.tb_Location.Name = "tb_Location";
            this.tb_Location.Size = new System.Drawing.Size(447, 20);
            this.tb_Location.TabIndex = 3;
            this.tb_Location.Text = global::FCU_Updater.Properties.Settings.Default.NewProjectLocation;
            // 
            // lbl_Name
            // 
            this.lbl_Name.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_Name.AutoSize = true;
            this.lbl_Name.Location = new System.Drawing.Point(3, 18);
            this.lbl_Name.Name = "lbl_Name";
            this.lbl_Name.Size = new System.Drawing.Size(35, 13);
            this.lbl_Name.TabIndex = 0;
            this.lbl_Name.Text = "Name";
            // 
            // tb_Name
            // 
            this.tb_Name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Name.Location = new System.Drawing.Point(67, 14);
            this.tb_Name.Name = "tb_Name";
            this.tb_Name.Size = new System.Drawing.Size(447, 20);
            this.tb_Name.TabIndex = 2;
            this.tb_Name.Text = "FCUProjectName";
            // 
            // btn_Browse
            // 
            this.btn_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Browse.Location = new System.Drawing.Point(520, 62);
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.Size = new System.Drawing.Size(101, 23);
            this.btn_Browse.TabIndex = 4;
            this.btn_Browse.Text = "Browse";
            this.btn_Browse.UseVisualStyleBackColor = true;
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // TLPUp
            // 
            this.TLPUp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPUp.ColumnCount = 2;
            this.TLPUp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.TLPUp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 78F));
            this.TLPUp.Controls.Add(this.TLPUpLeft, 0, 0);
            this.TLPUp.Controls.Add(this.panel1, 1, 0);
            this.TLPUp.Location = new System.Drawing.Point(3, 3);
            this.TLPUp.Name = "TLPUp";
            this.TLPUp.RowCount = 1;
            this.TLPUp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPUp.Size = new System.Drawing.Size(624, 129);
            this.TLPUp.TabIndex = 2;
            // 
            // TLPUpLeft
            // 
            this.TLPUpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPUpLeft.ColumnCount = 1;
            this.TLPUpLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPUpLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.TLPUpLeft.Controls.Add(this.rb_ModbusRTU, 0, 0);
            this.TLPUpLeft.Controls.Add(this.rb_BacnetMSTP, 0, 1);
            this.TLPUpLeft.Location = new System.Drawing.Point(3, 3);
            this.TLPUpLeft.Name = "TLPUpLeft";
            this.TLPUpLeft.RowCount = 2;
            this.TLPUpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPUpLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TLPUpLeft.Size = new System.Drawing.Size(131, 123);
            this.TLPUpLeft.TabIndex = 0;
            // 
            // rb_ModbusRTU
            // 
            this.rb_ModbusRTU.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rb_ModbusRTU.AutoSize = true;
            this.rb_ModbusRTU.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.rb_ModbusRTU.Checked = true;
            this.rb_ModbusRTU.Location = new System.Drawing.Point(3, 22);
            this.rb_ModbusRTU.Name = "rb_ModbusRTU";
            this.rb_ModbusRTU.Size = new System.Drawing.Size(125, 17);
            this.rb_ModbusRTU.TabIndex = 0;
            this.rb_ModbusRTU.TabStop = true;
            this.rb_ModbusRTU.Text = "Modbus RTU";
            this.rb_ModbusRTU.UseVisualStyleBackColor = false;
            this.rb_ModbusRTU.CheckedChanged += new System.EventHandler(this.rb_ModbusRTU_CheckedChanged);
            // 
            // rb_BacnetMSTP
            // 
            this.rb_BacnetMSTP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rb_BacnetMSTP.AutoSize = true;
            this.rb_BacnetMSTP.Location = new System.Drawing.Point(3, 83);
            this.rb_BacnetMSTP.Name = "rb_BacnetMSTP";
            this.rb_BacnetMSTP.Size = new System.Drawing.Size(125, 17);
            this.rb_BacnetMSTP.TabIndex = 1;
            this.rb_BacnetMSTP.Text = "BACnet MSTP";
            this.rb_BacnetMSTP.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel1.Controls.Add(this.TLPUpRight);
            this.panel1.Location = new System.Drawing.Point(140, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(481, 123);
            this.panel1.TabIndex = 1;
            // 
            // TLPUpRight
            // 
            this.TLPUpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPUpRight.BackColor = System.Drawing.Color.White;
            this.TLPUpRight.ColumnCount = 2;
            this.TLPUpRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.TLPUpRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65F));
            this.TLPUpRight.Controls.Add(this.lbl_ComPort, 0, 0);
            this.TLPUpRight.Controls.Add(this.lbl_Baudrate, 0, 1);
            this.TLPUpRight.Controls.Add(this.lbl_ParityBits, 0, 2);
            this.TLPUpRight.Controls.Add(this.lbl_SoftwareBACnetID, 0, 3);
            this.TLPUpRight.Controls.Add(this.cb_ComPort, 1, 0);
            this.TLPUpRight.Controls.Add(this.cb_Baudrate, 1, 1);
            this.TLPUpRight.Controls.Add(this.cb_ParityBits, 1, 2);
            this.TLPUpRight.Controls.Add(this.tb_SoftwareBACnetID, 1, 3);
            this.TLPUpRight.Location = new System.Drawing.Point(3, 5);
            this.TLPUpRight.Name = "TLPUpRight";
            this.TLPUpRight.RowCount = 4;
            this.TLPUpRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.TLPUpRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.TLPUpRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.TLPUpRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.TLPUpRight.Size = new System.Drawing.Size(475, 112);
            this.TLPUpRight.TabIndex = 3;
            // 
            // lbl_ComPort
            // 
            this.lbl_ComPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_ComPort.AutoSize = true;
            this.lbl_ComPort.Location = new System.Drawing.Point(3, 7);
            this.lbl_ComPort.Name = "lbl_ComPort";
            this.lbl_ComPort.Size = new System.Drawing.Size(53, 13);
            this.lbl_ComPort.TabIndex = 0;
            this.lbl_ComPort.Text = "COM Port";
            // 
            // lbl_Baudrate
            // 
            this.lbl_Baudrate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_Baudrate.AutoSize = true;
            this.lbl_Baudrate.Location = new System.Drawing.Point(3, 35);
            this.lbl_Baudrate.Name = "lbl_Baudrate";
            this.lbl_Baudrate.Size = new System.Drawing.Size(50, 13);
            this.lbl_Baudrate.TabIndex = 1;
            this.lbl_Baudrate.Text = "Baudrate";
            // 
            // lbl_ParityBits
            // 
            this.lbl_ParityBits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_ParityBits.AutoSize = true;
            this.lbl_ParityBits.Location = new System.Drawing.Point(3, 63);
            this.lbl_ParityBits.Name = "lbl_ParityBits";
            this.lbl_ParityBits.Size = new System.Drawing.Size(53, 13);
            this.lbl_ParityBits.TabIndex = 2;
            this.lbl_ParityBits.Text = "Parity Bits";
            // 
            // lbl_SoftwareBACnetID
            // 
            this.lbl_SoftwareBACnetID.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_SoftwareBACnetID.AutoSize = true;
            this.lbl_SoftwareBACnetID.Enabled = false;
            this.lbl_SoftwareBACnetID.Location = new System.Drawing.Point(3, 91);
            this.lbl_SoftwareBACnetID.Name = "lbl_SoftwareBACnetID";
            this.lbl_SoftwareBACnetID.Size = new System.Drawing.Size(102, 13);
            this.lbl_SoftwareBACnetID.TabIndex = 3;
            this.lbl_SoftwareBACnetID.Text = "Software BACnet ID";
            // 
            // cb_ComPort
            // 
            this.cb_ComPort.FormattingEnabled = true;
            this.cb_ComPort.Items.AddRange(new object[] {
            "COM1"});
            this.cb_ComPort.Location = new System.Drawing.Point(169, 3);
            this.cb_ComPort.Name = "cb_ComPort";
            this.cb_ComPort.Size = new System.Drawing.Size(121, 21);
            this.cb_ComPort.TabIndex = 4;
            this.cb_ComPort.DropDown += new System.EventHandler(this.cb_ComPort_DropDown);
            // 
            // cb_Baudrate
            // 
            this.cb_Baudrate.FormattingEnabled = true;
            this.cb_Baudrate.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "76800",
            "115200"});
            this.cb_Baudrate.Location = new System.Drawing.Point(169, 31);
            this.cb_Baudrate.Name = "cb_Baudrate";
            this.cb_Baudrate.Size = new System.Drawing.Size(121, 21);
            this.cb_Baudrate.TabIndex = 5;
            this.cb_Baudrate.Text = "115200";
            // 
            // cb_ParityBits
            // 
            this.cb_ParityBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ParityBits.FormattingEnabled = true;
            this.cb_ParityBits.Items.AddRange(new object[] {
            "None",
            "Even",
            "Odd"});
            this.cb_ParityBits.Location = new System.Drawing.Point(169, 59);
            this.cb_ParityBits.Name = "cb_ParityBits";
            this.cb_ParityBits.Size = new System.Drawing.Size(121, 21);
            this.cb_ParityBits.TabIndex = 6;
            // 
            // tb_SoftwareBACnetID
            // 
            this.tb_SoftwareBACnetID.Enabled = false;
            this.tb_SoftwareBACnetID.Location = new System.Drawing.Point(169, 87);
            this.tb_SoftwareBACnetID.Name = "tb_SoftwareBACnetID";
            this.tb_SoftwareBACnetID.Size = new System.Drawing.Size(121, 20);
            this.tb_SoftwareBACnetID.TabIndex = 7;
            this.tb_SoftwareBACnetID.Text = "0";
            // 
            // NewProject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(655, 326);
            this.Controls.Add(this.TLPMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "NewProject";
            this.Text = "New Project";
            this.TLPMain.ResumeLayout(false);
            this.TLPOKCancelButtons.ResumeLayout(false);
            this.TLPBottom.ResumeLayout(false);
            this.TLPBottom.PerformLayout();
            this.TLPUp.ResumeLayout(false);
            this.TLPUpLeft.ResumeLayout(false);
            this.TLPUpLeft.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.TLPUpRight.ResumeLayout(false);
            this.TLPUpRight.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel TLPMain;
        private System.Windows.Forms.TableLayoutPanel TLPOKCancelButtons;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.TableLayoutPanel TLPBottom;
        private System.Windows.Forms.Label lbl_Name;
        private System.Windows.Forms.Label lbl_Location;
        private System.Windows.Forms.TextBox tb_Name;
        private System.Windows.Forms.TextBox tb_Location;
        private System.Windows.Forms.Button btn_Browse;
        private System.Windows.Forms.TableLayoutPanel TLPUp;
        private System.Windows.Forms.TableLayoutPanel TLPUpLeft;
        private System.Windows.Forms.RadioButton rb_ModbusRTU;
        private System.Windows.Forms.RadioButton rb_BacnetMSTP;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tb_SoftwareBACnetID;
        private System.Windows.Forms.ComboBox cb_ParityBits;
        private System.Windows.Forms.ComboBox cb_Baudrate;
        private System.Windows.Forms.ComboBox cb_ComPort;
        private System.Windows.Forms.Label lbl_SoftwareBACnetID;
        private System.Windows.Forms.Label lbl_ParityBits;
        private System.Windows.Forms.Label lbl_Baudrate;
        private System.Windows.Forms.Label lbl_ComPort;
        private System.Windows.Forms.TableLayoutPanel TLPUpRight;
    }
}

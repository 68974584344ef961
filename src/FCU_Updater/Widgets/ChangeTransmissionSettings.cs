/*
 * Shows a dialog that edits the serial transmission settings kept in an XML configuration file
 * whose root element is "project". The constructor builds the controls, then copies the comPort,
 * baudrate, parityBits, softwareBacnetId and protocol elements into them. The protocol radio
 * buttons switch whether the parity or the BACnet ID field is enabled. OK checks the required
 * fields, parses the numbers with fallbacks, writes the five values back into the file and sets
 * DialogResult, while Cancel only sets DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Xml.Linq;
using System.IO;

namespace FCU_Updater.Widgets
{
    public class ChangeTransmissionSettings : Form
    {
        /// <summary>
        /// Read once when the form opens and again on OK, which reloads the whole file before
        /// overwriting values.
        /// </summary>
        private string configurationFilePath;

        private TableLayoutPanel TLPMain;
        private TableLayoutPanel TLPUp;
        private TableLayoutPanel TLPUpLeft;
        private RadioButton rb_ModbusRTU;
        private RadioButton rb_BacnetMSTP;
        private Panel panel1;
        private TableLayoutPanel TLPUpRight;
        private Label lbl_ComPort;
        private Label lbl_Baudrate;
        private Label lbl_ParityBits;
        private Label lbl_SoftwareBACnetID;
        private ComboBox cb_ComPort;
        private ComboBox cb_Baudrate;
        private ComboBox cb_ParityBits;
        private TextBox tb_SoftwareBACnetID;
        private Button Cancel;
        private Button OK;
        private TableLayoutPanel TLPOKCancelButtons;
        private System.ComponentModel.IContainer components = null;

        public ChangeTransmissionSettings(string configurationFilePath)
        {
            // Must run before loading, because loading writes straight into the controls it
            // creates.
            InitializeComponent();

            this.StartPosition = FormStartPosition.CenterScreen;
            this.configurationFilePath = configurationFilePath;
            this.LoadValuesFromConfigurationFilesIntoControls();
        }

        /// <summary>
        /// Returns the display names of empty required fields. COM port and baudrate are always
        /// checked, the BACnet ID only while BACnet is selected, and parity never.
        /// </summary>
        private List<string> BuildListOfErrors()
        {
            List<string> errors = new List<string>();
            
            if (String.IsNullOrEmpty(cb_ComPort.Text))
                errors.Add("COM Port");

            if (String.IsNullOrEmpty(cb_Baudrate.Text))
                errors.Add("Baudrate");

            if (rb_BacnetMSTP.Checked)
            { //Now check only Bacnet settings

                if (String.IsNullOrEmpty(tb_SoftwareBACnetID.Text))
                    errors.Add("Software BACnet ID");
            }

            return errors;
        }

        /// <summary>
        /// When the file does not exist, nothing runs and the designer defaults stay: baudrate
        /// 115200, ID "0", Modbus selected, and an empty COM port list. A missing element makes
        /// Element return null, so .Value throws and ends up in the catch below.
        /// </summary>
        private void LoadValuesFromConfigurationFilesIntoControls()
        {
            if (File.Exists(this.configurationFilePath))
            {
                try
                {
                    XDocument xDoc = XDocument.Load(this.configurationFilePath);

                    string baudrate = xDoc.Element("project").Element("baudrate").Value;
                    // A value not in the preset list, such as "250000", is appended so the combo
                    // box can still show it as an item.
                    if (!cb_Baudrate.Items.Contains(baudrate))
                    { //If baudrate from the file is not among the items that user can select - add it
                        cb_Baudrate.Items.Add(baudrate);
                    }
                    this.cb_Baudrate.Text = baudrate;

                    this.tb_SoftwareBACnetID.Text = xDoc.Element("project").Element("softwareBacnetId").Value;

                    //Add COM Ports
                    string[] portNames = SerialPort.GetPortNames();
                    // Ports are listed before the saved port is checked, so a saved "COM3" that is
                    // present is not added twice, and one that is absent is appended.
                    this.cb_ComPort.Items.AddRange(portNames);

                    string comPort = xDoc.Element("project").Element("comPort").Value;
                    if (!cb_ComPort.Items.Contains(comPort))
                    { //If COM Port name from the file is not among the items that user can select - add it
                        cb_ComPort.Items.Add(comPort);
                    }
                    this.cb_ComPort.Text = comPort;

                    string parityBits = xDoc.Element("project").Element("parityBits").Value;
                    // The indexes follow the designer item order None, Even, Odd. Any other text
                    // falls back to None.
                    switch (parityBits)
                    {
                        case "None": this.cb_ParityBits.SelectedIndex = 0;
                            break;
                        case "Even": this.cb_ParityBits.SelectedIndex = 1;
                            break;
                        case "Odd": this.cb_ParityBits.SelectedIndex = 2;
                            break;
                        default: this.cb_ParityBits.SelectedIndex = 0;
                            break;
                    }

                    string protocol = xDoc.Element("project").Element("protocol").Value;
                    // A substring test, so the "BACnet MSTP" written by OK reads back as BACnet.
                    // Any other value, including "Modbus RTU", selects Modbus.
                    if (protocol.Contains("BACnet"))
                    {
                        // Changing Checked here fires rb_ModbusRTU_CheckedChanged, which updates
                        // the colours and the enabled fields.
                        this.rb_BacnetMSTP.Checked = true;
                        this.rb_ModbusRTU.Checked = false;
                    }
                    else
                    {
                        this.rb_BacnetMSTP.Checked = false;
                        this.rb_ModbusRTU.Checked = true;
                    }
                }
                catch (Exception)
                { //When you can not read data from file
                    MessageBox.Show("Failed to read data from the configuration file. The file might be corrupted.",
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    this.Dispose(); //closing the form
                }
            }
        }

        /// <summary>
        /// Wired only to the Modbus button. Both buttons share one container, so checking either
        /// one unchecks the other, and this handler sees both directions.
        /// </summary>
        private void rb_ModbusRTU_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
            { //We switched to Modbus RTU
                this.rb_ModbusRTU.BackColor = System.Drawing.SystemColors.ButtonHighlight; //Notify user that this radio button
                //is selected
                this.rb_BacnetMSTP.BackColor = System.Drawing.SystemColors.Control;

                this.lbl_ParityBits.Enabled = true;
                this.lbl_SoftwareBACnetID.Enabled = false;
                this.cb_ParityBits.Enabled = true;
                this.tb_SoftwareBACnetID.Enabled = false;
            }
            else
            { //We switched to BACnet MSTP
                this.rb_ModbusRTU.BackColor = System.Drawing.SystemColors.Control;
                this.rb_BacnetMSTP.BackColor = System.Drawing.SystemColors.ButtonHighlight;

                this.lbl_ParityBits.Enabled = false;
                this.lbl_SoftwareBACnetID.Enabled = true;
                this.cb_ParityBits.Enabled = false;
                this.tb_SoftwareBACnetID.Enabled = true;
            }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            List<string> errors = BuildListOfErrors();
            if (errors.Count > 0)
            { //Some of required controls are empty, show error message
                MessageBox.Show("Error. Following controls must not be empty:" + Environment.NewLine +
                string.Join(", ", errors.ToArray()), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return; //User will need to go back to dialog box  and fill all required fields
            }

            //Values that can not be parsed fall back to defaults
            string comPort = this.cb_ComPort.Text;
            string parityBits = this.cb_ParityBits.Text;
            uint baudrate = 0;
            Int16 softwareBacnetId = 0;
            
            // Text that is not a non-negative 32-bit number, such as "fast" or "-1", is saved as
            // 115200.
            if (!UInt32.TryParse(this.cb_Baudrate.Text, out baudrate))
            {
                baudrate = 115200;
            }

            // Int16 holds -32768 to 32767, so "40000" is saved as 0. The field is saved even when
            // it is disabled in Modbus mode.
            if (!Int16.TryParse(this.tb_SoftwareBACnetID.Text, out softwareBacnetId))
            {
                softwareBacnetId = 0;
            }

            // These strings are what the Contains("BACnet") test reads back on the next load.
            string protocol = (rb_ModbusRTU.Checked) ? "Modbus RTU" : "BACnet MSTP";

            //Saving the content
            try
            {
                // Reloading the file keeps any other elements in it. Only these five element
                // values are replaced.
                XDocument xDoc = XDocument.Load(this.configurationFilePath);
                xDoc.Element("project").Element("comPort").Value = comPort;
                xDoc.Element("project").Element("parityBits").Value = parityBits;
                xDoc.Element("project").Element("baudrate").Value = baudrate.ToString();
                xDoc.Element("project").Element("softwareBacnetId").Value = softwareBacnetId.ToString();
                xDoc.Element("project").Element("protocol").Value = protocol;

                xDoc.Save(this.configurationFilePath);
            }
            catch (Exception)
            { //When you can not write data to file
                MessageBox.Show("Failed to write data to the configuration file. Please ensure that file was not deleted nor changed.",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // Returning without setting DialogResult leaves the dialog open so the user can
                // retry or cancel.
                return;
            }            

            // Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
            // caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Disposes the designer component container, if there is one, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nested layout: the radio buttons on the left and the four label and field
        /// rows on the right. rb_ModbusRTU is made Checked and highlighted before its
        /// CheckedChanged handler is attached, so the handler does not run here. The BACnet label
        /// and text box are therefore disabled by hand to match the Modbus state.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeTransmissionSettings));
            this.TLPMain = new TableLayoutPanel();
            this.TLPOKCancelButtons = new TableLayoutPanel();
            this.OK = new Button();
            this.Cancel = new Button();
            this.TLPUp = new TableLayoutPanel();
            this.TLPUpLeft = new TableLayoutPanel();
            this.rb_ModbusRTU = new RadioButton();
            this.rb_BacnetMSTP = new RadioButton();
            this.panel1 = new Panel();
            this.TLPUpRight = new TableLayoutPanel();
            this.lbl_ComPort = new Label();
            this.lbl_Baudrate = new Label();
            this.lbl_ParityBits = new Label();
            this.lbl_SoftwareBACnetID = new Label();
            this.cb_ComPort = new ComboBox();
            this.cb_Baudrate = new ComboBox();
            this.cb_ParityBits = new ComboBox();
            this.tb_SoftwareBACnetID = new TextBox();
            this.TLPMain.SuspendLayout();
            this.TLPOKCancelButtons.SuspendLayout();
            this.TLPUp.SuspendLayout();
            this.TLPUpLeft.SuspendLayout();
            this.panel1.SuspendLayout();
            this.TLPUpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // TLPMain
            // 
            this.TLPMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TLPMain.ColumnCount = 1;
            this.TLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.TLPMain.Controls.Add(this.TLPOKCancelButtons, 0, 1);
            this.TLPMain.Controls.Add(this.TLPUp, 0, 0);
            this.TLPMain.Location = new System.Drawing.Point(12, 12);
            this.TLPMain.Name = "TLPMain";
            this.TLPMain.RowCount = 2;
            this.TLPMain.RowStyles.Add(new RowStyle(SizeType.Percent, 80F));
            this.TLPMain.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.TLPMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.TLPMain.Size = new System.Drawing.Size(621, 203);
            this.TLPMain.TabIndex = 1;
            // 
            // TLPOKCancelButtons
            // 
            this.TLPOKCancelButtons.Anchor = AnchorStyles.None;
            this.TLPOKCancelButtons.ColumnCount = 2;
            this.TLPOKCancelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.TLPOKCancelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.TLPOKCancelButtons.Controls.Add(this.OK, 0, 0);
            this.TLPOKCancelButtons.Controls.Add(this.Cancel, 1, 0);
            this.TLPOKCancelButtons.Location = new System.Drawing.Point(178, 165);
            this.TLPOKCancelButtons.Name = "TLPOKCancelButtons";
            this.TLPOKCancelButtons.RowCount = 1;
            this.TLPOKCancelButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.TLPOKCancelButtons.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.TLPOKCancelButtons.Size = new System.Drawing.Size(264, 35);
            this.TLPOKCancelButtons.TabIndex = 3;
            // 
            // OK
            // 
            this.OK.Anchor = AnchorStyles.None;
            this.OK.Location = new System.Drawing.Point(8, 6);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(115, 23);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = AnchorStyles.None;
            this.Cancel.Location = new System.Drawing.Point(140, 6);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(115, 23);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new EventHandler(this.Cancel_Click);
            // 
            // TLPUp
            // 
            this.TLPUp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TLPUp.ColumnCount = 2;
            this.TLPUp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 22F));
            this.TLPUp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 78F));
            this.TLPUp.Controls.Add(this.TLPUpLeft, 0, 0);
            this.TLPUp.Controls.Add(this.panel1, 1, 0);
            this.TLPUp.Location = new System.Drawing.Point(3, 3);
            this.TLPUp.Name = "TLPUp";
            this.TLPUp.RowCount = 1;
            this.TLPUp.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.TLPUp.Size = new System.Drawing.Size(615, 156);
            this.TLPUp.TabIndex = 2;
            // 
            // TLPUpLeft
            // 
            this.TLPUpLeft.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TLPUpLeft.ColumnCount = 1;
            this.TLPUpLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.TLPUpLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.TLPUpLeft.Controls.Add(this.rb_ModbusRTU, 0, 0);
            this.TLPUpLeft.Controls.Add(this.rb_BacnetMSTP, 0, 1);
            this.TLPUpLeft.Location = new System.Drawing.Point(3, 3);
            this.TLPUpLeft.Name = "TLPUpLeft";
            this.TLPUpLeft.RowCount = 2;
            this.TLPUpLeft.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.TLPUpLeft.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.TLPUpLeft.Size = new System.Drawing.Size(129, 150);
            this.TLPUpLeft.TabIndex = 0;
            // 
            // rb_ModbusRTU
            // 
            this.rb_ModbusRTU.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.rb_ModbusRTU.AutoSize = true;
            this.rb_ModbusRTU.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.rb_ModbusRTU.Checked = true;
            this.rb_ModbusRTU.Location = new System.Drawing.Point(3, 29);
            this.rb_ModbusRTU.Name = "rb_ModbusRTU";
            this.rb_ModbusRTU.Size = new System.Drawing.Size(123, 17);
            this.rb_ModbusRTU.TabIndex = 0;
            this.rb_ModbusRTU.TabStop = true;
            this.rb_ModbusRTU.Text = "Modbus RTU";
            this.rb_ModbusRTU.UseVisualStyleBackColor = false;
            this.rb_ModbusRTU.CheckedChanged += new EventHandler(this.rb_ModbusRTU_CheckedChanged);
            // 
            // rb_BacnetMSTP
            // 
            this.rb_BacnetMSTP.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.rb_BacnetMSTP.AutoSize = true;
            this.rb_BacnetMSTP.Location = new System.Drawing.Point(3, 104);
            this.rb_BacnetMSTP.Name = "rb_BacnetMSTP";
            this.rb_BacnetMSTP.Size = new System.Drawing.Size(123, 17);
            this.rb_BacnetMSTP.TabIndex = 1;
            this.rb_BacnetMSTP.Text = "BACnet MSTP";
            this.rb_BacnetMSTP.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel1.Controls.Add(this.TLPUpRight);
            this.panel1.Location = new System.Drawing.Point(138, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(474, 150);
            this.panel1.TabIndex = 1;
            // 
            // TLPUpRight
            // 
            this.TLPUpRight.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TLPUpRight.BackColor = System.Drawing.Color.White;
            this.TLPUpRight.ColumnCount = 2;
            this.TLPUpRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            this.TLPUpRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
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
            this.TLPUpRight.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.TLPUpRight.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.TLPUpRight.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.TLPUpRight.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.TLPUpRight.Size = new System.Drawing.Size(468, 139);
            this.TLPUpRight.TabIndex = 3;
            // 
            // lbl_ComPort
            // 
            this.lbl_ComPort.Anchor = AnchorStyles.Left;
            this.lbl_ComPort.AutoSize = true;
            this.lbl_ComPort.Location = new System.Drawing.Point(3, 10);
            this.lbl_ComPort.Name = "lbl_ComPort";
            this.lbl_ComPort.Size = new System.Drawing.Size(53, 13);
            this.lbl_ComPort.TabIndex = 0;
            this.lbl_ComPort.Text = "COM Port";
            // 
            // lbl_Baudrate
            // 
            this.lbl_Baudrate.Anchor = AnchorStyles.Left;
            this.lbl_Baudrate.AutoSize = true;
            this.lbl_Baudrate.Location = new System.Drawing.Point(3, 44);
            this.lbl_Baudrate.Name = "lbl_Baudrate";
            this.lbl_Baudrate.Size = new System.Drawing.Size(50, 13);
            this.lbl_Baudrate.TabIndex = 1;
            this.lbl_Baudrate.Text = "Baudrate";
            // 
            // lbl_ParityBits
            // 
            this.lbl_ParityBits.Anchor = AnchorStyles.Left;
            this.lbl_ParityBits.AutoSize = true;
            this.lbl_ParityBits.Location = new System.Drawing.Point(3, 78);
            this.lbl_ParityBits.Name = "lbl_ParityBits";
            this.lbl_ParityBits.Size = new System.Drawing.Size(53, 13);
            this.lbl_ParityBits.TabIndex = 2;
            this.lbl_ParityBits.Text = "Parity Bits";
            // 
            // lbl_SoftwareBACnetID
            // 
            this.lbl_SoftwareBACnetID.Anchor = AnchorStyles.Left;
            this.lbl_SoftwareBACnetID.AutoSize = true;
            this.lbl_SoftwareBACnetID.Enabled = false;
            this.lbl_SoftwareBACnetID.Location = new System.Drawing.Point(3, 114);
            this.lbl_SoftwareBACnetID.Name = "lbl_SoftwareBACnetID";
            this.lbl_SoftwareBACnetID.Size = new System.Drawing.Size(102, 13);
            this.lbl_SoftwareBACnetID.TabIndex = 3;
            this.lbl_SoftwareBACnetID.Text = "Software BACnet ID";
            // 
            // cb_ComPort
            // 
            this.cb_ComPort.Anchor = AnchorStyles.Left;
            this.cb_ComPort.FormattingEnabled = true;
            this.cb_ComPort.Location = new System.Drawing.Point(166, 6);
            this.cb_ComPort.Name = "cb_ComPort";
            this.cb_ComPort.Size = new System.Drawing.Size(121, 21);
            this.cb_ComPort.TabIndex = 4;
            // 
            // cb_Baudrate
            // 
            this.cb_Baudrate.Anchor = AnchorStyles.Left;
            this.cb_Baudrate.FormattingEnabled = true;
            this.cb_Baudrate.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "76800",
            "115200"});
            this.cb_Baudrate.Location = new System.Drawing.Point(166, 40);
            this.cb_Baudrate.Name = "cb_Baudrate";
            this.cb_Baudrate.Size = new System.Drawing.Size(121, 21);
            this.cb_Baudrate.TabIndex = 5;
            this.cb_Baudrate.Text = "115200";
            // 
            // cb_ParityBits
            // 
            this.cb_ParityBits.Anchor = AnchorStyles.Left;
            this.cb_ParityBits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_ParityBits.FormattingEnabled = true;
            this.cb_ParityBits.Items.AddRange(new object[] {
            "None",
            "Even",
            "Odd"});
            this.cb_ParityBits.Location = new System.Drawing.Point(166, 74);
            this.cb_ParityBits.Name = "cb_ParityBits";
            this.cb_ParityBits.Size = new System.Drawing.Size(121, 21);
            this.cb_ParityBits.TabIndex = 6;
            // 
            // tb_SoftwareBACnetID
            // 
            this.tb_SoftwareBACnetID.Anchor = AnchorStyles.Left;
            this.tb_SoftwareBACnetID.Enabled = false;
            this.tb_SoftwareBACnetID.Location = new System.Drawing.Point(166, 110);
            this.tb_SoftwareBACnetID.Name = "tb_SoftwareBACnetID";
            this.tb_SoftwareBACnetID.Size = new System.Drawing.Size(121, 20);
            this.tb_SoftwareBACnetID.TabIndex = 7;
            this.tb_SoftwareBACnetID.Text = "0";
            // 
            // ChangeTransmissionSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 227);
            this.Controls.Add(this.TLPMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ChangeTransmissionSettings";
            this.Text = "Change Transmission Settings";
            this.TLPMain.ResumeLayout(false);
            this.TLPOKCancelButtons.ResumeLayout(false);
            this.TLPUp.ResumeLayout(false);
            this.TLPUpLeft.ResumeLayout(false);
            this.TLPUpLeft.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.TLPUpRight.ResumeLayout(false);
            this.TLPUpRight.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

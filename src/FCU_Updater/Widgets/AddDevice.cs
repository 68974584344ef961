/*
 * Dialog that collects a MAC (Modbus) address and, under BACnet MS/TP, a BACnet ID for a new
 * device. Typing in the MAC box recomputes the BACnet ID box. OK validates the text against the
 * current protocol, rejects entries that match a device in the supplied list, and only then copies
 * the values into BacnetId and MacAddress before closing with DialogResult.OK. Callers should read
 * those properties only after an OK result.
 */
using System;
using System.Windows.Forms;

using FCU_Updater.Classes;
using System.Collections.Generic;

namespace FCU_Updater.Widgets
{
    public partial class AddDevice : Form
    {
        /// <summary>
        /// Devices checked for duplicates in OK_Click; never null after construction.
        /// </summary>
        private List<FcuDevice> listOfDevices = null;

        /// <summary>
        /// Set only by a successful OK under BACnet MS/TP; under Modbus RTU it keeps its earlier
        /// value, 0 by default.
        /// </summary>
        public uint BacnetId { get; set; }
        public byte MacAddress { get; set; }

        public AddDevice(List<FcuDevice> listOfDevices = null)
        {
            InitializeComponent();

            // Modbus RTU has no BACnet ID, so that row is greyed out; every other protocol enables
            // it.
            if (CurrentProject.Instance.Protocol == MainForm.SelectedProtocol.ModbusRTU)
            {
                bacnetIdLabel.Enabled = false;
                bacnetIdTextBox.Enabled = false;
            }
            else
            {
                bacnetIdLabel.Enabled = true;
                bacnetIdTextBox.Enabled = true;
            }

            // An empty list keeps the duplicate loops in OK_Click from failing on null.
            this.listOfDevices = listOfDevices ?? new List<FcuDevice>();

            StartPosition = FormStartPosition.CenterParent;
            ActiveControl = macAddressTextBox;
        }

        /// <summary>
        /// Valid only for the two handled protocols; any other protocol returns false. The MAC must
        /// fit a byte (0–255), e.g. "300" fails.
        /// </summary>
        private bool CheckValuesInTextBoxes()
        {
            if (CurrentProject.Instance.Protocol == MainForm.SelectedProtocol.BACnetMSTP)
            {
                uint _bacnetId = 0; byte _macAddress = 0;
                if (uint.TryParse(bacnetIdTextBox.Text, out _bacnetId) &&
                   byte.TryParse(macAddressTextBox.Text, out _macAddress))
                    return true;
            }
            else if (CurrentProject.Instance.Protocol == MainForm.SelectedProtocol.ModbusRTU)
            {
                byte _macAddress = 0;
                if (byte.TryParse(macAddressTextBox.Text, out _macAddress))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Derives the BACnet ID from the MAC, e.g. MAC "5" gives "826005", overwriting any
        /// hand-typed ID. Under Modbus RTU a valid MAC leaves the ID box alone.
        /// </summary>
        private void UpdateValuesInBacnetTextBox()
        {
            byte macAddress;
            if (byte.TryParse(macAddressTextBox.Text, out macAddress))
            {
                if (CurrentProject.Instance.Protocol == MainForm.SelectedProtocol.BACnetMSTP)
                {
                    bacnetIdTextBox.Text = (826000 + macAddress).ToString();
                }
            }
            else
            {
                // Any unparseable MAC, such as a typed letter, wipes both boxes, so the user
                // restarts the entry.
                bacnetIdTextBox.Text = string.Empty;
                macAddressTextBox.Text = string.Empty;
            }
        }

        private void macAddressTextBox_Leave(object sender, EventArgs e)
        {
            UpdateValuesInBacnetTextBox();
        }

        private void macAddressTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateValuesInBacnetTextBox();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // Validating first lets the Convert calls below run without format or overflow errors.
            if (!CheckValuesInTextBoxes())
            {
                MessageBox.Show("Ensure that proper numeric values are entered into text boxes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            // Checks if Mac Address and BACnet ID are used by other devices.
            if (CurrentProject.Instance.Protocol == MainForm.SelectedProtocol.BACnetMSTP)
            {
                foreach (FcuDevice fcuDevice in listOfDevices)
                {
                    // Under BACnet a device counts as a duplicate only when both its MAC text and
                    // BACnet ID match.
                    if (fcuDevice.MacAddress.Equals(macAddressTextBox.Text) && fcuDevice.DeviceBacnetId == Convert.ToUInt32(bacnetIdTextBox.Text))
                    {
                        MessageBox.Show(string.Format("There is already added device with Mac Address {0} and BACnet ID {1}.", macAddressTextBox.Text, bacnetIdTextBox.Text),
                            "Failed to add the device.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // The properties are assigned only after every check passes.
                BacnetId = Convert.ToUInt32(bacnetIdTextBox.Text);
                MacAddress = Convert.ToByte(macAddressTextBox.Text);
            }
            else
            {
                foreach (FcuDevice fcuDevice in listOfDevices)
                {
                    if (fcuDevice.MacAddress.Equals(macAddressTextBox.Text))
                    {
                        MessageBox.Show(string.Format("There is already added device with Modbus Address {0}.", macAddressTextBox.Text),
                            "Failed to add the device.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;   
                    }
                }

                MacAddress = Convert.ToByte(macAddressTextBox.Text);
            }

            // Setting DialogResult closes the modal dialog and reports the result to the caller.
            DialogResult = DialogResult.OK;
        }
        
        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}

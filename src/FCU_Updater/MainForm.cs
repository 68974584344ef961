#define DEBUG
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using FCU_Updater.Properties;
using System.Drawing;
using FCU_Updater.Classes;
using System.Reflection;
using System.Security.Cryptography;
using FCU_Updater.Widgets;
using System.IO.BACnet;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;
using FCU_Updater.Helpers;
using System.Collections;

namespace FCU_Updater
{
    public partial class MainForm : Form
    {
        #region Constants
        public static class SelectedProtocol
        {
            public const int ModbusRTU = 0;
            public const int BACnetMSTP = 1;
            public const int USB = 2;
        }

        static List<BacNode> devicesListMSTP = new List<BacNode>();
        private string appSabPath = Application.UserAppDataPath + "\\sedona\\apps\\app.sab";
        private string appSaxPath = Application.UserAppDataPath + "\\sedona\\apps\\app.sax";
        #endregion
        #region Objects and variables used in the class
        EVMEMEX.Modbus.Modbus mb = new EVMEMEX.Modbus.Modbus();
        private EVMEMEX.USBHid.USBHid usbHidPort;
        private AutoResetEvent receiveDataWait = new AutoResetEvent(false);
        private AutoResetEvent deviceArrived = new AutoResetEvent(false);
        UsbData recData = new UsbData();
        byte[] receivedData = new byte[65];
        public Queue dataQueue = new Queue();
        public bool soxEnabled = false;
        private Console console;
        private Widgets.SOX sox;
        Stopwatch sw = new Stopwatch();
        private FirmwareChecker firmwareChecker = new FirmwareChecker();
        private const int maximumNumberOfNullsFromUsbCommunication = 10;
        private List<Widgets.OpenProject.Backup> listOfBackups = new List<Widgets.OpenProject.Backup>();
        private List<FcuDevice> ListOfDevices = new List<FcuDevice>();
        private List<FcuDevice> SortedListOfDevices = new List<FcuDevice>();
        private Dictionary<BacnetClient, BacnetDeviceLine> bacnetClientLine = new Dictionary<BacnetClient, BacnetDeviceLine>();
        private DiscoverForm discoverForm;
        private BacnetClient MSTPBacnetClient;
        private bool necessaryFilesAvailable = false;
        private bool blockTableUpdate = false;
        private bool transmissionStarted = false;
        private bool usbConnected = false;
        private bool blockedUsbRefreshing = false;
        private bool uploadProcessInProgress = false;
        FcuDevice deviceBeforeConnectingLP;
        private int countNullsFromUsbCommunication = 0;
        #endregion
        public class BacNode
        {
            public uint device_id = new uint();
            private BacnetAddress adr;

            public BacNode(BacnetAddress adr, uint device_id)
            {
                this.adr = adr;
                this.device_id = device_id;
            }
            public BacnetAddress getAdd(uint device_id)
            {
                if (this.device_id == device_id) return this.adr;
                else return null;
            }
        }

        private class BacnetDeviceLine
        {
            public BacnetClient Line;
            public List<KeyValuePair<BacnetAddress, uint>> Devices = new List<KeyValuePair<BacnetAddress, uint>>();
            public HashSet<byte> mstp_sources_seen = new HashSet<byte>();
            public HashSet<byte> mstp_pfm_destinations_seen = new HashSet<byte>();

            public BacnetDeviceLine(BacnetClient comm) { Line = comm; }
        };

        private BackgroundWorker bw_ReadUSB;
        private System.Windows.Forms.TableLayoutPanel TLPmain;
        private System.Windows.Forms.TableLayoutPanel TLPDown;
        private System.Windows.Forms.TableLayoutPanel TLPDownRight;
        private System.Windows.Forms.TableLayoutPanel TLPDownLeft;
        private System.Windows.Forms.DataGridView devicesDataGridView;
        private System.Windows.Forms.Button btn_StopTransmission;
        private System.Windows.Forms.Button btn_TransmissionSettings;
        private System.Windows.Forms.Button btn_DiscoverDevices;
        private System.Windows.Forms.Button btn_AddDevice;
        private System.Windows.Forms.Button btn_RemoveDevice;
        private System.Windows.Forms.Button btn_ResetDevices;
        private System.Windows.Forms.Button btn_DefaultSettings;
        private System.Windows.Forms.Button btn_StartTransmission;
        private System.Windows.Forms.FlowLayoutPanel FLPTransmissionButtons;
        private System.Windows.Forms.FlowLayoutPanel FLPDeviceManagement;
        private System.Windows.Forms.FlowLayoutPanel FLPDevicesActions;
        private System.Windows.Forms.TableLayoutPanel TLPUpperMenu;
        private System.Windows.Forms.FlowLayoutPanel FLPUpperMenuLeft;
        private System.Windows.Forms.FlowLayoutPanel FLPUpperMenuRight;
        private System.Windows.Forms.Button btn_NewProject;
        private System.Windows.Forms.Button btn_OpenProject;
        private System.Windows.Forms.Button btn_SOX;
        private System.Windows.Forms.Button btn_Console;
        private System.Windows.Forms.Button btn_DownloadLatestFirmwares;
        private BackgroundWorker bw_TransmissionListRefresh;
        private System.Windows.Forms.TableLayoutPanel TLPProjectInformationLabels;
        private System.Windows.Forms.Label lbl_ProjectName;
        private System.Windows.Forms.Label lbl_ProjectProtocol;
        private System.Windows.Forms.Label lbl_ProjectPath;
        private System.Windows.Forms.Button btn_UpdateWizard;
        private System.Windows.Forms.FlowLayoutPanel FLPUpdateWizard;
        private BackgroundWorker bw_SpecialCommands;
        private System.Windows.Forms.Button btn_About;
        private System.Windows.Forms.TableLayoutPanel TLPDownLeftUpperPart;
        private System.Windows.Forms.Label lbl_SelectedDevices;
        private System.Windows.Forms.ComboBox cb_GlobalBackupTimestamp;
        private System.Windows.Forms.Button btn_ClearSelection;
        private System.Windows.Forms.Button btn_SelectAll;
        private System.Windows.Forms.Button btn_SelectOutdated;
        private System.Windows.Forms.TableLayoutPanel TLPDownLeftButtons;
        private System.Windows.Forms.DataGridViewCheckBoxColumn checkedColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn macAddressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bacnetIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sedonaVirtualMachineStatusColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firmwareVersionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn statusColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn availableBackupColumn;

        public MainForm()
        {
            InitializeComponent();

            #region Check if Java is installed
            if (!CheckIfJavaIsInstalled())
            {
                JavaUnavailablePerformActions();
            }
            #endregion

            #region Setting title of form with proper software version
            string softwareVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(0, 3);
            this.Text = string.Format("FCU Updater v{0}", softwareVersion);
            #endregion

            #region Check if latest firmwares are downloaded
            firmwareChecker.PerformFirmwareCheck(FirstFirmwareCheckCompleted, true);
            #endregion

            #region Start cycle timer and initialize USB port
            sw.Start();
            usbHidPort = new EVMEMEX.USBHid.USBHid();
            usbHidPort.VendorId = 0x1FC9;
            usbHidPort.ProductId = 0x47C5;
            usbHidPort.OnDeviceArrived += new EventHandler(usbHidPort_OnDeviceArrived);
            usbHidPort.OnDeviceRemoved += new EventHandler(usbHidPort_OnDeviceRemoved);
            usbHidPort.OnDataRecieved += new EVMEMEX.USBHid.DataRecievedEventHandler(usbHidPort_OnDataRecieved);
            usbHidPort.OnSpecifiedDeviceArrived += usbHidPort_OnSpecifiedDeviceArrived;
            usbHidPort.OnSpecifiedDeviceRemoved += usbHidPort_OnSpecifiedDeviceRemoved;
            usbHidPort.CheckDevicePresent();
            #endregion

            StartPosition = FormStartPosition.CenterScreen;
        }

        #region Buttons related functions
        private void btn_NewProject_Click(object sender, EventArgs e)
        {
            if (bw_ReadUSB.IsBusy)
            {
                bw_ReadUSB.CancelAsync();
            }
            if (transmissionStarted)
            {
                switch (CurrentProject.Instance.Protocol)
                {
                    case SelectedProtocol.ModbusRTU:
                        StopModbusTransmission();
                        break;
                    case SelectedProtocol.BACnetMSTP:
                        StopBacnetTransmission();
                        break;
                }
            }
            NewProject form = new NewProject();
            if (form.ShowDialog() == DialogResult.OK)
            {
                devicesDataGridView.Rows.Clear();
                SortedListOfDevices.Clear();
                ListOfDevices.Clear();
                CurrentProject.Instance.ProjectFolder = form.ProjectLocation;
                CurrentProject.Instance.ProjectName = form.ProjectName;
                CurrentProject.Instance.ComPort = form.ComPort;
                CurrentProject.Instance.Baudrate = form.Baudrate;
                CurrentProject.Instance.ParityBits = form.ParityBits;
                CurrentProject.Instance.SoftwareBacnetId = form.SoftwareBacnetId;
                CurrentProject.Instance.Protocol = form.SelectedProtocol;
                listOfBackups = new List<Widgets.OpenProject.Backup>();
                cb_GlobalBackupTimestamp.Items.Clear();
                SetTextOfProjectInformationLabel();
                EnableButtonsAfterProjectStart();
                if (usbConnected)
                {
                    if (!bw_ReadUSB.IsBusy)
                    {
                        bw_ReadUSB.RunWorkerAsync();
                    }
                }
            }
        }

        private void btn_OpenProject_Click(object sender, EventArgs e)
        {
            if (bw_ReadUSB.IsBusy)
            {
                bw_ReadUSB.CancelAsync();
            }
            if (transmissionStarted)
            {
                switch (CurrentProject.Instance.Protocol)
                {
                    case SelectedProtocol.ModbusRTU:
                        StopModbusTransmission();
                        break;
                    case SelectedProtocol.BACnetMSTP:
                        StopBacnetTransmission();
                        break;
                }
            }
            OpenProject form = new OpenProject();
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (bw_TransmissionListRefresh.IsBusy)
                {
                    bw_TransmissionListRefresh.CancelAsync();
                }
                if (bw_ReadUSB.IsBusy)
                {
                    bw_ReadUSB.CancelAsync();
                    Thread.Sleep(500);
                }
                if (CurrentProject.Instance.Protocol == SelectedProtocol.BACnetMSTP)
                {
                    StopBacnetTransmission();
                }
                CurrentProject.Instance.ProjectFolder = form.ProjectLocation;
                CurrentProject.Instance.ProjectName = form.ProjectName;
                CurrentProject.Instance.ComPort = form.ComPort;
                CurrentProject.Instance.Baudrate = form.Baudrate;
                CurrentProject.Instance.ParityBits = form.ParityBits;
                CurrentProject.Instance.SoftwareBacnetId = form.SoftwareBacnetId;
                CurrentProject.Instance.Protocol = form.SelectedProtocol;
                listOfBackups = form.BackupList;
                SortedListOfDevices = form.ListOfDevices;
                SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                UpdateTableOfDevices();
                UpdateCellValuesInDevicesTable(true);
                UpdateBackupsInTableOfDevices();
                SetTextOfProjectInformationLabel();
                SetTextOfSelectedDevicesLabel("0", devicesDataGridView.Rows.Count.ToString());
                EnableButtonsAfterProjectStart();
                if (usbConnected)
                {
                    if (!bw_ReadUSB.IsBusy)
                    {
                        bw_ReadUSB.RunWorkerAsync();
                    }
                }
            }
        }

        private void SetTextOfProjectInformationLabel()
        {
            lbl_ProjectName.Text = "Project Name: " + CurrentProject.Instance.ProjectName;
            lbl_ProjectProtocol.ForeColor = Color.Black;
            lbl_ProjectProtocol.Text = (CurrentProject.Instance.Protocol == SelectedProtocol.ModbusRTU) ? "Protocol: Modbus RTU" : "Protocol: BACnet MSTP";
            lbl_ProjectPath.Text = "Path: " + Directory.GetParent(CurrentProject.Instance.ProjectFolder);
        }

        private void SetTextOfSelectedDevicesLabel(string selectedDevices, string countDevices)
        {
            lbl_SelectedDevices.Text = string.Format("Selected Devices: {0}\\{1}", selectedDevices, countDevices);
        }

        private void cb_GlobalBackupTimestamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            #region Set values for each row in the table
            foreach (DataGridViewRow row in devicesDataGridView.Rows)
            {
                var backupCell = row.Cells["availableBackupColumn"];
                if (backupCell is DataGridViewComboBoxCell)
                {
                    var indexOfCommonBackupDate = (backupCell as DataGridViewComboBoxCell).Items.IndexOf(cb_GlobalBackupTimestamp.Text);
                    if (indexOfCommonBackupDate >= 0)
                    {
                        (backupCell as DataGridViewComboBoxCell).Value = (backupCell as DataGridViewComboBoxCell).Items[indexOfCommonBackupDate];
                    }
                }
            }
            #endregion
        }

        private void bw_TransmissionListRefresh_DoWork(object sender, DoWorkEventArgs e)
        {
            if (uploadProcessInProgress)
                return;
            switch (CurrentProject.Instance.Protocol)
            {
                case SelectedProtocol.ModbusRTU:
                    PerformContinuousModbusRefresh();
                    break;
                case SelectedProtocol.BACnetMSTP:
                    PerformContinuousBacnetRefresh();
                    break;
            }
        }

        private void bw_SpecialCommands_DoWork(object sender, DoWorkEventArgs e)
        {
            this.Invoke((Action)(() =>
            {
                DisableCommunicationProtocolButtons();
            }));
            #region Try to parse argument
            CommunicationHelper.SpecialCommands command;
            try
            {
                command = (CommunicationHelper.SpecialCommands)e.Argument;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
                MessageLogger.LogMessageFromApplication("Special Command Parse: " + Environment.NewLine + ex.ToString());
                return;
            }
            #endregion

            if (usbConnected)
            {
                bw_ReadUSB.CancelAsync();
                Thread.Sleep(500);
                PrepareUsbSpecialCommand(command);
            }
            else
            {
                switch (CurrentProject.Instance.Protocol)
                {
                    case SelectedProtocol.ModbusRTU:
                        e.Result = PrepareModbusSpecialCommand(command);
                        break;
                    case SelectedProtocol.BACnetMSTP:
                        e.Result = PrepareBacnetSpecialCommand(command);
                        break;
                }
            }
        }

        private void bw_SpecialCommands_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            #region Perform actions for UI
            this.Invoke((Action)(() =>
            {
                // The bus commands' result tells which devices took the command.
                string response = e.Error == null ? e.Result as string : null;
                MessageBox.Show(this, response ?? "Action finished.", "Finished", MessageBoxButtons.OK, MessageBoxIcon.Information);
                EnableCommunicationProtocolButtons();
            }));
            #endregion
        }

        internal void EnableConsoleButton()
        {
            if (usbConnected)
                btn_Console.Enabled = true;
        }

        internal void EnableSoxButtonAndUnblockUsb()
        {
            if (usbConnected)
                btn_SOX.Enabled = true;
            byte[] data = readDevice(0x0000, 1);

            if (data != null)
            {
                blockedUsbRefreshing = false;
            }
            else
            {
                if (bw_ReadUSB.IsBusy)
                {
                    bw_ReadUSB.CancelAsync();
                    blockedUsbRefreshing = false;
                }
            }
        }

        private void EnableButtonsAfterProjectStart()
        {
            btn_StartTransmission.Enabled = true;
            btn_AddDevice.Enabled = true;
            btn_TransmissionSettings.Enabled = true;
        }

        private void EnableCommunicationProtocolButtons()
        {
            btn_TransmissionSettings.Enabled = true;
            btn_DiscoverDevices.Enabled = true;
            btn_AddDevice.Enabled = true;
            int numberOfDevicesChecked = GetCheckedDevicesFromDeviceList().Count;
            if (numberOfDevicesChecked > 0)
            {
                btn_RemoveDevice.Enabled = true;
                btn_UpdateWizard.Enabled = true;
                btn_ResetDevices.Enabled = true;
                btn_DefaultSettings.Enabled = true;
            }
        }

        private void DisableCommunicationProtocolButtons()
        {
            btn_TransmissionSettings.Enabled = false;
            btn_DiscoverDevices.Enabled = false;
            btn_AddDevice.Enabled = false;
            btn_RemoveDevice.Enabled = false;
            btn_UpdateWizard.Enabled = false;
            btn_ResetDevices.Enabled = false;
            btn_DefaultSettings.Enabled = false;
        }

        private void EnableButtonsAfterTransmissionStart()
        {
            btn_StartTransmission.Enabled = false;
            btn_StopTransmission.Enabled = true;
            btn_DiscoverDevices.Enabled = true;
            int numberOfDevicesChecked = GetCheckedDevicesFromDeviceList().Count;
            if (numberOfDevicesChecked > 0)
            {
                btn_UpdateWizard.Enabled = true;
                btn_ResetDevices.Enabled = true;
                btn_DefaultSettings.Enabled = true;
            }
        }

        private void DisableButtonsAfterTransmissionEnd()
        {
            btn_StopTransmission.Enabled = false;
            btn_DiscoverDevices.Enabled = false;
            btn_UpdateWizard.Enabled = false;
            btn_StartTransmission.Enabled = true;
            btn_ResetDevices.Enabled = false;
            btn_DefaultSettings.Enabled = false;
        }

        private void EnableTableActionsButtons(bool enable)
        {
            this.Invoke((Action)(() =>
            {
                btn_SelectAll.Enabled = enable;
                btn_ClearSelection.Enabled = enable;
                btn_SelectOutdated.Enabled = enable;
            }));
        }

        private void EnableButtonsAvailableAfterDeviceCheck(bool transmissionStarted)
        {
            if (!usbConnected)
                btn_RemoveDevice.Enabled = true;
            if (transmissionStarted || usbConnected)
            {
                btn_UpdateWizard.Enabled = true;
                btn_DefaultSettings.Enabled = true;
                btn_ResetDevices.Enabled = true;
            }
        }

        private void DisableButtonsAvailableAfterDeviceCheck()
        {
            btn_UpdateWizard.Enabled = false;
            btn_RemoveDevice.Enabled = false;
            btn_ResetDevices.Enabled = false;
            btn_DefaultSettings.Enabled = false;
        }

        private void USBDeviceConnectedPerformActions()
        {
            if (sox == null || sox.IsDisposed)
                btn_SOX.Enabled = true;
            if (console == null || console.IsDisposed)
                btn_Console.Enabled = true;
            usbConnected = true;
        }

        private void USBDeviceRemovedPerformActions()
        {
            btn_SOX.Enabled = false;
            btn_Console.Enabled = false;
            usbConnected = false;
            if (CurrentProject.Instance.ProjectFolder != null)
            {
                btn_AddDevice.Enabled = true;
                btn_RemoveDevice.Enabled = true;
                btn_TransmissionSettings.Enabled = true;
            }

            if (!transmissionStarted)
            {
                if (CurrentProject.Instance.ProjectFolder != null)
                    btn_StartTransmission.Enabled = true;
                btn_DiscoverDevices.Enabled = false;
            }
            else
            {
                btn_StopTransmission.Enabled = true;
                btn_DiscoverDevices.Enabled = true;
            }

            #region Update grid in the device list
            int indexOfLp = -1;
            int lastIndex = 0;
            foreach (FcuDevice fcuDevice in SortedListOfDevices)
            {
                if (fcuDevice.Name.Contains("LP"))
                {
                    indexOfLp = lastIndex;
                    break;
                }
                if (fcuDevice.Name.Contains(" - USB"))
                {
                    fcuDevice.Name = fcuDevice.Name.Replace(" - USB", string.Empty);
                    fcuDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                    fcuDevice.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                }
                lastIndex++;
            }
            if (indexOfLp >= 0 && indexOfLp < SortedListOfDevices.Count)
            {
                #region LP was connected but more likely FCU was added to the list, removing LP from the list and updating DataGrid
                if (deviceBeforeConnectingLP != null)
                {
                    SortedListOfDevices[indexOfLp] = deviceBeforeConnectingLP;
                    deviceBeforeConnectingLP = null;
                }
                #endregion
                UpdateTableOfDevices();
            }
            UpdateCellValuesInDevicesTable(!transmissionStarted);
            int numberOfDevicesChecked = GetCheckedDevicesFromDeviceList().Count;
            SetTextOfSelectedDevicesLabel(numberOfDevicesChecked.ToString(), devicesDataGridView.Rows.Count.ToString());
            #endregion
        }

        private string GetDeviceNameWithoutUSB(string nameOfDevice)
        {
            string deviceName = nameOfDevice;
            if (deviceName != null)
            {
                if (deviceName.Contains("USB"))
                {
                    deviceName = deviceName.Replace(" - USB", string.Empty);
                }
            }
            return deviceName;
        }

        public bool CheckIfApplicationIsCompatibleWithFirmware(string applicationPath)
        {
            #region Checks if specified file is a Sedona application in a form of .sab or .sax
            if (File.Exists(applicationPath))
            {
                DeleteFile(appSabPath);
                DeleteFile(appSaxPath);
                bool? fileIsSax = null;
                if (applicationPath.EndsWith(".sax"))
                {
                    fileIsSax = true;
                }
                else if (applicationPath.EndsWith(".sab"))
                {
                    fileIsSax = false;
                }
                if (fileIsSax == null)
                    return false;
                File.Copy(applicationPath, fileIsSax == true ? appSaxPath : appSabPath);

                return fileIsSax == true ? CompileToSab() : CompileToSax();
            }
            else
                return false;
            #endregion
        }

        private bool DeleteFile(string filePath)
        {
            #region Tries to delete file
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                    return true;
                }
                catch (Exception e)
                {
                    MessageLogger.LogMessageFromApplication("Delete File: " + Environment.NewLine + e.ToString());
                    Debug.WriteLine(e.ToString());
                    return false;
                }
            }
            return true;
            #endregion
        }

        private bool TryOpenComPort(string portName)
        {
            #region Tries to open specified com port and then closes it.
            SerialPort port;
            try
            {
                port = new SerialPort(portName);
                port.Open();
            }
            catch (Exception e)
            {
                MessageLogger.LogMessageFromApplication("Try Open Port Com: " + Environment.NewLine + e.ToString());
                return false;
            }
            port.Close();
            return true;
            #endregion
        }

        #region Check if Java is installed
        private bool CheckIfJavaIsInstalled()
        {
            #region Check if Java is installed
            RegistryKey localMachineRegistryKey = Registry.LocalMachine;
            string currentJavaVersion = string.Empty;

            #region Try to open Software Java Runtime
            try
            {
                RegistryKey key = localMachineRegistryKey.OpenSubKey("SOFTWARE\\JavaSoft\\Java Runtime Environment");
                currentJavaVersion = key.GetValue("CurrentVersion").ToString();
            }
            catch (Exception e)
            {
                MessageLogger.LogMessageFromApplication(string.Format("Java check:{0}{1}:", Environment.NewLine, e.ToString()));
                return false;
            }
            #endregion
            Version jvmVersion = new Version("0.0");
            if (Version.TryParse(currentJavaVersion, out jvmVersion))
            {
                return true;
            }
            else
                return false;
            #endregion
        }
        #endregion
        #endregion

        #region USB Port events
        void usbHidPort_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            deviceArrived.Set();
            #region Perform actions after FCU USB was connected
            USBDeviceConnectedPerformActions();
            #endregion
            #region Start to refresh values about devices using USB
            if (!bw_ReadUSB.IsBusy && CurrentProject.Instance.ProjectName != null)
            {
                bw_ReadUSB.RunWorkerAsync();
            }
            #endregion
        }

        void usbHidPort_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            #region Stop refresh about devices using USB, because FCU USB was removed
            if (!blockedUsbRefreshing)
                bw_ReadUSB.CancelAsync();
            #endregion
            #region Enable fields after USB was disconnected
            USBDeviceRemovedPerformActions();
            #endregion

            StartContinuousRefreshing();
        }
        #endregion

        #region bw_ReadUSB event handlers
        private void bw_ReadUSB_DoWork(object sender, DoWorkEventArgs e)
        {
            #region First readout of USB device, it checks type of a USBincluding S-Mode
            Thread.Sleep(500);
            while (blockedUsbRefreshing)
            {
                Thread.Sleep(1000);
            }
            byte[] dataFromDevice = readDevice(0x0000, 2);
            if (dataFromDevice != null)
            {
                FcuDevice usbDevice = new FcuDevice();
                byte typeOfDevice = dataFromDevice[0];
                #region Checking if it's a BOOT device using USB
                if ((typeOfDevice & 0b10000000) == 0b10000000)
                {
                    #region Checking if it's an FCU using USB

                    if ((typeOfDevice & 0b01111111) == 0b01101110)
                    {
                        usbDevice.Name = "iSMA-B-FCU - USB";
                        string firmwareVersionForCheck = ((dataFromDevice[1] / 10).ToString() + "."
                           + (dataFromDevice[1] % 10).ToString());
                        Version firmwareVersionOfDevice;
                        if (Version.TryParse(firmwareVersionForCheck, out firmwareVersionOfDevice))
                        {
                            if (firmwareVersionOfDevice < new Version("1.4"))
                            {
                                PerformActionsForUsbFcuInBootloader();
                                Thread.Sleep(2500);
                                dataFromDevice = readDevice(0x0000, 2);
                                if (dataFromDevice != null)
                                {
                                    if ((dataFromDevice[0] & 0b10000000) == 0b10000000)
                                    {
                                        if ((dataFromDevice[0] & 0b01111111) == 0b01101110)
                                        {
                                            PerformActionsForUsbFcuInBootloader();
                                            Thread.Sleep(2500);
                                            usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                                        }
                                    }
                                    else if (dataFromDevice[0] == 0b01101110)
                                    {
                                        usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                                    }
                                    else
                                    {
                                        usbConnected = false;
                                        return;
                                    }
                                }
                                else
                                {
                                    usbConnected = false;
                                    return;
                                }
                            }
                            else
                            {
                                usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER;
                            }
                        }
                        else
                        {
                            usbConnected = false;
                            return;
                        }
                    }
                    #endregion
                    #region Checking if it's an LP using USB
                    else if ((typeOfDevice & 0b01111111) == 0b01101111)
                    {
                        usbDevice.Name = "iSMA-B-LP - USB";
                        usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER;
                    }
                    #endregion
                }
                #endregion
                #region Checking if it's a device using USB (not in BOOT state)
                else if (typeOfDevice == 0b01101110)
                {
                    usbDevice.Name = "iSMA-B-FCU - USB";
                    usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                }

                else if (typeOfDevice == 0b01101111)
                {
                    usbDevice.Name = "iSMA-B-LP - USB";
                    usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                }
                #endregion
                #region Checking if it's any device using USB
                else
                {
                    usbConnected = false;
                    return;
                }
                #endregion
                PerformContinuousUsbRefresh(usbDevice);
            }
            else
            {
                MessageBox.Show("Error in USB communication ocurred. Please reconnect the device.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }

        private void PerformContinuousUsbRefresh(FcuDevice device)
        {
            #region Check current firmware actual version
            StopContinuousRefreshing();
            string nameOfDevice = device.Name;
            int devicefwStatus = device.FwStatus;
            this.Invoke((Action)(() =>
            {
                SelectAllDevicesOrClearSelection(false);
            }));
            #endregion
            #region Read necessary information from device
            while (true)
            {
                if (blockedUsbRefreshing)
                {
                    Thread.Sleep(500);
                    continue;
                }

                if (bw_ReadUSB.CancellationPending)
                {
                    return;
                }

                this.Invoke((Action)(() =>
                {
                    btn_StartTransmission.Enabled = false;
                    btn_StopTransmission.Enabled = false;
                    btn_TransmissionSettings.Enabled = false;
                    btn_DiscoverDevices.Enabled = false;
                    btn_AddDevice.Enabled = false;
                    btn_RemoveDevice.Enabled = false;
                }));

                FcuDevice usbDevice = new FcuDevice()
                {
                    Name = nameOfDevice,
                    FwStatus = devicefwStatus
                };

                #region Checking type and firmware of device
                byte[] dataFromDevice = readDevice(0x0000, 2);
                if (dataFromDevice == null)
                {
                    countNullsFromUsbCommunication++;
                    if (countNullsFromUsbCommunication >= maximumNumberOfNullsFromUsbCommunication)
                    {
                        MessageBox.Show("Error in USB communication ocurred. Please reconnect the device.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    continue;
                }
                else
                {
                    countNullsFromUsbCommunication = 0;
                }
                #region Checking if device is in bootloader state
                if ((dataFromDevice[0] & 0b10000000) == 0b10000000)
                {
                    if ((dataFromDevice[0] & 0b01111111) == 0b01101110 || (dataFromDevice[0] & 0b01111111) == 0b01101111)
                    {
                        usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER;
                    }
                }
                #endregion
                else
                {
                    #region Checking if device is running its firmware
                    if (dataFromDevice[0] == 0b01101110 || dataFromDevice[0] == 0b01101111)
                    {
                        usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                    }
                    #endregion
                }
                string deviceFirmwareVersion = ((dataFromDevice[1] / 10).ToString() + "."
                            + (dataFromDevice[1] % 10).ToString());
                try
                {
                    if(!CheckIfFirmwareVersionOfTheDeviceHasProperValue(deviceFirmwareVersion))
                    {
                        continue;
                    }
                    usbDevice.FirmwareVersion = new Version(deviceFirmwareVersion);
                }
                catch (Exception e)
                {
                    MessageLogger.LogMessageFromApplication("Firmware version parse: " + Environment.NewLine + e.ToString());
                    Debug.WriteLine(e.ToString());
                    usbDevice.FirmwareVersion = new Version("0.0");
                }
                #region Checking if it's an LP with FW older than 1.2
                if (usbDevice.Name.Contains("LP") && usbDevice.FwStatus == (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER &&
                    usbDevice.FirmwareVersion < new Version("1.2"))
                {
                    usbDevice.MacAddress = "0";
                    usbDevice.DeviceBacnetId = 0;
                }

                #endregion
                #endregion
                #region Only if device is not in bootloader mode then read Sedona virtual machine status, MAC address and BACnet ID
                else
                {
                    if (bw_ReadUSB.CancellationPending)
                    {
                        return;
                    }

                    #region Checking firmware version of a device
                    Version versionOfFw = usbDevice.Name.Contains("LP") ? new Version(firmwareChecker.LPActualFirmwareVersion()) : new Version(firmwareChecker.FCUActualFirmwareVersion());
                    if (usbDevice.FwStatus != (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER)
                    {
                        if (usbDevice.FirmwareVersion > versionOfFw)
                        {
                            usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.NOTCOMPATIBLE;
                        }
                        else if (usbDevice.FirmwareVersion < versionOfFw)
                        {
                            usbDevice.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OUTDATED;
                        }
                        #region Reading application status of FCU
                        if (usbDevice.Name.Contains("FCU") && usbDevice.FirmwareVersion > new Version("1.3"))
                        {
                            Thread.Sleep(50);
                            dataFromDevice = readDevice(0xC6, 2);

                            if (dataFromDevice != null)
                            {
                                countNullsFromUsbCommunication = 0;
                                usbDevice.ApplicationStatus = BitConverter.ToUInt16(dataFromDevice, 0);
                            }
                            else
                            {
                                usbDevice.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.NOT_AVAILABLE;
                                countNullsFromUsbCommunication++;
                                if (countNullsFromUsbCommunication >= maximumNumberOfNullsFromUsbCommunication)
                                {
                                    MessageBox.Show("Error in USB communication ocurred. Please reconnect the device.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                                continue;
                            }
                        }
                        else
                        {
                            usbDevice.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.NOT_AVAILABLE;
                        }
                        #endregion
                    }
                    else
                    {
                        usbDevice.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                    }
                    #endregion
                    if (bw_ReadUSB.CancellationPending)
                    {
                        return;
                    }

                    #region Read device mac address
                    Thread.Sleep(50);
                    if (usbDevice.Name.Contains("LP"))
                        dataFromDevice = readDevice(0x2C, 1);
                    else
                        dataFromDevice = readDevice(0x02, 1);

                    if (dataFromDevice != null)
                    {
                        countNullsFromUsbCommunication = 0;
                        usbDevice.MacAddress = dataFromDevice[0].ToString();
                    }
                    else
                    {
                        countNullsFromUsbCommunication++;
                        if (countNullsFromUsbCommunication >= maximumNumberOfNullsFromUsbCommunication)
                        {
                            MessageBox.Show("Error in USB communication ocurred. Please reconnect the device.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        continue;
                    }
                    #endregion
                    if (bw_ReadUSB.CancellationPending)
                    {
                        return;
                    }
                    #region Read BACnet ID of the device
                    Thread.Sleep(50);
                    dataFromDevice = readDevice(0x1C, 4);
                    if (dataFromDevice != null)
                    {
                        countNullsFromUsbCommunication = 0;
                        var bacnetId = BitConverter.ToUInt32(dataFromDevice, 0);
                        if (bacnetId == 0xFFFFFFFF)
                        {
                            usbDevice.DeviceBacnetId = 826000 + Convert.ToUInt32(usbDevice.MacAddress);
                        }
                        else
                        {
                            usbDevice.DeviceBacnetId = bacnetId;
                        }
                    }
                    else
                    {
                        countNullsFromUsbCommunication++;
                        if (countNullsFromUsbCommunication >= maximumNumberOfNullsFromUsbCommunication)
                        {
                            MessageBox.Show("Error in USB communication ocurred. Please reconnect the device.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        continue;
                    }
                    #endregion
                }
                #endregion
                #region Check if USB device is already on the list and if not then add this device
                if (bw_ReadUSB.CancellationPending)
                {
                    return;
                }

                bool listContainsUSBDevice = false;
                foreach (DataGridViewRow row in devicesDataGridView.Rows)
                {
                    var deviceMac = row.Cells["macAddressColumn"].Value.ToString();
                    if (deviceMac.Equals(usbDevice.MacAddress))
                    {
                        #region USB device is in the list and now will be replaced by data read here
                        int indexOfDevice = SortedListOfDevices.FindIndex(o => o.MacAddress.Equals(usbDevice.MacAddress));
                        if (indexOfDevice == -1)
                            continue;
                        #region Copying currently used FCU or LP
                        if (deviceBeforeConnectingLP == null && usbDevice.Name.Contains("LP"))
                        {
                            deviceBeforeConnectingLP = SortedListOfDevices[indexOfDevice];
                        }
                        else if (deviceBeforeConnectingLP != null && !usbDevice.MacAddress.Equals(deviceBeforeConnectingLP.MacAddress))
                        {
                            deviceBeforeConnectingLP = SortedListOfDevices[indexOfDevice];
                        }
                        #endregion
                        SortedListOfDevices[indexOfDevice] = usbDevice;
                        SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();

                        #region Updating wire device to availability before USB was connected
                        int indexOfUsbDevice = SortedListOfDevices.FindIndex(o => !o.MacAddress.Equals(usbDevice.MacAddress) && o.Name.Contains("USB"));
                        if (indexOfUsbDevice >= 0)
                        {
                            SortedListOfDevices[indexOfUsbDevice].Name = GetDeviceNameWithoutUSB(SortedListOfDevices[indexOfUsbDevice].Name);
                            this.Invoke((Action)(() =>
                            {
                                UpdateTableOfDevices(true);
                            }));
                        }
                        #endregion
                        listContainsUSBDevice = true;
                        break;
                        #endregion
                    }
                }
                if (!listContainsUSBDevice)
                {
                    #region Adding new device to the list
                    SortedListOfDevices.Add(usbDevice);
                    SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                    if (usbDevice.MacAddress != null)
                    {
                        deviceBeforeConnectingLP = new FcuDevice();
                        deviceBeforeConnectingLP.MacAddress = usbDevice.MacAddress;
                        uint deviceMacAdd;
                        if (!uint.TryParse(usbDevice.MacAddress, out deviceMacAdd))
                        {
                            deviceMacAdd = 0;
                        }
                        deviceBeforeConnectingLP.DeviceBacnetId = 826000 + deviceMacAdd;
                        deviceBeforeConnectingLP.FirmwareVersion = new Version("0.0");
                        deviceBeforeConnectingLP.Name = "iSMA-B-FCU";
                        deviceBeforeConnectingLP.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                        try
                        {
                            int indexOfUsbDevice = SortedListOfDevices.FindIndex(o => !o.MacAddress.Equals(usbDevice.MacAddress) && o.Name.Contains("USB"));
                            if (indexOfUsbDevice >= 0)
                            {
                                SortedListOfDevices[indexOfUsbDevice].Name = GetDeviceNameWithoutUSB(SortedListOfDevices[indexOfUsbDevice].Name);
                            }
                        }
                        catch (Exception e)
                        {
                            MessageLogger.LogMessageFromApplication("USB index: " + Environment.NewLine + e.ToString());
                            Debug.WriteLine(e.ToString());
                        }
                        this.Invoke((Action)(() =>
                        {
                            UpdateTableOfDevices(true);
                        }));
                    }
                    #endregion
                }
                #endregion
                #region Update colors of cells in the table
                if (bw_ReadUSB.CancellationPending)
                {
                    return;
                }

                try
                {
                    this.Invoke((Action)(() =>
                    {
                        UpdateCellValuesInDevicesTable(false);
                        int numberOfDevicesChecked = GetCheckedDevicesFromDeviceList().Count;
                        SetTextOfSelectedDevicesLabel(numberOfDevicesChecked.ToString(), "1");
                    }));
                }
                catch (Exception e)
                {
                    MessageLogger.LogMessageFromApplication("USB Update status after reading device: " + Environment.NewLine + e.ToString());
                    Debug.WriteLine(e.ToString());
                }
                #endregion
                Thread.Sleep(1000);
            }
            #endregion
        }

        void usbHidPort_OnDataRecieved(object sender, EVMEMEX.USBHid.DataRecievedEventArgs args)
        {
            if (args.data[1] == 0)
            {
                return;
            }
            if (args.data[1] == 0x02)
            {
                Array.Copy(args.data, receivedData, args.data.Length);
                receiveDataWait.Set();
                return;
            }
            if (args.data[1] == 0x70)
            {
                if (soxEnabled == true)
                {

#if DEBUG
                    Debug.WriteLine("{0}: Odebrałem dane z FCU // ", sw.ElapsedMilliseconds);
#endif
                    try
                    {
                        if (args.data[2] == 0xBE)
                        {
                            Array.Copy(args.data, 3, recData.data, recData.len, 62);
                            recData.len += 62;
                            Array.Clear(args.data, 0, args.data.Length);

                        }
                        else if (args.data[2] <= 62)
                        {
                            Array.Copy(args.data, 3, recData.data, recData.len, args.data[2]);
                            recData.len += args.data[2];

                            dataQueue.Enqueue(new UsbData(recData));

                            recData.len = 0;
                            Array.Clear(args.data, 0, args.data.Length);
                            Array.Clear(recData.data, 0, recData.data.Length);


                        }
                    }
                    catch
                    {
                    }

                    receiveDataWait.Set();
                }
                return;
            }
            if (args.data[1] == 0x01)
            {
                Debug.Write(Encoding.ASCII.GetString(args.data, 2, args.data.Length - 2));
                if (args.data[2] == 0x73)
                {
                    string result = Encoding.ASCII.GetString(args.data, 4, args.data[3]);

                    if (console != null)
                    {
                        try
                        {
                            console.richTextBox1.Invoke((Action)(() =>
                            {
                                console.richTextBox1.AppendText(result);
                                console.richTextBox1.ScrollToCaret();
                            }));
                        }
                        catch (Exception e)
                        {
                            Debug.WriteLine(e.ToString());
                        }
                    }
                    #region Logging messages from console to file
                    string macAddressOfDevice = string.Empty;
                    if (usbConnected)
                    {
                        int indexOfUsbDevice = SortedListOfDevices.FindIndex(o => o.Name.Contains("USB"));
                        if (indexOfUsbDevice >= 0)
                        {
                            macAddressOfDevice = SortedListOfDevices[indexOfUsbDevice].MacAddress;
                        }
                    }
                    if (string.IsNullOrEmpty(macAddressOfDevice))
                    {
                        macAddressOfDevice = "unknown";
                    }
                    MessageLogger.LogMessageFromConsole(result, macAddressOfDevice);
                    #endregion
                }
            }
            if (args.data[1] >= 0x65 && args.data[1] <= 0x69 || args.data[1] == 0x6E)
            {
                Array.Copy(args.data, receivedData, args.data.Length);
                receiveDataWait.Set();
                return;
            }
        }

        void usbHidPort_OnDeviceArrived(object sender, EventArgs e)
        { }
        void usbHidPort_OnDeviceRemoved(object sender, EventArgs e)
        { }

        public byte[] readDevice(uint address, byte length)
        {
            try
            {
                byte[] data = new byte[usbHidPort.SpecifiedDevice.OutputReportLength];
                //nagłowek raportu:
                data[1] = 0x02;//kod raportu
                BitConverter.GetBytes(address).CopyTo(data, 2); //adres bajta do odczytu
                if (length > 58) length = 58;
                byte[] buf = new byte[length];

                BitConverter.GetBytes((short)(length | 0x80)).CopyTo(data, 6);
                receiveDataWait.Reset();
                usbHidPort.SpecifiedDevice.SendData(data);

                //czekaj na odpowiedź
                if (!receiveDataWait.WaitOne(3000))
                {
                    MessageLogger.LogMessageFromApplication("USB Read Timeout");
                    Debug.WriteLine("Read timeout", "ModbusModule");
                    return null;
                }
                //jesli odebrany raport jest z danymi ukladamy dane w tablicy odpowiedzi, inaczej przerywamy (zwracajac null)
                if (receivedData[1] != 0x02) return null;
                if (receivedData[2] != address) return null;
                Array.Copy(receivedData, 7, buf, 0, length);
                return buf;

            }
            catch
            {
                return null;
            }
        }

        // Check for incoming messages
        protected override void WndProc(ref Message m)
        {
            if (usbHidPort != null)
            {
                usbHidPort.ParseMessages(ref m);
            }

            base.WndProc(ref m);
        }

        // Attempt to register for HID device i/o notifications
        // after we have determined that our window has been
        // created and a window handle is available
        protected override void OnHandleCreated(EventArgs e)
        {
            usbHidPort.RegisterHandle(this.Handle);
            base.OnHandleCreated(e);
        }
        #endregion

        private void PerformActionsForUsbFcuInBootloader()
        {
            StringBuilder message = new StringBuilder();
            message.Append("Connected FCU device is in bootloader state." + Environment.NewLine);
            message.Append("It must have the latest firmware uploaded to work properly." + Environment.NewLine);
            message.Append("Uploading the latest firmware will not override the existing application on the device." + Environment.NewLine);
            message.Append("Warning: Not uploading the latest firmware now will result with unpredicted behavior of FCU device, therefore, FCU Updater software will be closed immediately." + Environment.NewLine);
            message.Append("Do you want to upload the latest firmware now?");

            this.Invoke((Action)(() =>
            {
                if (MessageBox.Show(this, message.ToString(), "FCU in bootloader", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    BackupRestoreUploadForm updateFirmwareForm = null;
                    blockedUsbRefreshing = true;
                    StopContinuousRefreshing();
                    UsbUploadDownloadProperties upDownloadProperties = new UsbUploadDownloadProperties(null, BackupRestoreUploadForm.UploadOptions.UploadFirmwareWithoutApplicationToGetFcuOutOfBootloader, firmwareChecker, usbHidPort, receivedData, receiveDataWait, deviceArrived);
                    updateFirmwareForm = new BackupRestoreUploadForm(upDownloadProperties, null);
                    if (updateFirmwareForm != null)
                    {
                        updateFirmwareForm.ShowDialog();
                        // The upload window disposes itself; under Mono that leaves this window disabled.
                        this.Enabled = true;
                    }
                    blockedUsbRefreshing = false;
                }
                else
                {
                    Application.Exit();
                }
            }));
        }

        #region Table operations
        private void btn_SelectAll_Click(object sender, EventArgs e)
        {
            SelectAllDevicesOnTheGrid();
        }

        private void btn_SelectOutdated_Click(object sender, EventArgs e)
        {
            #region Check if there are devices on the grid in bootloader or with firmware outdated
            if (SortedListOfDevices.FirstOrDefault(o => o.FwStatus == (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER || o.FwStatus == (int)DeviceStatusHelper.DeviceStatus.OUTDATED) == null)
                return;
            #endregion

            ClearSelectionOnTheGrid();
            #region Set to checked all devices in bootloader or with firmware outdated
            foreach (FcuDevice device in SortedListOfDevices)
            {

                if (device.FwStatus == (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER || device.FwStatus == (int)DeviceStatusHelper.DeviceStatus.OUTDATED)
                {
                    foreach (DataGridViewRow row in devicesDataGridView.Rows)
                    {
                        if (row.Cells["macAddressColumn"].Value.ToString().Equals(device.MacAddress) &&
                            row.Cells["bacnetIdColumn"].Value.ToString().Equals(device.DeviceBacnetId.ToString()))
                        {
                            row.Cells["checkedColumn"].Value = true;
                            break;
                        }
                    }
                }
            }
            #endregion
        }

        private void btn_ClearSelection_Click(object sender, EventArgs e)
        {
            ClearSelectionOnTheGrid();
        }
        #endregion
        #region Open tools
        private void btn_DownloadLatestFirmwares_Click(object sender, EventArgs e)
        {
            (sender as Button).Enabled = false;
            firmwareChecker = new FirmwareChecker();
            firmwareChecker.PerformFirmwareCheck(DownloadFirmwareCompleted, false);
        }
        #endregion
        #region Perform communication actions
        private void btn_StartTransmission_Click(object sender, EventArgs e)
        {
            #region Open COM port first (to check if all info is set properly)
            if (!TryOpenComPort(CurrentProject.Instance.ComPort))
            {
                MessageBox.Show("Could not open chosen COM port!",
                                "Failed to open port.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                switch (CurrentProject.Instance.Protocol)
                {
                    case SelectedProtocol.ModbusRTU:
                        if (!bw_TransmissionListRefresh.IsBusy)
                        {
                            bw_TransmissionListRefresh.RunWorkerAsync();
                            transmissionStarted = true;
                        }
                        break;
                    case SelectedProtocol.BACnetMSTP:
                        AddItems();
                        if (!bw_TransmissionListRefresh.IsBusy)
                        {
                            bw_TransmissionListRefresh.RunWorkerAsync();
                            transmissionStarted = true;
                        }
                        break;
                }
                EnableButtonsAfterTransmissionStart();
            }
            #endregion
        }

        private void btn_StopTransmission_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you want to stop transmission?", "Stop transmission", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            switch (CurrentProject.Instance.Protocol)
            {
                case SelectedProtocol.ModbusRTU:
                    StopModbusTransmission();
                    break;
                case SelectedProtocol.BACnetMSTP:
                    StopBacnetTransmission();
                    break;
            }
        }

        private void btn_DiscoverDevices_Click(object sender, EventArgs e)
        {
            if (discoverForm == null || discoverForm.IsDisposed)
            {
                btn_DiscoverDevices.Enabled = false;
                DiscoverRTU diRTU;
                DiscoverTimeoutMSTP diMSTP;
                switch (CurrentProject.Instance.Protocol)
                {
                    case SelectedProtocol.ModbusRTU:
                        diRTU = new DiscoverRTU();
                        if (diRTU.ShowDialog() == DialogResult.OK)
                        {
                            #region Stop continuous refreshing
                            StopContinuousRefreshing();
                            #endregion
                            byte startAddress = diRTU.StartAddress;
                            byte stopAddress = diRTU.StopAddress;

                            discoverForm = new DiscoverForm(mb, startAddress, stopAddress);
                            discoverForm.ShowDialog();
                            #region Adding found devices to the list
                            List<byte> foundDevices = discoverForm.ListOfFoundModbusDevices;
                            foreach (var device in foundDevices)
                            {
                                if (SortedListOfDevices.FindIndex(o => Convert.ToByte(o.MacAddress) == device) >= 0)
                                    continue;
                                FcuDevice newDevice = new FcuDevice() { FirmwareVersion = new Version("0.0"), MacAddress = device.ToString(), Name = "iSMA-B-FCU", DeviceBacnetId = 0, FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE, ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING };
                                SortedListOfDevices.Add(newDevice);
                            }
                            #endregion
                            SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                            UpdateTableOfDevices();
                            StartContinuousRefreshing();
                        }
                        break;
                    case SelectedProtocol.BACnetMSTP:
                        diMSTP = new DiscoverTimeoutMSTP();
                        if (diMSTP.ShowDialog() == DialogResult.OK)
                        {
                            #region Stop continuous refreshing
                            StopContinuousRefreshing();
                            #endregion
                            discoverForm = new DiscoverForm(MSTPBacnetClient, diMSTP.Timeout);
                            discoverForm.ShowDialog();
                            #region Adding found devices to the list
                            List<BacNode> devicesCopy = new List<BacNode>();
                            devicesCopy.AddRange(devicesListMSTP);
                            foreach (var device in devicesCopy)
                            {
                                uint bacnetId = device.device_id;
                                BacnetAddress deviceMac = device.getAdd(bacnetId);
                                if (SortedListOfDevices.FindIndex(o => o.DeviceBacnetId == bacnetId) >= 0 &&
                                    SortedListOfDevices.FindIndex(o => o.MacAddress.Equals(deviceMac.ToString())) >= 0)
                                {
                                    continue;
                                }
                                FcuDevice newDevice = new FcuDevice() { FirmwareVersion = new Version("0.0"), MacAddress = deviceMac.ToString(), DeviceBacnetId = bacnetId, Name = "iSMA-B-FCU", FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE, ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING };
                                SortedListOfDevices.Add(newDevice);
                            }
                            #endregion
                            SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                            UpdateTableOfDevices();
                            StartContinuousRefreshing();
                        }
                        break;
                }
                btn_DiscoverDevices.Enabled = true;
            }
            else
            {
                MessageBox.Show("Please wait until first discover action is finished.", "Please wait", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btn_TransmissionSettings_Click(object sender, EventArgs e)
        {
            string iSMAFilePath = string.Format("{0}\\config.ELDALIO", CurrentProject.Instance.ProjectFolder);

            if (File.Exists(iSMAFilePath))
            {
                ChangeTransmissionSettings settingsForm = new ChangeTransmissionSettings(iSMAFilePath);

                if (!settingsForm.IsDisposed)
                {
                    btn_TransmissionSettings.Enabled = false;
                    btn_DiscoverDevices.Enabled = false;
                    if (settingsForm.ShowDialog() == DialogResult.OK)
                    {
                        StopContinuousRefreshing();
                        DisableButtonsAfterTransmissionEnd();
                        if (transmissionStarted)
                        {
                            #region Stop communication if previously used
                            try
                            {
                                switch (CurrentProject.Instance.Protocol)
                                {
                                    case SelectedProtocol.ModbusRTU:
                                        StopModbusTransmission();
                                        break;
                                    case SelectedProtocol.BACnetMSTP:
                                        StopBacnetTransmission();
                                        break;
                                }
                            }
                            catch (Exception)
                            {
                                Debug.WriteLine("nothing to stop");
                            }
                            #endregion  
                        }

                        OpenProject openForm = new OpenProject(iSMAFilePath, false);
                        CurrentProject.Instance.ProjectFolder = openForm.ProjectLocation;
                        CurrentProject.Instance.ProjectName = openForm.ProjectName;
                        CurrentProject.Instance.ComPort = openForm.ComPort;
                        CurrentProject.Instance.Baudrate = openForm.Baudrate;
                        CurrentProject.Instance.ParityBits = openForm.ParityBits;
                        CurrentProject.Instance.SoftwareBacnetId = openForm.SoftwareBacnetId;
                        CurrentProject.Instance.Protocol = openForm.SelectedProtocol;
                        listOfBackups = openForm.BackupList;
                        SortedListOfDevices = openForm.ListOfDevices;
                        SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                        UpdateTableOfDevices();
                        UpdateCellValuesInDevicesTable(true);
                        SetTextOfProjectInformationLabel();
                        btn_StartTransmission.Enabled = true;
                        btn_AddDevice.Enabled = true;
                    }
                    btn_TransmissionSettings.Enabled = true;
                    if (transmissionStarted)
                        btn_DiscoverDevices.Enabled = true;
                }
            }
            else
            {
                MessageBox.Show("Configuration file does not exist. Please click New Project button.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btn_AddDevice_Click(object sender, EventArgs e)
        {
            AddDevice addDeviceForm = new AddDevice(SortedListOfDevices);
            if (addDeviceForm == null)
                return;
            if (addDeviceForm.ShowDialog() == DialogResult.OK)
            {
                StopContinuousRefreshing();
                FcuDevice device = new FcuDevice()
                {
                    MacAddress = addDeviceForm.MacAddress.ToString(),
                    DeviceBacnetId = addDeviceForm.BacnetId,
                    Name = "iSMA-B-FCU",
                    FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE,
                    ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING,
                    FirmwareVersion = new Version("0.0")
                };
                lock (SortedListOfDevices)
                {
                    SortedListOfDevices.Add(device);
                    SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                }
                UpdateTableOfDevices();
                UpdateCellValuesInDevicesTable(!bw_TransmissionListRefresh.IsBusy);
                StartContinuousRefreshing();
            }
        }

        private void btn_UpdateWizard_Click(object sender, EventArgs e)
        {
            Dictionary<System.Int16, uint> listOfDevices = GetCheckedDevicesFromDeviceList();
            if (listOfDevices.Count == 0)
            {
                MessageBox.Show("Please check devices you want to operate on.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (usbConnected)
            {
                #region Check If checked devices contain LP
                int indexOfLp = SortedListOfDevices.FindIndex(o => o.Name.Contains("LP"));
                if (indexOfLp >= 0)
                {
                    if (Convert.ToBoolean((devicesDataGridView.Rows[indexOfLp].Cells[0] as DataGridViewCheckBoxCell).Value))
                    {
                        UploadFormLP lpForm = new UploadFormLP(firmwareChecker.LPActualFirmwareVersion());
                        if (lpForm.ShowDialog() == DialogResult.OK)
                        {
                            StopContinuousRefreshing();
                            uploadProcessInProgress = true;
                            blockedUsbRefreshing = true;
                            BackupRestoreUploadForm updateFirmwareForm = null;
                            UsbUploadDownloadProperties upDownloadProperties = new UsbUploadDownloadProperties(listOfDevices, BackupRestoreUploadForm.UploadOptions.UploadFirmwareToLP, firmwareChecker, usbHidPort, receivedData, receiveDataWait, deviceArrived);
                            updateFirmwareForm = new BackupRestoreUploadForm(upDownloadProperties, null);
                            if (updateFirmwareForm != null)
                            {
                                updateFirmwareForm.ShowDialog();
                                // The upload window disposes itself; under Mono that leaves this window disabled.
                                this.Enabled = true;
                            }
                            blockedUsbRefreshing = false;
                            uploadProcessInProgress = false;
                            return;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                #endregion
            }

            UploadFormFCU form = new UploadFormFCU();
            if (form.ShowDialog() == DialogResult.OK)
            {
                #region Performs backup, then backup and go to the update, then uploads chosen application to FCU
                StopContinuousRefreshing();
                blockedUsbRefreshing = true;
                uploadProcessInProgress = true;
                BackupRestoreUploadForm updateFirmwareForm = null;
                if (usbConnected)
                {
                    UsbUploadDownloadProperties upDownloadProperties = new UsbUploadDownloadProperties(listOfDevices, form.Option, firmwareChecker, usbHidPort, receivedData, receiveDataWait, deviceArrived);
                    if (upDownloadProperties.option != BackupRestoreUploadForm.UploadOptions.UploadCustomApplicationAndFirmwareOptionally)
                    {
                        updateFirmwareForm = new BackupRestoreUploadForm(upDownloadProperties, null);
                    }
                    else
                    {
                        updateFirmwareForm = new BackupRestoreUploadForm(upDownloadProperties, form.ApplicationPath);
                    }

                }
                else
                {
                    switch (CurrentProject.Instance.Protocol)
                    {
                        case SelectedProtocol.ModbusRTU:
                            ModbusUploadDownloadProperties upDownloadProperties = new ModbusUploadDownloadProperties(listOfDevices, form.Option, firmwareChecker, mb);

                            if (upDownloadProperties.option != BackupRestoreUploadForm.UploadOptions.UploadCustomApplicationAndFirmwareOptionally)
                            {
                                updateFirmwareForm = new BackupRestoreUploadForm(upDownloadProperties, null);
                            }
                            else
                            {
                                updateFirmwareForm = new BackupRestoreUploadForm(upDownloadProperties, form.ApplicationPath);
                            }
                            break;
                        case SelectedProtocol.BACnetMSTP:
                            BacnetUploadDownloadProperties uploadProperties = new BacnetUploadDownloadProperties(listOfDevices, form.Option, firmwareChecker, MSTPBacnetClient);

                            if (uploadProperties.option != BackupRestoreUploadForm.UploadOptions.UploadCustomApplicationAndFirmwareOptionally)
                            {
                                updateFirmwareForm = new BackupRestoreUploadForm(uploadProperties, null);
                            }
                            else
                            {
                                updateFirmwareForm = new BackupRestoreUploadForm(uploadProperties, form.ApplicationPath);
                            }
                            break;
                    }
                }


                if (updateFirmwareForm != null)
                {
                    updateFirmwareForm.ShowDialog();
                    // The upload window disposes itself; under Mono that leaves this window disabled.
                    this.Enabled = true;
                }

                blockedUsbRefreshing = false;
                uploadProcessInProgress = false;
                Thread.Sleep(1000);
                if (!usbConnected)
                    StartContinuousRefreshing();
                #endregion
            }
            UpdateBackupsInTableOfDevices();
        }

        private void btn_ResetDevices_Click(object sender, EventArgs e)
        {
            Dictionary<System.Int16, uint> listOfDevices = GetCheckedDevicesFromDeviceList();
            if (listOfDevices.Count == 0)
            {
                MessageBox.Show("Please check devices you want to operate on.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show(string.Format("This action will restart {0} selected devices.{1}Are you sure you want to restart selected devices?", listOfDevices.Count, Environment.NewLine),
                "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                return;
            if (!bw_SpecialCommands.IsBusy)
            {
                bw_SpecialCommands.RunWorkerAsync(CommunicationHelper.SpecialCommands.RESET_DEVICE);
            }
            else
            {
                MessageBox.Show("Already one restart action in progress.", "Please wait", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btn_DefaultSettings_Click(object sender, EventArgs e)
        {
            Dictionary<System.Int16, uint> listOfDevices = GetCheckedDevicesFromDeviceList();
            if (listOfDevices.Count == 0)
            {
                MessageBox.Show("Please check devices you want to operate on.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show(string.Format("This action will set following settings of {3} devices to default: {4}{4}{0}{4}{1}{4}{2}{4}{4}" +
                "Are you sure you want to continue?",
                "Communication parameters", "Inputs and outputs", "EEPROM", listOfDevices.Count, Environment.NewLine), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                return;
            if (!bw_SpecialCommands.IsBusy)
            {
                bw_SpecialCommands.RunWorkerAsync(CommunicationHelper.SpecialCommands.DEFAULT_SETTINGS);
            }
            else
            {
                MessageBox.Show("Already one default settings action in progress.", "Please wait", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btn_RemoveDevice_Click(object sender, EventArgs e)
        {
            Dictionary<System.Int16, uint> listOfDevices = GetCheckedDevicesFromDeviceList();
            if (listOfDevices.Count == 0)
            {
                MessageBox.Show("Please check devices you want to operate on.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show(string.Format("Are you sure to remove {0} selected devices from list?", listOfDevices.Count), "Remove", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            StopContinuousRefreshing();
            foreach (var device in listOfDevices)
            {
                switch (CurrentProject.Instance.Protocol)
                {
                    case SelectedProtocol.ModbusRTU:
                        int sortedDeviceIndex = SortedListOfDevices.FindIndex(o => o.MacAddress.Equals(device.Key.ToString()));
                        if (sortedDeviceIndex >= 0)
                        {
                            SortedListOfDevices.RemoveAt(sortedDeviceIndex);
                        }
                        break;
                    case SelectedProtocol.BACnetMSTP:
                        int bacnetIdIndex = SortedListOfDevices.FindIndex(o => o.DeviceBacnetId == device.Value);
                        int macAddressIndex = SortedListOfDevices.FindIndex(o => o.MacAddress.Equals(device.Key.ToString()));
                        if (bacnetIdIndex == macAddressIndex)
                        {
                            SortedListOfDevices.RemoveAt(bacnetIdIndex);
                            try
                            {
                                var removeBacnetDevice = devicesListMSTP.Single(o => o.getAdd(o.device_id).ToString().Equals(device.Key.ToString()));
                                devicesListMSTP.Remove(removeBacnetDevice);
                            }
                            catch { }
                        }
                        break;
                }
            }
            UpdateTableOfDevices();
            UpdateCellValuesInDevicesTable(!bw_TransmissionListRefresh.IsBusy);
            StartContinuousRefreshing();
        }

        private void btn_Console_Click(object sender, EventArgs e)
        {
            btn_Console.Enabled = false;
            console = new Console(usbHidPort);
            console.Show();
        }

        private void btn_SOX_Click(object sender, EventArgs e)
        {
            blockedUsbRefreshing = true;
            btn_SOX.Enabled = false;
            sox = new Widgets.SOX(usbHidPort);
            sox.Show();
        }
        #endregion

        private void btn_About_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog();
        }

        private void DownloadFirmwareCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Invoke((Action)(() =>
            {
                btn_DownloadLatestFirmwares.Enabled = true;
                btn_DownloadLatestFirmwares.ForeColor = Color.Black;
            }));
            switch ((int)e.Result)
            {
                case FirmwareChecker.FirmwareCheckerWorkFinishedMessages.NoNewFirmwares:
                    MessageBox.Show("No new firmware available.", "Done", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case FirmwareChecker.FirmwareCheckerWorkFinishedMessages.OperationCompleted:
                    MessageBox.Show("Latest firmware versions downloaded.", "Done", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
            }
        }

        private void FirstFirmwareCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            switch ((int)e.Result)
            {
                case FirmwareChecker.FirmwareCheckerWorkFinishedMessages.NoFirmwareFiles:
                case FirmwareChecker.FirmwareCheckerWorkFinishedMessages.NoNecessaryFiles:
                    NoNecessaryFilesPerformActions();
                    break;
                case FirmwareChecker.FirmwareCheckerWorkFinishedMessages.NewFirmwaresAvailableToDownload:
                    necessaryFilesAvailable = true;
                    FirmwaresAvailableActions();
                    break;
                case FirmwareChecker.FirmwareCheckerWorkFinishedMessages.NoNewFirmwares:
                    necessaryFilesAvailable = true;
                    break;
                case FirmwareChecker.FirmwareCheckerWorkFinishedMessages.OperationCompleted:
                    necessaryFilesAvailable = true;
                    MessageBox.Show("It seems that the FCU Updater is started for the first time.\n" 
                        + "Firmwares have been downloaded successfully.", 
                        "Done", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
            }
        }

        #region Actions after firmware check
        private void JavaUnavailablePerformActions()
        {
            if (MessageBox.Show(string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}",
                Environment.NewLine,
                "It seems that Oracle Java 32-bit version is not installed.",
                "32-bit Java Runtime Environment can be downloaded from Oracle website.",
                "Please restart the FCU Updater after installing Oracle Java 32-bit.",
                "Only USB Console and SOX options will be available.",
                "Do you want to start Oracle Downloads website?"),
                "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    Process.Start("http://www.oracle.com/technetwork/java/javase/downloads/index.html");
                }
                catch (Exception e)
                {
                    MessageLogger.LogMessageFromApplication(string.Format("JAVA Download Process Start:{0}{1}", Environment.NewLine, e.Message));
                }
            }

            foreach (Control control in this.Controls)
            {
                NoNecessaryFilesDisableButtons(control);
            }
        }

        private void NoNecessaryFilesPerformActions()
        {
            MessageBox.Show(string.Format("{1}{0}{2}{0}{3}{0}{4}",
                Environment.NewLine,
                "It seems that the FCU Updater is started for the first time.",
                "Internet connection must be available during first start in order to download necessary files.",
                "Please restart the FCU Updater after connecting to the Internet.",
                "Only USB Console and SOX options will be available."),
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            foreach (Control control in this.Controls)
            {
                NoNecessaryFilesDisableButtons(control);
            }
        }

        private void NoNecessaryFilesDisableButtons(Control control)
        {
            if (control is Button &&
            !(control as Button).Name.Equals("btn_Console") &&
            !(control as Button).Name.Equals("btn_SOX"))
                control.Enabled = false;

            foreach (Control child in control.Controls)
            {
                NoNecessaryFilesDisableButtons(child);
            }
        }

        private void FirmwaresAvailableActions()
        {
            this.Invoke((Action)(() =>
            {
                btn_DownloadLatestFirmwares.ForeColor = Color.Red;
            }));
            MessageBox.Show("There is new firmware available to download.\n" +
                "You can download them by clicking Download Latest Firmwares button.",
                "New Firmwares", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion

        #region Devices DataGridView actions
        private void SelectAllDevicesOrClearSelection(bool select)
        {
            foreach (DataGridViewRow row in devicesDataGridView.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell is DataGridViewCheckBoxCell)
                    {
                        (cell as DataGridViewCheckBoxCell).Value = select;
                    }
                }
            }
        }

        private void SelectAllDevicesOnTheGrid()
        {
            SelectAllDevicesOrClearSelection(true);
        }

        private void ClearSelectionOnTheGrid()
        {
            SelectAllDevicesOrClearSelection(false);
        }

        private void SetColorOfTheSelectedRow(int row, Color color)
        {
            if (row >= devicesDataGridView.Rows.Count)
                return;
            foreach (DataGridViewCell cell in devicesDataGridView.Rows[row]?.Cells)
            {
                cell.Style.BackColor = color;
            }
        }

        private void UpdateTableOfDevices(bool forceOfflineAllDevices = false)
        {
            #region Clear installed devices first
            this.Invoke((Action)(() =>
            {
                devicesDataGridView.Rows.Clear();
            }));
            #endregion
            #region Add new devices to the list
            int rowCounter = 0;
            try
            {
                foreach (FcuDevice device in SortedListOfDevices)
                {
                    if (forceOfflineAllDevices)
                    {
                        device.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                        device.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                    }
                    string[] availableBackups = GetListOfBackupsForDevice(Convert.ToInt16(device.MacAddress));
                    devicesDataGridView.Invoke((Action)(() =>
                    {
                        DataGridViewComboBoxCell gridCbCell = new DataGridViewComboBoxCell();
                        if (availableBackups.Length == 0)
                        {
                            gridCbCell.Items.Add("N\\A");
                        }
                        else
                        {
                            gridCbCell.Items.AddRange(availableBackups);
                        }
                        gridCbCell.Value = gridCbCell.Items[0];
                        devicesDataGridView.Rows.Add(new object[] { false,
                                                           device.MacAddress,
                                                           device.Name,
                                                           device.DeviceBacnetId,
                                                           SedonaVirtualMachineStatusHelper.GetSvmStatusFromValue(device.ApplicationStatus),
                                                           device.FirmwareVersion,
                                                           GetDeviceStatusFromInt(device.FwStatus),
                                                           null });
                        devicesDataGridView.Rows[rowCounter].Cells[devicesDataGridView.Columns.Count - 1] = gridCbCell;
                        rowCounter++;
                    }));
                }
            }
            catch (Exception e)
            {
                MessageLogger.LogMessageFromApplication(string.Format("Update table of devices\n{0}", e.Message));
            }
            #endregion
        }

        private void UpdateCellValuesInDevicesTable(bool transmissionDisabled, List<FcuDevice> list = null)
        {
            #region Update fields in this row
            int i = 0;
            int countRows = devicesDataGridView.Rows.Count;
            foreach (FcuDevice device in list ?? SortedListOfDevices)
            {
                if (i >= countRows)
                {
                    break;
                }
                if (devicesDataGridView.Rows[i].Cells["statusColumn"] != null)
                {
                    {
                        devicesDataGridView.Rows[i].Cells["statusColumn"].Value =
                                    GetDeviceStatusFromInt(device.FwStatus);
                    }
                }
                if (devicesDataGridView.Rows[i].Cells["firmwareVersionColumn"] != null)
                {
                    if (device.FirmwareVersion != null)
                    {
                        string firmwareVersion = device.FwStatus == (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER ? string.Format("BOOT {0}", device.FirmwareVersion) : device.FirmwareVersion.ToString();
                        devicesDataGridView.Rows[i].Cells["firmwareVersionColumn"].Value = firmwareVersion;
                    }
                }
                if (devicesDataGridView.Rows[i].Cells["bacnetIdColumn"] != null)
                {
                    devicesDataGridView.Rows[i].Cells["bacnetIdColumn"].Value =
                                device.DeviceBacnetId.ToString();
                }
                if (devicesDataGridView.Rows[i].Cells["deviceNameColumn"] != null)
                {
                    if (device.Name != null)
                    {
                        devicesDataGridView.Rows[i].Cells["deviceNameColumn"].Value =
                            device.Name;
                    }
                }
                if (devicesDataGridView.Rows[i].Cells["sedonaVirtualMachineStatusColumn"] != null)
                {
                    devicesDataGridView.Rows[i].Cells["sedonaVirtualMachineStatusColumn"].Value =
                                SedonaVirtualMachineStatusHelper.GetSvmStatusFromValue(device.ApplicationStatus);
                }
                i++;
            }
            #endregion
            #region Update colors of this row
            UpdateColorsInDevicesTableCells(transmissionDisabled, list);
            #endregion
        }

        private void UpdateColorsInDevicesTableCells(bool transmissionDisabled, List<FcuDevice> list = null)
        {
            int i = 0;
            int countRows = devicesDataGridView.Rows.Count;
            foreach (FcuDevice device in list ?? SortedListOfDevices)
            {
                try
                {
                    if (i >= countRows)
                    {
                        break;
                    }
                    if (usbConnected)
                    {
                        if (device.Name.Contains("USB"))
                        {
                            devicesDataGridView.Rows[i].Cells["checkedColumn"].Style.BackColor = DeviceDataGridColorHelper.UsbColor;
                            devicesDataGridView.Rows[i].Cells["macAddressColumn"].Style.BackColor = DeviceDataGridColorHelper.UsbColor;
                            devicesDataGridView.Rows[i].Cells["deviceNameColumn"].Style.BackColor = DeviceDataGridColorHelper.UsbColor;
                            devicesDataGridView.Rows[i].Cells["bacnetIdColumn"].Style.BackColor = DeviceDataGridColorHelper.UsbColor;
                            devicesDataGridView.Rows[i].Cells["sedonaVirtualMachineStatusColumn"].Style.BackColor = DeviceDataGridColorHelper.GetColorForApplicationStatusCell(device.ApplicationStatus);
                            Color fwColor = DeviceDataGridColorHelper.GetColorForFirmwareCell(device.FwStatus);
                            devicesDataGridView.Rows[i].Cells["firmwareVersionColumn"].Style.BackColor = fwColor;
                            devicesDataGridView.Rows[i].Cells["statusColumn"].Style.BackColor = fwColor;
                        }
                        else
                        {
                            SetColorOfTheSelectedRow(i, DeviceDataGridColorHelper.OfflineColor);
                        }
                    }
                    else
                    {
                        if (!transmissionDisabled)
                        {
                            if (device.FwStatus != (int)DeviceStatusHelper.DeviceStatus.OFFLINE)
                            {
                                devicesDataGridView.Rows[i].Cells["checkedColumn"].Style.BackColor = DeviceDataGridColorHelper.OnlineColor;
                                devicesDataGridView.Rows[i].Cells["macAddressColumn"].Style.BackColor = DeviceDataGridColorHelper.OnlineColor;
                                devicesDataGridView.Rows[i].Cells["deviceNameColumn"].Style.BackColor = DeviceDataGridColorHelper.OnlineColor;
                                devicesDataGridView.Rows[i].Cells["bacnetIdColumn"].Style.BackColor = DeviceDataGridColorHelper.OnlineColor;
                                devicesDataGridView.Rows[i].Cells["sedonaVirtualMachineStatusColumn"].Style.BackColor = DeviceDataGridColorHelper.GetColorForApplicationStatusCell(device.ApplicationStatus);
                                Color fwColor = DeviceDataGridColorHelper.GetColorForFirmwareCell(device.FwStatus);
                                devicesDataGridView.Rows[i].Cells["firmwareVersionColumn"].Style.BackColor = fwColor;
                                devicesDataGridView.Rows[i].Cells["statusColumn"].Style.BackColor = fwColor;
                            }
                            else
                            {
                                SetColorOfTheSelectedRow(i, DeviceDataGridColorHelper.OfflineColor);
                            }
                        }
                        else
                        {
                            SetColorOfTheSelectedRow(i, DeviceDataGridColorHelper.OfflineColor);
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageLogger.LogMessageFromApplication("Update colors in the devices grid:" + Environment.NewLine + e.Message);
                    Debug.WriteLine(e.Message);
                }
                finally
                {
                    i++;
                }
            }
        }

        private void UpdateBackupsInTableOfDevices()
        {
            string iSMAFilePath = string.Format("{0}\\config.ELDALIO", CurrentProject.Instance.ProjectFolder);

            if (File.Exists(iSMAFilePath))
            {
                #region Update list of backups
                OpenProject openForm = new OpenProject(iSMAFilePath, true);
                listOfBackups = openForm.BackupList;
                openForm.Dispose();
                #endregion
                #region Update combobox items
                int rowCounter = 0;
                foreach (FcuDevice device in SortedListOfDevices)
                {
                    string[] availableBackups = GetListOfBackupsForDevice(Convert.ToInt16(device.MacAddress));
                    devicesDataGridView.Invoke((Action)(() =>
                    {
                        try
                        {
                            DataGridViewComboBoxCell gridCbCell = new DataGridViewComboBoxCell();
                            if (availableBackups.Length == 0)
                            {
                                gridCbCell.Items.Add("N\\A");
                            }
                            else
                            {
                                gridCbCell.Items.AddRange(availableBackups);
                            }
                            gridCbCell.Value = gridCbCell.Items[0];
                            devicesDataGridView.Rows[rowCounter].Cells[devicesDataGridView.Columns.Count - 1] = gridCbCell;
                        }
                        catch (Exception e)
                        {
                            Debug.WriteLine(e.Message);
                        }
                    }));
                    rowCounter++;
                }
                #endregion
                #region Adding common backups to ComboBox
                foreach (DataGridViewRow row in devicesDataGridView.Rows)
                {
                    var backupCell = row.Cells["availableBackupColumn"];
                    if (backupCell is DataGridViewComboBoxCell)
                    {
                        foreach (string item in (backupCell as DataGridViewComboBoxCell).Items)
                        {
                            if (!cb_GlobalBackupTimestamp.Items.Contains(item) && !item.Equals("N\\A"))
                            {
                                cb_GlobalBackupTimestamp.Items.Add(item);
                            }
                        }
                    }
                }
                if (cb_GlobalBackupTimestamp.Items.Count > 0)
                {
                    if (cb_GlobalBackupTimestamp.Items.Contains("N\\A"))
                    {
                        try
                        {
                            cb_GlobalBackupTimestamp.Items.Remove("N\\A");
                        }
                        catch (Exception e)
                        {
                            Debug.WriteLine(e.ToString());
                        }
                    }
                    string[] values = new string[cb_GlobalBackupTimestamp.Items.Count];
                    cb_GlobalBackupTimestamp.Items.CopyTo(values, 0);
                    Array.Sort(values);
                    Array.Reverse(values);
                    cb_GlobalBackupTimestamp.Items.Clear();
                    cb_GlobalBackupTimestamp.Items.AddRange(values);
                    cb_GlobalBackupTimestamp.SelectedIndex = 0;
                }
                #endregion
            }
            else
            {
                MessageLogger.LogMessageFromApplication("Configuration file does not exist.");
                Debug.WriteLine("Configuration file does not exist.");
            }
        }
        private string[] GetListOfBackupsForDevice(Int16 macAddress)
        {
            List<string> availableBackups = new List<string>();
            foreach (Widgets.OpenProject.Backup backup in listOfBackups)
            {
                if (backup.macAddress == macAddress)
                {
                    foreach (string backupDate in backup.backups.Keys)
                    {
                        availableBackups.Add(backupDate);
                    }
                }
            }
            availableBackups.Reverse();
            return availableBackups.ToArray();
        }

        private string GetDeviceStatusFromInt(int status)
        {
            switch (status)
            {
                case (int)DeviceStatusHelper.DeviceStatus.OFFLINE:
                    return "OFFLINE";
                case (int)DeviceStatusHelper.DeviceStatus.ONLINE:
                    return "ONLINE";
                case (int)DeviceStatusHelper.DeviceStatus.OUTDATED:
                    return "OUTDATED";
                case (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER:
                    return "BOOTLOADER";
                case (int)DeviceStatusHelper.DeviceStatus.NOTCOMPATIBLE:
                    return "NOT COMPATIBLE";
                default:
                    return "UNKNOWN";
            }
        }
        #endregion
        #region Get selected devices
        /// <summary>
        /// Gets desired backup timestamp for each device if is checked
        /// </summary>
        /// <returns>Contains information about MAC address and backup timestamp of device</returns>
        public Dictionary<Int16, string> GetListOfBackupTimestampsForCheckedDevices()
        {
            Dictionary<Int16, string> listOfTimestampsPerDevice = new Dictionary<Int16, string>();
            foreach (DataGridViewRow row in devicesDataGridView.Rows)
            {
                if (row.Cells[0] is DataGridViewCheckBoxCell)
                {
                    var deviceChecked = row.Cells["checkedColumn"] as DataGridViewCheckBoxCell;
                    if (Convert.ToBoolean(deviceChecked.Value))
                    {
                        if (row.Cells["availableBackupColumn"] is DataGridViewComboBoxCell)
                        {
                            var backupTimestamp = (row.Cells["availableBackupColumn"] as DataGridViewComboBoxCell).Value.ToString();
                            if (!backupTimestamp.Contains("N\\A"))
                            {
                                Int16 macAddress = Convert.ToInt16(row.Cells["macAddressColumn"].Value);
                                listOfTimestampsPerDevice.Add(macAddress, backupTimestamp);
                            }
                        }
                    }
                }
            }
            return listOfTimestampsPerDevice;
        }

        /// <summary>
        /// Checks if desired device is checked in DataGrid
        /// </summary>
        /// <returns>Contains information about MAC address and BACnet ID of device</returns>
        private Dictionary<Int16, uint> GetCheckedDevicesFromDeviceList()
        {
            Dictionary<Int16, uint> listOfCheckedDevices = new Dictionary<Int16, uint>();
            foreach (DataGridViewRow row in devicesDataGridView.Rows)
            {
                if (row.Cells[0] is DataGridViewCheckBoxCell)
                {
                    var deviceChecked = row.Cells["checkedColumn"] as DataGridViewCheckBoxCell;
                    if (Convert.ToBoolean(deviceChecked.Value))
                    {
                        uint bacnetId = Convert.ToUInt32(row.Cells["bacnetIdColumn"].Value);
                        Int16 macAddress = Convert.ToInt16(row.Cells["macAddressColumn"].Value);
                        if (!listOfCheckedDevices.ContainsKey(macAddress))
                            listOfCheckedDevices.Add(macAddress, bacnetId);
                    }
                }
            }
            return listOfCheckedDevices;
        }
        #endregion

        private void devicesDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            #region Set table actions buttons enabled if rows exists
            if (devicesDataGridView.Rows.Count > 0)
            {
                EnableTableActionsButtons(true);
            }
            else
            {
                EnableTableActionsButtons(false);
            }
            #endregion
            if (blockTableUpdate)
                return;

            int numberOfDevicesChecked = GetCheckedDevicesFromDeviceList().Count;
            SetTextOfSelectedDevicesLabel(numberOfDevicesChecked.ToString(), devicesDataGridView.Rows.Count.ToString());

            foreach (DataGridViewRow row in devicesDataGridView.Rows)
            {
                var backupCell = row.Cells["availableBackupColumn"];
                if (backupCell is DataGridViewComboBoxCell)
                {
                    foreach (string item in (backupCell as DataGridViewComboBoxCell).Items)
                    {
                        if (!cb_GlobalBackupTimestamp.Items.Contains(item) && !item.Equals("N\\A"))
                        {
                            cb_GlobalBackupTimestamp.Items.Add(item);
                        }
                    }
                }
            }
            if (cb_GlobalBackupTimestamp.Items.Count > 0)
            {
                string[] values = new string[cb_GlobalBackupTimestamp.Items.Count];
                cb_GlobalBackupTimestamp.Items.CopyTo(values, 0);
                Array.Sort(values);
                Array.Reverse(values);
                cb_GlobalBackupTimestamp.Items.Clear();
                cb_GlobalBackupTimestamp.Items.AddRange(values);
                cb_GlobalBackupTimestamp.SelectedIndex = 0;
            }
        }

        private void devicesDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Mono's DataGridView clears its rows while the window is disposed; no device is removed then.
            if (this.Disposing)
                return;
            #region Set table actions buttons enabled if rows exists
            if (devicesDataGridView.Rows.Count > 0)
            {
                EnableTableActionsButtons(true);
            }
            else
            {
                EnableTableActionsButtons(false);
            }
            #endregion
            int numberOfDevicesChecked = GetCheckedDevicesFromDeviceList().Count;
            SetTextOfSelectedDevicesLabel(numberOfDevicesChecked.ToString(), devicesDataGridView.Rows.Count.ToString());
            #region Updating devices in config.ELDALIO file
            string iSMAFilePath = string.Format("{0}\\config.ELDALIO", CurrentProject.Instance.ProjectFolder);
            if (File.Exists(iSMAFilePath))
            {
                XDocument configDoc;
                using (XmlReader reader = XmlReader.Create(iSMAFilePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    configDoc = XDocument.Load(reader);
                }

                XElement[] devices = new XElement[SortedListOfDevices.Count];
                int deviceIndex = 0;
                foreach (FcuDevice device in SortedListOfDevices)
                {
                    if (device.Name.Contains("LP"))
                        continue;
                    string deviceName = GetDeviceNameWithoutUSB(device.Name);
                    devices[deviceIndex] = new XElement("device",
                                    new XElement("name", deviceName),
                                    new XElement("macAddress", device.MacAddress),
                                    new XElement("bacnetId", device.DeviceBacnetId),
                                    new XElement("firmwareVersion", device.FirmwareVersion));
                    deviceIndex++;
                }

                configDoc.Element("project").Element("devices").ReplaceAll(devices.ToList());
                configDoc.Save(iSMAFilePath);
            }
            #endregion
        }

        private void devicesDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            #region Update UI elements
            #region Update UI in the case of change in the device table (checking it)
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                if (usbConnected)
                {
                    if (SortedListOfDevices[e.RowIndex].Name.Contains("USB"))
                    {
                        int numberOfDevicesChecked = GetCheckedDevicesFromDeviceList().Count;
                        SetTextOfSelectedDevicesLabel(numberOfDevicesChecked.ToString(), "1");
                        if (numberOfDevicesChecked > 0)
                        {
                            EnableButtonsAvailableAfterDeviceCheck(transmissionStarted);
                        }
                        else
                        {
                            DisableButtonsAvailableAfterDeviceCheck();
                        }
                    }
                    else if (Convert.ToBoolean(devicesDataGridView.Rows[e.RowIndex].Cells[0].Value))
                    {
                        devicesDataGridView.Rows[e.RowIndex].Cells[0].Value = false;
                    }
                }
                else
                {
                    int numberOfDevicesChecked = GetCheckedDevicesFromDeviceList().Count;
                    SetTextOfSelectedDevicesLabel(numberOfDevicesChecked.ToString(), devicesDataGridView.Rows.Count.ToString());
                    if (numberOfDevicesChecked > 0)
                    {
                        EnableButtonsAvailableAfterDeviceCheck(transmissionStarted);
                    }
                    else
                    {
                        DisableButtonsAvailableAfterDeviceCheck();
                    }
                }
            }
            #endregion
            #region Update UI in the case of change in the device table (selecting backup combobox item)
            else if (e.ColumnIndex > 0 && e.RowIndex != -1)
            {
                if (blockTableUpdate)
                    return;
            
                string iSMAFilePath = string.Format("{0}\\config.ELDALIO", CurrentProject.Instance.ProjectFolder);
                if (File.Exists(iSMAFilePath))
                {
                    XDocument configDoc;
                    using (XmlReader reader = XmlReader.Create(iSMAFilePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        configDoc = XDocument.Load(reader);
                    }

                    XElement[] devices = new XElement[SortedListOfDevices.Count];
                    int deviceIndex = 0;
                    foreach (FcuDevice device in SortedListOfDevices)
                    {
                        if (device.Name == null)
                            continue;
                        if (device.Name.Contains("LP"))
                            continue;
                        string deviceName = GetDeviceNameWithoutUSB(device.Name);
                        devices[deviceIndex] = new XElement("device",
                                        new XElement("name", deviceName),
                                        new XElement("macAddress", device.MacAddress),
                                        new XElement("bacnetId", device.DeviceBacnetId),
                                        new XElement("firmwareVersion", device.FirmwareVersion));
                        deviceIndex++;
                    }

                    configDoc.Element("project").Element("devices").ReplaceAll(devices.ToList());
                    configDoc.Save(iSMAFilePath);
                }
            }
            #endregion
            #endregion
        }

        private void devicesDataGridView_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            #region Update UI in the case of change in the device table (ending editing cell)
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                devicesDataGridView.EndEdit();
            }
            #endregion
        }

        /// <summary>
        /// Enables right-click menu
        /// </summary>
        private void devicesDataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            #region Making devices checked by right click menu (only if project is started and USB disconnected)
            if (CurrentProject.Instance.ProjectName != null && !usbConnected)
            {
                if (e.Button == MouseButtons.Right)
                {
                    ContextMenu m = new ContextMenu();
                    int currentMouseOverRow = devicesDataGridView.HitTest(e.X, e.Y).RowIndex;

                    if (currentMouseOverRow >= 0)
                    {
                        MenuItem pingDevice = new MenuItem(string.Format("Ping device at place {0} on the list.", (currentMouseOverRow + 1)));
                        pingDevice.Click += new EventHandler(ping_Click);
                        m.MenuItems.Add(pingDevice);
                        m.Show(devicesDataGridView, new Point(e.X, e.Y));
                    }
                }
            }
            #endregion
        }

        #region GridView right-click menu click
        private void ping_Click(object sender, EventArgs e)
        {
            if (transmissionStarted)
            {
                string textClicked = (sender as MenuItem).Text;
                string matchedString = Regex.Match(textClicked, @"\d+").Value;
                int deviceNumberOnTheList;
                if (int.TryParse(matchedString, out deviceNumberOnTheList))
                {
                    PingDevice(deviceNumberOnTheList);
                }
            }
            else
            {
                MessageBox.Show("To ping device, please start transmission.", "Transmission not started", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void PingDevice(int numberOnTheList)
        {
            StopContinuousRefreshing();
            switch (CurrentProject.Instance.Protocol)
            {
                case SelectedProtocol.ModbusRTU:
                    PingModbusDevice(numberOnTheList);
                    break;
                case SelectedProtocol.BACnetMSTP:
                    PingBacnetDevice(numberOnTheList);
                    break;
            }
            StartContinuousRefreshing();
        }
        #endregion

        #region Compile application to sax or sab (by executing sedonac.exe)
        private bool CompileToSabOrSax(bool toSax)
        {
            string sedonaTool = Application.UserAppDataPath + @"\sedona\bin\sedonac.exe";
            string sedonaPath = Application.UserAppDataPath + @"\sedona\bin";

            Process proc = new Process();
            proc.StartInfo.FileName = sedonaTool;
            proc.StartInfo.WorkingDirectory = sedonaPath;
            proc.StartInfo.Arguments = toSax ? @"..\apps\app.sab" : @"..\apps\app.sax";
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.CreateNoWindow = true;
            try
            {
                proc.Start();
            }
            catch (Exception e)
            {
                MessageLogger.LogMessageFromApplication("Sedonac.exe process start: " + Environment.NewLine + e.ToString());
                Debug.WriteLine(e.ToString());
                return false;
            }

            List<string> output = new List<string>();
            while (!proc.StandardOutput.EndOfStream)
            {
                output.Add(proc.StandardOutput.ReadLine());
            }

            proc.Dispose();

            MessageLogger.LogMessageFromApplication(string.Format("Change application to {0}:{1}{2}",
                (toSax) ? "sax" : "sab",
                Environment.NewLine,
                string.Join(Environment.NewLine, output)));

            string isSuccess = output.FirstOrDefault(o => o.Contains("Success!"));
            if (isSuccess != null)
                return true;
            return false;
        }

        private bool CompileToSab()
        {
            return CompileToSabOrSax(false);
        }

        private bool CompileToSax()
        {
            return CompileToSabOrSax(true);
        }
        #endregion

        private bool CheckIfFirmwareVersionOfTheDeviceHasProperValue(string firmwareVersion)
        {
            Version deviceFwVersion;
            if (firmwareVersion.Equals("25.5") || !Version.TryParse(firmwareVersion, out deviceFwVersion))
            {
                return false;
            }
            return true;
        }

        #region BACnet MSTP Protocol functions
        private void StopBacnetTransmission()
        {
            lock (devicesListMSTP)
            {
                devicesListMSTP.Clear();

            }
            #region Stopping Bacnet MSTP communication
            StopContinuousRefreshing();
            bacnetClientLine.Clear();

            #region Set offline for all
            foreach (FcuDevice device in SortedListOfDevices)
            {
                device.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                device.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
            }
            #endregion

            UpdateCellValuesInDevicesTable(true);
            if (MSTPBacnetClient != null)
                MSTPBacnetClient.Dispose();
            DisableButtonsAfterTransmissionEnd();
            transmissionStarted = false;
            #endregion
        }

        private void PerformContinuousBacnetRefresh()
        {
            while (true)
            {
                if (bw_TransmissionListRefresh.CancellationPending)
                {
                    return;
                }

                #region Creating lists and variables for loop
                List<FcuDevice> sortedListCopy = new List<FcuDevice>();
                sortedListCopy.AddRange(SortedListOfDevices);
                BacnetClient selectedClient = MSTPBacnetClient;
                this.ListOfDevices.Clear();
                Version actualVersionOfFcuFirmware = new Version(firmwareChecker.FCUActualFirmwareVersion());
                #endregion

                lock (sortedListCopy)
                {
                    #region Creating loop
                    foreach (FcuDevice recipient in sortedListCopy)
                    {
                        if (bw_TransmissionListRefresh.CancellationPending)
                        {
                            break;
                        }
                        try
                        {
                            #region Initialize variables
                            IList<BacnetValue> property;
                            BacnetAddress requestedAddress = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new byte[] { Convert.ToByte(recipient.MacAddress) });
                            #endregion

                            #region Trying to read device model
                            if (selectedClient.ReadPropertyRequest(requestedAddress, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, recipient.DeviceBacnetId), BacnetPropertyIds.PROP_MODEL_NAME, out property))
                            {
                                if (bw_TransmissionListRefresh.CancellationPending)
                                {
                                    return;
                                }
                                #region Device answer to ReadModelRequest
                                if (property[0].ToString().Equals("iSMA-B-FCU"))
                                {
                                    recipient.Name = "iSMA-B-FCU";
                                    recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                                }
                                else if (property[0].ToString().Equals("iSMA-B-FCU-BOOT"))
                                {
                                    recipient.Name = "iSMA-B-FCU";
                                    recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER;
                                }
                                #endregion
                                Thread.Sleep(50);

                                #region Trying to read device firmware version
                                if (selectedClient.ReadPropertyRequest(requestedAddress, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, recipient.DeviceBacnetId), BacnetPropertyIds.PROP_FIRMWARE_REVISION, out property))
                                {
                                    recipient.FirmwareVersion = new Version(property[0].ToString());
                                    if (recipient.FwStatus != (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER)
                                    {
                                        if (recipient.FirmwareVersion > actualVersionOfFcuFirmware)
                                        {
                                            recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.NOTCOMPATIBLE;
                                        }
                                        else if (recipient.FirmwareVersion < actualVersionOfFcuFirmware)
                                        {
                                            recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OUTDATED;
                                        }
                                        #region Checking if device supports Sedona VM status property (it comes with firmware v1.3.1)

                                        if (recipient.FirmwareVersion > new Version("1.3"))
                                        {
                                            Thread.Sleep(50);
                                            #region Trying to read Sedona virtual machine status
                                            if (selectedClient.ReadPropertyRequest(requestedAddress,
                                                new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, recipient.DeviceBacnetId),
                                                BacnetPropertyIds.MYPROP_SEDONA_VM_STATUS, out property))
                                            {
                                                int applicationStatus;
                                                if (int.TryParse(property[0].ToString(), out applicationStatus))
                                                {
                                                    recipient.ApplicationStatus = applicationStatus;
                                                }
                                                else
                                                    recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.UNKNOWN;
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.NOT_AVAILABLE;
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                                    }
                                }
                                #endregion
                                else
                                {
                                    recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                                    recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                                }
                            }
                            #endregion
                            else
                            {
                                recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                                recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                            }
                        }
                        catch (Exception e)
                        {
                            MessageLogger.LogMessageFromApplication("BACnet continuous refreshing: " + Environment.NewLine + e.ToString());
                            recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                            Debug.WriteLine(e.ToString());
                        }
                        #region Copying data read in the loop
                        this.ListOfDevices.Clear();
                        this.ListOfDevices.AddRange(sortedListCopy);


                        if (bw_TransmissionListRefresh.CancellationPending)
                        {
                            break;
                        }

                        this.Invoke((Action)(() =>
                        {
                            UpdateCellValuesInDevicesTable(false);
                        }));
                        #endregion
                        Thread.Sleep(100);
                    }
                    #endregion
                }
                SortedListOfDevices = ListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                bw_TransmissionListRefresh.ReportProgress(0);
                Thread.Sleep(1000);
            }
        }

        private void PingBacnetDevice(int numberOnTheList)
        {
            BacnetClient selectedClient = MSTPBacnetClient;
            Version actualVersionOfFcuFirmware = new Version(firmwareChecker.FCUActualFirmwareVersion());
            #region Selecting recipient from list
            if (SortedListOfDevices.Count < numberOnTheList)
                return;
            FcuDevice recipient = SortedListOfDevices[numberOnTheList - 1];
            #endregion

            try
            {
                IList<BacnetValue> property;
                BacnetAddress requestedAddress = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new byte[] { Convert.ToByte(recipient.MacAddress) });

                #region Trying to read device model
                if (selectedClient.ReadPropertyRequest(requestedAddress, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, recipient.DeviceBacnetId), BacnetPropertyIds.PROP_MODEL_NAME, out property))
                {
                    #region Device answer to ReadModelRequest
                    if (property[0].ToString().Equals("iSMA-B-FCU"))
                    {
                        recipient.Name = "iSMA-B-FCU";
                        recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                    }
                    else if (property[0].ToString().Equals("iSMA-B-FCU-BOOT"))
                    {
                        recipient.Name = "iSMA-B-FCU";
                        recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER;
                    }
                    #endregion

                    Thread.Sleep(50);
                    if (recipient.FwStatus != (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER)
                    {
                        #region Trying to read device firmware version
                        if (selectedClient.ReadPropertyRequest(requestedAddress, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, recipient.DeviceBacnetId), BacnetPropertyIds.PROP_FIRMWARE_REVISION, out property))
                        {
                            recipient.FirmwareVersion = new Version(property[0].ToString());
                            if (recipient.FirmwareVersion > actualVersionOfFcuFirmware)
                            {
                                recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.NOTCOMPATIBLE;
                            }
                            else if (recipient.FirmwareVersion < actualVersionOfFcuFirmware)
                            {
                                recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OUTDATED;
                            }
                            #region Checking if device supports Sedona VM status property (it comes with firmware v1.3.1)
                            if (recipient.FirmwareVersion > new Version("1.3"))
                            {
                                Thread.Sleep(50);
                                #region Trying to read Sedona virtual machine status
                                if (selectedClient.ReadPropertyRequest(requestedAddress,
                                    new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, recipient.DeviceBacnetId),
                                    BacnetPropertyIds.MYPROP_SEDONA_VM_STATUS, out property))
                                {
                                    int applicationStatus;
                                    if (int.TryParse(property[0].ToString(), out applicationStatus))
                                    {
                                        recipient.ApplicationStatus = applicationStatus;
                                    }
                                    else
                                        recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.UNKNOWN;
                                }
                                #endregion
                            }
                            else
                            {
                                recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.NOT_AVAILABLE;
                            }
                        }
                        #endregion
                        else
                        {
                            recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                            recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                        }
                    }
                    #endregion
                    else
                    {
                        recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                    }
                }
                #endregion
                else
                {
                    recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                    recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                }
            }
            catch (Exception e)
            {
                MessageLogger.LogMessageFromApplication("Ping BACnet device: " + Environment.NewLine + e.ToString());
                recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                Debug.WriteLine(e.ToString());
            }
            #region Copying data
            SortedListOfDevices[numberOnTheList - 1] = recipient;
            SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
            this.Invoke((Action)(() =>
            {
                UpdateCellValuesInDevicesTable(false);
            }));
            #endregion
        }

        private string PrepareBacnetSpecialCommand(CommunicationHelper.SpecialCommands specialCommand)
        {
            #region Stop continuous refreshing, prepare actions to be taken, perform actions and start continuous refreshing
            StopContinuousRefreshing();
            #region Getting list of devices
            Dictionary<Int16, uint> listOfDevices = GetCheckedDevicesFromDeviceList();
            #endregion
            #region Performing special command for specific device
            Dictionary<uint, bool> listOfResults = SendBacnetSpecialCommand(listOfDevices, specialCommand);
            #endregion
            string response = ParseSpecialCommandResponse(listOfResults, specialCommand); 
            Thread.Sleep(150);
            StartContinuousRefreshing();
            #endregion
            return response;
        }

        private string ParseSpecialCommandResponse(Dictionary<uint, bool> listOfResults, CommunicationHelper.SpecialCommands specialCommand)
        {
            #region Parse results to the string
            string operation = string.Empty;
            switch (specialCommand)
            {
                case CommunicationHelper.SpecialCommands.RESET_DEVICE:
                    operation = "Restart ";
                    break;
                case CommunicationHelper.SpecialCommands.DEFAULT_SETTINGS:
                    operation = "Default settings ";
                    break;
            }
            string messageSuccess = string.Format("{0} command successfuly sent to devices: ", operation);
            string messageFailed = string.Format("Failed to send {0}to devices: ", operation.ToLower());

            string result = string.Empty;

            bool messageFailedExists = false;

            foreach (uint key in listOfResults.Keys)
            {
                bool isSuccess = listOfResults[key];
                if (isSuccess)
                {
                    messageSuccess += key + ", ";
                }
                else
                {
                    messageFailedExists = true;
                    messageFailed += key + ", ";
                }
            }

            messageSuccess = messageSuccess.Remove(messageSuccess.Length - 2);
            messageFailed = messageFailed.Remove(messageFailed.Length - 2);

            messageSuccess += ".";
            messageFailed += ".";

            result = string.Format("{0}{1}{2}", messageSuccess, Environment.NewLine, messageFailedExists ? messageFailed : string.Empty);

            return result;
            #endregion
        }

        private Dictionary<uint, bool> SendBacnetSpecialCommand(Dictionary<Int16, uint> listOfBacnetDevices, CommunicationHelper.SpecialCommands command)
        {
            Dictionary<uint, bool> listOfResults = new Dictionary<uint, bool>();
            #region Specifying special commands
            IList<BacnetValue> specialCommandValue = new BacnetValue[1] { new BacnetValue(Convert.ToUInt32(command)) };
            #endregion

            BacnetAddress requestedAddress;
            BacnetClient selectedClient = MSTPBacnetClient;
            #region Set device restart commands for each device
            foreach (Int16 macAddress in listOfBacnetDevices.Keys)
            {
                requestedAddress = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new byte[] { Convert.ToByte(macAddress) });
                var bacnetId = listOfBacnetDevices[macAddress];
                try
                {
                    bool success = selectedClient.WritePropertyRequest(requestedAddress, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
                                                          BacnetPropertyIds.MYPROP_MODBUS_REG_0, specialCommandValue);
                    listOfResults.Add(bacnetId, success);
                }
                catch
                {
                    listOfResults.Add(bacnetId, false);
                }
            }
            #endregion
            return listOfResults;
        }

        private static BacnetAddress DeviceAddr(uint device_id)
        {
            BacnetAddress deviceAddress;
            lock (devicesListMSTP)
            {
                foreach (BacNode b in devicesListMSTP)
                {
                    deviceAddress = b.getAdd(device_id);
                    if (deviceAddress != null)
                        return deviceAddress;
                }

            }
            return null;
        }

        private void AddItems()
        {
            #region Create new transport client
            string comPortName = CurrentProject.Instance.ComPort;
            int baudrateValue = (int)CurrentProject.Instance.Baudrate;
            short softwareBacnetId = CurrentProject.Instance.SoftwareBacnetId;
            byte maximumMasterValue = BacnetProtocolTransportProperties.Instance.MaxMasterValue;
            byte maximumInfoFramesValue = BacnetProtocolTransportProperties.Instance.MaxInfoFramesValue;
            int timeoutValue = BacnetProtocolTransportProperties.Instance.TimeoutValue;
            int retriesValue = BacnetProtocolTransportProperties.Instance.Retries;
            byte proposedWindowSize = BacnetProtocolTransportProperties.Instance.ProposedWindowSize;
            byte segmentsMax = BacnetProtocolTransportProperties.Instance.SegmentsMax;

            var bMstp = new BacnetMstpProtocolTransport(comPortName, baudrateValue, softwareBacnetId, maximumMasterValue, maximumInfoFramesValue);
            bMstp.StateLogging = false;
            MSTPBacnetClient = new BacnetClient(bMstp, timeoutValue, retriesValue);
            #endregion
            #region Set new transport client
            BacnetClient comm = MSTPBacnetClient;

            try
            {
                bacnetClientLine.Add(comm, new BacnetDeviceLine(comm));
            }
            catch { return; }
            #endregion
            #region Set other options
            try
            {
                comm.ProposedWindowSize = proposedWindowSize;
                comm.Retries = retriesValue;
                comm.Timeout = timeoutValue;
                comm.MaxSegments = BacnetClient.GetSegmentsCount(segmentsMax);
                comm.OnWhoIs += new BacnetClient.WhoIsHandler(OnWhoIsIgnore);
                comm.OnIam += new BacnetClient.IamHandler(handler_OnIAmMSTP);
                comm.Start();
            }
            catch (Exception ex)
            {
                bacnetClientLine.Remove(comm);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
            }
            #endregion
        }
        private void OnWhoIsIgnore(BacnetClient sender, BacnetAddress adr, int low_limit, int high_limit)
        {
        }

        private void handler_OnIAmMSTP(BacnetClient sender, BacnetAddress addr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id)
        {
            #region If discoverForm is open then just update variable along with new device found
            if (discoverForm != null)
            {
                discoverForm.IncrementFoundDevices();
            }
            #endregion
            #region Add device to list of found devices if it's not on the list already
            lock (devicesListMSTP)
            {
                foreach (BacNode b in devicesListMSTP)
                {
                    if (b.getAdd(device_id) != null)
                        return;
                }
                devicesListMSTP.Add(new BacNode(addr, device_id));
            }
            #endregion
        }
        #endregion

        #region BACnet Bw function handlers (start, stop)
        private void StartContinuousRefreshing()
        {
            if (transmissionStarted)
            {
                if (!bw_TransmissionListRefresh.IsBusy)
                {
                    bw_TransmissionListRefresh.RunWorkerAsync();
                }
            }
        }

        private void StopContinuousRefreshing()
        {
            if (bw_TransmissionListRefresh.IsBusy)
            {
                bw_TransmissionListRefresh.CancelAsync();
            }

            #region Cursor wait until refreshing is finished
            int cursorWaitTimeout = 0;
            while (bw_TransmissionListRefresh.IsBusy && cursorWaitTimeout < 92)
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
                Thread.Sleep(100);
                cursorWaitTimeout++;
            }
            Cursor.Current = Cursors.Default;
            #endregion
        }
        #endregion

        #region Modbus RTU Protocol functions
        private void StopModbusTransmission()
        {
            StopContinuousRefreshing();
            mb.Close();

            #region Set offline for all
            foreach (FcuDevice device in SortedListOfDevices)
            {
                device.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                device.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
            }
            #endregion

            UpdateCellValuesInDevicesTable(true);
            DisableButtonsAfterTransmissionEnd();
            transmissionStarted = false;
        }

        private string PrepareModbusSpecialCommand(CommunicationHelper.SpecialCommands specialCommand)
        {
            #region Stop continuous refreshing, prepare actions to be taken, perform actions and start continuous refreshing
            StopContinuousRefreshing();
            #region Getting list of devices
            Dictionary<Int16, uint> listOfDevices = GetCheckedDevicesFromDeviceList();
            #endregion
            #region Performing special command for specific device
            Dictionary<uint, bool> listOfResults = SendModbusSpecialCommand(listOfDevices, specialCommand);
            #endregion
            string response = ParseSpecialCommandResponse(listOfResults, specialCommand);
            Thread.Sleep(150);
            StartContinuousRefreshing();
            #endregion
            return response;
        }

        private Dictionary<uint, bool> SendModbusSpecialCommand(Dictionary<Int16, uint> listOfDevices, CommunicationHelper.SpecialCommands command)
        {
            Dictionary<uint, bool> listOfResults = new Dictionary<uint, bool>();
            #region Set device restart commands for each device
            string comPortName = CurrentProject.Instance.ComPort;
            int baudrateValue = (int)CurrentProject.Instance.Baudrate;
            Parity parityBits = GetParity(CurrentProject.Instance.ParityBits);
            foreach (Int16 macAddress in listOfDevices.Keys)
            {
                if (mb.serialPortOpen || //If COM port was previously open then no need to open it again
                                                     mb.Open(comPortName, baudrateValue, 8, parityBits, StopBits.One, 1000)) //Trying to open COM port
                {
                    short[] specialCommandValue = { (short)command };

                    try
                    {
                        bool success = mb.SendFc16((byte)macAddress, 0, 1, specialCommandValue);
                        listOfResults.Add((uint)macAddress, success);
                    }
                    catch (Exception e)
                    {
                        MessageLogger.LogMessageFromApplication("Modbus Special Command: " + Environment.NewLine + e.ToString());
                        listOfResults.Add((uint)macAddress, false);
                        Debug.WriteLine(e.ToString());
                    }
                }
            }
            #endregion
            return listOfResults;
        }

        private void PerformContinuousModbusRefresh()
        {
            while (true)
            {
                #region Create variables
                string portName = CurrentProject.Instance.ComPort;
                int baudrate = (int)CurrentProject.Instance.Baudrate;
                Parity parityBits;
                short[] rejestry = new short[2];
                #endregion

                #region Choosing how parity bits were set in the configuration file
                parityBits = GetParity(CurrentProject.Instance.ParityBits);
                #endregion

                if (bw_TransmissionListRefresh.CancellationPending)
                {
                    return;
                }

                #region Creating lists and variables for loop
                List<FcuDevice> sortedListCopy = new List<FcuDevice>();
                sortedListCopy.AddRange(SortedListOfDevices);
                Version actualVersionOfFcuFirmware = new Version(firmwareChecker.FCUActualFirmwareVersion());
                #endregion

                lock (sortedListCopy)
                {
                    #region Creating loop
                    foreach (FcuDevice recipient in sortedListCopy)
                    {
                        if (bw_TransmissionListRefresh.CancellationPending)
                        {
                            break;
                        }

                        if (mb.serialPortOpen || //If COM port was previously open then no need to open it again
                            mb.Open(portName, baudrate, 8, parityBits, StopBits.One, 1000)) //Trying to open COM port
                        {
                            #region Trying to read device type and firmware version
                            if (mb.SendFc3(Convert.ToByte(recipient.MacAddress), 0, 1, ref rejestry))
                            {
                                #region Firmware status of device (boot/normal)
                                int BOOT = 0xEE;
                                int firmwareStatus = rejestry[0] & 0xFF;
                                if (firmwareStatus == 110)
                                {
                                    recipient.Name = "iSMA-B-FCU";
                                    recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                                }
                                else if (firmwareStatus == BOOT)
                                {
                                    recipient.Name = "iSMA-B-FCU";
                                    recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER;
                                }
                                string firmwareVersionForCheck = (((rejestry[0] >> 8) & 0xFF) / 10).ToString() + "."
                                    + (((rejestry[0] >> 8) & 0xFF) % 10).ToString();
                                #endregion
                                recipient.FirmwareVersion = new Version(firmwareVersionForCheck);
                                if (recipient.FwStatus != (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER)
                                {
                                    #region Set device status: updated, outdated, not compatible with firmware
                                    if (recipient.FirmwareVersion > actualVersionOfFcuFirmware)
                                    {
                                        recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.NOTCOMPATIBLE;
                                    }
                                    else if (recipient.FirmwareVersion < actualVersionOfFcuFirmware)
                                    {
                                        recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OUTDATED;
                                    }
                                    #endregion
                                    #region Checking if device supports Sedona VM status function
                                    if (recipient.FirmwareVersion > new Version("1.3"))
                                    {
                                        Thread.Sleep(50);
                                        recipient.ApplicationStatus = !mb.SendFc3(Convert.ToByte(recipient.MacAddress), 99, 1, ref rejestry) ? (int)SedonaVirtualMachineStatusHelper.SvmStatus.UNKNOWN : rejestry[0];
                                    }
                                    else
                                    {
                                        recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.NOT_AVAILABLE;
                                    }

                                    #endregion
                                    Thread.Sleep(50);

                                    #region Read BACnet ID of this device, if it is not set then use 826000 + MAC address
                                    if (mb.SendFc3(Convert.ToByte(recipient.MacAddress), 0x0E, 2, ref rejestry))
                                    {
                                        byte[] bytesToCheck = new byte[rejestry.Length * 2];
                                        Buffer.BlockCopy(rejestry, 0, bytesToCheck, 0, bytesToCheck.Length);
                                        uint bacnetId = BitConverter.ToUInt32(bytesToCheck, 0);
                                        if (bacnetId == 0xFFFFFFFF)
                                        {
                                            uint deviceMacAdd;
                                            if (uint.TryParse(recipient.MacAddress, out deviceMacAdd))
                                            {
                                                recipient.DeviceBacnetId = 826000 + deviceMacAdd;
                                            }
                                            else
                                            {
                                                recipient.DeviceBacnetId = 826000;
                                            }
                                        }
                                        else
                                        {
                                            recipient.DeviceBacnetId = bacnetId;
                                        }
                                    }
                                    else
                                    {
                                        recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                                        recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                                    }
                                    #endregion
                                }
                                else
                                {
                                    recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                                }
                            }
                            else
                            {
                                recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                                recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                            }
                            #endregion
                            #region Copying data read in the loop
                            this.ListOfDevices.Clear();
                            this.ListOfDevices.AddRange(sortedListCopy);


                            if (bw_TransmissionListRefresh.CancellationPending)
                            {
                                break;
                            }

                            this.Invoke((Action)(() =>
                            {
                                UpdateCellValuesInDevicesTable(false, ListOfDevices);
                            }));
                            #endregion
                            Thread.Sleep(1100);
                        }
                        else
                        {
                            recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                            recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                            // The pass's devices are copied here too, so that the list kept at its end holds them all.
                            this.ListOfDevices.Clear();
                            this.ListOfDevices.AddRange(sortedListCopy);
                            this.Invoke((Action)(() =>
                            {
                                UpdateCellValuesInDevicesTable(false, ListOfDevices);
                            }));
                        }
                    }
                    #region Copying data read in the loop (if there is no device on the list)
                    if (sortedListCopy.Count == 0)
                    {
                        this.ListOfDevices.Clear();
                    }
                    #endregion
                    #endregion
                }
                SortedListOfDevices = ListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                bw_TransmissionListRefresh.ReportProgress(0);
                Thread.Sleep(1000);
            }
        }

        private void PingModbusDevice(int numberOnTheList)
        {
            string portName = CurrentProject.Instance.ComPort;
            int baudrate = (int)CurrentProject.Instance.Baudrate;
            Parity parityBits;
            short[] rejestry = new short[2];
            #region Choosing how parity bits were set in the configuration file
            parityBits = GetParity(CurrentProject.Instance.ParityBits);
            #endregion
            #region Selecting recipient from list
            if (SortedListOfDevices.Count < numberOnTheList)
                return;
            FcuDevice recipient = SortedListOfDevices[numberOnTheList - 1];
            #endregion
            #region Try to open COM port to communicate device
            if (mb.serialPortOpen || //If COM port was previously open then no need to open it again
                                                 mb.Open(portName, baudrate, 8, parityBits, StopBits.One, 1000)) //Trying to open COM port
            {
                #region Trying to read device type and firmware version
                if (mb.SendFc3(Convert.ToByte(recipient.MacAddress), 0, 1, ref rejestry))
                {
                    #region Firmware status of device (boot/normal)
                    int BOOT = 0xEE;
                    int firmwareStatus = rejestry[0] & 0xFF;
                    if (firmwareStatus == 110)
                    {
                        recipient.Name = "iSMA-B-FCU";
                        recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.ONLINE;
                    }
                    else if (firmwareStatus == BOOT)
                    {
                        recipient.Name = "iSMA-B-FCU";
                        recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER;
                    }
                    else
                    {
                        // FCU Rejestr 0 = 0, nie jest FCU
                        SortedListOfDevices.RemoveAt(numberOnTheList - 1);
                        UpdateTableOfDevices();
                        return;
                    }
                    string firmwareVersionForCheck = (((rejestry[0] >> 8) & 0xFF) / 10).ToString() + "."
                        + (((rejestry[0] >> 8) & 0xFF) % 10).ToString();
                    #endregion
                    recipient.FirmwareVersion = new Version(firmwareVersionForCheck);
                    Version actualVersionOfFcuFirmware = new Version(firmwareChecker.FCUActualFirmwareVersion());
                    if (recipient.FwStatus != (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER)
                    {
                        #region Set device status: updated, outdated, not compatible with firmware
                        if (recipient.FirmwareVersion > actualVersionOfFcuFirmware)
                        {
                            recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.NOTCOMPATIBLE;
                        }
                        else if (recipient.FirmwareVersion < actualVersionOfFcuFirmware)
                        {
                            recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OUTDATED;
                        }
                        #endregion
                        #region Checking if device supports Sedona VM status function
                        if (recipient.FirmwareVersion > new Version("1.3"))
                        {
                            Thread.Sleep(50);
                            recipient.ApplicationStatus = !mb.SendFc3(Convert.ToByte(recipient.MacAddress), 99, 1, ref rejestry) ? (int)SedonaVirtualMachineStatusHelper.SvmStatus.UNKNOWN : rejestry[0];
                        }
                        else
                            recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.NOT_AVAILABLE;
                        #endregion
                        Thread.Sleep(50);

                        #region Read BACnet ID of this device, if it is not set then use 826000 + MAC address
                        if (mb.SendFc3(Convert.ToByte(recipient.MacAddress), 0x0E, 2, ref rejestry))
                        {
                            byte[] bytesToCheck = new byte[rejestry.Length * 2];
                            Buffer.BlockCopy(rejestry, 0, bytesToCheck, 0, bytesToCheck.Length);
                            uint bacnetId = BitConverter.ToUInt32(bytesToCheck, 0);
                            if (bacnetId == 0xFFFFFFFF)
                            {
                                uint deviceMacAdd;
                                if (uint.TryParse(recipient.MacAddress, out deviceMacAdd))
                                {
                                    recipient.DeviceBacnetId = 826000 + deviceMacAdd;
                                }
                                else
                                {
                                    recipient.DeviceBacnetId = 826000;
                                }
                            }
                            else
                            {
                                recipient.DeviceBacnetId = bacnetId;
                            }
                        }
                        else
                        {
                            recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                            recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                        }
                        #endregion
                    }
                    else
                    {
                        recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                    }
                }
                else
                {
                    recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                    recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
                }
                #endregion
                #region Copying data
                SortedListOfDevices[numberOnTheList - 1] = recipient;
                SortedListOfDevices = SortedListOfDevices.OrderBy(o => Convert.ToUInt32(o.MacAddress)).ToList();
                this.Invoke((Action)(() =>
                {
                    UpdateCellValuesInDevicesTable(false);
                }));
                #endregion
            }
            else
            {
                recipient.FwStatus = (int)DeviceStatusHelper.DeviceStatus.OFFLINE;
                recipient.ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING;
            }
            Thread.Sleep(100);
            #endregion
        }
        #endregion

        /// <summary>
        /// Returns enum Parity from string with parity bits
        /// </summary>
        /// <param name="parity">String with parity value (None, Even, Odd)</param>
        /// <returns></returns>
        internal Parity GetParity(string parity)
        {
            Parity parityBits = Parity.None;
            switch (parity)
            {
                case "None":
                    parityBits = Parity.None;
                    break;
                case "Even":
                    parityBits = Parity.Even;
                    break;
                case "Odd":
                    parityBits = Parity.Odd;
                    break;
                default:
                    parityBits = Parity.None;
                    break;
            }
            return parityBits;
        }

        #region USB Protocol functions
        private void PrepareUsbSpecialCommand(CommunicationHelper.SpecialCommands specialCommand)
        {
            #region Perform special command
            SendUsbSpecialCommand(specialCommand);
            #endregion
        }

        private bool SendUsbSpecialCommand(CommunicationHelper.SpecialCommands command)
        {
            byte[] writeCommand = new byte[usbHidPort.SpecifiedDevice.OutputReportLength];
            writeCommand[1] = 0x02; //kod raportu
            BitConverter.GetBytes(0x0000).CopyTo(writeCommand, 2);
            writeCommand[6] = 0x02;
            BitConverter.GetBytes((uint)command).CopyTo(writeCommand, 7);
            receiveDataWait.Reset();
            try
            {
                usbHidPort.SpecifiedDevice.SendData(writeCommand);
                return true;
            }
            catch (Exception e)
            {
                MessageLogger.LogMessageFromApplication("USB Special Command: " + Environment.NewLine + e.ToString());
                Debug.WriteLine(e.ToString());
            }
            return false;
        }
        #endregion
    }
}

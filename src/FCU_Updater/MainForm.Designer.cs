using FCU_Updater.Helpers;
namespace FCU_Updater
{
    partial class MainForm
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.bw_ReadUSB = new System.ComponentModel.BackgroundWorker();
            this.TLPmain = new System.Windows.Forms.TableLayoutPanel();
            this.TLPDown = new System.Windows.Forms.TableLayoutPanel();
            this.TLPDownRight = new System.Windows.Forms.TableLayoutPanel();
            this.FLPTransmissionButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_StartTransmission = new System.Windows.Forms.Button();
            this.btn_StopTransmission = new System.Windows.Forms.Button();
            this.btn_TransmissionSettings = new System.Windows.Forms.Button();
            this.FLPDeviceManagement = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_DiscoverDevices = new System.Windows.Forms.Button();
            this.btn_AddDevice = new System.Windows.Forms.Button();
            this.btn_RemoveDevice = new System.Windows.Forms.Button();
            this.FLPDevicesActions = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_ResetDevices = new System.Windows.Forms.Button();
            this.btn_DefaultSettings = new System.Windows.Forms.Button();
            this.FLPUpdateWizard = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_UpdateWizard = new System.Windows.Forms.Button();
            this.TLPDownLeft = new System.Windows.Forms.TableLayoutPanel();
            this.devicesDataGridView = new System.Windows.Forms.DataGridView();
            this.TLPDownLeftUpperPart = new System.Windows.Forms.TableLayoutPanel();
            this.TLPDownLeftButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btn_SelectOutdated = new System.Windows.Forms.Button();
            this.btn_SelectAll = new System.Windows.Forms.Button();
            this.btn_ClearSelection = new System.Windows.Forms.Button();
            this.cb_GlobalBackupTimestamp = new System.Windows.Forms.ComboBox();
            this.lbl_SelectedDevices = new System.Windows.Forms.Label();
            this.TLPUpperMenu = new System.Windows.Forms.TableLayoutPanel();
            this.FLPUpperMenuLeft = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_NewProject = new System.Windows.Forms.Button();
            this.btn_OpenProject = new System.Windows.Forms.Button();
            this.FLPUpperMenuRight = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_SOX = new System.Windows.Forms.Button();
            this.btn_Console = new System.Windows.Forms.Button();
            this.btn_DownloadLatestFirmwares = new System.Windows.Forms.Button();
            this.btn_About = new System.Windows.Forms.Button();
            this.TLPProjectInformationLabels = new System.Windows.Forms.TableLayoutPanel();
            this.lbl_ProjectName = new System.Windows.Forms.Label();
            this.lbl_ProjectProtocol = new System.Windows.Forms.Label();
            this.lbl_ProjectPath = new System.Windows.Forms.Label();
            this.bw_TransmissionListRefresh = new System.ComponentModel.BackgroundWorker();
            this.bw_SpecialCommands = new System.ComponentModel.BackgroundWorker();
            this.checkedColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.macAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bacnetIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sedonaVirtualMachineStatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.firmwareVersionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.availableBackupColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.TLPmain.SuspendLayout();
            this.TLPDown.SuspendLayout();
            this.TLPDownRight.SuspendLayout();
            this.FLPTransmissionButtons.SuspendLayout();
            this.FLPDeviceManagement.SuspendLayout();
            this.FLPDevicesActions.SuspendLayout();
            this.FLPUpdateWizard.SuspendLayout();
            this.TLPDownLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.devicesDataGridView)).BeginInit();
            this.TLPDownLeftUpperPart.SuspendLayout();
            this.TLPDownLeftButtons.SuspendLayout();
            this.TLPUpperMenu.SuspendLayout();
            this.FLPUpperMenuLeft.SuspendLayout();
            this.FLPUpperMenuRight.SuspendLayout();
            this.TLPProjectInformationLabels.SuspendLayout();
            this.SuspendLayout();
            // 
            // bw_ReadUSB
            // 
            this.bw_ReadUSB.WorkerSupportsCancellation = true;
            this.bw_ReadUSB.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_ReadUSB_DoWork);
            // 
            // TLPmain
            // 
            this.TLPmain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPmain.ColumnCount = 1;
            this.TLPmain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPmain.Controls.Add(this.TLPDown, 0, 2);
            this.TLPmain.Controls.Add(this.TLPUpperMenu, 0, 0);
            this.TLPmain.Controls.Add(this.TLPProjectInformationLabels, 0, 1);
            this.TLPmain.Location = new System.Drawing.Point(13, 13);
            this.TLPmain.Name = "TLPmain";
            this.TLPmain.RowCount = 3;
            this.TLPmain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.TLPmain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.TLPmain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 78F));
            this.TLPmain.Size = new System.Drawing.Size(989, 514);
            this.TLPmain.TabIndex = 0;
            // 
            // TLPDown
            // 
            this.TLPDown.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPDown.ColumnCount = 2;
            this.TLPDown.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.TLPDown.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.TLPDown.Controls.Add(this.TLPDownRight, 1, 0);
            this.TLPDown.Controls.Add(this.TLPDownLeft, 0, 0);
            this.TLPDown.Location = new System.Drawing.Point(3, 115);
            this.TLPDown.Name = "TLPDown";
            this.TLPDown.RowCount = 1;
            this.TLPDown.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPDown.Size = new System.Drawing.Size(983, 396);
            this.TLPDown.TabIndex = 0;
            // 
            // TLPDownRight
            // 
            this.TLPDownRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPDownRight.ColumnCount = 1;
            this.TLPDownRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPDownRight.Controls.Add(this.FLPTransmissionButtons, 0, 3);
            this.TLPDownRight.Controls.Add(this.FLPDeviceManagement, 0, 4);
            this.TLPDownRight.Controls.Add(this.FLPDevicesActions, 0, 5);
            this.TLPDownRight.Controls.Add(this.FLPUpdateWizard, 0, 1);
            this.TLPDownRight.Location = new System.Drawing.Point(789, 3);
            this.TLPDownRight.Name = "TLPDownRight";
            this.TLPDownRight.RowCount = 6;
            this.TLPDownRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10.59259F));
            this.TLPDownRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.474072F));
            this.TLPDownRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 4.761905F));
            this.TLPDownRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28.56429F));
            this.TLPDownRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28.56429F));
            this.TLPDownRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 19.04286F));
            this.TLPDownRight.Size = new System.Drawing.Size(191, 390);
            this.TLPDownRight.TabIndex = 0;
            // 
            // FLPTransmissionButtons
            // 
            this.FLPTransmissionButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FLPTransmissionButtons.Controls.Add(this.btn_StartTransmission);
            this.FLPTransmissionButtons.Controls.Add(this.btn_StopTransmission);
            this.FLPTransmissionButtons.Controls.Add(this.btn_TransmissionSettings);
            this.FLPTransmissionButtons.Location = new System.Drawing.Point(3, 95);
            this.FLPTransmissionButtons.Name = "FLPTransmissionButtons";
            this.FLPTransmissionButtons.Size = new System.Drawing.Size(185, 105);
            this.FLPTransmissionButtons.TabIndex = 0;
            // 
            // btn_StartTransmission
            // 
            this.btn_StartTransmission.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_StartTransmission.Enabled = false;
            this.btn_StartTransmission.ForeColor = System.Drawing.Color.Red;
            this.btn_StartTransmission.Location = new System.Drawing.Point(3, 3);
            this.btn_StartTransmission.Name = "btn_StartTransmission";
            this.btn_StartTransmission.Size = new System.Drawing.Size(160, 23);
            this.btn_StartTransmission.TabIndex = 0;
            this.btn_StartTransmission.Text = "Start Transmission";
            this.btn_StartTransmission.UseVisualStyleBackColor = true;
            this.btn_StartTransmission.Click += new System.EventHandler(this.btn_StartTransmission_Click);
            // 
            // btn_StopTransmission
            // 
            this.btn_StopTransmission.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_StopTransmission.Enabled = false;
            this.btn_StopTransmission.Location = new System.Drawing.Point(3, 32);
            this.btn_StopTransmission.Name = "btn_StopTransmission";
            this.btn_StopTransmission.Size = new System.Drawing.Size(160, 23);
            this.btn_StopTransmission.TabIndex = 1;
            this.btn_StopTransmission.Text = "Stop Transmission";
            this.btn_StopTransmission.UseVisualStyleBackColor = true;
            this.btn_StopTransmission.Click += new System.EventHandler(this.btn_StopTransmission_Click);
            // 
            // btn_TransmissionSettings
            // 
            this.btn_TransmissionSettings.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_TransmissionSettings.Enabled = false;
            this.btn_TransmissionSettings.Location = new System.Drawing.Point(3, 61);
            this.btn_TransmissionSettings.Name = "btn_TransmissionSettings";
            this.btn_TransmissionSettings.Size = new System.Drawing.Size(160, 23);
            this.btn_TransmissionSettings.TabIndex = 2;
            this.btn_TransmissionSettings.Text = "Transmission Settings";
            this.btn_TransmissionSettings.UseVisualStyleBackColor = true;
            this.btn_TransmissionSettings.Click += new System.EventHandler(this.btn_TransmissionSettings_Click);
            // 
            // FLPDeviceManagement
            // 
            this.FLPDeviceManagement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FLPDeviceManagement.Controls.Add(this.btn_DiscoverDevices);
            this.FLPDeviceManagement.Controls.Add(this.btn_AddDevice);
            this.FLPDeviceManagement.Controls.Add(this.btn_RemoveDevice);
            this.FLPDeviceManagement.Location = new System.Drawing.Point(3, 206);
            this.FLPDeviceManagement.Name = "FLPDeviceManagement";
            this.FLPDeviceManagement.Size = new System.Drawing.Size(185, 105);
            this.FLPDeviceManagement.TabIndex = 1;
            // 
            // btn_DiscoverDevices
            // 
            this.btn_DiscoverDevices.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_DiscoverDevices.Enabled = false;
            this.btn_DiscoverDevices.Location = new System.Drawing.Point(3, 3);
            this.btn_DiscoverDevices.Name = "btn_DiscoverDevices";
            this.btn_DiscoverDevices.Size = new System.Drawing.Size(160, 23);
            this.btn_DiscoverDevices.TabIndex = 3;
            this.btn_DiscoverDevices.Text = "Discover Devices";
            this.btn_DiscoverDevices.UseVisualStyleBackColor = true;
            this.btn_DiscoverDevices.Click += new System.EventHandler(this.btn_DiscoverDevices_Click);
            // 
            // btn_AddDevice
            // 
            this.btn_AddDevice.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_AddDevice.Enabled = false;
            this.btn_AddDevice.Location = new System.Drawing.Point(3, 32);
            this.btn_AddDevice.Name = "btn_AddDevice";
            this.btn_AddDevice.Size = new System.Drawing.Size(160, 23);
            this.btn_AddDevice.TabIndex = 4;
            this.btn_AddDevice.Text = "Add Device";
            this.btn_AddDevice.UseVisualStyleBackColor = true;
            this.btn_AddDevice.Click += new System.EventHandler(this.btn_AddDevice_Click);
            // 
            // btn_RemoveDevice
            // 
            this.btn_RemoveDevice.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_RemoveDevice.Enabled = false;
            this.btn_RemoveDevice.Location = new System.Drawing.Point(3, 61);
            this.btn_RemoveDevice.Name = "btn_RemoveDevice";
            this.btn_RemoveDevice.Size = new System.Drawing.Size(160, 23);
            this.btn_RemoveDevice.TabIndex = 5;
            this.btn_RemoveDevice.Text = "Remove Device";
            this.btn_RemoveDevice.UseVisualStyleBackColor = true;
            this.btn_RemoveDevice.Click += new System.EventHandler(this.btn_RemoveDevice_Click);
            // 
            // FLPDevicesActions
            // 
            this.FLPDevicesActions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FLPDevicesActions.Controls.Add(this.btn_ResetDevices);
            this.FLPDevicesActions.Controls.Add(this.btn_DefaultSettings);
            this.FLPDevicesActions.Location = new System.Drawing.Point(3, 317);
            this.FLPDevicesActions.Name = "FLPDevicesActions";
            this.FLPDevicesActions.Size = new System.Drawing.Size(185, 70);
            this.FLPDevicesActions.TabIndex = 2;
            // 
            // btn_ResetDevices
            // 
            this.btn_ResetDevices.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_ResetDevices.Enabled = false;
            this.btn_ResetDevices.Location = new System.Drawing.Point(3, 3);
            this.btn_ResetDevices.Name = "btn_ResetDevices";
            this.btn_ResetDevices.Size = new System.Drawing.Size(160, 23);
            this.btn_ResetDevices.TabIndex = 7;
            this.btn_ResetDevices.Text = "Reset Devices";
            this.btn_ResetDevices.UseVisualStyleBackColor = true;
            this.btn_ResetDevices.Click += new System.EventHandler(this.btn_ResetDevices_Click);
            // 
            // btn_DefaultSettings
            // 
            this.btn_DefaultSettings.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_DefaultSettings.Enabled = false;
            this.btn_DefaultSettings.Location = new System.Drawing.Point(3, 32);
            this.btn_DefaultSettings.Name = "btn_DefaultSettings";
            this.btn_DefaultSettings.Size = new System.Drawing.Size(160, 23);
            this.btn_DefaultSettings.TabIndex = 8;
            this.btn_DefaultSettings.Text = "Default Settings";
            this.btn_DefaultSettings.UseVisualStyleBackColor = true;
            this.btn_DefaultSettings.Click += new System.EventHandler(this.btn_DefaultSettings_Click);
            // 
            // FLPUpdateWizard
            // 
            this.FLPUpdateWizard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FLPUpdateWizard.Controls.Add(this.btn_UpdateWizard);
            this.FLPUpdateWizard.Location = new System.Drawing.Point(3, 44);
            this.FLPUpdateWizard.Name = "FLPUpdateWizard";
            this.FLPUpdateWizard.Size = new System.Drawing.Size(185, 27);
            this.FLPUpdateWizard.TabIndex = 3;
            // 
            // btn_UpdateWizard
            // 
            this.btn_UpdateWizard.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_UpdateWizard.Enabled = false;
            this.btn_UpdateWizard.Location = new System.Drawing.Point(3, 3);
            this.btn_UpdateWizard.Name = "btn_UpdateWizard";
            this.btn_UpdateWizard.Size = new System.Drawing.Size(160, 23);
            this.btn_UpdateWizard.TabIndex = 6;
            this.btn_UpdateWizard.Text = "Upload/Download Wizard";
            this.btn_UpdateWizard.UseVisualStyleBackColor = true;
            this.btn_UpdateWizard.Click += new System.EventHandler(this.btn_UpdateWizard_Click);
            // 
            // TLPDownLeft
            // 
            this.TLPDownLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPDownLeft.ColumnCount = 1;
            this.TLPDownLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPDownLeft.Controls.Add(this.devicesDataGridView, 0, 1);
            this.TLPDownLeft.Controls.Add(this.TLPDownLeftUpperPart, 0, 0);
            this.TLPDownLeft.Location = new System.Drawing.Point(3, 3);
            this.TLPDownLeft.Name = "TLPDownLeft";
            this.TLPDownLeft.RowCount = 2;
            this.TLPDownLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18F));
            this.TLPDownLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 82F));
            this.TLPDownLeft.Size = new System.Drawing.Size(780, 390);
            this.TLPDownLeft.TabIndex = 1;
            // 
            // devicesDataGridView
            // 
            this.devicesDataGridView.AllowUserToAddRows = false;
            this.devicesDataGridView.AllowUserToDeleteRows = false;
            this.devicesDataGridView.AllowUserToResizeRows = false;
            this.devicesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.devicesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.checkedColumn,
            this.macAddressColumn,
            this.deviceNameColumn,
            this.bacnetIdColumn,
            this.sedonaVirtualMachineStatusColumn,
            this.firmwareVersionColumn,
            this.statusColumn,
            this.availableBackupColumn});
            this.devicesDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.devicesDataGridView.Location = new System.Drawing.Point(3, 73);
            this.devicesDataGridView.Name = "devicesDataGridView";
            this.devicesDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.devicesDataGridView.Size = new System.Drawing.Size(774, 314);
            this.devicesDataGridView.TabIndex = 1;
            this.devicesDataGridView.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.devicesDataGridView_CellMouseUp);
            this.devicesDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.devicesDataGridView_CellValueChanged);
            this.devicesDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.devicesDataGridView_RowsAdded);
            this.devicesDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.devicesDataGridView_RowsRemoved);
            this.devicesDataGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.devicesDataGridView_MouseUp);
            // 
            // TLPDownLeftUpperPart
            // 
            this.TLPDownLeftUpperPart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPDownLeftUpperPart.ColumnCount = 1;
            this.TLPDownLeftUpperPart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPDownLeftUpperPart.Controls.Add(this.TLPDownLeftButtons, 0, 0);
            this.TLPDownLeftUpperPart.Controls.Add(this.lbl_SelectedDevices, 0, 1);
            this.TLPDownLeftUpperPart.Location = new System.Drawing.Point(3, 3);
            this.TLPDownLeftUpperPart.Name = "TLPDownLeftUpperPart";
            this.TLPDownLeftUpperPart.RowCount = 2;
            this.TLPDownLeftUpperPart.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 68F));
            this.TLPDownLeftUpperPart.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32F));
            this.TLPDownLeftUpperPart.Size = new System.Drawing.Size(774, 64);
            this.TLPDownLeftUpperPart.TabIndex = 2;
            // 
            // TLPDownLeftButtons
            // 
            this.TLPDownLeftButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPDownLeftButtons.ColumnCount = 4;
            this.TLPDownLeftButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.75472F));
            this.TLPDownLeftButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.75472F));
            this.TLPDownLeftButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.75472F));
            this.TLPDownLeftButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 37.73585F));
            this.TLPDownLeftButtons.Controls.Add(this.btn_SelectOutdated, 0, 0);
            this.TLPDownLeftButtons.Controls.Add(this.btn_SelectAll, 1, 0);
            this.TLPDownLeftButtons.Controls.Add(this.btn_ClearSelection, 2, 0);
            this.TLPDownLeftButtons.Controls.Add(this.cb_GlobalBackupTimestamp, 3, 0);
            this.TLPDownLeftButtons.Location = new System.Drawing.Point(3, 3);
            this.TLPDownLeftButtons.Name = "TLPDownLeftButtons";
            this.TLPDownLeftButtons.RowCount = 1;
            this.TLPDownLeftButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPDownLeftButtons.Size = new System.Drawing.Size(768, 37);
            this.TLPDownLeftButtons.TabIndex = 1;
            // 
            // btn_SelectOutdated
            // 
            this.btn_SelectOutdated.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_SelectOutdated.Enabled = false;
            this.btn_SelectOutdated.Location = new System.Drawing.Point(3, 11);
            this.btn_SelectOutdated.Name = "btn_SelectOutdated";
            this.btn_SelectOutdated.Size = new System.Drawing.Size(153, 23);
            this.btn_SelectOutdated.TabIndex = 0;
            this.btn_SelectOutdated.Text = "Select Outdated Devices";
            this.btn_SelectOutdated.UseVisualStyleBackColor = true;
            this.btn_SelectOutdated.Click += new System.EventHandler(this.btn_SelectOutdated_Click);
            // 
            // btn_SelectAll
            // 
            this.btn_SelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_SelectAll.Enabled = false;
            this.btn_SelectAll.Location = new System.Drawing.Point(162, 11);
            this.btn_SelectAll.Name = "btn_SelectAll";
            this.btn_SelectAll.Size = new System.Drawing.Size(153, 23);
            this.btn_SelectAll.TabIndex = 1;
            this.btn_SelectAll.Text = "Select All Devices";
            this.btn_SelectAll.UseVisualStyleBackColor = true;
            this.btn_SelectAll.Click += new System.EventHandler(this.btn_SelectAll_Click);
            // 
            // btn_ClearSelection
            // 
            this.btn_ClearSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_ClearSelection.Enabled = false;
            this.btn_ClearSelection.Location = new System.Drawing.Point(321, 11);
            this.btn_ClearSelection.Name = "btn_ClearSelection";
            this.btn_ClearSelection.Size = new System.Drawing.Size(153, 23);
            this.btn_ClearSelection.TabIndex = 2;
            this.btn_ClearSelection.Text = "Clear Selection";
            this.btn_ClearSelection.UseVisualStyleBackColor = true;
            this.btn_ClearSelection.Click += new System.EventHandler(this.btn_ClearSelection_Click);
            // 
            // cb_GlobalBackupTimestamp
            // 
            this.cb_GlobalBackupTimestamp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cb_GlobalBackupTimestamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_GlobalBackupTimestamp.FormattingEnabled = true;
            this.cb_GlobalBackupTimestamp.Location = new System.Drawing.Point(480, 13);
            this.cb_GlobalBackupTimestamp.Name = "cb_GlobalBackupTimestamp";
            this.cb_GlobalBackupTimestamp.Size = new System.Drawing.Size(285, 21);
            this.cb_GlobalBackupTimestamp.TabIndex = 3;
            this.cb_GlobalBackupTimestamp.SelectedIndexChanged += new System.EventHandler(this.cb_GlobalBackupTimestamp_SelectedIndexChanged);
            // 
            // lbl_SelectedDevices
            // 
            this.lbl_SelectedDevices.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lbl_SelectedDevices.AutoSize = true;
            this.lbl_SelectedDevices.Location = new System.Drawing.Point(330, 51);
            this.lbl_SelectedDevices.Name = "lbl_SelectedDevices";
            this.lbl_SelectedDevices.Size = new System.Drawing.Size(114, 13);
            this.lbl_SelectedDevices.TabIndex = 2;
            this.lbl_SelectedDevices.Text = "Selected Devices: 0/0";
            // 
            // TLPUpperMenu
            // 
            this.TLPUpperMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPUpperMenu.ColumnCount = 2;
            this.TLPUpperMenu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.TLPUpperMenu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67F));
            this.TLPUpperMenu.Controls.Add(this.FLPUpperMenuLeft, 0, 0);
            this.TLPUpperMenu.Controls.Add(this.FLPUpperMenuRight, 1, 0);
            this.TLPUpperMenu.Location = new System.Drawing.Point(3, 3);
            this.TLPUpperMenu.Name = "TLPUpperMenu";
            this.TLPUpperMenu.RowCount = 1;
            this.TLPUpperMenu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPUpperMenu.Size = new System.Drawing.Size(983, 45);
            this.TLPUpperMenu.TabIndex = 1;
            // 
            // FLPUpperMenuLeft
            // 
            this.FLPUpperMenuLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FLPUpperMenuLeft.Controls.Add(this.btn_NewProject);
            this.FLPUpperMenuLeft.Controls.Add(this.btn_OpenProject);
            this.FLPUpperMenuLeft.Location = new System.Drawing.Point(3, 3);
            this.FLPUpperMenuLeft.Name = "FLPUpperMenuLeft";
            this.FLPUpperMenuLeft.Size = new System.Drawing.Size(318, 39);
            this.FLPUpperMenuLeft.TabIndex = 0;
            // 
            // btn_NewProject
            // 
            this.btn_NewProject.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_NewProject.Location = new System.Drawing.Point(3, 3);
            this.btn_NewProject.Name = "btn_NewProject";
            this.btn_NewProject.Size = new System.Drawing.Size(105, 23);
            this.btn_NewProject.TabIndex = 0;
            this.btn_NewProject.Text = "New Project";
            this.btn_NewProject.UseVisualStyleBackColor = true;
            this.btn_NewProject.Click += new System.EventHandler(this.btn_NewProject_Click);
            // 
            // btn_OpenProject
            // 
            this.btn_OpenProject.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_OpenProject.Location = new System.Drawing.Point(114, 3);
            this.btn_OpenProject.Name = "btn_OpenProject";
            this.btn_OpenProject.Size = new System.Drawing.Size(105, 23);
            this.btn_OpenProject.TabIndex = 1;
            this.btn_OpenProject.Text = "Open Project";
            this.btn_OpenProject.UseVisualStyleBackColor = true;
            this.btn_OpenProject.Click += new System.EventHandler(this.btn_OpenProject_Click);
            // 
            // FLPUpperMenuRight
            // 
            this.FLPUpperMenuRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FLPUpperMenuRight.Controls.Add(this.btn_SOX);
            this.FLPUpperMenuRight.Controls.Add(this.btn_Console);
            this.FLPUpperMenuRight.Controls.Add(this.btn_DownloadLatestFirmwares);
            this.FLPUpperMenuRight.Controls.Add(this.btn_About);
            this.FLPUpperMenuRight.Location = new System.Drawing.Point(327, 3);
            this.FLPUpperMenuRight.Name = "FLPUpperMenuRight";
            this.FLPUpperMenuRight.Size = new System.Drawing.Size(653, 39);
            this.FLPUpperMenuRight.TabIndex = 1;
            // 
            // btn_SOX
            // 
            this.btn_SOX.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_SOX.Enabled = false;
            this.btn_SOX.Location = new System.Drawing.Point(3, 3);
            this.btn_SOX.Name = "btn_SOX";
            this.btn_SOX.Size = new System.Drawing.Size(105, 23);
            this.btn_SOX.TabIndex = 0;
            this.btn_SOX.Text = "SOX";
            this.btn_SOX.UseVisualStyleBackColor = true;
            this.btn_SOX.Click += new System.EventHandler(this.btn_SOX_Click);
            // 
            // btn_Console
            // 
            this.btn_Console.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_Console.Enabled = false;
            this.btn_Console.Location = new System.Drawing.Point(114, 3);
            this.btn_Console.Name = "btn_Console";
            this.btn_Console.Size = new System.Drawing.Size(105, 23);
            this.btn_Console.TabIndex = 1;
            this.btn_Console.Text = "Console";
            this.btn_Console.UseVisualStyleBackColor = true;
            this.btn_Console.Click += new System.EventHandler(this.btn_Console_Click);
            // 
            // btn_DownloadLatestFirmwares
            // 
            this.btn_DownloadLatestFirmwares.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btn_DownloadLatestFirmwares.Location = new System.Drawing.Point(225, 3);
            this.btn_DownloadLatestFirmwares.Name = "btn_DownloadLatestFirmwares";
            this.btn_DownloadLatestFirmwares.Size = new System.Drawing.Size(160, 23);
            this.btn_DownloadLatestFirmwares.TabIndex = 2;
            this.btn_DownloadLatestFirmwares.Text = "Download Latest Firmwares";
            this.btn_DownloadLatestFirmwares.UseVisualStyleBackColor = true;
            this.btn_DownloadLatestFirmwares.Click += new System.EventHandler(this.btn_DownloadLatestFirmwares_Click);
            // 
            // btn_About
            // 
            this.btn_About.Location = new System.Drawing.Point(391, 3);
            this.btn_About.Name = "btn_About";
            this.btn_About.Size = new System.Drawing.Size(105, 23);
            this.btn_About.TabIndex = 3;
            this.btn_About.Text = "About";
            this.btn_About.UseVisualStyleBackColor = true;
            this.btn_About.Click += new System.EventHandler(this.btn_About_Click);
            // 
            // TLPProjectInformationLabels
            // 
            this.TLPProjectInformationLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TLPProjectInformationLabels.ColumnCount = 1;
            this.TLPProjectInformationLabels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TLPProjectInformationLabels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.TLPProjectInformationLabels.Controls.Add(this.lbl_ProjectName, 0, 0);
            this.TLPProjectInformationLabels.Controls.Add(this.lbl_ProjectProtocol, 0, 1);
            this.TLPProjectInformationLabels.Controls.Add(this.lbl_ProjectPath, 0, 2);
            this.TLPProjectInformationLabels.Location = new System.Drawing.Point(3, 54);
            this.TLPProjectInformationLabels.Name = "TLPProjectInformationLabels";
            this.TLPProjectInformationLabels.RowCount = 3;
            this.TLPProjectInformationLabels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.TLPProjectInformationLabels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.TLPProjectInformationLabels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.TLPProjectInformationLabels.Size = new System.Drawing.Size(983, 55);
            this.TLPProjectInformationLabels.TabIndex = 2;
            // 
            // lbl_ProjectName
            // 
            this.lbl_ProjectName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_ProjectName.AutoSize = true;
            this.lbl_ProjectName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_ProjectName.Location = new System.Drawing.Point(3, 2);
            this.lbl_ProjectName.Name = "lbl_ProjectName";
            this.lbl_ProjectName.Size = new System.Drawing.Size(0, 13);
            this.lbl_ProjectName.TabIndex = 0;
            // 
            // lbl_ProjectProtocol
            // 
            this.lbl_ProjectProtocol.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_ProjectProtocol.AutoSize = true;
            this.lbl_ProjectProtocol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbl_ProjectProtocol.ForeColor = System.Drawing.Color.Red;
            this.lbl_ProjectProtocol.Location = new System.Drawing.Point(3, 20);
            this.lbl_ProjectProtocol.Name = "lbl_ProjectProtocol";
            this.lbl_ProjectProtocol.Size = new System.Drawing.Size(384, 13);
            this.lbl_ProjectProtocol.TabIndex = 1;
            this.lbl_ProjectProtocol.Text = "No project selected, open an existing project or create a new one.";
            // 
            // lbl_ProjectPath
            // 
            this.lbl_ProjectPath.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl_ProjectPath.AutoSize = true;
            this.lbl_ProjectPath.Location = new System.Drawing.Point(3, 39);
            this.lbl_ProjectPath.Name = "lbl_ProjectPath";
            this.lbl_ProjectPath.Size = new System.Drawing.Size(0, 13);
            this.lbl_ProjectPath.TabIndex = 2;
            // 
            // bw_TransmissionListRefresh
            // 
            this.bw_TransmissionListRefresh.WorkerReportsProgress = true;
            this.bw_TransmissionListRefresh.WorkerSupportsCancellation = true;
            this.bw_TransmissionListRefresh.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_TransmissionListRefresh_DoWork);
            // 
            // bw_SpecialCommands
            // 
            this.bw_SpecialCommands.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_SpecialCommands_DoWork);
            this.bw_SpecialCommands.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_SpecialCommands_RunWorkerCompleted);
            // 
            // checkedColumn
            // 
            this.checkedColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.checkedColumn.HeaderText = "Checked";
            this.checkedColumn.Name = "checkedColumn";
            this.checkedColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.checkedColumn.Width = 56;
            // 
            // macAddressColumn
            // 
            this.macAddressColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.macAddressColumn.HeaderText = "MAC Address";
            this.macAddressColumn.Name = "macAddressColumn";
            this.macAddressColumn.ReadOnly = true;
            this.macAddressColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.macAddressColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.macAddressColumn.Width = 77;
            // 
            // deviceNameColumn
            // 
            this.deviceNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.deviceNameColumn.HeaderText = "Device Name";
            this.deviceNameColumn.Name = "deviceNameColumn";
            this.deviceNameColumn.ReadOnly = true;
            this.deviceNameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.deviceNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.deviceNameColumn.Width = 78;
            // 
            // bacnetIdColumn
            // 
            this.bacnetIdColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.bacnetIdColumn.HeaderText = "BACnet ID";
            this.bacnetIdColumn.Name = "bacnetIdColumn";
            this.bacnetIdColumn.ReadOnly = true;
            this.bacnetIdColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.bacnetIdColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.bacnetIdColumn.Width = 63;
            // 
            // sedonaVirtualMachineStatusColumn
            // 
            this.sedonaVirtualMachineStatusColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.sedonaVirtualMachineStatusColumn.HeaderText = "Application Status";
            this.sedonaVirtualMachineStatusColumn.Name = "sedonaVirtualMachineStatusColumn";
            this.sedonaVirtualMachineStatusColumn.ReadOnly = true;
            this.sedonaVirtualMachineStatusColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.sedonaVirtualMachineStatusColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.sedonaVirtualMachineStatusColumn.Width = 88;
            // 
            // firmwareVersionColumn
            // 
            this.firmwareVersionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.firmwareVersionColumn.HeaderText = "Firmware Version";
            this.firmwareVersionColumn.Name = "firmwareVersionColumn";
            this.firmwareVersionColumn.ReadOnly = true;
            this.firmwareVersionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.firmwareVersionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.firmwareVersionColumn.Width = 84;
            // 
            // statusColumn
            // 
            this.statusColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.statusColumn.HeaderText = "Firmware Status";
            this.statusColumn.Name = "statusColumn";
            this.statusColumn.ReadOnly = true;
            this.statusColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.statusColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.statusColumn.Width = 79;
            // 
            // availableBackupColumn
            // 
            this.availableBackupColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.availableBackupColumn.HeaderText = "Available Backup";
            this.availableBackupColumn.Name = "availableBackupColumn";
            this.availableBackupColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1014, 539);
            this.Controls.Add(this.TLPmain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "FCU Updater";
            this.TLPmain.ResumeLayout(false);
            this.TLPDown.ResumeLayout(false);
            this.TLPDownRight.ResumeLayout(false);
            this.FLPTransmissionButtons.ResumeLayout(false);
            this.FLPDeviceManagement.ResumeLayout(false);
            this.FLPDevicesActions.ResumeLayout(false);
            this.FLPUpdateWizard.ResumeLayout(false);
            this.TLPDownLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.devicesDataGridView)).EndInit();
            this.TLPDownLeftUpperPart.ResumeLayout(false);
            this.TLPDownLeftUpperPart.PerformLayout();
            this.TLPDownLeftButtons.ResumeLayout(false);
            this.TLPUpperMenu.ResumeLayout(false);
            this.FLPUpperMenuLeft.ResumeLayout(false);
            this.FLPUpperMenuRight.ResumeLayout(false);
            this.TLPProjectInformationLabels.ResumeLayout(false);
            this.TLPProjectInformationLabels.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Variables used in designer

        #endregion


    }
}

/*
 * Runs one maintenance job on devices on a background worker while a small window shows progress.
 * The jobs are: back up the device application, restore a chosen backup, load firmware with a
 * recompiled, default or custom application, or load firmware alone. Each constructor copies a
 * transport (BACnet MS/TP client, Modbus master or USB HID port) and the device map from a
 * properties object, creates the window handle and starts the worker, and DoWork branches on the
 * option constant. The composite jobs take a Before backup, run a first pass over the devices,
 * retry the devices that failed, then take an After backup of the devices that succeeded.
 * Per-device helpers use USB when a HID port was supplied and otherwise branch on the project's
 * protocol. Steps write to a temporary log, which is merged into the project log when the worker
 * completes, after which the window normally disposes itself.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.BACnet;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using FCU_Updater.Classes;
using EVMEMEX.Modbus;
using EVMEMEX.USBHid;

#endregion

namespace FCU_Updater.Widgets
{
	#region BackupRestoreUploadForm

	/// <summary>
	/// Each form instance serves exactly one run: the worker starts in the constructor and the form
	/// disposes itself when that run completes, so a further job needs a new form.
	/// </summary>
	public class BackupRestoreUploadForm : Form
	{
		#region UploadOptions

		/// <summary>
		/// Values for the option field, read once by bw_UploadProcess_DoWork. A value that matches
		/// none of these constants runs no job, and the log then records only the finish line with
		/// both counters at zero.
		/// </summary>
		public class UploadOptions
		{
			/// <summary>
			///     Basic option - only recompile application and upload firmware
			/// </summary>
			public const int UploadFirmware = 0;

			/// <summary>
			///     Upload firmware option with deleting application
			/// </summary>
			public const int UploadFirmwareAndDefaultApplication = 1;

			/// <summary>
			///     Upload custom application and upload firmware if needed
			/// </summary>
			public const int UploadCustomApplicationAndFirmwareOptionally = 2;

			/// <summary>
			///     Restore the backup that was previously created
			/// </summary>
			public const int RestoreBackupToDevices = 3;

			/// <summary>
			///     Save backup from devices to chosen directory
			/// </summary>
			public const int BackupApplicationFromDevices = 4;

			/// <summary>
			///     Load firmware into LP
			/// </summary>
			public const int UploadFirmwareToLP = 5;

			/// <summary>
			///     Send empty firmware to FCU to get out of the boot mode
			/// </summary>
			public const int UploadFirmwareWithoutApplicationToGetFcuOutOfBootloader = 6;
		}

		#endregion

		#region Members

		/// <summary>
		/// Besides the framework's own call, this is reached directly from RunWorkerCompleted,
		/// Cancel_Click and the closing handler once a run has ended, so it must tolerate being the
		/// final step of a run.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Final counts written to the log when the worker completes. Each job sets them once at
		/// its end, so a composite job that returns early on cancel or after a failed first backup
		/// leaves both at zero.
		/// </summary>
		private int uploadDownloadActionSuccessDevicesCount = 0;
		private int uploadDownloadActionFailedDevicesCount = 0;
		/// <summary>
		/// Devices to process: the key is used as the device MAC address (cast to a byte for
		/// Modbus) and the value as the BACnet device instance. The restore job replaces this field
		/// with the subset of devices that have a backup.
		/// </summary>
		private Dictionary<short, uint> listOfDevices;
		/// <summary>
		/// One of the UploadOptions constants, fixed for the life of the form.
		/// </summary>
		private int option;
		/// <summary>
		/// Path of the .sab file the user chose. Only the custom-application job reads it, both to
		/// find its .sax companion and as the file uploaded to each device.
		/// </summary>
		private string customApplicationPath;
		/// <summary>
		/// True while the question whether to cancel is open. A run that ends meanwhile leaves the
		/// window to the handler that asked, since disposing it would leave that question's loop running.
		/// </summary>
		private bool cancelQuestionOpen;
		/// <summary>
		/// Only the transport of the constructor that was used is set and the others stay null. A
		/// non-null usbHidPort is what sends every per-device helper down its USB branch instead of
		/// the protocol switch.
		/// </summary>
		private BacnetClient MSTPBacnetClient;
		private Modbus modbus;
		/// <summary>
		/// Used for USB register reads (readDevice), for turning the project's parity setting into
		/// a Parity value and for the backup choices in a restore.
		/// </summary>
		private MainForm mainForm;
		/// <summary>
		/// Supplies firmware file paths, for the latest release or for a given version, and the
		/// latest version number.
		/// </summary>
		private FirmwareChecker firmwareChecker;
		private USBHid usbHidPort;
		/// <summary>
		/// Signalled when a USB reply has arrived in receivedData. Each USB request resets it just
		/// before sending, so a reply to an earlier frame cannot end the wait for the current one.
		/// </summary>
		private AutoResetEvent receiveDataWait;
		/// <summary>
		/// Signalled when the USB device reconnects. Only the firmware upload waits on it, after
		/// forcing the device to restart.
		/// </summary>
		private AutoResetEvent deviceArrived;
		/// <summary>
		/// Counter behind the Phase label, shared by the composite jobs and
		/// BackupApplicationFromDevices, which must agree through its block flag on who owns the
		/// count.
		/// </summary>
		private UploadDownloadPhases upDownPhases = new UploadDownloadPhases();
		/// <summary>
		/// Temporary log for the current run. The StreamWriter opened in DoWork truncates it, so it
		/// only ever holds one run before being merged into finalLogPath.
		/// </summary>
		private string logPath = Application.UserAppDataPath + "\\UploadDownload.log";
		/// <summary>
		/// Project log path, fixed from the project folder at the time the form is created.
		/// </summary>
		private string finalLogPath = string.Format("{0}\\UploadDownload.log", CurrentProject.Instance.ProjectFolder);
		/// <summary>
		/// Writer over logPath, opened at the start of DoWork and closed in RunWorkerCompleted. If
		/// it is still null there, DoWork failed before opening it.
		/// </summary>
		private StreamWriter sw;
		/// <summary>
		/// Reply buffer of the USB transport, taken from the properties object. The USB helpers
		/// read it after receiveDataWait fires: index 1 is checked against the command sent and
		/// index 2 as a status byte.
		/// </summary>
		private byte[] receivedData;

		#endregion

		#region Construtor and usbLoader Closer

		/// <summary>
		/// BACnet variant. The worker starts before the caller even receives the form, so every
		/// field the job reads must be assigned above RunWorkerAsync.
		/// </summary>
		public BackupRestoreUploadForm(BacnetUploadDownloadProperties bacnetProperties, string customApplicationPath = null)
		{
			this.InitializeComponent();
			this.StartPosition = FormStartPosition.CenterParent;
			this.listOfDevices = bacnetProperties.listOfDevices;
			this.option = bacnetProperties.option;
			this.MSTPBacnetClient = bacnetProperties.mstpBacnetClient;
			this.firmwareChecker = bacnetProperties.firmwareChecker;
			// The cast throws InvalidCastException if the first open form is not a MainForm.
			this.mainForm = (MainForm)Application.OpenForms[0];
			this.customApplicationPath = customApplicationPath;
			// The worker reports through Invoke, which needs the window handle before ShowDialog.
			this.CreateHandle();
			// A freshly built form has an idle worker, so this check passes in every constructor.
			if(!this.bw_UploadProcess.IsBusy)
			{
				this.bw_UploadProcess.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Modbus variant. The serial port is not opened here; each Modbus helper opens it on
		/// demand from the project's COM port, baud rate and parity settings.
		/// </summary>
		public BackupRestoreUploadForm(ModbusUploadDownloadProperties modbusProperties, string customApplicationPath = null)
		{
			this.InitializeComponent();
			this.StartPosition = FormStartPosition.CenterParent;
			this.listOfDevices = modbusProperties.listOfDevices;
			this.option = modbusProperties.option;
			this.modbus = modbusProperties.modbus;
			this.firmwareChecker = modbusProperties.firmwareChecker;
			this.mainForm = (MainForm)Application.OpenForms[0];
			this.customApplicationPath = customApplicationPath;
			// The worker reports through Invoke, which needs the window handle before ShowDialog.
			this.CreateHandle();
			if(!this.bw_UploadProcess.IsBusy)
			{
				this.bw_UploadProcess.RunWorkerAsync();
			}
		}

		/// <summary>
		/// USB variant. Besides the HID port it takes the two events and the reply buffer that the
		/// USB helpers use to pair each request with its reply.
		/// </summary>
		public BackupRestoreUploadForm(UsbUploadDownloadProperties usbProperties, string customApplicationPath = null)
		{
			this.InitializeComponent();
			this.StartPosition = FormStartPosition.CenterParent;
			this.option = usbProperties.option;
			this.usbHidPort = usbProperties.usbHidPort;
			this.listOfDevices = usbProperties.listOfDevices;
			this.receiveDataWait = usbProperties.receiveDataWait;
			this.deviceArrived = usbProperties.deviceArrived;
			this.receivedData = usbProperties.receivedData;
			this.mainForm = (MainForm)Application.OpenForms[0];
			this.firmwareChecker = usbProperties.firmwareChecker;
			this.customApplicationPath = customApplicationPath;
			// The worker reports through Invoke, which needs the window handle before ShowDialog.
			this.CreateHandle();
			if(!this.bw_UploadProcess.IsBusy)
			{
				this.bw_UploadProcess.RunWorkerAsync();
			}
		}

		/// <summary>
		/// While the worker runs, every branch below refuses the close. The window is then left to
		/// the worker's completion handler or to the deferred Dispose. Once the worker has stopped,
		/// a close request goes through untouched.
		/// </summary>
		private void BackupRestoreUploadForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(sender is Form)
			{
				// The question is for a run still going; a finished run has disposed the window.
				if(!string.IsNullOrEmpty((sender as Form).Text) && this.bw_UploadProcess.IsBusy)
				{
					// MessageBox.Show keeps pumping messages, so the worker can finish and
					// RunWorkerCompleted can run while the question is open. That is why IsBusy is
					// read again after the answer instead of reusing the earlier check.
					DialogResult answer = this.AskToCancel();
					if(!this.bw_UploadProcess.IsBusy)
					{
						// The run ended while the question was open: nothing is left to cancel, and the
						// window goes once this close request has been handled.
						e.Cancel = true;
						this.BeginInvoke(new Action(this.Dispose));
					}
					else if(answer == DialogResult.Yes)
					{
						// Cancel is disabled so a second request cannot start while the run winds down.
						this.Invoke(new Action(() => { this.Cancel.Enabled = false; }));
						this.SetInformationLabel("CANCELLING PROCEDURE... PLEASE WAIT");
						// CancelAsync only sets CancellationPending. The job stops at its next
						// check, which can come after a blocking file transfer, a fixed wait of
						// several seconds or the BACnet bootloader poll of up to a minute.
						this.bw_UploadProcess.CancelAsync();
						// As on Cancel, the window closes itself when the cancelled run ends.
						e.Cancel = true;
					}
					else
					{
						// Answer No: the run goes on and the window stays open.
						e.Cancel = true;
						return;
					}
				}
			}
		}

		#endregion

		#region Process label settings

		/// <summary>
		///     Sets Information label.
		/// </summary>
		/// <param name="message">Text displayed on the label.</param>
		private void SetInformationLabel(string message)
		{
			// Invoke blocks the worker until the UI thread has set the text. Called from the UI
			// thread itself, as in RunWorkerCompleted, Invoke runs the delegate directly.
			this.Invoke(new Action(() => { this.InfoLabel.Text = message; }));
		}

		/// <summary>
		///     Sets Device count label.
		/// </summary>
		/// <param name="count">Current number of device.</param>
		/// <param name="numberOfDevices">Amount of devices to process.</param>
		private void SetDevicesCountLabel(string count, string numberOfDevices)
		{
			// For example, the arguments "2" and "5" show "Device 2/5".
			this.Invoke(new Action(() => { this.DevicesCountLabel.Text = string.Format("Device {0}/{1}", count, numberOfDevices); }));
		}

		/// <summary>
		///     Sets Process label.
		/// </summary>
		/// <param name="message">Text displayed on the label.</param>
		private void SetProcessLabel(string message)
		{
			this.Invoke(new Action(() => { this.ProcessLabel.Text = message; }));
		}

		/// <summary>
		///     Sets process value in label.
		/// </summary>
		/// <param name="phase">Current process.</param>
		/// <param name="countPhases">Total number of processes.</param>
		private void SetPhaseLabel(int phase, int countPhases)
		{
			// Unlike the other label setters, this one catches an Invoke failure, such as a
			// disposed window handle, and only writes it to debug output.
			try
			{
				this.Invoke(new Action(() => { this.PhaseLabel.Text = string.Format("Phase {0}/{1}", phase, countPhases); }));
			}
			catch(Exception ex)
			{
				Debug.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		///     Appends the line to log.
		/// </summary>
		/// <param name="message">Text to add to the log file.</param>
		private void AppendLineToLog(string message)
		{
			string timestampText = DateTime.Now.ToString("yyyy.MM.dd_HH:mm:ss");
			// The writer was opened in DoWork and must not be used after RunWorkerCompleted has
			// closed it. This check only skips writing when the temporary file is no longer on
			// disk.
			if(File.Exists(this.logPath))
			{
				this.sw.WriteLine(timestampText + ": " + message);
			}
		}

		/// <summary>
		///     Asks whether to cancel the run. A run that ends while the question is open leaves the
		///     window to the caller.
		/// </summary>
		private DialogResult AskToCancel()
		{
			// The flag is raised exactly while the box is shown. This lets RunWorkerCompleted see
			// that a handler is still waiting on the answer and leave disposal to that handler.
			this.cancelQuestionOpen = true;
			DialogResult answer = MessageBox.Show("Do you want to cancel the update process and close this window?", "Are you sure?",
			                   MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
			this.cancelQuestionOpen = false;
			return answer;
		}

		/// <summary>
		///     Cancels the form.
		/// </summary>
		private void Cancel_Click(object sender, EventArgs e)
		{
			// Same decision as the closing handler: IsBusy is read only after the answer, because
			// the run may have ended while the box was open.
			DialogResult answer = this.AskToCancel();
			if(!this.bw_UploadProcess.IsBusy)
			{
				// The run ended while the question was open, so there is nothing left to cancel.
				this.Dispose();
			}
			else if(answer == DialogResult.Yes)
			{
				(sender as Button).Enabled = false;
				this.SetInformationLabel("CANCELLING PROCEDURE... PLEASE WAIT");
				// The window closes itself when the cancelled run ends. No wait here: under Mono a
				// window disposed inside a DoEvents loop leaves its ShowDialog running for ever.
				this.bw_UploadProcess.CancelAsync();
			}
		}

		#endregion

		#region Main work

		/// <summary>
		/// Runs on the worker thread. An exception thrown by a job ends DoWork and reaches
		/// RunWorkerCompleted as e.Error, where its message is logged.
		/// </summary>
		private void bw_UploadProcess_DoWork(object sender, DoWorkEventArgs e)
		{
			this.sw = new StreamWriter(this.logPath);
			switch(this.option)
			{
				case UploadOptions.UploadFirmware:
					this.AppendLineToLog("UPLOAD FIRMWARE:");
					this.UploadFirmwareAndRecompileApplication();
					break;
				case UploadOptions.UploadFirmwareAndDefaultApplication:
					this.AppendLineToLog("UPLOAD FIRMWARE WITH DEFAULT APPLICATION");
					this.UploadFirmwareWithDefaultApplication();
					break;
				case UploadOptions.UploadCustomApplicationAndFirmwareOptionally:
					this.AppendLineToLog("UPLOAD CUSTOM APPLICATION AND FIRMWARE OPTIONALLY:");
					this.UploadCustomApplicationAndFirmwareOptionally();
					break;
				case UploadOptions.RestoreBackupToDevices:
					this.AppendLineToLog("RESTORE BACKUP PROCESS:");
					this.RestoreBackupToDevices();
					break;
				case UploadOptions.BackupApplicationFromDevices:
					this.AppendLineToLog("PERFORM BACKUP PROCESS:");
					this.BackupApplicationFromDevices(null, true);
					break;
				case UploadOptions.UploadFirmwareToLP:
					this.AppendLineToLog("PERFORM UPLOAD FIRMWARE TO LP DEVICE:");
					// The LP job reports one outcome for the whole device map, so the counters
					// become 1 and 0, or 0 and 1, whatever the number of devices.
					bool uploadResult = this.UploadFirmwareToLpDevice();
					Thread.Sleep(500);
					if(uploadResult)
					{
						uploadDownloadActionSuccessDevicesCount = 1;
					}
					else
					{
						uploadDownloadActionFailedDevicesCount = 1;
					}
					break;
				case UploadOptions.UploadFirmwareWithoutApplicationToGetFcuOutOfBootloader:
					this.AppendLineToLog("PERFORM UPLOAD FIRMWARE TO FCU IN BOOTLOADER");
					// Uses MAC 0 and the latest firmware file, asked for with false. On a non-USB
					// transport, UsbUploadFirmware returns false because reading the report length
					// throws and is caught, so this case only succeeds over USB.
					bool fcuUploadResult = this.UsbUploadFirmware(0,firmwareChecker.FCUGetLatestFirmwareFile(false));
					// One retry after a 2 s pause, and the outcome of that second attempt decides
					// the counters.
					Thread.Sleep(2000);
					if (!fcuUploadResult)
					{
						fcuUploadResult = this.UsbUploadFirmware(0, firmwareChecker.FCUGetLatestFirmwareFile(false));
					}
					if(fcuUploadResult)
					{
						uploadDownloadActionSuccessDevicesCount = 1;
					}
					else
					{
						uploadDownloadActionFailedDevicesCount = 1;
					}
					break;
			}
		}

		/// <summary>
		/// Runs on the UI thread. The Modbus and USB loops report percentages here, while the
		/// BACnet transfers set the bar's maximum and value in bytes directly through Invoke.
		/// </summary>
		private void bw_UploadProcess_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.progressBar.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// Runs on the UI thread once DoWork has ended, whether it returned normally, threw or
		/// stopped on cancellation.
		/// </summary>
		private void bw_UploadProcess_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Null only when DoWork threw before creating the writer; then nothing is logged or
			// merged and the window is just reset and disposed.
			if(this.sw != null)
			{
				if(e.Error != null)
				{
					this.AppendLineToLog("Process failed: " + e.Error.Message);
				}
				// Final line of the run, with the counters the job left behind.
				this.AppendLineToLog(string.Format("PROCESS FINISHED (succedded: {0}, failed: {1})", uploadDownloadActionSuccessDevicesCount, uploadDownloadActionFailedDevicesCount));
				if(File.Exists(this.logPath))
				{
					// The empty line separates this run from the older runs appended below it
					// during the merge.
					this.sw.WriteLine(string.Empty);
				}
				// The writer must be closed before the merge, which reads, extends and replaces
				// the temporary file.
				this.sw.Close();
				this.AppendCreatedLogFileToMainLogFile();
				if(MessageBox.Show("Process completed. Log saved to project's location. Do you want to view log?", "Done",
				                   MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					try
					{
						// Opens the project log with whatever program the system associates with
						// the file; any failure only shows a message box.
						System.Diagnostics.Process.Start(this.finalLogPath);
					}
					catch
					{
						MessageBox.Show("Failed to open log file!");
					}
				}
			}
			// The form disposes itself once the run ends, or the handler of an open cancel question
			// does, so nothing may touch its controls afterwards.
			this.Invoke(new Action(() =>
			                       {
			                       	this.progressBar.Value = 0;
			                       	this.SetInformationLabel(string.Empty);
			                       	if(!this.cancelQuestionOpen)
			                       	{
																this.Dispose();
			                       	}
															}));
		}

		/// <summary>
		///     Operation that uploads firmware and recompiles current application
		///     in wanted devices.
		/// </summary>
		private void UploadFirmwareAndRecompileApplication()
		{
			// The block flag keeps BackupApplicationFromDevices from resetting CountPhase to 1 and
			// adding its own retry phase. The three phases are therefore the Before backup, the
			// upload pass and the After backup, and a retry pass raises both the phase and the
			// count by one.
			this.upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod = true;
			this.upDownPhases.CountPhase = 3;
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			// The Before backup also supplies the applications: each device's downloaded <mac>.sab
			// is what gets recompiled and written back, so the first pass only covers devices
			// whose backup succeeded.
			var backupFromDevices = this.BackupApplicationFromDevices(null,false);
			if(backupFromDevices == null || backupFromDevices.Count == 0)
			{
				this.AppendLineToLog("Failed to create backup from any device. Process aborted. Check connection settings.");
				return;
			}
			// The result always holds exactly one entry: the backup folder path mapped to the
			// devices saved into it.
			string backupDirectoryPath = backupFromDevices.ElementAt(0).Key;
			// Copied so the passes below never change the dictionary returned by the backup.
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>(backupFromDevices[backupDirectoryPath]);
			Dictionary<short, uint> secondSuccessfulDeviceList = new Dictionary<short, uint>();
			Dictionary<short, uint> remainingDeviceList = new Dictionary<short, uint>();
			// A cancelled pass returns null. Each CancellationPending check sits between a pass
			// and any use of its result, and must stay there.
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			this.upDownPhases.IncrementPhase();
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			successfulDeviceList = this.PerformUploadFirmwareAndRecompileApplicationToSelectedDevices(successfulDeviceList, backupDirectoryPath);
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			// The retry list is built against the full device list, not the backed-up subset.
			// Devices whose Before backup failed are therefore tried again here, with whatever the
			// backup folder holds for them.
			foreach(KeyValuePair<short, uint> device in this.listOfDevices)
			{
				if(!successfulDeviceList.ContainsKey(device.Key))
				{
					remainingDeviceList.Add(device.Key, device.Value);
				}
			}
			if(remainingDeviceList.Count > 0)
			{
				this.upDownPhases.IncrementPhaseAndCountPhase();
				this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
				secondSuccessfulDeviceList = this.PerformUploadFirmwareAndRecompileApplicationToSelectedDevices(remainingDeviceList,backupDirectoryPath);
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			// Merge example: first pass {1,3}, retry list {2}, retry success {2} gives {1,2,3}. A
			// device already in the retry result is not added twice.
			foreach(KeyValuePair<short, uint> device in successfulDeviceList)
			{
				if(!secondSuccessfulDeviceList.ContainsKey(device.Key))
				{
					secondSuccessfulDeviceList.Add(device.Key, device.Value);
				}
			}
			// A fixed 5 s pause between the last application upload and the After backup.
			Thread.Sleep(5000);
			this.upDownPhases.IncrementPhase();
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			// The After backup only covers the devices that succeeded, and its result is not
			// checked.
			this.BackupApplicationFromDevices(secondSuccessfulDeviceList, false);
			this.upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod = false;
			uploadDownloadActionSuccessDevicesCount = secondSuccessfulDeviceList.Count;
			// For example, 5 devices with 4 merged successes give 4 succeeded and 1 failed.
			uploadDownloadActionFailedDevicesCount = this.listOfDevices.Count - secondSuccessfulDeviceList.Count;
		}

		/// <summary>
		///     Operation that uploads firmware and deletes current application
		///     in wanted devices.
		/// </summary>
		private void UploadFirmwareWithDefaultApplication()
		{
			// Same phases and two-pass layout as the recompile job, but every device gets one
			// firmware file and no application is uploaded.
			this.upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod = true;
			this.upDownPhases.CountPhase = 3;
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			var backupFromDevices = this.BackupApplicationFromDevices(null, false);
			if(backupFromDevices == null || backupFromDevices.Count == 0)
			{
				this.AppendLineToLog("Failed to create backup from any device. Process aborted. Check connection settings.");
				return;
			}
			string backupDirectoryPath = backupFromDevices.ElementAt(0).Key;
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>(backupFromDevices[backupDirectoryPath]);
			Dictionary<short, uint> secondSuccessfulDeviceList = new Dictionary<short, uint>();
			Dictionary<short, uint> remainingDeviceList = new Dictionary<short, uint>();
			// Resolved once with true, where the other jobs pass false, and reused for both
			// passes.
			string firmwarePath = firmwareChecker.FCUGetLatestFirmwareFile(true);
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			this.upDownPhases.IncrementPhase();
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			// The first pass covers only the devices whose Before backup succeeded; the rest fall
			// into the retry list below.
			successfulDeviceList = this.PerformUploadFirmwareWithDefaultApplication(successfulDeviceList, firmwarePath);
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			foreach(KeyValuePair<short, uint> device in this.listOfDevices)
			{
				if(!successfulDeviceList.ContainsKey(device.Key))
				{
					remainingDeviceList.Add(device.Key, device.Value);
				}
			}
			if(remainingDeviceList.Count > 0)
			{
				this.upDownPhases.IncrementPhaseAndCountPhase();
				this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
				secondSuccessfulDeviceList = this.PerformUploadFirmwareWithDefaultApplication(remainingDeviceList, firmwarePath);
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			foreach(KeyValuePair<short, uint> device in successfulDeviceList)
			{
				if(!secondSuccessfulDeviceList.ContainsKey(device.Key))
				{
					secondSuccessfulDeviceList.Add(device.Key, device.Value);
				}
			}
			Thread.Sleep(5000);
			this.upDownPhases.IncrementPhase();
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			this.BackupApplicationFromDevices(secondSuccessfulDeviceList, false);
			this.upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod = false;
			uploadDownloadActionSuccessDevicesCount = secondSuccessfulDeviceList.Count;
			uploadDownloadActionFailedDevicesCount = this.listOfDevices.Count - secondSuccessfulDeviceList.Count;
		}

		private void UploadCustomApplicationAndFirmwareOptionally()
		{
			if(!File.Exists(this.customApplicationPath))
			{
				this.AppendLineToLog("Chosen application does not exist!");
				return;
			}
			var saxFileCreationResult = this.CompileDecompileApplication(true);
			if(!saxFileCreationResult)
			{
				this.AppendLineToLog("Failed to decompile chosen application. It seems that this application is not compatible with eldaLio-B-FCU device.");
				return;
			}
			// For example, a chosen file proj.sab is looked for as proj.sax in the same folder. If
			// that file is missing, the job ends.
			string applicationSaxPath = this.customApplicationPath.Replace(".sab", ".sax");
			var updateChecksumsResult = false;
			if(File.Exists(applicationSaxPath))
			{
				// Kits are added before the checksums are refreshed, so that each added kit,
				// written with an empty checksum, is filled in by the same refresh.
				this.AddNewKitsToSaxFileIfAvailable(applicationSaxPath);
				updateChecksumsResult = this.UpdateChecksumsInSaxFile(applicationSaxPath);
			}
			else
			{
				this.AppendLineToLog(
					"Failed to update and recompile chosen application file. Operation aborted. Ensure that you have downloaded all firmwares properly.");
				return;
			}
			if(!updateChecksumsResult)
			{
				this.AppendLineToLog(
					"Failed to update and recompile chosen application file. Operation aborted. Ensure that you have downloaded all firmwares properly.");
				return;
			}
			var recompileSabResult = this.CompileDecompileApplication(false);
			if(!recompileSabResult)
			{
				this.AppendLineToLog(
					"Failed to update and recompile chosen application file. Operation aborted. Ensure that you have downloaded all firmwares properly.");
				return;
			}
			// Phase counting starts only after the application is prepared, with the same three
			// phases as the other jobs.
			this.upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod = true;
			this.upDownPhases.CountPhase = 3;
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			var backupFromDevices = this.BackupApplicationFromDevices(null, false);
			if(backupFromDevices == null || backupFromDevices.Count == 0)
			{
				this.AppendLineToLog("Failed to create backup from any device. Process aborted. Check connection settings.");
				return;
			}
			string firmwarePath = firmwareChecker.FCUGetLatestFirmwareFile(false);
			KeyValuePair<string, Dictionary<short, uint>> backup = backupFromDevices.First();
			// Unlike the other jobs, the backup's device list is used directly here rather than
			// copied.
			Dictionary<short, uint> successfulDeviceList = backup.Value;
			Dictionary<short, uint> secondSuccessfulDeviceList = new Dictionary<short, uint>();
			Dictionary<short, uint> remainingDeviceList = new Dictionary<short, uint>();
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			this.upDownPhases.IncrementPhase();
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			successfulDeviceList = this.PerformUploadCustomApplicationAndFirmwareOptionally(successfulDeviceList);
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			foreach(KeyValuePair<short, uint> device in this.listOfDevices)
			{
				if(!successfulDeviceList.ContainsKey(device.Key))
				{
					remainingDeviceList.Add(device.Key, device.Value);
				}
			}
			if(remainingDeviceList.Count > 0)
			{
				this.upDownPhases.IncrementPhaseAndCountPhase();
				this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
				secondSuccessfulDeviceList = this.PerformUploadCustomApplicationAndFirmwareOptionally(remainingDeviceList);
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			foreach(KeyValuePair<short, uint> device in successfulDeviceList)
			{
				if(!secondSuccessfulDeviceList.ContainsKey(device.Key))
				{
					secondSuccessfulDeviceList.Add(device.Key, device.Value);
				}
			}
			Thread.Sleep(5000);
			this.upDownPhases.IncrementPhase();
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			this.BackupApplicationFromDevices(secondSuccessfulDeviceList, false);
			this.upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod = false;
			uploadDownloadActionSuccessDevicesCount = secondSuccessfulDeviceList.Count;
			uploadDownloadActionFailedDevicesCount = this.listOfDevices.Count - secondSuccessfulDeviceList.Count;
		}

		/// <summary>
		/// Devices without a chosen backup are first dropped from listOfDevices. A Before backup,
		/// two restore passes and an After backup then follow, each restore putting back the
		/// firmware version and application recorded in that device's backup.
		/// </summary>
		private void RestoreBackupToDevices()
		{
			this.upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod = true;
			this.upDownPhases.CountPhase = 3;
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			// Maps a MAC address to the backup name chosen for it. PerformRestoreBackupToDevices
			// uses that name as both folder name and XML file stem.
			var backupTimestamps = this.mainForm.GetListOfBackupTimestampsForCheckedDevices();
			var devicesWithBackup = new Dictionary<short, uint>();
			foreach(var device in this.listOfDevices)
			{
				if(backupTimestamps.ContainsKey(device.Key))
				{
					devicesWithBackup.Add(device.Key, device.Value);
				}
				else
				{
					this.AppendLineToLog(string.Format("Device with MAC Address {0} ommited - there was not any backup found that could be restored to this device.",
					                                   device.Key));
				}
			}
			if(devicesWithBackup.Count > 0)
			{
				// Replacing the field means the Before backup and the final failed count see only
				// devices that have a backup.
				this.listOfDevices = devicesWithBackup;
			}
			else
			{
				this.AppendLineToLog("There was not any backup found that could be restored to any device");
				uploadDownloadActionSuccessDevicesCount = 0;
				// With no backup for any device, every device counts as failed and neither a
				// backup nor an upload is done.
				uploadDownloadActionFailedDevicesCount = this.listOfDevices.Count;
				return;
			}
			var backupFromDevices = this.BackupApplicationFromDevices(null,false);
			if(backupFromDevices == null || backupFromDevices.Count == 0)
			{
				this.AppendLineToLog("Failed to create backup from any device. Process aborted. Check connection settings.");
				return;
			}
			string backupDirectoryPath = backupFromDevices.ElementAt(0).Key;
			// Copied from the Before backup result. Only devices whose Before backup succeeded are
			// restored, and unlike the upload jobs the retry list below is drawn from this subset,
			// not from the whole device list.
			Dictionary<short, uint> devicesWithCreatedBackup = new Dictionary<short, uint>(backupFromDevices[backupDirectoryPath]);
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>();
			Dictionary<short, uint> secondSuccessfulDeviceList = new Dictionary<short, uint>();
			Dictionary<short, uint> remainingDeviceList = new Dictionary<short, uint>();
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			this.upDownPhases.IncrementPhase();
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			// The chosen-backup map travels with the device list, since the restore loop walks
			// that map.
			successfulDeviceList = this.PerformRestoreBackupToDevices(devicesWithCreatedBackup, backupTimestamps);
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			foreach(KeyValuePair<short, uint> device in devicesWithCreatedBackup)
			{
				if(!successfulDeviceList.ContainsKey(device.Key))
				{
					remainingDeviceList.Add(device.Key, device.Value);
				}
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			//second process - only for remaining devices
			if(remainingDeviceList.Count > 0)
			{
				this.upDownPhases.IncrementPhaseAndCountPhase();
				this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
				secondSuccessfulDeviceList = this.PerformRestoreBackupToDevices(remainingDeviceList, backupTimestamps);
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return;
			}
			//add all succeeded to second list and read backup data
			foreach(KeyValuePair<short, uint> device in successfulDeviceList)
			{
				if(!secondSuccessfulDeviceList.ContainsKey(device.Key))
				{
					secondSuccessfulDeviceList.Add(device.Key, device.Value);
				}
			}
			Thread.Sleep(5000);
			this.upDownPhases.IncrementPhase();
			this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			this.BackupApplicationFromDevices(secondSuccessfulDeviceList, false);
			this.upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod = false;
			uploadDownloadActionSuccessDevicesCount = secondSuccessfulDeviceList.Count;
			uploadDownloadActionFailedDevicesCount = this.listOfDevices.Count - secondSuccessfulDeviceList.Count;
		}

		/// <summary>
		/// Creates backup process.
		/// </summary>
		/// <param name="listOfDevicesToProceed">When this param is set to null, method is being called from outside of backup/restore/upload - called before those processes. Otherwise it is called after those processes.</param>
		/// <returns>Dictionary with backup node directory as Key and Dictionary with devices created in backup as Value.</returns>
		private Dictionary<string, Dictionary<short, uint>> BackupApplicationFromDevices(Dictionary<short, uint> listOfDevicesToProceed = null,bool manualBackup = false)
		{
			// Called standalone for a manual backup and as the first and last step of the other
			// jobs. Only in standalone use does it own the phase label: it shows one phase and
			// adds another for a retry pass.
			if(!upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod)
			{
				this.upDownPhases.CountPhase = 1;
				this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
			}
			string backupDescription = string.Empty;
			// Null means a Before or Manual backup of the whole device list. A list passed in
			// means the After backup of the devices a job succeeded on.
			if(listOfDevicesToProceed == null)
			{
				listOfDevicesToProceed = this.listOfDevices;
				backupDescription = manualBackup ? "Manual" : "Before";
			}
			else
			{
				backupDescription = "After";
			}
			Dictionary<string, Dictionary<short, uint>> returnValue = new Dictionary<string, Dictionary<short, uint>>();
			//get formatted date "20141106_150244" + description what kind of backup it is
			string dateTimeOfBackup = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + backupDescription;
			//create backup folder
			string backupDirectoryPath = string.Format("{0}\\Backup_{1}",
			                                           CurrentProject.Instance.ProjectFolder,
			                                           dateTimeOfBackup
				                                          );
			// Two backups within the same second share a folder name. The folder is then reused,
			// and CreateBackupXML starts its device list afresh.
			if(!Directory.Exists(backupDirectoryPath))
			{
				// The folder must exist before CreateBackupXML, which saves into it and throws
				// otherwise.
				Directory.CreateDirectory(backupDirectoryPath);
			}
			//add info about backup to project XML
			this.UpdateProjectXML(dateTimeOfBackup);
			//create backup XML file
			this.CreateBackupXML(dateTimeOfBackup);
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>();
			Dictionary<short, uint> secondSuccessfulDeviceList = new Dictionary<short, uint>();
			Dictionary<short, uint> remainingDeviceList = new Dictionary<short, uint>();
			this.AppendLineToLog("BACKUP STARTED");
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				// A cancelled backup returns null, which the jobs check for together with an empty
				// result.
				return null;
			}
			// First pass: each successful device is saved as <mac>.sab and appended to the backup
			// XML.
			successfulDeviceList = this.PerformBackupFromSelectedDevices(listOfDevicesToProceed, backupDirectoryPath, dateTimeOfBackup);
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return null;
			}
			foreach(KeyValuePair<short, uint> device in listOfDevicesToProceed)
			{
				if(!successfulDeviceList.ContainsKey(device.Key))
				{
					remainingDeviceList.Add(device.Key, device.Value);
				}
			}
			//start second process only for remaining devices
			if(remainingDeviceList.Count > 0)
			{
				if(!upDownPhases.BlockIncrementWhileBackupCalledFromOtherMethod)
				{
					this.upDownPhases.IncrementPhaseAndCountPhase();
					this.SetPhaseLabel(this.upDownPhases.Phase, this.upDownPhases.CountPhase);
				}
				secondSuccessfulDeviceList = this.PerformBackupFromSelectedDevices(remainingDeviceList, backupDirectoryPath, dateTimeOfBackup);
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				this.AppendLineToLog("Process cancelled by user.");
				return null;
			}
			//add all succeeded to second list and read backup data
			foreach(KeyValuePair<short, uint> device in successfulDeviceList)
			{
				if(!secondSuccessfulDeviceList.ContainsKey(device.Key))
				{
					secondSuccessfulDeviceList.Add(device.Key, device.Value);
				}
			}
			this.AppendLineToLog("BACKUP FINSIHED");
			// Only a manual backup sets the run's counters; inside the other jobs the calling job
			// sets them at its end.
			if(manualBackup)
			{
				uploadDownloadActionSuccessDevicesCount = secondSuccessfulDeviceList.Count;
				uploadDownloadActionFailedDevicesCount = this.listOfDevices.Count - secondSuccessfulDeviceList.Count;
			}
			// The single entry pairs the folder with the merged successes of both passes.
			returnValue.Add(backupDirectoryPath, secondSuccessfulDeviceList);
			return returnValue;
		}

		/// <summary>
		///     Upload firmware to LP device
		/// </summary>
		private bool UploadFirmwareToLpDevice()
		{
			// Each device gets one retry. The returned value is the outcome for the last device in
			// the map, and false when the map is empty.
			var result = false;
			foreach(var device in this.listOfDevices)
			{
				result = this.UsbUploadFirmware(device.Key, firmwareChecker.LPGetLatestFirmwareFile());
				if(!result)
				{
					result = UsbUploadFirmware(device.Key, firmwareChecker.LPGetLatestFirmwareFile());
				}
			}
			return result;
		}

		#endregion

		#region Methods to perform upload/backup

		/// <summary>
		/// The shadow app.sab and app.sax are overwritten for each device, so devices are prepared
		/// and uploaded strictly one after another. The recompiled shadow file is what
		/// UploadApplication sends.
		/// </summary>
		private Dictionary<short, uint> PerformUploadFirmwareAndRecompileApplicationToSelectedDevices(
			Dictionary<short, uint> listOfDevicesToUpload, string backupDirectoryPath)
		{
			this.SetProcessLabel("Uploading the firmware to devices.");
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>();
			string appShadow = Application.UserAppDataPath + "\\sedona\\apps\\app.sab";
			int devicesCount = 0;
			foreach(KeyValuePair<short, uint> device in listOfDevicesToUpload)
			{
				if(this.bw_UploadProcess.CancellationPending)
				{
					// Returns null rather than a partial list, which the caller's own cancellation
					// check catches before using the result.
					return null;
				}
				devicesCount++;
				this.SetDevicesCountLabel(devicesCount.ToString(), listOfDevicesToUpload.Count.ToString());
				// For example, MAC 5 reads <backup folder>\5.sab, the name
				// PerformBackupFromSelectedDevices wrote it under.
				var backupAppPath = string.Format("{0}\\{1}.sab", backupDirectoryPath, device.Key);
				if(!File.Exists(backupAppPath))
				{
					this.AppendLineToLog(
						string.Format(
						              "Application file for device with MAC Address {0} does not exist. Backup might be failed. Please try again.",
						              device.Key));
					continue;
				}
				try
				{
					// Overwrites whatever the previous device left in the shadow file.
					File.Copy(backupAppPath, appShadow, true);
				}
				catch
				{
					this.AppendLineToLog(
						string.Format("Failed to copy application file for device with MAC Address {0}. Ensure that you have permissions to modify files",
						              device.Key));
					continue;
				}
				var sedonaCompileOperation = this.CompileDecompileApplication(true);
				if(!sedonaCompileOperation)
				{
					this.AppendLineToLog(
						string.Format(
						              "Failed to decompile application file from device with MAC Address {0}. Downloaded application might be not compatible with FCU device.",
						              device.Key));
					continue;
				}
				var appShadowSax = appShadow.Replace(".sab", ".sax");
				var updateChecksumsOperationResult = false;
				if(File.Exists(appShadowSax))
				{
					this.AddNewKitsToSaxFileIfAvailable(appShadowSax);
					updateChecksumsOperationResult = this.UpdateChecksumsInSaxFile(appShadowSax);
				}
				else
				{
					this.AppendLineToLog(
						string.Format("Failed to open application file from device with MAC Address {0}. Downloaded application might be not compatible with FCU device.", device.Key));
					continue;
				}
				if(!updateChecksumsOperationResult)
				{
					this.AppendLineToLog(
						string.Format("Failed to recompile application file from device with MAC Address {0}. Downloaded application might be not compatible with FCU device.", device.Key));
					continue;
				}
				// Compile the edited app.sax back into the shadow app.sab.
				var sedonaRecompileOperation = this.CompileDecompileApplication(false);
				if(!sedonaRecompileOperation)
				{
					this.AppendLineToLog(
						string.Format(
						              "Failed to compile sax into sab after updating checksums in application from device with MAC Address {0}. Downloaded application might be not compatible with FCU device.",
						              device.Key));
					continue;
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				// Firmware goes first (the latest file), then a fixed 4 s pause, then the
				// recompiled application. A firmware failure skips the application upload for that
				// device.
				bool uploadFirmwareResult = this.UploadFirmwareWithoutApplication(device.Key, device.Value);
				if(!uploadFirmwareResult)
				{
					this.AppendLineToLog(string.Format("Failed to upload the firmware to the device with MAC Address {0}. Please check connection settings.", device.Key));
					continue;
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				Thread.Sleep(4000);
				bool uploadResult = this.UploadApplication(device.Key, device.Value, appShadow);
				if(!uploadResult)
				{
					this.AppendLineToLog(string.Format("Failed to upload application to device with MAC Address {0}. Please check connection settings.", device.Key));
					continue;
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				successfulDeviceList.Add(device.Key, device.Value);
				this.AppendLineToLog(
					string.Format("Upload firmware process successfuly finished to device with MAC Address {0}.", device.Key));
			}
			return successfulDeviceList;
		}

		/// <summary>
		/// Sends one firmware file to each device and no application. Success of the firmware
		/// upload alone puts a device in the result.
		/// </summary>
		private Dictionary<short, uint> PerformUploadFirmwareWithDefaultApplication(Dictionary<short, uint> listOfDevicesToUpload,
		                                                                            string firmwarePath)
		{
			this.SetProcessLabel("Uploading firmware with default application to devices.");
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>();
			bool result = false;
			int devicesCount = 0;
			foreach(KeyValuePair<short, uint> device in listOfDevicesToUpload)
			{
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				devicesCount++;
				this.SetDevicesCountLabel(devicesCount.ToString(), listOfDevicesToUpload.Count.ToString());
				if(usbHidPort != null)
				{
					result = this.UsbUploadFirmware(device.Key, firmwarePath);
				}
				else
				{
					switch(CurrentProject.Instance.Protocol)
					{
							case MainForm.SelectedProtocol.ModbusRTU:
								// The device is sent to its bootloader and polled first.
								// ModbusUploadFirmware then checks the bootloader state again
								// before writing.
								this.SendModbusDeviceToBootloader((byte)device.Key);
								result = this.ModbusUploadFirmware(device.Key, firmwarePath);
								break;
							case MainForm.SelectedProtocol.BACnetMSTP:
								// Bootloader command, a poll of up to 60 s, the upload, then 11.5
								// s while the device closes the file and restarts.
								this.SendBacnetDeviceToBootloader(device.Key, device.Value);
								this.WaitForBacnetDeviceToGoToBootloader(device.Key, device.Value);
								result = this.BacnetUploadFirmware(device.Key, device.Value, firmwarePath);
								SetInformationLabel(string.Format("Waiting for device with MAC Address {0} and BACnet ID {1} to close file and restart.",
								                                  device.Key, device.Value));
								Thread.Sleep(11500);
								break;
					}
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				if(result)
				{
					successfulDeviceList.Add(device.Key, device.Value);
					this.AppendLineToLog(
						string.Format(
						              "Upload firmware with default application process successfuly finished to device with MAC Address {0}.",
						              device.Key));
				}
			}
			return successfulDeviceList;
		}

		/// <summary>
		/// For each device, firmware is loaded only when needed, then the prepared custom
		/// application is uploaded. A failure at either step leaves the device out of the result
		/// without a log line.
		/// </summary>
		private Dictionary<short, uint> PerformUploadCustomApplicationAndFirmwareOptionally(
			Dictionary<short, uint> listOfDevicesToUpload)
		{
			this.SetProcessLabel("Uploading custom application and firmware optionally to devices.");
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>();
			// The Version constructor throws on a string it cannot parse, which ends the job
			// through DoWork's error path before any device is touched.
			Version currentLatestFirmware = new Version(this.firmwareChecker.FCUActualFirmwareVersion());
			int devicesCount = 0;
			foreach(KeyValuePair<short, uint> device in listOfDevicesToUpload)
			{
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				devicesCount++;
				this.SetDevicesCountLabel(devicesCount.ToString(), listOfDevicesToUpload.Count.ToString());
				Thread.Sleep(100);
				//Check if device is in boot mode
				var checkIfInBootloader = this.IsDeviceInBootloader(device.Key, device.Value);
				if(checkIfInBootloader)
				{
					bool uploadFirmwareResult = this.UploadFirmwareWithoutApplication(device.Key, device.Value);
					if(!uploadFirmwareResult)
					{
						continue;
					}
				}
				else
				{
					//check if firmware is actual if its not - upload it
					var firmwareVersionFromDevice = this.GetFirmwareVersionFromDevice(device.Key, device.Value);
					if(firmwareVersionFromDevice < currentLatestFirmware)
					{
						bool uploadFirmwareWithoutAppResult = this.UploadFirmwareWithoutApplication(device.Key, device.Value);
						// The 4 s pause runs even when the upload failed, before the device is
						// skipped.
						Thread.Sleep(4000);
						if(!uploadFirmwareWithoutAppResult)
						{
							continue;
						}
					}
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				bool uploadApplicationResult = this.UploadApplication(device.Key, device.Value, this.customApplicationPath);
				if(!uploadApplicationResult)
				{
					continue;
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				successfulDeviceList.Add(device.Key, device.Value);
				this.AppendLineToLog(
					string.Format(
					              "Upload custom application and firmware optionally process successfuly finished to device with MAC Address {0}.",
					              device.Key));
			}
			return successfulDeviceList;
		}

		/// <summary>
		/// Walks the chosen-backup map, not the given list, and skips MACs missing from the list.
		/// For each device it reads the backup XML, finds the entry for that MAC, loads the
		/// recorded firmware version if the device differs and uploads the saved application.
		/// </summary>
		private Dictionary<short, uint> PerformRestoreBackupToDevices(Dictionary<short, uint> listOfDevicesToUpload,
		                                                              Dictionary<short, string> listOfBackupTimestamps)
		{
			this.SetProcessLabel("Restoring the backup to devices.");
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>();
			int devicesCount = 0;
			foreach(KeyValuePair<short, string> device in listOfBackupTimestamps)
			{
				//Avoid doing something we're not supposed to do
				if(!listOfDevicesToUpload.ContainsKey(device.Key))
				{
					continue;
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				devicesCount++;
				// The total shown is the size of the whole backup map, so in a retry pass the
				// label can read, for example, 1/5.
				this.SetDevicesCountLabel(devicesCount.ToString(), listOfBackupTimestamps.Count.ToString());
				string projectDirectory = CurrentProject.Instance.ProjectFolder;
				// For example, a name Backup_X gives <project>\Backup_X\Backup_X.ELDALIO, the
				// layout CreateBackupXML and UpdateBackupXML write.
				string backupDirectory = projectDirectory + "\\" + device.Value;
				string backupXmlPath = backupDirectory + "\\" + device.Value + ".ELDALIO";
				if(!File.Exists(backupXmlPath))
				{
					this.AppendLineToLog(
						string.Format(
						              "Backup XML file for device with MAC Address {0} does not exist. Please ensure that backup file was not deleted or perform new backup action.",
						              device.Key));
					continue;
				}
				// A malformed file throws here and ends the job through DoWork's error path.
				var backupXML = XDocument.Load(backupXmlPath);
				IEnumerable<XElement> devices = backupXML.Element("devices").Descendants("device");
				short macAddress = 0;
				string applicationPath = string.Empty;
				Version firmwareVersion = new Version("0.0");
				uint bacnetId = 0;
				// An entry is taken only when its MAC parses and matches and its firmware version
				// parses. Otherwise applicationPath stays empty and the File.Exists check below
				// skips the device.
				foreach(XElement deviceInXml in devices)
				{
					var macAddressFromXml = deviceInXml.Element("macAddress").Value;
					if(Int16.TryParse(macAddressFromXml, out macAddress))
					{
						if(macAddress == device.Key)
						{
							var firmwareVersionMade = deviceInXml.Element("firmwareVersion").Value;
							if(Version.TryParse(firmwareVersionMade, out firmwareVersion))
							{
								var appPath = deviceInXml.Element("appPath").Value;
								applicationPath = backupDirectory + "\\" + appPath;
								UInt32.TryParse(deviceInXml.Element("bacnetId").Value, out bacnetId);
								break;
							}
						}
					}
				}
				if(!File.Exists(applicationPath))
				{
					this.AppendLineToLog(
						string.Format(
						              "Application for device with MAC Address {0} not found! Ensure that no backup files were deleted.",
						              device.Key));
					continue;
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				// macAddress equals device.Key here, because the path check above passes only
				// after a matching entry was found and the loop broke on it.
				var firmwareVersionFromDevice = this.GetFirmwareVersionFromDevice(macAddress, bacnetId);
				// An exact comparison: any difference, older or newer, reloads the recorded
				// version.
				if(firmwareVersionFromDevice != firmwareVersion)
				{
					bool uploadResult = this.UploadChosenFirmwareVersion(firmwareVersion, macAddress, bacnetId);
					Thread.Sleep(4000);
					if(!uploadResult)
					{
						continue;
					}
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				bool uploadApplicationResult = this.UploadApplication(macAddress, bacnetId, applicationPath);
				if(!uploadApplicationResult)
				{
					continue;
				}
				this.AppendLineToLog(
				   string.Format(
				                 "Restore backup process successfuly finished to device with MAC Address {0}.",
				                 device.Key));
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				// Keyed by the MAC and BACnet ID read from the XML, so the BACnet ID can differ
				// from the one the device list holds for that MAC.
				successfulDeviceList.Add(macAddress, bacnetId);
			}
			return successfulDeviceList;
		}

		/// <summary>
		/// Downloads each device's application into &lt;mac&gt;.sab in the backup folder. Devices
		/// found in the bootloader get the latest firmware first, and each success is recorded in
		/// the backup XML.
		/// </summary>
		private Dictionary<short, uint> PerformBackupFromSelectedDevices(Dictionary<short,uint> listOfDevicesToBackup,string backupDirectoryPath, string dateTimeOfBackup)
		{
			Dictionary<short, uint> successfulDeviceList = new Dictionary<short, uint>();
			this.SetProcessLabel("Performing the backup from devices.");
			int devicesCount = 0;
			foreach(KeyValuePair<short, uint> device in listOfDevicesToBackup)
			{
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				devicesCount++;
				var pathToFile = string.Format("{0}\\{1}.sab", backupDirectoryPath, device.Key);
				this.SetDevicesCountLabel(devicesCount.ToString(), listOfDevicesToBackup.Count.ToString());
				// Read before any firmware reload below, so the backup entry records the version
				// the device reported at this moment.
				Version firmwareVersion = this.GetFirmwareVersionFromDevice(device.Key, device.Value);
				bool result = false;
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				var wasInBootloader = false;
				// A device in its bootloader gets the latest firmware before the download,
				// followed by a 3 s pause. A failed upload skips the device.
				if(IsDeviceInBootloader(device.Key, device.Value))
				{
					wasInBootloader = true;
					bool uploadFirmwareResult = this.UploadFirmwareWithoutApplication(device.Key, device.Value);
					if(!uploadFirmwareResult)
					{
						this.AppendLineToLog(
						   string.Format(
						                 "Failed to upload firmware to device with MAC Address {0}.",
						                 device.Key));
						continue;
					}
				}
				if(wasInBootloader)
				{
					Thread.Sleep(3000);
				}
				if(this.bw_UploadProcess.CancellationPending)
				{
					return null;
				}
				if(usbHidPort != null)
				{
					result = this.UsbDownloadFile(device.Key, pathToFile);
				}
				else
				{
					switch(CurrentProject.Instance.Protocol)
					{
							case MainForm.SelectedProtocol.ModbusRTU:
								result = this.ModbusDownloadFile((byte)device.Key, pathToFile);
								break;
							case MainForm.SelectedProtocol.BACnetMSTP:
								// After a bootloader recovery, BACnet adds 11.5 s for the device
								// to close the file and restart before the download.
								if(wasInBootloader)
								{
									SetInformationLabel(string.Format("Waiting for device with MAC Address {0} and BACnet ID {1} to close file and restart.",
									                                  device.Key, device.Value));
									Thread.Sleep(11500);
								}
								result = this.BacnetDownloadFile(device.Key, device.Value, pathToFile);
								break;
					}
				}
				if(result)
				{
					// The application path is stored relative to the backup folder; restore joins
					// it back to the folder path.
					BackupEntry entry = new BackupEntry(device.Key, device.Value, firmwareVersion, string.Format("{0}.sab", device.Key));
					this.UpdateBackupXML(entry, dateTimeOfBackup);
					successfulDeviceList.Add(device.Key, device.Value);
				}
			}
			return successfulDeviceList;
		}

		#endregion

		#region Main Upload Operations
		/// <summary>
		/// Loads one specific firmware version, as restore needs. A missing file for that version
		/// is logged and returns false without contacting the device.
		/// </summary>
		private bool UploadChosenFirmwareVersion(Version version, short macAddress, uint bacnetId = 0)
		{
			bool result = false;
			string filePath = firmwareChecker.GetFirmwareFileForChosenFirmwareVersion(version);
			if(File.Exists(filePath))
			{
				if(usbHidPort != null)
				{
					result = this.UsbUploadFirmware(macAddress, filePath);
				}
				else
				{
					switch(CurrentProject.Instance.Protocol)
					{
							case MainForm.SelectedProtocol.ModbusRTU:
								this.SendModbusDeviceToBootloader((byte)macAddress);
								result = this.ModbusUploadFirmware(macAddress, filePath);
								break;
							case MainForm.SelectedProtocol.BACnetMSTP:
								this.SendBacnetDeviceToBootloader(macAddress, bacnetId);
								this.WaitForBacnetDeviceToGoToBootloader(macAddress, bacnetId);
								result = this.BacnetUploadFirmware(macAddress, bacnetId, filePath);
								SetInformationLabel(string.Format("Waiting for device with MAC Address {0} and BACnet ID {1} to close file and restart.",
								                                  macAddress, bacnetId));
								Thread.Sleep(11500);
								break;
					}
				}
			}
			else
			{
				this.AppendLineToLog(
					string.Format(
					              "Firmware file version {0} for device with MAC Address {1} does not exist!",
					              version.ToString(),
					              macAddress));
			}
			return result;
		}

		/// <summary>
		/// Loads the latest firmware on one device. The Modbus branch relies on
		/// ModbusUploadFirmware to send the device to its bootloader when needed.
		/// </summary>
		private bool UploadFirmwareWithoutApplication(short macAddress, uint bacnetId)
		{
			var firmwareFilePath = this.firmwareChecker.FCUGetLatestFirmwareFile(false);
			bool uploadFirmwareResult = false;
			if(usbHidPort != null)
			{
				uploadFirmwareResult = UsbUploadFirmware(macAddress, firmwareFilePath);
			}
			else
			{
				switch(CurrentProject.Instance.Protocol)
				{
						case MainForm.SelectedProtocol.ModbusRTU:
							uploadFirmwareResult = this.ModbusUploadFirmware(macAddress, firmwareFilePath);
							break;
						case MainForm.SelectedProtocol.BACnetMSTP:
							this.SendBacnetDeviceToBootloader(macAddress, bacnetId);
							this.WaitForBacnetDeviceToGoToBootloader(macAddress, bacnetId);
							uploadFirmwareResult = this.BacnetUploadFirmware(macAddress, bacnetId, firmwareFilePath);
							SetInformationLabel(string.Format("Waiting for device with MAC Address {0} and BACnet ID {1} to close file and restart.",
							                                  macAddress, bacnetId));
							Thread.Sleep(11500);
							break;
				}
			}
			return uploadFirmwareResult;
		}

		/// <summary>
		/// Uploads an application file over the active transport. BACnet adds an 11.5 s wait after
		/// the upload for the device to close the file and restart.
		/// </summary>
		private bool UploadApplication(short macAddress,uint bacnetId,string applicationPath)
		{
			bool result = false;
			if(usbHidPort != null)
			{
				result = UsbUploadApplication(macAddress, applicationPath);
			}
			else
			{
				switch(CurrentProject.Instance.Protocol)
				{
						case MainForm.SelectedProtocol.ModbusRTU:
							result = this.ModbusUploadApplication((byte)macAddress, applicationPath);
							break;
						case MainForm.SelectedProtocol.BACnetMSTP:
							result = this.BacnetUploadApplication(macAddress, bacnetId, applicationPath);
							SetInformationLabel(string.Format("Waiting for device with MAC Address {0} and BACnet ID {1} to close file and restart.",
							                                  macAddress, bacnetId));
							Thread.Sleep(11500);
							break;
				}
			}
			return result;
		}

		/// <summary>
		/// The version is one byte read as tens and units, so 23 gives 2.3. USB reads it at
		/// response[1], Modbus from the high byte of register 0 (0x1700 gives 23, so 2.3), BACnet
		/// from the firmware revision property. A failed read gives 0.0.
		/// </summary>
		private Version GetFirmwareVersionFromDevice(short macAddress, uint bacnetId)
		{
			Version firmwareVersion = new Version();
			if(usbHidPort != null)
			{
				// The USB branch ignores macAddress; the connected device answers.
				byte[] response = mainForm.readDevice(0, 2);
				if(response != null)
				{
					var versionText = ((response[1] / 10).ToString() + "." + (response[1] % 10).ToString());
					if(!Version.TryParse(versionText, out firmwareVersion))
					{
						firmwareVersion = new Version("0.0");
					}
				}
				else
				{
					firmwareVersion = new Version("0.0");
				}
			}
			else
			{
				switch(CurrentProject.Instance.Protocol)
				{
						case MainForm.SelectedProtocol.ModbusRTU:
							string portName = CurrentProject.Instance.ComPort;
							int baudrate = (int)CurrentProject.Instance.Baudrate;
							Parity parity = mainForm.GetParity(CurrentProject.Instance.ParityBits);
							bool portOpened = false;
							// An already open port is reused; otherwise it is opened with 8 data
							// bits, one stop bit and a 1000 ms timeout.
							if(modbus.serialPortOpen || modbus.Open(portName, baudrate, 8, parity, StopBits.One, 1000))
							{
								portOpened = true;
							}
							if(portOpened)
							{
								//object to store response from device
								short[] registers = new short[2];
								registers[0] = 0;
								// Reads one holding register starting at address 0. A failed read
								// leaves firmwareVersion at 0.0.
								var response = modbus.SendFc3(Convert.ToByte(macAddress), 0, 1, ref registers);
								if(response)
								{
									var versionText = (((registers[0] >> 8) & 0xFF) / 10).ToString() + "." +
									                   (((registers[0] >> 8) & 0xFF) % 10).ToString();

									if(!Version.TryParse(versionText, out firmwareVersion))
									{
										firmwareVersion = new Version("0.0");
									}
								}
							}
							break;
						case MainForm.SelectedProtocol.BACnetMSTP:
							// Any exception, including an empty answer list or a revision text
							// that is not a version, returns 0.0.
							var bacnetAddress = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { Convert.ToByte(macAddress) });
							IList<BacnetValue> answer;
							try
							{
								//GET FIRMWARE VERSION
								this.MSTPBacnetClient.ReadPropertyRequest(bacnetAddress,
								                                new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
								                                BacnetPropertyIds.PROP_FIRMWARE_REVISION, out answer);
								//put obtained value of firmware into the Version object
								firmwareVersion = new Version(answer[0].ToString());
							}
							catch(Exception exc)
							{
								Debug.WriteLine(exc.ToString());
								return new Version("0.0");
							}
							break;
				}
			}
			return firmwareVersion;
		}

		/// <summary>
		/// Each transport tests its own marker. USB checks the first status byte for its top bit
		/// and a fixed value in the low seven bits. Modbus compares the low byte of register 0 with
		/// a fixed value, and BACnet compares the model name with a fixed string. A failed read
		/// counts as not in the bootloader.
		/// </summary>
		private bool IsDeviceInBootloader(short macAddress, uint bacnetId = 0)
		{
			bool deviceInBootloader = false;
			if(usbHidPort != null)
			{
				byte[] response = mainForm.readDevice(0, 2);
				if(response != null)
				{
					if(((response[0] & 0x80) == 0x80) && ((response[0] & 127) == 110))
					{
						deviceInBootloader = true;
					}
				}
			}
			else
			{
				switch(CurrentProject.Instance.Protocol)
				{
						case MainForm.SelectedProtocol.ModbusRTU:
							string portName = CurrentProject.Instance.ComPort;
							int baudrate = (int)CurrentProject.Instance.Baudrate;
							Parity parity = mainForm.GetParity(CurrentProject.Instance.ParityBits);
							bool portOpened = false;
							if(modbus.serialPortOpen || modbus.Open(portName, baudrate, 8, parity, StopBits.One, 1000))
							{
								portOpened = true;
							}
							if(portOpened)
							{
								//object to store response from device
								short[] registers = new short[1];
								var response = modbus.SendFc3(Convert.ToByte(macAddress), 0, 1, ref registers);
								if(response)
								{
									if((registers[0] & 0xFF) == 238)
									{
										deviceInBootloader = true;
									}
								}
							}
							break;
						case MainForm.SelectedProtocol.BACnetMSTP:
							var bacnetAddress = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { Convert.ToByte(macAddress) });
							IList<BacnetValue> answer;
							if(this.MSTPBacnetClient.ReadPropertyRequest(bacnetAddress,
							                                   new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
							                                   BacnetPropertyIds.PROP_MODEL_NAME, out answer))
							{
								if(answer[0].ToString().Equals("iSMA-B-FCU-BOOT"))
								{
									deviceInBootloader = true;
								}
							}
							break;
				}
			}
			return deviceInBootloader;
		}

		#endregion

		#region Application methods

		/// <summary>
		///     Converts the shadow application between binary (app.sab) and source (app.sax) form with sedonac.
		/// </summary>
		/// <param name="toSax">True to decompile app.sab into app.sax, false to compile app.sax into app.sab.</param>
		/// <returns>True if sedonac reported success.</returns>
		private bool CompileDecompileApplication(bool toSax)
		{
			// sedonac's arguments are relative to sedona\bin, so the working directory must be
			// that folder.
			string sedonacPath = Application.UserAppDataPath + "\\sedona\\bin\\sedonac.exe";
			string sedonacDirectory = Application.UserAppDataPath + "\\sedona\\bin";
			Process sedonacProcess = new Process();
			sedonacProcess.StartInfo.FileName = sedonacPath;
			sedonacProcess.StartInfo.WorkingDirectory = sedonacDirectory;
			sedonacProcess.StartInfo.Arguments = toSax ? "..\\apps\\app.sab" : "..\\apps\\app.sax";
			sedonacProcess.StartInfo.UseShellExecute = false;
			// Standard output is read to its end before the process object is disposed, which also
			// waits for sedonac to close its output.
			sedonacProcess.StartInfo.RedirectStandardOutput = true;
			sedonacProcess.StartInfo.CreateNoWindow = true;
			try
			{
				sedonacProcess.Start();
			}
			catch(Exception e)
			{
				MessageLogger.LogMessageFromApplication("Sedonac.exe process start: " + Environment.NewLine + e.ToString());
				Debug.WriteLine(e.ToString());
				return false;
			}
			List<string> outputLines = new List<string>();
			while(!sedonacProcess.StandardOutput.EndOfStream)
			{
				outputLines.Add(sedonacProcess.StandardOutput.ReadLine());
			}
			sedonacProcess.Dispose();
			MessageLogger.LogMessageFromApplication(string.Format("Change application to {0}:{1}{2}", toSax ? "sax" : "sab", Environment.NewLine,
			                                                      string.Join(Environment.NewLine, outputLines)));
			// Success means any output line contains "Success!". The full output is logged either
			// way.
			var successLine = outputLines.FirstOrDefault(isSuccess => isSuccess.Contains("Success!"));
			return successLine != null;
		}

		/// <summary>
		///     Method that check if decompiled source file app.sax consists of all firmware needed to run the application.
		/// </summary>
		/// <param name="appSaxPath">File name to open app.sax</param>
		/// <returns>If Application can be changed during upload.</returns>
		private bool AddNewKitsToSaxFileIfAvailable(string appSaxPath)
		{
			// Returns true without changes when the sax file is missing.
			var manifestsPath = Application.UserAppDataPath + "\\sedona\\manifests\\";
			//Kit names in manifests folders.
			var folderNames = this.GetListOfManifestFoldersThatContainsManifestFile(manifestsPath);
			// Load sab file.
			if(File.Exists(appSaxPath))
			{
				var sabDoc = XDocument.Load(appSaxPath);
				//Kit names in Shadow app sab file.
				var sabdocKits =
					sabDoc.Element("sedonaApp")
					      .Element("schema")
					      .DescendantNodes()
					      .ToList();
				//Foreach kit name that exist in manifests folder check if kit is located in shadow app and add if necessary.
				foreach(var manifest in folderNames)
				{
					// Kits already listed are left untouched. Each missing one is appended with an
					// empty checksum for UpdateChecksumsInSaxFile to fill.
					if(sabdocKits.Find(o => (o as XElement).Attribute("name").Value.Equals(manifest)) != null)
					{
					}
					else
					{
						sabDoc.Element("sedonaApp").Element("schema").Add(
							new XElement("kit", new XAttribute("name", manifest), new XAttribute("checksum", string.Empty)));
					}
				}
				// Save new sab file.
				try
				{
					sabDoc.Save(appSaxPath);
				}
				catch(Exception e)
				{
					MessageLogger.LogMessageFromApplication("Save Sax File: " + Environment.NewLine + e.ToString());
					Debug.WriteLine("failed to save app");
					return false;
				}
			}
			return true;
		}

		/// <summary>
		///     Method to get all folder names that contain manifest file (fcuKit, fcuLibs etc.)
		/// </summary>
		/// <param name="manifestsPath">Path that contains all manifest folders.</param>
		/// <returns>List of folders that contains manifest files</returns>
		private List<string> GetListOfManifestFoldersThatContainsManifestFile(string manifestsPath)
		{
			// A folder qualifies when any file name, with its extension removed, contains the
			// folder name. For example, folder abc holding abc-1.xml counts, while a folder
			// holding only x.xml does not.
			var returnValue = new List<string>();
			// Directory.GetDirectories throws if the manifests folder is missing, and the
			// exception ends the job through DoWork.
			foreach(string folder in Directory.GetDirectories(manifestsPath))
			{
				foreach(string file in Directory.GetFiles(folder))
				{
					var folderName = Path.GetFileName(folder);
					if(Path.GetFileNameWithoutExtension(file).Contains(folderName))
					{
						returnValue.Add(folderName);
						break;
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		///     Method that updates every checksum number in app.sax file to newest version.
		/// </summary>
		/// <param name="appSaxPath">Variable to open application sax file.</param>
		/// <returns>Returns true if all went smoothly.</returns>
		private bool UpdateChecksumsInSaxFile(string appSaxPath)
		{
			var manifestsPath = Application.UserAppDataPath + "\\sedona\\manifests\\";
			// Open manifests folder with application sax file.
			var xmlAppSax = new XmlDocument();
			// A null resolver stops loading from fetching external DTDs or entities.
			xmlAppSax.XmlResolver = null;
			try
			{
				xmlAppSax.Load(appSaxPath);
			}
			catch(Exception e)
			{
				MessageLogger.LogMessageFromApplication("Could not load app.sax file: " + Environment.NewLine + e.ToString());
				Debug.WriteLine("Could not load app.sax file");
				return false;
			}
			// Kit names in shadow app. sax file.
			var xmlKitNodes = xmlAppSax.GetElementsByTagName("kit");

			// Each kit's checksum is replaced by the newest one found in manifests\<kit name>. A
			// kit whose folder holds no readable manifest gets an empty checksum.
			for(var i = 0; i < xmlKitNodes.Count; i++)
			{
				var folderContainingManifests = manifestsPath + xmlKitNodes[i].Attributes["name"].Value;
				var listOfManifests = this.GetListOfManifestsInFolder(folderContainingManifests);
				var newestChecksum = this.GetNewestChecksumNumberForKit(listOfManifests);
				xmlKitNodes[i].Attributes["checksum"].Value = newestChecksum;
			}

			// Save new sax file.
			try
			{
				xmlAppSax.Save(appSaxPath);
			}
			catch(Exception e)
			{
				MessageLogger.LogMessageFromApplication("Failed to save changed XML: " + Environment.NewLine + e.ToString());
				Debug.WriteLine("Failed to save changed XML");
				return false;
			}
			return true;
		}

		/// <summary>
		///     All manifests existing in folder.
		/// </summary>
		/// <param name="folderContainingManifests">Folder that contains manifest.</param>
		/// <returns></returns>
		private Dictionary<string, KeyValuePair<Version, DateTime>> GetListOfManifestsInFolder(
			string folderContainingManifests)
		{
			// Maps each checksum to its version and build time across the kitManifest elements of
			// the folder's .xml files. The first file to list a checksum wins. A file that fails
			// to load or parse is logged and skipped, keeping any entries it added before failing.
			var manifests = new Dictionary<string, KeyValuePair<Version, DateTime>>();
			// A kit with no manifests folder gets no manifest, so its checksum is left empty.
			if(!Directory.Exists(folderContainingManifests))
			{
				return manifests;
			}
			foreach(string xmlFileLocation in Directory.GetFiles(folderContainingManifests))
			{
				if(xmlFileLocation.EndsWith(".xml"))
				{
					try
					{
						var xmlManifest = new XmlDocument();
						xmlManifest.XmlResolver = null;
						xmlManifest.Load(xmlFileLocation);
						var xmlManifestNodes = xmlManifest.GetElementsByTagName("kitManifest");
						for(var i = 0; i < xmlManifestNodes.Count; i++)
						{
							if(!manifests.ContainsKey(xmlManifestNodes[i].Attributes["checksum"].Value))
							{
								manifests.Add(xmlManifestNodes[i].Attributes["checksum"].Value,
								              new KeyValuePair<Version, DateTime>(
									              new Version(xmlManifestNodes[i].Attributes["version"].Value),
									              DateTime.Parse(xmlManifestNodes[i].Attributes["buildTime"].Value)));
							}
						}
					}
					catch(Exception e)
					{
						MessageLogger.LogMessageFromApplication("Get list of manifests: " + Environment.NewLine + e.ToString());
						Debug.WriteLine(e.ToString());
					}
				}
			}
			return manifests;
		}

		/// <summary>
		///     Gets number of newest checksum for the kit.
		/// </summary>
		/// <param name="listOfManifests"></param>
		/// <returns></returns>
		private string GetNewestChecksumNumberForKit(
			Dictionary<string, KeyValuePair<Version, DateTime>> listOfManifests)
		{
			// An entry replaces the current pick when its version is at least the picked version
			// and its build time is later. For example, (1.1, Feb) then (1.2, Jan) keeps the 1.1
			// checksum. An empty map returns an empty string.
			var checksumNumber = string.Empty;
			var helperVersionNumber = new Version("0.0");
			var helperDateTime = new DateTime(1, 1, 1);
			foreach(var checksumInManifest in listOfManifests)
			{
				if(checksumInManifest.Value.Key >= helperVersionNumber)
				{
					if(checksumInManifest.Value.Value > helperDateTime)
					{
						checksumNumber = checksumInManifest.Key;
						helperVersionNumber = checksumInManifest.Value.Key;
						helperDateTime = checksumInManifest.Value.Value;
					}
				}
			}
			return checksumNumber;
		}

		#endregion

		#region BACnet Upload/Backup methods

		/// <summary>
		/// Asks the device to save its application and waits 1.5 s. It then reads the size of file
		/// object 1 and downloads that file into pathToFile, scaling the progress bar to bytes. A
		/// negative size means the size could not be read.
		/// </summary>
		private bool BacnetDownloadFile(short macAddress, uint bacnetId, string pathToFile)
		{
			this.SetInformationLabel(string.Format("Downloading application from device with MAC Address {0} and BACnet ID {1}.", macAddress, bacnetId));
			BacnetAddress bacAddr = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { Convert.ToByte(macAddress) });
			// Instance 1 is the file BacnetUploadApplication writes; firmware goes to instance 0.
			BacnetObjectId objId = new BacnetObjectId(BacnetObjectTypes.OBJECT_FILE, 1);
			var specialCommandValue = new BacnetValue[] { new BacnetValue(Convert.ToUInt32(SpecialCommands.SAVE_APPLICATION)) };
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			try
			{
				this.MSTPBacnetClient.WritePropertyRequest(bacAddr, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
				                                           BacnetPropertyIds.MYPROP_MODBUS_REG_0,
				                                           specialCommandValue);
				//wait until save operation is done
				Thread.Sleep(1500);
			}
			catch(Exception exc)
			{
				MessageLogger.LogMessageFromApplication("BACnet write property request: " + Environment.NewLine + exc.ToString());
				Debug.WriteLine(exc.ToString());
				return false;
			}
			int fileSize = FileTransfers.ReadFileSize(this.MSTPBacnetClient, bacAddr, objId);
			if(fileSize < 0)
			{
				this.AppendLineToLog(string.Format("Couldn't read file size from device with MAC Address {0} and BACnet Id {1}.", macAddress, bacnetId));
				return false;
			}
			this.Invoke(new Action(() =>
			                       {
			                       	this.progressBar.Maximum = fileSize;
			                       	this.progressBar.Value = 0;
			                       }));
			FileTransfers transfer = new FileTransfers();
			Action<int> prg = position =>
			                  {
			                  	this.Invoke(new Action(() => this.progressBar.Value = position));
			                  };
			Application.DoEvents();
			try
			{
				transfer.DownloadFileByBlocking(this.MSTPBacnetClient, bacAddr, objId, pathToFile, prg);
				this.AppendLineToLog(string.Format("Download application from device with MAC Address {0} and BACnet ID {1} successful.",
				                                   macAddress, bacnetId));
				return true;
			}
			catch(Exception exc)
			{
				this.AppendLineToLog(string.Format("Error during download file from device with MAC Address {0} and BACnet ID {1}: {2}",
				                                   macAddress, bacnetId, exc.Message));
				return false;
			}
		}

		/// <summary>
		/// UploadFileByBlocking reports success through the ref result, and that value is what is
		/// returned. The log line is written whenever no exception occurred.
		/// </summary>
		private bool BacnetUploadFirmware(short macAddress, uint bacnetId,string pathToFile)
		{
			this.SetInformationLabel(string.Format("Uploading firmware to device with BACnet ID {0}.", bacnetId));
			bool result = false;
			//Convert MAC address of device to BACnet address
			var destAdr = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { Convert.ToByte(macAddress) });
			if(destAdr == null)
			{
				this.AppendLineToLog(
					string.Format(
					              "Failed to convert device {0} MAC Address to BACnet Address. Please ensure that MAC Address is valid.",
					              macAddress));
				return false;
			}
			ushort fileInstance = 0;
			// Instance 0 is the firmware file object; applications use instance 1.
			var objId = new BacnetObjectId(BacnetObjectTypes.OBJECT_FILE, fileInstance);
			int fileSize = (int)new FileInfo(pathToFile).Length;
			this.Invoke(new Action(() =>
			                       {
			                       	this.progressBar.Maximum = fileSize;
			                       	this.progressBar.Value = 0;
			                       }));
			FileTransfers transferFile = new FileTransfers();
			Action<int> prg = position =>
			                  {
			                  	this.Invoke(new Action(() => this.progressBar.Value = position));
			                  };
			try
			{
				transferFile.UploadFileByBlocking(this.MSTPBacnetClient, destAdr, objId, pathToFile, prg, ref result);
				this.AppendLineToLog(string.Format("Upload firmware to device with MAC Address {0} and BACnet ID {1} successful.",
				                                   macAddress, bacnetId));
				return result;
			}
			catch(Exception exc)
			{
				this.AppendLineToLog(string.Format("Error during upload firmware to device with MAC Address {0} and BACnet ID {1}: {2}.",
				                                   macAddress, bacnetId, exc.Message));
				return false;
			}
		}

		/// <summary>
		/// Polls the object name ten times, 1.5 s apart (about 15 s, with no early exit). It goes
		/// on only if some reply lacked "BOOT". It then writes file instance 1, waits 6.5 s and
		/// writes the reset command.
		/// </summary>
		private bool BacnetUploadApplication(short macAddress, uint bacnetId,string pathToFile)
		{
			this.SetInformationLabel(string.Format("Waiting for device with MAC Address {0} and BACnet ID {1} to reestablish communication.", macAddress, bacnetId));
			var timecount = 0;
			bool deviceRestartedSuccessfully = false;
			try
			{
				// Any exception ends the polling at once, and the result then depends on replies
				// already received.
				while(timecount++ < 10)
				{
					var bacnetAddress = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { Convert.ToByte(macAddress) });
					IList<BacnetValue> answer;
					if(this.MSTPBacnetClient.ReadPropertyRequest(bacnetAddress,
					                                             new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
					                                             BacnetPropertyIds.PROP_OBJECT_NAME, out answer))
					{
						if(!answer[0].ToString().Contains("BOOT"))
						{
							deviceRestartedSuccessfully = true;
						}
					}
					Thread.Sleep(1500);
				}
			}
			catch(Exception exc)
			{
				this.AppendLineToLog(string.Format("Waiting for device {0}:{1} to reestablish communication. \n {2}", macAddress, bacnetId, exc.Message));
			}
			if(!deviceRestartedSuccessfully)
			{
				return false;
			}
			this.SetInformationLabel(string.Format("Uploading application to device with MAC Address {0} and BACnet ID {1}.", macAddress, bacnetId));
			bool result = false;
			//Convert MAC address of device to BACnet address
			var destAdr = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { Convert.ToByte(macAddress) });
			if(destAdr == null)
			{
				this.AppendLineToLog(
					string.Format(
					              "Failed to convert device {0} MAC Address to BACnet Address. Please ensure that MAC Address is valid.",
					              macAddress));
				return false;
			}
			ushort fileInstance = 1;
			var objId = new BacnetObjectId(BacnetObjectTypes.OBJECT_FILE, fileInstance);
			int fileSize = (int)new FileInfo(pathToFile).Length;
			this.Invoke(new Action(() =>
			                       {
			                       	this.progressBar.Maximum = fileSize;
			                       	this.progressBar.Value = 0;
			                       }));
			FileTransfers transferFile = new FileTransfers();
			Action<int> prg = position =>
			                  {
			                  	this.Invoke(new Action(() => this.progressBar.Value = position));
			                  };
			try
			{
				transferFile.UploadFileByBlocking(this.MSTPBacnetClient, destAdr, objId, pathToFile, prg, ref result);
			}
			catch(Exception exc)
			{
				this.AppendLineToLog(string.Format("Error during upload application to device with MAC Address {0} and BACnet ID {1}: {2}.",
				                                   macAddress, bacnetId, exc.Message));
				result = false;
			}
			this.SetInformationLabel(string.Format(
				                         "Waiting for device with MAC Address {0} and BACnet ID {1} to close file.",
				                         macAddress, bacnetId));
			//close device's app.sab file
			Thread.Sleep(6500);
			//restart device
			var specialCommandValue = new BacnetValue[] { new BacnetValue(Convert.ToUInt32(SpecialCommands.RESET_DEVICE)) };
			try
			{
				this.MSTPBacnetClient.WritePropertyRequest(destAdr, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
				                                           BacnetPropertyIds.MYPROP_MODBUS_REG_0,
				                                           specialCommandValue);
				this.AppendLineToLog(string.Format("Upload application to device with MAC Address {0} and BACnet ID {1} successful.",
				                                   macAddress, bacnetId));
			}
			catch(Exception exc)
			{
				this.AppendLineToLog(string.Format("Error during sending reset command to device with MAC Address {0} and BACnet ID {1}: {2}.",
				                                   macAddress, bacnetId, exc.Message));
				result = false;
			}
			// False if either the upload or the reset command failed.
			return result;
		}

		/// <summary>
		/// Writes the bootloader command and writes it once more if the first write reports
		/// failure; the 50 ms pause comes between the two writes.
		/// </summary>
		private bool SendBacnetDeviceToBootloader(short macAddress, uint bacnetId)
		{
			this.SetInformationLabel(string.Format("Sending device with BACnet ID {0} to bootloader.", bacnetId));
			try
			{
				var bacnetAddress = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { Convert.ToByte(macAddress) });
				BacnetValue[] specialCommandValue = new BacnetValue[] { new BacnetValue(Convert.ToUInt32(SpecialCommands.BOOTLOADER)) };
				var result = this.MSTPBacnetClient.WritePropertyRequest(bacnetAddress, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
				                                                        BacnetPropertyIds.MYPROP_MODBUS_REG_0,
				                                                        specialCommandValue);
				//wait for command to be sent
				Thread.Sleep(50);
				if(!result)
				{
					this.AppendLineToLog(string.Format("Retrying to send device with MAC Address {0} and BACnet ID {1} to bootloader.", macAddress, bacnetId));
					result = this.MSTPBacnetClient.WritePropertyRequest(bacnetAddress, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
					                                                    BacnetPropertyIds.MYPROP_MODBUS_REG_0,
					                                                    specialCommandValue);
				}
				return result;
			}
			catch(Exception exc)
			{
				MessageLogger.LogMessageFromApplication("Send BACnet device to bootloader: " + Environment.NewLine + exc.ToString());
				Debug.WriteLine(exc.ToString());
				return false;
			}
		}

		/// <summary>
		/// Polls every 150 ms for up to 60 s until the object name contains "BOOT". It returns
		/// nothing, and an exception ends the wait at once, so the upload that follows runs either
		/// way.
		/// </summary>
		private void WaitForBacnetDeviceToGoToBootloader(short macAddress, uint bacnetId)
		{
			this.SetInformationLabel(string.Format("Waiting for device with MAC Address {0} and BACnet ID {1} to enter bootloader.", macAddress, bacnetId));
			var deviceInBootloader = false;
			//1 minute for device to restart
			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();
			try
			{
				while(stopWatch.ElapsedMilliseconds < 60000 && !deviceInBootloader)
				{
					var bacnetAddress = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { Convert.ToByte(macAddress) });
					IList<BacnetValue> answer;
					if(this.MSTPBacnetClient.ReadPropertyRequest(bacnetAddress, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, bacnetId),
					                                             BacnetPropertyIds.PROP_OBJECT_NAME,
					                                             out answer))
					{
						if(answer[0].ToString().Contains("BOOT"))
						{
							deviceInBootloader = true;
						}
					}
					Thread.Sleep(150);
				}
			}
			catch(Exception exc)
			{
				Debug.WriteLine(exc.ToString());
			}
			stopWatch.Stop();
		}

		#endregion

		#region Modbus Upload/Backup methods

		/// <summary>
		/// Zero-pads the image to a multiple of 256 bytes and writes it in 128-byte blocks, packing
		/// each byte pair into one of 64 registers. For example, 1000 bytes pad to 1024 and take 8
		/// writes.
		/// </summary>
		private bool ModbusUploadFirmware(short macAddress, string pathToFile)
		{
			string portName = CurrentProject.Instance.ComPort;
			int baudrate = (int)CurrentProject.Instance.Baudrate;
			Parity parity = mainForm.GetParity(CurrentProject.Instance.ParityBits);
			byte modbusMacAddress = 0;
			// Rejects MACs outside 0–255, such as 300 or -1, before the port is touched.
			if(!Byte.TryParse(macAddress.ToString(), out modbusMacAddress))
			{
				this.AppendLineToLog("Wrong MAC Address - is not byte");
				return false;
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			if(this.modbus.serialPortOpen || this.modbus.Open(portName, baudrate, 8, parity, StopBits.One, 1000))
			{
				// If the device is not in its bootloader yet, the same two function codes
				// SendModbusDeviceToBootloader uses are sent here first.
				var bootloaderStateDevice = IsDeviceInBootloader(macAddress);
				var attempt = 0;
				//send device to bootloader first
				if(!bootloaderStateDevice)
				{
					this.modbus.SendFc90((byte)macAddress);
					this.modbus.SendFc100((byte)macAddress);
				}
				//open bin file to get length
				byte[] packArray = null;
				long length = new FileInfo(pathToFile).Length;
				// For example, 1000 bytes: 1000 / 256 is 3, times 256 is 768, plus 256 is 1024. A
				// multiple of 256 is also a multiple of 128, so no block reads past the array.
				packArray = new byte[(length % 256) == 0 ? length : ((length / 256) * 256) + 256];
				Array.Copy(File.ReadAllBytes(pathToFile), packArray, length);
				var newdata = new short[64];
				//on this point system is setuped, start writing
				this.SetInformationLabel(string.Format("Uploading firmware to device with MAC Address {0}.", macAddress));
				uint i = 0;
				while(i < packArray.Length)
				{
					if(this.bw_UploadProcess.CancellationPending)
					{
						return false;
					}
					for(int nx = 0; nx < 64; nx++)
					{
						// Big-endian packing: bytes 0x12 and 0x34 become 0x1234.
						newdata[nx] = (short)((packArray[i + (nx * 2)] * 256) + packArray[i + (nx * 2) + 1]);
					}
					if(this.modbus.SendFc104(modbusMacAddress, i, 64, newdata))
					{
						i += 128;
						attempt = 0;
						this.bw_UploadProcess.ReportProgress((int)((i * 100) / packArray.Length));
					}
					else
					{
						attempt++;
						// Ten failures in a row on one block abort the upload; any success resets
						// the count.
						if(attempt >= 10)
						{
							this.AppendLineToLog(string.Format("Upload firmware failed to device with MAC Address {0}. Please check connection.", macAddress));
							return false;
						}
					}
				}
				// The same two function codes follow the last block.
				this.modbus.SendFc90(modbusMacAddress);
				this.modbus.SendFc100(modbusMacAddress);
				this.AppendLineToLog(string.Format("Upload firmware succedded to device with MAC Address {0}.", macAddress));
				return true;
			}
			else
			{
				this.AppendLineToLog("Could not open COM port. Please check connection settings");
			}
			return false;
		}

		/// <summary>
		/// The Modbus version of BacnetDownloadFile: save command, size query by file name, open
		/// for reading, reads of up to 200 bytes, write to disk, then close the file and the port.
		/// </summary>
		private bool ModbusDownloadFile(byte macAddress, string pathToFile)
		{
			this.SetInformationLabel(string.Format("Downloading application from device with MAC Address ID {0}.", macAddress));
			string portName = CurrentProject.Instance.ComPort;
			int baudrate = (int)CurrentProject.Instance.Baudrate;
			Parity parity = mainForm.GetParity(CurrentProject.Instance.ParityBits);
			int fileSize = 0;
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			if(this.modbus.serialPortOpen || this.modbus.Open(portName, baudrate, 8, parity, StopBits.One, 1000))
			{
				//send start in save mode so it saves vars
				short[] data = { (short)SpecialCommands.SAVE_APPLICATION };
				// Written to register 0 just as the BACnet path writes it to MYPROP_MODBUS_REG_0. The
				// device then gets 1 s before the size query.
				this.modbus.SendFc16(macAddress, 0, 1, data);
				Thread.Sleep(1000);
				// A size of zero or less means the query failed; the port is closed and the
				// download fails.
				fileSize = this.modbus.SendFc74(macAddress, "app.sab");
				int backupFileSize = fileSize;
				if(fileSize > 0)
				{
					if(this.bw_UploadProcess.CancellationPending)
					{
						return false;
					}
					byte[] appData = new byte[fileSize];
					bool fileOpenResult = this.modbus.SendFcOpenFile(macAddress, 'r', "app.sab");
					if(fileOpenResult)
					{
						uint fileIndex = 0;
						// For example, 450 bytes are read as 200, 200 and 50. The size shrinks
						// only once the remainder drops below the current size.
						byte buffer = (byte)Math.Min(200, fileSize);
						while(fileSize > 0)
						{
							if(this.bw_UploadProcess.CancellationPending)
							{
								return false;
							}
							var appDataRead = new byte[buffer];
							var readResult = this.modbus.SendReadFile(macAddress, fileIndex, buffer, ref appDataRead);
							if(readResult)
							{
								Array.Copy(appDataRead, 0, appData, fileIndex, buffer);
								fileIndex += buffer;
								fileSize -= buffer;
								if(fileSize < buffer)
								{
									buffer = (byte)fileSize;
								}
								// Percentage of the original size, since fileSize counts down as
								// blocks arrive.
								this.bw_UploadProcess.ReportProgress((int)((fileIndex * 100) / backupFileSize));
							}
							else
							{
								// Each failure after the port was opened closes it again; a return
								// on cancellation does not.
								this.modbus.Close();
								this.AppendLineToLog(string.Format("Error downloading application from device with MAC Address {0}. Check connection settings.", macAddress));
								return false;
							}
						}
						File.WriteAllBytes(pathToFile, appData);
						Thread.Sleep(100);
						this.modbus.SendFcCloseFile(macAddress);
						this.modbus.Close();
						this.AppendLineToLog(string.Format("Application downloaded successfuly from device with MAC Address {0}.", macAddress));
						return true;
					}
					else
					{
						this.modbus.Close();
						this.AppendLineToLog(string.Format("File in device with MAC Address {0} couldn't be opened.", macAddress));
						return false;
					}
				}
				else
				{
					this.modbus.Close();
					this.AppendLineToLog(string.Format("Error downloading application from device with MAC Address {0}. Check connection settings.", macAddress));
					return false;
				}
			}
			else
			{
				AppendLineToLog("Could not open COM port.");
				return false;
			}
		}

		/// <summary>
		/// Opens app.sab for writing on the device, sends the file in blocks of up to 64 bytes with
		/// ten tries per block, closes the file and writes the reset command to register 0.
		/// </summary>
		private bool ModbusUploadApplication(byte macAddress, string pathToFile)
		{
			string portName = CurrentProject.Instance.ComPort;
			int baudrate = (int)CurrentProject.Instance.Baudrate;
			Parity parity = mainForm.GetParity(CurrentProject.Instance.ParityBits);
			int attempt = 0;
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			if(this.modbus.serialPortOpen || this.modbus.Open(portName, baudrate, 8, parity, StopBits.One, 1000))
			{
				this.SetInformationLabel(string.Format("Uploading application to device with MAC Address {0}.", macAddress));
				//open file for writing
				var fileName = "app.sab";
				var writeFileOpened = this.modbus.SendFcOpenFile(macAddress, 'w', fileName);
				if(writeFileOpened)
				{
					//send file
					byte[] data = null;
					int fileSize = File.ReadAllBytes(pathToFile).Length;
					data = new byte[fileSize];
					Array.Copy(File.ReadAllBytes(pathToFile), data, File.ReadAllBytes(pathToFile).Length);
					// For example, a 150-byte file goes as 64, 64 and 22 bytes. The size shrinks
					// only for the last block.
					byte buffer = 64;
					for(uint i = 0; i < data.Length;)
					{
						if(this.bw_UploadProcess.CancellationPending)
						{
							return false;
						}
						byte[] sendData = new byte[buffer];
						if(buffer > data.Length - i)
						{
							buffer = Convert.ToByte(data.Length - i);
						}
						Array.Copy(data, i, sendData, 0, buffer);
						//file transfer
						bool writeResult = this.modbus.SendFcWriteFile(macAddress, i, buffer, sendData);
						//transfer completed
						if(writeResult)
						{
							i += buffer;
							attempt = 0;
							this.bw_UploadProcess.ReportProgress((int)((i * 100) / data.Length));
						}
						else
						{
							attempt++;
							if(attempt >= 10)
							{
								this.AppendLineToLog(string.Format("Upload application failed to device with MAC Address {0}. Please check connection.", macAddress));
								return false;
							}
						}
					}
					//close app, save settings and restart
					Thread.Sleep(100);
					// Closed before the reset is written, after a short pause following the last
					// block.
					this.modbus.SendFcCloseFile(macAddress);
					//send reset command - blocks file, stops app and inits variables from app to EEPROM
					var resetCommand = new short[]
					            {
				            		(short)SpecialCommands.RESET_DEVICE
					            };
					// Unlike the download, this path leaves the port open.
					this.modbus.SendFc16(macAddress, 0, 1, resetCommand);
					this.bw_UploadProcess.ReportProgress(0);
					this.AppendLineToLog(string.Format("Application uploaded successfully to device with MAC Address {0}.", macAddress));
					return true;
				}
				else
				{
					this.AppendLineToLog(string.Format("Could not open application in device with MAC Address {0}. Please check connection.", macAddress));
					return false;
				}
			}
			else
			{
				AppendLineToLog("Could not open COM port. Please check connection settings");
			}
			return false;
		}

		/// <summary>
		/// Sends the two function codes, then polls register 0 up to ten times, 100 ms apart (about
		/// 1 s). It returns true on the first answer and false on cancellation or silence.
		/// </summary>
		private bool SendModbusDeviceToBootloader(byte macAddress)
		{
			this.SetInformationLabel(string.Format("Sending device with MAC Address {0} to bootloader.", macAddress));
			this.modbus.SendFc90(macAddress);
			this.modbus.SendFc100(macAddress);
			this.SetInformationLabel(string.Format("Waiting for device with MAC Address {0} to restart and enter bootloader.", macAddress));
			var registers = new short[1];
			short timeCount = 0;
			var answered = false;
			while(timeCount++ < 10 && !answered)
			{
				if(this.bw_UploadProcess.CancellationPending)
				{
					return false;
				}
				answered = this.modbus.SendFc3(macAddress, 0, 1, ref registers);
				Thread.Sleep(100);
			}
			return answered;
		}

		#endregion

		#region USB Upload/Backup methods

		/// <summary>
		/// Frame layout: index 1 is the command, 2 the length, 3 to 6 the position (in
		/// BitConverter's byte order) and 7 onward 32 data bytes. The image is zero-padded to a
		/// multiple of 256, so 1000 bytes become 1024 and 32 frames. No reply is awaited for any
		/// frame.
		/// </summary>
		private bool UsbUploadFirmware(short macAddress, string pathToFile)
		{
			byte[] buffer = null;
			try
			{
				// Throws, and so returns false, when no HID port or device is present.
				buffer = new byte[this.usbHidPort.SpecifiedDevice.OutputReportLength];
			}
			catch
			{
				return false;
			}
			//Forcing the device to bootloader mode
			byte[] response = mainForm.readDevice(0, 2);
			//Waiting for device to restart
			this.SetInformationLabel(string.Format("Waiting for device with MAC Address {0} to restart and enter bootloader.", macAddress));
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			if(response != null)
			{
				// The restart command is sent only when the top bit of the first status byte is
				// clear; otherwise the upload starts at once.
				if((response[0] & 0x80) == 0)
				{
					buffer[1] = 0xA5; //To force the device to bootloader
					// Reset before sending, so that only an arrival after this request ends the
					// wait. A 10 s timeout is not treated as a failure.
					this.deviceArrived.Reset();
					try
					{
						this.usbHidPort.SpecifiedDevice.SendData(buffer);
					}
					catch
					{
						this.AppendLineToLog("Failed to send data to the device. Please check connection.");
						return false;
					}
					this.deviceArrived.WaitOne(10000);
				}
			}
			else
			{
				return false;
			}
			//Start uploading the firmware.
			this.SetInformationLabel("Uploading the firmware.");
			buffer[1] = 0x03; //Open file in WRITE mode - remove app file!!!
			Thread.Sleep(400);
			try
			{
				this.usbHidPort.SpecifiedDevice.SendData(buffer);
			}
			catch
			{
				this.AppendLineToLog("Failed to send data to the device. Please check connection.");
				return false;
			}
			byte[] data = null;
			int fileSize = File.ReadAllBytes(pathToFile).Length;
			data = new byte[(fileSize % 256) == 0 ? fileSize : ((fileSize / 256) * 256) + 256];
			Array.Copy(File.ReadAllBytes(pathToFile), data, File.ReadAllBytes(pathToFile).Length);
			for(int i = 0; i < data.Length; i += 32)
			{
				if(this.bw_UploadProcess.CancellationPending)
				{
					return false;
				}
				buffer[1] = 0x04; //Operation - to boot
				buffer[2] = 32; //Lenght - set buffer lenght as 32
				BitConverter.GetBytes(i).CopyTo(buffer, 3); //Position
				Array.Copy(data, i, buffer, 7, 32); //Populate data buffer
				try
				{
					this.usbHidPort.SpecifiedDevice.SendData(buffer);
				}
				catch
				{
					this.AppendLineToLog("Failed to send data to the device. Please check connection.");
					return false;
				}
				// The last frame reports below 100, for example 96 for 1024 bytes, and the bar is
				// reset to 0 after the close frame.
				this.bw_UploadProcess.ReportProgress((i * 100) / data.Length);
			}
			buffer[1] = 0x11; //Close file in WRITE mode
			try
			{
				this.usbHidPort.SpecifiedDevice.SendData(buffer);
			}
			catch
			{
				this.AppendLineToLog("Failed to send data to the device. Please check connection.");
				return false;
			}
			this.bw_UploadProcess.ReportProgress(0);
			this.AppendLineToLog("Upload firmware succedded.");
			return true;
		}

		/// <summary>
		/// Sequence: save command, a 1 s pause, a size query for app.sab, opening rapp.sab, reads
		/// of up to 60 bytes each, then the closing frame. Every request waits up to 3 s for its
		/// reply and checks the echoed command, and any timeout fails the download.
		/// </summary>
		private bool UsbDownloadFile(short macAddress, string pathToFile)
		{
			byte[] buffer = null;
			try
			{
				buffer = new byte[this.usbHidPort.SpecifiedDevice.OutputReportLength];
			}
			catch
			{
				return false;
			}
			//confirm connection with device.
			this.SetInformationLabel(string.Format("Downloading application from device with MAC Address {0}.", macAddress));
			int fileSize = 0;
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			// Frame layout is [1] 0x02, [2..5] offset 0, [6] 2, [7..10] SpecialCommands.SAVE_APPLICATION.
			buffer[1] = 0x02; //Commmand in save mode
			BitConverter.GetBytes(0).CopyTo(buffer, 2);
			//SET TO SAVE MODE
			buffer[6] = 0x2;
			BitConverter.GetBytes((int)SpecialCommands.SAVE_APPLICATION).CopyTo(buffer, 7);
			this.receiveDataWait.Reset();
			try
			{
				this.usbHidPort.SpecifiedDevice.SendData(buffer);
			}
			catch
			{
				this.AppendLineToLog("Failed to send data to the device. Please check connection.");
				return false;
			}
			if(!this.receiveDataWait.WaitOne(3000))
			{
				this.AppendLineToLog("Device is not responding to query. Check connection settings.");
				return false;
			}
			// Gives the device 1 s after acknowledging the save command before the size query.
			Thread.Sleep(1000);
			//get file size
			byte[] filename = Encoding.ASCII.GetBytes("app.sab");
			buffer[1] = 0x6E; //get file size command
			Array.Copy(filename, 0, buffer, 2, filename.Length);
			buffer[2 + filename.Length] = 0;
			this.receiveDataWait.Reset();
			try
			{
				this.usbHidPort.SpecifiedDevice.SendData(buffer);
			}
			catch
			{
				this.AppendLineToLog("Failed to send data to the device. Please check connection.");
				return false;
			}
			if(!this.receiveDataWait.WaitOne(3000))
			{
				this.AppendLineToLog("Device is not responding to query. Check connection settings.");
				return false;
			}
			// The reply must echo the size command; the size is a 32-bit integer starting at index
			// 2.
			if(this.receivedData[1] == 0x6E)
			{
				fileSize = BitConverter.ToInt32(this.receivedData, 2);
				int backupFileSize = fileSize;
				//allocate buffer for file
				if(fileSize > 0)
				{
					byte[] fileData = new byte[fileSize];
					byte[] filename2 = Encoding.ASCII.GetBytes("rapp.sab");
					Array.Clear(buffer, 0, buffer.Length);
					buffer[1] = 0x66; //GET FILE NAME
					Array.Copy(filename2, 0, buffer, 2, filename2.Length);
					buffer[2 + filename2.Length] = 0;
					this.receiveDataWait.Reset();
					try
					{
						this.usbHidPort.SpecifiedDevice.SendData(buffer);
					}
					catch
					{
						this.AppendLineToLog("Failed to send data to the device. Please check connection.");
						return false;
					}
					if(!this.receiveDataWait.WaitOne(3000))
					{
						this.AppendLineToLog("Device is not responding to query. Check connection settings.");
						return false;
					}
					if((this.receivedData[1] == 0x66) && (this.receivedData[2] == 0))
					{
						uint index = 0;
						// For example, 130 bytes are read as 60, 60 and 10.
						byte buffSize = (byte)Math.Min(60, fileSize);
						while(fileSize > 0)
						{
							if(this.bw_UploadProcess.CancellationPending)
							{
								return false;
							}
							Array.Clear(buffer, 0, buffer.Length);
							buffer[1] = 0x67;
							BitConverter.GetBytes(index).CopyTo(buffer, 2);
							buffer[6] = buffSize;
							this.receiveDataWait.Reset();
							try
							{
								this.usbHidPort.SpecifiedDevice.SendData(buffer);
							}
							catch
							{
								this.AppendLineToLog("Failed to send data to the device. Please check connection.");
								return false;
							}
							if(!this.receiveDataWait.WaitOne(3000))
							{
								this.AppendLineToLog("Device is not responding to query. Check connection settings.");
								return false;
							}
							if(this.bw_UploadProcess.CancellationPending)
							{
								return false;
							}
							if((this.receivedData[1] == 0x67) && (this.receivedData[2] == 0))
							{
								// The reply carries its data from index 4.
								Array.Copy(this.receivedData, 4, fileData, index, buffSize);
								index += buffSize;
								fileSize -= buffSize;
								if(fileSize < buffSize)
								{
									buffSize = (byte)fileSize;
								}
								this.bw_UploadProcess.ReportProgress((int)((index * 100) / backupFileSize));
							}
							else
							{
								this.AppendLineToLog("Error downloading application. Check connection.");
								return false;
							}
						}
						Array.Clear(buffer, 0, buffer.Length);
						File.WriteAllBytes(pathToFile, fileData);
						this.AppendLineToLog(string.Format("Application downloaded successfuly from device with MAC Address {0}.", macAddress));
						buffer[1] = 0x69; //CANCEL MODE
						try
						{
							this.usbHidPort.SpecifiedDevice.SendData(buffer);
						}
						catch
						{
							this.AppendLineToLog("Failed to send data to the device. Please check connection.");
							return false;
						}
						return true;
					}
					else
					{
						this.AppendLineToLog("File in device could not be opened.");
						return false;
					}
				}
				else
				{
					this.AppendLineToLog("Error downloading application. Check connection.");
					return false;
				}
			}
			else
			{
				this.AppendLineToLog("Error downloading application. Check connection.");
				return false;
			}
		}

		/// <summary>
		/// Opens wapp.sab, writes 56-byte chunks, each acknowledged by an echo of the command with
		/// a zero status, then closes the file and sends the reset command. Any timeout or bad
		/// reply sends the close frame before failing.
		/// </summary>
		private bool UsbUploadApplication(short macAddress, string pathToFile)
		{
			byte[] buffer = null;
			try
			{
				buffer = new byte[this.usbHidPort.SpecifiedDevice.OutputReportLength];
			}
			catch
			{
				return false;
			}
			this.SetInformationLabel(string.Format("Uploading application to device with MAC Address {0}.", macAddress));
			//Opening the app.sab file to write.
			var wAppSabFileName = "wapp.sab";
			var wAppFileNameInBytes = Encoding.ASCII.GetBytes(wAppSabFileName);
			buffer[1] = 0x66; //GET FILE NAME - OPEN
			//Copy app.sab into the buffer, populate rest by ascii number 0
			Array.Copy(wAppFileNameInBytes, 0, buffer, 2, wAppFileNameInBytes.Length);
			buffer[2 + wAppFileNameInBytes.Length] = 0;
			this.receiveDataWait.Reset();
			try
			{
				this.usbHidPort.SpecifiedDevice.SendData(buffer);
			}
			catch
			{
				this.AppendLineToLog("Failed to send data to the device. Please check connection.");
				return false;
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			if(!this.receiveDataWait.WaitOne(3000))
			{
				buffer[1] = 0x69; //CANCEL MODE
				try
				{
					this.usbHidPort.SpecifiedDevice.SendData(buffer);
				}
				catch
				{
					this.AppendLineToLog("Failed to send data to the device. Please check connection.");
					return false;
				}
				this.AppendLineToLog("Device is not responding to query. Please check connection.");
				return false;
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			//check obtained response
			if((this.receivedData[1] != 0x66) || (this.receivedData[2] != 0))
			{
				//close app.apn file and return - response is not as we expected
				buffer[1] = 0x69; //CANCEL MODE
				try
				{
					this.usbHidPort.SpecifiedDevice.SendData(buffer);
				}
				catch
				{
					this.AppendLineToLog("Failed to send data to the device. Please check connection.");
					return false;
				}
				this.AppendLineToLog("Failed to open file on the device. Please ensure that application on device is compatible with eldaLio-B-FCU.");
				return false;
			}
			byte[] data = null;
			int fileSize = File.ReadAllBytes(pathToFile).Length;
			data = new byte[fileSize];
			Array.Copy(File.ReadAllBytes(pathToFile), data, File.ReadAllBytes(pathToFile).Length);
			// For example, 120 bytes go as 56, 56 and 8. The size shrinks for the last chunk and
			// the loop advances by the size just sent.
			byte bufSize = 56;
			for(int i = 0; i < data.Length; i += bufSize)
			{
				if(this.bw_UploadProcess.CancellationPending)
				{
					return false;
				}
				if(bufSize > data.Length - i)
				{
					bufSize = Convert.ToByte(data.Length - i);
				}
				// The chunk's offset in the file, copied byte by byte into indexes 2 to 5.
				var byteArray = BitConverter.GetBytes(i);
				buffer[1] = 0x68; //Put data into the file
				buffer[2] = byteArray[0]; //POSITION
				buffer[3] = byteArray[1]; //POSITION
				buffer[4] = byteArray[2]; //POSITION
				buffer[5] = byteArray[3]; //POSITION
				buffer[6] = bufSize; //SIZE OF DATA
				Array.Copy(data, i, buffer, 7, bufSize); //POPULATE DATA BUFFER
				this.receiveDataWait.Reset();
				try
				{
					this.usbHidPort.SpecifiedDevice.SendData(buffer);
				}
				catch
				{
					this.AppendLineToLog("Failed to send data to the device. Please check connection.");
					return false;
				}
				// Progress is reported before the acknowledgement arrives, so it can run one chunk
				// ahead of the device.
				this.bw_UploadProcess.ReportProgress((i * 100) / data.Length);
				if(!this.receiveDataWait.WaitOne(3000))
				{
					buffer[1] = 0x69; //CANCEL MODE
					try
					{
						this.usbHidPort.SpecifiedDevice.SendData(buffer);
					}
					catch
					{
						this.AppendLineToLog("Failed to send data to the device. Please check connection.");
						return false;
					}
					this.AppendLineToLog("Device is not responding to query. Please check connection.");
					return false;
				}
				//check response
				if((this.receivedData[1] != 0x68) || (this.receivedData[2] != 0))
				{
					//close app.apn file and return
					buffer[1] = 0x69; //CANCEL MODE
					try
					{
						this.usbHidPort.SpecifiedDevice.SendData(buffer);
					}
					catch
					{
						this.AppendLineToLog("Failed to send data to the device. Please check connection.");
						return false;
					}
					this.AppendLineToLog("Failed to save application file to the device. Please check connection.");
					return false;
				}
			}
			//all data uploaded, close app.sab file
			buffer[1] = 0x69; //CANCEL MODE
			try
			{
				this.usbHidPort.SpecifiedDevice.SendData(buffer);
			}
			catch
			{
				this.AppendLineToLog("Failed to send data to the device. Please check connection.");
				return false;
			}
			if(this.bw_UploadProcess.CancellationPending)
			{
				return false;
			}
			//send reset command - blocks file, stops app and inits variables from app to EEPROM
			buffer[1] = 0x02; //Commmand in save mode
			BitConverter.GetBytes(0).CopyTo(buffer, 2);
			buffer[6] = 0x2;
			// The same command the Modbus path writes to register 0. No reply is awaited.
			BitConverter.GetBytes((int)SpecialCommands.RESET_DEVICE).CopyTo(buffer, 7);
			this.receiveDataWait.Reset();
			try
			{
				this.usbHidPort.SpecifiedDevice.SendData(buffer);
			}
			catch
			{
				this.AppendLineToLog("Failed to send data to the device. Please check connection.");
				return false;
			}
			this.bw_UploadProcess.ReportProgress(0);
			this.AppendLineToLog("Application uploaded successfully to the device.");
			return true;
		}

		#endregion

		#region Create and update backup and project XML

		/// <summary>
		/// Update project XML file with created backup to prevent project damaged.
		/// </summary>
		/// <param name="nameOfBackup"></param>
		private void UpdateProjectXML(string nameOfBackup)
		{
			// The entry name Backup_<name> matches the folder created by
			// BackupApplicationFromDevices, which restore later looks up.
			var projectFilePath = string.Format("{0}\\config.ELDALIO", CurrentProject.Instance.ProjectFolder);
			// Without config.ELDALIO, the backup is not recorded in the project.
			if(File.Exists(projectFilePath))
			{
				var projectXml = XDocument.Load(projectFilePath);
				projectXml.Element("project").Element("backups").Add(new XElement("backup", string.Format("Backup_{0}", nameOfBackup)));
				projectXml.Save(projectFilePath);
			}
		}

		/// <summary>
		/// Create XML file updated with all information about backup.
		/// </summary>
		/// <param name="nameOfBackup"></param>
		private void CreateBackupXML(string nameOfBackup)
		{
			// Overwrites any existing file with an empty devices list. The backup folder must
			// already exist or Save throws.
			var xmlBackupFilePath = string.Format("{0}\\Backup_{1}\\Backup_{1}.ELDALIO",
			                                      CurrentProject.Instance.ProjectFolder, nameOfBackup);
			XDocument backupXML = new XDocument(
				new XDeclaration("1.0", "utf-8", null));
			XElement devices = new XElement("devices");
			backupXML.Add(devices);
			backupXML.Save(xmlBackupFilePath);
		}

		/// <summary>
		/// Update backup XML file.
		/// </summary>
		/// <param name="backupDevice"></param>
		/// <param name="dateTimeOfBackup"></param>
		private void UpdateBackupXML(BackupEntry backupDevice, string dateTimeOfBackup)
		{
			// Each device is appended with a full load and save, so the file on disk is complete
			// after every device. A missing file is recreated empty first.
			var pathToBackupXml = string.Format("{0}\\Backup_{1}\\Backup_{1}.ELDALIO",
			                                    CurrentProject.Instance.ProjectFolder, dateTimeOfBackup);
			if(!File.Exists(pathToBackupXml))
			{
				this.CreateBackupXML(dateTimeOfBackup);
			}
			var backupXML = XDocument.Load(pathToBackupXml);
			backupXML.Element("devices").Add(new XElement("device",
			                                              new XElement("macAddress", backupDevice.macAddress),
			                                              new XElement("bacnetId", backupDevice.bacnetId),
			                                              new XElement("firmwareVersion", backupDevice.firmwareVersion),
			                                              new XElement("appPath", backupDevice.applicationPath)
				                                             ));
			backupXML.Save(pathToBackupXml);
		}

		/// <summary>
		/// If there is no project log yet, the temporary log is copied there. Otherwise the old
		/// project log is appended to the new run, cut to 2,500,000 bytes and moved over the
		/// project log. Any failure is logged and swallowed.
		/// </summary>
		private void AppendCreatedLogFileToMainLogFile()
		{
			try
			{
				string target = this.finalLogPath;
				string source = this.logPath;
				if(!File.Exists(target))
				{
					try
					{
						File.Copy(source, target);
					}
					catch(Exception e)
					{
						MessageLogger.LogMessageFromApplication(string.Format("Copy temp log file to project:{0}{1}", Environment.NewLine,
						                                                      e.ToString()));
						throw;
					}
				}
				else
				{
					// The old project log goes after the new run's lines, so the merged file lists
					// the newest run first.
					var textToAppend = File.ReadAllText(target);
					File.AppendAllText(source, textToAppend);
					FileInfo fileInfo = new FileInfo(source);
					//Set max file upload 2.5mb
					if(fileInfo.Length > 2500000)
					{
						using(FileStream fs = new FileStream(source, FileMode.Open, FileAccess.Write))
						{
							fs.SetLength(2500000);
						}
					}
					// File.Replace moves the temporary log over the project log; with null, no
					// copy of the replaced file is kept.
					File.Replace(source, target, null);
				}
			}
			catch(Exception ex)
			{
				MessageLogger.LogMessageFromApplication(string.Format("Append created log file to main log file:{0}{1}", Environment.NewLine,
				                                                      ex.ToString()));
				Debug.WriteLine(ex.ToString());
			}
		}

		#endregion

		#region Designer

		/// <summary>
		/// Builds the controls and sets up the worker. The worker is flagged to report progress and
		/// accept cancellation; without these flags ReportProgress and CancelAsync throw
		/// InvalidOperationException.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupRestoreUploadForm));
			this.TLPMain = new System.Windows.Forms.TableLayoutPanel();
			this.Cancel = new System.Windows.Forms.Button();
			this.TLPLabels = new System.Windows.Forms.TableLayoutPanel();
			this.InfoLabel = new System.Windows.Forms.Label();
			this.DevicesCountLabel = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.ProcessLabel = new System.Windows.Forms.Label();
			this.PhaseLabel = new System.Windows.Forms.Label();
			this.bw_UploadProcess = new System.ComponentModel.BackgroundWorker();
			this.TLPMain.SuspendLayout();
			this.TLPLabels.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// TLPMain
			// 
			this.TLPMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.TLPMain.ColumnCount = 1;
			this.TLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.TLPMain.Controls.Add(this.Cancel, 0, 2);
			this.TLPMain.Controls.Add(this.TLPLabels, 0, 1);
			this.TLPMain.Controls.Add(this.tableLayoutPanel1, 0, 0);
			this.TLPMain.Location = new System.Drawing.Point(13, 13);
			this.TLPMain.Name = "TLPMain";
			this.TLPMain.RowCount = 3;
			this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.TLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this.TLPMain.Size = new System.Drawing.Size(609, 169);
			this.TLPMain.TabIndex = 0;
			// 
			// Cancel
			// 
			this.Cancel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.Cancel.Location = new System.Drawing.Point(248, 131);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(113, 23);
			this.Cancel.TabIndex = 0;
			this.Cancel.Text = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// TLPLabels
			// 
			this.TLPLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.TLPLabels.ColumnCount = 2;
			this.TLPLabels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
			this.TLPLabels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.TLPLabels.Controls.Add(this.InfoLabel, 0, 0);
			this.TLPLabels.Controls.Add(this.DevicesCountLabel, 1, 0);
			this.TLPLabels.Location = new System.Drawing.Point(3, 87);
			this.TLPLabels.Name = "TLPLabels";
			this.TLPLabels.RowCount = 1;
			this.TLPLabels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.TLPLabels.Size = new System.Drawing.Size(603, 27);
			this.TLPLabels.TabIndex = 3;
			// 
			// InfoLabel
			// 
			this.InfoLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.InfoLabel.AutoSize = true;
			this.InfoLabel.Location = new System.Drawing.Point(3, 7);
			this.InfoLabel.Name = "InfoLabel";
			this.InfoLabel.Size = new System.Drawing.Size(0, 13);
			this.InfoLabel.TabIndex = 0;
			// 
			// DevicesCountLabel
			// 
			this.DevicesCountLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.DevicesCountLabel.AutoSize = true;
			this.DevicesCountLabel.Location = new System.Drawing.Point(600, 7);
			this.DevicesCountLabel.Name = "DevicesCountLabel";
			this.DevicesCountLabel.Size = new System.Drawing.Size(0, 13);
			this.DevicesCountLabel.TabIndex = 1;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Controls.Add(this.progressBar, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(603, 78);
			this.tableLayoutPanel1.TabIndex = 4;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.progressBar.Location = new System.Drawing.Point(27, 47);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(548, 23);
			this.progressBar.TabIndex = 3;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutPanel2.Controls.Add(this.ProcessLabel, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.PhaseLabel, 1, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(597, 33);
			this.tableLayoutPanel2.TabIndex = 4;
			// 
			// ProcessLabel
			// 
			this.ProcessLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.ProcessLabel.AutoSize = true;
			this.ProcessLabel.Location = new System.Drawing.Point(3, 10);
			this.ProcessLabel.Name = "ProcessLabel";
			this.ProcessLabel.Size = new System.Drawing.Size(0, 13);
			this.ProcessLabel.TabIndex = 0;
			// 
			// PhaseLabel
			// 
			this.PhaseLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.PhaseLabel.AutoSize = true;
			this.PhaseLabel.Location = new System.Drawing.Point(594, 10);
			this.PhaseLabel.Name = "PhaseLabel";
			this.PhaseLabel.Size = new System.Drawing.Size(0, 13);
			this.PhaseLabel.TabIndex = 1;
			// 
			// bw_UploadProcess
			// 
			this.bw_UploadProcess.WorkerReportsProgress = true;
			this.bw_UploadProcess.WorkerSupportsCancellation = true;
			this.bw_UploadProcess.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_UploadProcess_DoWork);
			this.bw_UploadProcess.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bw_UploadProcess_ProgressChanged);
			this.bw_UploadProcess.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_UploadProcess_RunWorkerCompleted);
			// 
			// BackupRestoreUploadForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(634, 194);
			this.Controls.Add(this.TLPMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "BackupRestoreUploadForm";
			this.Text = "Upload";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BackupRestoreUploadForm_FormClosing);
			this.TLPMain.ResumeLayout(false);
			this.TLPLabels.ResumeLayout(false);
			this.TLPLabels.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);

		}

		private TableLayoutPanel TLPMain;
		private Button Cancel;
		/// <summary>
		/// The form's only worker. Its IsBusy state is what the Cancel and closing handlers use to
		/// tell a running job from a finished one.
		/// </summary>
		private BackgroundWorker bw_UploadProcess;
		private TableLayoutPanel TLPLabels;
		private Label InfoLabel;
		private Label DevicesCountLabel;
		private TableLayoutPanel tableLayoutPanel1;
		private ProgressBar progressBar;
		private TableLayoutPanel tableLayoutPanel2;
		private Label ProcessLabel;
		private Label PhaseLabel;
		private IContainer components = null;
		#endregion

		/// <summary>
		/// Structure of backup entry. Describes particular device in backup.
		/// </summary>
		private class BackupEntry
		{
			/// <summary>
			/// Device MAC Address.
			/// </summary>
			public short macAddress;
			/// <summary>
			/// Device BACnet ID.
			/// </summary>
			public uint bacnetId;
			/// <summary>
			/// Firmware version.
			/// </summary>
			public Version firmwareVersion;
			/// <summary>
			/// Application path relative to device folder.
			/// </summary>
			public string applicationPath;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="macAddress"></param>
			/// <param name="bacnetId"></param>
			/// <param name="firmwareVersion"></param>
			/// <param name="applicationPath"></param>
			public BackupEntry(short macAddress, uint bacnetId, Version firmwareVersion, string applicationPath)
			{
				// applicationPath holds a file name relative to the backup folder, for example
				// 5.sab for MAC 5.
				this.macAddress = macAddress;
				this.bacnetId = bacnetId;
				this.firmwareVersion = firmwareVersion;
				this.applicationPath = applicationPath;
			}
		}

		/// <summary>
		/// Special commands that can be written to MYPROP_MODBUS_REG_0 register to perform action on the device.
		/// </summary>
		enum SpecialCommands
		{
			/// <summary>
			/// Restart the device
			/// </summary>
			RESET_DEVICE = 511,
			/// <summary>
			/// Reload value stored by kit engineering to last saved posistion
			/// </summary>
			RELOAD_SETTINGS = 767,
			/// <summary>
			/// Kit engineering clear all saved values and reinitialize all settings.
			/// </summary>
			DEFAULT_SETTINGS = 1023,
			/// <summary>
			/// Send device to bootloader
			/// </summary>
			BOOTLOADER = 1279,
			/// <summary>
			/// Save the application so it can be read from the device
			/// </summary>
			SAVE_APPLICATION = 1535
		}
	}

	#endregion
}

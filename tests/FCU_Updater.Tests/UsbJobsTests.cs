/*
 * Exercises the updater's USB handling against simulated devices supplied by class fixtures: an
 * FCU on firmware 1.5, an FCU in its bootloader, and an LP. Each test starts MainForm inside
 * RunOnUiThread with a Modbus RTU project written for the fixture's bus port, waits for the USB
 * row ("20", "21" or "22") and then drives buttons, dialogs and the update wizard. Wizard outcomes
 * are checked from the project folder afterwards, through the saved applications and the summary
 * line of UploadDownload.log. One test points FCU_USB_PORT at a local TCP listener that answers
 * once and then stays silent.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using FCU_Updater.Helpers;
using FCU_Updater.Widgets;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;
using static FCU_Updater.Tests.ProgramDriver;

namespace FCU_Updater.Tests
{
    /// <summary>USB jobs with a simulated FCU plugged in.</summary>
    public class UsbJobsTests : IClassFixture<UsbFcuFixture>
    {
        /// <summary>
        /// MAC column value of the plugged-in FCU's row; the project's serial devices appear under
        /// other values, such as "1" checked below.
        /// </summary>
        const string Usb = "20";
        readonly UsbFcuFixture fixture;

        public UsbJobsTests(UsbFcuFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Fails the calling test unless the USB row reaches ONLINE, so every test built on this
        /// starts with the device already listed.
        /// </summary>
        MainForm StartWithUsb()
        {
            DismissMessageBoxes();
            var form = Start(WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0", "2:0"));
            Assert.True(WaitForRow(form, Usb, r => r["status"] == "ONLINE"), "the USB device did not show");
            return form;
        }

        [Fact]
        public void PluggedDevice_ShowsInGreenWithItsStatus_AndTheButtonsFollow()
        {
            RunOnUiThread(() =>
            {
                var form = StartWithUsb();
                var row = Row(form, Usb);
                Assert.Contains("USB", row["deviceName"]);
                Assert.Equal("1.5", row["firmwareVersion"]);
                Assert.Equal("826020", row["bacnetId"]);
                Assert.Equal("OK", row["sedonaVirtualMachineStatus"]);
                var grid = Get<DataGridView>(form, "devicesDataGridView");
                // Comparing the USB row with serial device "1" shows that the USB colour is
                // applied to that row only, not to every row.
                Assert.Equal(DeviceDataGridColorHelper.UsbColor, RowOf(grid, Usb).Cells["macAddressColumn"].Style.BackColor);
                Assert.Equal(DeviceDataGridColorHelper.OfflineColor, RowOf(grid, "1").Cells["macAddressColumn"].Style.BackColor);
                // While a USB device is present, Console and SOX are enabled and the serial
                // transmission and add-device buttons are disabled.
                Assert.True(Get<Button>(form, "btn_Console").Enabled && Get<Button>(form, "btn_SOX").Enabled);
                Assert.False(Get<Button>(form, "btn_StartTransmission").Enabled || Get<Button>(form, "btn_AddDevice").Enabled);
                Close(form);
            });
        }

        [Fact]
        public void ResetAndDefaultSettings_TheDeviceRebootsAndComesBack_TheConsoleShowsAndLogsIt()
        {
            // The log is deleted first so the final assertion only sees text written by this run;
            // File.Delete does not throw when the file is absent.
            string consoleLog = Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "consoleLogFile.txt");
            File.Delete(consoleLog);
            RunOnUiThread(() =>
            {
                var form = StartWithUsb();
                Press(form, "btn_Console");
                // Single() fails the test if pressing Console opened no console or more than one.
                var console = System.Windows.Forms.Application.OpenForms.OfType<Console>().Single();
                // Both commands run in turn against the same device, and each one must make it
                // reboot and come back.
                foreach (var command in new[] { "btn_ResetDevices", "btn_DefaultSettings" })
                {
                    // The row is checked again before each command.
                    Check(form, Usb);
                    Press(form, command);
                    // Gone: the table and the serial buttons are as before the device came; back: the USB row again.
                    Assert.True(StandIns.PumpUntil(() => Get<Button>(form, "btn_StartTransmission").Enabled, 10000), command + ": the device did not reboot");
                    // During the reboot the USB row stays in the table, marked OFFLINE rather than
                    // removed.
                    Assert.Equal("OFFLINE", Row(form, Usb)["status"]);
                    // Allows up to 30 s for the device to reconnect and be read as a USB device
                    // again.
                    Assert.True(WaitForRow(form, Usb, r => r["status"] == "ONLINE" && r["deviceName"].Contains("USB"), 30000), command + ": the device did not come back");
                }
                // "Default settings" comes from the second command, so by then the first command's
                // "Reset" line is already there; the console text doubles as the failure message.
                Assert.True(StandIns.PumpUntil(() => console.richTextBox1.Text.Contains("Default settings"), 10000), console.richTextBox1.Text);
                Assert.Contains("Reset", console.richTextBox1.Text);
                console.Close();
                // Closing the console window makes its button usable again on the main form.
                Assert.True(Get<Button>(form, "btn_Console").Enabled);
                Close(form);
            });
            // Runs after the UI work has finished, checking that the console also wrote to its log
            // file on disk.
            Assert.Contains("Reset", File.ReadAllText(consoleLog));
        }

        [Fact]
        public void Sox_RelaysADatagramToTheDeviceAndBack()
        {
            int port = StandIns.FreePort();
            // A 150-byte datagram holding the values 0 to 149, so any truncation or reordering by
            // the relay shows up in the comparison.
            byte[] datagram = Enumerable.Range(0, 150).Select(i => (byte)i).ToArray();
            RunOnUiThread(() =>
            {
                var form = StartWithUsb();
                Press(form, "btn_SOX");
                var sox = System.Windows.Forms.Application.OpenForms.OfType<SOX>().Single();
                Get<TextBox>(sox, "tb_SoxPort").Text = port.ToString();
                // The click handler is invoked directly, with its button as the sender.
                Call(sox, "btn_SOXBeginCommunication_Click", Get<Button>(sox, "btn_SOXBeginCommunication"), EventArgs.Empty);
                // Bound to an ephemeral loopback port, so the relay's answer comes back to this
                // client.
                using (var workplace = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    // Pumps messages for 500 ms with a condition that is never true, giving the
                    // relay time to start before the datagram is sent.
                    StandIns.PumpUntil(() => false, 500);
                    workplace.Send(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, port));
                    IPEndPoint from = null;
                    byte[] echo = null;
                    // Asynchronous receive lets PumpUntil keep the UI thread pumping while
                    // waiting; a blocking Receive would stall the form that runs the relay.
                    var receive = workplace.BeginReceive(null, null);
                    Assert.True(StandIns.PumpUntil(() => receive.IsCompleted, 10000), "no answer through the relay");
                    echo = workplace.EndReceive(receive, ref from);
                    Assert.Equal(datagram, echo);
                }
                Call(sox, "btn_SOXStopCommunication_Click", Get<Button>(sox, "btn_SOXStopCommunication"), EventArgs.Empty);
                sox.Close();
                // After stopping, the form's blockedUsbRefreshing flag must be cleared again.
                Assert.False(Get<bool>(form, "blockedUsbRefreshing"));
                Close(form);
            });
        }

        [Fact]
        public void WizardOverUsb_BacksUpAndUploadsFirmwareKeepingTheApplication()
        {
            // Backup then firmware upload; the backup is stored as "Manual", with "Before" and
            // "After" snapshots taken around the upload.
            string project = RunWizards("rb_BackupApplicationsFromDevices", "rb_UploadFirmware");
            Assert.StartsWith("SAB1", Application(project, Usb, "Manual"));
            // The application read before the upload matches the backup.
            Assert.Equal(Application(project, Usb, "Manual"), Application(project, Usb, "Before"));
            Assert.Contains("checksum=\"e5f6a7b8\"", Application(project, Usb, "After"));
            // "succedded" is spelled as the program writes it in the log.
            Assert.Contains("succedded: 1, failed: 0", File.ReadAllText(Path.Combine(project, "UploadDownload.log")));
        }

        [Fact]
        public void WizardOverUsb_FirmwareWithTheDefaultApplication()
        {
            string project = RunWizards("rb_UploadFirmwareAndDefaultApplication");
            Assert.StartsWith("SAB1", Application(project, Usb, "After"));
            Assert.Contains("PROCESS FINISHED (succedded: 1, failed: 0)", File.ReadAllText(Path.Combine(project, "UploadDownload.log")));
        }

        [Fact]
        public void WizardOverUsb_CustomApplicationThenRestoreOfTheBackup()
        {
            string custom = Path.Combine(NewTempFolder(), "custom.sax");
            File.WriteAllText(custom, "<sedonaApp><schema><kit name=\"sys\" checksum=\"a1b2c3d4\"/></schema><app><prop name=\"appName\" val=\"custom\"/></app></sedonaApp>");
            // Three runs: backup, custom application upload, then restore of that backup.
            string project = RunWizards("rb_BackupApplicationsFromDevices", "rb_UploadCustomApplicationAndFirmwareOptionally:" + custom, "rb_RestoreBackupToDevices");
            // afters[0] follows the custom upload and afters[1] the restore, which must equal the
            // manual backup.
            var afters = Applications(project, Usb, "After");
            Assert.Contains("val=\"custom\"", afters[0]);
            Assert.Equal(Application(project, Usb, "Manual"), afters[1]);
        }

        [Fact]
        public void ApplicationTheDeviceRefuses_CountsAsFailed()
        {
            string custom = Path.Combine(NewTempFolder(), "large.sax");
            // A 70000-character property makes the application too large for the simulated device,
            // so the upload is expected to be counted as failed.
            File.WriteAllText(custom, "<sedonaApp><schema><kit name=\"sys\" checksum=\"a1b2c3d4\"/></schema><app><prop name=\"appName\" val=\"" + new string('x', 70000) + "\"/></app></sedonaApp>");
            string project = null;
            RunOnUiThread(() =>
            {
                var form = StartWithUsb();
                project = CurrentProjectFolder();
                Check(form, Usb);
                RunWizard(form, "rb_UploadCustomApplicationAndFirmwareOptionally", custom);
                Close(form);
            }, 240000);
            Assert.Contains("succedded: 0, failed: 1", File.ReadAllText(Path.Combine(project, "UploadDownload.log")));
        }

        [Fact]
        public void DeviceThatFallsSilent_EachReadGivesUpAfter3s_TenEndTheRefreshWithItsMessage()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var device = new System.Threading.Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var report = new byte[65];
                    // Answers the first read (type and firmware: an FCU on 1.5), then nothing more.
                    stream.Read(report, 0, report.Length);
                    var answer = new byte[65];
                    answer[1] = 0x02;
                    answer[7] = 0x6E;
                    answer[8] = 15;
                    stream.Write(answer, 0, answer.Length);
                    // Reads and discards every later request without replying, until the client
                    // closes, so each read by the program times out.
                    while (stream.Read(report, 0, report.Length) > 0)
                    {
                    }
                }
            }) { IsBackground = true };
            device.Start();
            // The original value is kept so the finally block can put it back.
            string port = Environment.GetEnvironmentVariable("FCU_USB_PORT");
            Environment.SetEnvironmentVariable("FCU_USB_PORT", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
            try
            {
                RunOnUiThread(() =>
                {
                    var messages = DismissMessageBoxes();
                    var form = Start(WriteProject(fixture.Bus.Port, "Modbus RTU", 0));
                    var refresh = Get<System.ComponentModel.BackgroundWorker>(form, "bw_ReadUSB");
                    // Timing starts only once the USB refresh worker is running.
                    Assert.True(StandIns.PumpUntil(() => refresh.IsBusy, 10000));
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    Assert.True(StandIns.PumpUntil(() => messages.Any(m => m.Contains("Error in USB communication")), 60000));
                    // Ten reads giving up after about 3 s each take about 10 × 3 s = 30 s, hence
                    // the 25 to 40 s window.
                    Assert.InRange(watch.ElapsedMilliseconds, 25000, 40000);
                    Assert.True(StandIns.PumpUntil(() => !refresh.IsBusy, 5000));
                    Close(form);
                }, 120000);
            }
            finally
            {
                // Runs even when assertions fail; a null original value removes the variable
                // again.
                Environment.SetEnvironmentVariable("FCU_USB_PORT", port);
                listener.Stop();
            }
        }

        /// <summary>Runs the wizard with each option in turn ("option:application" for a custom one); returns the project folder.</summary>
        string RunWizards(params string[] options)
        {
            string project = null;
            RunOnUiThread(() =>
            {
                var form = StartWithUsb();
                project = CurrentProjectFolder();
                foreach (var option in options)
                {
                    // Restoring needs the "_Manual" backup selected before the wizard runs.
                    if (option == "rb_RestoreBackupToDevices")
                        SelectBackup(form, "_Manual");
                    Check(form, Usb);
                    // Only the first ':' separates option from path, so "rb_X:C:\tmp\a.sax" gives
                    // the option "rb_X" and the path "C:\tmp\a.sax" with its drive colon kept.
                    RunWizard(form, option.Split(':')[0], option.Contains(":") ? option.Substring(option.IndexOf(':') + 1) : null);
                    // Each option waits up to 30 s for the device to return before the next one
                    // runs.
                    Assert.True(WaitForRow(form, Usb, r => r["status"] == "ONLINE" && r["deviceName"].Contains("USB"), 30000), option + ": the device did not come back");
                }
                Close(form);
            }, 240000);
            return project;
        }

        /// <summary>
        /// Single() fails on a missing or duplicated MAC; Convert.ToString turns a null cell value
        /// into an empty string.
        /// </summary>
        static DataGridViewRow RowOf(DataGridView grid, string mac) =>
            grid.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells["macAddressColumn"].Value) == mac);

        /// <summary>
        /// Read inside the UI run, while the started project is current.
        /// </summary>
        static string CurrentProjectFolder() => FCU_Updater.Classes.CurrentProject.Instance.ProjectFolder;
    }

    /// <summary>An FCU plugged in while in the bootloader below 1.4.</summary>
    public class UsbBootloaderTests : IClassFixture<UsbBootFixture>
    {
        readonly UsbBootFixture fixture;

        public UsbBootloaderTests(UsbBootFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Prompt_Yes_UploadsFirmwareAndTheDeviceComesBackOnline()
        {
            RunOnUiThread(() =>
            {
                var messages = DismissMessageBoxes();
                var form = Start(WriteProject(fixture.Bus.Port, "Modbus RTU", 0));
                // Up to 120 s for the bootloader device "21" to get firmware 1.5 and come back
                // ONLINE.
                Assert.True(WaitForRow(form, "21", r => r["status"] == "ONLINE" && r["firmwareVersion"] == "1.5", 120000));
                // The bootloader prompt must have been shown during startup.
                Assert.Contains(messages, m => m.Contains("Connected FCU device is in bootloader state"));
                Close(form);
            }, 240000);
        }
    }

    /// <summary>An LP plugged into USB.</summary>
    public class UsbLpTests : IClassFixture<UsbLpFixture>
    {
        readonly UsbLpFixture fixture;

        public UsbLpTests(UsbLpFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void LpFirmwareUpload_WhenTheLpRowIsChecked()
        {
            string project = null;
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(WriteProject(fixture.Bus.Port, "Modbus RTU", 0));
                project = FCU_Updater.Classes.CurrentProject.Instance.ProjectFolder;
                // The LP appears as "22" with firmware 1.1 before it is checked.
                Assert.True(WaitForRow(form, "22", r => r["deviceName"].Contains("LP") && r["firmwareVersion"] == "1.1"));
                Check(form, "22");
                // Registered before the wizard button is pressed, so the LP upload dialog is
                // confirmed through OK_Click as soon as it opens.
                WhenOpens<UploadFormLP>(dialog => Click(dialog, "OK_Click"));
                Press(form, "btn_UpdateWizard");
                Close(form);
            }, 240000);
            // Whether the table shows the LP again after it reboots depends on when it comes back
            // (the USB refresh can end during the reboot), so the upload's own result is checked.
            Assert.Contains("succedded: 1, failed: 0", File.ReadAllText(Path.Combine(project, "UploadDownload.log")));
        }
    }
}

/*
 * Drives the Update Wizard end to end over Modbus RTU, with the devices simulated on the serial
 * bus that BusFixture brings up. xUnit creates that fixture once for every test in this class, so
 * the bus and the simulator stay up from one test to the next. Each test writes a project naming
 * one device address and opens it in the main window. It then starts transmission, waits for that
 * device's row to show a known status, checks the device, runs one or more wizard options and
 * waits for a final status. Afterwards it reads what the run left in the project folder: the
 * Before, After and Manual backup folders and UploadDownload.log.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;
using static FCU_Updater.Tests.ProgramDriver;

namespace FCU_Updater.Tests
{
    /// <summary>The Update Wizard's uploads over Modbus RTU, one simulated device each.</summary>
    public class ModbusWizardTests : IClassFixture<BusFixture>
    {
        /// <summary>
        /// Shared by the whole class; Bus.Port is the pty path that each project uses as its COM
        /// port.
        /// </summary>
        readonly BusFixture fixture;

        public ModbusWizardTests(BusFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Both status waits pump the UI message loop for up to 60 seconds, so a test fails early
        /// if the device never reaches expectedStatusBefore, and fails if the job does not leave it
        /// at expectedStatusAfter.
        /// </summary>
        static void RunOnDevice(string config, string mac, string expectedStatusBefore, System.Action<MainForm> job, string expectedStatusAfter)
        {
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                // Rows only get a status once transmission runs, so this must precede the first
                // wait.
                Press(form, "btn_StartTransmission");
                Assert.True(WaitForRow(form, mac, r => r["status"] == expectedStatusBefore));
                // Only this device is checked, so the wizard acts on this one device alone.
                Check(form, mac);
                job(form);
                // On failure the message lists the row's cell values, showing the status actually
                // reached.
                Assert.True(WaitForRow(form, mac, r => r["status"] == expectedStatusAfter), string.Join(" ", Row(form, mac).Values));
                // Close stops transmission and the form's workers and fails if closing threw, so
                // the next test can reuse the serial port.
                Close(form);
            });
        }

        [Fact]
        public void FirmwareUpload_KeepsTheApplicationRecompiled()
        {
            // "2:0" means MAC address 2 with BACnet ID 0.
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "2:0");
            string project = Path.GetDirectoryName(config);
            RunOnDevice(config, "2", "OUTDATED", form => RunWizard(form, "rb_UploadFirmware"), "ONLINE");

            // The Before backup holds the device's application as read before the upload, and
            // Application requires exactly one backup of that kind.
            Assert.Contains("checksum=\"d4e5f6a7\"", Application(project, "2", "Before"));
            string after = Application(project, "2", "After");
            // The After backup must carry the new kit checksum and still hold appName, so the
            // application was recompiled against the new firmware rather than replaced.
            Assert.Contains("checksum=\"e5f6a7b8\"", after);
            Assert.Contains("appName", after);
            // The log's summary counts one device succeeded and none failed.
            Assert.Contains("succedded: 1, failed: 0", File.ReadAllText(Path.Combine(project, "UploadDownload.log")));
        }

        [Fact]
        public void FirmwareWithDefaultApplication_BringsTheDeviceOutOfTheBootloader()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "4:0");
            string project = Path.GetDirectoryName(config);
            // Device 4 starts in the bootloader; uploading firmware together with the default
            // application must bring it ONLINE.
            RunOnDevice(config, "4", "BOOTLOADER", form => RunWizard(form, "rb_UploadFirmwareAndDefaultApplication"), "ONLINE");

            Assert.StartsWith("SAB1", Application(project, "4", "After"));
        }

        [Fact]
        public void CustomApplication_IsUploadedWithKitsAdded_ThenTheBackupIsRestored()
        {
            string custom = Path.Combine(NewTempFolder(), "custom.sax");
            // The custom application's schema lists only the sys kit, so any other kit found in
            // the After backup was added by the upload.
            File.WriteAllText(custom, "<sedonaApp><schema><kit name=\"sys\" checksum=\"a1b2c3d4\"/></schema><app><prop name=\"appName\" val=\"custom\"/></app></sedonaApp>");
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "3:0");
            string project = Path.GetDirectoryName(config);
            // Device 3 is NOT COMPATIBLE before and after, so the steps below run against that
            // status.
            RunOnDevice(config, "3", "NOT COMPATIBLE", form =>
            {
                // A manual backup is taken first so there is something to restore at the end.
                RunWizard(form, "rb_BackupApplicationsFromDevices");
                RunWizard(form, "rb_UploadCustomApplicationAndFirmwareOptionally", custom);
                // Picks the backup whose name ends with "_Manual" in the global combo, as a user
                // does before a restore.
                SelectBackup(form, "_Manual");
                RunWizard(form, "rb_RestoreBackupToDevices");
            }, "NOT COMPATIBLE");

            // Two After backups, ordered by folder name: the first from the custom upload, the
            // second from the restore.
            var afters = Applications(project, "3", "After");
            Assert.Contains("val=\"custom\"", afters[0]);
            Assert.Contains("name=\"control\" checksum=\"e5f6a7b8\"", afters[0]);
            // The restore must put back exactly the application saved by the manual backup.
            Assert.Equal(Application(project, "3", "Manual"), afters[1]);
        }

        [Fact]
        public void CancelDuringAnUpload_StopsTheRunAndClosesItsWindow()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0");
            string project = Path.GetDirectoryName(config);
            RunOnDevice(config, "1", "ONLINE", form =>
            {
                // Cancel once the upload phase has begun, as a user would press it.
                WhenOpens<FCU_Updater.Widgets.BackupRestoreUploadForm>(upload =>
                {
                    // A WinForms timer ticks on the UI thread inside the upload window's modal
                    // loop, so reading the label and clicking Cancel happen on that thread,
                    // polling every 100 ms.
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        // Waits until the phase label reads "Phase 2", so the cancel falls inside
                        // the upload itself rather than an earlier phase.
                        if (!Get<Label>(upload, "PhaseLabel").Text.StartsWith("Phase 2"))
                            return;
                        // Disposing the timer stops it, so Cancel is clicked only once.
                        timer.Dispose();
                        Call(upload, "Cancel_Click", Get<Button>(upload, "Cancel"), System.EventArgs.Empty);
                    };
                    timer.Start();
                });
                // cancelled: true makes RunWizard require that the cancel question was shown.
                RunWizard(form, "rb_UploadFirmware", cancelled: true);
            }, "ONLINE");

            string log = File.ReadAllText(Path.Combine(project, "UploadDownload.log"));
            Assert.Contains("Process cancelled by user.", log);
            Assert.Contains("PROCESS FINISHED", log);
        }

        [Fact]
        public void CancelQuestionLeftOpenUntilTheRunEnds_ClosesTheWindowOnceAnswered()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0");
            string project = Path.GetDirectoryName(config);
            // Kept so the test can check, after RunWizard returns, that the upload window was
            // disposed.
            Form wizard = null;
            RunOnDevice(config, "1", "ONLINE", form =>
            {
                WhenOpens<FCU_Updater.Widgets.BackupRestoreUploadForm>(upload =>
                {
                    wizard = upload;
                    var worker = Get<System.ComponentModel.BackgroundWorker>(upload, "bw_UploadProcess");
                    // The question is answered Yes only once the run has ended.
                    LeaveOpen = text => text.Contains("cancel the update") && !upload.IsDisposed && worker.IsBusy;
                    // Cancel is pressed as soon as the window opens, well before the run ends.
                    Call(upload, "Cancel_Click", Get<Button>(upload, "Cancel"), System.EventArgs.Empty);
                });
                // A backup run is used here; the question stays open while it runs, and RunWizard
                // requires that the question appeared.
                RunWizard(form, "rb_BackupApplicationsFromDevices", cancelled: true);
                Assert.True(wizard.IsDisposed);
            }, "ONLINE");

            string log = File.ReadAllText(Path.Combine(project, "UploadDownload.log"));
            // The cancel was answered only after the run ended, so the backup counts as succeeded
            // and no cancellation is logged.
            Assert.Contains("PROCESS FINISHED (succedded: 1, failed: 0)", log);
            Assert.DoesNotContain("Process cancelled by user.", log);
        }

        [Fact]
        public void UploadToAnAbsentAddress_IsCountedFailedAndLogged()
        {
            // Address 9 is absent from the bus, so its row stays OFFLINE before and after the
            // upload.
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "9:0");
            string project = Path.GetDirectoryName(config);
            RunOnDevice(config, "9", "OFFLINE", form => RunWizard(form, "rb_UploadFirmware"), "OFFLINE");

            string log = File.ReadAllText(Path.Combine(project, "UploadDownload.log"));
            // The failure is logged under the device's MAC address and counted once in the
            // summary.
            Assert.Contains("Error downloading application from device with MAC Address 9", log);
            Assert.Contains("PROCESS FINISHED (succedded: 0, failed: 1)", log);
        }

        [Fact]
        public void ApplicationLog_ReceivesTheCompilerOutputOfAnUpload()
        {
            // Deleted first so that the assertion only sees what this test writes.
            string appLog = Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "applicationLogFile.txt");
            File.Delete(appLog);
            string custom = Path.Combine(NewTempFolder(), "broken.sax");
            // The only kit checksum has no manifest available, so the compatibility check cannot
            // succeed.
            File.WriteAllText(custom, "<sedonaApp><schema><kit name=\"sys\" checksum=\"00000000\"/></schema></sedonaApp>");
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                // The check is called directly on the main window; the application must be
                // reported incompatible, and its compiler output goes to the application log.
                Assert.False(form.CheckIfApplicationIsCompatibleWithFirmware(custom));
                Close(form);
            });
            Assert.Contains("Missing manifest for kit sys checksum 00000000", File.ReadAllText(appLog));
        }
    }
}

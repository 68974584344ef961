/*
 * Drives the main window over BACnet MS/TP on the bus held by a shared BusFixture. Each test
 * writes a project file for the fixture's port with one or more "mac:id" device entries. It then
 * starts the form on the UI thread with message boxes auto-dismissed, presses buttons or calls
 * private members by name, and waits for table rows to reach an expected status. The job tests
 * cover statuses, discovery, ping, reset, default settings and a protocol switch. The wizard tests
 * run one device through a shared Run helper, then read the files the job wrote into the project
 * folder.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FCU_Updater.Classes;
using FCU_Updater.Widgets;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;
using static FCU_Updater.Tests.ProgramDriver;

namespace FCU_Updater.Tests
{
    /// <summary>BACnet MS/TP jobs from the main window, on the simulated bus.</summary>
    public class BacnetJobsTests : IClassFixture<BusFixture>
    {
        /// <summary>
        /// xUnit creates one BusFixture for the whole class, so every test here uses the same bus
        /// port and folder.
        /// </summary>
        readonly BusFixture fixture;

        public BacnetJobsTests(BusFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Transmission_ShowsEachDeviceStatusAndAnAbsentOneOffline()
        {
            // Five devices as mac:bacnetId; the row assertions below use the MAC as the key, and
            // the row for MAC 9 is the one expected to end OFFLINE.
            string config = WriteProject(fixture.Bus.Port, "BACnet MSTP", 99, "1:826001", "2:1002", "3:1003", "4:1004", "9:826009");
            RunOnUiThread(() =>
            {
                // Started before Start, so the dismiss timer is already ticking when the form
                // shows its first message box and the UI thread does not stay blocked on it.
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                // Waits up to 90000 ms for MAC 9 to turn OFFLINE, then for MAC 4 to show
                // BOOTLOADER. Because && short-circuits, the second wait only runs if the first
                // succeeds; on failure the message lists row 4's cell values.
                Assert.True(WaitForRow(form, "9", r => r["status"] == "OFFLINE", 90000) && WaitForRow(form, "4", r => r["status"] == "BOOTLOADER"),
                    string.Join(" ", Row(form, "4").Values));
                // Rows 1 to 3 are read directly, without their own wait, once the longer waits
                // above have passed.
                Assert.Equal("ONLINE", Row(form, "1")["status"]);
                Assert.Equal("1.5", Row(form, "1")["firmwareVersion"]);
                Assert.Equal("OK", Row(form, "1")["sedonaVirtualMachineStatus"]);
                Assert.Equal("OUTDATED", Row(form, "2")["status"]);
                Assert.Equal("NOT COMPATIBLE", Row(form, "3")["status"]);
                // After the stop, row 1, seen ONLINE above, must turn OFFLINE within 30000 ms.
                Press(form, "btn_StopTransmission");
                Assert.True(WaitForRow(form, "1", r => r["status"] == "OFFLINE", 30000));
                Close(form);
            });
        }

        [Fact]
        public void DiscoverPingResetAndDefault_KeepTheTableRefreshing()
        {
            string config = WriteProject(fixture.Bus.Port, "BACnet MSTP", 99, "1:826001");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                Assert.True(WaitForRow(form, "1", r => r["status"] == "ONLINE"));

                // The handler is registered before the press that opens the dialog. It sets the
                // timeout field to 2 and confirms through the dialog's private OK_Click handler.
                WhenOpens<DiscoverTimeoutMSTP>(dialog =>
                {
                    Get<NumericUpDown>(dialog, "nud_Timeout").Value = 2;
                    Click(dialog, "OK_Click");
                });
                Press(form, "btn_DiscoverDevices");
                // Only MAC 1 was written to the project, yet row 3 now exists with BACnet id 1003
                // and the table lists MACs 1 to 4 in this order, so discovery added the answering
                // devices.
                Assert.Equal("1003", Row(form, "3")["bacnetId"]);
                Assert.Equal(new[] { "1", "2", "3", "4" }, Get<DataGridView>(form, "devicesDataGridView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["macAddressColumn"].Value.ToString()));

                // PingDevice is private and reached through Call, which picks the method by name
                // and a single argument; row 2 is asserted right after, with no wait.
                Call(form, "PingDevice", 2);
                Assert.Equal("OUTDATED", Row(form, "2")["status"]);

                // Fetched once, so each command's check below polls the same worker instance.
                var refresh = Get<BackgroundWorker>(form, "bw_TransmissionListRefresh");
                foreach (var command in new[] { "btn_ResetDevices", "btn_DefaultSettings" })
                {
                    // Each command is sent with MAC 1 checked.
                    Check(form, "1");
                    Press(form, command);
                    // Waits up to 60000 ms for the special-commands worker to finish, then up to
                    // 5000 ms for the list-refresh worker to be busy again; the second failure
                    // message names the command.
                    Assert.True(StandIns.PumpUntil(() => !Get<BackgroundWorker>(form, "bw_SpecialCommands").IsBusy, 60000));
                    Assert.True(StandIns.PumpUntil(() => refresh.IsBusy, 5000), command + " left the table without refresh");
                }
                Close(form);
            });
        }

        [Fact]
        public void TransmissionSettings_SwitchesTheRunningProjectToModbus()
        {
            string config = WriteProject(fixture.Bus.Port, "BACnet MSTP", 99, "1:826001");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                Assert.True(WaitForRow(form, "1", r => r["status"] == "ONLINE"));
                WhenOpens<ChangeTransmissionSettings>(dialog =>
                {
                    Get<RadioButton>(dialog, "rb_ModbusRTU").Checked = true;
                    Click(dialog, "OK_Click");
                });
                Press(form, "btn_TransmissionSettings");
                // The switch is checked twice: in the in-memory project singleton and in the text
                // of the saved config file.
                Assert.Equal(MainForm.SelectedProtocol.ModbusRTU, CurrentProject.Instance.Protocol);
                Assert.Contains("Modbus RTU", File.ReadAllText(config));
                // Transmission is started again, now under Modbus, and MAC 1 must come back ONLINE
                // within 30000 ms.
                Press(form, "btn_StartTransmission");
                Assert.True(WaitForRow(form, "1", r => r["status"] == "ONLINE", 30000));
                Close(form);
            });
        }
    }

    /// <summary>The Update Wizard over BACnet MS/TP, one simulated device each.</summary>
    public class BacnetWizardTests : IClassFixture<BusFixture>
    {
        /// <summary>
        /// As in the job tests, one fixture is shared by every test in this class.
        /// </summary>
        readonly BusFixture fixture;

        public BacnetWizardTests(BusFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// This is the shared body of every wizard test. It writes a one-device project, waits for
        /// the given starting status, checks that device, runs job, then waits for statusAfter. The
        /// out parameter project returns the folder holding the config, so the caller can read what
        /// the job wrote.
        /// </summary>
        void Run(string device, string status, System.Action<MainForm> job, string statusAfter, out string project)
        {
            string config = WriteProject(fixture.Bus.Port, "BACnet MSTP", 99, device);
            project = Path.GetDirectoryName(config);
            // The MAC is the part before the colon; for example "3:1003" gives "3", which is used
            // as the row key.
            string mac = device.Split(':')[0];
            // This run gets a 600000 ms limit rather than RunOnUiThread's default of 300000 ms.
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                Assert.True(WaitForRow(form, mac, r => r["status"] == status));
                Check(form, mac);
                job(form);
                // On failure the message lists every cell value of the device's row.
                Assert.True(WaitForRow(form, mac, r => r["status"] == statusAfter), string.Join(" ", Row(form, mac).Values));
                Close(form);
            }, 600000);
        }

        [Fact]
        public void Backup_WritesTheDeviceApplication()
        {
            Run("1:826001", "ONLINE", form => RunWizard(form, "rb_BackupApplicationsFromDevices"), "ONLINE", out string project);
            // The Manual backup must equal the bus folder's default.sax text with the four
            // characters SAB1 in front.
            Assert.Equal("SAB1" + File.ReadAllText(Path.Combine(fixture.Bus.Folder, "default.sax")), Application(project, "1", "Manual"));
        }

        [Fact]
        public void CustomApplication_IsUploaded_ThenTheBackupIsRestored()
        {
            string custom = Path.Combine(NewTempFolder(), "other.sax");
            // A minimal application whose appName is "other"; that value is what the first After
            // copy must contain.
            File.WriteAllText(custom, "<sedonaApp><schema><kit name=\"sys\" checksum=\"a1b2c3d4\"/></schema><app><prop name=\"appName\" val=\"other\"/></app></sedonaApp>");
            Run("3:1003", "NOT COMPATIBLE", form =>
            {
                RunWizard(form, "rb_BackupApplicationsFromDevices");
                RunWizard(form, "rb_UploadCustomApplicationAndFirmwareOptionally", custom);
                // Selects the backup by the name part "_Manual", matching the Manual copy compared
                // below.
                SelectBackup(form, "_Manual");
                RunWizard(form, "rb_RestoreBackupToDevices");
            }, "NOT COMPATIBLE", out string project);
            // The After copies are read in order. Index 0 must hold the custom upload and index 1
            // the restored backup, which must equal the Manual copy.
            var afters = Applications(project, "3", "After");
            Assert.Contains("val=\"other\"", afters[0]);
            Assert.Equal(Application(project, "3", "Manual"), afters[1]);
        }

        [Fact]
        public void FirmwareUpload_KeepsTheApplicationRecompiled()
        {
            Run("2:1002", "OUTDATED", form => RunWizard(form, "rb_UploadFirmware"), "ONLINE", out string project);
            // The recompiled application must carry checksum e5f6a7b8, the same value as in the
            // control manifest name the firmware tests look for.
            Assert.Contains("checksum=\"e5f6a7b8\"", Application(project, "2", "After"));
        }

        [Fact]
        public void FirmwareWithDefaultApplication_BringsTheDeviceOutOfTheBootloader()
        {
            Run("4:1004", "BOOTLOADER", form => RunWizard(form, "rb_UploadFirmwareAndDefaultApplication"), "ONLINE", out string project);
            // Success is read from the log text; the count line is spelled "succedded" there, and
            // the match must be exact.
            Assert.Contains("succedded: 1, failed: 0", File.ReadAllText(Path.Combine(project, "UploadDownload.log")));
        }
    }
}

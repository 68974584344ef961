/*
 * Drives the main window over Modbus RTU on the bus held by the shared BusFixture. Each test
 * writes a project for the fixture's port with "mac:id" entries whose ids are all 0. It then
 * starts the form on the UI thread with message boxes auto-dismissed, presses buttons or calls
 * private members by name, and waits for table rows. The tests cover status display and stop, a
 * baud rate the port refuses, backup into the project folder, discovery, ping, reset, default
 * settings, and adding, removing and selecting rows. Some of them then check that the saved config
 * lists the remaining devices.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using FCU_Updater.Widgets;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;
using static FCU_Updater.Tests.ProgramDriver;

namespace FCU_Updater.Tests
{
    /// <summary>Modbus RTU jobs from the main window, on the simulated bus.</summary>
    public class ModbusJobsTests : IClassFixture<BusFixture>
    {
        /// <summary>
        /// One fixture is shared by every test in this class, so all of them use the same bus port
        /// and folder.
        /// </summary>
        readonly BusFixture fixture;

        public ModbusJobsTests(BusFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Transmission_ShowsEachDeviceStatusAndStopTurnsRowsOffline()
        {
            // Every id is 0, so the BACnet ids asserted below, such as 826001 and 1002, did not
            // come from the project file.
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0", "2:0", "3:0", "4:0", "9:0");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                // Waits for the BOOTLOADER row first, then for the OFFLINE one; the failure
                // message lists row 1's values.
                Assert.True(WaitForRow(form, "4", r => r["status"] == "BOOTLOADER") && WaitForRow(form, "9", r => r["status"] == "OFFLINE"),
                    string.Join(" ", Row(form, "1").Values));
                var online = Row(form, "1");
                Assert.Equal("1.5", online["firmwareVersion"]);
                Assert.Equal("826001", online["bacnetId"]);
                Assert.Equal("OK", online["sedonaVirtualMachineStatus"]);
                Assert.Equal("OUTDATED", Row(form, "2")["status"]);
                Assert.Equal("1002", Row(form, "2")["bacnetId"]);
                Assert.Equal("NOT COMPATIBLE", Row(form, "3")["status"]);
                Assert.Equal("BOOTLOADER", Row(form, "4")["status"]);
                // The bootloader device's version column carries a BOOT prefix.
                Assert.Equal("BOOT 1.3", Row(form, "4")["firmwareVersion"]);

                Press(form, "btn_StopTransmission");
                Assert.True(WaitForRow(form, "1", r => r["status"] == "OFFLINE", 30000));
                Close(form);
            });
        }
    
        [Fact]
        public void Transmission_PortThatCannotBeOpenedAtTheProjectsRate_KeepsTheDevices()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0", "2:0");
            // The start's check opens the port at its default rate; the refresh cannot open it at this one.
            var project = XDocument.Load(config);
            // The saved XML is edited after WriteProject and before Start, so the form loads this
            // rate.
            project.Root.Element("baudrate").Value = "76800";
            project.Save(config);
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                // transmissionStarted is a private field read by reflection; the start must
                // succeed even though the later refresh cannot open the port.
                Assert.True(Get<bool>(form, "transmissionStarted"));
                // A condition that never holds just pumps messages for 3000 ms, giving the refresh
                // time to run and fail.
                StandIns.PumpUntil(() => false, 3000);
                Check(form, "1");
                Press(form, "btn_RemoveDevice");
                // Removal must still work with the refresh failing: only MAC 2 remains in the
                // table, and the check after the form closes expects the same in the saved file.
                Assert.Equal(new[] { "2" }, Get<DataGridView>(form, "devicesDataGridView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["macAddressColumn"].Value.ToString()));
                Close(form);
            });
            Assert.Equal(new[] { "2" }, XDocument.Load(config).Root.Element("devices").Elements("device").Select(d => d.Element("macAddress").Value));
        }

        [Fact]
        public void Backup_WritesEachDeviceApplicationIntoTheProject()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0", "2:0");
            string project = Path.GetDirectoryName(config);
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                // Row 2 reaching OUTDATED shows the transmission is running before both rows are
                // checked for the wizard.
                Assert.True(WaitForRow(form, "2", r => r["status"] == "OUTDATED"));
                Check(form, "1", "2");
                RunWizard(form, "rb_BackupApplicationsFromDevices");
                Close(form);
            });

            // Exactly one folder must match Backup_*_Manual. It must hold one "mac.sab" per
            // device, each equal to SAB1 plus the default.sax text.
            string backup = Directory.GetDirectories(project, "Backup_*_Manual").Single();
            string expected = "SAB1" + File.ReadAllText(Path.Combine(fixture.Bus.Folder, "default.sax"));
            foreach (var mac in new[] { "1", "2" })
                Assert.Equal(expected, Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(backup, mac + ".sab"))));
            // The config must name that backup folder.
            Assert.Contains(Path.GetFileName(backup), File.ReadAllText(config));
            // The log must report two successes and no failure, with the count line spelled
            // "succedded".
            Assert.Contains("succedded: 2, failed: 0", File.ReadAllText(Path.Combine(project, "UploadDownload.log")));
        }
    
        [Fact]
        public void Discover_AddsTheAnsweringAddressesNotYetListed()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                // This is the live rows collection, so each assertion in the loop sees the table
                // as it is after that discovery.
                var rows = Get<DataGridView>(form, "devicesDataGridView").Rows;
                // A second discovery in the same run, after 2 was removed from the table, adds it back.
                for (int run = 0; run < 2; run++)
                {
                    if (run == 1)
                    {
                        Check(form, "2");
                        Press(form, "btn_RemoveDevice");
                        Assert.Null(Row(form, "2"));
                    }
                    WhenOpens<DiscoverRTU>(dialog =>
                    {
                        // Scans addresses 1 to 3. MAC 1 is already listed, and the exact ordered
                        // list 1, 2, 3 proves it was not added twice.
                        Get<NumericUpDown>(dialog, "nud_StartAddress").Value = 1;
                        Get<NumericUpDown>(dialog, "nud_StopAddress").Value = 3;
                        Click(dialog, "OK_Click");
                    });
                    Press(form, "btn_DiscoverDevices");
                    Assert.Equal(new[] { "1", "2", "3" }, rows.Cast<DataGridViewRow>().Select(r => r.Cells["macAddressColumn"].Value.ToString()));
                }
                // The device discovered at 3 must eventually be read as NOT COMPATIBLE.
                Assert.True(WaitForRow(form, "3", r => r["status"] == "NOT COMPATIBLE"));
                Close(form);
            });
        }

        [Fact]
        public void Ping_RefreshesItsRow()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0", "2:0", "3:0");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                // The ping runs right after the start. Row 3's status and version are then checked
                // without any wait, and the row count stays 3, so the ping added no row.
                Call(form, "PingDevice", 3);
                Assert.Equal("NOT COMPATIBLE", Row(form, "3")["status"]);
                Assert.Equal("1.6", Row(form, "3")["firmwareVersion"]);
                Assert.Equal(3, Get<DataGridView>(form, "devicesDataGridView").Rows.Count);
                Close(form);
            });
        }

        [Fact]
        public void ResetAndDefaultSettings_ReachTheDevicesAndRefreshGoesOn()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0", "3:0");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                // Before default settings device 3 reports id 1003; afterwards it must report
                // 826003, the form device 1 shows as 826001.
                Assert.True(WaitForRow(form, "3", r => r["bacnetId"] == "1003"));
                Check(form, "3");
                Press(form, "btn_DefaultSettings");
                Assert.True(WaitForRow(form, "3", r => r["bacnetId"] == "826003"));
                Check(form, "1");
                Press(form, "btn_ResetDevices");
                // The first wait accepts either OFFLINE or ONLINE after the reset; the second then
                // requires ONLINE.
                Assert.True(WaitForRow(form, "1", r => r["status"] == "OFFLINE" || r["status"] == "ONLINE"));
                Assert.True(WaitForRow(form, "1", r => r["status"] == "ONLINE"));
                Close(form);
            });
        }

        [Fact]
        public void AddRemoveAndSelect_OnARunningTransmission()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0", "4:0");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
                // MAC 2 is added through the dialog while transmission runs, and its row must then
                // be read as OUTDATED.
                WhenOpens<AddDevice>(dialog =>
                {
                    Get<TextBox>(dialog, "macAddressTextBox").Text = "2";
                    Click(dialog, "OK_Click");
                });
                Press(form, "btn_AddDevice");
                Assert.True(WaitForRow(form, "2", r => r["status"] == "OUTDATED"));
                Assert.True(WaitForRow(form, "4", r => r["status"] == "BOOTLOADER"));

                Press(form, "btn_SelectOutdated");
                // SelectOutdated checks rows 2 (OUTDATED) and 4 (BOOTLOADER) but not row 1; the
                // checked column reads as the strings "True" and "False".
                Assert.Equal(new[] { "False", "True", "True" }, new[] { "1", "2", "4" }.Select(m => Row(form, m)["checked"]));
                Press(form, "btn_SelectAll");
                Assert.All(new[] { "1", "2", "4" }, m => Assert.Equal("True", Row(form, m)["checked"]));
                Press(form, "btn_ClearSelection");
                Assert.All(new[] { "1", "2", "4" }, m => Assert.Equal("False", Row(form, m)["checked"]));

                Check(form, "4");
                Press(form, "btn_RemoveDevice");
                Assert.Null(Row(form, "4"));
                Close(form);
            });
            // After the form closes, the saved file must list MAC 1 and MAC 2 in that order: 2 was
            // added and 4 was removed.
            var macs = XDocument.Load(config).Root.Element("devices").Elements("device").Select(d => d.Element("macAddress").Value);
            Assert.Equal(new[] { "1", "2" }, macs);
        }
    }
}

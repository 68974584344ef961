using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;
using static FCU_Updater.Tests.ProgramDriver;

namespace FCU_Updater.Tests
{
    /// <summary>Modbus RTU jobs from the main window, on the simulated bus.</summary>
    public class ModbusJobsTests : IClassFixture<BusFixture>
    {
        readonly BusFixture fixture;

        public ModbusJobsTests(BusFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Transmission_ShowsEachDeviceStatusAndStopTurnsRowsOffline()
        {
            string config = WriteProject(fixture.Bus.Port, "Modbus RTU", 0, "1:0", "2:0", "3:0", "4:0", "9:0");
            RunOnUiThread(() =>
            {
                DismissMessageBoxes();
                var form = Start(config);
                Press(form, "btn_StartTransmission");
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
                Assert.Equal("BOOT 1.3", Row(form, "4")["firmwareVersion"]);

                Press(form, "btn_StopTransmission");
                Assert.True(WaitForRow(form, "1", r => r["status"] == "OFFLINE", 30000));
                Close(form);
            });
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
                Assert.True(WaitForRow(form, "2", r => r["status"] == "OUTDATED"));
                Check(form, "1", "2");
                RunWizard(form, "rb_BackupApplicationsFromDevices");
                Close(form);
            });

            string backup = Directory.GetDirectories(project, "Backup_*_Manual").Single();
            string expected = "SAB1" + File.ReadAllText(Path.Combine(fixture.Bus.Folder, "default.sax"));
            foreach (var mac in new[] { "1", "2" })
                Assert.Equal(expected, Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(backup, mac + ".sab"))));
            Assert.Contains(Path.GetFileName(backup), File.ReadAllText(config));
            Assert.Contains("succedded: 2, failed: 0", File.ReadAllText(Path.Combine(project, "UploadDownload.log")));
        }
    }
}

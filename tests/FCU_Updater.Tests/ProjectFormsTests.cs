/*
 * Tests the New Project, Open Project and Change Transmission Settings dialogs without the main
 * window. Each test builds the dialog on the UI thread, fills its controls through FormsHelper's
 * lookups by control name, and invokes OK_Click. It then checks the DialogResult, the messages the
 * dialog showed, and what ended up in config.ELDALIO or the user settings. Projects are written to
 * fresh temp folders. The user settings are shared across tests, so recent-project checks filter
 * entries by this test's folder name.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FCU_Updater.Widgets;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;

namespace FCU_Updater.Tests
{
    /// <summary>J2 New project, J3 Open project, J4 Transmission settings.</summary>
    public class ProjectFormsTests
    {
        /// <summary>
        /// The test leaves COM port and parity untouched, so the written config must hold the
        /// dialog's defaults, COM1 and None.
        /// </summary>
        [Fact]
        public void NewProject_WritesConfigAndRemembersProject()
        {
            var location = NewTempFolder();
            RunOnUiThread(() =>
            {
                var form = new NewProject();
                Get<TextBox>(form, "tb_Name").Text = "Plant";
                Get<TextBox>(form, "tb_Location").Text = location;
                Get<ComboBox>(form, "cb_Baudrate").Text = "19200";
                Get<RadioButton>(form, "rb_BacnetMSTP").Checked = true;
                Get<TextBox>(form, "tb_SoftwareBACnetID").Text = "12";
                Click(form, "OK_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            });

            // The dialog creates a folder named after the project under the location and writes
            // config.ELDALIO into it.
            var project = XDocument.Load(Path.Combine(location, "Plant", "config.ELDALIO")).Element("project");
            Assert.Equal("COM1", project.Element("comPort").Value);
            Assert.Equal("19200", project.Element("baudrate").Value);
            Assert.Equal("None", project.Element("parityBits").Value);
            Assert.Equal("12", project.Element("softwareBacnetId").Value);
            // The BACnet MSTP radio button is saved as the text "BACnet MSTP".
            Assert.Equal("BACnet MSTP", project.Element("protocol").Value);
            Assert.NotNull(project.Element("devices"));
            // Creating a project also records its folder among the recent projects and remembers
            // the location for the next new project.
            Assert.Contains(Path.Combine(location, "Plant"), Properties.Settings.Default.RecentProjects.Cast<string>());
            Assert.Equal(location, Properties.Settings.Default.NewProjectLocation);
        }

        [Fact]
        public void RecentProjects_OneEntryAProjectKeptOnDiskAndAMissingOneRemovedOnYes()
        {
            var location = NewTempFolder();
            var project = Path.Combine(location, "Recent");
            // The entries of this project, as the settings read them back from disk.
            Func<string[]> entries = () =>
            {
                // Reload reads the settings back from disk, so these checks see what was saved,
                // not the in-memory copy.
                Properties.Settings.Default.Reload();
                // Only entries under this test's temp folder count, since other projects may
                // already be in the list.
                return Properties.Settings.Default.RecentProjects.Cast<string>().Where(p => p.Contains(Path.GetFileName(location))).ToArray();
            };
            Func<OpenProject> openNewest = () =>
            {
                var open = new OpenProject();
                Get<RadioButton>(open, "rb_Recent").Checked = true;
                // The recent projects combo must show this project's name, so it is the entry the
                // dialog opens.
                Assert.Equal("Recent", Get<ComboBox>(open, "cb_RecentProjects").Text);
                Click(open, "OK_Click");
                return open;
            };
            RunOnUiThread(() =>
            {
                var form = new NewProject();
                Get<TextBox>(form, "tb_Name").Text = "Recent";
                Get<TextBox>(form, "tb_Location").Text = location;
                Click(form, "OK_Click");
                // Exactly one entry after creating the project.
                Assert.Equal(new[] { project }, entries());

                Assert.Equal(DialogResult.OK, openNewest().DialogResult);
                // Opening an existing project keeps a single entry instead of adding a duplicate.
                Assert.Equal(new[] { project }, entries());

                // Deleting the project folder makes the next open fail.
                Directory.Delete(project, true);
                var messages = DismissMessageBoxes();
                // Opening the missing project must not end in OK, and the dialog must ask about
                // removing it from the list.
                Assert.NotEqual(DialogResult.OK, openNewest().DialogResult);
                Assert.Contains(messages, m => m.Contains("remove it from the recent projects list"));
                // After that question the entry is gone from the settings saved on disk.
                Assert.Empty(entries());
            });
        }

        /// <summary>
        /// Both cases must show the given message, and the dialog must leave the location empty.
        /// </summary>
        [Theory]
        [InlineData("", "Project Name empty")]
        [InlineData("a/b:c", "forbidden sign /")]
        public void NewProject_BadNameIsRefusedAndNothingIsWritten(string name, string error)
        {
            var location = NewTempFolder();
            RunOnUiThread(() =>
            {
                var form = new NewProject();
                Get<TextBox>(form, "tb_Name").Text = name;
                Get<TextBox>(form, "tb_Location").Text = location;
                var messages = DismissMessageBoxes();
                Click(form, "OK_Click");
                Assert.Contains(messages, m => m.Contains(error));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            });
            // Nothing, neither folder nor file, may be created for a refused name.
            Assert.Empty(Directory.GetFileSystemEntries(location));
        }

        [Fact]
        public void OpenProject_ReadsSettingsDevicesAndBackups()
        {
            var folder = NewTempFolder();
            var config = Path.Combine(folder, "config.ELDALIO");
            // The second device has an empty MAC address; the test expects only the first device
            // to be read.
            new XElement("project",
                new XElement("comPort", "COM3"), new XElement("baudrate", "38400"), new XElement("parityBits", "Even"),
                new XElement("softwareBacnetId", "7"), new XElement("protocol", "BACnet MSTP"),
                new XElement("devices",
                    Device("FCU", "1.4", "5", "826005"),
                    Device("FCU", "1.5", "", "0")),
                new XElement("backups", new XElement("backup", "Backup_1"))).Save(config);
            Directory.CreateDirectory(Path.Combine(folder, "Backup_1"));
            // Each backup folder holds its own config listing the devices backed up and the path
            // of each application file.
            new XElement("devices", new XElement("device",
                new XElement("macAddress", "5"), new XElement("bacnetId", "826005"),
                new XElement("firmwareVersion", "1.4"), new XElement("appPath", "5.sab")))
                .Save(Path.Combine(folder, "Backup_1", "Backup_1.ELDALIO"));
            File.WriteAllText(Path.Combine(folder, "Backup_1", "5.sab"), "SAB1");

            RunOnUiThread(() =>
            {
                // This constructor reads the given config directly, without showing the dialog.
                var open = new OpenProject(config, false);
                Assert.Equal("COM3", open.ComPort);
                Assert.Equal(38400u, open.Baudrate);
                Assert.Equal("Even", open.ParityBits);
                Assert.Equal(7, open.SoftwareBacnetId);
                // A project written with "BACnet MSTP" is read back as protocol index 1.
                Assert.Equal(1, open.SelectedProtocol);
                // The project name is taken from the folder's name, not from the file.
                Assert.Equal(Path.GetFileName(folder), open.ProjectName);
                var device = Assert.Single(open.ListOfDevices);
                Assert.Equal("5", device.MacAddress);
                Assert.Equal(826005u, device.DeviceBacnetId);
                var backup = Assert.Single(open.BackupList);
                Assert.Equal(5, backup.macAddress);
                // The backup's version comes from the device's firmwareVersion, 1.4, parsed into a
                // Version.
                Assert.Equal(new Version(1, 4), backup.backups["Backup_1"].Value);
            });
        }

        [Fact]
        public void TransmissionSettings_LoadsAndWritesBack()
        {
            var config = WriteConfig(includeProtocol: true);
            RunOnUiThread(() =>
            {
                var form = new ChangeTransmissionSettings(config);
                Assert.Equal("COM1", Get<ComboBox>(form, "cb_ComPort").Text);
                Assert.Equal("9600", Get<ComboBox>(form, "cb_Baudrate").Text);
                // The "Modbus RTU" protocol in the file selects the Modbus RTU radio button.
                Assert.True(Get<RadioButton>(form, "rb_ModbusRTU").Checked);

                Get<ComboBox>(form, "cb_ComPort").Text = "COM2";
                Get<ComboBox>(form, "cb_Baudrate").Text = "115200";
                Get<RadioButton>(form, "rb_BacnetMSTP").Checked = true;
                Get<TextBox>(form, "tb_SoftwareBACnetID").Text = "3";
                // OK must write the changed port, baud rate, protocol and software BACnet ID back
                // into the same file.
                Click(form, "OK_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            });

            var project = XDocument.Load(config).Element("project");
            Assert.Equal("COM2", project.Element("comPort").Value);
            Assert.Equal("115200", project.Element("baudrate").Value);
            Assert.Equal("3", project.Element("softwareBacnetId").Value);
            Assert.Equal("BACnet MSTP", project.Element("protocol").Value);
        }

        [Fact]
        public void TransmissionSettings_FileMissingAnElementIsReportedAndClosed()
        {
            var config = WriteConfig(includeProtocol: false);
            RunOnUiThread(() =>
            {
                var messages = DismissMessageBoxes();
                // The constructor itself reports the missing protocol element and disposes the
                // form, so the test never shows it.
                var form = new ChangeTransmissionSettings(config);
                Assert.Contains(messages, m => m.Contains("Failed to read data"));
                Assert.True(form.IsDisposed);
            });
        }

        static XElement Device(string name, string version, string mac, string bacnetId) =>
            new XElement("device", new XElement("name", name), new XElement("firmwareVersion", version),
                new XElement("macAddress", mac), new XElement("bacnetId", bacnetId));

        static string WriteConfig(bool includeProtocol)
        {
            var config = Path.Combine(NewTempFolder(), "config.ELDALIO");
            new XElement("project",
                new XElement("comPort", "COM1"), new XElement("baudrate", "9600"), new XElement("parityBits", "None"),
                new XElement("softwareBacnetId", "0"), includeProtocol ? new XElement("protocol", "Modbus RTU") : null,
                new XElement("devices"), new XElement("backups")).Save(config);
            return config;
        }
    }
}

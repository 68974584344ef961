using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using FCU_Updater.Classes;
using FCU_Updater.Widgets;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;

namespace FCU_Updater.Tests
{
    /// <summary>
    /// Drives the main window as a user does: its buttons and the dialogs they open. Runs on the
    /// test UI thread.
    /// </summary>
    static class ProgramDriver
    {
        public static string WriteProject(string comPort, string protocol, short softwareBacnetId, params string[] macAndBacnetIds)
        {
            string folder = Path.Combine(NewTempFolder(), "Project");
            Directory.CreateDirectory(folder);
            string config = Path.Combine(folder, "config.ELDALIO");
            new XElement("project",
                new XElement("comPort", comPort), new XElement("baudrate", "115200"), new XElement("parityBits", "None"),
                new XElement("softwareBacnetId", softwareBacnetId), new XElement("protocol", protocol),
                new XElement("devices", macAndBacnetIds.Select(d => new XElement("device",
                    new XElement("name", "FCU"), new XElement("firmwareVersion", "0.0"),
                    new XElement("macAddress", d.Split(':')[0]), new XElement("bacnetId", d.Split(':')[1])))),
                new XElement("backups")).Save(config);
            return config;
        }

        /// <summary>Once a dialog of type T is open, acts on it (from a UI timer, inside its modal loop).</summary>
        public static void WhenOpens<T>(Action<T> act) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                act(dialog);
            };
            timer.Start();
        }

        /// <summary>Starts the main window and opens the project through the Open Project dialog.</summary>
        public static MainForm Start(string config)
        {
            // As at a fresh start of the program: no project yet.
            CurrentProject.Instance.ProjectName = null;
            CurrentProject.Instance.ProjectFolder = null;
            var form = new MainForm();
            form.Show();
            Assert.True(StandIns.PumpUntil(() => Get<bool>(form, "necessaryFilesAvailable"), 60000), "the firmware check did not finish");
            WhenOpens<OpenProject>(dialog =>
            {
                Get<RadioButton>(dialog, "rb_Open").Checked = true;
                Get<TextBox>(dialog, "tb_ProjectName").Text = config;
                Click(dialog, "OK_Click");
            });
            Click(form, "btn_OpenProject_Click");
            return form;
        }

        public static void Press(MainForm form, string button)
        {
            Call(form, button + "_Click", Get<Button>(form, button), EventArgs.Empty);
        }

        /// <summary>The table's row of a device: name, BACnet ID, VM status, firmware, status.</summary>
        public static Dictionary<string, string> Row(MainForm form, string mac)
        {
            var grid = Get<DataGridView>(form, "devicesDataGridView");
            var row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Convert.ToString(r.Cells["macAddressColumn"].Value) == mac);
            if (row == null)
                return null;
            return grid.Columns.Cast<DataGridViewColumn>().ToDictionary(c => c.Name.Replace("Column", ""), c => Convert.ToString(row.Cells[c.Index].Value));
        }

        public static bool WaitForRow(MainForm form, string mac, Func<Dictionary<string, string>, bool> condition, int timeoutMs = 60000)
        {
            return StandIns.PumpUntil(() => { var row = Row(form, mac); return row != null && condition(row); }, timeoutMs);
        }

        public static void Check(MainForm form, params string[] macs)
        {
            foreach (DataGridViewRow row in Get<DataGridView>(form, "devicesDataGridView").Rows)
                row.Cells["checkedColumn"].Value = macs.Contains(Convert.ToString(row.Cells["macAddressColumn"].Value));
        }

        /// <summary>
        /// Runs the Update Wizard on the checked devices with the option the radio button names;
        /// returns when the upload window has closed, which it does by itself once the run has ended.
        /// The question whether to cancel comes only when the test cancels the run.
        /// </summary>
        public static void RunWizard(MainForm form, string option, string customApplication = null, bool cancelled = false)
        {
            WhenOpens<UploadFormFCU>(dialog =>
            {
                if (customApplication != null)
                    WhenOpens<ApplicationPathChooser>(chooser =>
                    {
                        Get<TextBox>(chooser, "tb_ApplicationPath").Text = customApplication;
                        Click(chooser, "OK_Click");
                    });
                Get<RadioButton>(dialog, option).Checked = true;
                Click(dialog, "OK_Click");
            });
            Press(form, "btn_UpdateWizard");
            lock (Shown)
                Assert.Equal(cancelled, Shown.Any(text => text.Contains("cancel the update")));
            Assert.True(form.Enabled, "the main window stayed disabled");
        }

        /// <summary>The device's application in each backup of that kind in the project, oldest first.</summary>
        public static string[] Applications(string project, string mac, string kind) =>
            Directory.GetDirectories(project, "Backup_*_" + kind).OrderBy(d => d).Select(d => File.ReadAllText(Path.Combine(d, mac + ".sab"))).ToArray();

        /// <summary>The device's application in the project's one backup of that kind.</summary>
        public static string Application(string project, string mac, string kind) => Applications(project, mac, kind).Single();

        /// <summary>Chooses in the global backup combo the backup whose name ends with kind, as a user does before a restore.</summary>
        public static void SelectBackup(MainForm form, string kind)
        {
            var global = Get<ComboBox>(form, "cb_GlobalBackupTimestamp");
            global.SelectedItem = global.Items.Cast<string>().Single(b => b.EndsWith(kind));
        }

        /// <summary>Closes the main window, which must not throw, and waits until its workers have stopped.</summary>
        public static void Close(MainForm form)
        {
            // Stopping the transmission also lets go of the BACnet client's serial port.
            if (Get<bool>(form, "transmissionStarted"))
                Press(form, "btn_StopTransmission");
            foreach (var name in new[] { "bw_TransmissionListRefresh", "bw_ReadUSB" })
            {
                var worker = Get<BackgroundWorker>(form, name);
                worker.CancelAsync();
                StandIns.PumpUntil(() => !worker.IsBusy, 30000);
            }
            int caught = Caught.Count;
            form.Close();
            lock (Caught)
                Assert.True(Caught.Count == caught, "closing the main window threw: " + string.Join("\n", Caught.Skip(caught)));
        }
    }

    /// <summary>The update server with everything downloaded, and the bus with its simulated devices.</summary>
    public class BusFixture : IDisposable
    {
        readonly UpdateServerStandIn server;
        internal readonly BusStandIn Bus;

        public BusFixture() : this(null)
        {
        }

        protected BusFixture(string usb)
        {
            server = new UpdateServerStandIn();
            StandIns.ClearUserData();
            var done = new ManualResetEvent(false);
            new FirmwareChecker().PerformFirmwareCheck((s, e) => done.Set(), false);
            done.WaitOne(60000);
            Bus = new BusStandIn(usb);
        }

        public void Dispose()
        {
            Bus.Dispose();
            server.Dispose();
        }
    }

    /// <summary>The bus fixture with a device plugged into USB: an FCU, an FCU in the bootloader, an LP.</summary>
    public sealed class UsbFcuFixture : BusFixture { public UsbFcuFixture() : base("fcu") { } }
    public sealed class UsbBootFixture : BusFixture { public UsbBootFixture() : base("boot") { } }
    public sealed class UsbLpFixture : BusFixture { public UsbLpFixture() : base("lp") { } }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.BACnet;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using FCU_Updater.Classes;

namespace FCU_Updater.Widgets
{
    /// <summary>
    /// Looks for devices on the bus and closes itself when done. Modbus RTU: reads register 0 of
    /// every address in the range, and keeps the addresses that answer. BACnet MS/TP: sends Who-Is
    /// and waits the timeout while the main form's I-Am handler counts the answers here.
    /// </summary>
    public partial class DiscoverForm : Form
    {
        private EVMEMEX.Modbus.Modbus modbus;
        private byte startAddress;
        private byte stopAddress;
        private BacnetClient bacnetClient;
        private int foundDevices = 0;
        private BackgroundWorker bw_Discover = new BackgroundWorker();

        public List<byte> ListOfFoundModbusDevices { get; private set; }

        public DiscoverForm(EVMEMEX.Modbus.Modbus modbus, byte start, byte stop)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            ListOfFoundModbusDevices = new List<byte>();
            this.modbus = modbus;
            startAddress = start;
            stopAddress = stop;
            bw_Discover.DoWork += DiscoverModbus;
            progressBar.Maximum = stop - start + 1;
            Shown += (s, e) => bw_Discover.RunWorkerAsync();
        }

        public DiscoverForm(BacnetClient client, int timeout)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            ListOfFoundModbusDevices = new List<byte>();
            bacnetClient = client;
            bw_Discover.DoWork += DiscoverBacnet;
            progressBar.Maximum = Math.Max(1, timeout / 100);
            Shown += (s, e) => bw_Discover.RunWorkerAsync();
        }

        /// <summary>
        /// Runs the discovery and disposes the form once it has closed: a closed discovery is
        /// finished, and the main form starts the next one only when this one is disposed.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            DialogResult result = base.ShowDialog();
            Dispose();
            return result;
        }

        /// <summary>
        /// Counts one more I-Am answer. Called from the BACnet receive thread.
        /// </summary>
        public void IncrementFoundDevices()
        {
            int found = Interlocked.Increment(ref foundDevices);
            ShowFoundDevices(found);
        }

        private void DiscoverModbus(object sender, DoWorkEventArgs e)
        {
            CurrentProject project = CurrentProject.Instance;
            Parity parity = ((MainForm)Application.OpenForms[0]).GetParity(project.ParityBits);
            short[] registers = new short[1];
            for (int address = startAddress; address <= stopAddress && !bw_Discover.CancellationPending; address++)
            {
                if ((modbus.serialPortOpen || modbus.Open(project.ComPort, (int)project.Baudrate, 8, parity, StopBits.One, 1000)) &&
                    modbus.SendFc3((byte)address, 0, 1, ref registers))
                {
                    ListOfFoundModbusDevices.Add((byte)address);
                    ShowFoundDevices(ListOfFoundModbusDevices.Count);
                }
                ShowProgress(address - startAddress + 1);
            }
            CloseWhenDone();
        }

        private void DiscoverBacnet(object sender, DoWorkEventArgs e)
        {
            try
            {
                bacnetClient.WhoIs();
            }
            catch (Exception ex)
            {
                MessageLogger.LogMessageFromApplication("Discover BACnet devices: " + Environment.NewLine + ex.ToString());
                Debug.WriteLine(ex.ToString());
            }
            for (int step = 1; step <= progressBar.Maximum && !bw_Discover.CancellationPending; step++)
            {
                Thread.Sleep(100);
                ShowProgress(step);
            }
            CloseWhenDone();
        }

        private void ShowFoundDevices(int found)
        {
            RunOnForm(() => lbl_FoundDevices.Text = string.Format("Found devices: {0}", found));
        }

        private void ShowProgress(int value)
        {
            RunOnForm(() => progressBar.Value = Math.Min(value, progressBar.Maximum));
        }

        private void CloseWhenDone()
        {
            RunOnForm(() => DialogResult = DialogResult.OK);
        }

        private void RunOnForm(Action action)
        {
            try
            {
                if (IsHandleCreated && !IsDisposed)
                    BeginInvoke(action);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            bw_Discover.CancelAsync();
            DialogResult = DialogResult.Cancel;
        }
    }
}

// Stand-in for EVMEMEX.USBHid.USBHid, the maker's Windows HID library. There is no USB device on these
// machines and no way to make a virtual HID device, so the reports go over loopback TCP to the device
// stand-in (stubs/FcuSimulator), 65 bytes each way (report ID, then 64 bytes). The port is taken from
// the environment variable FCU_USB_PORT (default 47800).
//
// A watch thread connects whenever the device is listening and notices when the connection drops; it
// raises the arrived and removed events, as a Windows device-change notice would, on the UI thread of
// the control whose handle RegisterHandle gave, until that window is destroyed. Received reports are
// raised as OnDataRecieved on a background thread, a fresh 65-byte array each.
using System;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace EVMEMEX.USBHid
{
    public class USBHid
    {
        public const int DefaultPort = 47800;
        private const int WatchIntervalMs = 250;

        public int VendorId { get; set; }
        public int ProductId { get; set; }

        public event EventHandler OnDeviceArrived;
        public event EventHandler OnDeviceRemoved;
        public event EventHandler OnSpecifiedDeviceArrived;
        public event EventHandler OnSpecifiedDeviceRemoved;
        public event DataRecievedEventHandler OnDataRecieved;

        /// <summary>The attached device; null while none is there.</summary>
        public SpecifiedDevice SpecifiedDevice { get; private set; }

        private readonly int port;
        private Control control;
        private readonly ManualResetEvent handleRegistered = new ManualResetEvent(false);
        private Thread watch;
        private volatile bool windowGone;

        public USBHid()
        {
            int configured;
            port = int.TryParse(Environment.GetEnvironmentVariable("FCU_USB_PORT"), out configured) ? configured : DefaultPort;
        }

        /// <summary>Starts watching for the device; an attached one is announced as arrived.</summary>
        public void CheckDevicePresent()
        {
            if (watch != null)
                return;
            watch = new Thread(Watch) { IsBackground = true, Name = "USB watch" };
            watch.Start();
        }

        /// <summary>Device-change notices come from the watch thread, so window messages need nothing.</summary>
        public void ParseMessages(ref Message m)
        {
        }

        public void RegisterHandle(IntPtr handle)
        {
            control = Control.FromHandle(handle);
            // Notices go to that window: once it is gone, the device is let go for another one.
            control.HandleDestroyed += (s, e) =>
            {
                if (control.RecreatingHandle)
                    return;
                windowGone = true;
                // Closed off the UI thread: the watch thread may be blocked reading this socket.
                SpecifiedDevice device = SpecifiedDevice;
                if (device != null)
                    ThreadPool.QueueUserWorkItem(state => device.Close());
            };
            handleRegistered.Set();
        }

        private void Watch()
        {
            while (!windowGone)
            {
                TcpClient client = new TcpClient();
                try
                {
                    client.Connect("127.0.0.1", port);
                }
                catch (SocketException)
                {
                    client.Close();
                    Thread.Sleep(WatchIntervalMs);
                    continue;
                }
                var device = new SpecifiedDevice(client);
                SpecifiedDevice = device;
                if (windowGone)
                    device.Close();
                Raise(OnDeviceArrived);
                Raise(OnSpecifiedDeviceArrived);
                byte[] report;
                while ((report = device.Receive()) != null)
                {
                    OnDataRecieved?.Invoke(this, new DataRecievedEventArgs(report));
                }
                if (SpecifiedDevice == device)
                    SpecifiedDevice = null;
                device.Close();
                Raise(OnSpecifiedDeviceRemoved);
                Raise(OnDeviceRemoved);
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler == null || windowGone)
                return;
            handleRegistered.WaitOne();
            try
            {
                control.BeginInvoke(handler, this, EventArgs.Empty);
            }
            catch (Exception)
            {
                // The window is gone: nobody listens any more.
            }
        }
    }

    /// <summary>The attached device: reports go out with SendData.</summary>
    public class SpecifiedDevice
    {
        private readonly TcpClient client;
        private readonly NetworkStream stream;

        internal SpecifiedDevice(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        public int OutputReportLength
        {
            get { return 65; }
        }

        /// <summary>Sends one output report; throws when the device is gone.</summary>
        public void SendData(byte[] data)
        {
            byte[] report = new byte[OutputReportLength];
            Array.Copy(data, report, Math.Min(data.Length, report.Length));
            lock (stream)
                stream.Write(report, 0, report.Length);
        }

        /// <summary>The next input report, or null when the connection dropped.</summary>
        internal byte[] Receive()
        {
            byte[] report = new byte[OutputReportLength];
            int read = 0;
            try
            {
                while (read < report.Length)
                {
                    int count = stream.Read(report, read, report.Length - read);
                    if (count <= 0)
                        return null;
                    read += count;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return report;
        }

        internal void Close()
        {
            client.Close();
        }
    }
}

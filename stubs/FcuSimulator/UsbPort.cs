// Part of the device stand-in (stubs/FcuSimulator): the one device plugged into USB, reached over
// loopback TCP by the USBHid stand-in (stubs/Links/USBHid.cs) with 65-byte reports. It answers the
// reports of shared/docs/PROTOCOL.md §4.2, prints console text ([1] = 0x01, 's', length, ASCII) about
// what it does, and echoes SOX datagrams. When it reboots it drops the connection and listens again a
// moment later, as a re-enumerating USB device does.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FcuSimulator
{
    class UsbPort
    {
        const int ReportLength = 65;
        const int RebootMs = 1000;
        const int SoxChunk = 62;

        readonly Device device;
        readonly int port;
        TcpClient client;
        NetworkStream stream;
        readonly MemoryStream soxDatagram = new MemoryStream();
        volatile bool rebooting;

        public UsbPort(Device device, int port)
        {
            this.device = device;
            this.port = port;
            device.Console += SendConsole;
            device.Rebooted += () => rebooting = true;
        }

        public void Start()
        {
            new Thread(Serve) { IsBackground = true, Name = "usb" }.Start();
        }

        void Serve()
        {
            while (true)
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                client = listener.AcceptTcpClient();
                listener.Stop();
                stream = client.GetStream();
                Program.Log("usb: connected");
                rebooting = false;
                device.Print(string.Format("Device {0} ready, firmware {1}{2}", device.Mac, device.VersionText, device.Bootloader ? " (bootloader)" : ""));
                byte[] report = new byte[ReportLength];
                while (!rebooting && ReadReport(report))
                {
                    try
                    {
                        Answer(report);
                    }
                    catch (Exception e)
                    {
                        Program.Log("usb: " + e.Message);
                    }
                }
                client.Close();
                Program.Log(rebooting ? "usb: rebooting" : "usb: host closed");
                if (rebooting)
                    Thread.Sleep(RebootMs);
            }
        }

        bool ReadReport(byte[] report)
        {
            int read = 0;
            try
            {
                while (read < report.Length)
                {
                    int count = stream.Read(report, read, report.Length - read);
                    if (count <= 0)
                        return false;
                    read += count;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        void Answer(byte[] report)
        {
            byte code = report[1];
            if (Program.Verbose && code != 0x04)
                Program.Log(string.Format("usb report 0x{0:X2}", code));
            switch (code)
            {
                case 0x02:
                    {
                        uint address = BitConverter.ToUInt32(report, 2);
                        int length = report[6] & 0x7F;
                        if ((report[6] & 0x80) != 0)
                        {
                            byte[] reply = Reply(0x02);
                            Array.Copy(report, 2, reply, 2, 5);
                            for (int i = 0; i < length && i < 58; i++)
                            {
                                ushort register = device.Register((int)(address + i) / 2);
                                reply[7 + i] = (address + i) % 2 == 0 ? (byte)register : (byte)(register >> 8);
                            }
                            Send(reply);
                        }
                        else if (address == 0 && length == 2)
                        {
                            // A command that reboots the device (its Rebooted event set the flag) gets no reply.
                            if (device.Command(report[7] | report[8] << 8) && !rebooting)
                                Send(Reply(0x02));
                        }
                        break;
                    }
                case 0xA5:
                    device.EnterBootloader();
                    rebooting = true;
                    break;
                case 0x03:
                    device.OpenImage();
                    break;
                case 0x04:
                    device.WriteImage(BitConverter.ToInt32(report, 3), report, 7, Math.Min((int)report[2], 32));
                    break;
                case 0x11:
                    device.BootImage();
                    rebooting = true;
                    break;
                case 0x6E:
                    {
                        byte[] reply = Reply(0x6E);
                        BitConverter.GetBytes(device.FileSize(Name(report, 2))).CopyTo(reply, 2);
                        Send(reply);
                        break;
                    }
                case 0x66:
                    {
                        byte[] reply = Reply(0x66);
                        reply[2] = (byte)(device.OpenFile((char)report[2], Name(report, 3)) ? 0 : 1);
                        Send(reply);
                        break;
                    }
                case 0x67:
                    {
                        byte[] reply = Reply(0x67);
                        byte[] data = device.ReadFile(BitConverter.ToUInt32(report, 2), report[6]);
                        reply[2] = (byte)(data == null ? 1 : 0);
                        if (data != null)
                        {
                            reply[3] = (byte)data.Length;
                            data.CopyTo(reply, 4);
                        }
                        Send(reply);
                        break;
                    }
                case 0x68:
                    {
                        byte[] reply = Reply(0x68);
                        int count = Math.Min((int)report[6], ReportLength - 7);
                        reply[2] = (byte)(device.WriteFile(BitConverter.ToInt32(report, 2), report, 7, count) ? 0 : 1);
                        Send(reply);
                        break;
                    }
                case 0x69:
                    device.CloseFile();
                    break;
                case 0x70:
                    Sox(report);
                    break;
            }
        }

        /// <summary>Collects a SOX datagram from its chunks and echoes it back the same way.</summary>
        void Sox(byte[] report)
        {
            bool more = report[2] == (0x80 | SoxChunk);
            int length = more ? SoxChunk : Math.Min((int)report[2], SoxChunk);
            soxDatagram.Write(report, 3, length);
            if (more)
                return;
            byte[] datagram = soxDatagram.ToArray();
            soxDatagram.SetLength(0);
            for (int offset = 0; offset < datagram.Length; offset += SoxChunk)
            {
                int count = Math.Min(SoxChunk, datagram.Length - offset);
                byte[] reply = Reply(0x70);
                reply[2] = (byte)(datagram.Length - offset > SoxChunk ? 0x80 | SoxChunk : count);
                Array.Copy(datagram, offset, reply, 3, count);
                Send(reply);
            }
        }

        static string Name(byte[] report, int start)
        {
            int end = Array.IndexOf(report, (byte)0, start);
            return Encoding.ASCII.GetString(report, start, (end < 0 ? report.Length : end) - start);
        }

        static byte[] Reply(byte code)
        {
            byte[] reply = new byte[ReportLength];
            reply[1] = code;
            return reply;
        }

        void SendConsole(string text)
        {
            byte[] ascii = Encoding.ASCII.GetBytes(text);
            for (int offset = 0; offset < ascii.Length; offset += 61)
            {
                byte[] reply = Reply(0x01);
                reply[2] = (byte)'s';
                reply[3] = (byte)Math.Min(61, ascii.Length - offset);
                Array.Copy(ascii, offset, reply, 4, reply[3]);
                Send(reply);
            }
        }

        void Send(byte[] report)
        {
            try
            {
                lock (this)
                    stream?.Write(report, 0, report.Length);
            }
            catch (Exception)
            {
                // The host is gone.
            }
        }
    }
}

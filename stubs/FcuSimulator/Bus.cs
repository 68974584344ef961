// Part of the device stand-in (stubs/FcuSimulator): its end of the serial bus. Reads the pty, cuts
// the byte stream into Modbus RTU requests (a silence ends a frame, as on a real line) or MS/TP frames
// (told apart by the MS/TP preamble 55 FF), and answers those addressed to one of its devices. The custom function encodings are those of
// stubs/Links/Modbus.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO.BACnet;
using EVMEMEX.Modbus;

namespace FcuSimulator
{
    partial class Bus
    {
        /// <summary>
        /// A gap of more than 50 ms between reads drops any unfinished bytes; Modbus RTU itself
        /// ends a frame after a silence of 3.5 character times, which is far shorter at usual baud
        /// rates.
        /// </summary>
        const int SilenceMs = 50;

        readonly string path;
        readonly Dictionary<byte, Device> devices;
        FileStream line;
        readonly List<byte> pending = new List<byte>();

        public Bus(string path, IEnumerable<Device> devices)
        {
            this.path = path;
            this.devices = devices.ToDictionary(d => d.Mac);
        }

        public void Start()
        {
            line = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            new Thread(ReadLoop) { IsBackground = true, Name = "bus" }.Start();
        }

        void ReadLoop()
        {
            byte[] chunk = new byte[512];
            DateTime lastByte = DateTime.MinValue;
            while (true)
            {
                int read = line.Read(chunk, 0, chunk.Length);
                if (read <= 0)
                {
                    Thread.Sleep(10);
                    continue;
                }
                if ((DateTime.Now - lastByte).TotalMilliseconds > SilenceMs)
                    pending.Clear();
                lastByte = DateTime.Now;
                pending.AddRange(chunk.Take(read));
                Parse();
            }
        }

        void Parse()
        {
            while (pending.Count >= 4)
            {
                if (pending[0] == 0x55 && pending[1] == 0xFF)
                {
                    Mstp.MstpFrame mstp = Mstp.Take(pending);
                    if (mstp == null)
                        return;
                    AnswerMstp(mstp);
                    continue;
                }
                int length = ModbusRequestLength();
                if (length < 0)
                {
                    // An unknown function code only drops one byte, with no reply. A Modbus server
                    // would answer exception code 1 to it.
                    pending.RemoveAt(0);
                    continue;
                }
                if (length == 0 || pending.Count < length)
                    return;
                byte[] frame = pending.Take(length).ToArray();
                if (!ModbusRtu.CrcIsValid(frame, length))
                {
                    pending.RemoveAt(0);
                    continue;
                }
                pending.RemoveRange(0, length);
                AnswerModbus(frame);
            }
        }

        /// <summary>The whole request's length; 0 while more bytes are needed to tell; -1 for no known function.</summary>
        int ModbusRequestLength()
        {
            Func<int, int, int> counted = (countAt, fixedPart) => pending.Count > countAt ? fixedPart + pending[countAt] + 2 : 0;
            switch (pending[1])
            {
                case 3: return 8;
                case 16: return counted(6, 7);
                case Modbus.FcEnterBootloader:
                case Modbus.FcJump:
                case Modbus.FcCloseFile: return 4;
                case Modbus.FcFirmwareBlock: return counted(8, 9);
                case Modbus.FcFileSize: return counted(2, 3);
                case Modbus.FcOpenFile: return counted(3, 4);
                case Modbus.FcReadFile: return 9;
                case Modbus.FcWriteFile: return counted(6, 7);
                default: return -1;
            }
        }

        void AnswerModbus(byte[] frame)
        {
            Device device;
            if (!devices.TryGetValue(frame[0], out device))
                return;
            byte function = frame[1];
            byte[] answer = null;
            switch (function)
            {
                case 3:
                    {
                        // The count is not bounded here. A Modbus server refuses a read of more
                        // than 125 registers with exception code 3.
                        int start = frame[2] << 8 | frame[3], count = frame[4] << 8 | frame[5];
                        answer = new byte[1 + count * 2];
                        answer[0] = (byte)(count * 2);
                        for (int i = 0; i < count; i++)
                        {
                            ushort value = device.Register(start + i);
                            answer[1 + i * 2] = (byte)(value >> 8);
                            answer[2 + i * 2] = (byte)value;
                        }
                        break;
                    }
                case 16:
                    {
                        int start = frame[2] << 8 | frame[3];
                        // Only start address 0 is accepted, and only the first value is used,
                        // whatever quantity the request names. A Modbus server writes every
                        // register named.
                        int value = frame[7] << 8 | frame[8];
                        if (start == 0 && device.Command(value))
                            answer = frame.Skip(2).Take(4).ToArray();
                        break;
                    }
                case Modbus.FcEnterBootloader:
                    device.PrepareJump();
                    answer = new byte[1];
                    break;
                case Modbus.FcJump:
                    device.Jump();
                    answer = new byte[1];
                    break;
                case Modbus.FcFirmwareBlock:
                    {
                        uint offset = Modbus.GetUInt32(frame, 2);
                        if (device.WriteImage(offset, frame, 9, frame[8]))
                            answer = new byte[] { 4, frame[2], frame[3], frame[4], frame[5] };
                        break;
                    }
                case Modbus.FcFileSize:
                    {
                        int size = device.FileSize(Encoding.ASCII.GetString(frame, 3, frame[2]));
                        if (size > 0)
                        {
                            answer = new byte[5];
                            answer[0] = 4;
                            Modbus.PutUInt32(answer, 1, (uint)size);
                        }
                        break;
                    }
                case Modbus.FcOpenFile:
                    if (device.OpenFile((char)frame[2], Encoding.ASCII.GetString(frame, 4, frame[3])))
                        answer = new byte[1];
                    break;
                case Modbus.FcReadFile:
                    {
                        byte[] data = device.ReadFile(Modbus.GetUInt32(frame, 2), frame[6]);
                        if (data != null)
                            answer = new[] { (byte)data.Length }.Concat(data).ToArray();
                        break;
                    }
                case Modbus.FcWriteFile:
                    if (device.WriteFile(Modbus.GetUInt32(frame, 2), frame, 7, frame[6]))
                        answer = new byte[1];
                    break;
                case Modbus.FcCloseFile:
                    device.CloseFile();
                    answer = new byte[1];
                    break;
            }
            if (Program.Verbose)
                Program.Log(string.Format("modbus {0} fc {1}: {2}", frame[0], function, answer == null ? "refused" : "ok"));
            // Every refusal gets exception code 4, whatever its cause, whereas Modbus chooses the
            // code by cause.
            byte[] reply = answer != null
                ? ModbusRtu.Frame(frame[0], function, answer)
                : ModbusRtu.Frame(frame[0], (byte)(function | 0x80), new byte[] { 4 });
            Write(reply);
        }

        public void Write(byte[] data)
        {
            lock (line)
            {
                line.Write(data, 0, data.Length);
                line.Flush();
            }
        }
    }
}

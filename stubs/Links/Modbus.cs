// Stand-in for EVMEMEX.Modbus, the maker's Modbus RTU master library, which is not in the sources and
// not served by any registry. Written from the program's calls alone: a plain Modbus RTU master over
// System.IO.Ports.SerialPort (address, function, data, CRC-16; the answer is checked for address,
// function, CRC and exception responses).
//
// FC3 and FC16 are standard. The custom functions are encoded as below; the device stand-in
// (stubs/FcuSimulator) answers the same encodings. Multi-byte numbers are big-endian. Every custom
// answer is [address, function, n, n data bytes, CRC]; an exception answer is
// [address, function | 0x80, code, CRC].
//   FC90  (0x5A) [ ]                                      prepare the jump (enter or leave the bootloader)
//   FC100 (0x64) [ ]                                      jump: application -> bootloader, or bootloader -> boot the written image
//   FC104 (0x68) [offset u32][count u16][n][regs]        firmware image block (bootloader only); answer: offset u32
//   FC74  (0x4A) [n][name]                                size of a file; answer: size u32
//   FC65  (0x41) [mode char][n][name]                     open a file for 'r' or 'w'
//   FC66  (0x42) [offset u32][count u8]                   read from the open file; answer: the bytes
//   FC67  (0x43) [offset u32][count u8][data]             write to the open file
//   FC68  (0x44) [ ]                                      close the open file
using System;
using System.IO.Ports;
using System.Text;

namespace EVMEMEX.Modbus
{
    public class Modbus
    {
        internal const byte FcEnterBootloader = 90;
        internal const byte FcJump = 100;
        internal const byte FcFirmwareBlock = 104;
        internal const byte FcFileSize = 74;
        internal const byte FcOpenFile = 65;
        internal const byte FcReadFile = 66;
        internal const byte FcWriteFile = 67;
        internal const byte FcCloseFile = 68;

        private SerialPort port;
        private readonly object busLock = new object();

        public bool serialPortOpen
        {
            get { return port != null && port.IsOpen; }
        }

        public bool Open(string portName, int baudRate, int dataBits, Parity parity, StopBits stopBits, int timeout)
        {
            try
            {
                Close();
                port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
                port.ReadTimeout = timeout;
                port.WriteTimeout = timeout;
                port.Open();
                return true;
            }
            catch (Exception)
            {
                port = null;
                return false;
            }
        }

        public void Close()
        {
            try
            {
                if (port != null && port.IsOpen)
                    port.Close();
            }
            catch (Exception) { }
            port = null;
        }

        public bool SendFc3(byte address, ushort start, ushort registers, ref short[] values)
        {
            byte[] answer = Transact(address, 3, new byte[] { (byte)(start >> 8), (byte)start, (byte)(registers >> 8), (byte)registers });
            if (answer == null || answer.Length < 1 + registers * 2)
                return false;
            if (values == null || values.Length < registers)
                values = new short[registers];
            for (int i = 0; i < registers; i++)
                values[i] = (short)((answer[1 + i * 2] << 8) | answer[2 + i * 2]);
            return true;
        }

        public bool SendFc16(byte address, ushort start, ushort registers, short[] values)
        {
            byte[] data = new byte[5 + registers * 2];
            data[0] = (byte)(start >> 8); data[1] = (byte)start;
            data[2] = (byte)(registers >> 8); data[3] = (byte)registers;
            data[4] = (byte)(registers * 2);
            for (int i = 0; i < registers; i++)
            {
                data[5 + i * 2] = (byte)(values[i] >> 8);
                data[6 + i * 2] = (byte)values[i];
            }
            return Transact(address, 16, data) != null;
        }

        public bool SendFc90(byte address)
        {
            return Transact(address, FcEnterBootloader, new byte[0]) != null;
        }

        public bool SendFc100(byte address)
        {
            return Transact(address, FcJump, new byte[0]) != null;
        }

        public bool SendFc104(byte address, uint start, ushort count, short[] values)
        {
            byte[] data = new byte[7 + count * 2];
            PutUInt32(data, 0, start);
            data[4] = (byte)(count >> 8); data[5] = (byte)count;
            data[6] = (byte)(count * 2);
            for (int i = 0; i < count; i++)
            {
                data[7 + i * 2] = (byte)(values[i] >> 8);
                data[8 + i * 2] = (byte)values[i];
            }
            return Transact(address, FcFirmwareBlock, data) != null;
        }

        public int SendFc74(byte address, string fileName)
        {
            byte[] answer = Transact(address, FcFileSize, Name(null, fileName));
            if (answer == null || answer.Length < 5)
                return -1;
            return (int)GetUInt32(answer, 1);
        }

        public bool SendFcOpenFile(byte address, char mode, string fileName)
        {
            return Transact(address, FcOpenFile, Name(mode, fileName)) != null;
        }

        public bool SendReadFile(byte address, uint position, byte length, ref byte[] data)
        {
            byte[] request = new byte[5];
            PutUInt32(request, 0, position);
            request[4] = length;
            byte[] answer = Transact(address, FcReadFile, request);
            if (answer == null || answer[0] != length)
                return false;
            if (data == null || data.Length < length)
                data = new byte[length];
            Array.Copy(answer, 1, data, 0, length);
            return true;
        }

        public bool SendFcWriteFile(byte address, uint position, byte length, byte[] data)
        {
            byte[] request = new byte[5 + length];
            PutUInt32(request, 0, position);
            request[4] = length;
            Array.Copy(data, 0, request, 5, length);
            return Transact(address, FcWriteFile, request) != null;
        }

        public bool SendFcCloseFile(byte address)
        {
            return Transact(address, FcCloseFile, new byte[0]) != null;
        }

        private static byte[] Name(char? mode, string fileName)
        {
            byte[] name = Encoding.ASCII.GetBytes(fileName);
            int head = mode.HasValue ? 2 : 1;
            byte[] data = new byte[head + name.Length];
            if (mode.HasValue)
                data[0] = (byte)mode.Value;
            data[head - 1] = (byte)name.Length;
            name.CopyTo(data, head);
            return data;
        }

        /// <summary>
        /// Sends one request and returns the answer's data after the function code (for FC3 and the
        /// custom functions: the byte count, then the bytes), or null on a timeout, a bad frame or
        /// an exception answer.
        /// </summary>
        private byte[] Transact(byte address, byte function, byte[] data)
        {
            lock (busLock)
            {
                if (!serialPortOpen)
                    return null;
                try
                {
                    port.DiscardInBuffer();
                    byte[] request = ModbusRtu.Frame(address, function, data);
                    port.Write(request, 0, request.Length);

                    byte[] head = ReadExactly(2);
                    if ((head[1] & 0x7F) != function)
                        return null;
                    int rest;
                    byte[] body;
                    if ((head[1] & 0x80) != 0)
                        rest = 1;
                    else if (function == 16)
                        rest = 4;
                    else
                    {
                        byte[] count = ReadExactly(1);
                        body = new byte[1 + count[0]];
                        body[0] = count[0];
                        Array.Copy(ReadExactly(count[0]), 0, body, 1, count[0]);
                        return Check(address, head, body, ReadExactly(2));
                    }
                    body = ReadExactly(rest);
                    byte[] answer = Check(address, head, body, ReadExactly(2));
                    return (head[1] & 0x80) != 0 ? null : answer;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        private static byte[] Check(byte address, byte[] head, byte[] body, byte[] crc)
        {
            byte[] frame = new byte[head.Length + body.Length + 2];
            head.CopyTo(frame, 0);
            body.CopyTo(frame, head.Length);
            crc.CopyTo(frame, head.Length + body.Length);
            if (head[0] != address || !ModbusRtu.CrcIsValid(frame, frame.Length))
                return null;
            return body;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
                read += port.Read(buffer, read, count - read);
            return buffer;
        }

        internal static void PutUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        internal static uint GetUInt32(byte[] buffer, int offset)
        {
            return (uint)(buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3]);
        }
    }

    /// <summary>RTU framing shared with the device stand-in.</summary>
    internal static class ModbusRtu
    {
        public static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        public static bool CrcIsValid(byte[] frame, int length)
        {
            if (length < 4)
                return false;
            ushort crc = Crc16(frame, length - 2);
            return frame[length - 2] == (byte)crc && frame[length - 1] == (byte)(crc >> 8);
        }

        public static byte[] Frame(byte address, byte function, byte[] data)
        {
            byte[] frame = new byte[data.Length + 4];
            frame[0] = address;
            frame[1] = function;
            data.CopyTo(frame, 2);
            ushort crc = Crc16(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }
    }
}

// Part of the System.IO.BACnet stand-in (see Bacnet.cs): MS/TP framing, NPDU/APDU headers and the
// BACnet tag encoding, shared with the device stand-in (stubs/FcuSimulator).
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System.IO.BACnet
{
    /// <summary>MS/TP frames: 55 FF, type, destination, source, length (2), header CRC, data, data CRC (2).</summary>
    internal static class Mstp
    {
        internal class MstpFrame
        {
            public byte Type;
            public byte Destination;
            public byte Source;
            public byte[] Data;
        }

        public static byte HeaderCrc(byte data, byte crc)
        {
            int value = crc ^ data;
            value = value ^ (value << 1) ^ (value << 2) ^ (value << 3) ^ (value << 4) ^ (value << 5) ^ (value << 6) ^ (value << 7);
            return (byte)((value & 0xFE) ^ ((value >> 8) & 1));
        }

        public static ushort DataCrc(byte data, ushort crc)
        {
            int low = (crc & 0xFF) ^ data;
            return (ushort)((crc >> 8) ^ (low << 8) ^ (low << 3) ^ (low << 12) ^ (low >> 4) ^ (low & 0x0F) ^ ((low & 0x0F) << 7));
        }

        public static byte[] Frame(byte type, byte destination, byte source, byte[] data)
        {
            var frame = new List<byte> { 0x55, 0xFF, type, destination, source, (byte)(data.Length >> 8), (byte)data.Length };
            byte header = 0xFF;
            for (int i = 2; i < 7; i++)
                header = HeaderCrc(frame[i], header);
            frame.Add((byte)~header);
            if (data.Length > 0)
            {
                ushort crc = 0xFFFF;
                foreach (byte b in data)
                    crc = DataCrc(b, crc);
                crc = (ushort)~crc;
                frame.AddRange(data);
                frame.Add((byte)crc);
                frame.Add((byte)(crc >> 8));
            }
            return frame.ToArray();
        }

        /// <summary>
        /// Takes the first whole, valid frame off the front of the buffer, dropping bytes that can't
        /// start one; null when more bytes are needed.
        /// </summary>
        public static MstpFrame Take(List<byte> buffer)
        {
            while (true)
            {
                int start = 0;
                while (start + 1 < buffer.Count && !(buffer[start] == 0x55 && buffer[start + 1] == 0xFF))
                    start++;
                buffer.RemoveRange(0, start);
                if (buffer.Count < 8)
                    return null;
                byte header = 0xFF;
                for (int i = 2; i < 8; i++)
                    header = HeaderCrc(buffer[i], header);
                if (header != 0x55)
                {
                    buffer.RemoveRange(0, 2);
                    continue;
                }
                int length = buffer[5] << 8 | buffer[6];
                int total = 8 + (length > 0 ? length + 2 : 0);
                if (buffer.Count < total)
                    return null;
                var frame = new MstpFrame { Type = buffer[2], Destination = buffer[3], Source = buffer[4], Data = buffer.Skip(8).Take(length).ToArray() };
                if (length > 0)
                {
                    ushort crc = 0xFFFF;
                    for (int i = 8; i < total; i++)
                        crc = DataCrc(buffer[i], crc);
                    if (crc != 0xF0B8)
                    {
                        buffer.RemoveRange(0, 2);
                        continue;
                    }
                }
                buffer.RemoveRange(0, total);
                return frame;
            }
        }
    }

    internal static class Apdu
    {
        public const byte ConfirmedRequest = 0x00;
        public const byte Unconfirmed = 0x10;
        public const byte SimpleAck = 0x20;
        public const byte ComplexAck = 0x30;
        public const byte Error = 0x50;
        public const byte MaxApdu480 = 0x03;

        public const byte ServiceIAm = 0;
        public const byte ServiceWhoIs = 8;
        public const byte ServiceAtomicReadFile = 6;
        public const byte ServiceAtomicWriteFile = 7;
        public const byte ServiceReadProperty = 12;
        public const byte ServiceWriteProperty = 15;

        /// <summary>A local NPDU: version 1, control (bit 2: a reply is expected), then the APDU.</summary>
        public static byte[] Npdu(bool expectingReply, byte[] apdu)
        {
            return new byte[] { 0x01, (byte)(expectingReply ? 0x04 : 0x00) }.Concat(apdu).ToArray();
        }

        /// <summary>The APDU of a local NPDU; null for a network-layer message or a routed one.</summary>
        public static byte[] FromNpdu(byte[] npdu)
        {
            // Control bits 0x80 (network-layer message), 0x20 (destination network present) and
            // 0x08 (source network present) make this stub drop the NPDU. The library's NPDU
            // decoder parses those fields instead.
            if (npdu.Length < 3 || npdu[0] != 0x01 || (npdu[1] & 0xA8) != 0)
                return null;
            return npdu.Skip(2).ToArray();
        }
    }

    /// <summary>Writes BACnet tags: application tags carry their type, context tags a number.</summary>
    internal class TagWriter
    {
        private readonly List<byte> bytes = new List<byte>();

        public TagWriter Byte(byte value)
        {
            bytes.Add(value);
            return this;
        }

        private void Tag(int number, bool context, int length)
        {
            // Only the four-bit tag number and the one- and two-byte length forms are written. Tag
            // numbers above 14 and lengths over 65535 don't get the extended encodings that the
            // library's encoder produces.
            byte first = (byte)((number << 4) | (context ? 0x08 : 0) | (length < 5 ? length : 5));
            bytes.Add(first);
            if (length >= 5 && length < 254)
                bytes.Add((byte)length);
            else if (length >= 254)
                bytes.AddRange(new byte[] { 254, (byte)(length >> 8), (byte)length });
        }

        private static byte[] Unsigned(uint value)
        {
            if (value < 0x100) return new[] { (byte)value };
            if (value < 0x10000) return new[] { (byte)(value >> 8), (byte)value };
            if (value < 0x1000000) return new[] { (byte)(value >> 16), (byte)(value >> 8), (byte)value };
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static byte[] Signed(int value)
        {
            if (value >= -128 && value < 128) return new[] { (byte)value };
            if (value >= -32768 && value < 32768) return new[] { (byte)(value >> 8), (byte)value };
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static byte[] ObjectId(BacnetObjectId id)
        {
            uint value = ((uint)id.type << 22) | (id.instance & 0x3FFFFF);
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private TagWriter Put(int number, bool context, byte[] content)
        {
            Tag(number, context, content.Length);
            bytes.AddRange(content);
            return this;
        }

        public TagWriter ContextUnsigned(int number, uint value) => Put(number, true, Unsigned(value));
        public TagWriter ContextSigned(int number, int value) => Put(number, true, Signed(value));
        public TagWriter ContextObjectId(int number, BacnetObjectId id) => Put(number, true, ObjectId(id));

        public TagWriter Opening(int number)
        {
            bytes.Add((byte)((number << 4) | 0x0E));
            return this;
        }

        public TagWriter Closing(int number)
        {
            bytes.Add((byte)((number << 4) | 0x0F));
            return this;
        }

        /// <summary>An application-tagged value: bool, uint, int, string, byte[], BacnetObjectId or an enum (Enumerated).</summary>
        public TagWriter ApplicationValue(object value)
        {
            if (value is bool)
            {
                bytes.Add((byte)(0x10 | ((bool)value ? 1 : 0)));
                return this;
            }
            if (value is Enum)
                return Put(9, false, Unsigned(Convert.ToUInt32(value)));
            if (value is uint || value is ushort || value is byte)
                return Put(2, false, Unsigned(Convert.ToUInt32(value)));
            if (value is int || value is short)
                return Put(3, false, Signed(Convert.ToInt32(value)));
            if (value is string)
                return Put(7, false, new byte[] { 0 }.Concat(Encoding.UTF8.GetBytes((string)value)).ToArray());
            if (value is byte[])
                return Put(6, false, (byte[])value);
            if (value is BacnetObjectId)
                return Put(12, false, ObjectId((BacnetObjectId)value));
            throw new ArgumentException("No BACnet encoding for " + value);
        }

        public byte[] ToArray() => bytes.ToArray();
    }

    /// <summary>Reads BACnet tags written as by TagWriter.</summary>
    internal class TagReader
    {
        private readonly byte[] bytes;
        private int position;

        public TagReader(byte[] bytes, int position = 0)
        {
            this.bytes = bytes;
            this.position = position;
        }

        public bool AtEnd => position >= bytes.Length;

        /// <summary>Reads a tag header: its number, whether it is a context tag, and its length (-1 opening, -2 closing).</summary>
        public void Tag(out int number, out bool context, out int length)
        {
            byte first = bytes[position++];
            number = first >> 4;
            if (number == 15)
                number = bytes[position++];
            context = (first & 0x08) != 0;
            int lvt = first & 0x07;
            if (context && lvt == 6) { length = -1; return; }
            if (context && lvt == 7) { length = -2; return; }
            if (!context && number == 1) { length = lvt; return; }
            length = lvt;
            // A 254 marker is followed by a two-byte length. The 255 marker of the four-byte form
            // is not recognised, so it is taken here as a length of 255.
            if (lvt == 5)
            {
                length = bytes[position++];
                if (length == 254)
                {
                    length = bytes[position] << 8 | bytes[position + 1];
                    position += 2;
                }
            }
        }

        private uint Unsigned(int length)
        {
            uint value = 0;
            for (int i = 0; i < length; i++)
                value = value << 8 | bytes[position++];
            return value;
        }

        private int Signed(int length)
        {
            int value = (sbyte)bytes[position++];
            for (int i = 1; i < length; i++)
                value = value << 8 | bytes[position++];
            return value;
        }

        /// <summary>A context-tagged unsigned (or object id, as its raw number) with the given number.</summary>
        public uint ContextUnsigned(int expected)
        {
            int number, length;
            bool context;
            Tag(out number, out context, out length);
            if (!context || number != expected)
                throw new InvalidDataException("Context tag " + expected + " expected");
            return Unsigned(length);
        }

        public BacnetObjectId ContextObjectId(int expected)
        {
            uint value = ContextUnsigned(expected);
            return new BacnetObjectId((BacnetObjectTypes)(value >> 22), value & 0x3FFFFF);
        }

        /// <summary>Skips tags up to and past the opening tag with the given number.</summary>
        public void SkipUntilOpening(int expected)
        {
            while (!AtEnd)
            {
                int number, length;
                bool context;
                Tag(out number, out context, out length);
                if (context && length == -1 && number == expected)
                    return;
                if (length > 0 && !(!context && number == 1))
                    position += length;
            }
            throw new InvalidDataException("Opening tag " + expected + " expected");
        }

        /// <summary>The application-tagged values up to and past the closing tag with the given number.</summary>
        public IList<BacnetValue> ApplicationValuesUntilClosing(int expected)
        {
            var values = new List<BacnetValue>();
            while (!AtEnd)
            {
                if (bytes[position] == (byte)((expected << 4) | 0x0F))
                {
                    position++;
                    return values;
                }
                values.Add(new BacnetValue(ApplicationValue()));
            }
            return values;
        }

        public object ApplicationValue()
        {
            int number, length;
            bool context;
            Tag(out number, out context, out length);
            switch (context ? -1 : number)
            {
                case 0: return null;
                case 1: return length != 0;
                case 2: return Unsigned(length);
                case 3: return Signed(length);
                case 9: return Unsigned(length);
                case 6:
                    {
                        byte[] data = bytes.Skip(position).Take(length).ToArray();
                        position += length;
                        return data;
                    }
                case 7:
                    {
                        // The character-set byte is skipped and the rest is decoded as UTF-8,
                        // whatever set that byte names. The library's decoder also handles other
                        // character sets.
                        string text = Encoding.UTF8.GetString(bytes, position + 1, length - 1);
                        position += length;
                        return text;
                    }
                case 12:
                    {
                        uint value = Unsigned(length);
                        return new BacnetObjectId((BacnetObjectTypes)(value >> 22), value & 0x3FFFFF);
                    }
                // Real, Double, Bit String, Date and Time application tags, which the library
                // decodes, throw here. So does any context tag, because a context tag maps to case
                // -1.
                default:
                    throw new InvalidDataException("Unsupported tag " + number);
            }
        }
    }
}

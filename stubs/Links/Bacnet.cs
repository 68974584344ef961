// Stand-in for the parts of the System.IO.BACnet library that the program calls; no registry serves
// that library. Written from the program's calls and the BACnet frame and tag rules: NPDU and APDU
// encoding of ReadProperty, WriteProperty, Who-Is, I-Am, AtomicReadFile and AtomicWriteFile, with
// Simple/Complex ACK and Error, invoke ids, timeout and retries, carried in MS/TP frames (preamble,
// header CRC, data CRC) over SerialPort.
//
// Left out: MS/TP token passing. The program, a master at its source address, sends each request as
// a BACnetDataExpectingReply frame at once, and the answering station replies straight away; the
// device stand-in (stubs/FcuSimulator) sends its I-Am answers right after a Who-Is. No segmentation.
//
// The two vendor properties of the controllers are numbered in the proprietary range:
// MYPROP_SEDONA_VM_STATUS = 5000 and MYPROP_MODBUS_REG_0 = 5001; the device stand-in uses the same.
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace System.IO.BACnet
{
    /// <summary>
    /// Only the members the program uses are declared here; the library's enumerations list every
    /// standard object type and property.
    /// </summary>
    public enum BacnetObjectTypes : uint
    {
        OBJECT_DEVICE = 8,
        OBJECT_FILE = 10,
    }

    public enum BacnetPropertyIds : uint
    {
        PROP_FILE_SIZE = 42,
        PROP_FIRMWARE_REVISION = 44,
        PROP_MODEL_NAME = 70,
        PROP_OBJECT_NAME = 77,
        MYPROP_SEDONA_VM_STATUS = 5000,
        MYPROP_MODBUS_REG_0 = 5001,
    }

    public enum BacnetSegmentations
    {
        SEGMENTATION_BOTH = 0,
        SEGMENTATION_TRANSMIT = 1,
        SEGMENTATION_RECEIVE = 2,
        SEGMENTATION_NONE = 3,
    }

    public enum BacnetMaxSegments : byte
    {
        MAX_SEG0 = 0x00,
        MAX_SEG2 = 0x10,
        MAX_SEG4 = 0x20,
        MAX_SEG8 = 0x30,
        MAX_SEG16 = 0x40,
        MAX_SEG32 = 0x50,
        MAX_SEG64 = 0x60,
        MAX_SEG65 = 0x70,
    }

    public class BacnetAddress
    {
        public BacnetAddressTypes type;
        public ushort net;
        public byte[] adr;

        public BacnetAddress(BacnetAddressTypes type, ushort net, byte[] adr)
        {
            this.type = type;
            this.net = net;
            this.adr = adr;
        }

        /// <summary>The MS/TP MAC address in decimal.</summary>
        public override string ToString()
        {
            return adr != null && adr.Length > 0 ? adr[0].ToString() : "";
        }
    }

    public struct BacnetObjectId
    {
        public BacnetObjectTypes type;
        public uint instance;

        public BacnetObjectId(BacnetObjectTypes type, uint instance)
        {
            this.type = type;
            this.instance = instance;
        }
    }

    /// <summary>
    /// Unlike the library's BacnetValue, this one has no application tag field.
    /// WritePropertyRequest therefore relies on TagWriter.ApplicationValue to pick the tag from the
    /// runtime type of Value: a uint is written as Unsigned, an int as Signed, and an enum as
    /// Enumerated.
    /// </summary>
    public struct BacnetValue
    {
        public object Value;

        public BacnetValue(object value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value == null ? "" : Value.ToString();
        }
    }

    /// <summary>MS/TP data link over a serial port.</summary>
    public class BacnetMstpProtocolTransport
    {
        internal const byte FrameDataExpectingReply = 5;
        internal const byte FrameDataNotExpectingReply = 6;
        internal const byte Broadcast = 0xFF;

        private readonly string portName;
        private readonly int baudRate;
        private readonly byte sourceAddress;
        private SerialPort port;
        private Thread receiver;
        private volatile bool running;

        /// <summary>
        /// StateLogging is stored but never read in this stub. The library uses it to log its MS/TP
        /// master state machine.
        /// </summary>
        public bool StateLogging { get; set; }

        /// <summary>A frame for this station or a broadcast: its source and its NPDU.</summary>
        internal event Action<byte, byte[]> FrameReceived;

        /// <summary>
        /// maxMaster and maxInfoFrames are ignored here, since this transport passes no token. The
        /// library's MS/TP transport uses them for its master state machine.
        /// </summary>
        public BacnetMstpProtocolTransport(string portName, int baudRate, short sourceAddress, byte maxMaster, byte maxInfoFrames)
        {
            this.portName = portName;
            this.baudRate = baudRate;
            this.sourceAddress = (byte)sourceAddress;
        }

        internal void Start()
        {
            port = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
            port.ReadTimeout = 100;
            port.Open();
            running = true;
            receiver = new Thread(Receive) { IsBackground = true, Name = "MS/TP receive" };
            receiver.Start();
        }

        internal void Send(byte destination, bool expectingReply, byte[] npdu)
        {
            byte[] frame = Mstp.Frame(expectingReply ? FrameDataExpectingReply : FrameDataNotExpectingReply, destination, sourceAddress, npdu);
            lock (this)
                port.Write(frame, 0, frame.Length);
        }

        internal void Close()
        {
            running = false;
            try
            {
                if (port != null && port.IsOpen)
                    port.Close();
            }
            catch (Exception) { }
        }

        private void Receive()
        {
            var pending = new List<byte>();
            byte[] chunk = new byte[512];
            while (running)
            {
                int read;
                try
                {
                    read = port.Read(chunk, 0, chunk.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    if (!running)
                        return;
                    Thread.Sleep(50);
                    continue;
                }
                pending.AddRange(chunk.Take(read));
                Mstp.MstpFrame frame;
                while ((frame = Mstp.Take(pending)) != null)
                {
                    if ((frame.Destination == sourceAddress || frame.Destination == Broadcast) && frame.Data.Length > 0)
                        FrameReceived?.Invoke(frame.Source, frame.Data);
                }
            }
        }
    }

    public class BacnetClient : IDisposable
    {
        public delegate void WhoIsHandler(BacnetClient sender, BacnetAddress adr, int low_limit, int high_limit);
        public delegate void IamHandler(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id);

        public event WhoIsHandler OnWhoIs;
        public event IamHandler OnIam;

        /// <summary>
        /// ProposedWindowSize and MaxSegments are set by callers but never read in this stub, which
        /// sends no segmented messages. The library uses both when it segments requests and
        /// answers.
        /// </summary>
        public byte ProposedWindowSize { get; set; }
        public int Retries { get; set; }
        public int Timeout { get; set; }
        public BacnetMaxSegments MaxSegments { get; set; }

        private readonly BacnetMstpProtocolTransport transport;
        private readonly object requestLock = new object();
        private byte invokeId;
        private byte waitingSource;
        private byte waitingInvokeId;
        private byte[] answer;
        private readonly AutoResetEvent answered = new AutoResetEvent(false);

        public BacnetClient(BacnetMstpProtocolTransport transport, int timeout, int retries)
        {
            this.transport = transport;
            Timeout = timeout;
            Retries = retries;
        }

        public static BacnetMaxSegments GetSegmentsCount(byte maxSegments)
        {
            if (maxSegments == 0) return BacnetMaxSegments.MAX_SEG0;
            if (maxSegments <= 2) return BacnetMaxSegments.MAX_SEG2;
            if (maxSegments <= 4) return BacnetMaxSegments.MAX_SEG4;
            if (maxSegments <= 8) return BacnetMaxSegments.MAX_SEG8;
            if (maxSegments <= 16) return BacnetMaxSegments.MAX_SEG16;
            if (maxSegments <= 32) return BacnetMaxSegments.MAX_SEG32;
            if (maxSegments <= 64) return BacnetMaxSegments.MAX_SEG64;
            return BacnetMaxSegments.MAX_SEG65;
        }

        public void Start()
        {
            transport.FrameReceived += OnFrame;
            transport.Start();
        }

        public void Dispose()
        {
            transport.FrameReceived -= OnFrame;
            transport.Close();
        }

        /// <summary>Who-Is to every station; the answers come as OnIam.</summary>
        public void WhoIs(int lowLimit = -1, int highLimit = -1)
        {
            var apdu = new TagWriter();
            apdu.Byte(Apdu.Unconfirmed).Byte(Apdu.ServiceWhoIs);
            if (lowLimit >= 0 && highLimit >= 0)
                apdu.ContextUnsigned(0, (uint)lowLimit).ContextUnsigned(1, (uint)highLimit);
            transport.Send(BacnetMstpProtocolTransport.Broadcast, false, Apdu.Npdu(false, apdu.ToArray()));
        }

        public bool ReadPropertyRequest(BacnetAddress adr, BacnetObjectId objectId, BacnetPropertyIds propertyId, out IList<BacnetValue> valueList)
        {
            valueList = null;
            var request = new TagWriter().ContextObjectId(0, objectId).ContextUnsigned(1, (uint)propertyId);
            byte[] ack = Confirmed(adr, Apdu.ServiceReadProperty, request.ToArray());
            if (ack == null)
                return false;
            var reader = new TagReader(ack);
            reader.SkipUntilOpening(3);
            valueList = reader.ApplicationValuesUntilClosing(3);
            return true;
        }

        public bool WritePropertyRequest(BacnetAddress adr, BacnetObjectId objectId, BacnetPropertyIds propertyId, IEnumerable<BacnetValue> values)
        {
            var request = new TagWriter().ContextObjectId(0, objectId).ContextUnsigned(1, (uint)propertyId).Opening(3);
            foreach (BacnetValue value in values)
                request.ApplicationValue(value.Value);
            request.Closing(3);
            return Confirmed(adr, Apdu.ServiceWriteProperty, request.ToArray()) != null;
        }

        /// <summary>AtomicReadFile, stream access. Null when the device did not answer or refused.</summary>
        internal byte[] AtomicReadFile(BacnetAddress adr, BacnetObjectId objectId, int position, uint count, out bool endOfFile)
        {
            endOfFile = false;
            var request = new TagWriter().ApplicationValue(objectId).Opening(0).ApplicationValue(position).ApplicationValue(count).Closing(0);
            byte[] ack = Confirmed(adr, Apdu.ServiceAtomicReadFile, request.ToArray());
            if (ack == null)
                return null;
            var reader = new TagReader(ack);
            endOfFile = (bool)reader.ApplicationValue();
            reader.SkipUntilOpening(0);
            reader.ApplicationValue();
            return (byte[])reader.ApplicationValue();
        }

        /// <summary>AtomicWriteFile, stream access.</summary>
        internal bool AtomicWriteFile(BacnetAddress adr, BacnetObjectId objectId, int position, byte[] data)
        {
            var request = new TagWriter().ApplicationValue(objectId).Opening(0).ApplicationValue(position).ApplicationValue(data).Closing(0);
            return Confirmed(adr, Apdu.ServiceAtomicWriteFile, request.ToArray()) != null;
        }

        /// <summary>
        /// Sends a confirmed request and waits for its answer, Timeout ms a try, Retries tries. Returns
        /// the service data of a Complex ACK (empty for a Simple ACK), or null on an Error, Reject,
        /// Abort or no answer.
        /// </summary>
        private byte[] Confirmed(BacnetAddress adr, byte service, byte[] serviceData)
        {
            lock (requestLock)
            {
                byte id = invokeId++;
                byte[] apdu = new byte[] { Apdu.ConfirmedRequest, Apdu.MaxApdu480, id, service }.Concat(serviceData).ToArray();
                byte[] npdu = Apdu.Npdu(true, apdu);
                for (int attempt = 0; attempt < Math.Max(1, Retries); attempt++)
                {
                    answer = null;
                    waitingSource = adr.adr[0];
                    waitingInvokeId = id;
                    answered.Reset();
                    transport.Send(adr.adr[0], true, npdu);
                    if (answered.WaitOne(Timeout))
                    {
                        byte[] reply = answer;
                        int type = reply[0] >> 4;
                        if (type == 2)
                            return new byte[0];
                        if (type == 3)
                            return reply.Skip(3).ToArray();
                        return null;
                    }
                }
                return null;
            }
        }

        private void OnFrame(byte source, byte[] npdu)
        {
            byte[] apdu = Apdu.FromNpdu(npdu);
            if (apdu == null || apdu.Length < 2)
                return;
            int type = apdu[0] >> 4;
            if (type == 1)
            {
                var address = new BacnetAddress(BacnetAddressTypes.MSTP, 0, new[] { source });
                var reader = new TagReader(apdu, 2);
                // A Who-Is is reported to OnWhoIs with -1, -1 whatever range it carries. The
                // library decodes the request's low and high limits and passes them on.
                if (apdu[1] == Apdu.ServiceIAm)
                {
                    var device = (BacnetObjectId)reader.ApplicationValue();
                    uint maxApdu = (uint)reader.ApplicationValue();
                    uint segmentation = (uint)reader.ApplicationValue();
                    uint vendor = (uint)reader.ApplicationValue();
                    OnIam?.Invoke(this, address, device.instance, maxApdu, (BacnetSegmentations)segmentation, (ushort)vendor);
                }
                else if (apdu[1] == Apdu.ServiceWhoIs)
                    OnWhoIs?.Invoke(this, address, -1, -1);
            }
            else if (type >= 2 && apdu.Length >= 3 && source == waitingSource && apdu[1] == waitingInvokeId)
            {
                answer = apdu;
                answered.Set();
            }
        }
    }

    /// <summary>File transfers over AtomicReadFile / AtomicWriteFile, stream access. Errors are thrown.</summary>
    public class FileTransfers
    {
        private const int ChunkSize = 400;

        public bool Cancel { get; set; }

        /// <summary>FILE_SIZE of a file object, or -1 when it can't be read.</summary>
        public static int ReadFileSize(BacnetClient comm, BacnetAddress adr, BacnetObjectId objectId)
        {
            IList<BacnetValue> values;
            if (!comm.ReadPropertyRequest(adr, objectId, BacnetPropertyIds.PROP_FILE_SIZE, out values) || values.Count == 0)
                return -1;
            return Convert.ToInt32(values[0].Value);
        }

        public void DownloadFileByBlocking(BacnetClient comm, BacnetAddress adr, BacnetObjectId objectId, string filename, Action<int> progress)
        {
            using (var file = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                int position = 0;
                bool endOfFile = false;
                while (!endOfFile && !Cancel)
                {
                    byte[] data = comm.AtomicReadFile(adr, objectId, position, ChunkSize, out endOfFile);
                    if (data == null)
                        throw new IOException("Couldn't read the file at position " + position);
                    file.Write(data, 0, data.Length);
                    position += data.Length;
                    progress?.Invoke(position);
                }
            }
        }

        public void UploadFileByBlocking(BacnetClient comm, BacnetAddress adr, BacnetObjectId objectId, string filename, Action<int> progress, ref bool result)
        {
            result = false;
            byte[] content = File.ReadAllBytes(filename);
            int position = 0;
            while (position < content.Length)
            {
                if (Cancel)
                    return;
                byte[] data = content.Skip(position).Take(ChunkSize).ToArray();
                if (!comm.AtomicWriteFile(adr, objectId, position, data))
                    throw new IOException("The device refused the file at position " + position);
                position += data.Length;
                progress?.Invoke(position);
            }
            result = true;
        }
    }
}

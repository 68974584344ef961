// Part of the device stand-in (stubs/FcuSimulator): the BACnet MS/TP side of the bus. Each device is
// an MS/TP station at its MAC with a DEVICE object (its instance, or 826000 + MAC while unset) and two
// FILE objects: FILE 0 takes a firmware image in the bootloader, and the device boots it by itself once
// the writes stop; FILE 1 is app.sab (FILE_SIZE and reads: the one SAVE_APPLICATION made; writes: a
// new application, stored when the device resets). The encodings are those of stubs/Links.
using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.Linq;
using System.Threading;

namespace FcuSimulator
{
    partial class Bus
    {
        const int ImageIdleBootMs = 2000;
        const uint WildcardInstance = 0x3FFFFF;
        readonly Dictionary<byte, Timer> imageTimers = new Dictionary<byte, Timer>();

        void AnswerMstp(Mstp.MstpFrame frame)
        {
            byte[] apdu = Apdu.FromNpdu(frame.Data);
            if (apdu == null || apdu.Length < 2 || (frame.Type != BacnetMstpProtocolTransport.FrameDataExpectingReply && frame.Type != BacnetMstpProtocolTransport.FrameDataNotExpectingReply))
                return;
            // The Who-Is range limits are not read, so every device answers each Who-Is. A BACnet
            // device answers only when its instance lies in the range given.
            if (apdu[0] == Apdu.Unconfirmed && apdu[1] == Apdu.ServiceWhoIs)
            {
                foreach (Device each in devices.Values)
                {
                    Thread.Sleep(20);
                    byte[] iam = new TagWriter().Byte(Apdu.Unconfirmed).Byte(Apdu.ServiceIAm)
                        .ApplicationValue(new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, BacnetInstance(each)))
                        .ApplicationValue(480u).ApplicationValue(BacnetSegmentations.SEGMENTATION_NONE).ApplicationValue(0u).ToArray();
                    SendMstp(BacnetMstpProtocolTransport.Broadcast, each.Mac, iam);
                }
                return;
            }
            Device device;
            if ((apdu[0] & 0xF0) != Apdu.ConfirmedRequest || apdu.Length < 4 || !devices.TryGetValue(frame.Destination, out device))
                return;
            byte invokeId = apdu[2], service = apdu[3];
            byte[] answer;
            try
            {
                answer = Confirmed(device, invokeId, service, new TagReader(apdu, 4));
            }
            catch (Exception e)
            {
                Program.Log("bacnet: bad request: " + e.Message);
                answer = null;
            }
            if (answer == null)
                answer = new TagWriter().Byte(Apdu.Error).Byte(invokeId).Byte(service).Byte(0x91).Byte(2).Byte(0x91).Byte(32).ToArray();
            if (Program.Verbose)
                Program.Log(string.Format("bacnet {0} service {1}: {2}", device.Mac, service, answer[0] == Apdu.Error ? "error" : "ok"));
            SendMstp(frame.Source, device.Mac, answer);
        }

        /// <summary>The answer APDU to a confirmed request, or null for a BACnet Error.</summary>
        byte[] Confirmed(Device device, byte invokeId, byte service, TagReader request)
        {
            switch (service)
            {
                case Apdu.ServiceReadProperty:
                    {
                        BacnetObjectId objectId = request.ContextObjectId(0);
                        uint property = request.ContextUnsigned(1);
                        object value = Property(device, objectId, (BacnetPropertyIds)property);
                        if (value == null)
                            return null;
                        return new TagWriter().Byte(Apdu.ComplexAck).Byte(invokeId).Byte(service).ContextObjectId(0, objectId)
                            .ContextUnsigned(1, property).Opening(3).ApplicationValue(value).Closing(3).ToArray();
                    }
                case Apdu.ServiceWriteProperty:
                    {
                        BacnetObjectId objectId = request.ContextObjectId(0);
                        uint property = request.ContextUnsigned(1);
                        request.SkipUntilOpening(3);
                        IList<BacnetValue> values = request.ApplicationValuesUntilClosing(3);
                        if (!IsDevice(device, objectId) || (BacnetPropertyIds)property != BacnetPropertyIds.MYPROP_MODBUS_REG_0 || values.Count != 1
                            || !device.Command(Convert.ToInt32(values[0].Value)))
                            return null;
                        return new[] { Apdu.SimpleAck, invokeId, service };
                    }
                case Apdu.ServiceAtomicReadFile:
                    {
                        var file = (BacnetObjectId)request.ApplicationValue();
                        request.SkipUntilOpening(0);
                        int start = (int)request.ApplicationValue();
                        int count = (int)(uint)request.ApplicationValue();
                        int size = device.FileSize("app.sab");
                        if (file.type != BacnetObjectTypes.OBJECT_FILE || file.instance != 1 || size < 0 || start > size)
                            return null;
                        count = Math.Min(count, size - start);
                        device.OpenFile('r', "app.sab");
                        byte[] data = device.ReadFile(start, count);
                        return new TagWriter().Byte(Apdu.ComplexAck).Byte(invokeId).Byte(service).ApplicationValue(start + count >= size)
                            .Opening(0).ApplicationValue(start).ApplicationValue(data).Closing(0).ToArray();
                    }
                case Apdu.ServiceAtomicWriteFile:
                    {
                        var file = (BacnetObjectId)request.ApplicationValue();
                        request.SkipUntilOpening(0);
                        int start = (int)request.ApplicationValue();
                        var data = (byte[])request.ApplicationValue();
                        bool written;
                        if (file.type == BacnetObjectTypes.OBJECT_FILE && file.instance == 0)
                        {
                            written = (start != 0 || device.OpenImage()) && device.WriteImage(start, data, 0, data.Length);
                            if (written)
                                BootWhenImageEnds(device);
                        }
                        else if (file.type == BacnetObjectTypes.OBJECT_FILE && file.instance == 1)
                            written = (start != 0 || device.OpenFile('w', "app.sab")) && device.WriteFile(start, data, 0, data.Length);
                        else
                            written = false;
                        if (!written)
                            return null;
                        return new TagWriter().Byte(Apdu.ComplexAck).Byte(invokeId).Byte(service).ContextSigned(0, start).ToArray();
                    }
                default:
                    return null;
            }
        }

        object Property(Device device, BacnetObjectId objectId, BacnetPropertyIds property)
        {
            if (objectId.type == BacnetObjectTypes.OBJECT_FILE && objectId.instance <= 1 && property == BacnetPropertyIds.PROP_FILE_SIZE)
                return objectId.instance == 1 ? (uint)Math.Max(0, device.FileSize("app.sab")) : 0u;
            if (!IsDevice(device, objectId))
                return null;
            switch (property)
            {
                case BacnetPropertyIds.PROP_MODEL_NAME: return device.Bootloader ? device.BootloaderModel : device.Model;
                case BacnetPropertyIds.PROP_OBJECT_NAME: return (device.IsLp ? "LP-" : "FCU-") + device.Mac + (device.Bootloader ? "-BOOT" : "");
                case BacnetPropertyIds.PROP_FIRMWARE_REVISION: return device.VersionText;
                case BacnetPropertyIds.MYPROP_SEDONA_VM_STATUS: return (uint)device.VmStatus;
                case BacnetPropertyIds.MYPROP_MODBUS_REG_0: return (uint)device.Register(0);
                default: return null;
            }
        }

        static uint BacnetInstance(Device device)
        {
            return device.Instance == Device.InstanceNotSet ? 826000u + device.Mac : device.Instance;
        }

        static bool IsDevice(Device device, BacnetObjectId objectId)
        {
            return objectId.type == BacnetObjectTypes.OBJECT_DEVICE && (objectId.instance == BacnetInstance(device) || objectId.instance == WildcardInstance);
        }

        /// <summary>The device closes the image and boots it once no block has come for a while.</summary>
        void BootWhenImageEnds(Device device)
        {
            lock (imageTimers)
            {
                Timer timer;
                if (imageTimers.TryGetValue(device.Mac, out timer))
                    timer.Change(ImageIdleBootMs, Timeout.Infinite);
                else
                    imageTimers[device.Mac] = new Timer(_ => device.BootImage(), null, ImageIdleBootMs, Timeout.Infinite);
            }
        }

        void SendMstp(byte destination, byte source, byte[] apdu)
        {
            // Frames are sent at once, with no MS/TP token. This station never takes or passes the
            // token and ignores Poll For Master, whereas an MS/TP master may send only while it
            // holds the token.
            Write(Mstp.Frame(BacnetMstpProtocolTransport.FrameDataNotExpectingReply, destination, source, Apdu.Npdu(false, apdu)));
        }
    }
}

/*
 * Parameter objects that bundle a device list, an option value and the firmware checker with the
 * link used to reach the devices. That link is a Modbus instance, a BACnet client, or a USB HID
 * port together with its receive buffer and signals. Each constructor only stores its arguments.
 */
using System.Collections.Generic;
using System.IO.BACnet;
using System.Threading;
using EVMEMEX.Modbus;
using EVMEMEX.USBHid;

namespace FCU_Updater.Classes
{
    /// <summary>
    /// The fields are public and are set by the subclass constructors; the base class has no
    /// constructor that sets them.
    /// </summary>
    public abstract class UploadDownloadProperties
    { 
        public Dictionary<short, uint> listOfDevices;
        public int option;
        public FirmwareChecker firmwareChecker;
    }

    public class ModbusUploadDownloadProperties: UploadDownloadProperties
    {
        public Modbus modbus;

        public ModbusUploadDownloadProperties(Dictionary<short, uint> listOfDevices, int option,
            FirmwareChecker firmwareChecker, Modbus modbus)
        {
            this.listOfDevices = listOfDevices;
            this.option = option;
            this.firmwareChecker = firmwareChecker;
            this.modbus = modbus;
        }
    }
    public class BacnetUploadDownloadProperties : UploadDownloadProperties
    {
        public BacnetClient mstpBacnetClient;

        public BacnetUploadDownloadProperties(Dictionary<short, uint> listOfDevices, int option,
            FirmwareChecker firmwareChecker, BacnetClient mstpBacnetClient)
        {
            this.listOfDevices = listOfDevices;
            this.option = option;
            this.firmwareChecker = firmwareChecker;
            this.mstpBacnetClient = mstpBacnetClient;
        }
    }

    public class UsbUploadDownloadProperties : UploadDownloadProperties
    {
        public USBHid usbHidPort;
        public byte[] receivedData;
        /// <summary>
        /// Stored by reference, so the array and both events stay shared with whoever passed them
        /// in. An AutoResetEvent releases one waiter per Set and then resets itself.
        /// </summary>
        public AutoResetEvent receiveDataWait;
        public AutoResetEvent deviceArrived;


        public UsbUploadDownloadProperties(Dictionary<short, uint> listOfDevices, int option,
            FirmwareChecker firmwareChecker, USBHid usbHidPort, byte[] receivedData, AutoResetEvent receiveDataWait,
            AutoResetEvent deviceArrived)
        {
            this.listOfDevices = listOfDevices;
            this.option = option;
            this.firmwareChecker = firmwareChecker;
            this.usbHidPort = usbHidPort;
            this.receivedData = receivedData;
            this.receiveDataWait = receiveDataWait;
            this.deviceArrived = deviceArrived;
            
        }
    }
}

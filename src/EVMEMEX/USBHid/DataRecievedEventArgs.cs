using System;

namespace EVMEMEX.USBHid
{
    /// <summary>
    /// Creates a delegate that can be used to direct incoming usb hid transfers to a client and 
    /// let the client (listener) know there is a transfer.
    /// </summary>
    /// <param name="sender">Object instance calling the method.</param>
    /// <param name="args">(byte[]) to be passed to the client</param>
    public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);

    /// <summary>
    /// One input report received from the device: the report ID followed by its payload.
    /// </summary>
    public class DataRecievedEventArgs : EventArgs
    {
        public byte[] data;

        public DataRecievedEventArgs(byte[] newData)
        {
            data = newData;
        }
    }
}

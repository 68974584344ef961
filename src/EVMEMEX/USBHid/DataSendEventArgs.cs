namespace EVMEMEX.USBHid
{
    /// <summary>
    /// A delegate used to send data from the client to the server.
    /// </summary>
    /// <param name="sender">ref of the object caller.</param>
    /// <param name="args">byteBuffer to be processed.</param>
    public delegate void DataSendEventHandler(object sender, DataSendEventArgs args);

    /// <summary>
    /// One output report handed to the device.
    /// </summary>
    public class DataSendEventArgs : System.EventArgs
    {
    }
}

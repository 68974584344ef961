namespace System.IO.BACnet
{
    /// <summary>
    /// Bacnet Address scructure
    /// </summary>
    public enum BacnetAddressTypes
    {
        /// <summary>
        /// Bacnet Broadcast address
        /// </summary>
        None = 0,
        /// <summary>
        /// Each member names the data link a BACnet address belongs to.
        /// </summary>
        IP = 1,
        MSTP = 2,
        Ethernet = 3,
        ArcNet = 4,
        LonTalk = 5,
        PTP = 6,
        IPV6 = 7, 
    }
}

/*
 * Numeric codes for the kind of network a BACnet address belongs to.
 */
namespace System.IO.BACnet
{
    public enum BacnetAddressTypes
    {
        /// <summary>
        /// Bacnet Broadcast address
        /// </summary>
        None = 0,
        IP = 1,
        MSTP = 2,
        Ethernet = 3,
        ArcNet = 4,
        LonTalk = 5,
        PTP = 6,
        IPV6 = 7, 
    }
}

namespace System.IO.BACnet
{
    /// <summary>
    /// Result codes of a BACnet/IPv6 BVLC Result message. Zero means success, and each other
    /// value rejects one kind of request.
    /// </summary>
    public enum BacnetBvlcV6Results : ushort
    {
        SUCCESSFUL_COMPLETION = 0x0000,
        ADDRESS_RESOLUTION_NAK = 0x30,
        VIRTUAL_ADDRESS_RESOLUTION_NAK = 0x60,
        REGISTER_FOREIGN_DEVICE_NAK = 0x90,
        DISTRIBUTE_BROADCAST_TO_NETWORK_NAK = 0xC0,
    }

    /// <summary>
    /// Byte-sized device states, from fully operational to failed or busy with download or backup.
    /// </summary>
    public enum BacnetDeviceStatus : byte
    {
        /// <summary>
        /// Fully operational
        /// </summary>
        OPERATIONAL = 0,

        /// <summary>
        /// Operational, but configuration disabled
        /// </summary>
        OPERATIONAL_READONLY = 1,

        /// <summary>
        /// Operational, but Some programs are not in executing state due to missing or corrupted persistent storage
        /// </summary>
        DOWNLOAD_REQUIRED = 2,

        /// <summary>
        /// Download in progress
        /// </summary>
        DOWNLOAD_IN_PROGRESS = 3,

        /// <summary>
        /// Device detected a nonrecoverable error and is not able to execute programs
        /// </summary>
        NON_OPERATIONAL = 4,

        /// <summary>
        /// The backup procedure is in progress
        /// </summary>
        BACKUP_IN_PROGRESS = 5,

    }
}

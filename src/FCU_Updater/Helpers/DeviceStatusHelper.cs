/*
 * Defines the device status codes 0 to 4 that firmware cells are coloured by.
 */
namespace FCU_Updater.Helpers
{
    public class DeviceStatusHelper
    {
        public enum DeviceStatus
        {
            OFFLINE = 0,
            ONLINE = 1,
            OUTDATED = 2,
            BOOTLOADER = 3,
            NOTCOMPATIBLE = 4,
        }
    }
}

/*
 * Picks background colours for grid cells from integer status codes: firmware codes are matched
 * against DeviceStatus values, and application codes against SvmStatus values.
 */
using System.Drawing;

namespace FCU_Updater.Helpers
{
    class DeviceDataGridColorHelper
    {
        public static Color OnlineColor { get; } = Color.White;

        public static Color OfflineColor { get; } = Color.LightGray;

        public static Color UsbColor { get; } = Color.Green;

        public static Color GetColorForFirmwareCell(int firmwareStatus)
        {
            switch (firmwareStatus)
            {
                case (int)DeviceStatusHelper.DeviceStatus.OFFLINE:
                    return OfflineColor;

                case (int)DeviceStatusHelper.DeviceStatus.ONLINE:
                    return OnlineColor;

                case (int)DeviceStatusHelper.DeviceStatus.OUTDATED:
                    return Color.Orange;

                case (int)DeviceStatusHelper.DeviceStatus.BOOTLOADER:
                    return Color.Red;

                case (int)DeviceStatusHelper.DeviceStatus.NOTCOMPATIBLE:
                    return Color.Yellow;

                // Codes outside DeviceStatus, such as 5, fall back to white, the same colour as
                // OnlineColor.
                default:
                    return Color.White;
            }
        }

        /// <summary>
        /// Only OK, NOT_AVAILABLE and EMPTY_STRING give white; every other value turns red,
        /// including UNKNOWN (-1) and any error code such as 6.
        /// </summary>
        public static Color GetColorForApplicationStatusCell(int applicationStatus)
        {
            switch (applicationStatus)
            {
                case (int)SedonaVirtualMachineStatusHelper.SvmStatus.OK:
                case (int)SedonaVirtualMachineStatusHelper.SvmStatus.NOT_AVAILABLE:
                case (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING:
                    return Color.White;

                default:
                    return Color.Red;
            }
        }
    }
}

/*
 * Plain data record for one device: name, identifiers, firmware version and two integer status
 * codes, all freely settable and unvalidated.
 */
using System;

namespace FCU_Updater.Classes
{
    public sealed class FcuDevice
    {
        public string Name { get; set; }

        public uint DeviceBacnetId { get; set; }

        public string MacAddress { get; set; }

        public Version FirmwareVersion { get; set; }

        public int FwStatus { get; set; }

        public int ApplicationStatus { get; set; }
    }
}

/*
 * Plain container for a firmware set: minimum hardware version, file paths and a string-keyed
 * manifest map that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace FCU_Updater.Classes
{
    public class Firmware
    {
        public Version minHwVersion;

        public string firmwareWithApplication;
        public string firmwareWithoutApplication;

        public string LPFirmwarePath;

        public Dictionary<string, string> manifests;

        public Firmware()
        {
            manifests = new Dictionary<string, string>();
        }
    }
}

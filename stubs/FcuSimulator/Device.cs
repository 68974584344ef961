// Part of the device stand-in (stubs/FcuSimulator): one simulated controller, the state that every
// link (Modbus, BACnet, USB) reads and changes. Register and command numbers are the program's
// (shared/docs/PROTOCOL.md §1).
using System;
using System.IO;
using System.Text;

namespace FcuSimulator
{
    class Device
    {
        public const uint InstanceNotSet = 0xFFFFFFFF;
        public const int FileCapacity = 64 * 1024;

        public byte Mac;
        public uint Instance = InstanceNotSet;
        public bool IsLp;
        public int Version;                 // major * 10 + minor
        public bool Bootloader;
        public ushort VmStatus;
        public byte[] Application;          // the app.sab the device runs
        public byte[] SavedApplication;     // the readable app.sab made by SAVE_APPLICATION
        public byte[] DefaultApplication;   // brought by a firmware image "with default application"
        public string Model;                // BACnet MODEL_NAME, running and in the bootloader
        public string BootloaderModel;

        /// <summary>Raised after the device restarted (a USB device re-enumerates).</summary>
        public event Action Rebooted;
        /// <summary>Console text the device prints.</summary>
        public event Action<string> Console;

        readonly object sync = new object();
        MemoryStream image;
        bool jumpPrepared;
        char openMode;
        MemoryStream writtenFile;

        public byte TypeByte
        {
            get { return (byte)((IsLp ? 0x6F : 0x6E) | (Bootloader ? 0x80 : 0)); }
        }

        public string VersionText
        {
            get { return string.Format("{0}.{1}", Version / 10, Version % 10); }
        }

        public void Print(string text)
        {
            Console?.Invoke(text + "\n");
        }

        /// <summary>Holding register, as Modbus reads it (USB reads byte address = 2 x register).</summary>
        public ushort Register(int register)
        {
            lock (sync)
            {
                switch (register)
                {
                    case 0: return (ushort)(Version << 8 | TypeByte);
                    case 0x0E: return (ushort)(Instance & 0xFFFF);
                    case 0x0F: return (ushort)(Instance >> 16);
                    case 99: return VmStatus;
                    case 0x16: return Mac;      // USB: MAC at byte 0x2C
                    case 0x01: return Mac;      // USB: MAC at byte 0x02
                    default: return 0;
                }
            }
        }

        /// <summary>A special command written to register 0: RESET, DEFAULT_SETTINGS, BOOTLOADER, SAVE_APPLICATION.</summary>
        public bool Command(int value)
        {
            bool reboot = false;
            lock (sync)
            {
                switch (value)
                {
                    case 0x1FF:
                        Print("Reset");
                        CloseFile();
                        reboot = true;
                        break;
                    case 0x3FF:
                        Print("Default settings");
                        Instance = InstanceNotSet;
                        reboot = true;
                        break;
                    case 0x4FF:
                        EnterBootloader();
                        reboot = true;
                        break;
                    case 0x5FF:
                        SavedApplication = Application == null ? null : (byte[])Application.Clone();
                        Print("Application saved to app.sab");
                        break;
                    default:
                        return false;
                }
            }
            if (reboot)
                Rebooted?.Invoke();
            return true;
        }

        /// <summary>Modbus FC90: prepares the jump that FC100 makes.</summary>
        public void PrepareJump()
        {
            lock (sync)
                jumpPrepared = true;
        }

        /// <summary>Modbus FC100: from the application into the bootloader, or from the bootloader into the written image.</summary>
        public void Jump()
        {
            lock (sync)
            {
                if (!jumpPrepared)
                    return;
                jumpPrepared = false;
                if (!Bootloader)
                    EnterBootloader();
                else if (!BootImage())
                    return;
            }
            Rebooted?.Invoke();
        }

        public void EnterBootloader()
        {
            lock (sync)
            {
                CloseFile();
                Bootloader = true;
                image = null;
                Print("Bootloader");
            }
        }

        /// <summary>Starts a new firmware image (bootloader only).</summary>
        public bool OpenImage()
        {
            lock (sync)
            {
                if (!Bootloader)
                    return false;
                image = new MemoryStream();
                return true;
            }
        }

        public bool WriteImage(long offset, byte[] data, int start, int count)
        {
            lock (sync)
            {
                if (!Bootloader || offset < 0 || offset + count > 1024 * 1024)
                    return false;
                if (image == null)
                    image = new MemoryStream();
                image.Position = offset;
                image.Write(data, start, count);
                return true;
            }
        }

        /// <summary>
        /// Boots the written image. It carries its own version: a first line "FCU firmware 1.5"
        /// (or "LP firmware 1.2"), and a second line "with default application" when it brings one.
        /// An image of the wrong kind or of no known form leaves the device in the bootloader.
        /// </summary>
        public bool BootImage()
        {
            lock (sync)
            {
                if (!Bootloader || image == null || image.Length == 0)
                    return false;
                string[] lines = Encoding.ASCII.GetString(image.ToArray()).TrimEnd('\0').Split('\n');
                image = null;
                string[] words = lines[0].Trim().Split(' ');
                System.Version version;
                if (words.Length != 3 || words[0] != (IsLp ? "LP" : "FCU") || words[1] != "firmware" || !System.Version.TryParse(words[2], out version))
                {
                    Print("Firmware image refused");
                    return false;
                }
                Version = version.Major * 10 + version.Minor;
                if (lines.Length > 1 && lines[1].Trim() == "with default application")
                    Application = (byte[])DefaultApplication.Clone();
                Bootloader = false;
                Print("Firmware " + VersionText + " started");
                return true;
            }
        }

        public int FileSize(string name)
        {
            lock (sync)
                return name == "app.sab" && SavedApplication != null ? SavedApplication.Length : -1;
        }

        public bool OpenFile(char mode, string name)
        {
            lock (sync)
            {
                if (name != "app.sab")
                    return false;
                if (mode == 'r' && SavedApplication != null)
                {
                    openMode = 'r';
                    return true;
                }
                if (mode == 'w' && !Bootloader)
                {
                    openMode = 'w';
                    writtenFile = new MemoryStream();
                    return true;
                }
                return false;
            }
        }

        public byte[] ReadFile(long offset, int count)
        {
            lock (sync)
            {
                if (openMode != 'r' || offset < 0 || offset + count > SavedApplication.Length)
                    return null;
                byte[] data = new byte[count];
                Array.Copy(SavedApplication, offset, data, 0, count);
                return data;
            }
        }

        public bool WriteFile(long offset, byte[] data, int start, int count)
        {
            lock (sync)
            {
                if (openMode != 'w' || offset < 0 || offset + count > FileCapacity)
                    return false;
                writtenFile.Position = offset;
                writtenFile.Write(data, start, count);
                return true;
            }
        }

        /// <summary>Closes the open file; a written app.sab becomes the device's application.</summary>
        public void CloseFile()
        {
            lock (sync)
            {
                if (openMode == 'w' && writtenFile.Length > 0)
                {
                    Application = writtenFile.ToArray();
                    Print("Application stored, " + Application.Length + " bytes");
                }
                openMode = '\0';
                writtenFile = null;
            }
        }
    }
}

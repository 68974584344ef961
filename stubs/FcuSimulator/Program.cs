// Stand-in for the fan-coil controllers the program manages: no device exists on these machines.
// It holds the devices of one bus (devices.xml beside it, or --devices FILE) and answers for them as
// they would: Modbus RTU and BACnet MS/TP frames on its end of a pty pair (--bus PATH, made by socat), and one
// USB-attached device on a loopback TCP port. See shared/docs/PROTOCOL.md for what each link expects.
//
//   mono FcuSimulator.exe --bus /path/to/pty [--usb fcu|boot|lp] [--usb-port N] [--devices devices.xml] [--verbose]
// --usb plugs in the <usb name=".."> device of devices.xml; the port defaults to FCU_USB_PORT or 47800.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace FcuSimulator
{
    static class Program
    {
        public static bool Verbose;

        static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string devicesFile = Path.Combine(folder, "devices.xml");
            string busPath = null;
            string usb = null;
            int usbPort;
            if (!int.TryParse(Environment.GetEnvironmentVariable("FCU_USB_PORT"), out usbPort))
                usbPort = EVMEMEX.USBHid.USBHid.DefaultPort;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--bus": busPath = args[++i]; break;
                    case "--devices": devicesFile = args[++i]; break;
                    case "--usb": usb = args[++i]; break;
                    case "--usb-port": usbPort = int.Parse(args[++i]); break;
                    case "--verbose": Verbose = true; break;
                    default:
                        System.Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }

            XElement root = XDocument.Load(devicesFile).Root;
            byte[] defaultApplication = LoadApplication(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(devicesFile)), (string)root.Attribute("defaultApplication") ?? "default.sax"));
            List<Device> bus = root.Elements("device").Select(e => LoadDevice(e, defaultApplication)).ToList();

            if (busPath != null)
                new Bus(busPath, bus).Start();
            XElement usbDevice = root.Elements("usb").FirstOrDefault(e => (string)e.Attribute("name") == usb);
            if (usb != null && usbDevice == null)
            {
                System.Console.Error.WriteLine("no <usb name=\"" + usb + "\"> in " + devicesFile);
                return 2;
            }
            if (usbDevice != null)
                new UsbPort(LoadDevice(usbDevice, defaultApplication), usbPort).Start();
            Log("simulator ready: " + bus.Count + " bus devices");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static Device LoadDevice(XElement e, byte[] defaultApplication)
        {
            var device = new Device
            {
                Mac = (byte)(int)e.Attribute("mac"),
                Instance = (uint?)e.Attribute("instance") ?? Device.InstanceNotSet,
                IsLp = (string)e.Attribute("kind") == "LP",
                Bootloader = (bool?)e.Attribute("bootloader") ?? false,
                VmStatus = (ushort?)(int?)e.Attribute("vmStatus") ?? 0,
                DefaultApplication = defaultApplication,
                Application = defaultApplication,
                Model = (string)e.Parent.Attribute("model"),
                BootloaderModel = (string)e.Parent.Attribute("bootloaderModel"),
            };
            var version = new Version((string)e.Attribute("version"));
            device.Version = version.Major * 10 + version.Minor;
            return device;
        }

        /// <summary>An app.sab in the stand-in format: "SAB1" and the UTF-8 text of the app.sax.</summary>
        static byte[] LoadApplication(string saxFile)
        {
            return Encoding.ASCII.GetBytes("SAB1").Concat(Encoding.UTF8.GetBytes(File.ReadAllText(saxFile))).ToArray();
        }

        public static void Log(string text)
        {
            System.Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + text);
        }
    }
}

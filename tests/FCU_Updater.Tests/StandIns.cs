/*
 * Starts the external processes the UI tests talk to, and gives them shared helpers. The helpers
 * find the repository root, locate stub binaries built in the same configuration as the tests,
 * pick free TCP ports, start mono programs with their output drained, wait for a port to answer,
 * and stop processes. UpdateServerStandIn copies the served files into a temp root, starts the
 * server on a free port and routes this process's web requests to it as a proxy. BusStandIn links
 * a socat pty pair in a temp folder, one end as the program's COM1 and the other as the
 * simulator's bus, then starts the device simulator. PumpUntil lets tests wait on the UI thread
 * while its message loop, and the timers it drives, keep running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace FCU_Updater.Tests
{
    /// <summary>
    /// Starts the stand-ins as stubs/run.sh does (update server through the HTTP proxy, registry, the
    /// pty bus with the device simulator) and clears the program's user data folder.
    /// </summary>
    static class StandIns
    {
        public static readonly string RepoRoot = FindRepoRoot();
        /// <summary>
        /// The parent of the test output folder, for example Debug for bin/Debug/net48, so stub
        /// binaries come from the same build configuration.
        /// </summary>
        static readonly string Configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;

        static StandIns()
        {
            // The static constructor runs before any member is first used, so the registry path is
            // set before any test starts the program.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(RepoRoot, "stubs", "registry"));
        }

        static string FindRepoRoot()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder until the folder holding the solution file is
            // found.
            while (!File.Exists(Path.Combine(folder.FullName, "FCU_Updater.sln")))
                folder = folder.Parent;
            return folder.FullName;
        }

        public static string StubBinary(string project, string file) =>
            Path.Combine(RepoRoot, "stubs", project, "bin", Configuration, "net48", file);

        public static int FreePort()
        {
            // Port 0 lets the operating system choose a free port; the listener is stopped so the
            // port can be handed to another process.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Points the program's web requests at a proxy on this machine, as http_proxy does.</summary>
        public static void UseProxy(int port)
        {
            // DefaultWebProxy applies to this process's web requests that set no proxy of their
            // own, so the program reaches the server through this port.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
        }

        /// <summary>Removes what the firmware check downloads into the user data folder.</summary>
        public static void ClearUserData()
        {
            // File.Delete does nothing for a missing file, so clearing also works on a fresh
            // machine.
            string data = Application.UserAppDataPath;
            foreach (var file in new[] { "FCUFirmwares.xml", "LPFirmwares.xml" })
                File.Delete(Path.Combine(data, file));
            foreach (var folder in new[] { "firmwares", "sedona" })
                if (Directory.Exists(Path.Combine(data, folder)))
                    Directory.Delete(Path.Combine(data, folder), true);
        }

        public static Process StartMono(string exe, string arguments, string logFile = null)
        {
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var process = Process.Start(start);
            // Output events arrive on thread-pool threads, so the writer is synchronized, and
            // AutoFlush makes the log readable while the process runs.
            var log = logFile == null ? null : TextWriter.Synchronized(new StreamWriter(logFile) { AutoFlush = true });
            process.OutputDataReceived += (s, e) => log?.WriteLine(e.Data);
            // Standard error is read and dropped so its pipe cannot fill up and block the child.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        public static void WaitForPort(int port)
        {
            // Up to 100 attempts 100 ms apart, about ten seconds, before giving up.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("nothing listens on port " + port);
        }

        public static void Stop(Process process)
        {
            try
            {
                // Errors from a process that is already gone or was never tracked are ignored, so
                // stopping twice does no harm.
                if (!process.HasExited)
                    process.Kill();
                process.WaitForExit(5000);
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>Runs the UI thread's message loop until the condition holds.</summary>
        public static bool PumpUntil(Func<bool> condition, int timeoutMs)
        {
            var watch = Stopwatch.StartNew();
            // The condition is tested before pumping, so a condition that already holds returns
            // true at once.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                    return false;
                // DoEvents runs pending messages, including the WinForms timers behind WhenOpens,
                // and the 20 ms sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>The update server stand-in serving a copy of its files, reached as the HTTP proxy.</summary>
    sealed class UpdateServerStandIn : IDisposable
    {
        public readonly string Root = FormsHelper.NewTempFolder();
        readonly Process process;

        public UpdateServerStandIn()
        {
            string files = StandIns.StubBinary("UpdateServer", "files");
            foreach (string file in Directory.GetFiles(files, "*", SearchOption.AllDirectories))
            {
                // Strips the source folder and its separator to get each file's path relative to
                // it, so the tree is copied as it is.
                string target = Path.Combine(Root, file.Substring(files.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            int port = StandIns.FreePort();
            process = StandIns.StartMono(StandIns.StubBinary("UpdateServer", "UpdateServer.exe"), "--port " + port + " --root \"" + Root + "\"");
            StandIns.WaitForPort(port);
            // The proxy is set only once the server answers, so no request goes out before it can
            // be served.
            StandIns.UseProxy(port);
        }

        public void Dispose() => StandIns.Stop(process);
    }

    /// <summary>
    /// The serial bus as stubs/run.sh brings it up: a socat pty pair whose program end is COM1 in a
    /// fresh folder, and the device simulator with a fresh copy of devices.xml on the other end.
    /// The program's serial port needs the pty shim preloaded (the README test command does that).
    /// </summary>
    sealed class BusStandIn : IDisposable
    {
        public readonly string Folder = FormsHelper.NewTempFolder();
        /// <summary>
        /// A file path, not a Windows port name, is written into projects as their COM port.
        /// </summary>
        public string Port => Path.Combine(Folder, "COM1");
        readonly Process socat;
        readonly Process simulator;

        public BusStandIn(string usb = null)
        {
            string simulatorFolder = Path.Combine(StandIns.RepoRoot, "stubs", "FcuSimulator");
            File.Copy(Path.Combine(simulatorFolder, "devices.xml"), Path.Combine(Folder, "devices.xml"));
            File.Copy(Path.Combine(simulatorFolder, "default.sax"), Path.Combine(Folder, "default.sax"));
            // socat creates two linked ptys, named COM1 and bus inside Folder; data written to one
            // is read from the other.
            socat = Process.Start(new ProcessStartInfo("socat", string.Format("pty,raw,echo=0,link={0}/COM1 pty,raw,echo=0,link={0}/bus", Folder)) { UseShellExecute = false });
            // Waits up to 100 times 50 ms, about five seconds, for both links to appear.
            for (int i = 0; i < 100 && !(File.Exists(Port) && File.Exists(Path.Combine(Folder, "bus"))); i++)
                Thread.Sleep(50);
            UsbPort = StandIns.FreePort();
            // Set in this process so the simulator started below and the program under test both
            // inherit the same USB port.
            Environment.SetEnvironmentVariable("FCU_USB_PORT", UsbPort.ToString());
            simulator = StandIns.StartMono(StandIns.StubBinary("FcuSimulator", "FcuSimulator.exe"),
                string.Format("--verbose --bus \"{0}/bus\" --devices \"{0}/devices.xml\" --usb-port {1}{2}", Folder, UsbPort, usb == null ? "" : " --usb " + usb),
                Path.Combine(Folder, "simulator.log"));
            // A fixed pause for the simulator to open the bus before tests start talking to it.
            Thread.Sleep(1500);
        }

        public int UsbPort { get; }

        public void Dispose()
        {
            // The simulator is stopped before socat, so the bus stays up while the simulator is
            // still running.
            StandIns.Stop(simulator);
            StandIns.Stop(socat);
        }
    }
}

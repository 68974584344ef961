using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using FCU_Updater.Classes;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;

namespace FCU_Updater.Tests
{
    /// <summary>J1 first start, J23 Download Latest Firmwares, the application compatibility check.</summary>
    public class FirmwareTests
    {
        /// <summary>
        /// The folder where the firmware lists, images and sedona tools are expected after a check.
        /// </summary>
        static string UserData => Application.UserAppDataPath;

        /// <summary>
        /// Passes onlyCheck to the checker and returns the completion's Result cast to int; -1
        /// stays only if the callback never sets it. The test fails after 60000 ms.
        /// </summary>
        static int RunFirmwareCheck(bool onlyCheck)
        {
            int result = -1;
            var done = new ManualResetEvent(false);
            // The completion handler sets the event, so the wait below works whichever thread the
            // handler runs on.
            new FirmwareChecker().PerformFirmwareCheck((s, e) => { result = (int)e.Result; done.Set(); }, onlyCheck);
            Assert.True(done.WaitOne(60000), "firmware check did not finish");
            return result;
        }

        [Fact]
        public void FirstStart_ShowsTitleAndDownloadsEverything()
        {
            using (new UpdateServerStandIn())
            {
                StandIns.ClearUserData();
                RunOnUiThread(() =>
                {
                    var messages = DismissMessageBoxes();
                    var form = new MainForm();
                    form.Show();
                    Assert.Equal("FCU Updater v1.0", form.Text);
                    Assert.True(StandIns.PumpUntil(() => messages.Any(m => m.Contains("started for the first time")), 60000), string.Join("|", messages));
                    form.Close();
                });
            }

            // Versions must be listed in the order 1.4, then 1.5. Every child of a firmware
            // element after its first two is taken as a stored file path, which must lie under
            // user data and exist.
            var firmwares = XDocument.Load(Path.Combine(UserData, "FCUFirmwares.xml")).Root.Elements("firmware").ToList();
            Assert.Equal(new[] { "1.4", "1.5" }, firmwares.Select(f => f.Element("version").Value));
            foreach (var path in firmwares.SelectMany(f => f.Elements().Skip(2)).Select(e => e.Value))
            {
                Assert.StartsWith(UserData, path);
                Assert.True(File.Exists(path), path);
            }
            // firmwares[1] is version 1.5; its image without application must start with the text
            // the server provided.
            Assert.StartsWith("FCU firmware 1.5", File.ReadAllText(firmwares[1].Element("firmwareWithoutApplication").Value));
            string lpImage = XDocument.Load(Path.Combine(UserData, "LPFirmwares.xml")).Root.Element("firmware").Element("firmwarePath").Value;
            Assert.StartsWith("LP firmware 1.2", File.ReadAllText(lpImage));
            Assert.True(File.Exists(Path.Combine(UserData, "sedona", "bin", "sedonac.exe")));
            Assert.True(File.Exists(Path.Combine(UserData, "sedona", "manifests", "control", "control-e5f6a7b8.xml")));
        }

        [Fact]
        public void OneCheckerCheckingTwice_AnswersOnceEachTime()
        {
            using (new UpdateServerStandIn())
            {
                StandIns.ClearUserData();
                // One checker is used for a full check, then a check-only one.
                var checker = new FirmwareChecker();
                int answers = 0;
                // An AutoResetEvent resets after each successful wait, so the second wait needs a
                // fresh completion.
                var done = new AutoResetEvent(false);
                RunWorkerCompletedEventHandler completed = (s, e) => { Interlocked.Increment(ref answers); done.Set(); };
                checker.PerformFirmwareCheck(completed, false);
                Assert.True(done.WaitOne(60000), "first check did not finish");
                checker.PerformFirmwareCheck(completed, true);
                Assert.True(done.WaitOne(60000), "second check did not finish");
                // The extra second gives any duplicate completion time to arrive before the count
                // is checked; exactly 2 means one answer per check.
                Thread.Sleep(1000);
                Assert.Equal(2, answers);
            }
        }

        [Fact]
        public void FirstStart_WithUpdateServerDown_ReportsNoNecessaryFiles()
        {
            StandIns.ClearUserData();
            // Routes traffic through a proxy on a freshly picked free port, so the check gets no
            // server answer and, with user data empty, must report NoNecessaryFiles.
            StandIns.UseProxy(StandIns.FreePort());
            Assert.Equal(FirmwareChecker.FirmwareCheckerWorkFinishedMessages.NoNecessaryFiles, RunFirmwareCheck(true));
        }

        [Fact]
        public void DownloadLatestFirmwares_TakesANewServedVersionOnce()
        {
            using (var server = new UpdateServerStandIn())
            {
                StandIns.ClearUserData();
                // The first full check fills user data from the unchanged list before the served
                // list gains a 1.6 entry.
                Assert.Equal(FirmwareChecker.FirmwareCheckerWorkFinishedMessages.OperationCompleted, RunFirmwareCheck(false));

                string served = Path.Combine(server.Root, "FCUFirmwares.xml");
                var list = XDocument.Load(served);
                // Copies the last served entry and turns it into 1.6 by replacing "1.5" in both
                // image paths, so they point at the 1.6 files written below.
                var newest = new XElement(list.Root.Elements("firmware").Last());
                newest.Element("version").Value = "1.6";
                foreach (var image in new[] { "firmwareWithApplication", "firmwareWithoutApplication" })
                    newest.Element(image).Value = newest.Element(image).Value.Replace("1.5", "1.6");
                list.Root.Add(newest);
                list.Save(served);
                Directory.CreateDirectory(Path.Combine(server.Root, "firmwares", "FCU", "1.6"));
                File.WriteAllText(Path.Combine(server.Root, "firmwares", "FCU", "1.6", "fcu_1.6.bin"), "FCU firmware 1.6\n");
                File.WriteAllText(Path.Combine(server.Root, "firmwares", "FCU", "1.6", "fcu_1.6_app.bin"), "FCU firmware 1.6\nwith default application\n");

                RunOnUiThread(() =>
                {
                    var messages = DismissMessageBoxes();
                    var form = new MainForm();
                    form.Show();
                    // A later start only checks, and says that newer firmware is there.
                    Assert.True(StandIns.PumpUntil(() => messages.Any(m => m.Contains("new firmware available to download")), 60000));
                    var button = Get<Button>(form, "btn_DownloadLatestFirmwares");
                    // The click handler is called twice: the first call must download 1.6, and the
                    // second must find nothing newer.
                    Call(form, "btn_DownloadLatestFirmwares_Click", button, EventArgs.Empty);
                    Assert.True(StandIns.PumpUntil(() => messages.Any(m => m.Contains("Latest firmware versions downloaded")), 60000));
                    Call(form, "btn_DownloadLatestFirmwares_Click", button, EventArgs.Empty);
                    Assert.True(StandIns.PumpUntil(() => messages.Any(m => m.Contains("No new firmware available")), 60000));
                    form.Close();
                });
            }

            var local = XDocument.Load(Path.Combine(UserData, "FCUFirmwares.xml")).Root.Elements("firmware");
            // Single demands exactly one 1.6 entry, so the second download did not add it again.
            var added = local.Single(f => f.Element("version").Value == "1.6");
            Assert.True(File.Exists(added.Element("firmwareWithoutApplication").Value));
        }

        [Fact]
        public void ApplicationCheck_CompilesSabThroughSedonacAndRefusesOtherFiles()
        {
            string folder = NewTempFolder();
            string application = Path.Combine(folder, "custom.sab");
            File.Copy(Path.Combine(StandIns.RepoRoot, "stubs", "FcuSimulator", "default.sax"), Path.Combine(folder, "custom.txt"));
            // custom.txt holds the simulator's default.sax, and custom.sab is the same bytes with
            // ASCII SAB1 in front, the backup layout the bus tests expect.
            File.WriteAllBytes(application, System.Text.Encoding.ASCII.GetBytes("SAB1").Concat(File.ReadAllBytes(Path.Combine(folder, "custom.txt"))).ToArray());
            using (new UpdateServerStandIn())
            {
                StandIns.ClearUserData();
                // A full check first puts the downloaded files into user data, including
                // sedona/bin/sedonac.exe, which the first-start test shows is there afterwards.
                RunFirmwareCheck(false);
                RunOnUiThread(() =>
                {
                    DismissMessageBoxes();
                    var form = new MainForm();
                    form.Show();
                    Assert.True(form.CheckIfApplicationIsCompatibleWithFirmware(application));
                    // The accepted check leaves sedona/apps/app.sax behind, and its root must be
                    // sedonaApp, so the .sab content was written out as XML.
                    string shadowSax = Path.Combine(UserData, "sedona", "apps", "app.sax");
                    Assert.Equal("sedonaApp", XDocument.Load(shadowSax).Root.Name.LocalName);
                    // The same content under a .txt name is refused.
                    Assert.False(form.CheckIfApplicationIsCompatibleWithFirmware(Path.Combine(folder, "custom.txt")));
                    form.Close();
                });
            }
        }
    }
}

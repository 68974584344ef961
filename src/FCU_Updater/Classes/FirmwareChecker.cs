/*
 * Keeps a per-user copy of device firmware in step with two online catalogs, one for FCU and one
 * for LP firmware. A BackgroundWorker runs the check. It fetches the required tool files, compares
 * the versions in each online XML catalog with a local XML index, downloads any missing version,
 * and appends that version's local file paths to the index. The four version dictionaries are
 * shared state that ParseXml refills on every read. The public getters reread the local index on
 * the caller's thread; when the index is absent they start the worker and return an empty string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Net;
using System.ComponentModel;

namespace FCU_Updater.Classes
{
    public class FirmwareChecker
    {
        /// <summary>
        /// Runs FirmwareChecker_DoWork off the calling thread. Every start is guarded by IsBusy, so
        /// at most one check runs at a time per checker.
        /// </summary>
        BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// The online catalogs are read by XmlTextReader straight from these addresses. The local
        /// XML files below are indexes written by CheckFirmwares, and they hold local file paths
        /// instead of download addresses.
        /// </summary>
        string FCUfirmwaresOnlinePath = "http://updates.example/fcu/FCU_Updater/FCUFirmwares.xml";
        string LPfirmwaresOnlinePath = "http://updates.example/fcu/FCU_Updater/LPFirmwares.xml";
        string FCUfirmwareXmlLocalPath = Application.UserAppDataPath + "\\FCUFirmwares.xml";
        string LPfirmwareXmlLocalPath = Application.UserAppDataPath + "\\LPFirmwares.xml";

        /// <summary>
        /// Downloads land in one subfolder per version, named by Version.ToString(); for example,
        /// version 1.2 goes to firmwares\FCU\1.2.
        /// </summary>
        string FCUfirmwareLocalPath = Application.UserAppDataPath + "\\firmwares\\FCU";
        string LPfirmwareLocalPath = Application.UserAppDataPath + "\\firmwares\\LP";
        /// <summary>
        /// Root folder for the tool files fetched by CheckNeccesaryFiles. manifestsLocalPath under
        /// it receives one folder per manifest name.
        /// </summary>
        string sedonaLocalPath = Application.UserAppDataPath + "\\sedona";
        string manifestsLocalPath = Application.UserAppDataPath + "\\sedona\\manifests";

        /// <summary>
        /// Set by the handler-taking overload and read once at the start of DoWork. It keeps its
        /// last value, so later parameterless starts and getter-triggered starts reuse it.
        /// </summary>
        bool onlyCheckFirmwares = false;
        /// <summary>
        /// Keyed by Version, so versions compare numerically per component (1.10 is above 1.9).
        /// Each dictionary is cleared and refilled by ParseXml whenever its XML is read.
        /// </summary>
        Dictionary<Version, Firmware> FCUFirmwaresOnline = new Dictionary<Version, Firmware>();
        Dictionary<Version, Firmware> FCUFirmwaresLocal = new Dictionary<Version, Firmware>();
        Dictionary<Version, Firmware> LPFirmwaresOnline = new Dictionary<Version, Firmware>();
        Dictionary<Version, Firmware> LPFirmwaresLocal = new Dictionary<Version, Firmware>();

        /// <summary>
        /// Codes stored in DoWorkEventArgs.Result and read by completion handlers from
        /// RunWorkerCompletedEventArgs.Result. If DoWork throws, no code is set, and
        /// BackgroundWorker reports the exception through Error instead.
        /// </summary>
        public static class FirmwareCheckerWorkFinishedMessages
        {
            /// <summary>
            /// Returned when a required tool file could not be downloaded.
            /// </summary>
            public const int NoNecessaryFiles = 0;
            /// <summary>
            /// Returned when a firmware download failed and no local index exists for that family.
            /// </summary>
            public const int NoFirmwareFiles = 1;
            /// <summary>
            /// Returned when a firmware download failed but an index from an earlier run is still
            /// on disk.
            /// </summary>
            public const int NoInternetButNecessaryFilesExist = 2;
            /// <summary>
            /// Returned when every online version is already indexed locally, and also when an
            /// online catalog could not be opened.
            /// </summary>
            public const int NoNewFirmwares = 3;
            public const int NewFirmwaresAvailableToDownload = 4;
            /// <summary>
            /// Returned when at least one family had new versions and all of its downloads
            /// succeeded.
            /// </summary>
            public const int OperationCompleted = 5;
        }

        public FirmwareChecker()
        {
            // Attached once, so that every check on this checker runs the work once.
            worker.DoWork +=
                new DoWorkEventHandler(FirmwareChecker_DoWork);
            worker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Starts a check using the current onlyCheckFirmwares value and whatever completion
        /// handlers are already attached. A call made while a check is running is ignored.
        /// </summary>
        public void PerformFirmwareCheck()
        {
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sets the mode and attaches the handler even while a check is running. In that case no
        /// new run starts, but the handler still fires when the running check finishes, with that
        /// run's result. Handlers are not detached after a run, so each later run, including runs
        /// started by the getters, calls them again.
        /// </summary>
        public void PerformFirmwareCheck(RunWorkerCompletedEventHandler completed, bool onlyCheck = false)
        {
            onlyCheckFirmwares = onlyCheck;
            // Removed first so that a second check with the same handler answers once.
            worker.RunWorkerCompleted -= completed;
            worker.RunWorkerCompleted += completed;

            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread. Check-only mode, when both local indexes exist, only compares
        /// catalogs and downloads nothing. Otherwise it fetches tool files, ensures folders, and
        /// then handles FCU before LP. A failed FCU download returns before LP is looked at.
        /// </summary>
        void FirmwareChecker_DoWork(object sender, DoWorkEventArgs e)
        {
            // If either local index is missing, check-only mode falls through to the full path,
            // which builds the missing index.
            if (onlyCheckFirmwares && File.Exists(FCUfirmwareXmlLocalPath) && File.Exists(LPfirmwareXmlLocalPath))
            {
                // FCU is compared first, and a hit returns before the LP catalog is read.
                bool onlineFCUFirmwaresAreDifferentThanLocal = CheckIfThereIsNewFCUFirmware();
                if (onlineFCUFirmwaresAreDifferentThanLocal)
                {
                    e.Result = FirmwareCheckerWorkFinishedMessages.NewFirmwaresAvailableToDownload;
                    return;
                }
                else
                {
                    bool onlineLPFirmwaresAreDifferentThanLocal = CheckIfThereIsNewLPFirmware();
                    if (onlineLPFirmwaresAreDifferentThanLocal)
                    {
                        e.Result = FirmwareCheckerWorkFinishedMessages.NewFirmwaresAvailableToDownload;
                        return;
                    }
                    else
                    {
                        e.Result = FirmwareCheckerWorkFinishedMessages.NoNewFirmwares;
                        return;
                    }
                }
            }

            // Tool files come first; if any of them cannot be fetched, no firmware work is
            // attempted.
            bool ret = CheckNeccesaryFiles();
            if (!ret)
            {
                e.Result = FirmwareCheckerWorkFinishedMessages.NoNecessaryFiles;
                return;
            }

            // In this path CheckFolders runs before this run parses the FCU index. It therefore
            // sees FCUFirmwaresLocal as the last earlier read left it, and on a fresh checker that
            // dictionary is empty.
            CheckFolders();

            // The check parses the online catalog and the local index.
            // CheckAndDownloadFCUFirmwares then parses both again before downloading.
            bool fcuFirmwaresToDownload = CheckIfThereIsNewFCUFirmware();
            if (fcuFirmwaresToDownload)
            {
                ret = CheckAndDownloadFCUFirmwares();
                if (ret == false)
                {
                    // When there was no index yet, a failed CheckFirmwares leaves no index file,
                    // because that branch saves only after every download succeeds. The file's
                    // presence therefore separates a partial failure from having nothing at all.
                    if (File.Exists(FCUfirmwareXmlLocalPath))
                    {
                        e.Result = FirmwareCheckerWorkFinishedMessages.NoInternetButNecessaryFilesExist;
                    }
                    else
                    {
                        e.Result = FirmwareCheckerWorkFinishedMessages.NoFirmwareFiles;
                    }
                    return;
                }
            }

            bool lpFirmwaresToDownload = CheckIfThereIsNewLPFirmware();
            if (lpFirmwaresToDownload)
            {
                ret = CheckAndDownloadLPFirmwares();
                if (ret == false)
                {
                    if (File.Exists(LPfirmwareXmlLocalPath))
                    {
                        e.Result = FirmwareCheckerWorkFinishedMessages.NoInternetButNecessaryFilesExist;
                    }
                    else
                    {
                        e.Result = FirmwareCheckerWorkFinishedMessages.NoFirmwareFiles;
                    }
                    return;
                }
            }

            // Example: FCU had a new version that downloaded and LP had none. This test is then
            // false, so the result is OperationCompleted.
            if (!fcuFirmwaresToDownload && !lpFirmwaresToDownload)
            {
                e.Result = FirmwareCheckerWorkFinishedMessages.NoNewFirmwares;
                return;
            }
            else
            {
                e.Result = FirmwareCheckerWorkFinishedMessages.OperationCompleted;
                return;
            }
        }

        /// <summary>
        /// Fills FCUFirmwaresOnline and FCUFirmwaresLocal as a side effect; CheckFolders on a later
        /// run reads the local one.
        /// </summary>
        bool CheckIfThereIsNewFCUFirmware()
        {
            CheckFirmwareParameters checkFirmPara = new CheckFirmwareParameters();
            checkFirmPara.firmwaresOnlinePath = FCUfirmwaresOnlinePath;
            checkFirmPara.firmwaresLocalPath = FCUfirmwareXmlLocalPath;
            checkFirmPara.firmwaresOnline = FCUFirmwaresOnline;
            checkFirmPara.firmwaresLocal = FCUFirmwaresLocal;

            return CheckIfThereIsNewFirmware(checkFirmPara);
        }

        bool CheckIfThereIsNewLPFirmware()
        {
            CheckFirmwareParameters checkFirmPara = new CheckFirmwareParameters();
            checkFirmPara.firmwaresOnlinePath = LPfirmwaresOnlinePath;
            checkFirmPara.firmwaresLocalPath = LPfirmwareXmlLocalPath;
            checkFirmPara.firmwaresOnline = LPFirmwaresOnline;
            checkFirmPara.firmwaresLocal = LPFirmwaresLocal;

            return CheckIfThereIsNewFirmware(checkFirmPara);
        }

        /// <summary>
        /// Returns true when some online version is absent from the local index, or when no index
        /// exists yet. Returns false when the catalog cannot be opened, so being offline counts as
        /// nothing new. Example: online has 1.0 and 1.1, local has 1.0, so the result is true
        /// because 1.1 is missing. Only version keys are compared, not the file addresses under
        /// them.
        /// </summary>
        bool CheckIfThereIsNewFirmware(CheckFirmwareParameters cfp)
        {
            cfp.firmwaresOnline.Clear();
            XmlTextReader reader = new XmlTextReader(cfp.firmwaresOnlinePath);
            reader.DtdProcessing = DtdProcessing.Ignore;
            try
            {
                // MoveToContent performs the first read, so an unreachable address or a malformed
                // document start throws here and is caught.
                reader.MoveToContent();
            }
            catch
            {
                return false;
            }
            ParseXml(reader, cfp.firmwaresOnline);
            reader.Close();

            // Local versions that are no longer online have no effect; only online keys are looked
            // up.
            if (File.Exists(cfp.firmwaresLocalPath))
            {
                reader = new XmlTextReader(cfp.firmwaresLocalPath);
                ParseXml(reader, cfp.firmwaresLocal);
                reader.Close();

                foreach (KeyValuePair<Version, Firmware> onlineFirmware in cfp.firmwaresOnline)
                {
                    if (!cfp.firmwaresLocal.ContainsKey(onlineFirmware.Key))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Unlike the check-only call, this also sets firmwareFolderLocalPath, which CheckFirmwares
        /// needs to place the downloads.
        /// </summary>
        bool CheckAndDownloadFCUFirmwares()
        {
            CheckFirmwareParameters checkFirmPara = new CheckFirmwareParameters();
            checkFirmPara.firmwaresOnlinePath = FCUfirmwaresOnlinePath;
            checkFirmPara.firmwaresLocalPath = FCUfirmwareXmlLocalPath;
            checkFirmPara.firmwareFolderLocalPath = FCUfirmwareLocalPath;
            checkFirmPara.firmwaresOnline = FCUFirmwaresOnline;
            checkFirmPara.firmwaresLocal = FCUFirmwaresLocal;

            return CheckFirmwares(checkFirmPara);
        }

        bool CheckAndDownloadLPFirmwares()
        {
            CheckFirmwareParameters checkFirmPara = new CheckFirmwareParameters();
            checkFirmPara.firmwaresOnlinePath = LPfirmwaresOnlinePath;
            checkFirmPara.firmwaresLocalPath = LPfirmwareXmlLocalPath;
            checkFirmPara.firmwareFolderLocalPath = LPfirmwareLocalPath;
            checkFirmPara.firmwaresOnline = LPFirmwaresOnline;
            checkFirmPara.firmwaresLocal = LPFirmwaresLocal;

            return CheckFirmwares(checkFirmPara);
        }

        /// <summary>
        /// Downloads every online version absent from the local index and records it there. With an
        /// existing index, each new version is downloaded, appended and saved at once, so earlier
        /// versions persist if a later one fails, and only the failed one is retried next run.
        /// Without an index, all versions are downloaded first and the index is saved once at the
        /// end. Returns false on an unreadable catalog or the first failed download.
        /// </summary>
        bool CheckFirmwares(CheckFirmwareParameters cfp)
        {
            // Najpierw zczytaj firmware dostępny online
            cfp.firmwaresOnline.Clear();
            XmlTextReader reader = new XmlTextReader(cfp.firmwaresOnlinePath);
            reader.DtdProcessing = DtdProcessing.Ignore;
            try
            {
                reader.MoveToContent();
            }
            catch
            {
                return false;
            }
            ParseXml(reader, cfp.firmwaresOnline);
            reader.Close();

            // Sprawdź czy w lokalnym miejscu istnieja pliki konfiguracyjne
            if (File.Exists(cfp.firmwaresLocalPath))
            {
                // jeśli tak
                reader = new XmlTextReader(cfp.firmwaresLocalPath);
                ParseXml(reader, cfp.firmwaresLocal);
                reader.Close();

                //Sprawdz czy istnieje firmware która nie jest pobrana, jesli tak ->pobierz
                foreach (KeyValuePair<Version, Firmware> onlineFirmware in cfp.firmwaresOnline)
                {
                    if (!cfp.firmwaresLocal.ContainsKey(onlineFirmware.Key))
                    {
                        // Reloaded for each missing version, so it already contains the entries
                        // saved by earlier iterations.
                        XDocument doc = XDocument.Load(cfp.firmwaresLocalPath);

                        WebClient webClient = new WebClient();

                        // The folder is named by Version.ToString(); for example, a catalog entry
                        // 2.1.0 gets the folder 2.1.0.
                        if (!Directory.Exists(cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key)) Directory.CreateDirectory(cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key);
                        try
                        {
                            // Each file is saved under the last segment of its address, and a null
                            // address is skipped. Any exception, including one from a manifest
                            // download, returns false before the index is touched for this
                            // version.
                            if (onlineFirmware.Value.LPFirmwarePath != null) webClient.DownloadFile(onlineFirmware.Value.LPFirmwarePath, cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.LPFirmwarePath));
                            if (onlineFirmware.Value.firmwareWithApplication != null) webClient.DownloadFile(onlineFirmware.Value.firmwareWithApplication, cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.firmwareWithApplication));
                            if (onlineFirmware.Value.firmwareWithoutApplication != null) webClient.DownloadFile(onlineFirmware.Value.firmwareWithoutApplication, cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.firmwareWithoutApplication));                       
                            foreach (KeyValuePair<string, string> manifest in onlineFirmware.Value.manifests)
                            {
                                // Manifest folders are per manifest name, not per version. Two
                                // versions whose manifest addresses end in the same file name
                                // therefore map to the same local path.
                                if (!Directory.Exists(manifestsLocalPath + "\\" + manifest.Key)) Directory.CreateDirectory(manifestsLocalPath + "\\" + manifest.Key);
                                webClient.DownloadFile(manifest.Value, manifestsLocalPath + "\\" + manifest.Key + "\\" + Path.GetFileName(manifest.Value));
                            }
                        }
                        catch
                        {
                            return false;
                        }
                        finally
                        {
                            webClient.Dispose();
                        }


                        // A null LPFirmwarePath marks an FCU entry, which records both firmware
                        // files plus one element per manifest. Each manifest element is named by
                        // its key so ParseXml maps it back. LP entries record only firmwarePath.
                        if (onlineFirmware.Value.LPFirmwarePath == null)
                        {
                            var manifests = new XElement[onlineFirmware.Value.manifests.Count];
                            int i = 0;
                            foreach (KeyValuePair<string, string> manifest in onlineFirmware.Value.manifests)
                            {
                                // Example: key control with an address ending control.xml becomes
                                // an element named control holding
                                // manifestsLocalPath\control\control.xml.
                                manifests[i] = new XElement(manifest.Key, manifestsLocalPath + "\\" + manifest.Key + "\\" + Path.GetFileName(manifest.Value));
                                i++;
                            }
                            // The stored paths are local, so the getters later return files on
                            // disk rather than download addresses.
                            XElement firmware = new XElement("firmware",
                                new XElement("version", onlineFirmware.Key),
                                new XElement("minHwVersion", onlineFirmware.Value.minHwVersion),
                                new XElement("firmwareWithApplication", cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.firmwareWithApplication)),
                                new XElement("firmwareWithoutApplication", cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.firmwareWithoutApplication)),
                                manifests);
                            doc.Element("firmwares").Add(firmware);
                        }
                        else
                        {
                            XElement firmware = new XElement("firmware",
                                new XElement("version", onlineFirmware.Key),
                                new XElement("minHwVersion", onlineFirmware.Value.minHwVersion),
                                new XElement("firmwarePath", cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.LPFirmwarePath)));
                            doc.Element("firmwares").Add(firmware);
                        }
                        // Saved after each version so that a later failure does not lose this one.
                        doc.Save(cfp.firmwaresLocalPath);

                    }
                }
                return true;
            }
            else
            {
                // jeśli nie lokalny plik konfiguracyjny nie istnieje
                XDocument xdoc = new XDocument(new XDeclaration("1.0", "utf-8", null));

                XElement firmwares = new XElement("firmwares");
                xdoc.Add(firmwares);

                // srpawdzonego dostepnego firmware

                foreach (KeyValuePair<Version, Firmware> onlineFirmware in cfp.firmwaresOnline)
                {
                    // A new client per version, disposed in the finally block even when a download
                    // throws.
                    WebClient webClient = new WebClient();

                    if (!Directory.Exists(cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key)) Directory.CreateDirectory(cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key);

                    try
                    {
                        if (onlineFirmware.Value.LPFirmwarePath != null) webClient.DownloadFile(onlineFirmware.Value.LPFirmwarePath, cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.LPFirmwarePath));
                        if (onlineFirmware.Value.firmwareWithApplication != null) webClient.DownloadFile(onlineFirmware.Value.firmwareWithApplication, cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.firmwareWithApplication));                       
                        if (onlineFirmware.Value.firmwareWithoutApplication != null) webClient.DownloadFile(onlineFirmware.Value.firmwareWithoutApplication, cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.firmwareWithoutApplication));                       
                        foreach (KeyValuePair<string, string> manifest in onlineFirmware.Value.manifests)
                        {
                            if (!Directory.Exists(manifestsLocalPath + "\\" + manifest.Key)) Directory.CreateDirectory(manifestsLocalPath + "\\" + manifest.Key);
                            webClient.DownloadFile(manifest.Value, manifestsLocalPath + "\\" + manifest.Key + "\\" + Path.GetFileName(manifest.Value));
                        }
                    }
                    catch
                    {
                        // Returning here skips the Save below, so no index is written for any
                        // version in this run.
                        return false;
                    }
                    finally
                    {
                        webClient.Dispose();
                    }
                    var manifests = new XElement[onlineFirmware.Value.manifests.Count];

                    if (onlineFirmware.Value.LPFirmwarePath == null)
                    {
                        int i = 0;
                        foreach(KeyValuePair<string, string> manifest in onlineFirmware.Value.manifests)
                        {
                            manifests[i] = new XElement(manifest.Key, manifestsLocalPath + "\\" + manifest.Key + "\\" + Path.GetFileName(manifest.Value));
                            i++;
                        }
                        
                        XElement firmware = new XElement("firmware",
                            new XElement("version", onlineFirmware.Key),
                            new XElement("minHwVersion", onlineFirmware.Value.minHwVersion),
                            new XElement("firmwareWithApplication", cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.firmwareWithApplication)),
                            new XElement("firmwareWithoutApplication", cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.firmwareWithoutApplication)),
                            manifests);
                        
                        xdoc.Element("firmwares").Add(firmware);
                    }
                    else
                    {
                        XElement firmware = new XElement("firmware",
                            new XElement("version", onlineFirmware.Key),
                            new XElement("minHwVersion", onlineFirmware.Value.minHwVersion),
                            new XElement("firmwarePath", cfp.firmwareFolderLocalPath + "\\" + onlineFirmware.Key + "\\" + Path.GetFileName(onlineFirmware.Value.LPFirmwarePath)));
                        xdoc.Element("firmwares").Add(firmware);
                    }
                }

                // The only write in this branch, reached only when every download succeeded.
                xdoc.Save(cfp.firmwaresLocalPath);

                return true;

            }
        }

        /// <summary>
        /// Creates the tool folders, then downloads each of the four tool files only if it is
        /// absent. Files fetched before a failure are kept, so the next run fetches only the rest.
        /// Returns false on the first download error.
        /// </summary>
        bool CheckNeccesaryFiles()
        {
            CheckAndCreateFolder(sedonaLocalPath);
            CheckAndCreateFolder(sedonaLocalPath + "\\apps");
            CheckAndCreateFolder(sedonaLocalPath + "\\bin");
            CheckAndCreateFolder(sedonaLocalPath + "\\lib");
            CheckAndCreateFolder(sedonaLocalPath + "\\manifests");

            WebClient webClient = new WebClient();
            try
            {
                if (!File.Exists(sedonaLocalPath + "\\bin\\sedonac.exe")) webClient.DownloadFile("http://updates.example/fcu/FCU_Updater/sedona/bin/sedonac.exe", sedonaLocalPath + "\\bin\\sedonac.exe");
                if (!File.Exists(sedonaLocalPath + "\\lib\\sedona.jar")) webClient.DownloadFile("http://updates.example/fcu/FCU_Updater/sedona/lib/sedona.jar", sedonaLocalPath + "\\lib\\sedona.jar");
                if (!File.Exists(sedonaLocalPath + "\\lib\\sedona.properties")) webClient.DownloadFile("http://updates.example/fcu/FCU_Updater/sedona/lib/sedona.properties", sedonaLocalPath + "\\lib\\sedona.properties");
                if (!File.Exists(sedonaLocalPath + "\\lib\\sedonac.jar")) webClient.DownloadFile("http://updates.example/fcu/FCU_Updater/sedona/lib/sedonac.jar", sedonaLocalPath + "\\lib\\sedonac.jar");

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                webClient.Dispose();
            }
        }

        /// <summary>
        /// Ensures the base folders exist. For each version last parsed into FCUFirmwaresLocal, it
        /// also ensures the version folder and one manifest folder per manifest key. The apps, bin
        /// and lib folders are rechecked once per version, so with an empty dictionary they are not
        /// created here.
        /// </summary>
        void CheckFolders()
        {
            CheckAndCreateFolder(FCUfirmwareLocalPath);
            CheckAndCreateFolder(sedonaLocalPath);
            foreach (KeyValuePair<Version, Firmware> firm in FCUFirmwaresLocal)
            {
                CheckAndCreateFolder(FCUfirmwareLocalPath + $"\\{firm.Key}");

                CheckAndCreateFolder(sedonaLocalPath + "\\apps");
                CheckAndCreateFolder(sedonaLocalPath + "\\bin");
                CheckAndCreateFolder(sedonaLocalPath + "\\lib");
                foreach (KeyValuePair<string, string> manifest in firm.Value.manifests)
                {
                    CheckAndCreateFolder(sedonaLocalPath + "\\manifests\\" + manifest.Key);
                }
            }
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        void CheckAndCreateFolder(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Bundles one family's catalog address, index path, download folder and dictionaries, so
        /// one routine serves both FCU and LP. The dictionaries are the checker's own instances, so
        /// the routines fill the checker's fields. firmwareFolderLocalPath stays null in check-only
        /// calls, which never read it.
        /// </summary>
        private class CheckFirmwareParameters
        {
            public string firmwaresOnlinePath;
            public string firmwaresLocalPath;
            public string firmwareFolderLocalPath;
            public Dictionary<Version, Firmware> firmwaresOnline;
            public Dictionary<Version, Firmware> firmwaresLocal;
        }

        /// <summary>
        /// Streams a firmwares XML into the dictionary, keyed by version. It remembers the last
        /// element name and assigns each text node to the field that name selects. An entry is
        /// committed when the next firmware element opens, and once more after the loop for the
        /// last entry. A duplicate version keeps the first entry, and unknown element names are
        /// ignored. If the reader cannot reach content, the dictionary is left unchanged.
        /// </summary>
        private static void ParseXml(XmlTextReader reader, Dictionary<Version, Firmware> firmwares)
        {
            Firmware firmware = null;
            Version firmwareVersion = null;


            string elementName = "";

            try
            {
                reader.MoveToContent();
            }
            catch
            {
                return;
            }

            // Cleared only after the reader has proved readable.
            firmwares.Clear();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        elementName = reader.Name;

                        if (elementName == "firmware")
                        {
                            // The commit waits for the next opening firmware element, by which
                            // point all text of the previous entry has been read.
                            if (firmware != null)
                            {
                                if (!firmwares.ContainsKey(firmwareVersion)) firmwares.Add(firmwareVersion, firmware);
                                
                            }
                            firmware = new Firmware();
                        }
                        break;
                    // Text is attributed to elementName, which is not reset at end tags.
                    case XmlNodeType.Text:
                        if (reader.HasValue)
                        {
                            switch (elementName)
                            {
                                case "version":
                                    // Version parsing throws on text with a single component such
                                    // as 1, or on non-numeric parts.
                                    firmwareVersion = new Version(reader.Value);
                                    break;
                                case "minHwVersion":
                                    firmware.minHwVersion = new Version(reader.Value);
                                    break;
                                case "firmwarePath":
                                    firmware.LPFirmwarePath = reader.Value;
                                    break;
                                case "firmwareWithApplication":
                                    firmware.firmwareWithApplication = reader.Value;
                                    break;
                                case "firmwareWithoutApplication":
                                    firmware.firmwareWithoutApplication = reader.Value;
                                    break;

                                // The manifest key is the element name, which CheckFirmwares
                                // reuses for the manifest folder and for the element it writes.
                                case "control":
                                    firmware.manifests.Add("control", reader.Value);
                                    break;
                                case "inet":
                                    firmware.manifests.Add("inet", reader.Value);
                                    break;
                                case "iSMA_BACnetMasterSlave":
                                    firmware.manifests.Add("iSMA_BACnetMasterSlave", reader.Value);
                                    break;
                                case "iSMA_FCU":
                                    firmware.manifests.Add("iSMA_FCU", reader.Value);
                                    break;
                                case "iSMA_ModbusAsyncNetwork":
                                    firmware.manifests.Add("iSMA_ModbusAsyncNetwork", reader.Value);
                                    break;
                                case "iSMA_RoomDevices_Modbus":
                                    firmware.manifests.Add("iSMA_RoomDevices_Modbus", reader.Value);
                                    break;
                                case "iSMA_AdvancedControl":
                                    firmware.manifests.Add("iSMA_AdvancedControl", reader.Value);
                                    break;
                                case "iSMA_platFCU":
                                    firmware.manifests.Add("iSMA_platFCU", reader.Value);
                                    break;
                                case "sox":
                                    firmware.manifests.Add("sox", reader.Value);
                                    break;
                                case "sys":
                                    firmware.manifests.Add("sys", reader.Value);
                                    break;
                            }
                        }
                        break;
                }
            }
            // Adds the last entry, which no following firmware element committed.
            if (firmware != null && firmwareVersion != null && !firmwares.ContainsKey(firmwareVersion)) firmwares.Add(firmwareVersion, firmware);
        }

        /// <summary>
        /// Returns the highest version in the local FCU index, or 0.0 when the index lists none.
        /// When the index is absent, it starts a background check and returns empty, so a later
        /// call is needed to get a value.
        /// </summary>
        public string FCUActualFirmwareVersion()
        {
            if (File.Exists(FCUfirmwareXmlLocalPath))
            {
                FCUFirmwaresLocal.Clear();
                XmlTextReader reader = new XmlTextReader(FCUfirmwareXmlLocalPath);
                ParseXml(reader, FCUFirmwaresLocal);
                reader.Close();
                return GetLatestFirmwareVersionFromLocalPath(FCUFirmwaresLocal);
            }
            else
            {
                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
                return "";
            }
        }

        /// <summary>
        /// Same as the FCU version getter, but for the LP index.
        /// </summary>
        public string LPActualFirmwareVersion()
        {
            if (File.Exists(LPfirmwareXmlLocalPath))
            {
                LPFirmwaresLocal.Clear();
                XmlTextReader reader = new XmlTextReader(LPfirmwareXmlLocalPath);
                ParseXml(reader, LPFirmwaresLocal);
                reader.Close();
                return GetLatestFirmwareVersionFromLocalPath(LPFirmwaresLocal);
            }
            else
            {
                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
                return "";
            }
        }

        /// <summary>
        /// Version comparison is numeric per component, so with 1.9 and 1.10 present, 1.10 wins. An
        /// empty dictionary returns the starting value 0.0.
        /// </summary>
        public string GetLatestFirmwareVersionFromLocalPath(Dictionary<Version, Firmware> firmwaresLocal)
        {
            Version actualFirmware = new Version("0.0");
            foreach (KeyValuePair<Version, Firmware> firm in firmwaresLocal)
            {
                if (firm.Key > actualFirmware)
                {
                    actualFirmware = firm.Key;
                }
            }

            return actualFirmware.ToString();
        }

        /// <summary>
        /// Runs the same highest-version scan but returns the chosen entry's file path, and
        /// withApplication picks which of the two FCU files. Returns an empty string when no
        /// version is above 0.0.
        /// </summary>
        public string FCUGetLatestFirmwareFile(bool withApplication)
        {
            if (File.Exists(FCUfirmwareXmlLocalPath))
            {
                FCUFirmwaresLocal.Clear();
                XmlTextReader reader = new XmlTextReader(FCUfirmwareXmlLocalPath);
                ParseXml(reader, FCUFirmwaresLocal);
                reader.Close();
                Version actualFirmware = new Version("0.0");
                string firmwareFile = string.Empty;
                foreach (KeyValuePair<Version, Firmware> firm in FCUFirmwaresLocal)
                {
                    if (firm.Key > actualFirmware)
                    {
                        if (withApplication)
                        {
                            firmwareFile = firm.Value.firmwareWithApplication;
                        }
                        else
                        {
                            firmwareFile = firm.Value.firmwareWithoutApplication;
                        }
                        actualFirmware = firm.Key;
                    }
                }
                return firmwareFile;
            }
            else
            {
                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
                return "";
            }
        }

        /// <summary>
        /// Returns the firmwarePath of the highest LP version. On a missing index it starts a
        /// background check, like the FCU getters.
        /// </summary>
        public string LPGetLatestFirmwareFile()
        {
            if (File.Exists(LPfirmwareXmlLocalPath))
            {
                LPFirmwaresLocal.Clear();
                XmlTextReader reader = new XmlTextReader(LPfirmwareXmlLocalPath);
                ParseXml(reader, LPFirmwaresLocal);
                reader.Close();
                Version actualFirmware = new Version("0.0");
                string firmwareFile = string.Empty;
                foreach (KeyValuePair<Version, Firmware> firm in LPFirmwaresLocal)
                {
                    if (firm.Key > actualFirmware)
                    {
                        firmwareFile = firm.Value.LPFirmwarePath;
                        actualFirmware = firm.Key;
                    }
                }
                return firmwareFile;
            }
            else
            {
                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
                return "";
            }
        }

        /// <summary>
        /// Uses exact Version equality, so 1.2 does not match 1.2.0. On a match it returns the file
        /// without the application; otherwise it returns an empty string.
        /// </summary>
        public string GetFirmwareFileForChosenFirmwareVersion(Version versionOfFirmware)
        {
            if (File.Exists(FCUfirmwareXmlLocalPath))
            {
                FCUFirmwaresLocal.Clear();
                XmlTextReader reader = new XmlTextReader(FCUfirmwareXmlLocalPath);
                ParseXml(reader, FCUFirmwaresLocal);
                reader.Close();
                string firmwareFile = string.Empty;
                foreach (KeyValuePair<Version, Firmware> firm in FCUFirmwaresLocal)
                {
                    if (firm.Key == versionOfFirmware)
                    {
                        firmwareFile = firm.Value.firmwareWithoutApplication;
                        break;
                    }
                }
                return firmwareFile;
            }
            else
            {
                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
                return "";
            }
        }
    }
}

/*
 * Lets the user pick a project either from a recent-projects list kept in application settings or
 * by browsing for a config.ELDALIO file, then reads that XML file into the public properties
 * (serial settings, protocol, devices) and gathers the per-device backups it lists. The recent
 * list is loaded into the combo box newest first, and each selection writes the entry's parent
 * folder into a label that OK_Click joins with the item text to rebuild the path. On success
 * OK_Click moves the project folder to the end of the settings list, saves it and closes with
 * DialogResult.OK. The second constructor builds no controls and only parses a given file, or only
 * reads its backups.
 */
using FCU_Updater.Classes;
using FCU_Updater.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;


namespace FCU_Updater.Widgets
{
    public partial class OpenProject : Form
    {
        /// <summary>
        /// Folder that holds the config file; GetListOfAvailableBackups builds every backup path
        /// from it, so it must be set before that method runs.
        /// </summary>
        public string ProjectLocation { get; set; }
        public string ProjectName { get; set; }
        public int SelectedProtocol { get; set; }
        public string ComPort { get; set; }
        public uint Baudrate { get; set; }
        public string ParityBits { get; set; }
        /// <summary>
        /// Read with Convert.ToInt16, so a value outside -32768..32767 throws and the whole parse
        /// returns false.
        /// </summary>
        public short SoftwareBacnetId { get; set; }
        public List<FcuDevice> ListOfDevices { get; set; }
        public List<Backup> BackupList { get; set; }
        /// <summary>
        /// The settings entries reversed, so index i here matches combo item i;
        /// cb_RecentProjects_SelectedIndexChanged relies on that alignment.
        /// </summary>
        private string[] listOfRecentProjects { get; set; }

        /// <summary>
        /// Backups of one device, keyed by its numeric MAC address. The dictionary maps a backup
        /// folder name to the .sab path and the firmware version recorded for that device, so one
        /// folder name can appear once per device; a repeat makes Dictionary.Add throw.
        /// </summary>
        public class Backup
        {
            public short macAddress;
            public Dictionary<string, KeyValuePair<string, Version>> backups = new Dictionary<string, KeyValuePair<string, Version>>();

            public Backup()
            { 
            }
        }

        /// <summary>
        /// Setting SelectedIndex inside AddRecentProjectsFromSettingsToComboBox raises
        /// SelectedIndexChanged, so the label already holds the newest entry's parent folder when
        /// the form opens with Recent checked.
        /// </summary>
        public OpenProject()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;                    
            AddRecentProjectsFromSettingsToComboBox();            
        }

        /// <summary>
        /// InitializeComponent is not called here, so neither branch may touch a control; the parse
        /// branch passes a path so ParseChosenConfigurationFile skips the radio buttons, and the
        /// backup branch sets ProjectLocation first because backup paths are built from it.
        /// </summary>
        public OpenProject(string configurationFile, bool onlyBackupList)
        {
            if (onlyBackupList)
            {
                ProjectLocation = CurrentProject.Instance.ProjectFolder;
                BackupList = GetListOfAvailableBackups(configurationFile);
            }
            else
            {
                ParseChosenConfigurationFile(configurationFile);
            }
        }

        /// <summary>
        /// DTDs are ignored and no resolver is set, so external entities are not fetched; the
        /// reader is disposed once the document is loaded.
        /// </summary>
        private static XDocument LoadXmlDocument(string path)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(path, settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// Rebuilds the combo from settings each time it runs, so it can also refresh the list
        /// after an entry is removed.
        /// </summary>
        private void AddRecentProjectsFromSettingsToComboBox()
        {
            StringCollection recentProjects = Properties.Settings.Default.RecentProjects;
            listOfRecentProjects = new string[recentProjects.Count];
            recentProjects.CopyTo(listOfRecentProjects, 0);

            // recentProjects has paths in the order of oldest as first item, newer items are added with 
            // recentProjects.Add(ProjectLocation) and when loading the items into combobox, we need them in the order newest first.
            Array.Reverse(listOfRecentProjects);

            var onlyProjectNameList = new List<string>();
            foreach (var projectLocation in listOfRecentProjects)
            {
                // Only the last folder segment is shown; the parent folder comes back through the
                // label.
                onlyProjectNameList.Add((Path.GetFileName(projectLocation)));
            }
            var array = onlyProjectNameList.ToArray();
            cb_RecentProjects.Items.Clear();
            cb_RecentProjects.Items.AddRange(array);

            if(cb_RecentProjects.Items.Count == 0)
            {
                // Placeholder for an empty list; OK_Click and the selection handler both test for
                // this exact text.
                cb_RecentProjects.Items.Add("None");
            }

            // Also fires SelectedIndexChanged; for the placeholder the handler leaves the label
            // unchanged.
            cb_RecentProjects.SelectedIndex = 0;
        }

        /// <summary>
        /// Validates the active choice, checks the file exists, parses it, and only then updates
        /// the recent list and closes, so a failed parse leaves the settings untouched.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            if ((rb_Recent.Checked && string.IsNullOrEmpty(cb_RecentProjects.Text)) || 
                (rb_Recent.Checked && cb_RecentProjects.Text.Equals("None")))
            {
                MessageBox.Show("Please choose project from the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (rb_Open.Checked && string.IsNullOrEmpty(tb_ProjectName.Text))
            {
                MessageBox.Show("Please choose proper project.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Recent entries store the project folder; the combo shows its last segment and the
            // label its parent. Stored "C:\Work\PlantA" gives label "C:\Work", item "PlantA", and
            // path "C:\Work\PlantA\config.ELDALIO".
            string filePath = rb_Recent.Checked ? (lbl_RecentProjectName.Text + "\\" + cb_RecentProjects.Text + "\\config.ELDALIO") : tb_ProjectName.Text;

            if (!CheckIfChosenRecentProjectExists(filePath))
            {
                MessageLogger.LogMessageFromApplication("Chosen project does not exist.");
                return;
            }

            // The parameterless call rebuilds the same path from the controls and checks it again
            // before reading.
            if (!ParseChosenConfigurationFile())
            {
                MessageBox.Show("Could not load project and backups! Please ensure that no files were deleted.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The end of the settings list counts as newest, since
            // AddRecentProjectsFromSettingsToComboBox reverses it; removing then re-adding moves
            // an existing entry there instead of duplicating it.
            StringCollection recentProjects = Properties.Settings.Default.RecentProjects;
            if (!recentProjects.Contains(ProjectLocation))
            {                
                Properties.Settings.Default.RecentProjects.Add(ProjectLocation);
            }
            else
            {
                // Location is recently opened, move it to the most recent location.
                Properties.Settings.Default.RecentProjects.Remove(ProjectLocation);
                Properties.Settings.Default.RecentProjects.Add(ProjectLocation);
            }
            // Assigned so that Mono writes it too: it saves no collection changed in place.
            Properties.Settings.Default.RecentProjects = recentProjects;
            Properties.Settings.Default.Save();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// With no argument the path comes from the controls and is checked first; with an argument
        /// it is read as given. Any exception, including a missing element (NullReferenceException)
        /// or a bad number or version, is logged and gives false, and properties assigned before
        /// the failure stay set.
        /// </summary>
        private bool ParseChosenConfigurationFile(string configurationFilePath = null)
        {
            var filePath = string.Empty;
            if (configurationFilePath == null)
            {
                filePath = rb_Recent.Checked ? (lbl_RecentProjectName.Text + "\\" + cb_RecentProjects.Text + "\\config.ELDALIO") : tb_ProjectName.Text;
                if (!CheckIfChosenRecentProjectExists(filePath))
                {
                    MessageLogger.LogMessageFromApplication("Chosen project does not exist.");
                    return false;
                }
            }
            else
            {
                filePath = configurationFilePath;
            }            

            // Get project data from configuration file.
            try
            {
                XDocument xmlDoc = LoadXmlDocument(filePath);
                ComPort = xmlDoc.Element("project").Element("comPort").Value;
                Baudrate = Convert.ToUInt32(xmlDoc.Element("project").Element("baudrate").Value);
                ParityBits = xmlDoc.Element("project").Element("parityBits").Value;
                SoftwareBacnetId = Convert.ToInt16(xmlDoc.Element("project").Element("softwareBacnetId").Value);
                // Only the exact text "BACnet MSTP" maps to BACnet; any other protocol value gives Modbus RTU.
                SelectedProtocol = xmlDoc.Element("project").Element("protocol").Value.Equals("BACnet MSTP") ? MainForm.SelectedProtocol.BACnetMSTP : MainForm.SelectedProtocol.ModbusRTU;
                // The project name is the folder holding the config file:
                // "C:\Work\PlantA\config.ELDALIO" gives name "PlantA" and location
                // "C:\Work\PlantA".
                ProjectName = Path.GetFileName(Path.GetDirectoryName(filePath));
                ProjectLocation = Path.GetDirectoryName(filePath);

                ListOfDevices = new List<FcuDevice>();
                // Descendants finds device elements at any depth below devices.
                foreach (var device in xmlDoc.Element("project").Element("devices").Descendants("device"))
                {
                    // Devices with an empty MAC are left out of ListOfDevices.
                    if (string.IsNullOrEmpty(device.Element("macAddress").Value))
                    {
                        continue;
                    }

                    var fcuDevice = new FcuDevice
                    {
                        Name = device.Element("name").Value,
                        FirmwareVersion = new Version(device.Element("firmwareVersion").Value),
                        MacAddress = device.Element("macAddress").Value,
                        DeviceBacnetId = Convert.ToUInt32(device.Element("bacnetId").Value),
                        ApplicationStatus = (int)SedonaVirtualMachineStatusHelper.SvmStatus.EMPTY_STRING
                    };

                    ListOfDevices.Add(fcuDevice);
                }

                // Runs after ProjectLocation is assigned above, because backup paths are built
                // from it.
                BackupList = GetListOfAvailableBackups(filePath);
            }
            catch (Exception ex)
            {
                MessageLogger.LogMessageFromApplication("Parse chosen configuration file: " + Environment.NewLine + ex.ToString());
                Debug.WriteLine(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the folder names under project/backups, opens each folder's own .ELDALIO file and
        /// groups the devices found there by MAC, one Backup per device. Exceptions are not caught
        /// here; ParseChosenConfigurationFile catches them, but the second constructor does not.
        /// </summary>
        private List<Backup> GetListOfAvailableBackups(string projectConfigurationPath)
        {
            var fileList = new List<Backup>();

            XDocument doc = LoadXmlDocument(projectConfigurationPath);
            var backupFoldersList = new List<string>();
            foreach (var backup in doc.Element("project").Element("backups").Descendants("backup"))
            {
                backupFoldersList.Add(backup.Value);
            }

            foreach (var backupFolderLocation in backupFoldersList)
            {
                // The folder name is used twice. Backup "B1" gives ProjectLocation\B1\B1.ELDALIO,
                // and device 5 in it gives ProjectLocation\B1\5.sab. Missing folders or .sab files
                // are skipped silently.
                var backupConfigurationFile = ProjectLocation + "\\" + backupFolderLocation + "\\" + backupFolderLocation + ".ELDALIO";
                if (File.Exists(backupConfigurationFile))
                {
                    XDocument configFile = LoadXmlDocument(backupConfigurationFile);
                    // Elements on an XDocument yields only the root, so a backup file's root
                    // element must itself be named devices.
                    foreach (XElement element in configFile.Elements("devices").Descendants("device"))
                    {
                        var singleDeviceBackup = new Backup();
                        // The MAC is parsed as a decimal number, so "5" gives 5 and the file name
                        // "5.sab"; non-numeric text throws.
                        short macAddress = Convert.ToInt16(element.Element("macAddress").Value);
                        // Merges across folders: device 5 found in both B1 and B2 ends as one
                        // Backup whose dictionary has keys B1 and B2.
                        var indexOfBackup = fileList.FindIndex(o => o.macAddress == macAddress);
                        var backupAppLocation = ProjectLocation + "\\" + backupFolderLocation + "\\" + macAddress + ".sab";

                        if (File.Exists(backupAppLocation))
                        {
                            var firmwareVersion = new Version(element.Element("firmwareVersion").Value);
                            if (indexOfBackup < 0)
                            {
                                singleDeviceBackup.macAddress = macAddress;
                                singleDeviceBackup.backups.Add(backupFolderLocation, new KeyValuePair<string, Version>(backupAppLocation, firmwareVersion));
                                fileList.Add(singleDeviceBackup);
                            }
                            else
                            {
                                fileList[indexOfBackup].backups.Add(backupFolderLocation, new KeyValuePair<string, Version>(backupAppLocation, firmwareVersion));
                            }
                        }
                    }
                }
            }

            return fileList;
        }        

        /// <summary>
        /// Returns true when the file exists for the checked mode. For a missing recent project it
        /// offers to drop the entry and returns false whichever answer is given.
        /// </summary>
        private bool CheckIfChosenRecentProjectExists(string filePath)
        {
            if (rb_Recent.Checked && !File.Exists(filePath))
            {
                if (filePath.Equals("None"))
                {
                    MessageBox.Show("Please choose a project.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                var outcome = MessageBox.Show("Chosen project does not exist anymore. Do you want to remove it from the recent projects list?",
                    "File not found", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (outcome == DialogResult.Yes)
                {
                    // The stored entry is the project folder, so the parent of
                    // ".\PlantA\config.ELDALIO" is the exact string to remove.
                    Properties.Settings.Default.RecentProjects.Remove(Directory.GetParent(filePath).ToString());
                    // Same reassignment as in OK_Click, so Mono also writes the changed
                    // collection.
                    Properties.Settings.Default.RecentProjects = Properties.Settings.Default.RecentProjects;
                    Properties.Settings.Default.Save();
                    // Rebuilds the combo so its items stay aligned with listOfRecentProjects after
                    // the removal.
                    AddRecentProjectsFromSettingsToComboBox();
                }
                return false;
            }

            if (rb_Open.Checked && !File.Exists(filePath))
            {
                MessageBox.Show("Could not open chosen file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btn_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();            
            // Only files named exactly config.ELDALIO can be picked, matching the name the
            // recent-project path assumes.
            ofd.Filter = "Configuration Files (config.ELDALIO)|config.ELDALIO";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Holds the full file path, which OK_Click passes straight to the checks and the
                // parse.
                tb_ProjectName.Text = ofd.FileName;
            }            
            ofd.Dispose();
        }

        /// <summary>
        /// The two radio buttons sit in different table panels, so Windows Forms does not make them
        /// exclusive; each handler clears the other by hand. That raises the other handler, whose
        /// else branch runs after this branch and so sets the final enabled and visible states.
        /// </summary>
        private void rb_Recent_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_Recent.Checked)
            {
                btn_Browse.Enabled = false;
                tb_ProjectName.Enabled = false;
                cb_RecentProjects.Enabled = true;
                lbl_RecentProjectName.Visible = false;
                rb_Open.Checked = false;
            }
            else
            {
                btn_Browse.Enabled = true;
                tb_ProjectName.Enabled = true;
                cb_RecentProjects.Enabled = false;
                lbl_RecentProjectName.Visible = true;
                rb_Recent.Checked = false;
            }
        }

        private void cb_RecentProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cb_RecentProjects.Text.Equals("None"))
            {
                // SelectedIndex indexes listOfRecentProjects directly; the placeholder is skipped
                // because that array is empty when it shows.
                lbl_RecentProjectName.Text = Directory.GetParent(listOfRecentProjects[cb_RecentProjects.SelectedIndex]).ToString();
            }
        }

        /// <summary>
        /// Mirror of rb_Recent_CheckedChanged; unchecking rb_Recent here runs its else branch last,
        /// which sets the final control states.
        /// </summary>
        private void rb_Open_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_Open.Checked)
            {
                btn_Browse.Enabled = true;
                tb_ProjectName.Enabled = true;
                cb_RecentProjects.Enabled = false;
                lbl_RecentProjectName.Visible = false;
                rb_Recent.Checked = false;
            }
            else
            {
                btn_Browse.Enabled = false;
                tb_ProjectName.Enabled = false;
                cb_RecentProjects.Enabled = true;
                lbl_RecentProjectName.Visible = true;
                rb_Open.Checked = false;
            }
        }
    }
}

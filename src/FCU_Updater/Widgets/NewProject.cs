/*
 * Collects a new project's name, parent folder and serial-line settings, then creates the project
 * folder and writes a config.ELDALIO XML file into it. The constructor fills the COM port list and
 * gives the location box a desktop default. OK_Click validates the fields through
 * BuildListOfErrors and copies the control values into the public properties. It then creates the
 * folder and calls CreateNecessaryFoldersAndXMLFile, which reads those properties, so they must be
 * assigned before that call. On success the project is recorded in the settings and the dialog
 * returns OK; on failure the new folder is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Diagnostics;
using System.IO.Ports;
using FCU_Updater.Classes;

namespace FCU_Updater.Widgets
{
    public partial class NewProject : Form
    {
        #region Public Fields

        /// <summary>
        /// These properties hold defaults (null or 0) until OK_Click assigns them, and it does so
        /// only after validation has passed.
        /// </summary>
        public string ComPort { get; set; }
        public string ParityBits { get; set; }
        public string ProjectName { get; set; }
        public string ProjectLocation { get; set; }
        public uint Baudrate { get; set; }
        public short SoftwareBacnetId { get; set; }
        /// <summary>
        /// Holds a MainForm.SelectedProtocol value; CreateNecessaryFoldersAndXMLFile compares it
        /// with ModbusRTU to choose the protocol text it writes.
        /// </summary>
        public int SelectedProtocol { get; set; }

        #endregion Public Fields

        #region Initialize

        /// <summary>
        /// Initializes a new instance of the NewProject class.
        /// </summary>
        public NewProject()
        {
            // The lines below use the controls, so InitializeComponent has to run first.
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            // Passing true selects the first entry, so the COM port box never starts empty.
            RefreshPortsInComboBox(true);

            // tb_Location is bound to the NewProjectLocation setting, so an empty setting falls
            // back to the desktop, and that value is saved for later runs.
            if (Properties.Settings.Default.NewProjectLocation == String.Empty)
            {
                tb_Location.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                Properties.Settings.Default.NewProjectLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                Properties.Settings.Default.Save();
            }

            tb_Name.Text = "Project Name";

            // The parity box is a DropDownList with "None" at index 0; without a selection its
            // Text would be empty.
            cb_ParityBits.SelectedIndex = 0;
        }
        #endregion Initialize

        #region Exception management
        /// <summary>
        /// Build a list of project errors. 
        /// </summary>
        /// <returns> List with info about errors.</returns>
        private List<string> BuildListOfErrors()
        {
            // Every check runs and all errors are gathered, so the user sees every problem in one
            // message box.
            List<string> listOfErrors = new List<string>();
            char[] forbiddenSigns = "<>:\\/|?*".ToCharArray();

            // Only the first forbidden character found is reported; for "A/B?C" the message names
            // '/'.
            int index = tb_Name.Text.IndexOfAny(forbiddenSigns);
            if (!(index < 0))
            {
                listOfErrors.Add(string.Format("Project name contains forbidden sign {0}", tb_Name.Text[index]));
            }

            if (String.IsNullOrEmpty(tb_Name.Text))
            {
                listOfErrors.Add("Project Name empty");
            }
            if (String.IsNullOrEmpty(tb_Location.Text))
            {
                listOfErrors.Add("Project Folder empty");
            }
            if (String.IsNullOrEmpty(cb_ComPort.Text))
            {
                listOfErrors.Add("COM Port empty");
            }
            // The baud rate is only checked for presence here; OK_Click handles text that is not a
            // number.
            if (String.IsNullOrEmpty(cb_Baudrate.Text))
            {
                listOfErrors.Add("Baud rate empty");
            }
            // The BACnet ID is required only with BACnet MSTP, since its box is disabled under
            // Modbus RTU.
            if (rb_BacnetMSTP.Checked && String.IsNullOrEmpty(tb_SoftwareBACnetID.Text))
            {
                listOfErrors.Add("Software BACnet ID empty");
            }

            return listOfErrors;
        }
        #endregion Exception management

        #region Project creation

        /// <summary>
        /// Create necessary folders and xml file.
        /// </summary>
        /// <returns>True if succcess.</returns>
        bool CreateNecessaryFoldersAndXMLFile()
        {
            try
            {
                // An existing config file is left untouched, and the method still returns true.
                if (!File.Exists(ProjectLocation + @"\" + "config.ELDALIO"))
                {
                    XDocument xDoc = new XDocument(
                        new XDeclaration("1.0", "utf-8", null));

                    XComment xComment = new XComment("Devices configuration file,  designed by Example Controls Ltd.");
                    xDoc.Add(xComment);

                    XElement xElement = new XElement("project");
                    xDoc.Add(xElement);

                    // The values come from the public properties that OK_Click has just set;
                    // "devices" and "backups" start empty.
                    xDoc.Element("project").Add(
                            new XElement("comPort", ComPort),
                            new XElement("baudrate", Baudrate),
                            new XElement("parityBits", ParityBits),
                            new XElement("softwareBacnetId", SoftwareBacnetId),
                            new XElement("protocol", (SelectedProtocol == MainForm.SelectedProtocol.ModbusRTU ? "Modbus RTU" : "BACnet MSTP")),
                            new XElement("devices"),
                            new XElement("backups"));
                    xDoc.Save(ProjectLocation + @"\" + "config.ELDALIO");
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and reported as false, which makes OK_Click delete the new
                // folder.
                MessageLogger.LogMessageFromApplication("New Project create necessary folders and XML: " + Environment.NewLine + e.ToString());
                Debug.WriteLine(e.ToString());
                return false;
            }
            return true;
        }
        #endregion Project creation

        #region UI Utility
        /// <summary>
        /// Refresh ports in combobox.
        /// </summary>
        private void RefreshPortsInComboBox(bool selectIndex)
        {
            // The list is rebuilt from the ports the system reports. COM1 is added at index 0 when
            // it is missing, so COM3 and COM4 give COM1, COM3, COM4.
            cb_ComPort.Items.Clear();
            cb_ComPort.Items.AddRange(SerialPort.GetPortNames());
            if (!cb_ComPort.Items.Contains("COM1"))
            {
                cb_ComPort.Items.Insert(0, "COM1");
            }
            if (selectIndex)
            {
                if (cb_ComPort.Items.Count > 0)
                    cb_ComPort.SelectedIndex = 0;
            }
        }

        #endregion UI Utility

        #region UI Events

        /// <summary>
        /// Shows a dialog to select directory for new project.
        /// </summary>
        private void btn_Browse_Click(object sender, EventArgs e)
        {
            // The chosen path goes into tb_Location, and the data binding also writes it to the
            // NewProjectLocation setting.
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tb_Location.Text = fbd.SelectedPath;
            }
            fbd.Dispose();
        }

        /// <summary>
        /// Change Radio btn selection and highlight label
        /// </summary>
        private void rb_ModbusRTU_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share one container, so unchecking Modbus RTU also raises this
            // handler; that single handler covers both states.
            if (rb_ModbusRTU.Checked)
            {
                rb_ModbusRTU.BackColor = System.Drawing.SystemColors.ButtonHighlight;
                rb_BacnetMSTP.BackColor = System.Drawing.SystemColors.Control;
                lbl_ParityBits.Enabled = true;
                lbl_SoftwareBACnetID.Enabled = false;
                cb_ParityBits.Enabled = true;
                tb_SoftwareBACnetID.Enabled = false;
            }
            else
            {
                rb_ModbusRTU.BackColor = System.Drawing.SystemColors.Control;
                rb_BacnetMSTP.BackColor = System.Drawing.SystemColors.ButtonHighlight;
                lbl_ParityBits.Enabled = false;
                lbl_SoftwareBACnetID.Enabled = true;
                cb_ParityBits.Enabled = false;
                tb_SoftwareBACnetID.Enabled = true;
            }
        }

        /// <summary>
        /// Reresh ports in ComboBox.
        /// </summary>
        private void cb_ComPort_DropDown(object sender, EventArgs e)
        {
            RefreshPortsInComboBox(false);
        }
        #endregion UI Events

        #region OK/Cancel
        /// <summary>
        /// Check fields, create project and close dialog.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            // Errors are joined with ", " under an "Error:" line, and the form stays open.
            List<string> listOfErrors = BuildListOfErrors();
            if (listOfErrors.Count > 0)
            {
                MessageBox.Show(string.Format("Error:{0}{1}", Environment.NewLine, string.Join(", ", listOfErrors.ToArray())), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                ProjectName = tb_Name.Text;
                ComPort = cb_ComPort.Text;
                // The project folder is the parent plus the name: "C:\Work" and "Site1" give
                // "C:\Work\Site1".
                ProjectLocation = tb_Location.Text + @"\" + tb_Name.Text;
                ParityBits = cb_ParityBits.Text;
                uint tempBaudrate = 0;
                short tempBacnetId = 0;
                // Text that does not parse as a uint, such as "fast", falls back to 115200.
                if (UInt32.TryParse(cb_Baudrate.Text, out tempBaudrate))
                {
                    Baudrate = tempBaudrate;
                }
                else
                {
                    Baudrate = 115200;
                }

                // Text outside -32768..32767 or not a number gives 0; the ID is parsed in Modbus
                // mode too, where the box keeps its "0" default.
                if (Int16.TryParse(tb_SoftwareBACnetID.Text, out tempBacnetId))
                {
                    SoftwareBacnetId = tempBacnetId;
                }
                else
                {
                    SoftwareBacnetId = 0;
                }

                SelectedProtocol = rb_ModbusRTU.Checked ? MainForm.SelectedProtocol.ModbusRTU : MainForm.SelectedProtocol.BACnetMSTP;

                // An existing folder is refused, so the config file is only ever written into a
                // folder this dialog has just created.
                if (Directory.Exists(ProjectLocation) == false)
                {
                    try
                    {
                        Directory.CreateDirectory(ProjectLocation);
                    }
                    catch (Exception exception)
                    {
                        Debug.WriteLine(exception.ToString());
                        MessageBox.Show("Failed to create the project in chosen directory.");
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Chosen directory already exists.");
                    return;
                }

                if (CreateNecessaryFoldersAndXMLFile())
                {
                        // Stored in the form Open Project reads back, one entry a project folder
                        // (under Mono a backslash path reads back with '/').
                        Properties.Settings.Default.RecentProjects.Add(Path.GetFullPath(ProjectLocation));
                        // Assigned so that Mono writes it too: it saves no collection changed in place.
                        Properties.Settings.Default.RecentProjects = Properties.Settings.Default.RecentProjects;
                        // The parent folder is remembered for the next dialog: "C:\Work\Site1" is
                        // stored as "C:\Work".
                        Properties.Settings.Default.NewProjectLocation = Directory.GetParent(ProjectLocation).ToString();
                        Properties.Settings.Default.Save();
                        // Setting DialogResult closes the dialog when it is shown modally.
                        this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // The folder made above goes again, so that OK can be pressed once more.
                    try
                    {
                        // The recursive delete also removes anything the failed write left behind.
                        // A failed delete is only written to debug output.
                        Directory.Delete(ProjectLocation, true);
                    }
                    catch (Exception exception)
                    {
                        Debug.WriteLine(exception.ToString());
                    }
                    MessageBox.Show("Failed to create necessary files. Please ensure that it is possible to create the project in chosen folder.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves the public properties unset; setting DialogResult closes a modal
            // dialog.
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion OK/Cancel
    }
}

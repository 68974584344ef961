/*
 * Builds a fixed dialog from assembly metadata when constructed: product name, company, assembly
 * version and description fill its labels and text box, and OK closes it with DialogResult.OK.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace FCU_Updater.Widgets
{
    /// <summary>
    /// Shows the product name, version, company and description of the assembly.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            Assembly assembly = Assembly.GetExecutingAssembly();
            Text = string.Format("About {0}", Application.ProductName);
            lbl_ProductName.Text = Application.ProductName;
            lbl_Version.Text = string.Format("Version {0}", assembly.GetName().Version);
            lbl_CompanyName.Text = Application.CompanyName;
            // GetCustomAttribute returns null when the assembly has no description attribute, so
            // the text box is then left empty.
            AssemblyDescriptionAttribute description = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
            tb_Description.Text = description != null ? description.Description : string.Empty;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and returns this value from
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}

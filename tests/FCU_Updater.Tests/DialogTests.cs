/*
 * Opens the AddDevice and AboutBox dialogs directly on the UI thread. The tests fill in text
 * boxes, invoke the private OK_Click handler, then check DialogResult, the values the dialog
 * exposes and the recorded message-box texts. Protocol is set on the CurrentProject singleton
 * before each AddDevice test, since the two tests expect different checks per protocol.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using FCU_Updater.Classes;
using FCU_Updater.Widgets;
using Xunit;
using static FCU_Updater.Tests.FormsHelper;

namespace FCU_Updater.Tests
{
    /// <summary>J5 Add device, J24 About.</summary>
    public class DialogTests
    {
        [Fact]
        public void AddDevice_BacnetDerivesIdFromMacAndRefusesDuplicate()
        {
            CurrentProject.Instance.Protocol = MainForm.SelectedProtocol.BACnetMSTP;
            // MAC 7 is already listed; the second dialog below tries to add it again.
            var listed = new List<FcuDevice> { new FcuDevice { MacAddress = "7", DeviceBacnetId = 826007 } };
            RunOnUiThread(() =>
            {
                var form = new AddDevice(listed);
                Get<TextBox>(form, "macAddressTextBox").Text = "5";
                // Under BACnet the id follows the MAC as it is typed: MAC 5 gives 826005, the same
                // pattern as the listed 7 with 826007.
                Assert.Equal("826005", Get<TextBox>(form, "bacnetIdTextBox").Text);
                Click(form, "OK_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(5, form.MacAddress);
                Assert.Equal(826005u, form.BacnetId);

                var duplicate = new AddDevice(listed);
                // Started before the click, so the duplicate warning is recorded and closed rather
                // than blocking the thread.
                var messages = DismissMessageBoxes();
                Get<TextBox>(duplicate, "macAddressTextBox").Text = "7";
                Click(duplicate, "OK_Click");
                Assert.Contains(messages, m => m.Contains("already added device with Mac Address 7"));
                // A refused entry leaves DialogResult unset to OK, so the dialog would stay open.
                Assert.NotEqual(DialogResult.OK, duplicate.DialogResult);
            });
        }

        [Fact]
        public void AddDevice_ModbusRefusesMacThatIsNotAByte()
        {
            CurrentProject.Instance.Protocol = MainForm.SelectedProtocol.ModbusRTU;
            RunOnUiThread(() =>
            {
                var form = new AddDevice(new List<FcuDevice>());
                var messages = DismissMessageBoxes();
                // 300 does not fit in a byte, whose range is 0 to 255, so the entry is refused.
                Get<TextBox>(form, "macAddressTextBox").Text = "300";
                Click(form, "OK_Click");
                Assert.Contains(messages, m => m.Contains("proper numeric values"));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            });
        }

        [Fact]
        public void About_ShowsAssemblyVersion()
        {
            RunOnUiThread(() =>
            {
                var about = new AboutBox();
                Assert.Equal("Version 1.0.0.0", Get<Label>(about, "lbl_Version").Text);
            });
        }
    }
}

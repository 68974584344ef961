using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using FCU_Updater.Classes;
using EVMEMEX.USBHid;

namespace FCU_Updater.Widgets
{
    public partial class SOX : Form
    {
        private readonly USBHid usbHid;
        private readonly MainForm mainForm;
        private Stopwatch sw;

        public SOX(USBHid usbHid)
        {
            InitializeComponent();
            this.usbHid = usbHid;
            // Assumes the first entry in Application.OpenForms is the MainForm; any other first
            // form makes this cast throw.
            mainForm = (MainForm)Application.OpenForms[0];

            StartPosition = FormStartPosition.CenterScreen;
        }

        private void btn_SOXBeginCommunication_Click(object sender, EventArgs e)
        {
            btn_SOXBeginCommunication.Enabled = false;
            btn_SOXStopCommunication.Enabled = true;

            // The port text is read here, on the UI thread, and handed to the worker.
            if (!bw_Sox.IsBusy) bw_Sox.RunWorkerAsync(tb_SoxPort.Text);
        }

        private void btn_SOXStopCommunication_Click(object sender, EventArgs e)
        {
            // Only sets a flag; the worker sees it at the end of its current pass, after one more
            // receive and queue step.
            bw_Sox.CancelAsync();
        }

        private void bw_Sox_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            sw = new Stopwatch();
            byte[] acceptedBytes;

            IPAddress ip = IPAddress.Parse("127.0.0.1");
            // Non-numeric text or values outside 0 to 65535 throw here, as does a port already in
            // use when the UdpClient binds. DoWork then ends before the loop, and
            // RunWorkerCompleted runs with the error.
            int port = Convert.ToUInt16((string)e.Argument);
            IPEndPoint localEndPoint = new IPEndPoint(ip, port);
            UdpClient udpServer = new UdpClient(localEndPoint);

            Invoke((Action)delegate
            {
                tb_Sox.AppendText(DateTime.Now.ToString("HH:mm:ss") + ": Waiting for connection with the Workplace.");
                tb_Sox.AppendText(Environment.NewLine);
            });

            // Receive overwrites this endpoint with the sender's address, so queued replies go to
            // whichever sender was received last.
            IPEndPoint remoteEndPoint = new IPEndPoint(ip, 0);

            while (true)
            {
                if (udpServer.Available > 0)
                {
                    mainForm.soxEnabled = true;

                    try
                    {
                        acceptedBytes = udpServer.Receive(ref remoteEndPoint);
                        // A full chunk fills bytes 3 to 64, so an OutputReportLength below 65
                        // makes Array.Copy throw into the catch below.
                        byte[] report = new byte[usbHid.SpecifiedDevice.OutputReportLength];

                        Debug.WriteLine($"{sw.ElapsedMilliseconds}: rec from UDP {acceptedBytes.Length}B");

                        int acceptLen = acceptedBytes.Length;

                        if (acceptLen == 11 && acceptedBytes[4] == 18)
                        {
                            Invoke((Action)delegate
                            {
                                tb_Sox.AppendText(DateTime.Now.ToString("HH:mm:ss") + ": Sox opened.");
                                tb_Sox.AppendText(Environment.NewLine);
                            });
                        }
                        else if (acceptLen == 5 && acceptedBytes[4] == 112)
                        {
                            Invoke((Action)delegate
                            {
                                tb_Sox.AppendText(DateTime.Now.ToString("HH:mm:ss") + ": Sox closed.");
                                tb_Sox.AppendText(Environment.NewLine);
                            });
                        }

                        // acceptLen counts the bytes not yet sent. Example with 150 bytes: reports
                        // at offsets 0 and 62 get byte 2 = 0x80 + 62 (190) because 150 and 88
                        // exceed 62, then offset 124 sends the last 26 bytes with byte 2 = 26.
                        // Exactly 62 bytes go out as one report with byte 2 = 62.
                        for (int i = 0; i < acceptedBytes.Length; i += 62)
                        {
                            report[1] = 0x70;

                            if (acceptLen > 62)
                            {
                                report[2] = 0x80 + 62;
                                Array.Copy(acceptedBytes, i, report, 3, 62);

                                Debug.WriteLine($"{sw.ElapsedMilliseconds}: do FCU");

                                usbHid.SpecifiedDevice.SendData(report);

                                Debug.WriteLine($"{sw.ElapsedMilliseconds}: wysłano do FCU({62}): {BitConverter.ToString(report, 0, 62)}");
                            }
                            else
                            {
                                report[2] = (byte)(acceptLen);
                                Array.Copy(acceptedBytes, i, report, 3, acceptLen);

                                Debug.WriteLine($"{sw.ElapsedMilliseconds}: do FCU");

                                usbHid.SpecifiedDevice.SendData(report);

                                Debug.WriteLine($"{sw.ElapsedMilliseconds}: wysłano do FCU({acceptLen}): {BitConverter.ToString(report, 0, acceptLen + 3)}");
                            }

                            acceptLen -= 62;
                            // Clearing the reused buffer keeps a longer earlier chunk's bytes out
                            // of the final one.
                            Array.Clear(report, 0, report.Length);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageLogger.LogMessageFromApplication("SOX: " + Environment.NewLine + ex.ToString());
                        Debug.WriteLine(ex.ToString());

                        // Any exception in the receive-and-forward block ends the session here,
                        // skipping the cancellation check.
                        udpServer.Close();

                        // Invoke throws once the form's handle is gone, so that failure is logged
                        // instead of escaping DoWork.
                        try
                        {
                            Invoke((Action)delegate
                            {
                                tb_Sox.AppendText(DateTime.Now.ToString("HH:mm:ss") + ": Workplace closed.");
                                tb_Sox.AppendText(Environment.NewLine);

                                bw_Sox.CancelAsync();
                            });
                        }
                        catch (Exception ex2)
                        {
                            MessageLogger.LogMessageFromApplication("SOX: " + Environment.NewLine + ex2.ToString());
                            Debug.WriteLine(ex2.ToString());
                        }

                        break;
                    }
                }

                if (mainForm.dataQueue.Count > 0)
                {
                    Debug.WriteLine($"{sw.ElapsedMilliseconds}: Kolejka > 0");

                    // One item is taken per pass; a null item is dropped without sending.
                    UsbData dataToSend = (UsbData)mainForm.dataQueue.Dequeue();

                    Debug.WriteLine($"{sw.ElapsedMilliseconds}: Czekam na wysłanie danych do Workplace");

                    if (dataToSend != null)
                    {
                        udpServer.Send(dataToSend.data, dataToSend.len, remoteEndPoint);

                        Debug.WriteLine($"{sw.ElapsedMilliseconds}: do WOR({dataToSend.len}): {BitConverter.ToString(dataToSend.data, 0, dataToSend.len)}");
                    }
                }

                if (bw_Sox.CancellationPending)
                {
                    udpServer.Close();
                    Debug.WriteLine("Server stopped");

                    try
                    {
                        Invoke((Action)delegate
                        {
                            tb_Sox.AppendText(DateTime.Now.ToString("HH:mm:ss") + ": Server stopped.");
                            tb_Sox.AppendText(Environment.NewLine);
                        });

                        e.Cancel = true;
                    }
                    catch (Exception ex)
                    {
                        MessageLogger.LogMessageFromApplication("SOX: " + Environment.NewLine + ex.ToString());
                        Debug.WriteLine(ex.ToString());
                    }

                    break;
                }

                // Keeps the polling loop from spinning the CPU while nothing arrives.
                Thread.Sleep(1);
            }
        }

        private void bw_Sox_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            btn_SOXBeginCommunication.Enabled = true;
            btn_SOXStopCommunication.Enabled = false;

            // Runs on the UI thread however DoWork ended. It empties the shared queue so that
            // device data from this session is not sent in the next one.
            mainForm.dataQueue.Clear();
        }

        private void SOX_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Does not wait for the worker, so its loop may run briefly after closing begins.
            bw_Sox.CancelAsync();
            mainForm.EnableSoxButtonAndUnblockUsb();
        }
    }
}

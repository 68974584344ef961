/*
 * Keeps two text logs in the per-user application data folder. Application messages are written as
 * one entry per call, while console output from a device is buffered and saved as one entry once
 * enough text has arrived. Both writers put a timestamped header before the text and turn each
 * '\n' into a line break. They keep the newest entry at the top by writing it to a temp file,
 * appending the old log after it, capping the size and replacing the log with the temp file. Any
 * failure while writing is caught and only reported to debug output, so logging does not throw to
 * callers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace FCU_Updater.Classes
{
    static class MessageLogger
    {
        /// <summary>
        /// Console text gathered across calls since the last save; the saved entry carries the MAC
        /// address passed on the call that triggers the save.
        /// </summary>
        static string logFromConsole = String.Empty;

        /// <summary>
        /// Folder for both log files; the file names are joined to it with a backslash.
        /// </summary>
        static string pathToLogFile = Application.UserAppDataPath;

        public static void LogMessageFromConsole(string message, string deviceMacAddress)
        {
            // Null or empty input is ignored, which also keeps the Substring below from getting a
            // negative start index.
            if (String.IsNullOrEmpty(message))
                return;

            logFromConsole += message;

            string lastChar = message.Substring(message.Length - 1);
            // Saves only when the buffer holds more than 59 characters and the newest chunk ends a
            // line. For example, a 40-character buffer plus "ok\n" stays buffered, while a
            // 58-character buffer plus "done\n" (63 characters) is saved and cleared.
            if ((logFromConsole.Length > 59) && (lastChar.Equals("\n")))
            {
                SaveConsoleMessageToFile(deviceMacAddress);
                // Cleared even if the save failed, because the save swallows its errors, so that
                // text is dropped rather than retried.
                logFromConsole = string.Empty;
            }
        }

        public static void LogMessageFromApplication(string message)
        {
            if (String.IsNullOrEmpty(message))
                return;


            // Unlike console text, each application message is written at once as its own entry.
            SaveApplicationMessageToFile(message);
        }


        static void SaveApplicationMessageToFile(string message)
        {
            try
            {
                string filePath = pathToLogFile + @"\applicationLogFile.txt";
                string tempFilePath = pathToLogFile + @"\applicationLogFileTemp.txt";

                FileInfo fi = new FileInfo(tempFilePath);

                // The first write creates the log directly, with no temp file and no size cap.
                if (File.Exists(filePath) == false)
                {
                    using (StreamWriter sw = new StreamWriter(filePath))
                    {
                        var lineToWrite = "Time: " + DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
                        sw.WriteLine(lineToWrite);
                        foreach (var c in message)
                            if (c == '\n')
                            {
                                sw.WriteLine();
                            }
                            else
                            {
                                sw.Write(c);
                            }
                        sw.WriteLine();
                        sw.Close();
                    }
                }
                else
                {
                    using (StreamWriter sw = new StreamWriter(tempFilePath))
                    {
                        var lineToWrite = "Time: " + DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
                        sw.WriteLine(lineToWrite);
                        foreach (var c in message)
                            if (c == '\n')
                            {
                                sw.WriteLine();
                            }
                            else
                            {
                                sw.Write(c);
                            }
                        sw.WriteLine();
                        sw.Close();
                        // The old log goes after the new entry, so the file reads newest-first.
                        string oldContent = File.ReadAllText(filePath);
                        File.AppendAllText(tempFilePath, oldContent);

                        // Above 2,500,000 bytes the temp file is cut to that length, which drops
                        // the oldest text at its end, possibly mid-line.
                        if (fi.Length > 2500000)
                        {
                            using (FileStream fs = new FileStream(tempFilePath, FileMode.Open, FileAccess.Write))
                            {
                                fs.SetLength(2500000);
                            }
                        }

                        // Swaps the temp file in as the log; the null argument means no backup of
                        // the previous log is kept.
                        File.Replace(tempFilePath, filePath, null);
                    }
                }
            }
            catch (Exception error)
            {
                // Errors reach only debug output; the message is lost.
                System.Diagnostics.Debug.WriteLine(error.ToString());
            }
        }

        static void SaveConsoleMessageToFile(string deviceMacAddress)
        {
            try
            {
                string filePath = pathToLogFile + @"\consoleLogFile.txt";
                string tempFilePath = pathToLogFile + @"\consoleLogFileTemp.txt";

                FileInfo fi = new FileInfo(tempFilePath);

                if (File.Exists(filePath) == false)
                {
                    using (StreamWriter sw = new StreamWriter(filePath))
                    {
                        // Header joins a fixed label, the timestamp, the current project name or
                        // "None", and the device MAC address with " || ".
                        var lineToWrite = String.Format("{0} || {1} || {2} || {3}", new object[]{@"Console log from FCU device.", 
                            @"Time: " + DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss"),
                            @"Project: " + (String.IsNullOrEmpty(CurrentProject.Instance.ProjectName)? "None" : CurrentProject.Instance.ProjectName), 
                            @"Device MAC Address: " + deviceMacAddress});
                        sw.WriteLine(lineToWrite);
                        foreach (var c in logFromConsole)
                            if (c == '\n')
                            {
                                sw.WriteLine();
                            }
                            else
                            {
                                sw.Write(c);
                            }
                        sw.WriteLine();
                        sw.Close();
                    }
                }
                else
                {
                    using (StreamWriter sw = new StreamWriter(tempFilePath))
                    {
                        var lineToWrite = String.Format("{0} || {1} || {2} || {3}", new object[]{@"Console log from FCU device.", 
                            @"Time: " + DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss"),
                            @"Project: " + (String.IsNullOrEmpty(CurrentProject.Instance.ProjectName)? "None" : CurrentProject.Instance.ProjectName), 
                            @"Device MAC Address: " + deviceMacAddress});
                        sw.WriteLine(lineToWrite);
                        foreach (var c in logFromConsole)
                            if (c == '\n')
                            {
                                sw.WriteLine();
                            }
                            else
                            {
                                sw.Write(c);
                            }
                        sw.WriteLine();
                        sw.Close();
                        string oldContent = File.ReadAllText(filePath);
                        File.AppendAllText(tempFilePath, oldContent);

                        // The console log gets the same size cap as the application log.
                        if (fi.Length > 2500000)
                        {
                            using (FileStream fs = new FileStream(tempFilePath, FileMode.Open, FileAccess.Write))
                            {
                                fs.SetLength(2500000);
                            }
                        }

                        File.Replace(tempFilePath, filePath, null);
                    }
                }
            }
            catch (Exception error)
            {
                System.Diagnostics.Debug.WriteLine(error.ToString());
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FCU_Updater.Tests
{
    /// <summary>
    /// Runs form code on one long-lived UI thread (WinForms under Mono marshals to the first UI
    /// thread it saw), reaches private handlers and controls, and closes the message boxes the code
    /// opens (recording their text) so that no test hangs on one.
    /// </summary>
    static class FormsHelper
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static Control uiThread;
        static readonly List<System.Windows.Forms.Timer> dismissers = new List<System.Windows.Forms.Timer>();

        static void StartUiThread()
        {
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                // The exceptions the message loop catches are kept for the tests to check; without a
                // handler Mono would stop the thread on an exception dialog.
                Application.ThreadException += (s, e) => { lock (Caught) Caught.Add(e.Exception); };
                uiThread = new Control();
                uiThread.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        /// <summary>The exceptions the UI thread's message loop has caught.</summary>
        public static List<Exception> Caught { get; } = new List<Exception>();

        public static void RunOnUiThread(Action action, int timeoutMs = 300000)
        {
            lock (dismissers)
            {
                if (uiThread == null)
                    StartUiThread();
            }
            Exception error = null;
            var done = new ManualResetEvent(false);
            uiThread.BeginInvoke((Action)(() =>
            {
                try { action(); }
                catch (Exception e)
                {
                    error = e;
                    // A main window left open by a failed test would keep its link and workers for the next one.
                    foreach (var form in Application.OpenForms.OfType<MainForm>().ToList())
                        try { ProgramDriver.Close(form); } catch (Exception) { }
                }
                finally
                {
                    dismissers.ForEach(timer => timer.Dispose());
                    dismissers.Clear();
                    done.Set();
                }
            }));
            Assert.True(done.WaitOne(timeoutMs), "UI thread did not finish in time");
            if (error != null)
                throw new Exception("UI thread failed", error);
        }

        public static object Call(object target, string method, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            var info = type.GetMethods(All).First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try { return info.Invoke(target is Type ? null : target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static void Click(object form, string handler) => Call(form, handler, form, EventArgs.Empty);

        public static T Get<T>(object target, string name)
        {
            var type = target.GetType();
            while (type != null)
            {
                var field = type.GetField(name, All);
                if (field != null) return (T)field.GetValue(target);
                var property = type.GetProperty(name, All);
                if (property != null) return (T)property.GetValue(target);
                type = type.BaseType;
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /// <summary>The texts of the message boxes since the last DismissMessageBoxes.</summary>
        public static List<string> Shown { get; private set; } = new List<string>();

        /// <summary>While it holds for a box's text, the dismisser leaves that box open.</summary>
        public static Func<string, bool> LeaveOpen { get; set; } = text => false;

        /// <summary>
        /// Starts a UI timer that closes every message box; returns the list their texts go to.
        /// Call it on the UI thread before the code that shows them. Questions are answered Yes, but
        /// the offer to view a log is declined.
        /// </summary>
        public static List<string> DismissMessageBoxes()
        {
            var texts = Shown = new List<string>();
            LeaveOpen = text => false;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.GetType().Name.Contains("MessageBox"))
                        continue;
                    var text = form.GetType().GetField("msgbox_text", All)?.GetValue(form) as string ?? form.Text;
                    Action close = () =>
                    {
                        if (form.IsDisposed || !form.Visible)
                            return;
                        form.DialogResult = text.Contains("view log") ? DialogResult.No : DialogResult.Yes;
                        form.Close();
                    };
                    lock (texts)
                        if (!texts.Contains(text))
                            texts.Add(text);
                    if (LeaveOpen(text))
                        continue;
                    // A box shown by a worker thread runs that thread's loop: close it there.
                    if (form.InvokeRequired)
                        form.BeginInvoke(close);
                    else
                        close();
                }
            };
            timer.Start();
            dismissers.Add(timer);
            return texts;
        }

        public static string NewTempFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "fcu_tests_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}

/*
 * Sets up a socat pty pair, shows MainForm and gives tests reflection helpers to type into, click
 * and read the form's private controls as a user would. Bytes the form writes arrive on the dtu
 * end and build up in fromForm until Read takes them up to a marker, and Reply writes the other
 * way. Every wait goes through Pump, which runs the message loop so the form's handlers and timers
 * keep working on the test thread. Answer closes modal dialogs from a Forms timer, because a
 * clicked button stays blocked inside ShowDialog until its dialog ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using 串口调试工具;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SerialTool.Tests
{
    /// <summary>
    /// Drives MainForm as a user does: controls reached by name, buttons clicked, dialogs
    /// answered. The form's port is one end of a socat pty pair; the test plays the DTU on the
    /// other end.
    /// </summary>
    sealed class Rig : IDisposable
    {
        /// <summary>
        /// Members are looked up on the instance, so a misspelt name makes GetField or GetMethod
        /// return null and the helper throws NullReferenceException.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly Encoding Bytes = Encoding.GetEncoding(28591);   // one char per byte
        public readonly MainForm Form = new MainForm();
        /// <summary>
        /// Each rig gets its own directory for the two pty links and any script files, so runs
        /// share no files; Dispose deletes it recursively.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "serialtool-" + Guid.NewGuid().ToString("N"));
        readonly Process socat;
        readonly SerialPort dtu;
        /// <summary>
        /// Bytes already read from the dtu end but not yet returned; Read removes only the prefix
        /// it returns, so later output stays queued for the next call.
        /// </summary>
        readonly StringBuilder fromForm = new StringBuilder();

        public Rig()
        {
            Directory.CreateDirectory(Dir);
            // Raw mode with echo off passes bytes unchanged and echoes nothing back to the writer;
            // the two ends appear as the links pc and dtu inside Dir.
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Dir + "/pc pty,raw,echo=0,link=" + Dir + "/dtu") { UseShellExecute = false });
            // socat creates the links after it starts, so the rig waits for both (up to 3000 ms)
            // before opening the dtu end.
            Assert.True(Pump(() => File.Exists(Dir + "/pc") && File.Exists(Dir + "/dtu")));
            dtu = new SerialPort(Dir + "/dtu");
            dtu.Open();
            Form.Show();
            // A condition that never holds just runs the message loop for 200 ms so the shown form
            // can finish its startup events.
            Pump(() => false, 200);
        }

        public void OpenPort()
        {
            // The combo text is the pty path; the click is expected to leave the form's private
            // serialPort open on the pc end.
            Get<ComboBox>("PortName_ComboBox").Text = Dir + "/pc";
            Click("OpenClose_Button");
            Assert.True(Get<SerialPort>("serialPort").IsOpen);
        }

        public T Get<T>(string name) => (T)typeof(MainForm).GetField(name, Private).GetValue(Form);
        public void Set(string name, object value) => typeof(MainForm).GetField(name, Private).SetValue(Form, value);
        /// <summary>
        /// Exceptions thrown inside the invoked method arrive wrapped in TargetInvocationException.
        /// </summary>
        public object Call(string method, params object[] args) => typeof(MainForm).GetMethod(method, Private).Invoke(Form, args);
        public void Click(string button) => Get<Button>(button).PerformClick();
        public string Text(string control) => Get<Control>(control).Text;
        public void Type(string control, string text) => Get<Control>(control).Text = text;
        public void Pick(string combo, int index) => Get<ComboBox>(combo).SelectedIndex = index;

        /// <summary>
        /// Checks done about every 10 ms while pumping Windows messages and checks it once more at
        /// the end, so false means the time ran out; for example, ms 200 allows roughly 20 checks.
        /// </summary>
        public static bool Pump(Func<bool> done, int ms = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        public void Reply(string text) => dtu.Write(text);
        /// <summary>
        /// Killing socat ends the pty pair under a port the form may still hold open.
        /// </summary>
        public void Unplug() => socat.Kill();

        /// <summary>What the form wrote, up to and including <paramref name="end"/> (all of it at the timeout).</summary>
        public string Read(string end, int ms = 3000)
        {
            Pump(() => { Collect(); return fromForm.ToString().Contains(end); }, ms);
            string all = fromForm.ToString();
            // Ordinal search: if end never came, at is -1 and all collected text is returned; with
            // 'AT*A#\rAT*B#\r' and end '#\r', 'AT*A#\r' is returned and 'AT*B#\r' stays queued.
            int at = all.IndexOf(end, StringComparison.Ordinal);
            string got = at < 0 ? all : all.Substring(0, at + end.Length);
            fromForm.Remove(0, got.Length);
            return got;
        }

        void Collect()
        {
            // Reads only what is already buffered, so Collect never blocks the pump loop.
            byte[] buf = new byte[dtu.BytesToRead];
            if (buf.Length > 0)
            {
                dtu.Read(buf, 0, buf.Length);
                fromForm.Append(Bytes.GetString(buf));
            }
        }

        /// <summary>
        /// Runs <paramref name="action"/>, answering each dialog it opens in turn: a message box with
        /// a DialogResult (OK when none is left), a file dialog with a path, InputPwd with a password.
        /// Returns the message boxes' texts.
        /// </summary>
        public List<string> Answer(Action action, params object[] answers)
        {
            var said = new List<string>();
            var seen = new HashSet<Form>();
            int next = 0;
            // A Forms timer ticks on the UI thread inside the message loop that ShowDialog runs,
            // so it can handle dialogs while action is still blocked.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                {
                    string kind = dialog.GetType().Name;
                    // seen makes each dialog take one answer only, though it stays open for
                    // several ticks; forms of other kinds are ignored.
                    if (!(kind == "MessageBoxForm" || kind == "DialogForm" || dialog is InputPwd) || !seen.Add(dialog))
                        continue;
                    // Answers are used in the order the dialogs appear; once they run out every
                    // dialog gets OK, and a file dialog then takes the last branch and closes with
                    // OK and no path.
                    object answer = next < answers.Length ? answers[next++] : DialogResult.OK;
                    if (dialog is InputPwd pwd)
                    {
                        pwd.textBox_DtuPwd.Text = (string)answer;
                        pwd.button_OK.PerformClick();
                    }
                    else if (kind == "DialogForm" && answer is string)
                    {
                        // The file dialog form holds its FileDialog in owner; filling the file
                        // name box and clicking its open/save button accepts the path as a user
                        // would.
                        object fileDialog = dialog.GetType().GetField("owner", Private).GetValue(dialog);
                        ((Control)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(fileDialog)).Text = (string)answer;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(fileDialog)).PerformClick();
                    }
                    else
                    {
                        if (kind == "MessageBoxForm")
                            said.Add((string)dialog.GetType().GetField("msgbox_text", Private).GetValue(dialog));
                        // Setting DialogResult closes the modal form; an answer that is not a
                        // DialogResult throws InvalidCastException here.
                        dialog.DialogResult = (DialogResult)answer;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposing stops the timer, so dialogs that open after action returns get no
                // answer.
                timer.Dispose();
            }
            return said;
        }

        public void Dispose()
        {
            Form.Dispose();
            Get<StreamReader>("sr")?.Dispose();   // a run cut short keeps the script open
            dtu.Close();
            // socat may already be gone after Unplug; WaitForExit then lets it finish before the
            // directory holding its links is deleted.
            if (!socat.HasExited)
                socat.Kill();
            socat.WaitForExit();
            Directory.Delete(Dir, true);
        }
    }
}

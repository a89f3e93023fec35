/*
 * Checks the Control form's serial port behaviour end to end. The constructor starts socat, waits
 * for its link to appear, opens the form's port on it and enables Timer1; Dispose undoes this in
 * reverse. Tests read what the form sends from socat's standard output and feed bytes to the form
 * through socat's standard input. Raise calls WinForms' protected handlers by reflection, and Pump
 * keeps the message loop running. A separate test builds a form that gets no port from the test
 * and checks its startup dialogs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication1.Tests
{
    /// <summary>
    /// The form as MyApplication creates it, on a real pseudo-terminal: socat links the port into a
    /// temporary folder and hands the other end to this test through its standard input and output.
    /// </summary>
    public class ControlTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder and port
        /// link.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Process module;
        private readonly Control form = new Control();

        public ControlTests()
        {
            Directory.CreateDirectory(folder);
            string port = Path.Combine(folder, "COM3");
            // socat creates a pseudo-terminal, links it at the port path, and ties its other end
            // to socat's own standard input and output ("-").
            module = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + port + " -")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // Waits up to 100 × 50 ms = 5 s for the link. If it never appears, Open below fails.
            for (int i = 0; i < 100 && !File.Exists(port); i++)
                Thread.Sleep(50);
            form.com.PortName = port;
            // The port is opened before the timer is enabled, so the first tick already finds an
            // open port.
            form.com.Open();
            form.Timer1.Enabled = true;
        }

        public void Dispose()
        {
            // The form is disposed before socat is killed and before the folder holding the link
            // is deleted.
            form.Dispose();
            module.Kill();
            Directory.Delete(folder, true);
        }

        private static void Raise(System.Windows.Forms.Control control, string handler)
        {
            // Bare Control here means the form class, so System.Windows.Forms.Control is named in
            // full to find its protected handler methods, such as OnMouseHover.
            typeof(System.Windows.Forms.Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        private static void Pump(Func<bool> done, int milliseconds = 5000)
        {
            var clock = Stopwatch.StartNew();
            // Returns quietly on timeout and leaves the verdict to the caller's asserts. DoEvents
            // lets queued messages and WinForms timer ticks run on this thread.
            while (!done() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void RestingOnAnArrowSendsItsFrameEveryTickUntilThePointerLeaves()
        {
            var sent = new MemoryStream();
            // Copies every byte the form writes to the port into sent, under a lock, until socat's
            // output ends. As a background thread it does not keep the test process alive.
            new Thread(() =>
            {
                int b;
                while ((b = module.StandardOutput.BaseStream.ReadByte()) >= 0)
                    lock (sent) sent.WriteByte((byte)b);
            }) { IsBackground = true }.Start();
            // Returns a copy taken under the lock, so the reader thread can keep appending.
            Func<byte[]> frames = () => { lock (sent) return sent.ToArray(); };

            Raise(form.gauche, "OnMouseHover");
            Pump(() => frames().Length >= 6);
            // The first six bytes are one three-byte frame sent twice, once on each of two ticks.
            Assert.Equal(new byte[] { (byte)':', 50, 13, (byte)':', 50, 13 }, frames().Take(6));
            Assert.Equal(System.Drawing.Color.Green, form.gauche.BackColor);

            Raise(form.gauche, "OnMouseLeave");
            // Waits 300 ms for a tick already under way, then 500 ms more in which no byte may be
            // added.
            Pump(() => false, 300);
            int stopped = frames().Length;
            Pump(() => false, 500);
            Assert.Equal(stopped, frames().Length);
            Assert.Equal(System.Drawing.Color.Transparent, form.gauche.BackColor);
        }

        [Fact]
        public void EveryByteTheModuleSendsIsEchoedToTheConsole()
        {
            var console = new StringWriter();
            // Redirects the process-wide console so the form's echo can be captured.
            Console.SetOut(console);
            module.StandardInput.Write("OK avance\r\n");
            module.StandardInput.Flush();
            Pump(() => console.ToString().Contains("OK avance\r\n"));
            // Exact equality shows that the echo adds nothing of its own.
            Assert.Equal("OK avance\r\n", console.ToString());
        }

        [Fact]
        public void APortThatDoesNotOpenIsReportedAndNothingTicks()
        {
            var dialogs = new System.Collections.Generic.List<string>();
            // Show is expected to return only after its dialogs are answered. This timer, ticking
            // inside their message loops, is what answers them.
            var answer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
            answer.Tick += (s, e) =>
            {
                // Every open form that is not a Control counts as a dialog. Its control texts are
                // recorded joined by "|", each text box gets "9", and its OK button is clicked.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !(f is Control)).ToList())
                {
                    var controls = dialog.Controls.Cast<System.Windows.Forms.Control>().ToList();
                    dialogs.Add(string.Join("|", controls.Select(c => c.Text)));
                    controls.OfType<TextBox>().ToList().ForEach(box => box.Text = "9");
                    controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
            };
            // Unlike the form field, this form gets no port path from the test.
            using (var absent = new Control())
            {
                absent.Show();
                answer.Dispose();
                // Exactly two dialogs appeared while Show ran.
                Assert.Equal(2, dialogs.Count);
                Assert.False(absent.Timer1.Enabled);
                Assert.False(absent.com.IsOpen);
            }
        }
    }
}

/*
 * Drives Form1 against two Python scripts from stubs/, one answering as the licence server behind
 * the default web proxy and one as a serial device. Each StandIn prints a ready line first and
 * then a line per request it receives, which tests read back through Received. Boxes closes
 * message boxes as they appear and collects their texts, so calls that would block on a modal box
 * return. Tests cover refusal at start, a full read at 19200 baud, a read at another baud, and
 * both buttons without a licence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace mimerex.Tests
{
    // Each test runs in a folder of its own, with the licence stand-in as the program's proxy.
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Resolved once, four folders up from the test output folder.
        /// </summary>
        static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
        readonly StandIn server;

        public Form1Tests()
        {
            // A fresh temporary working folder keeps license.cfg and saved device files of one
            // test from reaching another.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            server = new StandIn("license_server.py", "0");
            // The last word of the ready line becomes the proxy address, so web requests the form
            // makes reach this server.
            WebRequest.DefaultWebProxy = new WebProxy("http://" + server.Ready.Split(' ').Last());
        }

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void StartSendsLicenceCfgAndShowsTheRefusal()
        {
            // User then password, both echoed in the single request matched below.
            File.WriteAllLines("license.cfg", new[] { "alice", "secret" });
            using (var form = new Form1())
            {
                Assert.Equal(new[] { "Wrong User ID / License" }, Boxes(form.Show));
                Assert.Equal("No vaild License!", form.Label5.Text);
            }
            // The seed must be a whole number from 100000 to 199999.
            var sent = Regex.Match(server.Received(1).Single(), "^user=alice pass=secret seed=(\\d+)$");
            Assert.True(sent.Success);
            Assert.InRange(int.Parse(sent.Groups[1].Value), 100000, 199999);

            // Without the file the form first reports it missing and then still shows the refusal.
            File.Delete("license.cfg");
            using (var form = new Form1())
            {
                Assert.Equal(new[] { "file not found", "Wrong User ID / License" }, Boxes(form.Show));
                Assert.Equal("No vaild License!", form.Label5.Text);
            }
        }

        [Fact]
        public void GetInfoClassicFillsSavesUploadsAndCounts()
        {
            using (var device = new StandIn("device.py", "ttyDevice", "19200", "SN4711", "Black box", "1.2.3", "region EU", "mileage 1200"))
            using (var form = new Form1())
            {
                int before = form.trys;
                // Calling ReadInfo directly skips the licence check in GetInfo, so no box is
                // expected.
                Assert.Empty(Boxes(() => form.ReadInfo("ttyDevice", 19200)));
                Assert.Equal(new[] { "SN4711", "Black box", "1.2.3" }, new[] { form.TextBox1.Text, form.TextBox2.Text, form.TextBox3.Text });
                Assert.Equal(new[] { "region EU", "mileage 1200" }, form.ListBox1.Items.Cast<string>());
                // The upload carries the file name from the first field and all fields in order.
                Assert.Equal(new[] { "file=SN4711.txt lines=SN4711|Black box|1.2.3|region EU|mileage 1200" }, server.Received(1));
                // The counter is read before the call, so the expected label follows whatever
                // starting value the form has.
                Assert.Equal("Reads availible: " + (before - 1), form.Label6.Text);
            }
        }

        [Fact]
        public void GetInfoBlackFromAClassicDeviceFindsNoDevice()
        {
            using (var device = new StandIn("device.py", "ttyDevice", "19200", "SN4711", "Black box", "1.2.3", "region EU"))
            using (var form = new Form1())
            {
                string counter = form.Label6.Text;
                // The device still receives the info line, yet the read at this baud fails, and
                // the following assertions check that nothing changed.
                Assert.Equal(new[] { "device not found" }, Boxes(() => form.ReadInfo("ttyDevice", 115200)));
                Assert.Equal(new[] { "info" }, device.Received(1));
                Assert.Equal("", form.TextBox1.Text + form.TextBox2.Text + form.TextBox3.Text);
                Assert.Empty(form.ListBox1.Items);
                Assert.False(File.Exists("SN4711.txt"));
                // Received(0) pauses half a second first, so a late upload would still show up.
                Assert.Empty(server.Received(0));
                Assert.Equal(counter, form.Label6.Text);
            }
        }

        [Fact]
        public void WithoutLicenceBothButtonsRefuseAndTheDeviceHearsNothing()
        {
            File.WriteAllLines("license.cfg", new[] { "alice", "secret" });
            using (var device = new StandIn("device.py", "ttyDevice", "19200", "SN4711", "Black box", "1.2.3"))
            using (var form = new Form1())
            {
                // Show runs the licence check; both clicks then go through GetInfo and are
                // refused.
                var boxes = Boxes(() => { form.Show(); form.Button1.PerformClick(); form.Button3.PerformClick(); });
                Assert.Equal(new[] { "Wrong User ID / License", "No vaild License!", "No vaild License!" }, boxes);
                // Nothing reached the port, so the refusal happens before any serial access.
                Assert.Empty(device.Received(0));
            }
        }

        // Runs the action, closing each message box it shows; returns their texts.
        static List<string> Boxes(Action action)
        {
            var texts = new List<string>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // A WinForms timer ticks on the UI thread, which the modal box keeps pumping, so
                // this handler can close a box that would otherwise block action.
                timer.Tick += (sender, e) =>
                {
                    // ToList copies the matches first, since closing a box changes
                    // Application.OpenForms during enumeration.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                    {
                        // The text comes from a private field of the box's form, read by
                        // reflection.
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        // A stand-in from stubs/, running until disposed; its first line says it is ready.
        sealed class StandIn : IDisposable
        {
            readonly Process process;
            readonly List<string> lines = new List<string>();

            public StandIn(string script, params string[] arguments)
            {
                // Each argument is quoted so spaced values such as Black box arrive as one
                // argument.
                var start = new ProcessStartInfo("python3", string.Join(" ", new[] { Path.Combine(Stubs, script) }.Concat(arguments).Select(a => "\"" + a + "\"")))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                };
                process = Process.Start(start);
                // A background thread collects stdout lines under the lock, so it never keeps the
                // test process alive and Received can poll while the script runs.
                new Thread(() =>
                {
                    string line;
                    while ((line = process.StandardOutput.ReadLine()) != null)
                        lock (lines) lines.Add(line);
                }) { IsBackground = true }.Start();
                // Waits up to 5 seconds for the ready line; if none arrives, lines[0] throws.
                WaitFor(1);
                lock (lines) Ready = lines[0];
            }

            public string Ready { get; }

            // The lines after the first, once there are count of them (at most 5 seconds on).
            public string[] Received(int count)
            {
                // With no line to wait for, a fixed pause gives stray output time to arrive before
                // the check.
                if (count == 0)
                    Thread.Sleep(500);
                WaitFor(1 + count);
                // All lines after the ready one, which may be more than count.
                lock (lines) return lines.Skip(1).ToArray();
            }

            void WaitFor(int count)
            {
                // Polls every 100 ms and returns silently after 5000 ms even if count was not
                // reached; callers then assert on what did arrive.
                for (int waited = 0; waited < 5000; waited += 100)
                {
                    lock (lines)
                        if (lines.Count >= count)
                            return;
                    Thread.Sleep(100);
                }
            }

            public void Dispose()
            {
                // Waiting after Kill ensures the script has exited before the next test starts.
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}

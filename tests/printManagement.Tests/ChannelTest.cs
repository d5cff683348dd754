using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace printManagement.Tests
{
    /// <summary>
    /// The channel folders of the stand-ins, a scratch folder, and the program's static state,
    /// made anew for each test and removed after it.
    /// </summary>
    public class ChannelTest : IDisposable
    {
        public const string Method = "49#6%$9$3!1#%";
        public const string Terminator = "x!2#$";

        static readonly string Root = Path.Combine(Path.GetTempPath(), "printManagement.Tests." + Process.GetCurrentProcess().Id);
        protected static readonly string RemoteDesktop = Path.Combine(Root, "rd");
        protected static readonly string Citrix = Path.Combine(Root, "citrix");
        protected static readonly string Scratch = Path.Combine(Root, "scratch");

        // Helper opens the Remote Desktop channel once, when it is first used; a test takes the
        // channel away by removing its folder, so that its writes fail. The install folder and
        // the local app data of this process and of the programs it starts are the scratch folder.
        static ChannelTest()
        {
            Environment.SetEnvironmentVariable("WTS_CHANNEL_DIR", RemoteDesktop);
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", Scratch);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Scratch);
        }

        public ChannelTest()
        {
            Channels(true, false);
            Directory.CreateDirectory(Scratch);
            Program.isAutomation = Program.isDefault = Program.isSend = Program.isPrintAdobe = false;
            Program.isMail = Program.isOpen = Program.isOptions = Program.isLicense = false;
            Program.argLoc = Program.SID = Program.PrinterName = Program.Password = "";
        }

        public virtual void Dispose()
        {
            Directory.Delete(Root, true);
        }

        protected static void Channels(bool remoteDesktop, bool citrix)
        {
            foreach (string dir in new[] { RemoteDesktop, Citrix })
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            if (remoteDesktop) Directory.CreateDirectory(RemoteDesktop);
            if (citrix) Directory.CreateDirectory(Citrix);
            Environment.SetEnvironmentVariable("WF_CHANNEL_DIR", citrix ? Citrix : null);
        }

        /// <summary>The writes a channel folder holds, in the order they were made.</summary>
        protected static List<byte[]> Writes(string dir, string channel)
        {
            var writes = new List<byte[]>();
            for (int n = 1; File.Exists(Path.Combine(dir, channel + "." + n)); n++)
                writes.Add(File.ReadAllBytes(Path.Combine(dir, channel + "." + n)));
            return writes;
        }

        /// <summary>The messages that reached the Remote Desktop channel, uncompressed.</summary>
        protected static List<byte[]> Messages()
        {
            return Writes(RemoteDesktop, "TSrecv").Select(Gunzip).ToList();
        }

        /// <summary>
        /// The Citrix writes joined into messages: each chunk starts with the message's id, and an
        /// 8-byte record of the id and 554795 ends the message.
        /// </summary>
        protected static List<byte[]> CitrixMessages()
        {
            var messages = new List<byte[]>();
            var message = new List<byte>();
            byte[] id = null;
            foreach (byte[] write in Writes(Citrix, "TSPrint"))
            {
                if (id == null) id = write.Take(4).ToArray();
                Assert.Equal(id, write.Take(4).ToArray());
                Assert.True(write.Length <= 4996);
                if (write.Length == 8 && BitConverter.ToInt32(write, 4) == 554795)
                {
                    messages.Add(message.ToArray());
                    message.Clear();
                    id = null;
                }
                else
                {
                    message.AddRange(write.Skip(4));
                }
            }
            Assert.Empty(message);
            return messages;
        }

        protected static byte[] Gunzip(byte[] data)
        {
            var output = new MemoryStream();
            using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                gzip.CopyTo(output);
            return output.ToArray();
        }

        /// <summary>The text of a message's 1024-byte head, which is padded with zeros.</summary>
        protected static string Head(byte[] message)
        {
            Assert.True(message.Length >= 1024);
            return Encoding.UTF8.GetString(message, 0, 1024).TrimEnd('\0');
        }

        /// <summary>
        /// Runs action on a thread of its own, as a run of the program has one, closing every
        /// window that stays open; gives the closed windows' titles.
        /// </summary>
        protected static List<string> ClosingWindows(Action action)
        {
            var closed = new List<string>();
            Exception error = null;
            var thread = new Thread(() =>
            {
                using (var timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        {
                            closed.Add(form.Text);
                            form.Close();
                        }
                    };
                    timer.Start();
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw error;
            return closed;
        }
    }
}

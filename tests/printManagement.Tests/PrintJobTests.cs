/*
 * Runs the built program as a separate Mono process with the arguments the printer port passes,
 * and calls Program's title and property readers directly. All of it works against a per-test key
 * under HKEY_USERS. The constructor creates that key's Software subkey, and Dispose removes the
 * whole key tree before the base class deletes the folders. Program.SID points at the key for
 * calls made in this process; a child process gets it as an argument. Printer data lives in its
 * CTPW Data subkey.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace printManagement.Tests
{
    /// <summary>
    /// The printer port's runs of the built program, and the rules of the print job. The test
    /// makes the user's HKEY_USERS\SID\Software key, which Windows would already have.
    /// </summary>
    public class PrintJobTests : ChannelTest
    {
        static readonly Random random = new Random();
        /// <summary>
        /// A random middle number gives each test instance a key of its own.
        /// </summary>
        readonly string sid = "S-1-5-21-" + random.Next(100000000, 999999999) + "-1001";

        public PrintJobTests()
        {
            Registry.Users.CreateSubKey(sid + "\\Software").Close();
            Program.SID = sid;
        }

        public override void Dispose()
        {
            Registry.Users.DeleteSubKeyTree(sid);
            base.Dispose();
        }

        RegistryKey Data()
        {
            // CreateSubKey also opens an existing key, so each call returns a new writable handle,
            // which the caller must close.
            return Registry.Users.CreateSubKey(sid + "\\Software\\CTPW Data");
        }

        /// <summary>Runs the built printManagement.exe under Mono, as the printer port starts it.</summary>
        void Run(params string[] args)
        {
            var start = new ProcessStartInfo("mono") { UseShellExecute = false };
            // Each argument is wrapped in quotes so that a name with spaces stays one argument.
            start.Arguments = "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printManagement.exe") + "\"";
            foreach (string arg in args)
                start.Arguments += " \"" + arg + "\"";
            using (var process = Process.Start(start))
            {
                // A run that hangs is killed after 60 seconds instead of blocking the tests; a run
                // must exit with 0.
                if (!process.WaitForExit(60000)) process.Kill();
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void RegistrationStoresATempFileNamePerPrinterKind()
        {
            string install = Path.Combine(Scratch, "QuaroRio", "TSPrint Server");
            Directory.CreateDirectory(install);
            File.WriteAllText(Path.Combine(install, "printers.txt"), "[Printers]\nAccounting Office Printer=TSPrint Printer\n");

            // Registration runs pass only the SID and the printer name. Through printers.txt,
            // which sits in the install folder under the scratch folder, the custom printer name
            // maps to the kind with the printdialog prefix, and the default printer gets
            // printdefault.
            Run(sid, "TSPrint Default");
            Run(sid, "Accounting Office Printer");

            // Temp File must name a .tmp file in the tsprint folder under the scratch local app
            // data, spelt with backslashes and starting with the kind's prefix.
            string spool = Scratch + "\\tsprint\\";
            Assert.True(Directory.Exists(Path.Combine(Scratch, "tsprint")));
            foreach (var printer in new Dictionary<string, string> { { "TSPrint Default", "printdefault" }, { "Accounting Office Printer", "printdialog" } })
            {
                using (var key = Data().OpenSubKey(printer.Key))
                {
                    string name = (string)key.GetValue("Temp File");
                    Assert.StartsWith(spool + printer.Value, name);
                    Assert.EndsWith(".tmp", name);
                }
            }
        }

        [Fact]
        public void UnlicensedPrintJobDeletesTheSpooledFileAndSendsNothing()
        {
            // Both channels exist, so empty folders afterwards show that the licence check held
            // the job back, not a missing channel.
            Channels(true, true);
            string spooled = Path.Combine(Scratch, "job.tmp");
            File.WriteAllText(spooled, "%PDF-1.4");
            using (var data = Data())
            using (var printer = data.CreateSubKey("TSPrint Default"))
            {
                // Filename is on the data key itself and Title is on the printer's subkey.
                data.SetValue("Filename", spooled);
                printer.SetValue("Title", "Quarterly report");
            }

            Run("/automation", sid, "TSPrint Default");

            Assert.False(File.Exists(spooled));
            Assert.Empty(Directory.GetFiles(RemoteDesktop));
            Assert.Empty(Directory.GetFiles(Citrix));
        }

        [Fact]
        public void TitleIsUntitledWhenMissingOrBlankAndKeepsItsFirst100Characters()
        {
            // The data key gets no printer subkey, so no title is found and the result is Untitled
            // Document.
            Data().Close();
            Program.PrinterName = "TSPrint Default";
            Assert.Equal("Untitled Document", Program.getPrintTitle());

            foreach (string title in new[] { "   ", new string('a', 100) + new string('b', 30) })
            {
                using (var printer = Data().OpenSubKey("TSPrint Default", true))
                    printer.SetValue("Title", title);
                // Three spaces also give Untitled Document; 130 characters, 100 a's then 30 b's,
                // are cut to the first 100.
                Assert.Equal(title.Trim() == "" ? "Untitled Document" : new string('a', 100), Program.getPrintTitle());
            }
        }

        [Fact]
        public void NormalizeTitleReplacesCharactersNotAllowedInFileNames()
        {
            // The colon, slash and question mark become underscores and the outer spaces are
            // trimmed, so " Q3: A/B? " gives "Q3_ A_B_".
            Assert.Equal("Q3_ A_B_", Program.NormalizeTitle(" Q3: A/B? "));
        }

        [Fact]
        public void PrinterPropertiesAreSixteenFieldsAndTheFileIsRemoved()
        {
            string spooled = Path.Combine(Scratch, "job.tmp");
            File.WriteAllText(spooled + "Properties", "[Properties]\nduplex=1\n");
            using (var data = Data())
                data.SetValue("Filename", spooled);

            // Sixteen fields joined by !: duplex fills the first with 1, and the other fifteen are
            // empty, which leaves fifteen separators. The properties file, named after the spooled
            // file plus Properties, is deleted once it is read.
            Assert.Equal("1" + new string('!', 15), Program.getPrinterProperties());
            Assert.False(File.Exists(spooled + "Properties"));
        }
    }
}

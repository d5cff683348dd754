/*
 * Runs the program's command handling in this process and checks what reaches the channel folders.
 * Most tests set Program's static flags and argLoc the way Main would from its arguments, call
 * handleRemainingCases or a Helper method, then read the writes back through the ChannelTest
 * helpers. The last three call the assembly's entry point with real arguments and check, in order,
 * the titles of the windows that opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace printManagement.Tests
{
    /// <summary>
    /// The user's commands as Main runs them once the licence check has passed: the flags and
    /// argLoc set from the arguments, then handleRemainingCases.
    /// </summary>
    public class CommandTests : ChannelTest
    {
        /// <summary>
        /// Writes size random bytes, seeded with size so the content repeats between runs, to a
        /// file whose name has a space, and makes that file the command's argument.
        /// </summary>
        string UserFile(int size)
        {
            var content = new byte[size];
            new Random(size).NextBytes(content);
            string file = Path.Combine(Scratch, "Report Q3.pdf");
            File.WriteAllBytes(file, content);
            Program.argLoc = file;
            return file;
        }

        [Theory]
        [InlineData("send", "sendfile")]
        [InlineData("open", "openfile")]
        [InlineData("mail", "mail")]
        public void FileCommandSendsTheCommandThenTheFile(string argument, string command)
        {
            string file = UserFile(3000);
            // Only the flag for this case's argument is set; the others stay false from the
            // ChannelTest constructor.
            Program.isSend = argument == "send";
            Program.isOpen = argument == "open";
            Program.isMail = argument == "mail";

            Program.handleRemainingCases();

            var messages = Messages();
            Assert.Equal(2, messages.Count);
            // The first message is the command alone: the method string, the command word and the
            // terminator in a 1024-byte head with nothing after it.
            Assert.Equal(1024, messages[0].Length);
            Assert.Equal(Method + command + Terminator, Head(messages[0]));
            // The second message's head holds only the file's name, not its path, and the file's
            // bytes follow the head unchanged.
            Assert.Equal("Report Q3.pdf" + Terminator, Head(messages[1]));
            Assert.Equal(File.ReadAllBytes(file), messages[1].Skip(1024).ToArray());
        }

        [Fact]
        public void PrintDialogCarriesThePassword()
        {
            UserFile(10);
            Program.isPrintAdobe = true;
            Program.Password = "secret";

            Program.handleRemainingCases();

            // The password goes into the same head, right after the command word and the word
            // password.
            Assert.Equal(Method + "adobeprintdialogpasswordsecret" + Terminator, Head(Messages()[0]));
        }

        [Fact]
        public void OptionsSendsClientOptionsAlone()
        {
            Program.isOptions = true;

            Program.handleRemainingCases();

            Assert.Equal(new[] { Method + "clientoptions" + Terminator }, Messages().Select(Head));
        }

        [Fact]
        public void WithoutRemoteDesktopTheCommandAndFileGoOverCitrix()
        {
            string file = UserFile(12000);
            // With only the Citrix folder present, the Remote Desktop writes fail and both
            // messages must arrive over Citrix; 12000 bytes take several chunks, which are joined
            // and then unpacked.
            Channels(false, true);
            Program.isSend = true;

            Program.handleRemainingCases();

            var messages = CitrixMessages().Select(Gunzip).ToList();
            Assert.Equal(2, messages.Count);
            Assert.Equal(Method + "sendfile" + Terminator, Head(messages[0]));
            Assert.Equal(File.ReadAllBytes(file), messages[1].Skip(1024).ToArray());
        }

        [Fact]
        public void CitrixChunksJoinToExactlyTheMessage()
        {
            Channels(false, true);
            Helper.communication("clientoptions", Method);
            // 4992 bytes fill exactly one 4996-byte write after the 4-byte id, which tests the
            // case where the data ends on a chunk edge; 10000 bytes give writes of 4996, 4996 and
            // 20 bytes before the end record.
            foreach (int size in new[] { 10000, 4992 })
            {
                var data = new byte[size];
                new Random(size).NextBytes(data);
                Assert.True(Helper.SendDataCitrix(data));
                Assert.Equal(data, CitrixMessages().Last());
            }
        }

        [Fact]
        public void WithNeitherChannelTheErrorDialogShowsAndCommunicationFails()
        {
            Channels(false, false);
            bool sent = true;

            // ClosingWindows closes the error dialog, which would otherwise wait for OK, and its
            // list shows that no other window opened.
            var closed = ClosingWindows(() => sent = Helper.communication("clientoptions", Method));

            Assert.False(sent);
            Assert.Equal(new[] { "Communication Error" }, closed);
        }

        /// <summary>Main in this process, its windows closed by the test.</summary>
        static List<string> Main(params string[] args)
        {
            // Calls the assembly's entry point by reflection, with args as its string array, on
            // the ClosingWindows thread.
            return ClosingWindows(() => typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args }));
        }

        [Fact]
        public void LicenseShowsTheLicensingComponentsDialogAfterTheConsoleWarning()
        {
            // The untitled window comes first, then the licensing component's dialog, whose title
            // is Licence.
            Assert.Equal(new[] { "", "Licence" }, Main("license"));
        }

        [Fact]
        public void CommandWithoutItsFileShowsTheErrorAfterTheConsoleWarning()
        {
            // send without a file gives two untitled windows in a row.
            Assert.Equal(new[] { "", "" }, Main("send"));
        }

        [Fact]
        public void UnlicensedCommandSendsNothing()
        {
            // The licensing component's IsLicensed returns false, so only one window appears and
            // no write reaches the Remote Desktop folder.
            Assert.Equal(new[] { "" }, Main("options"));
            Assert.Empty(Directory.GetFiles(RemoteDesktop));
        }
    }
}

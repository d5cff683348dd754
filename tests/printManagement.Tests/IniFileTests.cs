/*
 * Checks IniFile against files in the scratch folder. A key is read whatever its case and as empty
 * when it is missing; a written key is added or replaced; removeDuplicates leaves one line per
 * key.
 */
using System.IO;
using Ini;
using Xunit;

namespace printManagement.Tests
{
    public class IniFileTests : ChannelTest
    {
        readonly string file = Path.Combine(Scratch, "settings.ini");

        [Fact]
        public void ReadsPresentAndMissingKeysAndWhatItWrote()
        {
            File.WriteAllText(file, "[Printers]\nOffice = TSPrint Printer\n");
            var ini = new IniFile(file);

            // The lookup ignores case, so office finds Office.
            Assert.Equal("TSPrint Printer", ini.IniReadValue("Printers", "office"));
            Assert.Equal("", ini.IniReadValue("Printers", "Home"));

            ini.IniWriteValue("Printers", "Home", "TSPrint PDF");
            ini.IniWriteValue("Printers", "Office", "TSPrint Default");
            Assert.Equal("TSPrint PDF", ini.IniReadValue("Printers", "Home"));
            Assert.Equal("TSPrint Default", ini.IniReadValue("Printers", "Office"));
        }

        [Fact]
        public void RemoveDuplicatesKeepsTheLastValueOfAKey()
        {
            File.WriteAllText(file, "[Properties]\nduplex=0\ncopies=2\nduplex=1\n");

            IniFile.removeDuplicates(file);

            var ini = new IniFile(file);
            Assert.Equal("1", ini.IniReadValue("Parameters", "duplex"));
            Assert.Equal("2", ini.IniReadValue("Parameters", "copies"));
            // Four lines become three: the section header, then one line per key, with duplex
            // keeping its later value of 1.
            Assert.Equal(3, File.ReadAllLines(file).Length);
        }
    }
}

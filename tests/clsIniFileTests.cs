/*
 * Covers writing and reading INI values straight from the file, and reading through the in-memory
 * snapshot that IniReader loads. xUnit builds a new instance for each test, so each test gets its
 * own temp path.
 */
using System;
using System.IO;
using Xunit;

namespace ElvoRix.Tests
{
    public class clsIniFileTests : IDisposable
    {
        // A file that does not exist yet: IniWriteValue creates it.
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");

        public void Dispose()
        {
            // File.Delete does not throw for a missing file, so tests that never create one still
            // clean up.
            File.Delete(_path);
        }

        [Fact]
        public void WrittenValueReadsBackAndAWriteAgainReplacesIt()
        {
            var ini = new clsIniFile(_path);

            ini.IniWriteValue("Box", "Name", "kitchen");
            Assert.Equal("kitchen", ini.IniReadValue("Box", "Name"));
            // Section and key match regardless of case; the third argument is the default.
            Assert.Equal("kitchen", ini.ReadValue("box", "NAME", "none"));

            ini.IniWriteValue("Box", "Name", "garage");
            ini.IniWriteValue("Box", "Port", "8080");
            Assert.Equal("garage", ini.IniReadValue("Box", "Name"));
            Assert.Equal("8080", ini.IniReadValue("Box", "Port"));
            // The second write replaces the existing line rather than adding one, and a new key is
            // appended under its section with CRLF endings.
            Assert.Equal("[Box]\r\nName=garage\r\nPort=8080\r\n", File.ReadAllText(_path));
        }

        [Fact]
        public void ReadValueGivesTheDefaultForAMissingKeyAndForBlanks()
        {
            File.WriteAllText(_path, "[Box]\r\nName=   \r\n");
            var ini = new clsIniFile(_path);

            // A value of spaces only counts as missing, so the default comes back.
            Assert.Equal("none", ini.ReadValue("Box", "Name", "none"));
            Assert.Equal("none", ini.ReadValue("Box", "Port", "none"));
            // IniReadValue gives "" for a missing section.
            Assert.Equal("", ini.IniReadValue("Other", "Name"));
        }

        [Fact]
        public void SnapshotStaysStaleUntilIniReaderRunsAgain()
        {
            var ini = Load("[Box]\r\nName=kitchen\r\n");

            ini.IniWriteValue("Box", "Name", "garage");
            // GetValue reads the snapshot taken by IniReader, so a write to the file is not seen
            // until IniReader runs again.
            Assert.Equal("kitchen", ini.GetValue("Name", "Box"));

            ini.IniReader();
            Assert.Equal("garage", ini.GetValue("Name", "Box"));
        }

        /// <summary>
        /// Writes the file and loads it, since GetValue, GetKeys and GetSections need IniReader
        /// first.
        /// </summary>
        private clsIniFile Load(string text)
        {
            File.WriteAllText(_path, text);
            var ini = new clsIniFile(_path);
            ini.IniReader();
            return ini;
        }

        [Fact]
        public void IniReaderLoadsValuesKeysAndSections()
        {
            // "top=level" comes before any section header and is read with the key alone. The ";"
            // line is a comment and is skipped, and the "#" in a value becomes a CRLF line break.
            var ini = Load("top=level\r\n[Box]\r\nName=kitchen\r\n; Name=comment\r\nInfo=one#two\r\n[Net]\r\nPort=8080\r\n");

            Assert.Equal("kitchen", ini.GetValue("name", "BOX"));
            Assert.Equal("one\r\ntwo", ini.GetValue("Info", "Box", "x"));
            Assert.Equal("8080", ini.GetValue("Port", "Net", "0"));
            Assert.Equal("level", ini.GetValue("TOP"));
            // Keys come back in file order, without the commented line.
            Assert.Equal(new[] { "Name", "Info" }, ini.GetKeys("box"));
            Assert.Equal(new[] { "Box", "Net" }, ini.GetSections());
        }

        [Fact]
        public void MissingSectionOrKeyGivesTheDefaultWithItsHash()
        {
            var ini = Load("[Box]\r\nName=kitchen\r\n");

            // A default is returned as given; its "#" is not turned into a line break.
            Assert.Equal("a#b", ini.GetValue("Name", "Other", "a#b"));
            Assert.Equal("a#b", ini.GetValue("Port", "Box", "a#b"));
            Assert.Equal("", ini.GetValue("Port", "Box"));
            Assert.Empty(ini.GetKeys("Other"));
        }

        [Fact]
        public void IniReaderOnAMissingFileThrows()
        {
            var ini = new clsIniFile(_path + ".missing");

            // The constructor accepts a missing file; only IniReader throws.
            Assert.Throws<FileNotFoundException>(() => ini.IniReader());
        }
    }
}

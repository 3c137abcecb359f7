using System;
using System.IO;
using Xunit;

namespace ElvoRix.Tests
{
    public class clsIniFileReaderTests : IDisposable
    {
        private readonly string _path = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(_path);
        }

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
            var ini = Load("top=level\r\n[Box]\r\nName=kitchen\r\n; Name=comment\r\nInfo=one#two\r\n[Net]\r\nPort=8080\r\n");

            Assert.Equal("kitchen", ini.GetValue("name", "BOX"));
            Assert.Equal("one\r\ntwo", ini.GetValue("Info", "Box", "x"));
            Assert.Equal("8080", ini.GetValue("Port", "Net", "0"));
            Assert.Equal("level", ini.GetValue("TOP"));
            Assert.Equal(new[] { "Name", "Info" }, ini.GetKeys("box"));
            Assert.Equal(new[] { "Box", "Net" }, ini.GetSections());
        }

        [Fact]
        public void MissingSectionOrKeyGivesTheDefaultWithItsHash()
        {
            var ini = Load("[Box]\r\nName=kitchen\r\n");

            Assert.Equal("a#b", ini.GetValue("Name", "Other", "a#b"));
            Assert.Equal("a#b", ini.GetValue("Port", "Box", "a#b"));
            Assert.Equal("", ini.GetValue("Port", "Box"));
            Assert.Empty(ini.GetKeys("Other"));
        }

        [Fact]
        public void IniReaderOnAMissingFileThrows()
        {
            var ini = new clsIniFile(_path + ".missing");

            Assert.Throws<FileNotFoundException>(() => ini.IniReader());
        }
    }
}

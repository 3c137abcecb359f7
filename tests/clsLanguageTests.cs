/*
 * Loads the Language.ini shipped with the library and checks the German texts, the language list
 * and the language names. It also checks the fallback to English defaults for a missing language,
 * and that a SETTINGS section is not taken for a language.
 */
using System;
using System.IO;
using Xunit;

namespace ElvoRix.Tests
{
    public class clsLanguageTests
    {
        // The language file that the library ships beside ElvoRix.dll.
        private static readonly string _shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.ini");

        /// <summary>
        /// A lower-case code selects the same section.
        /// </summary>
        [Theory]
        [InlineData("DE")]
        [InlineData("de")]
        public void GermanTextsComeFromTheShippedFile(string lang)
        {
            var language = new clsLanguage(_shipped, lang);

            Assert.Equal("&Programm", language.sMnuProgram);
            // sMsgSearchOk is a format string whose {0} takes the box's address.
            Assert.Equal("Die Box wurde unter 127.0.0.1 gefunden!", string.Format(language.sMsgSearchOk, "127.0.0.1"));
            Assert.Equal("Eine neuere Version des Konfigurators ist verfügbar!\r\nEs wird empfohlen, die neueste Version zu installieren!", language.sUpdateInfo);
            Assert.Equal("Nein", language.sNo);
            Assert.Equal(new[] { "DE", "EN" }, language.listSprachen);
            Assert.Equal("Deutsch", language.laender["DE"]);
            Assert.Equal("Englisch", language.laender["EN"]);
        }

        [Fact]
        public void MissingTextsFallBackToTheEnglishDefaults()
        {
            var english = new clsLanguage(_shipped, "EN");
            // In English the language names themselves are English.
            Assert.Equal("German", english.laender["DE"]);
            Assert.Equal("&Program", english.sMnuProgram);

            var french = new clsLanguage(_shipped, "FR");
            // For a language absent from the file, laender maps the code to itself, while the
            // other texts fall back to English.
            Assert.Equal("DE", french.laender["DE"]);
            Assert.Equal("German", french.sLangDE);
            Assert.Equal("Cancel", french.sAbbrechen);
            Assert.Contains("network key.\r\nThe network key", french.sWifiInfo);
        }

        [Fact]
        public void SettingsSectionIsNoLanguage()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "[SETTINGS]\r\nlang=DE\r\n[DE]\r\nsCancel=Abbrechen\r\n");
                // Called without a language, the object still yields the DE texts; DE is the
                // file's only language and SETTINGS holds lang=DE.
                var language = new clsLanguage(path);

                // SETTINGS is left out of the language list.
                Assert.Equal(new[] { "DE" }, language.listSprachen);
                Assert.Equal("Abbrechen", language.sAbbrechen);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

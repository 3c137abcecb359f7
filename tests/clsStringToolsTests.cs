/*
 * Checks clsStringTools' blank test, its character filter, splitting with trimming, and
 * text-to-bool parsing with a default.
 */
using Xunit;

namespace ElvoRix.Tests
{
    public class clsStringToolsTests
    {
        private readonly clsStringTools _tools = new clsStringTools();

        [Fact]
        public void IsStringNotNullOrEmptyIsFalseForEmptyAndBlankText()
        {
            Assert.True(_tools.IsStringNotNullOrEmpty("box"));
            Assert.False(_tools.IsStringNotNullOrEmpty(""));
            // Text of spaces only counts as empty.
            Assert.False(_tools.IsStringNotNullOrEmpty("   "));
        }

        [Fact]
        public void ValidateLetterAndNumbersAcceptsOnlyTheAllowedCharacters()
        {
            // Besides letters and digits, "-", ".", ":", ",", "&", "@" and "!" pass; a space or
            // ";" fails.
            Assert.True(_tools.ValidateLetterAndNumbers("Box-1.local:80,a&b@c!"));
            Assert.False(_tools.ValidateLetterAndNumbers("my box"));
            Assert.False(_tools.ValidateLetterAndNumbers("key;drop"));
        }

        [Fact]
        public void SplitAndTrimTrimsEachPieceAndGivesNullForBlankText()
        {
            // Inner spaces stay, and a trailing separator yields a trailing empty piece.
            Assert.Equal(new[] { "a", "b c", "" }, _tools.SplitAndTrim(" a ; b c ;", ';'));
            // Blank input gives null, not an empty array.
            Assert.Null(_tools.SplitAndTrim("  ", ';'));
        }

        [Fact]
        public void StringToBoolReadsNumbersAndWordsAndElseGivesTheDefault()
        {
            Assert.True(_tools.StringToBool("1"));
            // "0" reads as false even with a default of true; the default applies only when the
            // text is not recognised.
            Assert.False(_tools.StringToBool("0", true));
            Assert.True(_tools.StringToBool(" True "));
            // "ja" is not recognised, so the default decides, as the next line shows with false.
            // Null likewise gives the default, and " True " is trimmed and read without regard to
            // case.
            Assert.True(_tools.StringToBool("ja", true));
            Assert.False(_tools.StringToBool("ja", false));
            Assert.True(_tools.StringToBool(null, true));
        }
    }
}

using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ElvoRix
{
   /// <summary>
   /// Stateless helpers for checking, splitting and converting strings.
   /// </summary>
   public class clsStringTools
    {
        #region Ctor
        public clsStringTools()
        {

        }

        #endregion

        #region Methods
        /// <summary>
        /// Return true if string not is null or empty
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Boolean IsStringNotNullOrEmpty(String value)
        {
            // Returns false for null, empty and whitespace-only strings.
            if (String.IsNullOrEmpty(value)
                || String.IsNullOrWhiteSpace(value))
                return false;

            return true;
        }

        /// <summary>
        /// Return true if all letters in String are regular
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public bool ValidateLetterAndNumbers(String input)
        {
            // Allows only ASCII letters, digits and . & @ ! , : -. The '-' comes last, so it is a
            // literal. An empty string matches.
            Regex rgx = new Regex(@"^[a-zA-Z0-9.&@!,:-]*$", RegexOptions.IgnoreCase);
            return rgx.IsMatch(input);
        }

        /// <summary>
        /// Split a string at char and trim all
        /// </summary>
        /// <param name="text"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public String[] SplitAndTrim(String text, Char separator)
        {
            // Null or whitespace input gives null, not an empty array. Empty parts are kept: "a,
            // ,b" split on ',' gives "a", "", "b".
            if (string.IsNullOrWhiteSpace(text))
                return null;

            return text.Split(separator).Select(t => t.Trim()).ToArray();
        }

        /// <summary>
        /// String funktion looks for true or false in any case,
        /// also 0 it is false, 1 ist true
        /// returns boolean value
        /// </summary>
        /// <param name="str">Text</param>
        /// <param name="bResAtError">At Error This will be Default value</param>
        /// <returns>string in boolean</returns>
        public bool StringToBool(String str, Boolean bResAtError = false)
        {
            bool res = bResAtError;
            str = str?.Trim();

            if (str == "1" || str == "0")
                str = (str == "1" ? "true" : "false");

            // TryParse accepts "true" or "false" in any case after trimming and sets res to false
            // when it fails, so the default is restored. Null and any other text give bResAtError.
            if (!Boolean.TryParse(str, out res))
                res = bResAtError;

            return res;
        }
        #endregion Methods
    }
}

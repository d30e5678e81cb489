/*
 * Static text helpers for ASCII-oriented names. One filter keeps ASCII letters, digits, underscore
 * and the seven German characters. Another spells those seven out as ASCII pairs, a third strips
 * every non-ASCII character, and a fourth swaps colons for hyphens. Transliterating before
 * stripping keeps German letters readable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace garmeTro.Core.Utility
{
    public static class StringUtil
    {
        /// <summary>
        /// Both collections must hold the same seven characters: a char in ReplacedChars missing
        /// from the dictionary would throw KeyNotFoundException in ReplaceGermanNonAsciiChars.
        /// </summary>
        private static readonly char[] ReplacedChars = new[] { 'ö', 'Ö', 'ä', 'Ä', 'ü', 'Ü', 'ß' };
        private static readonly IDictionary<char, string> ReplacedGermanChars = new Dictionary<char, string>{{'ö', "oe"},
                                                                                                            {'Ö', "Oe"},
                                                                                                            {'ä', "ae"},
                                                                                                            {'Ä', "Ae"},
                                                                                                            {'ü', "ue"},
                                                                                                            {'Ü', "Ue"},
                                                                                                            {'ß', "ss"}
                                                                                                           };

        public static string RemoveSpecialCharacters(string str)
        {
            StringBuilder sb = new StringBuilder();
            // Null input throws here, unlike the other helpers, and empty input gives an empty
            // string. Example: "Prüf-Bericht 1" becomes "PrüfBericht1".
            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '_' || ReplacedChars.Contains(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static string ReplaceGermanNonAsciiChars(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            var sb = new StringBuilder();

            for (int i = 0; i < str.Length; i++)
            {
                var tmpChar = str[i];
                // FirstOrDefault yields the char itself on a match and '\0' otherwise, so only a
                // match picks the dictionary spelling. Example: "Größe" becomes "Groesse".
                var germanChar = ReplacedChars.FirstOrDefault(cc => cc == tmpChar);                    

                if (germanChar == default(char))
                    sb.Append(tmpChar);
                else
                    sb.Append(ReplacedGermanChars[tmpChar]);
            }

            return sb.ToString();
        }

        public static string RemoveNonAsciiChars(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            // Runs of characters above U+007F are removed, so "Größe" becomes "Gre"; passing it
            // through ReplaceGermanNonAsciiChars first gives "Groesse".
            return Regex.Replace(str, @"[^\u0000-\u007F]+", string.Empty);
        }

        public static string CleanFileName(string cleanTitle)
        {
            if (string.IsNullOrWhiteSpace(cleanTitle))
                return cleanTitle;

            // Only ':' is changed: "Report 10:30" becomes "Report 10-30", and all other characters
            // pass through.
            return cleanTitle.Replace(':', '-');
        }
    }
}

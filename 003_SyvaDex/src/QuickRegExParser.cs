/*
 * Extension method that removes characters outside a fixed allow-list, trims the result and then
 * cuts it to a maximum length.
 */
using System;
using System.Text.RegularExpressions;


namespace SyvaDex
{
    public static partial class QuickRegExParser
    {
        [GeneratedRegex(@"[^0-9A-Za-z_ :+.@-]")]
        private static partial Regex AccViewRegex();

        public static string GetSanitisedString(this string inputText, int maxlen)
        {
            if (string.IsNullOrEmpty(inputText))
                return string.Empty;
            string NewText = AccViewRegex().Replace(inputText, string.Empty).Trim();
            if (NewText.Length <= maxlen)
                return NewText;
            // Trimming happens before truncation, so the cap applies to the trimmed text.
            return NewText.Substring(0, maxlen);
        }
    }
}

/*
 * String extension helpers: one strips carriage returns and passes null through, the other counts
 * words.
 */
using System;

namespace Utils
{
    public static class StringUtils
    {
        private static readonly char[] WordSeparators = {' ', '\t', '\r', '\n'};

        public static string RemoveCarriageReturn(this string text) => text?.Replace("\r", "");

        /// <summary>
        /// Runs of separators give empty entries that are dropped, so "a  b\n" counts 2, and null
        /// or empty counts 0.
        /// </summary>
        public static int WordCount(this string text) =>
            string.IsNullOrEmpty(text) ? 0 : text.Split(WordSeparators, StringSplitOptions.RemoveEmptyEntries).Length;
    }
}

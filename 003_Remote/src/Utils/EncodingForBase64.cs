/*
 * Extension methods that turn text into Base64 through a chosen Encoding and back. A null input
 * returns null.
 */
using System;
using System.Text;

namespace Utils
{
    public static class EncodingForBase64
    {
        public static string EncodeBase64(this Encoding encoding, string text)
        {
            if (text == null)
            {
                return null;
            }

            // With UTF-8, "hi" becomes bytes 0x68 0x69, which encode to "aGk=".
            var textAsBytes = encoding.GetBytes(text);
            return Convert.ToBase64String(textAsBytes);
        }

        public static string DecodeBase64(this Encoding encoding, string encodedText)
        {
            if (encodedText == null)
            {
                return null;
            }

            // Throws FormatException when the input is not valid Base64.
            var textAsBytes = Convert.FromBase64String(encodedText);
            return encoding.GetString(textAsBytes);
        }
    }
}

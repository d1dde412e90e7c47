/*
 * Encodes text as Base64 of its UTF-8 bytes, and returns null or empty input unchanged.
 */
using System;
using System.Text;

namespace pridelia.Utility
{
    public static class Utility
    {
        public static string Encode64(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            else
                return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        }
    }
}

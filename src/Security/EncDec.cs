/*
 * Scrambles text into a hexadecimal string under a password, and Decrypt turns it back. Encrypt
 * first pairs each character with a random offset and writes the shifted code and the offset as
 * four hex digits (PreEncrypt). It then XORs those digits with the repeating password and writes
 * each result as two more hex digits (SEncrypt), so every input character becomes eight output
 * digits. Decrypt runs the same steps backwards: SDecrypt turns digit pairs back into characters
 * and XORs them again, and PostDecrypt subtracts each offset. Because the offsets come from
 * Random, encrypting the same text twice gives different output, yet both decrypt to the same
 * text.
 */
using System;
using System.Linq;
using System.Text;

namespace pridelia.Security
{
    public static class EncDec
    {        
        /// <summary>
        /// Variant whose offsets fall between 18 and 72 and whose digits can be written mirrored.
        /// With reverse set, ByteToHex writes 15 minus each nibble, so 0 becomes F, and PostDecrypt
        /// must get the same flag to read it back. Encrypt does not call this overload.
        /// </summary>
        public static string PreEncrypt(string str, bool reverse)
        {
            int len = str.Length;
            StringBuilder outStr = new StringBuilder(len * 4);
            char[] textChars = str.ToCharArray();
            byte[] msgEnc = new byte[len];
            byte[] coefs = new byte[len];
            Random ran = new Random();

            for (int i = 0; i < len; i++)
            {
                // NextDouble() * 54 rounded gives 0..54, so the offset is 18..72. It is then
                // capped at 255 minus the character code so the sum still fits in a byte; e.g. 'A'
                // (65) with offset 40 stores 105.
                byte bcoef = (byte)Math.Min(Math.Round(ran.NextDouble() * 54) + 18, 255 - textChars[i]);
                char ch = textChars[i];
                msgEnc[i] = (byte)((ch + bcoef));
                coefs[i] = bcoef;
            }
            for (int i = 0; i < len; i++)
            {
                // Each byte is split into its high and low nibble, high first, so 105 becomes
                // digits 6 and 9: 69, or 96 with reverse.
                byte b1 = Convert.ToByte(Math.Floor(msgEnc[i] / 16f));
                byte b2 = (byte)(msgEnc[i] % 16);
                outStr.Append(ByteToHex(b1, reverse));
                outStr.Append(ByteToHex(b2, reverse));

                b1 = Convert.ToByte(Math.Floor(coefs[i] / 16f));
                b2 = (byte)(coefs[i] % 16);
                outStr.Append(ByteToHex(b1, reverse));
                outStr.Append(ByteToHex(b2, reverse));
            }
            return outStr.ToString();
        }
        /// <summary>
        /// The offset comes from Random.Next(68, 122), which is 68..121 since the upper bound is
        /// exclusive, and is capped at 255 minus the character code.
        /// </summary>
        public static string PreEncrypt(string str)
        {
            int len = str.Length;
            StringBuilder outStr = new StringBuilder(len * 4);
            char[] textChar = str.ToCharArray();
            byte[] msgEnc = new byte[len];
            byte[] coefs = new byte[len];

            Random ran = new Random();
            for (int i = 0; i < len; i++)
            {
                int coef = Math.Min(ran.Next(68, 122), 255 - textChar[i]);
                // Convert.ToByte throws OverflowException for a character code above 255. The
                // later += on bytes cannot wrap because the offset was capped.
                msgEnc[i] = Convert.ToByte(textChar[i]);
                coefs[i] = (byte)coef;
                msgEnc[i] += coefs[i];
            }

            // Four digits are written per character, shifted code first and then offset. E.g. 'A'
            // (65) with offset 70 gives 135 = 0x87 and 70 = 0x46, written 8746.
            for (int i = 0; i < len; i++)
            {
                int b1 = msgEnc[i] / 16;
                int b2 = msgEnc[i] % 16;
                outStr.Append(ByteToHex(Convert.ToByte(b1), false));
                outStr.Append(ByteToHex(Convert.ToByte(b2), false));

                b1 = coefs[i] / 16;
                b2 = coefs[i] % 16;
                outStr.Append(ByteToHex(Convert.ToByte(b1), false));
                outStr.Append(ByteToHex(Convert.ToByte(b2), false));
            }
            return outStr.ToString();
        }
        /// <summary>
        /// Inverse of PreEncrypt. It reads the hex string two digits per byte, then takes the bytes
        /// in pairs (shifted code, offset) and subtracts them to recover each character. The length
        /// should be a multiple of four, and the reverse flag must match the one used when
        /// encoding.
        /// </summary>
        public static string PostDecrypt(string str, bool reverse)
        {
            int len = str.Length;
            StringBuilder outStr = new StringBuilder(len / 2);
            char[] hexNum = str.ToCharArray();
            byte[] decodedBytes = new byte[len / 2];
            int i = 0, j = 0;
            while (i < len)
            {
                byte b1 = HexToByte(hexNum[i++], reverse);
                byte b2 = HexToByte(hexNum[i++], reverse);
                // After the two increments i is even, so (i - 1) / 2 is the index of the pair just
                // read: i = 2 writes slot 0, i = 4 writes slot 1.
                decodedBytes[(i - 1) / 2] = Convert.ToByte(b1 * 16 + b2);
            }
            for (j = 0; j < len / 2; j = j + 2)
            {
                // Continuing the PreEncrypt example, bytes 135 and 70 give 135 - 70 = 65, which is
                // 'A'.
                outStr.Append(Convert.ToChar(decodedBytes[j] - decodedBytes[j + 1]));
            }
            return outStr.ToString();
        }
        /// <summary>
        /// Undoes SEncrypt. HexToText turns each digit pair back into one character, and the same
        /// XOR with the repeating password restores it, since XOR with one value twice cancels out.
        /// The result is the digit string PreEncrypt produced.
        /// </summary>
        public static string SDecrypt(string str, string pwd)
        {
            str = HexToText(str);
            int strLen = str.Length;
            int pwdLen = pwd.Length;
            char[] strChars = str.ToCharArray();
            char[] pwdChars = pwd.ToCharArray();

            StringBuilder sResult = new StringBuilder(strLen);
            for (int i = 0; i < strLen; i++)
            {
                char ch = strChars[i];
                // The password repeats: character i uses password character i mod its length, and
                // the cast keeps only that character's low byte.
                char pCh = pwdChars[i % pwdLen];
                char newCh = Convert.ToChar(ch ^ (byte)pCh);
                sResult.Append(newCh);
            }
            return sResult.ToString();
        }
        /// <summary>
        /// Reverses Encrypt with the same password; reverse is false to match the PreEncrypt
        /// overload that Encrypt calls.
        /// </summary>
        public static string Decrypt(string str, string pwd)
        {
            str = SDecrypt(str, pwd);
            return PostDecrypt(str, false);
        }
        /// <summary>
        /// XORs each character with the repeating password and hex-encodes the result as two digits
        /// per character. E.g. digit '8' (0x38) with password character 'a' (0x61) gives 0x59,
        /// written 59. An empty password makes i % pwdLen throw DivideByZeroException.
        /// </summary>
        public static string SEncrypt(string str, string pwd)
        {
            int strLen = str.Length;
            int pwdLen = pwd.Length;
            char[] strChars = str.ToCharArray();
            char[] pwdChars = pwd.ToCharArray();

            StringBuilder sResult = new StringBuilder(strLen);
            for (int i = 0; i < strLen; i++)
            {
                char ch = strChars[i];
                char pCh = pwdChars[i % pwdLen];
                char newCh = Convert.ToChar(ch ^ (byte)pCh);
                sResult.Append(newCh);
            }
            return TextToHex(sResult.ToString());
        }

        /// <summary>
        /// Output is eight hex digits per input character: PreEncrypt writes four, and SEncrypt
        /// doubles each of them.
        /// </summary>
        public static string Encrypt(string str, string pwd)
        {
            str = PreEncrypt(str);
            return SEncrypt(str, pwd);
        }
        /// <summary>
        /// Maps a nibble 0..15 to an uppercase digit, or to the digit for 15 minus it when reverse
        /// is set; any larger value yields a space. Every caller here passes a value already
        /// reduced to 0..15.
        /// </summary>
        private static char ByteToHex(byte b, bool reverse)
        {
            if (b == 0)
                if (reverse == false)
                    return '0';
                else
                    return 'F';
            else if (b == 1)
                if (reverse == false)
                    return '1';
                else
                    return 'E';
            else if (b == 2)
                if (reverse == false)
                    return '2';
                else
                    return 'D';
            else if (b == 3)
                if (reverse == false)
                    return '3';
                else
                    return 'C';
            else if (b == 4)
                if (reverse == false)
                    return '4';
                else
                    return 'B';
            else if (b == 5)
                if (reverse == false)
                    return '5';
                else
                    return 'A';
            else if (b == 6)
                if (reverse == false)
                    return '6';
                else
                    return '9';
            else if (b == 7)
                if (reverse == false)
                    return '7';
                else
                    return '8';
            else if (b == 8)
                if (reverse == false)
                    return '8';
                else
                    return '7';
            else if (b == 9)
                if (reverse == false)
                    return '9';
                else
                    return '6';
            else if (b == 10)
                if (reverse == false)
                    return 'A';
                else
                    return '5';
            else if (b == 11)
                if (reverse == false)
                    return 'B';
                else
                    return '4';
            else if (b == 12)
                if (reverse == false)
                    return 'C';
                else
                    return '3';
            else if (b == 13)
                if (reverse == false)
                    return 'D';
                else
                    return '2';
            else if (b == 14)
                if (reverse == false)
                    return 'E';
                else
                    return '1';
            else if (b == 15)
                if (reverse == false)
                    return 'F';
                else
                    return '0';
            else
                return ' ';
        }
        /// <summary>
        /// Inverse of ByteToHex. Only '0'..'9' and uppercase 'A'..'F' are recognised; any other
        /// character, lowercase letters included, leaves b at 0.
        /// </summary>
        private static byte HexToByte(char ch, bool reverse)
        {
            byte b = 0;
            if (reverse == true)
            {
                switch (ch)
                {
                    case '0':
                        b = 15;
                        break;
                    case '1':
                        b = 14;
                        break;
                    case '2':
                        b = 13;
                        break;
                    case '3':
                        b = 12;
                        break;
                    case '4':
                        b = 11;
                        break;
                    case '5':
                        b = 10;
                        break;
                    case '6':
                        b = 9;
                        break;
                    case '7':
                        b = 8;
                        break;
                    case '8':
                        b = 7;
                        break;
                    case '9':
                        b = 6;
                        break;
                    case 'A':
                        b = 5;
                        break;
                    case 'B':
                        b = 4;
                        break;
                    case 'C':
                        b = 3;
                        break;
                    case 'D':
                        b = 2;
                        break;
                    case 'E':
                        b = 1;
                        break;
                    case 'F':
                        b = 0;
                        break;
                }
            }
            else
            {
                switch (ch)
                {
                    case '0':
                        b = 0;
                        break;
                    case '1':
                        b = 1;
                        break;
                    case '2':
                        b = 2;
                        break;
                    case '3':
                        b = 3;
                        break;
                    case '4':
                        b = 4;
                        break;
                    case '5':
                        b = 5;
                        break;
                    case '6':
                        b = 6;
                        break;
                    case '7':
                        b = 7;
                        break;
                    case '8':
                        b = 8;
                        break;
                    case '9':
                        b = 9;
                        break;
                    case 'A':
                        b = 10;
                        break;
                    case 'B':
                        b = 11;
                        break;
                    case 'C':
                        b = 12;
                        break;
                    case 'D':
                        b = 13;
                        break;
                    case 'E':
                        b = 14;
                        break;
                    case 'F':
                        b = 15;
                        break;
                }
            }
            return b;
        }
        /// <summary>
        /// Turns each digit pair into one character whose code is high digit * 16 + low digit, so
        /// 59 becomes 0x59. Digits are read two at a time, so an odd length runs past the end of
        /// the array.
        /// </summary>
        private static string HexToText(string str)
        {
            int len = str.Length;
            char[] hexNum = str.ToCharArray();
            StringBuilder outStr = new StringBuilder(len);
            int i = 0;
            while (i < len)
            {
                char hexDig1 = hexNum[i++];
                char hexDig2 = hexNum[i++];
                byte b1 = HexToByte(hexDig1, false);
                byte b2 = HexToByte(hexDig2, false);
                byte b = (byte)(b2 + b1 * 16);
                outStr.Append((char)b);
            }
            return outStr.ToString();
        }
        /// <summary>
        /// Writes each character as two uppercase digits of its low byte; the cast drops any code
        /// above 255.
        /// </summary>
        private static string TextToHex(string str)
        {
            int len = str.Length;
            char[] sChars = str.ToCharArray();
            StringBuilder sHex = new StringBuilder(len * 2);
            foreach (char ch in sChars)
            {
                byte n = (byte)ch;
                byte b1 = (byte)(n / 16);
                byte b2 = (byte)(n % 16);
                sHex.Append(ByteToHex(b1, false));
                sHex.Append(ByteToHex(b2, false));
            }
            return sHex.ToString();
        }
    }
}

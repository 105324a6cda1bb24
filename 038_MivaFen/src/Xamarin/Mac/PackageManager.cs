/*
 * The name escaper relies on the white-space and delimiter tests to choose which bytes to escape,
 * while every other routine stands alone. None of them keeps state between calls, and the private
 * constructor means the class can't be created from outside.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Security.Cryptography;

using MivaFen.Core.Encodings;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Helper routines for byte searches, PDF name escaping and random data.
    /// </summary>
    internal class PackageManager
    {
        private PackageManager()
        {
        }

        static string alphanumericChars = ProcessTable.HideMenu(486529);
        /// <summary>
        /// Finds the first occurrence of pattern in data at or after start, comparing right to
        /// left, and returns its index or -1. badChar holds, for each byte, the distance from its
        /// last place in pattern to the pattern's end. A mismatch at l shifts by that value minus
        /// l's distance from the end, with a minimum of 1. With pattern "ab" and data "xxab", e=0
        /// fails on 'x' and shifts 1, e=1 fails on 'a' and shifts 1, then e=2 matches and 2 is
        /// returned. An empty pattern returns start when start is within data.Length.
        /// </summary>
        internal static int HideMenu(byte[] data, int start, byte[] pattern)
        {
            int e = 0;
            byte[] badChar = new byte[256];
            for (e = 0; e < pattern.Length; e++)
            {
                badChar[pattern[e]] = (byte)(pattern.Length - e - 1);
            }

            e = start;

            while (e <= data.Length - pattern.Length)
            {
                int l = pattern.Length - 1;

                while (l >= 0 && pattern[l] == data[e + l])
                {
                    l--;
                }

                if (l < 0)
                {
                    return e;
                }

                e = e + Math.Max(badChar[data[e + l]] - pattern.Length + 1 + l, 1);
            }

            return -1;
        }

        /// <summary>
        /// Gives true when length bytes match from the two offsets; a length of 0 or less gives
        /// true.
        /// </summary>
        internal static bool SelectTeltanex(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
        {
            bool comp = true;
            for (int i = 0; i < length; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    comp = false;
                    break;
                }
            }

            return comp;
        }

        /// <summary>
        /// Gives true for the six PDF white-space bytes: NUL, tab, line feed, form feed, carriage
        /// return and space.
        /// </summary>
        internal static bool ProcessTeltanex(int value)
        {
            switch (value)
            {
                default:
                    return value == 0x20;

                case 0x00:
                case 0x09:
                case 0x0a:
                case 0x0c:
                case 0x0d:
                    return true;
            }
        }

        /// <summary>
        /// Gives true for the PDF delimiter bytes ( ) &lt; &gt; [ ] { } and /; '%' is tested
        /// separately by the name escaper.
        /// </summary>
        internal static bool RemoveLine(int value)
        {
            switch (value)
            {
                default:
                    return value == 0x2f;

                case 0x28:
                case 0x29:
                case 0x3c:
                case 0x3e:
                case 0x5b:
                case 0x5d:
                case 0x7b:
                case 0x7d:
                    return true;
            }
        }

        internal static string UnregisterLine(string name)
        {
            return UnregisterLine(name, false);
        }

        /// <summary>
        /// Escapes each UTF-8 byte that is a delimiter, white space, above 0x7f, '#' or '%', using
        /// the format string from ProcessTable.HideMenu, so one non-ASCII character becomes several
        /// escaped bytes. With hasPrefix, the first byte is not copied and the HideMenu(131) string
        /// opens the result instead.
        /// </summary>
        internal static string UnregisterLine(string name, bool hasPrefix)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(hasPrefix ? ProcessTable.HideMenu(131) : "");
            byte[] chars = System.Text.Encoding.UTF8.GetBytes(name);

            for (int i = hasPrefix ? 1 : 0; i < chars.Length; i++)
            {
                if (RemoveLine(chars[i]) || ProcessTeltanex(chars[i]) || chars[i] > 0x7f || chars[i] == 0x23 || chars[i] == 0x25)
                {
                    buffer.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ProcessTable.HideMenu(486514), chars[i]);
                }
                else
                {
                    buffer.Append((char)chars[i]);
                }
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Reverses '#' escapes: a '#' followed by two characters that parse as hex, surrounding
        /// white space allowed, becomes one char with that code, so "A#20B" gives "A B". A '#' in
        /// the last two places, or before characters that don't parse, is kept, and the characters
        /// after it are read normally. Null gives an empty string.
        /// </summary>
        internal static string BatchBuildOutline(string name)
        {
            if (name == null)
            {
                return "";
            }

            System.Text.StringBuilder buffer = new System.Text.StringBuilder();

            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '#')
                {
                    if (i + 2 < name.Length)
                    {
                        int r;
                        if (int.TryParse(name.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, System.Globalization.CultureInfo.InvariantCulture, out r))
                        {
                            buffer.Append((char)r);
                            i = i + 2;
                            continue;
                        }
                        else
                        {
                            buffer.Append(name[i]);
                            continue;
                        }
                    }
                }

                buffer.Append(name[i]);
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Sets the first 32 bytes one by one, then copies the filled prefix onto the rest in
        /// doubling blocks. index always equals blockSize, so the source range is already set. For
        /// 100 bytes, 32 are set, 32 are copied to 32-63, then 36 are copied to 64-99.
        /// </summary>
        internal static void IncreasePartition(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int index = 0;
            int limit = Math.Min(blockSize, buffer.Length);
            while (index < limit)
            {
                buffer[index++] = value;
            }

            limit = buffer.Length;
            while (index < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, limit - index));
                index += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Fills length bytes from the platform cryptographic generator; a negative length throws
        /// when the array is created.
        /// </summary>
        internal static byte[] UnregisterOptions(int length)
        {
            byte[] result = new byte[length];

            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(result);
            }

            return result;
        }

        /// <summary>
        /// Each character comes from a fresh four-byte random value taken modulo 62, so
        /// alphanumericChars must hold at least 62 characters. A length of 0 gives an empty string.
        /// </summary>
        internal static string RemoveActivity(int length)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();

            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] randomBytes = new byte[4];

                for (int i = 0; i < length; i++)
                {
                    random.GetBytes(randomBytes);
                    buffer.Append(PackageManager.alphanumericChars[(int)(BitConverter.ToUInt32(randomBytes, 0) % 62)]);
                }
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Drops the first character of name and returns the enum member the rest names. It returns
        /// defaultValue when name has one character or fewer, or when no member matches.
        /// Enum.IsDefined is case-sensitive, so a match needs the member's exact case even though
        /// Parse is told to ignore it.
        /// </summary>
        internal static T CloseDockingPane<T>(string name, T defaultValue)
        {
            T result = defaultValue;

            if (name.Length > 1)
            {
                name = name.Substring(1);

                if (Enum.IsDefined(typeof(T), name))
                {
                    result = (T)Enum.Parse(typeof(T), name, true);
                }
            }

            return result;
        }
    }
}

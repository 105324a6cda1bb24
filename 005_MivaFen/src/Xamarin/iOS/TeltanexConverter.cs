/*
 * Static byte and string helpers for PDF-style data. They cover byte pattern search and
 * comparison, character classes for PDF white space and delimiters, escaping and unescaping of
 * names with '#' codes, buffer filling, and random bytes and strings. None of them keeps state
 * between calls.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Xamarin.iOS
{
    internal class TeltanexConverter
    {
        private TeltanexConverter()
        {
            
        }

        /// <summary>
        /// Returns the first index at or after startIndex where the pattern occurs in data, or -1
        /// if it is not found. It compares from the pattern's end and uses a per-byte skip table,
        /// where bytes absent from the pattern stay 0.
        /// </summary>
        internal static int SplitClient(byte[] data, int startIndex, byte[] pattern)
        {
            int i;

            byte[] skipTable = new byte[256];

            for (i = 0; i < pattern.Length; i++)
            {
                skipTable[pattern[i]] = (byte)(pattern.Length - i - 1);
            }

            for (i = startIndex; (i + pattern.Length) <= data.Length;)
            {
                int j = pattern.Length - 1;

                for (; j >= 0 && pattern[j] == data[i + j]; j--)
                {
                }

                if (j < 0)
                {
                    return i;
                }

                // The shift is at least 1. Example: searching for "ab" in "xab", the check at i 0
                // fails at j 1 on 'a'; the shift is 1 - 1 + 1 = 1, so i becomes 1 and that match
                // is returned.
                i += Math.Max(skipTable[data[i + j]] - (pattern.Length - 1) + j, 1);
            }

            return -1;
        }

        /// <summary>
        /// True when count bytes match at the two offsets; a count of zero or less gives true.
        /// </summary>
        internal static bool UncheckTemplate(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {
            bool isMatch = true;

            for (int i = 0; i < count; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    isMatch = false;
                    break;
                }
            }

            return isMatch;
        }


        /// <summary>
        /// Matches the six PDF white-space characters.
        /// </summary>
        internal static bool AttachServer(int value)
        {
            switch (value)
            {
                case '\0':
                case '\t':
                case '\n':
                case '\f':
                case '\r':
                case ' ':
                    {
                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Matches the PDF delimiters except '%', which DisposeDialog tests separately.
        /// </summary>
        internal static bool EnableToolbar(int value)
        {
            switch (value)
            {
                case '(':
                case ')':
                case '<':
                case '>':
                case '[':
                case ']':
                case '{':
                case '}':
                case '/':
                    {
                        return true;
                    }
            }

            return false;
        }

        internal static string DisposeDialog(string name)
        {
            return DisposeDialog(name, false);
        }

        /// <summary>
        /// Escapes a name byte by byte from its UTF-8 form. Delimiters, white space, bytes above
        /// 127, '#' and '%' go through a format string, and other bytes are copied as characters.
        /// With hasLeadingSlash, the output starts with a fixed prefix and the first input byte is
        /// skipped whatever it is.
        /// </summary>
        internal static string DisposeDialog(string name, bool hasLeadingSlash)
        {
            StringBuilder builder = new StringBuilder(hasLeadingSlash ? PaneToken.SplitClient(131) : "");

            byte[] bytes = Encoding.UTF8.GetBytes(name);

            for (int index = hasLeadingSlash ? 1 : 0; index < bytes.Length; index++)
            {
                var current = bytes[index];

                if (EnableToolbar(current)
                    ||
                    AttachServer(current)
                    ||
                    current > 127
                    ||
                    current == '#'
                    ||
                    current == '%')
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, PaneToken.SplitClient(487138), current);
                }
                else
                {
                    builder.Append((char)current);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reverses '#' escapes: a '#' followed by two hex characters becomes one char with that
        /// code, so "A#20B" gives "A B". A '#' without a valid pair is kept. Each decoded byte
        /// becomes its own char, so multi-byte UTF-8 sequences are not rejoined.
        /// </summary>
        internal static string BatchBuildAction(string name)
        {
            if (name == null)
            {
                return "";
            }

            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < name.Length; index++)
            {
                if (name[index] == '#')
                {
                    if (index + 2 < name.Length)
                    {
                        int code;

                        if (int.TryParse(name.Substring(index + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        {
                            builder.Append((char)code);
                            index += 2;
                            continue;
                        }

                        builder.Append(name[index]);
                        continue;
                    }
                }

                builder.Append(name[index]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Fills the whole buffer with value: the first 32 bytes are set directly, then the filled
        /// prefix is copied forward in doubling chunks. For 100 bytes, 32 are set, 32 are copied to
        /// offset 32, then 36 are copied to offset 64. Because blockSize equals index after each
        /// step, every copy reads only bytes that are already filled.
        /// </summary>
        internal static void LoadDialog(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int index = 0;
            int length = Math.Min(blockSize, buffer.Length);

            while (index < length)
            {
                buffer[index++] = value;
            }

            length = buffer.Length;

            while (index < length)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, length - index));
                index += blockSize;
                blockSize += blockSize;
            }
        }

        internal static byte[] FindClient(int count)
        {
            byte[] buffer = new byte[count];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(buffer);
            }

            return buffer;
        }

        /// <summary>
        /// Builds a random string from allowedCharacters with System.Random, seeded from memory
        /// use, the time and the tick count. Unlike FindClient's bytes, these values do not come
        /// from a cryptographic generator.
        /// </summary>
        internal static string OpenAddin(int length)
        {
            Random random = new Random(unchecked((int)GC.GetTotalMemory(false) + (int)DateTime.Now.Ticks + Environment.TickCount));
            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < length; index++)
            {
                builder.Append(allowedCharacters[random.Next(62)]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character of name and returns the TEnum member of that name. It returns
        /// defaultValue when name has one character or fewer, or when no member has exactly that
        /// name. IsDefined is case-sensitive, so names that differ only in case also give the
        /// default.
        /// </summary>
        internal static TEnum EnableForm<TEnum>(string name, TEnum defaultValue)
        {
            var result = defaultValue;

            if (name.Length > 1)
            {
                name = name.Substring(1);

                if (Enum.IsDefined(typeof(TEnum), name))
                {
                    result = (TEnum)Enum.Parse(typeof(TEnum), name, true);
                }
            }

            return result;
        }


        /// <summary>
        /// OpenAddin picks indices 0 to 61, so this string must hold at least 62 characters.
        /// </summary>
        private static string allowedCharacters = PaneToken.SplitClient(487153);
    }
}

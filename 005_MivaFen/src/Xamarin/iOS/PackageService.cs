/*
 * Static byte and string helpers: a skip-table search for a byte pattern, a ranged byte
 * comparison, tests for whitespace and delimiter bytes, escaping of name bytes and decoding of '#'
 * plus two hex digits, fast filling of a buffer with one byte, cryptographic random bytes and
 * strings, and parsing enum names after dropping a leading character. The only shared state is the
 * static character table read when the type loads, which FindFile indexes. The escaping method
 * relies on the two byte tests.
 */
using System;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Xamarin.iOS
{
    internal class PackageService
    {
        /// <summary>
        /// FindFile indexes this with values 0 to 61, so it must hold at least 62 characters.
        /// </summary>
        private static string alphanumericChars = DirectoryService.ExitOptions(448945);
        #region Constructors
        private PackageService()
        {
        }

        #endregion

        #region BoyerMoore
        /// <summary>
        /// Returns the first position at or after startIndex where pattern occurs in data, or -1.
        /// Each pattern byte records its distance from the pattern end, with the last occurrence
        /// winning. On a mismatch the window moves by that distance minus the bytes already
        /// compared, and always by at least one.
        /// </summary>
        internal static int ExitOptions(byte[] data, int startIndex, byte[] pattern)
        {
            int position = 0;
            byte[] skipTable = new byte[256];

            for (position = 0; position < pattern.Length; position++)
            {
                skipTable[pattern[position]] = (byte)(pattern.Length - position - 1);
            }

            for (position = startIndex; position <= data.Length - pattern.Length;)
            {
                int index;

                // Compares right to left: index ends at -1 on a full match, otherwise at the
                // mismatching position.
                for (index = pattern.Length - 1; index >= 0 && pattern[index] == data[position + index]; index--) { }

                if (index < 0)
                    return position;

                // Example: pattern abc gives a=2, b=1, c=0. If the mismatching data byte is a at
                // index 2, the shift is 2-3+1+2 = 2, which lines that a up with the pattern's a.
                position += Math.Max(skipTable[data[position + index]] - pattern.Length + 1 + index, 1);
            }

            return -1;
        }
        #endregion

        #region Compare
        /// <summary>
        /// True when length bytes match from the two offsets. It stops at the first difference, and
        /// a length of zero gives true. Reading past either array's end throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static bool ClearClient(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
        {
            bool allMatch = true;

            for (int offset = 0; offset < length; offset++)
            {
                if (first[firstOffset + offset] != second[secondOffset + offset])
                {
                    allMatch = false;
                    break;
                }
            }

            return allMatch;
        }
        #endregion

        #region Is...
        /// <summary>
        /// True for NUL, tab, line feed, form feed, carriage return and space.
        /// </summary>
        internal static bool NavigateActivity(int value)
        {
            return (value == 0x00 || value == 0x09 || value == 0x0A || value == 0x0C || value == 0x0D || value == 0x20);
        }

        /// <summary>
        /// True for the bytes ( ) &lt; &gt; [ ] { } and /.
        /// </summary>
        internal static bool AllocateTextFile(int value)
        {
            return (value == 0x28 || value == 0x29 || value == 0x3C || value == 0x3E || value == 0x5B || value == 0x5D || value == 0x7B || value == 0x7D || value == 0x2F);
        }
        #endregion

        #region ToFormatName
        internal static string DeleteCommand(string name)
        {
            return DeleteCommand(name, false);
        }

        // returns escaped name
        internal static string DeleteCommand(string name, bool hasPrefix)
        {
            // With hasPrefix, the result starts from a fixed string and the first UTF-8 byte of
            // name is skipped, so that string replaces it.
            StringBuilder result = new StringBuilder(hasPrefix ? DirectoryService.ExitOptions(131) : "");

            byte[] bytes = Encoding.UTF8.GetBytes(name);

            for (int index = hasPrefix ? 1 : 0; index < bytes.Length; index++)
            {
                // Delimiter, whitespace, non-ASCII, '#' and '%' bytes go through the format string
                // with the byte value. All other bytes are printable ASCII and are copied as
                // characters. Each byte of a multi-byte character is handled separately.
                if (AllocateTextFile(bytes[index]) || NavigateActivity(bytes[index]) || bytes[index] > 0x7F || bytes[index] == 0x23 || bytes[index] == 0x25)
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, DirectoryService.ExitOptions(448930), bytes[index]);
                }
                else
                {
                    result.Append((char)bytes[index]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// A '#' followed by two hex digits becomes the character with that code, so A#20B gives A
        /// B. Each escape yields one character, so escaped UTF-8 byte sequences come back as
        /// separate characters. A null name gives an empty string.
        /// </summary>
        internal static string PrintXmlFile(string name)
        {
            if (name == null) return "";

            StringBuilder result = new StringBuilder();

            for (int index = 0; index < name.Length; index++)
            {
                // Needs two characters after '#'. A '#' near the end, or one before non-hex text,
                // is copied as is.
                if (name[index] == '#' && index + 2 < name.Length)
                {
                    int code;

                    if (int.TryParse(name.Substring(index + 1, 2), NumberStyles.HexNumber,
                        CultureInfo.InvariantCulture, out code))
                    {
                        result.Append((char)code);
                        index += 2;
                        continue;
                    }
                    else
                    {
                        result.Append(name[index]);
                        continue;
                    }
                }

                result.Append(name[index]);
            }

            return result.ToString();
        }
        #endregion

        /// <summary>
        /// Sets every byte of buffer to value. It writes the first 32 bytes one by one, then copies
        /// the filled prefix forward in blocks that double in size each pass.
        /// </summary>
        internal static void NavigateComponent(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int index = 0;
            int length = Math.Min(blockSize, buffer.Length);

            while (index < length)
                buffer[index++] = value;

            length = buffer.Length;

            while (index < length)
            {
                // Here index equals blockSize, so the source range is already filled. For 100
                // bytes: 32 are filled, copying 32 reaches 64, and a copy of the remaining 36
                // finishes.
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, length - index));
                index += blockSize;

                blockSize *= 2;
            }
        }
        /// <summary>
        /// Returns length bytes from a cryptographic random number generator.
        /// </summary>
        internal static byte[] EnableToolbox(int length)
        {
            byte[] randomBytes = new byte[length];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(randomBytes);
            }
            return randomBytes;
        }

        /// <summary>
        /// Builds a random string of length characters from the static table. A length of zero or
        /// less gives an empty string.
        /// </summary>
        internal static string FindFile(int length)
        {
            StringBuilder buffer = new StringBuilder();

            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                byte[] randomByte = new byte[1];

                for (int symbol = 0; symbol < length; symbol++)
                {
                    // Bytes of 248 and above are drawn again because 248 = 4 × 62. Keeping only 0
                    // to 247 makes each of the 62 remainders equally likely.
                    do
                    {
                        generator.GetBytes(randomByte);
                    }
                    while (randomByte[0] >= 248);

                    buffer.Append(PackageService.alphanumericChars[randomByte[0] % 62]);
                }
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Drops the first character of value and parses the rest as a TEnum member name. It
        /// returns fallbackValue when value has one character or fewer, or when the rest is not a
        /// defined name. IsDefined compares case-sensitively, so the case-insensitive Parse only
        /// runs on an exact match. Example: xRed gives Red if TEnum defines it.
        /// </summary>
        internal static TEnum BatchBuildServer<TEnum>(string value, TEnum fallbackValue)
        {
            TEnum result = fallbackValue;

            if (value.Length > 1)
            {
                value = value.Substring(1);
                if (Enum.IsDefined(typeof(TEnum), value))
                {
                    result = (TEnum)Enum.Parse(typeof(TEnum), value, true);
                }
            }
            return result;
        }
    }
}

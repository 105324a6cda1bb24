/*
 * Static helpers that cannot be instantiated: a byte-pattern search and a byte-range compare,
 * tests for two sets of byte values, and a pair of methods that escape a name's bytes with a
 * format string and turn '#' plus two hex digits back into characters. The class also fills a
 * buffer with one value, makes random bytes or strings, and maps a name minus its first character
 * onto an enum member. ExtractDisk calls both byte tests; the other methods stand alone.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Xamarin.Android
{

    internal class FunctionSettings
    {
        #region Constructors

        private FunctionSettings()
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// RemoveStream indexes only positions 0 to 61, so this string needs at least 62
        /// characters.
        /// </summary>
        private static string characters = FunctionResolver.OpenNode(487153);

        /// <summary>
        /// Skip search from the right. Mismatching pattern "abc" at position 2 against data byte
        /// 'a' (table value 2) shifts by 2-3+1+2=2, lining that byte up with the pattern's 'a'; the
        /// shift is never below 1. Returns the first match index at or after startIndex, or -1.
        /// </summary>
        internal static int OpenNode(byte[] data, int startIndex, byte[] pattern)
        {
            int index = 0;
            byte[] lastOccurence = new byte[256];
            for (; index < pattern.Length; ++index)
            {
                lastOccurence[(int)pattern[index]] = (byte)(pattern.Length - index - 1);
            }

            for (index = startIndex; index <= data.Length - pattern.Length;)
            {
                int patternIndex = pattern.Length - 1;
                while (patternIndex >= 0 && pattern[patternIndex] == data[index + patternIndex])
                {
                    patternIndex--;
                }

                if (patternIndex < 0)
                {
                    return index;
                }

                index += Math.Max(lastOccurence[data[index + patternIndex]] - pattern.Length + 1 + patternIndex, 1);
            }

            return -1;
        }

        /// <summary>
        /// Compares count bytes from each offset; a count of zero gives true.
        /// </summary>
        internal static bool NavigateMenuItem(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {
            bool equal = true;
            for (int i = 0; i < count; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    equal = false;
                    break;
                }
            }

            return equal;
        }

        internal static bool OrderMenuItem(int value)
        {
            return value == 0 || value == 9 || value == 10 ||
                value == 12 || value == 13 || value == 32;
        }

        internal static bool QuoteSolution(int value)
        {
            return value == 40 ||
                value == 41 ||
                value == 60 ||
                value == 62 ||
                value == 91 ||
                value == 93 ||
                value == 123 ||
                value == 125 ||
                value == 47;
        }

        internal static string ExtractDisk(string name)
        {
            return ExtractDisk(name, false);
        }

        /// <summary>
        /// With hasPrefix the output starts with a fixed string and the first UTF-8 byte is
        /// skipped. Each escaped byte is formatted on its own, so a multibyte character yields one
        /// formatted piece per byte; 35 is the code of '#', the marker EnableMenu decodes.
        /// </summary>
        internal static string ExtractDisk(string name, bool hasPrefix)
        {
            StringBuilder result = new StringBuilder(hasPrefix ? FunctionResolver.OpenNode(131) : string.Empty);
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            for (int i = hasPrefix ? 1 : 0; i < bytes.Length; i++)
            {
                if (QuoteSolution(bytes[i]) || OrderMenuItem(bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(487138), bytes[i]);
                }
                else
                {
                    result.Append((char)bytes[i]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// '#' must have two characters after it; "A#41B" gives "AAB". A '#' with too few following
        /// characters, or with digits that fail to parse, stays as it is.
        /// </summary>
        internal static string EnableMenu(string name)
        {
            if (name == null)
            {
                return string.Empty;
            }

            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '#')
                {
                    if (i + 2 < name.Length)
                    {
                        string hex = name.Substring(i + 1, 2);
                        if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                        {
                            stringBuilder.Append((char)code);
                            i += 2;
                            continue;
                        }
                    }
                }

                stringBuilder.Append(name[i]);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes at most 32 bytes by hand, then copies the filled prefix forward in doubling
        /// blocks: for 100 bytes, 32 are written, 32 copied to reach 64, then 36 to finish.
        /// </summary>
        internal static void RebuildToolbar(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int filled;
            for (filled = 0; filled < Math.Min(blockSize, buffer.Length); filled++)
            {
                buffer[filled] = value;
            }

            for (int length = buffer.Length; filled < length; filled += blockSize, blockSize *= 2)
            {
                global::System.Buffer.BlockCopy(buffer, 0, buffer, filled, Math.Min(blockSize, length - filled));
            }
        }

        /// <summary>
        /// Fills the bytes from the platform's cryptographic generator; a negative length throws
        /// when the array is allocated.
        /// </summary>
        internal static byte[] NavigateRegistry(int length)
        {
            byte[] bytes = new byte[length];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }
            return bytes;
        }

        internal static string RemoveStream(int length)
        {
            // The long seed sum is cast to int without overflow checks, so it wraps.
            Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                stringBuilder.Append(FunctionSettings.characters[random.Next(62)]);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// "/Red" is tested as "Red". IsDefined matches case-sensitively and throws unless TTYPE is
        /// an enum; names of length 0 or 1 return defaultValue.
        /// </summary>
        internal static TTYPE SplitTextFile<TTYPE>(string name, TTYPE defaultValue)
        {
            TTYPE result = defaultValue;
            if (name.Length > 1)
            {
                name = name.Substring(1);
                if (Enum.IsDefined(typeof(TTYPE), name))
                {
                    result = (TTYPE)Enum.Parse(typeof(TTYPE), name, true);
                }
            }

            return result;
        }
        #endregion
    }

}

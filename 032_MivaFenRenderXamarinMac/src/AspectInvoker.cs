/*
 * Static helpers for byte buffers and text: pattern search and range comparison, whitespace and
 * delimiter tests on byte values, '#'-hex escaping of names in both directions, fast buffer
 * filling, random bytes and strings, and enum parsing from a prefixed string. Several members take
 * fixed text from the PathSite string table. The first use of the class therefore runs PathSite's
 * static initializer, and it cannot work if that table fails to load.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class AspectInvoker
    {
        private AspectInvoker()
        {
        }
        /// <summary>
        /// Alphabet for FindPane, read from the PathSite table at byte offset 19 when the class is
        /// first used. FindPane indexes its first 62 characters, so that entry must be at least 62
        /// characters long.
        /// </summary>
        static string characters = PathSite.ClearVector(19);

        /// <summary>
        /// Returns the first index at or after start where pattern occurs in buffer, or -1. A skip
        /// table gives each byte value's distance from its last place in pattern to the pattern's
        /// end; bytes not in pattern keep 0. Each alignment is compared right to left. Example:
        /// pattern abc gives a=2, b=1, c=0. In buffer xxabc at i=0, c mismatches a at j=2, so i
        /// advances by 2-3+1+2=2 and 2 is returned. An empty pattern returns start when start ≤
        /// buffer.Length.
        /// </summary>
        internal static int ClearVector(byte[] buffer, int start, byte[] pattern)
        {
            int i = 0;

            byte[] shift = new byte[256];
            for (i = 0; i < pattern.Length; i++)
            {
                // Later occurrences overwrite earlier ones, so each entry holds the distance of
                // the last occurrence.
                shift[pattern[i]] = (byte)(pattern.Length - i - 1);
            }

            for (i = start; i <= buffer.Length - pattern.Length;)
            {
                int j;
                for (j = pattern.Length - 1; j >= 0 && pattern[j] == buffer[i + j]; j--)

                { }

                if (j < 0)
                {
                    return i;
                }

                // Math.Max keeps the advance at 1 or more, so the scan always moves forward.
                i += Math.Max(shift[buffer[i + j]] - pattern.Length + 1 + j, 1);
            }

            return -1;
        }

        /// <summary>
        /// True when count bytes match from the two offsets. It stops at the first difference and
        /// returns true for count ≤ 0; ranges past either array's end throw.
        /// </summary>
        internal static bool UpdateSelection(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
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

        /// <summary>
        /// True for the six whitespace bytes NUL, tab, LF, FF, CR and space. The -1 of an exhausted
        /// stream gives false, which StubQueue.CheckNode relies on to stop.
        /// </summary>
        internal static bool IncreaseDevice(int value)
        {
            if (value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for the delimiters ( ) &lt; &gt; [ ] { } and /. '%' is not included here.
        /// </summary>
        internal static bool CheckNode(int value)
        {
            if (value == 40 || value == 41 || value == 60 || value == 62 || value == 91
                || value == 93 || value == 123 || value == 125 || value == 47)
            {
                return true;
            }

            return false;
        }

        internal static string OrderMenuItem(string value)
        {
            return OrderMenuItem(value, false);
        }

        /// <summary>
        /// UTF-8 encodes value and copies plain ASCII bytes as characters. Delimiters, whitespace,
        /// bytes above 0x7F, '#' and '%' are written through the format string at table offset 4,
        /// with the byte as its argument. With withPrefix, the output starts with the table entry
        /// at offset 1 and the input's first byte is skipped.
        /// </summary>
        internal static string OrderMenuItem(string value, bool withPrefix)
        {
            StringBuilder builder = new StringBuilder(withPrefix ? PathSite.ClearVector(1) : "");
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            for (int i = withPrefix ? 1 : 0; i < bytes.Length; i++)
            {
                if (CheckNode(bytes[i]) || IncreaseDevice(bytes[i]) || bytes[i] > 0x7f
                    || bytes[i] == 0x23 || bytes[i] == 0x25)
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, PathSite.ClearVector(4), bytes[i]);
                }
                else
                {
                    builder.Append((char)(bytes[i]));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reverses '#' hex escapes: a '#' followed by two characters that parse as hex becomes
        /// that character code, e.g. A#20B gives "A B". A '#' too close to the end, or one with an
        /// unparsable pair, is kept, and the characters after it are handled normally. Null gives
        /// an empty string.
        /// </summary>
        internal static string BuildAspect(string value)
        {
            if (value == null) return "";
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '#' && (i + 2 < value.Length))
                {
                    int code;
                    if (int.TryParse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                    {
                        builder.Append((char)code);
                        i += 2;
                    }
                    else
                    {
                        builder.Append(value[i]);
                    }
                }
                else
                {
                    builder.Append(value[i]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Fills buffer with value: the first 32 bytes directly, then by copying the filled prefix
        /// forward in blocks that double each time. Position equals blockSize at every copy, so the
        /// source range is already set. For 100 bytes it copies 32 bytes to offset 32, then the
        /// remaining 36 to offset 64.
        /// </summary>
        internal static void CheckVector(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int position = 0;

            int limit = Math.Min(blockSize, buffer.Length);
            while (position < limit)
            {
                buffer[position++] = value;
            }

            limit = buffer.Length;

            while (position < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, limit - position));
                position += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Returns count bytes from the platform's cryptographic random generator, which is
        /// disposed before returning.
        /// </summary>
        internal static byte[] NavigateGroup(int count)
        {
            byte[] bytes = new byte[count];

            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }

            return bytes;
        }

        /// <summary>
        /// Builds a count-character string from the alphabet's first 62 characters with
        /// System.Random. The seed is memory use plus clock ticks plus tick count, cast to int.
        /// </summary>
        internal static string FindPane(int count)
        {
            Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                builder.Append(characters[random.Next(62)]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character and returns the enum member named by the rest, otherwise
        /// defaultValue. IsDefined is case-sensitive, so the name must match exactly even though
        /// Parse ignores case; e.g. xRed gives Red when T defines Red. Strings of length 0 or 1
        /// give defaultValue. T must be an enum type, or IsDefined throws.
        /// </summary>
        internal static T RebuildSolution<T>(string value, T defaultValue)
        {
            T result = defaultValue;
            if (value.Length > 1)
            {
                value = value.Substring(1);

                if (Enum.IsDefined(typeof(T), value))
                {
                    result = (T)Enum.Parse(typeof(T), value, true);
                }
            }

            return result;
        }
    }
}

/*
 * Static helpers used by the tokenizer and other code. They cover byte searching and comparison,
 * PDF whitespace and delimiter tests, escaping and unescaping names, filling buffers, random bytes
 * and strings, and enum parsing. The characters field is loaded from the ServerFactory string
 * table at offset 19 when the class is first used.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class StreamContext
    {
        /// <summary>
        /// Alphabet for DisableOutline, which indexes its first 62 characters, so it must be at
        /// least that long.
        /// </summary>
        private static string characters = ServerFactory.QuoteComponent(19);

        private StreamContext()
        {
        }

        /// <summary>
        /// Finds the first index at or after startIndex where pattern occurs in data, or returns
        /// -1. It compares right to left and, on a mismatch, shifts using a bad-character table.
        /// Bytes absent from the pattern have entry 0, and every shift is at least 1. Example:
        /// pattern "abc" in "xxabc": at i=0, 'c' mismatches data 'a' (entry 2), giving a shift of 2
        /// - 3 + 1 + 2 = 2, and i=2 matches. An empty pattern matches at startIndex.
        /// </summary>
        internal static int QuoteComponent(byte [] data, int startIndex, byte [] pattern)
        {
            int i = 0;
            byte[] badChar = new byte[256];

            for (i = 0; i < pattern.Length; i++)
                badChar[pattern[i]] = (byte)(pattern.Length - i - 1);

            for (i = startIndex; i <= data.Length - pattern.Length; )
            {
                int j;
                for (j = pattern.Length - 1; j >= 0 && pattern[j] == data[i + j]; j--) ;

                if (j < 0)
                    return i;
                else
                    i += Math.Max(badChar[data[i + j]] - pattern.Length + 1 + j, 1);
            }

            return -1;
        }

        /// <summary>
        /// True when count bytes match from the two offsets; a count of 0 is always equal. It stops
        /// at the first difference.
        /// </summary>
        internal static bool DisposeImage(byte [] first, int firstOffset, byte[] second, int secondOffset, int count)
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
        /// The six PDF whitespace bytes: NUL, tab, LF, FF, CR and space.
        /// </summary>
        internal static bool ReplaceAddin(int value)
        {
            if (
                value == 0 ||
                value == 9 || value == 10 || value == 12 || value == 13 ||
                value == 32)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ASCII codes of the delimiters ( ) &lt; &gt; [ ] { } /. '%' is not included, which is why
        /// SortIcon tests it separately.
        /// </summary>
        internal static bool RemoveForm(int value)
        {
            switch (value)
            {
                case 40:
                case 41:
                case 60:
                case 62:
                case 91:
                case 93:
                case 123:
                case 125:
                case 47:
                    return true;
            }
            return false;
        }

        internal static string SortIcon(string name)
        {
            return SortIcon(name, false);
        }

        /// <summary>
        /// Escapes a name byte by byte over its UTF-8 form. Delimiters, whitespace, non-ASCII
        /// bytes, '#' and '%' are written through the format string at table offset 4; other bytes
        /// are appended as characters. With hasPrefix, the first byte is skipped and the string at
        /// offset 1 is used in its place.
        /// </summary>
        internal static string SortIcon(string name, bool hasPrefix)
        {
            StringBuilder result = new StringBuilder((hasPrefix) ? ServerFactory.QuoteComponent(1) : "");
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            for (int i = ((hasPrefix) ? 1 : 0); i < bytes.Length; i++)
            {
                if (RemoveForm(bytes[i]) || ReplaceAddin(bytes[i]) || bytes[i] > 127 || bytes[i] == '#' || bytes[i] == '%')
                    result.AppendFormat(CultureInfo.InvariantCulture, ServerFactory.QuoteComponent(4), bytes[i]);
                else
                    result.Append((char)bytes[i]);
            }
            return result.ToString();
        }

        /// <summary>
        /// Reverses "#xx" escapes: a '#' followed by two hex characters becomes one char with that
        /// value, and a '#' without two valid hex digits after it is kept. Each decoded byte
        /// becomes its own char, so "#C3#A9" gives the two chars U+00C3 and U+00A9, not one UTF-8
        /// decoded char. Null gives "".
        /// </summary>
        internal static string FormatImage(string name)
        {
            if (name == null)
                return "";

            StringBuilder result = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '#')
                {
                    if (i + 2 < name.Length)
                    {
                        int b;
                        if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                        {
                            result.Append((char)b);
                            i = i + 2;
                        }
                        else
                        {
                            result.Append(name[i]);
                        }
                    }
                    else
                    {
                        result.Append(name[i]);
                    }
                }
                else
                {
                    result.Append(name[i]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Fills buffer with value by setting the first 32 bytes directly, then copying the
        /// already-filled prefix forward in blocks that double each pass. blockLength always equals
        /// index before a copy, so the source is fully filled. Example for 100 bytes: 32 set, 32
        /// copied to reach 64, then min(64, 36) = 36 copied to finish.
        /// </summary>
        internal static void BuildBuilder(byte[] buffer, byte value)
        {
            int blockLength = 32;
            int index = 0;
            int length = Math.Min(blockLength, buffer.Length);


            while (index < length)
                buffer[index++] = value;

            length = buffer.Length;
            while (index < length)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockLength, length - index));
                index = index + blockLength;
                blockLength = blockLength + blockLength;
            }
        }

        /// <summary>
        /// Returns count bytes from the platform cryptographic generator; a count of 0 gives an
        /// empty array.
        /// </summary>
        internal static byte[] IncreasePlugin(int count)
        {
            byte[] rb = new byte[count];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(rb);
            }
            return rb;
        }

        internal static string DisableOutline(int length)
        {
            // The seed sums memory use, clock ticks and uptime as a long, and the int cast keeps
            // only its low 32 bits.
            Random r = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + System.Environment.TickCount));

            StringBuilder result = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                result.Append(StreamContext.characters[r.Next(62)]);
            }

            return result.ToString();
        }


        /// <summary>
        /// Drops the first character of value and returns the enum member with the remaining name,
        /// or defaultValue. Enum.IsDefined is case-sensitive, so only an exact-case name passes
        /// even though Parse ignores case. Example: "/Foo" checks "Foo". A value of length 0 or 1
        /// returns the default, and T must be an enum type or IsDefined throws.
        /// </summary>
        internal static T RemoveOptions<T>(string value, T defaultValue)
        {
            T result = defaultValue;

            if (value.Length > 1)
            {
                value = value.Substring(1);
                if (Enum.IsDefined(typeof(T), value))
                    result = (T)Enum.Parse(typeof(T), value, true);
            }

            return result;
        }
    }
}

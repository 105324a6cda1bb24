/*
 * Holds byte and string helpers for PDF-style data. One finds a byte pattern in a buffer, and
 * another compares byte ranges. Two sort bytes into PDF whitespace and delimiter sets, and
 * RebuildNode uses both to #-escape a name that NavigateBitmap turns back into text. Others fill a
 * buffer, make secure random bytes or a random string, and map text to an enum value. The alphabet
 * and format strings come from SelectionService.CloneDialog, so SelectionService's table must load
 * first.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.Mac
{
    static class OutlineList
    {
        /// <summary>
        /// Read once from the resource table; TestQueue only indexes positions 0 to 61 of it.
        /// </summary>
        static String alphabet = SelectionService.CloneDialog(19);

        /// <summary>
        /// Finds the first index at or after start where pattern occurs in buffer, or returns -1.
        /// Compares from the pattern's end backwards and shifts on a mismatch. An empty pattern
        /// matches at start when start is within the buffer.
        /// </summary>
        static internal Int32 CloneDialog(Byte[] buffer, Int32 start, Byte[] pattern)
        {
            Int32 i = 0;

            Byte[] rightSkip = new Byte[256];

            for (i = 0; i < pattern.Length; ++i)
            {
                // Each byte maps to its distance from the pattern's last occurrence to the end;
                // bytes absent from the pattern stay 0.
                rightSkip[pattern[i]] = unchecked((byte)(pattern.Length - i - 1));
            }

            i = start;

            while (i <= buffer.Length - pattern.Length)
            {
                Int32 j = pattern.Length - 1;

                for (; j >= 0 && pattern[j] == buffer[i + j]; --j)
                {
                }

                if (j < 0)
                {
                    return i;
                }

                // The shift works out to j minus the last pattern index k of the mismatched byte,
                // with a minimum of 1. For pattern "abc" (a=2, b=1, c=0) and a mismatch at j=2 on
                // 'a', the shift is 2-3+1+2 = 2. Absent bytes give a non-positive value and so
                // shift by 1.
                i += Math.Max(rightSkip[buffer[i + j]] - pattern.Length + 1 + j, 1);
            }

            return -1;
        }

        /// <summary>
        /// True when count bytes match from both offsets; a count of 0 gives true, and ranges past
        /// either array throw.
        /// </summary>
        static internal Boolean SplitCommand(Byte[] buffer, Int32 offset, Byte[] other, Int32 otherOffset, Int32 count)
        {
            Boolean result = true;

            for (Int32 i = 0; i < count; ++i)
            {
                if (buffer[offset + i] != other[otherOffset + i])
                {
                    result = false;

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Matches the PDF whitespace bytes: NUL, tab, line feed, form feed, carriage return and
        /// space.
        /// </summary>
        static internal Boolean SaveMethod(Int32 value)
        {
            switch (value)
            {
                case 0x00:
                case 0x09:
                case 0x0A:
                case 0x0C:
                case 0x0D:
                case 0x20:

                    return true;
            }

            return false;
        }

        /// <summary>
        /// Matches the PDF delimiters ( ) &lt; &gt; [ ] { } and /; '%' is tested separately by
        /// RebuildNode.
        /// </summary>
        static internal Boolean DisableForm(Int32 value)
        {
            switch (value)
            {
                case 0x28:
                case 0x29:
                case 0x3C:
                case 0x3E:
                case 0x5B:
                case 0x5D:
                case 0x7B:
                case 0x7D:
                case 0x2F:

                    return true;
            }

            return false;
        }

        static internal String RebuildNode(String name)
        {
            return RebuildNode(name, false);
        }

        /// <summary>
        /// Writes the UTF-8 bytes of name, escaping whitespace, delimiters, non-ASCII, '#' and '%'
        /// through the format string at table offset 4. With hasPrefix the table string at offset 1
        /// is put first, and the name's first byte is skipped.
        /// </summary>
        static internal String RebuildNode(String name, Boolean hasPrefix)
        {
            StringBuilder result = new StringBuilder(hasPrefix ? SelectionService.CloneDialog(1) : "");

            Byte[] stringBytes = Encoding.UTF8.GetBytes(name);

            for (int i = hasPrefix ? 1 : 0; i < stringBytes.Length; i++)
            {
                if (DisableForm(stringBytes[i])
                    || SaveMethod(stringBytes[i])
                    || stringBytes[i] > 127
                    || stringBytes[i] == '#'
                    || stringBytes[i] == '%')
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, SelectionService.CloneDialog(4), stringBytes[i]);
                }
                else
                {
                    // Only ASCII bytes reach here, so the cast to Char keeps their value.
                    result.Append((Char)stringBytes[i]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Reverses #-escaping: "A#20B" becomes "A B". A '#' not followed by two hex digits stays
        /// as it is, and null gives an empty string.
        /// </summary>
        static internal String NavigateBitmap(String name)
        {
            if (name == null)
            {
                return "";
            }

            StringBuilder result = new StringBuilder();

            for (Int32 i = 0; i < name.Length; i++)
            {
                if (name[i] == '#')
                {
                    if (i + 2 < name.Length)
                    {
                        Int32 b;

                        if (Int32.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                        {
                            result.Append((Char)b);

                            // Skips the two hex digits just used; the loop's i++ then moves past
                            // them.
                            i += 2;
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
        /// Fills the first up to 32 bytes one by one, then copies the filled prefix onto itself in
        /// doubling blocks. For 100 bytes it sets 0–31, copies 32 bytes to 32–63, then 36 bytes to
        /// 64–99.
        /// </summary>
        static internal void DisconnectQueue(Byte[] buffer, Byte value)
        {
            Int32 blockSize = 32;
            Int32 progress = 0;
            Int32 len = Math.Min(blockSize, buffer.Length);

            while (progress < len)
            {
                buffer[progress++] = value;
            }

            len = buffer.Length;

            while (progress < len)
            {
                Buffer.BlockCopy(buffer, 0, buffer, progress, Math.Min(blockSize, len - progress));
                // progress stays equal to blockSize, so each copy reads only bytes that are
                // already filled.
                progress += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Returns length bytes from the system's cryptographic random number generator.
        /// </summary>
        static internal Byte[] DisconnectDevice(Int32 length)
        {
            Byte[] random = new Byte[length];

            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(random);
            }

            return random;
        }

        static internal String TestQueue(Int32 length)
        {
            // The seed mixes memory use, clock ticks and uptime; unchecked lets the sum wrap to
            // fit an Int32.
            Random random = new Random(unchecked((Int32)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount)));

            StringBuilder result = new StringBuilder();

            for (Int32 i = 0; i < length; ++i)
            {
                result.Append(OutlineList.alphabet[random.Next(62)]);
            }

            return result.ToString();
        }

        /// <summary>
        /// Drops the first character, such as a leading name marker, and parses the rest as enum T.
        /// The check is case-sensitive, but the parse ignores case. A value of one character or
        /// none returns defaultValue.
        /// </summary>
        static internal T PublishView<T>(String value, T defaultValue)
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

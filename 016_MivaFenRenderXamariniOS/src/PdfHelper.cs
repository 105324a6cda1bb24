/*
 * Byte and text helpers for PDF-style parsing and writing. IndexOf searches a byte buffer with a
 * right-to-left skip table, and BytesEqual compares slices. IsWhitespace and IsDelimiter classify
 * bytes, and EncodeName/DecodeName escape and unescape names using them. Fill, RandomBytes and
 * RandomString build buffers and strings, and ParseEnum maps a prefixed keyword to an enum value.
 * The text templates and the character set come from StringTable by byte position.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PdfHelper
    {
        /// <summary>
        /// Loaded from byte position 19 of StringTable.data when the class is first used.
        /// RandomString indexes positions 0 to 61 of it, so it must hold at least 62 characters.
        /// </summary>
        static string alphanumerics = StringTable.GetString(19);

        private PdfHelper()
        {
        }

        /// <summary>
        /// Returns the first index at or after startIndex where pattern occurs in data, or -1. Each
        /// window is compared from its last byte backwards, and a mismatch moves the window by a
        /// bad-byte skip instead of always by one.
        /// </summary>
        internal static int IndexOf(byte[] data, int startIndex, byte[] pattern)
        {
            int position = 0;
            // Byte values that are not in the pattern keep 0. For a repeated byte, the later
            // position overwrites the earlier one, so its last occurrence sets the entry.
            byte[] shift = new byte[256];

            position = 0;
            for (; position < pattern.Length; position++)
                shift[(int)pattern[position]] = (byte)(pattern.Length - position - 1);

            position = startIndex;
            while (position <= data.Length - pattern.Length)
            {
                int i = pattern.Length - 1;
                // Stops at the first mismatch from the right. i ends below zero only when all
                // pattern bytes match.
                for (; i >= 0 && pattern[i] == data[position + i]; i--)
                    ;
                if (i < 0)
                    return position;
                // For pattern "abc", the shifts are a=2, b=1, c=0. In "xxabc", the window at 0
                // fails at i=2 on 'a', so the step is max(2-3+1+2, 1) = 2, and the next window at
                // 2 matches and returns 2.
                position += Math.Max(shift[(int)data[position + i]] - pattern.Length + 1 + i, 1);
            }

            return -1;
        }

        /// <summary>
        /// Checks count bytes from each offset and stops at the first difference. A count of zero
        /// or less yields true. The offsets plus count must stay within both arrays, or indexing
        /// throws.
        /// </summary>
        internal static bool BytesEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {
            bool flag = true;

            for (int counter = 0; counter < count; counter++)
            {
                if (first[firstOffset + counter] != second[secondOffset + counter])
                {
                    flag = false;
                    break;
                }
            }

            return flag;
        }

        internal static bool IsWhitespace(int value)
        {
            // Accepts the six PDF white-space bytes: NUL, tab, LF, FF, CR and space.
            return value == 0x00 || value == 0x09 || value == 0x0a || value == 0x0c || value == 0x0d || value == 0x20;
        }

        internal static bool IsDelimiter(int value)
        {
            // '%' is left out here. ReadName and EncodeName test for it separately.
            return value == '(' || value == ')' || value == '<' || value == '>' || value == '[' || value == ']' || value == '{' || value == '}' || value == '/';
        }

        internal static string EncodeName(string name)
        {
            return EncodeName(name, false);
        }

        /// <summary>
        /// Works on the UTF-8 bytes of name, so one non-ASCII character becomes several escaped
        /// bytes. Delimiters, white space, bytes above 0x7F, '#' and '%' go through the format at
        /// StringTable position 4, and every other byte is appended as a character.
        /// </summary>
        internal static string EncodeName(string name, bool hasPrefix)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(hasPrefix ? StringTable.GetString(1) : "");
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);

            // With hasPrefix, the first byte is replaced by the string at StringTable position 1
            // rather than copied.
            for (int index = hasPrefix ? 1 : 0; index < bytes.Length; index++)
            {
                if (PdfHelper.IsDelimiter(bytes[index]) || PdfHelper.IsWhitespace(bytes[index]) || bytes[index] > 0x7f || bytes[index] == '#' || bytes[index] == '%')
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, StringTable.GetString(4), bytes[index]);
                else
                    builder.Append((char)bytes[index]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reverses '#' escapes: a '#' followed by two hex digits becomes one character with that
        /// value. A null name yields an empty string.
        /// </summary>
        internal static string DecodeName(string name)
        {
            if (name == null)
                return "";

            System.Text.StringBuilder results = new System.Text.StringBuilder();

            for (int index = 0; index < name.Length; index++)
            {
                if (name[index] == '#')
                {
                    // A '#' needs two following characters. "#4" at the end of the name, or a '#'
                    // whose next two characters do not parse as hex, is copied as is.
                    if (index + 2 < name.Length)
                    {
                        int value;

                        if (int.TryParse(name.Substring(index + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value))
                        {
                            results.Append((char)value);
                            index += 2;
                            continue;
                        }
                        else
                            results.Append(name[index]);
                    }
                    else
                        results.Append(name[index]);
                }
                else
                    results.Append(name[index]);
            }

            return results.ToString();
        }

        /// <summary>
        /// Writes value into the first 32 bytes one at a time, then doubles the filled area by
        /// copying from the start. For a 100-byte buffer, bytes 32–63 are copied next, then the
        /// remaining 36 bytes at 64–99.
        /// </summary>
        internal static void Fill(byte[] buffer, byte value)
        {
            int offset = 32;
            int index = 0;
            int total = Math.Min(offset, buffer.Length);
            while (index < total)
                buffer[index++] = value;

            total = buffer.Length;
            while (index < total)
            {
                System.Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(offset, total - index));

                index += offset;
                offset <<= 1;
            }
        }

        internal static byte[] RandomBytes(int count)
        {
            // Uses the platform cryptographic generator, unlike RandomString.
            byte[] bytes = new byte[count];
            using (var generator = System.Security.Cryptography.RandomNumberGenerator.Create())
                generator.GetBytes(bytes);
            return bytes;
        }

        internal static string RandomString(int length)
        {
            // The seed is the sum of managed memory size, current ticks and the tick count, cast
            // to int. Two calls close together can still get the same seed.
            var random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + System.Environment.TickCount));
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            for (int i = 0; i < length; i++)
                builder.Append(PdfHelper.alphanumerics[random.Next(62)]);

            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character of text, then matches the rest against the names of T.
        /// IsDefined is case-sensitive, so the ignore-case flag on Parse does not widen the match.
        /// Text of length 0 or 1, or an unknown name, returns defaultValue.
        /// </summary>
        internal static T ParseEnum<T>(string text, T defaultValue)
        {
            T result = defaultValue;
            if (text.Length > 1)
            {
                text = text.Substring(1);

                if (Enum.IsDefined(typeof(T), text))
                    result = (T)Enum.Parse(typeof(T), text, true);
            }
            return result;
        }
    }
}

/*
 * Static byte and string utilities for PDF syntax. They search byte arrays, classify whitespace
 * and delimiter bytes, escape and unescape names with '#' codes, fill buffers, and produce random
 * bytes or strings. EscapeName builds on IsWhitespace and IsDelimiter, and the lexer's
 * SkipWhitespace uses IsWhitespace. The only shared state is the _chars table that
 * GenerateRandomString reads.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Win
{
    internal class PdfHelper
    {
        PdfHelper()
        {
        }

        /// <summary>
        /// GenerateRandomString picks from this table at indices 0 to 61, so the table must hold at
        /// least 62 characters.
        /// </summary>
        private static string _chars = ViewResolver.JoinLine(44599);

        /// <summary>
        /// Returns the first index at or after sourceOffset where pattern occurs, or -1. Each
        /// candidate is compared from the pattern's last byte backwards, and the skip table decides
        /// how far to move after a mismatch.
        /// </summary>
        internal static int IndexOf(byte[] source, int sourceOffset, byte[] pattern)
        {
            int i = 0;
            int dtotal = 0;
            int index = 0;

            var delta = new byte[256];

            for (i = 0; i < pattern.Length; i++)
                delta[pattern[i]] = (byte)(pattern.Length - i - 1);

            index = sourceOffset;

            while (index <= source.Length - pattern.Length)
            {
                for (i = pattern.Length - 1; i >= 0 && pattern[i] == source[index + i]; i--) { }

                if (i < 0)
                    return index;

                // Shift = delta of the mismatched source byte minus the bytes already matched
                // after it; the Max with 1 guarantees progress when that is zero or negative.
                // Example: pattern "ab" in "xab", mismatch at i = 1 on 'a', giving 1 - 2 + 1 + 1 =
                // 1, so the next try at index 1 matches.
                dtotal = delta[source[index + i]] - pattern.Length + 1 + i;
                index = index + System.Math.Max(dtotal, 1);
            }

            return -1;
        }

        internal static bool BytesEqual(byte[] value, int valueOffset, byte[] values, int valuesOffset, int valuesLen)
        {
            var equals = true;
            for (var i = 0; i < valuesLen; i++)
            {
                if (value[valueOffset + i] != values[valuesOffset + i])
                {
                    equals = false;
                    break;
                }
            }
            return equals;
        }

        /// <summary>
        /// The six PDF whitespace codes: NUL, tab, space, line feed, form feed and carriage return.
        /// The -1 end-of-stream value is not among them, which lets read loops stop at the end.
        /// </summary>
        internal static bool IsWhitespace(int buffer)
        {
            switch (buffer)
            {
                case 0:
                case 9:
                case 32:
                case 10:
                case 12:
                case 13:
                    return true;
            }

            return false;
        }

        internal static bool IsDelimiter(int buffer)
        {
            // '%' is not listed here; EscapeName tests it on its own.
            switch (buffer)
            {
                case (int)'(':
                case (int)')':
                case (int)'<':
                case (int)'>':
                case (int)'[':
                case (int)']':
                case (int)'{':
                case (int)'}':
                case (int)'/':
                    return true;
            }

            return false;
        }

        internal static string EscapeName(string str)
        {
            return EscapeName(str, false);
        }

        internal static string EscapeName(string str, bool writeSlash)
        {
            // With writeSlash the output starts with a ViewResolver prefix and the loop skips the
            // first byte of str, so that byte is replaced rather than escaped.
            StringBuilder builder = new StringBuilder(writeSlash ? ViewResolver.JoinLine(42022) : "");

            var temp = Encoding.UTF8.GetBytes(str);

            for (int n = writeSlash ? 1 : 0; n < temp.Length; n++)
            {
                // The test runs on UTF-8 bytes, so a non-ASCII character becomes several escaped
                // bytes, each written through the ViewResolver format string.
                if (IsDelimiter(temp[n])
                    || IsWhitespace(temp[n])
                    || temp[n] > 127
                    || temp[n] == (byte)'#' || temp[n] == (byte)'%')
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, ViewResolver.JoinLine(44584), temp[n]);
                }
                else
                    builder.Append((char)temp[n]);
            }

            return builder.ToString();
        }

        internal static string UnescapeName(string name)
        {
            if (name == null)
                return "";

            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < name.Length; i++)
            {
                // A '#' followed by two hex digits becomes one char with that code, so "A#20B"
                // gives "A B". The escape is not UTF-8 decoded, and a '#' without valid hex after
                // it is copied as written.
                if (name[i] == (byte)'#' && i + 2 < name.Length)
                {
                    int cc;
                    if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out cc))
                    {
                        builder.Append((char)cc);
                        i += 2;
                        continue;
                    }
                }

                builder.Append(name[i]);
            }

            return builder.ToString();
        }

        internal static void Fill(byte[] array, byte value)
        {
            // Writes up to 32 bytes directly, then doubles the filled prefix with block copies.
            // For 100 bytes: 32 bytes are written, 32 more are copied to reach 64, and then the
            // remaining 36 are copied.
            var offset = 32;

            var index = 0;
            var storedCount = System.Math.Min(offset, array.Length);

            while (index < storedCount)
                array[index++] = value;

            var count = array.Length;

            while (index < count)
            {
                // index always equals offset here, so the copy source [0, offset) is exactly the
                // part already filled.
                Buffer.BlockCopy(array, 0, array, index, System.Math.Min(offset, count - index));
                index += offset;
                offset *= 2;
            }
        }

        internal static byte[] GenerateRandomBytes(int bufferSize)
        {
            byte[] bytes = new byte[bufferSize];

            using (var generator = new RNGCryptoServiceProvider())
                generator.GetBytes(bytes);

            return bytes;
        }

        internal static string GenerateRandomString(int bufferSize)
        {
            // The long sum is cast to int, keeping its low 32 bits, to seed the generator.
            var random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
            var builder = new StringBuilder();

            for (int i = 0; i < bufferSize; i++)
                builder.Append(_chars[random.Next(62)]);

            return builder.ToString();
        }

        internal static T ParseEnum<T>(string token, T defaultValue)
        {
            var t = defaultValue;
            // A token of length 0 or 1 returns defaultValue. Otherwise the first character is
            // dropped, and only a remainder that exactly matches a defined name is parsed, since
            // IsDefined compares case-sensitively.
            if (token.Length > 1)
            {
                token = token.Substring(1);

                if (Enum.IsDefined(typeof(T), token))
                {
                    t = (T)Enum.Parse(typeof(T), token, ignoreCase: true);
                }
            }

            return t;
        }
    }
}

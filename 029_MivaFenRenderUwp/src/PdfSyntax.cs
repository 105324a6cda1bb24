/*
 * Static byte-level helpers for PDF syntax: pattern search and comparison over byte arrays, the
 * whitespace and delimiter tests PdfLexer uses to end tokens, '#' hex escaping of names in both
 * directions, buffer filling, random bytes and strings, and mapping a prefixed name to an enum
 * value. The private constructor blocks instances from outside the class.
 */
using System.Text;
using System;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Render.Uwp {
    internal class PdfSyntax {
        private PdfSyntax() { }
        /// <summary>
        /// Has 62 characters, matching the range 0–61 that RandomString draws with
        /// random.Next(0x3E).
        /// </summary>
        private static string randomCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// Returns the first index at or after startIndex where pattern occurs, or -1. It compares
        /// from the pattern's end backward; shifts maps each byte to its distance from its last
        /// place in pattern to the pattern's end, and bytes not in pattern stay 0.
        /// </summary>
        internal static Int32 IndexOf(byte[] data, Int32 startIndex, byte[] pattern) {
            Int32 position = 0;
            byte[] shifts = new byte[256];
            for (position = 0; position < pattern.Length; position++) {
                shifts[pattern[position]] = (byte)(pattern.Length - position - 1);
            }

            for (position = startIndex; position <= data.Length - pattern.Length; ) {
                Int32 index = pattern.Length - 1;
                while (index >= 0 && pattern[index] == data[position + index]) {
                    index--;
                }

                if (index < 0) {
                    return position;
                }
                else {
                    // The shift lines the mismatched data byte up with its last place in pattern,
                    // and is at least 1. For "ab" in "xxab": 'x' gives shift 1, then 'a' gives
                    // shift 1, and the match is found at 2.
                    position += Math.Max(shifts[data[position + index]] - pattern.Length + 1 + index, 1);
                }
            }

            return -1;
        }

        /// <summary>
        /// Compares count bytes from each offset and stops at the first difference; a count of 0
        /// gives true, and the caller keeps both ranges in bounds.
        /// </summary>
        internal static bool BytesEqual(byte[] source, Int32 sourceOffset, byte[] target, Int32 targetOffset, Int32 count) {
            bool equal = true;
            for (Int32 index = 0; index < count; index++) {
                if (source[sourceOffset + index] != target[targetOffset + index]) {
                    equal = false;
                    break;
                }
            }

            return equal;
        }

        /// <summary>
        /// The six PDF whitespace bytes; -1 for end of stream is not one of them.
        /// </summary>
        internal static bool IsWhiteSpace(Int32 character) {
            if (character == 0x00 ||
                character == '\x09' ||
                character == '\x0A' ||
                character == '\x0C' ||
                character == '\x0D' ||
                character == ' ') {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// '%' is not listed here, so ReadName tests it separately.
        /// </summary>
        internal static bool IsDelimiter(Int32 character) {
            if (character == '(' ||
                character == ')' ||
                character == '<' ||
                character == '>' ||
                character == '[' ||
                character == ']' ||
                character == '{' ||
                character == '}' ||
                character == '/') {
                return true;
            }
            else {
                return false;
            }
        }

        internal static string EscapeName(string name) {
            return EscapeName(name, false);
        }

        /// <summary>
        /// Encodes name as UTF-8 and writes each byte that is a delimiter, whitespace, above 127,
        /// '#' or '%' as '#' plus two uppercase hex digits, so "A B" becomes "A#20B". With
        /// hasPrefix a '/' is written and the input's first byte is skipped in its place.
        /// </summary>
        internal static string EscapeName(string name, bool hasPrefix) {
            StringBuilder builder = new StringBuilder();

            if (hasPrefix) {
                builder.Append('/');
            }

            byte[] bytes = Encoding.UTF8.GetBytes(name);

            for (Int32 index = hasPrefix ? 1 : 0; index < bytes.Length; index++) {
                if (IsDelimiter((Int32)bytes[index]) ||
                    IsWhiteSpace((Int32)bytes[index]) ||
                    (Int32)bytes[index] > 127 ||
                    (Int32)bytes[index] == '#' ||
                    (Int32)bytes[index] == '%') {
                    builder.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", bytes[index]);
                }
                else {
                    builder.Append((char)bytes[index]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Null gives an empty string. '#' with two hex digits becomes one char ("A#20B" gives "A
        /// B"), and a '#' without valid digits is kept as it is.
        /// </summary>
        internal static String UnescapeName(String name) {
            if (name == null) {
                return "";
            }

            StringBuilder builder = new StringBuilder();

            for (Int32 index = 0; index < name.Length; index++) {
                if (name[index] == '#' && index + 2 < name.Length) {
                    if (Int32.TryParse(name.Substring(index + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out Int32 value)) {
                        builder.Append((char)value);
                        index += 2;
                    }
                    else {
                        builder.Append(name[index]);
                    }
                }
                else {
                    builder.Append(name[index]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Sets up to 32 bytes one at a time, then copies the filled start forward in blocks of 32,
        /// 64, 128 and so on. The source block is always already filled: a 100-byte buffer sets
        /// 0–31, copies to 32–63, then copies 36 bytes to 64–99.
        /// </summary>
        internal static void Fill(byte[] buffer, byte value) {
            var blockSize = 0x20;
            Int32 index = 0;
            var limit = Math.Min(blockSize, buffer.Length);

            //Fill the first block of the buffer with the value
            while (index < limit) {
                buffer[index++] = value;
            }

            limit = buffer.Length;

            //Copy the filled part over the rest of the buffer, doubling the block each time
            while (index < limit) {
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, (limit - index)));
                index += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Fills a new array of the given length from the platform's cryptographic random number
        /// generator.
        /// </summary>
        internal static byte[] RandomBytes(int length) {
            byte[] bytes = new byte[length];
            using (var generator = RandomNumberGenerator.Create()) {
                generator.GetBytes(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Seeds System.Random from memory use, the clock and the tick count, truncated to Int32,
        /// then picks each character from randomCharacters.
        /// </summary>
        internal static string RandomString(int length) {
            var random = new Random((Int32)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
            var builder = new StringBuilder();

            for (Int32 index = 0; index < length; index++) {
                builder.Append(PdfSyntax.randomCharacters[random.Next(0x3E)]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character, the name prefix, and parses the rest; IsDefined needs an
        /// exact-case match, so "/Foo" gives Foo only if Foo is defined. Names of length 0 or 1 and
        /// unknown names return defaultValue, and a null name throws when Length is read.
        /// </summary>
        internal static TEnum ParseEnum<TEnum>(string name, TEnum defaultValue) {
            TEnum result = defaultValue;

            if (name.Length > 1) {
                name = name.Substring(0x01);

                if (System.Enum.IsDefined(typeof(TEnum), name)) {
                    result = (TEnum)System.Enum.Parse(typeof(TEnum), name, true);
                }
            }

            return result;
        }
    }
}

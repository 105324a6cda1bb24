/*
 * Static byte and string helpers for the lexer: a skip-table search over byte arrays, range
 * comparison, the PDF whitespace and delimiter classes, escaping and unescaping of names with '#'
 * hex codes, block filling, random bytes and strings from a cryptographic generator, and enum
 * parsing from a prefixed string. The methods share no state except randomChars, which only
 * GenerateRandomString reads. PdfLexer relies on IsWhitespace and IsDelimiter to decide where
 * names and keywords end.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SeldaZo
{
    internal class LexerUtility
    {
        /// <summary>
        /// The private constructor blocks instances; every member is static.
        /// </summary>
        private LexerUtility()
        { }

        /// <summary>
        /// Character table for GenerateRandomString, taken from ReferenceTable.CloseTeltanex(19);
        /// it is indexed by a value from 0 to 61, so it must hold at least 62 characters.
        /// </summary>
        private static string randomChars = ReferenceTable.CloseTeltanex(19);

        /// <summary>
        /// Returns the first position at or after startIndex where pattern occurs in buffer, or -1.
        /// At each candidate position the pattern is compared right to left, and on a mismatch the
        /// position moves forward by an amount taken from skipTable.
        /// </summary>
        internal static int IndexOf(byte[] buffer, int startIndex, byte[] pattern)
        {
            var i = 0;
            // Bytes absent from the pattern keep 0; a repeated byte keeps the entry of its last
            // occurrence, the smallest distance to the pattern end.
            var skipTable = new byte[256];
            for (i = 0; i < pattern.Length; i++)
            {
                skipTable[pattern[i]] = (byte)(pattern.Length - i - 1);
            }

            i = startIndex;
            // Stops once fewer than pattern.Length bytes remain, so buffer[i + j] never reads past
            // the end.
            while (i <= buffer.Length - pattern.Length)
            {
                var j = pattern.Length - 1;
                while (j >= 0 && pattern[j] == buffer[i + j])
                {
                    j--;
                }

                if (j < 0)
                {
                    return i;
                }

                // Math.Max keeps the shift at least 1, so the loop always advances. Example:
                // buffer "xxab", pattern "ab": at i = 0 'x' fails against 'b', skipTable['x'] is
                // 0, shift = max(0 - 2 + 1 + 1, 1) = 1; the same at i = 1; at i = 2 both bytes
                // match and 2 is returned.
                i += Math.Max(skipTable[buffer[i + j]] - pattern.Length + 1 + j, 1);
            }

            return -1;
        }

        /// <summary>
        /// True when count bytes from offset1 and offset2 match; stops at the first difference, and
        /// a count of 0 gives true.
        /// </summary>
        internal static bool AreEqual(byte[] buffer1, int offset1, byte[] buffer2, int offset2, int count)
        {
            var isEqual = true;

            for (var i = 0; i < count; i++)
            {
                if (buffer1[offset1 + i] != buffer2[offset2 + i])
                {
                    isEqual = false;
                    break;
                }
            }

            return isEqual;
        }

        /// <summary>
        /// NUL (0) counts as whitespace; the -1 that ReadByte returns at end of stream does not,
        /// which is what ends the loop in PdfLexer.SkipWhitespace.
        /// </summary>
        internal static bool IsWhitespace(int value)
        {
            return value == 0 ||
                    value == '\t' ||
                        value == '\n' ||
                            value == '\f' ||
                                value == '\r' ||
                                    value == ' ';
        }

        /// <summary>
        /// '%' is not in this set, so ReadName and EscapeName test it separately.
        /// </summary>
        internal static bool IsDelimiter(int value)
        {
            return value == '<' ||
                    value == '>' ||
                        value == '[' ||
                            value == ']' ||
                                value == '{' ||
                                    value == '}' ||
                                        value == '/' ||
                                            value == '(' ||
                                                value == ')';
        }

        internal static string EscapeName(string name)
        {
            return EscapeName(name, false);
        }

        /// <summary>
        /// Works on the UTF-8 bytes of name. With skipFirst, byte 0 is left out and the result
        /// starts with ReferenceTable.CloseTeltanex(1) instead.
        /// </summary>
        internal static string EscapeName(string name, bool skipFirst)
        {
            StringBuilder result = new StringBuilder(skipFirst ? ReferenceTable.CloseTeltanex(1) : "");
            var bytes = Encoding.UTF8.GetBytes(name);

            for (int i = skipFirst ? 1 : 0; i < bytes.Length; i++)
            {
                // Bytes above 127 are escaped one by one, so a non-ASCII character yields one
                // escape per UTF-8 byte and the else branch only ever appends ASCII characters.
                if (IsDelimiter(bytes[i]) || IsWhitespace(bytes[i]) || bytes[i] > 127 || bytes[i] == '#' || bytes[i] == '%')
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, ReferenceTable.CloseTeltanex(4), bytes[i]);
                }
                else
                {
                    result.Append((char)(bytes[i]));
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Null gives an empty string. Example: "A#20B" becomes "A B". Each decoded pair becomes
        /// one char from 0 to 255 with no UTF-8 decoding; when the two characters are not hex, the
        /// '#' is kept and the following characters are handled normally.
        /// </summary>
        internal static string UnescapeName(string name)
        {
            if (name == null)
            {
                return "";
            }

            var result = new StringBuilder();

            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '#' && (i + 2 < name.Length))
                {
                    var code = 0;

                    if (Int32.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                    {
                        result.Append((char)code);
                        // Skips the two digits; the loop's own increment then moves past the last
                        // one.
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

            return result.ToString();
        }

        /// <summary>
        /// Writes value into the first 32 bytes (or fewer) one at a time, then copies the filled
        /// prefix over the rest in blocks that double in size. At each copy i equals blockSize, so
        /// the source range is already filled. Example, 100 bytes: 32 set directly, copy 32 to 64,
        /// then a 64-byte block limited to the 36 that remain.
        /// </summary>
        internal static void Fill(byte[] buffer, byte value)
        {
            int count = Math.Min(32, buffer.Length);
            int i = 0;

            while (i < count)
            {
                buffer[i++] = value;
            }

            count = buffer.Length;
            int blockSize = 32;

            while (i < count)
            {
                Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(blockSize, count - i));
                i += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// A new generator is created per call; a length of 0 gives an empty array.
        /// </summary>
        internal static byte[] GenerateRandomBytes(int length)
        {
            var bytes = new byte[length];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Bytes are drawn one at a time, and i only advances when a byte is accepted.
        /// </summary>
        internal static string GenerateRandomString(int length)
        {
            var result = new StringBuilder();

            using (var generator = RandomNumberGenerator.Create())
            {
                var randomByte = new byte[1];

                for (var i = 0; i < length; )
                {
                    generator.GetBytes(randomByte);

                    // 248 = 4 × 62, so rejecting bytes 248 to 255 makes each of the 62 remainders
                    // equally likely.
                    if (randomByte[0] < 248)
                    {
                        result.Append(randomChars[randomByte[0] % 62]);
                        i++;
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Drops the first character of value and parses the rest as a member name of T. Returns
        /// defaultValue when value has one character or fewer, or when the rest is not a defined
        /// name.
        /// </summary>
        internal static T ParseEnum<T>(string value, T defaultValue)
        {
            var result = defaultValue;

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

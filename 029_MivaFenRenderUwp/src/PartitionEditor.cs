/*
 * Stateless byte and string helpers for PDF-style syntax. They cover a skip-table pattern search
 * and a range compare over byte arrays, the whitespace and delimiter byte sets, #XX escaping and
 * unescaping of names, fast buffer filling, random bytes and strings, and enum lookup from a name
 * after dropping its first character. EscapeName relies on IsDelimiter and IsWhiteSpace, and
 * RandomString relies on RandomBytes; the rest stand alone.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Objects;

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Uwp
{
    internal class PartitionEditor
    {
        private PartitionEditor() { }

        private static string RandomChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// Returns the first index at or after startIndex where pattern occurs, or -1. Each window
        /// is compared from the pattern's last byte backwards.
        /// </summary>
        internal static int IndexOf(byte[] data, int startIndex, byte[] pattern)
        {
            int index = 0;

            // Each pattern byte maps to its distance from the pattern's end, and the last
            // occurrence wins. Bytes absent from the pattern stay 0.
            byte[] skipTable = new byte[256];

            for (index = 0; index < pattern.Length; ++index)
            {
                skipTable[(int)pattern[index]] = (byte)(pattern.Length - index - 1);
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

                // The shift is never below 1, so the search always advances. Example: for "ab" in
                // "xab", at 0 'b' vs 'a' fails, table['a'] = 1 gives 1 - 2 + 1 + 1 = 1, and at 1
                // both bytes match.
                index += Math.Max(skipTable[data[index + patternIndex]] - pattern.Length + 1 + patternIndex, 1);
            }

            return -1;
        }

        /// <summary>
        /// There are no bounds checks, so both ranges must lie inside their arrays. A count of 0
        /// returns true.
        /// </summary>
        internal static bool RangeEquals(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {
            bool equal = true;

            for (int index = 0; index < count; index++)
            {
                if (first[firstOffset + index] != second[secondOffset + index])
                {
                    equal = false;

                    break;
                }
            }

            return equal;
        }

        internal static bool IsWhiteSpace(int value)
        {
            // These are the six PDF whitespace bytes. The -1 of an exhausted stream is not
            // whitespace, which lets read loops stop at the end.
            if (value == 0x00 || value == 0x09 || value == 0x0A || value == 0x0C || value == 0x0D || value == 0x20)
            {
                return true;
            }

            return false;
        }

        internal static bool IsDelimiter(int value)
        {
            // '%' is not in this set; EscapeName and the loader's ReadName test it on their own.
            if (value == '(' || value == ')' || value == '<' || value == '>' || value == '[' || value == ']' || value == '{' || value == '}' || value == '/')
            {
                return true;
            }

            return false;
        }

        internal static string EscapeName(string name)
        {
            return PartitionEditor.EscapeName(name, false);
        }

        /// <summary>
        /// Works on UTF-8 bytes and writes delimiters, whitespace, '#', '%' and every byte above
        /// 0x7F as # plus two uppercase hex digits, so "A B" becomes "A#20B". With prefixed set, a
        /// '/' is emitted and the name's first byte is skipped rather than escaped.
        /// </summary>
        internal static string EscapeName(string name, bool prefixed)
        {
            StringBuilder builder = new StringBuilder(prefixed ? "/" : "");

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);

            for (int index = prefixed ? 1 : 0; index < bytes.Length; index++)
            {
                if (IsDelimiter(bytes[index]) || IsWhiteSpace(bytes[index]) || bytes[index] > 0x7F || bytes[index] == '#' || bytes[index] == '%')
                {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "#{0:X2}", bytes[index]);
                }
                else
                {
                    builder.Append((char)bytes[index]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Each # with two hex digits after it becomes one char with that code, so "A#20B" gives "A
        /// B". A # without valid digits is copied as is, and null gives an empty string.
        /// </summary>
        internal static string UnescapeName(string name)
        {
            if (name == null)
            {
                return "";
            }

            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < name.Length;)
            {
                if (name[index] == '#' && index + 0x02 < name.Length)
                {
                    int value;
                    if (int.TryParse(name.Substring(index + 0x01, 0x02), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value))
                    {
                        builder.Append((char)value);

                        index += 0x02;
                    }
                    else
                    {
                        builder.Append(name[index]);
                    }
                }
                else
                {
                    builder.Append(name[index]);
                }

                index++;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Fills up to 32 bytes directly, then copies the filled prefix forward in blocks that
        /// double each time. index equals blockSize at every copy, so the source is always filled.
        /// For 100 bytes: 0-31 by loop, 32 bytes to 32-63, then min(64, 36) = 36 bytes to 64-99.
        /// </summary>
        internal static void Fill(byte[] buffer, byte value)
        {
            int blockSize = 32;

            int index = 0;

            int limit = System.Math.Min(blockSize, buffer.Length);

            while (index < limit)
            {
                buffer[index++] = value;
            }

            limit = buffer.Length;

            while (index < limit)
            {
                Buffer.BlockCopy(buffer, 0, buffer, index, System.Math.Min(blockSize, limit - index));

                index += blockSize;

                blockSize *= 2;
            }
        }

        /// <summary>
        /// Uses the platform's cryptographic generator, which is disposed after the single call.
        /// </summary>
        internal static byte[] RandomBytes(int count)
        {
            byte[] buffer = new byte[count];

            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(buffer);
            }

            return buffer;
        }

        /// <summary>
        /// A negative length is clamped, so RandomBytes gets 0 and the result is empty. Each random
        /// byte picks a character by its remainder over the 62 characters.
        /// </summary>
        internal static string RandomString(int length)
        {
            byte[] randomBytes = RandomBytes(Math.Max(length, 0));

            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < length; index++)
            {
                builder.Append(PartitionEditor.RandomChars[randomBytes[index] % PartitionEditor.RandomChars.Length]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// The first character, such as a leading '/', is dropped before lookup. Names of one
        /// character or less, or names not exactly matching a member (IsDefined is case-sensitive),
        /// return defaultValue.
        /// </summary>
        internal static T ParseEnum<T>(string name, T defaultValue)
        {
            T result = defaultValue;

            if (name.Length > 0x01)
            {
                name = name.Substring(0x01);

                if (Enum.IsDefined(typeof(T), name))
                {
                    result = (T)Enum.Parse(typeof(T), name, true);
                }
            }

            return result;
        }
    }
}

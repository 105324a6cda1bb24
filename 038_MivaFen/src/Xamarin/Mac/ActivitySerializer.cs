/*
 * Byte and string helpers: a substring search over byte arrays, a ranged byte comparison, tests
 * for delimiter and whitespace bytes, a '#' escape encoder and its decoder, a fast buffer fill,
 * cryptographic random bytes and alphanumeric strings, and enum parsing of prefixed names. All
 * members are static, and the private constructor prevents instances. The only shared state is the
 * alphabet string that the random-string generator reads.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class ActivitySerializer
    {
        private ActivitySerializer()
        {
        }

        /// <summary>
        /// ProcessSelection reads only indexes 0 to 61, so this string needs at least 62
        /// characters.
        /// </summary>
        private static string alphabet = AssistantResolver.AllocateStore(486529);

        /// <summary>
        /// Returns the first index at or after start where pattern occurs in data, or -1. An empty
        /// pattern matches at start.
        /// </summary>
        internal static int AllocateStore(byte[] data, int start, byte[] pattern)
        {
            var index = 0;
            // Each pattern byte records its distance from the pattern's last position, and a later
            // occurrence overwrites an earlier one. Bytes absent from the pattern keep 0. For
            // pattern "abc" this gives a=2, b=1, c=0.
            var badShifts = new byte[256];
            for (index = 0; index < pattern.Length; index++)
            {
                badShifts[pattern[index]] = (byte)(pattern.Length - index - 1);
            }

            for (index = start; index <= data.Length - pattern.Length; )
            {
                var j = pattern.Length - 1;
                // Compares from the end of the pattern backwards, so j drops below zero only on a
                // full match.
                while (j >= 0 && pattern[j] == data[index + j])
                {
                    j--;
                }

                if (j < 0)
                {
                    return index;
                }
                else
                {

                    // The shift lines up the mismatched data byte with its rightmost occurrence in
                    // the pattern and is never less than 1. For "abc" failing at j=2 on byte 'a',
                    // the shift is 2-3+1+2 = 2.
                    index += Math.Max(badShifts[data[index + j]] - pattern.Length + 1 + j, 1);
                }
            }

            return -1;
        }

        /// <summary>
        /// True when length bytes match from both offsets. A length of 0 gives true, and
        /// out-of-range offsets throw.
        /// </summary>
        internal static bool BuildPlugin(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
        {
            var isEqual = true;
            for (int i = 0; i < length; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    isEqual = false;
                    break;
                }
            }

            return isEqual;
        }

        internal static bool CloseTemplate(int value)
        {
            // Recognizes NUL, tab, line feed, form feed, carriage return and space.
            return (value == 0x00 || value == 0x09 || value == 0x0A || value == 0x0C || value == 0x0D || value == 0x20);
        }

        internal static bool ChangeStub(int value)
        {
            switch (value)
            {
                // ( ) < > [ ] { } /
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

        internal static string ChangePane(string name)
        {
            return ChangePane(name, false);
        }

        /// <summary>
        /// Encodes the UTF-8 bytes of name one byte at a time. Delimiters, whitespace, non-ASCII
        /// bytes, '#' and '%' go through a format string applied to the byte value, and other bytes
        /// are copied as characters. With skipFirst a prefix string is emitted and the first byte
        /// is dropped, not the first character, so a leading multi-byte character loses only its
        /// lead byte.
        /// </summary>
        internal static string ChangePane(string name, bool skipFirst)
        {
            var result = new StringBuilder(skipFirst ? AssistantResolver.AllocateStore(131) : "");
            var byteValue = Encoding.UTF8.GetBytes(name);
            for (int i = skipFirst ? 1 : 0; i < byteValue.Length; i++)
            {
                if (ChangeStub(byteValue[i]) || CloseTemplate(byteValue[i]) || byteValue[i] > 127 || byteValue[i] == 0x23 || byteValue[i] == 0x25)
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, AssistantResolver.AllocateStore(486514), byteValue[i]);
                }
                else
                {
                    result.Append((char)byteValue[i]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Reverses the '#' escapes: a '#' followed by two hex digits becomes the character with
        /// that code, so "A#20B" gives "A B". Anything else is copied unchanged, including a '#'
        /// too close to the end. Each decoded byte becomes its own char, so multi-byte UTF-8
        /// sequences are not recombined.
        /// </summary>
        internal static string SearchBookmark(string name)
        {
            if (name == null)
            {
                return "";
            }

            var result = new StringBuilder();
            for (var i = 0; i < name.Length; i++)
            {
                if (name[i] == '#')
                {
                    if (i + 2 < name.Length)
                    {
                        int b;
                        if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                        {
                            result.Append((char)b);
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

        internal static void DeleteDirectory(byte[] buffer, byte value)
        {
            // Sets 32 bytes directly, then doubles the filled prefix with block copies. copyLength
            // always equals i, so the source range is already filled. For 100 bytes: 32 are set,
            // 32 are copied to offset 32, then 36 are copied to offset 64.
            var copyLength = 32;
            var i = 0;
            var bound = Math.Min(copyLength, buffer.Length);
            while (i < bound)
                buffer[i++] = value;

            bound = buffer.Length;
            while (i < bound)
            {
                Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(copyLength, bound - i));
                i += copyLength;
                copyLength *= 2;
            }
        }

        /// <summary>
        /// Returns length bytes from a cryptographic random generator.
        /// </summary>
        internal static byte[] SortProject(int length)
        {
            var packedData = new byte[length];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(packedData);
            }
            return packedData;
        }

        internal static string ProcessSelection(int length)
        {
            var builder = new StringBuilder();
            using (var generator = RandomNumberGenerator.Create())
            {
                var randomByte = new byte[1];
                while (builder.Length < length)
                {
                    generator.GetBytes(randomByte);
                    // Bytes 248 to 255 are discarded because 248 is 4 times 62. Each of the 62
                    // alphabet positions is then hit by exactly four byte values, which keeps the
                    // choice uniform.
                    if (randomByte[0] < 248)
                    {
                        builder.Append(ActivitySerializer.alphabet[randomByte[0] % 62]);
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character of value and returns the matching member of T when the rest
        /// names a defined member. An empty or one-character value returns defaultValue, and a null
        /// value throws. For example, "xRed" yields Red if T defines it.
        /// </summary>
        internal static T CleanDisk<T>(string value, T defaultValue)
        {
            var enumValue = defaultValue;
            if (value.Length > 1)
            {
                value = value.Substring(1);
                if (Enum.IsDefined(typeof(T), value))
                {
                    enumValue = (T)Enum.Parse(typeof(T), value, true);
                }
            }
            return enumValue;
        }
    }
}

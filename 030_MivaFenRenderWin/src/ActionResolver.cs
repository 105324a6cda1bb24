/*
 * Static byte and string helpers used by the PDF tokenizer code: a byte-pattern search, tests for
 * PDF whitespace and delimiter bytes, escaping and unescaping of names with '#' hex sequences,
 * buffer filling, random bytes and strings, and parsing an enum name. Every member is static and
 * the constructor is private. The only shared state is the characters string, read once when the
 * type initializes.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Win
{
    internal class ActionResolver
    {
        private ActionResolver()
        {
        }

        /// <summary>
        /// Alphabet for JoinBuilder, which indexes it with values 0 to 61, so it must hold at least
        /// 62 characters.
        /// </summary>
        private static string characters = Addin.NavigateActivity(44599);

        /// <summary>
        /// Returns the first index at or after startIndex where pattern occurs in data, or -1 if
        /// there is none. The table stores, for each pattern byte, the distance from its last
        /// occurrence to the pattern's end; bytes absent from the pattern stay 0. The window is
        /// compared from its end backwards, and on a mismatch it moves by max(table[b] - (len - 1 -
        /// num1), 1). Example: pattern {97,98} in data {120,97,98}. At 0 the mismatch on 97 shifts
        /// by max(1-0,1)=1, and at 1 both bytes match, returning 1.
        /// </summary>
        internal static int NavigateActivity(byte[] data, int startIndex, byte[] pattern)
        {
            var num = 0;
            var numArray = new byte[256];
            for (num = 0; num < pattern.Length; num++)
            {
                numArray[pattern[num]] = (byte) (pattern.Length - num - 1);
            }
            num = startIndex;
            while (num <= data.Length - pattern.Length)
            {
                var num1 = pattern.Length - 1;
                while (num1 >= 0 && pattern[num1] == data[num + num1])
                {
                    num1--;
                }
                if (num1 < 0)
                {
                    return num;
                }
                num = num + Math.Max(numArray[data[num + num1]] - pattern.Length + 1 + num1, 1);
            }
            return -1;
        }

        internal static bool AttachFile(byte[] data, int dataOffset, byte[] pattern, int patternOffset, int count)
        {
            var flag = true;
            for (var i = 0; i < count; i++)
            {
                if (data[dataOffset + i] == pattern[patternOffset + i])
                {
                    continue;
                }
                flag = false;
                break;
            }
            return flag;
        }

        internal static bool ReduceNetwork(int value)
        {
            if (value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for the PDF delimiters ( ) &lt; &gt; [ ] { } and /. The byte '%' is not included,
        /// so callers test it separately.
        /// </summary>
        internal static bool DisconnectComponent(int value)
        {
            if (value == 40 || value == 41 || value == 60 || value == 62 || value == 91 || value == 93 || value == 123 || value == 125 || value == 47)
            {
                return true;
            }
            return false;
        }

        internal static string AllocateRegistry(string name)
        {
            return AllocateRegistry(name, false);
        }

        /// <summary>
        /// Escapes the UTF-8 bytes of name. Whitespace, delimiters, '#', '%' and every byte above
        /// 127 go through the format string obtained for 44584; all other bytes are copied as
        /// characters. With addPrefix, the builder starts with the string obtained for 42022 and
        /// the first byte of name is skipped.
        /// </summary>
        internal static string AllocateRegistry(string name, bool addPrefix)
        {
            var stringBuilder = new StringBuilder(addPrefix ? Addin.NavigateActivity(42022) : "");
            var bytes = Encoding.UTF8.GetBytes(name);
            for (var i = (addPrefix ? 1 : 0); i < bytes.Length; i++)
            {
                if (DisconnectComponent(bytes[i]) || ReduceNetwork(bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
                {
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, Addin.NavigateActivity(44584), new object[] { bytes[i] });
                }
                else
                {
                    stringBuilder.Append((char) bytes[i]);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Reverses '#' escaping: '#' plus two hex digits becomes one char with that code, so
        /// "A#20B" gives "A B". A '#' with fewer than two following chars, or followed by a non-hex
        /// pair, is kept as it is. Null yields an empty string.
        /// </summary>
        internal static string LoadRegistry(string name)
        {
            if (name == null)
            {
                return "";
            }
            var stringBuilder = new StringBuilder();
            for (var i = 0; i < name.Length; i++)
            {
                if (name[i] != '#')
                {
                    stringBuilder.Append(name[i]);
                }
                else if (i + 2 >= name.Length)
                {
                    stringBuilder.Append(name[i]);
                }
                else
                {
                    int num;
                    if (!Int32.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num))
                    {
                        stringBuilder.Append(name[i]);
                    }
                    else
                    {
                        stringBuilder.Append((char) num);
                        i = i + 2;
                    }
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The first 32 bytes are set directly, then each BlockCopy duplicates the filled prefix
        /// and the block size doubles. For length 100: bytes 0–31 are set, 32 are copied to 32–63,
        /// then the remaining 36 to 64–99.
        /// </summary>
        internal static void AddOutline(byte[] buffer, byte value)
        {
            var num = 32;
            var num1 = 0;
            var num2 = Math.Min(num, buffer.Length);
            while (num1 < num2)
            {
                buffer[num1++] = value;
            }
            num2 = buffer.Length;
            while (num1 < num2)
            {
                Buffer.BlockCopy(buffer, 0, buffer, num1, Math.Min(num, num2 - num1));
                num1 = num1 + num;
                num = num*2;
            }
        }

        internal static byte[] ReduceMemory(int length)
        {
            var numArray = new byte[length];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(numArray);
            }
            return numArray;
        }

        /// <summary>
        /// Each character is picked by a fresh random 32-bit value modulo 62; a length of 0 gives
        /// an empty string.
        /// </summary>
        internal static string JoinBuilder(int length)
        {
            var stringBuilder = new StringBuilder();
            using (var generator = RandomNumberGenerator.Create())
            {
                var randomBytes = new byte[4];
                for (var i = 0; i < length; i++)
                {
                    generator.GetBytes(randomBytes);
                    stringBuilder.Append(characters[(int) (BitConverter.ToUInt32(randomBytes, 0) % 62)]);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Drops the first character and returns the enum member with the remaining name, otherwise
        /// defaultValue. Enum.IsDefined matches names exactly, case included. Strings of one
        /// character or fewer return defaultValue, and value must not be null.
        /// </summary>
        internal static TEnum ExtractMemory<TEnum>(string value, TEnum defaultValue)
        {
            var result = defaultValue;
            if (value.Length > 1)
            {
                value = value.Substring(1);
                if (Enum.IsDefined(typeof (TEnum), value))
                {
                    result = (TEnum) Enum.Parse(typeof (TEnum), value, true);
                }
            }
            return result;
        }
    }
}

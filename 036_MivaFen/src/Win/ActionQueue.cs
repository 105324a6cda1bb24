/*
 * Static helpers for byte and name handling: pattern search and range comparison over byte arrays,
 * whitespace and delimiter tests, escaping and unescaping names in #XX hex form, array filling,
 * cryptographic random bytes and strings, and enum lookup from a prefixed name. InsertOutline uses
 * SearchQueue and CloneStore to choose the bytes it escapes, and IncreaseStream reverses that
 * escaping.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Win
{
    /// <summary>
    /// 函数库类型。
    /// </summary>
    internal class ActionQueue
    {
        /// <summary>
        /// Not instantiable; all members are static.
        /// </summary>
        private ActionQueue() { }

        // 字符列表。
        private static string alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// 在字节数组中搜索子数组的位置。
        /// </summary>
        internal static int JoinLine(byte[] data, int startIndex, byte[] pattern)
        {
            int i = 0;

            // Each pattern byte maps to its distance from the last position, with later
            // occurrences overwriting earlier ones; bytes absent from the pattern stay 0.
            byte[] badChars = new byte[256];

            for (i = 0; i < pattern.Length; i++)
            {
                badChars[pattern[i]] = (byte)(pattern.Length - i - 1);
            }

            // Returns the first match at or after startIndex, or -1. Example: pattern "ab" in
            // "xab": at i=0 'b' mismatches 'a', shift is max(1-2+1+1,1)=1; at i=1 both bytes
            // match, so 1 is returned.
            for (i = startIndex; i <= data.Length - pattern.Length;)
            {
                int j = pattern.Length - 1;
                for (; j >= 0 && pattern[j] == data[i + j]; j--) ;

                if (j < 0)
                {
                    return i;
                }
                // The shift is clamped to at least 1 so the scan always advances.
                i += Math.Max(badChars[data[i + j]] - pattern.Length + 1 + j, 1);
            }
            return -1;
        }

        /// <summary>
        /// 比较两个数组判读是否相等
        /// </summary>
        /// <param name="first"></param>
        /// <param name="firstOffset"></param>
        /// <param name="second"></param>
        /// <param name="secondOffset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        internal static bool SortTeltanex(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
        {
            bool result = true;
            // A length of 0 or less yields true; out-of-range offsets throw.
            for (int i = 0; i < length; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 需要转义的字符。
        /// </summary>
        internal static bool CloneStore(int value)
        {
            // Whitespace bytes: NUL, tab, line feed, form feed, carriage return and space.
            switch (value)
            {
                case 0x00:
                case 0x09:
                case 0x0A:
                case 0x0C:
                case 0x0D:
                case 0x20:
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// 需要转义的字符。
        /// </summary>
        internal static bool SearchQueue(int value)
        {
            // The ASCII codes of ( ) < > [ ] { } and /.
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
                    {
                        return true;
                    }
            }
            return false;
        }

        internal static string InsertOutline(string name)
        {
            return InsertOutline(name, false);
        }

        /// <summary>
        /// With hasSlash the first UTF-8 byte is skipped and replaced by "/", whatever that byte
        /// was.
        /// </summary>
        internal static string InsertOutline(string name, bool hasSlash)
        {
            StringBuilder stringBuilder = new StringBuilder(hasSlash ? "/" : "");
            byte[] bytes = Encoding.UTF8.GetBytes(name);

            for (int i = hasSlash ? 1 : 0; i < bytes.Length; i++)
            {
                // Escaped bytes become #XX in upper-case hex: "A B" gives "A#20B", and "é" (UTF-8
                // C3 A9) gives "#C3#A9".
                if (SearchQueue(bytes[i]) || CloneStore(bytes[i]) || bytes[i] > 0x7F || bytes[i] == '#' || bytes[i] == '%')
                {
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", bytes[i]);
                }
                else
                {
                    stringBuilder.Append((char)bytes[i]);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 对名称对象进行解码。
        /// </summary>
        internal static string IncreaseStream(string name)
        {
            if (name == null)
            {
                return "";
            }

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                // Without two valid hex characters after it, the '#' is kept literally.
                if (name[i] == '#' && i + 2 < name.Length)
                {
                    int code;
                    if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                    {
                        // One char per escaped byte, so multi-byte UTF-8 sequences are not
                        // reassembled into one character.
                        builder.Append((char)code);
                        i = i + 2;
                        continue;
                    }
                }
                builder.Append(name[i]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// 填充数组。
        /// </summary>
        internal static void ProcessResource(byte[] array, byte value)
        {
            int BlockCopyFactor = 32;
            int copied = 0;
            // Fills up to 32 bytes singly, then doubles the filled prefix by BlockCopy. For 100
            // bytes: 0–31 singly, 32 bytes copied to 32–63, then min(64, 36) = 36 bytes to 64–99.
            int v = Math.Min(BlockCopyFactor, array.Length);

            while (copied < v)
                array[copied++] = value;

            v = array.Length;
            while (copied < v)
            {
                Buffer.BlockCopy(array, 0, array, copied, Math.Min(BlockCopyFactor, v - copied));
                copied += BlockCopyFactor;
                BlockCopyFactor *= 2;
            }
        }

        /// <summary>
        /// 生成随机字节。
        /// </summary>
        internal static byte[] DetachPane(int count)
        {
            byte[] result = new byte[count];
            // A count of 0 gives an empty array.
            using (RandomNumberGenerator random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(result);
            }
            return result;
        }

        /// <summary>
        /// 生成随机字符串。
        /// </summary>
        internal static string ReplaceEmulator(int length)
        {
            StringBuilder builder = new StringBuilder();
            using (RandomNumberGenerator random = new RNGCryptoServiceProvider())
            {
                byte[] value = new byte[1];
                for (int i = 0; i < length; i++)
                {
                    // Values of 248 or more are redrawn: 248 is 4 × 62, so the modulo hits each
                    // character equally often. A drawn 70 gives index 8, the character '8'.
                    do
                    {
                        random.GetBytes(value);
                    }
                    while (value[0] >= 248);
                    builder.Append(ActionQueue.alphabet[value[0] % 62]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// 获取枚举。
        /// </summary>
        internal static T ReplaceMenuItem<T>(string name, T defaultValue)
        {
            T result = defaultValue;
            // Drops the first character before lookup; a length of 0 or 1 returns defaultValue,
            // and a null name throws.
            if (name.Length > 1)
            {
                name = name.Substring(1);
                // IsDefined matches names case-sensitively, so Parse's ignoreCase never widens
                // what is accepted; numeric strings fall back to defaultValue.
                if (Enum.IsDefined(typeof(T), name))
                {
                    result = (T)Enum.Parse(typeof(T), name, true);
                }
            }

            return result;
        }

    }
}

using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace SeldaZo
{
    internal class PartitionSet
    {
        private PartitionSet() { }

        static string alphabet = DomainResolver.SearchEditor(19);

        #region Search strings algs

        /// <summary>
        /// Boyer-Moore style search with a bad-character table. Returns the first index at or after
        /// start where pattern occurs, or -1. An empty pattern matches at start whenever start
        /// &lt;= data.Length.
        /// </summary>
        internal static int SearchEditor(byte[] data, int start, byte[] pattern)
        {
            int dp = 0;

            byte[] bcs = new byte[256];

            // Initialize the table.
            for (dp = 0; dp < pattern.Length; dp++)
            {
                // Bytes not in the pattern keep 0. A later occurrence of a byte overwrites an
                // earlier one, so each entry is that byte's distance from the pattern's last
                // position.
                bcs[(int) pattern[dp]] = (byte) (pattern.Length - dp - 1);
            }

            // Search for the pattern.
            dp = start;
            while (dp <= data.Length - pattern.Length)
            {
                int j;
                for (j = pattern.Length - 1; j >= 0 && pattern[j] == data[dp + j]; j--)
                    ;
                if (j < 0)
                    return dp;
                // The shift is never less than 1, so the scan always advances even when the table
                // gives a negative or zero value.
                dp += Math.Max(bcs[data[dp + j]] - pattern.Length + 1 + j, 1);
            }
            return -1;
        }

        #endregion

        /// <summary>
        /// Compares count bytes from each offset. A count of 0 gives true. The caller must keep
        /// both ranges inside their arrays.
        /// </summary>
        internal static bool SortAddin(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {
            bool IsMatches = true;

            for (int i = 0; i < count; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    IsMatches = false;
                    break;
                }
            }

            return IsMatches;
        }

        /// <summary>
        /// PDF whitespace: NUL, tab, LF, FF, CR and space. A -1 (end of stream) is not whitespace,
        /// so loops built on this stop at the end.
        /// </summary>
        internal static bool CopyAddin(int value)
        {
            return value == 0 ||
                value == 9 ||
                value == 10 ||
                value == 12 ||
                value == 13 ||
                value == 32;
        }

        /// <summary>
        /// PDF delimiters ( ) &lt; &gt; [ ] { } and /. '%' is not included, so callers that also
        /// treat a comment start as a break test it separately.
        /// </summary>
        internal static bool ProcessSelection(int value)
        {
            return value == 40 ||
                value == 41 ||
                value == 60 ||
                value == 62 ||
                value == 91 ||
                value == 93 ||
                value == 123 ||
                value == 125 ||
                value == 47;
        }

        internal static string ShowCondition(string value)
        {
            return ShowCondition(value, false);
        }

        /// <summary>
        /// Escapes a name byte by byte over its UTF-8 form. When skipFirst is set, the first byte
        /// is replaced by the fixed prefix instead of being escaped.
        /// </summary>
        internal static string ShowCondition(string value, bool skipFirst)
        {
            StringBuilder sb = new StringBuilder(skipFirst ? DomainResolver.SearchEditor(1) : string.Empty);

            byte[] chars = Encoding.UTF8.GetBytes(value);

            for (int i = skipFirst ? 1 : 0; i < chars.Length; i++)
            {
                // Delimiters, whitespace, non-ASCII bytes, '#' and '%' are written through the
                // format string. Every other byte is copied as an ASCII char.
                if (ProcessSelection(chars[i]) ||
                    CopyAddin(chars[i]) ||
                    chars[i] > 127 ||
                    chars[i] == '#' ||
                    chars[i] == '%')
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, DomainResolver.SearchEditor(4), chars[i]);
                }
                else
                {
                    sb.Append((char) chars[i]);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reverses #xx escapes. Each decoded byte becomes one char, so multi-byte UTF-8 sequences
        /// are not reassembled. Null gives an empty string.
        /// </summary>
        internal static string ProcessAssistant(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                // A '#' is decoded only when two more chars follow it. A '#' that is not followed
                // by a valid hex pair is kept literally.
                if (value[i] == '#' && i + 2 < value.Length)
                {
                    int r;

                    if (int.TryParse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r))
                    {
                        sb.Append((char) r);
                        i += 2;
                    }
                    else
                    {
                        sb.Append(value[i]);
                    }
                }
                else
                {
                    sb.Append(value[i]);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Fills the whole buffer with value. Example, length 100: bytes 0-31 are set directly,
        /// then 32 are copied to 32, then the remaining 36 are copied to 64.
        /// </summary>
        internal static void PublishComponent(byte[] buffer, byte value)
        {
            // This code exploits the fact that Buffer.BlockCopy internally uses a very fast
            // native memory-copy operation...

            int n = 32;
            int k = 0;

            int m = Math.Min(n, buffer.Length);

            while (k < m)
            {
                buffer[k++] = value;
            }

            m = buffer.Length;

            while (k < m)
            {
                Buffer.BlockCopy(buffer, 0, buffer, k, Math.Min(n, m - k));
                k += n;
                n *= 2;
            }
        }

        internal static byte[] BatchBuildPage(int length)
        {
            byte[] buffer = new byte[length];

            // Uses cryptographic random bytes, unlike SelectControl below.
            using (RandomNumberGenerator rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(buffer);
            }

            return buffer;
        }

        internal static string SelectControl(int length)
        {
            // Seeded from memory use and clock, not a cryptographic source. The sum is truncated
            // to int. random.Next(62) needs at least 62 chars in alphabet.
            Random random = new Random((int) (GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < length; i++)
                sb.Append(PartitionSet.alphabet[random.Next(62)]);

            return sb.ToString();
        }

        /// <summary>
        /// Skips the first character of name and maps the rest to an enum value of T. A name of
        /// length 0 or 1 gives defaultValue. Enum.IsDefined is case-sensitive, so only exact-case
        /// names get as far as the case-insensitive Parse.
        /// </summary>
        internal static T PrintDisk<T>(string name, T defaultValue)
        {
            T result = defaultValue;

            // Cut off the '/'
            if (name.Length > 1)
            {
                name = name.Substring(1);

                if (Enum.IsDefined(typeof(T), name))
                {
                    result = (T) Enum.Parse(typeof(T), name, true);
                }
            }

            return result;
        }
    }
}

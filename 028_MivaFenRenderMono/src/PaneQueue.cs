/*
 * Static, independent helpers for byte buffers and PDF-style name text. They test character
 * classes, fill and compare byte ranges, search for a byte pattern, escape and unescape #xx
 * sequences, and produce random bytes or strings. The only shared state is latestSource, set once
 * when the type is first used and read by the random-string method.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.Globalization;
    using System.Security.Cryptography;
    using System.Text;

    internal class PaneQueue
    {
        private PaneQueue()
        {
        }
        /// <summary>
        /// Character table sampled by UncheckNode; it must hold at least 0x3e characters for every
        /// index taken there to be valid.
        /// </summary>
        private static string latestSource = PaneStack.CloneDirectory(43310);

        /// <summary>
        /// Fills bytes by writing the first 32 directly, then copying the already-filled prefix
        /// forward in doubling chunks. For 100 bytes that is 32 writes, a 32-byte copy to offset
        /// 32, then a 36-byte copy to offset 64.
        /// </summary>
        internal static void DisposeMethod(byte[] bytes, byte fill)
        {
            int chunk = 0x20;
            int index = 0;
            int length = Math.Min(chunk, bytes.Length);
            while (index < length)
            {
                bytes[index++] = fill;
            }
            length = bytes.Length;
            while (index < length)
            {
                Buffer.BlockCopy(bytes, 0, bytes, index, Math.Min(chunk, length - index));
                index += chunk;
                chunk *= 2;
            }
        }

        /// <summary>
        /// True for the six whitespace bytes NUL, tab, LF, FF, CR and space.
        /// </summary>
        internal static bool DeployDatabase(int ch)
        {
            return ((((ch == 0) || (ch == 9))
                || ((ch == 10) || (ch == 12)))
                || ((ch == 13) || (ch == 0x20)));
        }

        /// <summary>
        /// Compares length bytes from the given offsets and stops at the first difference; the
        /// caller must keep both ranges in bounds.
        /// </summary>
        internal static bool Register(byte[] source, int sourceIndex, byte[] target, int targetIndex, int length)
        {
            bool equal = true;
            for (int i = 0; i < length; i++)
            {
                if (source[sourceIndex + i] != target[targetIndex + i])
                {
                    equal = false;
                    break;
                }
            }
            return equal;
        }

        /// <summary>
        /// Returns the first index at or after startIndex where searchPattern occurs in source, or
        /// -1 if there is none.
        /// </summary>
        internal static int CloneDirectory(byte[] source, int startIndex, byte[] searchPattern)
        {
            int position = 0;
            byte[] lastOccurrence = new byte[0x100];
            position = 0;
            while (position < searchPattern.Length)
            {
                // Each byte's entry is its distance from the pattern end at its last occurrence;
                // bytes absent from the pattern stay 0.
                lastOccurrence[searchPattern[position]] = (byte)((searchPattern.Length - position) - 1);
                position++;
            }
            position = startIndex;
            while (position <= (source.Length - searchPattern.Length))
            {
                int patternIndex = searchPattern.Length - 1;
                while ((patternIndex >= 0) && (searchPattern[patternIndex] == source[position + patternIndex]))
                {
                    patternIndex--;
                }
                if (patternIndex < 0)
                {
                    return position;
                }
                // The scan shifts by the bad-character distance, but never by less than one, so it
                // always advances.
                position += Math.Max(lastOccurrence[source[position + patternIndex]] - searchPattern.Length + 1 + patternIndex, 1);
            }
            return -1;
        }

        /// <summary>
        /// True for the delimiters /, (, ), &lt;, &gt;, [, ], { and }; % is not included.
        /// </summary>
        internal static bool AddOutline(int ch)
        {
            if (((ch != 0x2f) && (ch != 40)) && ((ch != 0x29) && (ch != 60)))
            {
                return ((((ch == 0x3e) || (ch == 0x5b)) || ((ch == 0x5d) || (ch == 0x7b))) || (ch == 0x7d));
            }
            return true;
        }

        /// <summary>
        /// Decodes #xx hex pairs to the char with that code, so A#20B becomes A B. Null gives an
        /// empty string, and a # without a parsable pair is kept.
        /// </summary>
        internal static string DisconnectFile(string value)
        {
            if (value == null)
            {
                return "";
            }
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                int code;
                if (((value[i] == '#') && ((i + 2) < value.Length)) && int.TryParse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                {
                    builder.Append((char)code);
                    i += 2;
                }
                else
                {
                    builder.Append(value[i]);
                }
            }
            return builder.ToString();
        }

        internal static string ListPage(string value)
        {
            return ListPage(value, false);
        }

        /// <summary>
        /// Encodes value as UTF-8 and writes each byte unchanged, except that delimiters,
        /// whitespace, bytes above 0x7F, # and % go through a format string from PaneStack.
        /// </summary>
        internal static string ListPage(string value, bool includeNameStart)
        {
            StringBuilder builder = new StringBuilder(includeNameStart ? PaneStack.CloneDirectory(41059) : "");
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            // With includeNameStart the first byte is skipped, since the builder already starts
            // with a PaneStack string.
            for (int i = includeNameStart ? 1 : 0; i < bytes.Length; i++)
            {
                if (AddOutline(bytes[i]) || DeployDatabase(bytes[i]) || ((bytes[i] > 0x7f) || (bytes[i] == 0x23)) || (bytes[i] == 0x25))
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, PaneStack.CloneDirectory(43295), new object[] { bytes[i] });
                }
                else
                {
                    builder.Append((char)bytes[i]);
                }
            }
            return builder.ToString();
        }

        internal static byte[] SelectTreeNode(int length)
        {
            byte[] buffer = new byte[length];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(buffer);
            }
            return buffer;
        }

        /// <summary>
        /// Builds a string of length characters, each chosen by a 4-byte random value taken modulo
        /// 0x3e as an index into latestSource.
        /// </summary>
        internal static string UncheckNode(int length)
        {
            StringBuilder builder = new StringBuilder();
            byte[] sample = new byte[4];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < length; i++)
                {
                    generator.GetBytes(sample);
                    builder.Append(PaneQueue.latestSource[(int)(BitConverter.ToUInt32(sample, 0) % 0x3e)]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character of keyword and returns the matching TEnum member, or
        /// defaultValue. IsDefined is case-sensitive, so the case-insensitive Parse runs only on an
        /// exact name, and keywords of one character or fewer return defaultValue.
        /// </summary>
        internal static TEnum DeleteNode<TEnum>(string keyword, TEnum defaultValue)
        {
            TEnum result = defaultValue;
            if (keyword.Length > 1)
            {
                keyword = keyword.Substring(1);
                if (Enum.IsDefined(typeof(TEnum), keyword))
                {
                    result = (TEnum)Enum.Parse(typeof(TEnum), keyword, true);
                }
            }
            return result;
        }
    }
}

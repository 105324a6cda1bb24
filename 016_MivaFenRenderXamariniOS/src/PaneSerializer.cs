/*
 * Static helpers for byte and PDF-syntax work: a skip-table byte-pattern search and a range
 * compare, tests for PDF whitespace and delimiter bytes, escaping text into a name with per-byte
 * escapes and decoding '#' escapes back, filling a buffer with one byte, and producing random
 * bytes, random strings and enum values parsed from names. The private constructor keeps the class
 * from being instantiated. The only shared state is the character table that AllocateDrive reads.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.iOS
{
    class PaneSerializer
    {
        #region Constructors

        private PaneSerializer()
        { }

        #endregion Constructors

        #region Private static fields

        /// <summary>
        /// AllocateDrive indexes this with values 0 to 61, so it must hold at least 62 characters.
        /// </summary>
        private static string randomCharacters = QueueResolver.AttachNetwork(19);

        #endregion Private static fields

        #region Internal static methods

        /// <summary>
        /// Compares the pattern right to left at each position and returns the first match index at
        /// or after startIndex, or -1. The table keeps, for each byte, its distance from the
        /// pattern's end at its rightmost occurrence (0 for absent bytes), e.g. "abc" gives a=2,
        /// b=1, c=0; an empty pattern matches at startIndex.
        /// </summary>
        internal static int AttachNetwork(byte[] data, int startIndex, byte[] pattern)
        {
            int i = 0;
            var table = new byte[256];

            i = 0;
            for (; i < pattern.Length; ++i)
            {
                table[pattern[i]] = (byte)(pattern.Length - i - 1);
            }

            i = startIndex;
            while (i <= data.Length - pattern.Length)
            {
                int j;

                for (j = pattern.Length - 1; j >= 0 && pattern[j] == data[i + j]; --j) ;

                if (j < 0)
                {
                    return i;
                }
                else
                {
                    // Example: pattern "abc" in "xxabc" at i=0 mismatches at j=2 on 'a', so i
                    // moves by 2 - 3 + 1 + 2 = 2 and matches at 2; the shift is at least 1.
                    i += Math.Max(table[data[i + j]] - pattern.Length + 1 + j, 1);
                }
            }
            return -1;
        }

        /// <summary>
        /// Length 0 gives true; ranges past either array's end throw.
        /// </summary>
        internal static bool ExtractPlugin(byte[] data, int dataOffset, byte[] pattern, int patternOffset, int length)
        {
            bool isMatch = true;
            for (int i = 0; i < length; i++)
            {
                if (data[dataOffset + i] != pattern[patternOffset + i])
                {
                    isMatch = false;
                    break;
                }
            }
            return isMatch;
        }

        internal static bool EditAction(int character)
        {
            // PDF whitespace, including NUL and form feed.
            return (character == ' ' || character == '\t' || character == '\r' || character == '\n' || character == '\f' || character == '\0');
        }

        internal static bool ViewConfig(int character)
        {
            return (character == '(' || character == ')' || character == '<' || character == '>' ||
                character == '[' || character == ']' || character == '{' || character == '}' || character == '/');
        }

        internal static string LoadGroup(string text)
        {
            return LoadGroup(text, false);
        }

        internal static string LoadGroup(string text, bool addPrefix)
        {
            // With addPrefix, the prefix string replaces the text's first byte, which is skipped.
            var builder = new StringBuilder(addPrefix ? QueueResolver.AttachNetwork(1) : "");
            byte[] bytes = Encoding.UTF8.GetBytes(text);

            for (int i = (addPrefix ? 1 : 0); i < bytes.Length; i++)
            {
                // Every byte above 0x7F qualifies, so each byte of a multi-byte UTF-8 character is
                // escaped separately.
                if (ViewConfig(bytes[i]) || EditAction(bytes[i]) || bytes[i] > 0x7F || bytes[i] == (byte)'#' || bytes[i] == (byte)'%')
                {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, QueueResolver.AttachNetwork(4), bytes[i]);
                }
                else
                {
                    builder.Append((char)bytes[i]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Null gives an empty string; e.g. "A#20B" becomes "A B".
        /// </summary>
        internal static string PrintActivity(string text)
        {
            if (text == null)
                return "";

            var builder = new StringBuilder();
            for (var i = 0; i < text.Length; i++)
            {
                var character = text[i];
                if (character == '#')
                {
                    // A '#' with fewer than two following characters, or with a pair that does not
                    // parse as hex, is copied literally.
                    if (i + 2 < text.Length)
                    {
                        int code;
                        if (int.TryParse(text.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber,
                            System.Globalization.CultureInfo.InvariantCulture, out code))
                        {
                            // One char per escape, so escaped UTF-8 byte sequences come out as
                            // separate chars, not recombined.
                            builder.Append((char)code);
                            i += 2;
                            continue;
                        }
                        builder.Append(text[i]);
                        continue;
                    }
                }
                builder.Append(text[i]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Sets the first up to 32 bytes one by one, then fills the rest by copying the
        /// already-filled prefix forward in doubling blocks.
        /// </summary>
        internal static void CleanStore(byte[] buffer, byte value)
        {
            var size = 32;
            var i = 0;
            int d = Math.Min(size, buffer.Length);
            while (i < d)
            {
                buffer[i++] = value;
            }
            d = buffer.Length;

            while (i < d)
            {
                // At each pass i equals size, so the source block is already filled; e.g. 100
                // bytes: 32 set, 32 copied, then the last 36.
                Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(size, d - i));
                i += size;
                size *= 2;
            }
        }

        internal static byte[] InsertNode(int length)
        {
            var randomNums = new byte[length];
            using (var randomGenerator = RandomNumberGenerator.Create())
            {
                randomGenerator.GetBytes(randomNums);
            }
            return randomNums;
        }

        internal static string AllocateDrive(int length)
        {
            // The seed sum is cast to int; this uses System.Random, not the cryptographic
            // generator in InsertNode.
            var randomGenerator = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
            var builder = new StringBuilder();

            for (var i = 0; i < length; i++)
            {
                builder.Append(randomCharacters[randomGenerator.Next(62)]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character and parses the rest; names of one character or less, or with
        /// no exactly matching member, give defaultValue; e.g. "xRed" gives Red.
        /// </summary>
        internal static TEnum ReduceComponent<TEnum>(string name, TEnum defaultValue)
        {
            var parsedValue = defaultValue;
            if (name.Length > 1)
            {
                name = name.Substring(1);
                if (Enum.IsDefined(typeof(TEnum), name))
                {
                    parsedValue = (TEnum)Enum.Parse(typeof(TEnum), name, true);
                }
            }
            return parsedValue;
        }

        #endregion Internal static methods
    }
}

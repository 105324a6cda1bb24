using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Static byte and string utilities for PDF names, whitespace and delimiters. The private
    /// constructor prevents instances.
    /// </summary>
    internal class PartitionManager
    {
        private PartitionManager()
        {
        }

        /// <summary>
        /// Alphabet for ExitIcon; it needs at least 62 characters, because indices up to 61 are
        /// used.
        /// </summary>
        private static string letters = ConditionResolver.PrintDevice(19);

        /// <summary>
        /// Searches data for pattern, starting at the given position.
        /// source: http://en.wikipedia.org/wiki/Boyer%E2%80%93Moore_string_search_algorithm
        /// </summary>
        internal static int PrintDevice(byte[] data, int start, byte[] pattern)
        {
            // Returns the offset of the first match at or after start, or -1. An empty pattern
            // makes the inner loop index data at j - 1.
            int j = 0;
            // Bad-character table: for each byte value, its distance from the last occurrence in
            // the pattern to the pattern end. Bytes not in the pattern stay 0.
            byte[] bbs = new byte[256];

            for (j = 0; j < pattern.Length; j++)
            {
                // Later occurrences overwrite earlier ones. For the pattern "abca", 'a' maps to 0,
                // 'b' to 2 and 'c' to 1.
                bbs[(int)pattern[j]] = (byte)(pattern.Length - j - 1);
            }

            j = start;
            while (j <= data.Length - pattern.Length)
            {
                int k = pattern.Length - 1;
                while (k >= 0 && pattern[k] == data[j + k])
                    k--;

                if (k < 0)
                {
                    // found
                    return j;
                }

                // The shift is never less than 1, so the loop always advances.
                j = j + Math.Max(bbs[(int)data[j + k]] - pattern.Length + 1 + k, 1);
            }

            return -1;
        }

        /// <summary>
        /// returns true if matches
        /// </summary>
        internal static bool ClearMemory(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {
            // A count of zero or less returns true without comparing anything.
            bool found = true;

            for (int j = 0; j < count; j++)
            {
                if (first[firstOffset + j] != second[secondOffset + j])
                {
                    found = false;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// white-space chars
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        internal static bool LoadControl(int code)
        {
            //00 / 0	NUL	Null	PDF, PS	8
            //09 / 9	HT	Horizontal Tab	PDF, PS	9
            //0a / 10	LF	Line Feed	PDF, PS	10
            //0c / 12	FF	Form Feed	PS	12
            //0d / 13	CR	Carriage Return	PDF, PS	13
            //20 / 32	SP	Space	PDF, PS	0

            if (code == 0 || code == 9 || code == 10 || code == 12 ||
                code == 13 || code == 32)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// PDF delimiter characters, including the braces used in PostScript calculator functions.
        /// </summary>
        internal static bool DisableFunction(int code)
        {
            // #28 (#29 close)	(	Opening parenthesis	PDF, PS	40
            // #29 (#28 open)	)	Closing parenthesis	PDF, PS	41
            // #3c (#3e close)	<	Less-Than sign	PDF, PS	60
            // #3e (#3c close)	>	Greater-Than sign	PDF, PS	62
            // #5b (#5d close)	[	Left square bracket	PDF, PS	91
            // #5d (#5b open)	]	Right square bracket	PDF, PS	93
            // #7b (#7d close)	{	Left curly bracket	PDF, PS	123
            // #7d (#7b open)	}	Right curly bracket	PDF, PS	125
            // #2f	/	Solidus	PDF, PS	47

            if (code == 40 || code == 41 || code == 60 ||
                code == 62 || code == 91 || code == 93 ||
                code == 123 || code == 125 || code == 47)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Escapes a name that has no leading prefix character.
        /// </summary>
        internal static string HideConnection(string name)
        {
            return HideConnection(name, false);
        }

        /// <summary>
        /// removes all control chars from name, and replace them with #xx hex codes
        /// </summary>
        /// <param name="name"></param>
        /// <param name="hasPrefix"></param>
        /// <returns></returns>
        internal static string HideConnection(string name, bool hasPrefix)
        {
            // With hasPrefix set, the first byte of the name is replaced by
            // ConditionResolver.PrintDevice(1) rather than copied.
            var result = new StringBuilder(hasPrefix ? ConditionResolver.PrintDevice(1) : "");
            byte[] ascii = Encoding.UTF8.GetBytes(name);

            // The name is handled as UTF-8 bytes, so a non-ASCII character becomes several #xx
            // escapes.
            for (int j = hasPrefix == true ? 1 : 0; j < ascii.Length; j++)
            {
                // check for 0 and others
                if (DisableFunction(ascii[j]) || LoadControl(ascii[j]) || ascii[j] > 127 || ascii[j] == '#' || ascii[j] == '%')
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, ConditionResolver.PrintDevice(4), ascii[j]);
                }
                else
                {
                    // do not encode
                    result.Append((char)ascii[j]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// removes #xx hex codes from parsed name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static string RebuildQueue(string name)
        {
            if (name == null)
                return "";

            StringBuilder result = new StringBuilder();
            

            for (int j = 0; j < name.Length; j++)
            {
                if (name[j] == '#')
                {
                    // The test needs a character after the two hex digits, so an escape at the
                    // very end, like "A#41", stays undecoded.
                    if (j + 2 < name.Length)
                    {
                        // try to parse char code
                        string hh = name.Substring(j + 1, 2);
                        if (int.TryParse(hh, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                        {
                            result.Append((char)code);
                            j += 2;
                        }
                        else
                        {
                            result.Append(name[j]);
                        }
                    }
                    else
                    {
                        result.Append(name[j]);
                    }
                }
                else
                {
                    result.Append(name[j]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Fills the whole buffer with value. It writes the first 32 bytes directly and then
        /// doubles the copied block, giving O(log n) BlockCopy calls.
        /// </summary>
        internal static void AllocatePath(byte[] buffer, byte value)
        {
            int length = 32;
            int k = 0, m = Math.Min(length, buffer.Length);

            // inline fill first few elements 
            while (k < m)
                buffer[k++] = value;

            m = buffer.Length;

            // copy the filled block, doubling its size each time
            while (k < m)
            {
                // The copy source always starts at 0 and has length bytes already filled. Example:
                // 32, then 64, then 128 bytes are copied.
                Buffer.BlockCopy(buffer, 0, buffer, k, Math.Min(length, m - k));
                k += length;
                length *= 2;
            }
        }

        /// <summary>
        /// Fills array with random bytes.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        internal static byte[] DeleteDockingPane(int count)
        {
            // Uses a cryptographic generator; the count must be zero or more.
            byte[] result = new byte[count];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(result);
            }
            return result;
        }

        /// <summary>
        /// 
        /// Returns string of ascii letters
        /// 
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        internal static string ExitIcon(int count)
        {
            // The seed mixes memory use, clock time and tick count, so it is not cryptographic. It
            // is cast with unchecked so overflow wraps rather than throws.
            Random random = new Random(unchecked((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount)));

            StringBuilder result = new StringBuilder();
            for (int j = 0; j < count; j++)
            {
                result.Append(PartitionManager.letters[random.Next(62)]);
            }
            return result.ToString();
        }

        /// <summary>
        /// Drops the first character, such as a name's leading '/', and parses the rest as an enum
        /// member. The default is returned when the name is one character or less or the member is
        /// undefined. A null name throws.
        /// </summary>
        internal static EnumType DisableFile<EnumType>(string name, EnumType defaultValue)
        {
            EnumType result = defaultValue;

            if (name.Length > 1)
            {
                name = name.Substring(1);
                // IsDefined is case-sensitive, so the ignore-case flag of Parse never widens what
                // matches.
                if (Enum.IsDefined(typeof(EnumType), name))
                {
                    result = (EnumType)Enum.Parse(typeof(EnumType), name, true);
                }
            }
            return result;
        }
    }
}

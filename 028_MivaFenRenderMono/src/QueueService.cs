/*
 * Static helpers for byte buffers and strings. They cover a byte-pattern search and a range
 * compare, whitespace and delimiter tests that drive an escaping routine, and a decoder for '#'
 * followed by two hex digits. They also provide a fast byte fill, random byte and character
 * generation, and enum parsing after a leading character. The only shared state is randomChars,
 * which DisableAddin indexes.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Render.Mono
{
    internal class QueueService
    {
        /// <summary>
        /// The private constructor prevents instances; every member is static.
        /// </summary>
        private QueueService()
        {
        }

        /// <summary>
        /// Character table that DisableAddin indexes modulo 62, so it must hold at least 62
        /// characters.
        /// </summary>
        static string randomChars = GroupDictionary.PrintGroup(43310);

        /// <summary>
        /// Performs Boyer-Moore search for a byte pattern
        /// </summary>
        internal static int PrintGroup(byte[] parentUserData, int urlEnabled, byte[] categoryHeader)
        {
            int i = 0;

            // Skip table indexed by byte value. Each pattern byte maps to its distance from the
            // pattern end, with later occurrences overwriting earlier ones; bytes not in the
            // pattern stay 0.
            byte[] chars = new byte[256];

            for (i = 0; i < categoryHeader.Length; i++)
            {
                chars[categoryHeader[i]] = (byte)(categoryHeader.Length - i - 1);

            }
            // Scans from urlEnabled, comparing right to left, and returns the first match index or
            // -1. An empty pattern matches at urlEnabled immediately, as long as urlEnabled does
            // not exceed the data length.
            for (i = urlEnabled; i <= parentUserData.Length - categoryHeader.Length; )
            {
                int j = categoryHeader.Length - 1;
                for (; j >= 0 && (categoryHeader[j] == parentUserData[i + j]); j--)
                {
                    // empty
                }
                if (j < 0)
                {
                    return i;
                }
                // The shift comes from the mismatched data byte and is at least 1, so the scan
                // always advances. Example: pattern ABC mismatching at j 2 on data byte A (table
                // value 2) shifts by 2 - 3 + 1 + 2 = 2, lining up the pattern's A with it.
                i += Math.Max(chars[parentUserData[i + j]] - categoryHeader.Length + 1 + j, 1);
            }
            return -1;
        }

        /// <summary>
        /// Compares childSyncObject bytes, starting at each array's offset, and stops at the first
        /// difference; a count of zero or less returns true.
        /// </summary>
        internal static bool SplitEmulator(byte[] parentUserData, int urlEnabled, byte[] categoryHeader, int propStoreHeader, int childSyncObject)
        {
            bool retVal = true;
            for (int i = 0; i < childSyncObject; i++)
            {
                if (parentUserData[urlEnabled + i] != categoryHeader[propStoreHeader + i])
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        internal static bool RegisterAspect(int parentUserData)
        {
            // The byte values tested are NUL, space, line feed, carriage return, tab and form
            // feed.
            if (parentUserData == 0x00 ||
                parentUserData == 0x20 ||
                parentUserData == 0x0A ||
                parentUserData == 0x0D ||
                parentUserData == 0x09 ||
                parentUserData == 0x0C
                )
            {
                return true;
            }

            return false;
        }

        internal static bool CheckToolbox(int parentUserData)
        {
            if (parentUserData == '(' || parentUserData == ')' ||
                parentUserData == '<' || parentUserData == '>' ||
                parentUserData == '[' || parentUserData == ']' ||
                parentUserData == '{' || parentUserData == '}' ||
                parentUserData == '/')
            {
                return true;
            }

            return false;
        }

        internal static string UncheckAssistant(string parentUserData)
        {
            return UncheckAssistant(parentUserData, false);
        }

        /// <summary>
        /// Encodes the string as UTF-8. Printable ASCII bytes are copied unchanged, while
        /// delimiters, whitespace, bytes above 127, '#' (0x23) and '%' (0x25) go through a format
        /// string from GroupDictionary. When urlEnabled is true, the output starts with a
        /// GroupDictionary prefix and the first input byte is dropped. A null string makes GetBytes
        /// throw.
        /// </summary>
        internal static string UncheckAssistant(string parentUserData, bool urlEnabled)
        {
            StringBuilder sb = new StringBuilder(urlEnabled ? GroupDictionary.PrintGroup(41059) : "");

            byte[] bytes = Encoding.UTF8.GetBytes(parentUserData);

            for (int i = (urlEnabled ? 1 : 0); i < bytes.Length; i++)
            {
                if (CheckToolbox(bytes[i]) || RegisterAspect(bytes[i]) || (bytes[i] > 127) || bytes[i] == 0x23 || bytes[i] == 0x25)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, GroupDictionary.PrintGroup(43295), bytes[i]);
                }
                else
                {
                    sb.Append((char)bytes[i]);
                }
            }

            return sb.ToString();
        }

        internal static string ViewImage(string parentUserData)
        {
            if (parentUserData == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < parentUserData.Length; i++)
            {
                if (parentUserData[i] == '#')
                {
                    // Only a '#' with at least two characters after it is decoded. A trailing or
                    // unparsable '#' is kept as a literal, and the following characters are
                    // processed normally; "A#41" yields "AA".
                    if (i + 2 < parentUserData.Length)
                    {
                        int val;
                        if (int.TryParse(parentUserData.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val))
                        {
                            sb.Append((char)val);
                            // Skips the two hex digits just consumed; the loop increment then
                            // moves past them.
                            i += 2;
                            continue;
                        }
                        else
                        {
                            sb.Append(parentUserData[i]);
                            continue;
                        }
                    }
                }
                
                sb.Append(parentUserData[i]);
            }

            return sb.ToString();
        }

        internal static void CloneDirectory(byte[] parentUserData, byte urlEnabled)
        {
            // Fills the whole array with urlEnabled: the first 32 bytes directly, then repeated
            // copies of the already filled prefix, doubling the copy size each time. i equals
            // blockSize whenever a copy starts, so the source range is always fully filled. For
            // 100 bytes, it copies 32 bytes to offset 32 and then the last 36 to offset 64.
            int blockSize = 0x20;
            int i = 0;
            int count = Math.Min(blockSize, parentUserData.Length);

            while ((i < count))
            {
                parentUserData[i++] = urlEnabled;
            }

            count = parentUserData.Length;
            while (i < count)
            {
                Buffer.BlockCopy(parentUserData, 0, parentUserData, i, Math.Min(blockSize, (count - i)));
                i += blockSize;
                blockSize *= 2;
            }
        }

        internal static byte[] ToggleGroup(int parentUserData)
        {
            // A negative length throws when the array is allocated, which is why DisableAddin
            // clamps first.
            byte[] bytes = new byte[parentUserData];

            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }

            return bytes;
        }

        internal static string DisableAddin(int parentUserData)
        {
            // A negative length yields an empty string, because the clamp avoids the throw and the
            // loop bound stays negative.
            byte[] bytes = ToggleGroup(Math.Max(parentUserData, 0));

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < parentUserData; i++)
            {
                sb.Append(randomChars[bytes[i] % 62]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Drops the first character; if the rest exactly names a member of enum T, that member is
        /// returned, otherwise category. Strings of length 0 or 1 return category. A null string
        /// throws, and a T that is not an enum makes Enum.IsDefined throw. Example: "xRed" gives
        /// Red when T defines Red.
        /// </summary>
        internal static T AttachPage<T>(string urlEnabled, T category)
        {
            T retVal = category;

            if (urlEnabled.Length > 1)
            {
                urlEnabled = urlEnabled.Substring(1);
                
                if (Enum.IsDefined(typeof(T), urlEnabled))
                {
                    retVal = (T)Enum.Parse(typeof(T), urlEnabled, true);
                }
            }

            return retVal;
        }
    }
}

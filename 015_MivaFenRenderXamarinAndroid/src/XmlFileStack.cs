using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Byte and name utilities.
    /// </summary>
    class XmlFileStack
    {
        #region "Private constructors"

        /// <summary>
        /// Private so the type is never instantiated; all members are static helpers.
        /// </summary>
        private XmlFileStack()
        {

        }

        #endregion

        #region "SearchHelper.RegisterReference"

        private static string alphabet = ContextAttribute.RegisterReference(19);

        /// <summary>
        /// Substring search using search word bad-character heuristic.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="pattern">Search bytes.</param>
        /// <returns>Index of the match or -1.</returns>
        internal static int RegisterReference(byte[] source, int startIndex, byte[] pattern)
        {
            int index = 0;

            // Skip table indexed by byte value; entries for bytes absent from the pattern stay 0.
            var used = new byte[256];

            for (index = 0; index < pattern.Length; index++)
            {
                // The last occurrence wins, so each byte maps to its distance from the pattern
                // end, e.g. pattern "abca" gives a=0, c=1, b=2.
                used[pattern[index]] = (byte)(pattern.Length - index - 1);
            }

            index = startIndex;

            // Stops once fewer than pattern.Length bytes remain; an empty pattern matches at
            // startIndex.
            while (index <= source.Length - pattern.Length)
            {
                int j = pattern.Length - 1;

                // Compares right to left; j ends at the first mismatch or -1 on a full match.
                for (; j >= 0 && pattern[j] == source[index + j]; j--)
                {
                }

                if (j < 0)
                {
                    return index;
                }
                else
                {
                    // The shift is never less than 1, so the scan always moves forward even when
                    // the table suggests a backward jump.
                    index += Math.Max(used[source[index + j]] - pattern.Length + 1 + j, 1);
                }
            }

            return -1; //can not find
        }

        #endregion

        #region "FindBytes.ExitSymbol"

        /// <summary>
        /// Finds byte sequence.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="index">Index.</param>
        /// <param name="pattern">Search sequence.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="count">Count.</param>
        /// <returns>True if search sequnce is found.</returns>
        internal static bool ExitSymbol(byte[] source, int index, byte[] pattern, int offset, int count)
        {
            bool result = true;

            // No bounds checks are made; the caller must ensure index+count and offset+count fit
            // both arrays, and count 0 returns true.
            for (int i = 0; i < count; i++)
            {
                if (source[index + i] != pattern[offset + i])
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        #endregion

        #region "Utility method.ListAspect"

        /// <summary>
        /// Space detection.
        /// </summary>
        /// <param name="c">Character to test.</param>
        /// <returns>True if character is whitespace otherwise false.</returns>
        internal static bool ListAspect(int c)
        {
            // Matches NUL, tab, line feed, form feed, carriage return and space.
            return c == 0 || c == 9 || c == 10 || c == 12 || c == 13 || c == 32;
        }

        #endregion

        #region "Utility method.ReplacePartition"

        /// <summary>
        /// Delimiter character detection.
        /// </summary>
        /// <param name="c">Character to test.</param>
        /// <returns>True if delimiter character otherwise false.</returns>
        internal static bool ReplacePartition(int c)
        {
            if (c == '(' || c == ')' || c == '<' || c == '>' || c == '[' || c == ']' || c == '{' || c == '}' || c == '/')
            {
                return true;
            }

            return false;
        }

        #endregion

        #region "Utility method.LoadIcon"

        /// <summary>
        /// Normalize name. See: PDF reference.
        /// </summary>
        /// <param name="name">String to normalize.</param>
        /// <returns>Normalized string.</returns>
        internal static string LoadIcon(string name)
        {
            return LoadIcon(name, false);
        }

        /// <summary>
        /// Normalize name. See: PDF reference.
        /// </summary>
        /// <param name="name">String to normalize.</param>
        /// <param name="exclude_slash">Exclude parsing slash.</param>
        /// <returns>Normalized string.</returns>
        internal static string LoadIcon(string name, bool exclude_slash)
        {
            System.Text.StringBuilder normalized = new System.Text.StringBuilder(exclude_slash ? ContextAttribute.RegisterReference(1) : "");

            // Works on UTF-8 bytes, so every byte of a non-ASCII character is escaped on its own.
            byte[] bytes_name = System.Text.Encoding.UTF8.GetBytes(name);

            // With exclude_slash the first byte is skipped and replaced by the prefix given to the
            // builder.
            for (int i = exclude_slash ? 1 : 0; i < bytes_name.Length; i++)
            {
                // Delimiters, whitespace, bytes above 127, '#' and '%' are escaped; every other
                // byte is copied as one char.
                if (XmlFileStack.ReplacePartition(bytes_name[i]) || XmlFileStack.ListAspect(bytes_name[i]) || bytes_name[i] > 127 || bytes_name[i] == '#' || bytes_name[i] == '%')
                {
                    normalized.AppendFormat(CultureInfo.InvariantCulture, ContextAttribute.RegisterReference(4), bytes_name[i]);
                }
                else
                {
                    normalized.Append((char)bytes_name[i]);
                }
            }

            return normalized.ToString();
        }

        #endregion

        #region "Utility method.DisconnectDatabase"

        /// <summary>
        /// Unescape # character.
        /// </summary>
        /// <param name="value">String to unescape.</param>
        /// <returns>Unescaped string.</returns>
        internal static string DisconnectDatabase(string value)
        {
            // Null gives an empty string rather than an exception.
            if (value == null)
            {
                return "";
            }

            System.Text.StringBuilder unescaped = new System.Text.StringBuilder();

            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '#')
                {
                    // Needs at least one more character after the two hex digits, so a "#xx" at
                    // the very end is left as is.
                    if (i + 2 < value.Length)
                    {
                        string c = value.Substring(i + 1, 2);

                        int result = 0;

                        if (int.TryParse(c, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result))
                        {
                            // Two hex digits give at most 255, so the result is a single char, not
                            // a UTF-8 sequence.
                            unescaped.Append((char)result);

                            i += 2;
                        }
                        else
                        {
                            unescaped.Append(value[i]);
                        }
                    }
                    else
                    {
                        unescaped.Append(value[i]);
                    }
                }
                else
                {
                    unescaped.Append(value[i]);
                }
            }

            return unescaped.ToString();
        }

        #endregion

        #region "AssemblyCache.DisableProject"

        /// <summary>
        /// Fill entire MACRO block with initial byte.
        /// </summary>
        /// <param name="block">Block to fill.</param>
        /// <param name="value">Initial byte.</param>
        internal static void DisableProject(byte[] block, byte value)
        {
            // Seeds the first 32 bytes one by one, then doubles the copied run each pass: 32, 64,
            // 128 bytes and so on.
            int p = 32;

            int i = 0;

            int l = Math.Min(p, block.Length);

            while (i < l)
            {
                block[i++] = value;
            }

            l = block.Length;

            while (i < l)
            {
                // Copies from the start, which is already filled up to i, and clamps the last run
                // to the remaining length.
                System.Buffer.BlockCopy(block, 0, block, i, Math.Min(p, l - i));

                // After each pass i equals p, so the source range never overlaps the destination.
                i = i + p;
                p = p * 2;
            }
        }

        #endregion

        #region "RandomHelper.ToggleBookmark"

        /// <summary>
        /// Generate cryptographically strong random bytes.
        /// </summary>
        /// <param name="count">Byte count to generate.</param>
        /// <returns>Random bytes.</returns>
        internal static byte[] ToggleBookmark(int count)
        {
            byte[] b = new byte[count];

            using (RandomNumberGenerator r = RandomNumberGenerator.Create())
            {
                r.GetBytes(b);
            }
            return b;
        }

        /// <summary>
        /// Generate random string.
        /// </summary>
        /// <param name="count">Count.</param>
        /// <returns>Random string.</returns>
        internal static string QuoteContext(int count)
        {
            // The seed mixes memory, clock and tick count so calls made close together get
            // different sequences; this is not a cryptographic source.
            Random r = new Random(unchecked((int)(GC.GetTotalMemory(false) + System.DateTime.Now.Ticks + Environment.TickCount)));

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < count; i++)
            {
                // Indexes the first 62 characters of alphabet, which must hold at least that many.
                sb.Append(XmlFileStack.alphabet[r.Next(62)]);
            }

            return sb.ToString();
        }

        #endregion

        #region "Utility method.DisposeWindow"

        /// <summary>
        /// Converts string to enum.
        /// </summary>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <param name="value">String to convert.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Enum.</returns>
        internal static T DisposeWindow<T>(string value, T defaultValue)
        {
            T result = defaultValue;

            // Skips the first character, so values of length 0 or 1 return the default; the enum
            // lookup is case-sensitive even though the parse is not.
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

        #endregion
    }
}

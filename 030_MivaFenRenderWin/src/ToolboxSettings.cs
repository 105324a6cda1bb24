/*
 * Byte and string helpers. They provide a skip-table pattern search, range comparison, PDF
 * whitespace and delimiter tests, #xx escaping and unescaping of names, fast buffer fill, random
 * bytes and strings, and enum parsing.
 */
using System;


using System.Text;


namespace MivaFen.Render.Win
{
    internal class ToolboxSettings
    {
        private ToolboxSettings() { }

        /// <summary>
        /// Alphabet used by FormatBookmark, which indexes it from 0 to 61, so it needs at least 62
        /// characters.
        /// </summary>
        private static string randomChars = ProjectList.DeployAspect(44599);

        /// <summary>
        /// Returns the index of the first match of pattern in data at or after start, or -1 if
        /// there is none. The table maps each byte to its distance from its last occurrence in the
        /// pattern to the pattern's end; bytes absent from the pattern stay 0. An empty pattern
        /// matches at start.
        /// </summary>
        internal static int DeployAspect(byte[] data, int start, byte[] pattern)

        {
            int position = 0;

            byte[] skip = new byte[256];

            for (position = 0; position < pattern.Length; position++)

            {

                skip[pattern[position]] = (byte)(pattern.Length - position - 1);

            }



            for (position = start; position <= data.Length - pattern.Length; )

            {

                int j;

                // The pattern is compared right to left, so j ends at the mismatched index, or at
                // -1 on a full match.
                for (j = pattern.Length - 1;

                  j >= 0 && pattern[j] == data[position + j];

                  j--) { }



                if (j < 0) return position;



                // The shift aligns the mismatched data byte with its last occurrence in the
                // pattern, with a minimum of 1. For example, pattern abc mismatching at j = 2 on
                // byte a (skip 2) moves 2 - 3 + 1 + 2 = 2.
                position += Math.Max(skip[data[position + j]] - pattern.Length + 1 + j, 1);

            }

            return -1;

        }

        /// <summary>
        /// Compares length bytes from the two offsets and stops at the first difference; a length
        /// of 0 returns true.
        /// </summary>
        internal static bool SplitDockingPane(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
        {

            bool equal = true;

            for (int i = 0; i < length; i++)
            {

                if (first[firstOffset + i] != second[secondOffset + i])
                {

                    equal = false;

                    break;

                }

            }
            return equal;
        }

        /// <summary>
        /// PDF whitespace: NUL, tab, line feed, form feed, carriage return and space.
        /// </summary>
        internal static bool IncreaseXmlFile(int value) 
        {
            return value == 0x00 || value == 0x09 || value == 0x0A || value == 0x0C || value == 0x0D || value == 0x20;
        }

        /// <summary>
        /// PDF delimiters ( ) &lt; &gt; [ ] { } and /; the name encoder checks % separately.
        /// </summary>
        internal static bool NavigateSelection(int value)
        {
            return value == 0x28 || value == 0x29 || value == 0x3C || value == 0x3E || value == 0x5B || value == 0x5D || value == 0x7B || value == 0x7D || value == 0x2F;
        }

        internal static string GenerateTreeNode(string name)
        {
            return GenerateTreeNode(name, false);
        }

        /// <summary>
        /// Escapes the UTF-8 bytes of name using the format from ProjectList.DeployAspect(44584).
        /// Escaped bytes are delimiters, whitespace, bytes above 0x7F, # and %; other bytes are
        /// appended as characters. With hasPrefix the first byte is dropped and the builder starts
        /// with ProjectList.DeployAspect(42022).
        /// </summary>
        internal static string GenerateTreeNode(string name, bool hasPrefix)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(hasPrefix ? ProjectList.DeployAspect(42022) : "");
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
            for (int i = hasPrefix ? 1 : 0; i < bytes.Length; i++)
            {
                if (NavigateSelection(bytes[i]) || IncreaseXmlFile(bytes[i]) || bytes[i] > 0x7F || bytes[i] == 0x23 || bytes[i] == 0x25)
                {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ProjectList.DeployAspect(44584), bytes[i]);
                }
                else
                {
                    builder.Append((char)bytes[i]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Turns # followed by two hex digits into the char with that code; for example, A#20B
        /// becomes A B. A # without two parsable digits is kept, and null gives an empty string.
        /// </summary>
        internal static string OrderStub(string name)
        {
            if (name == null)
            {
                return "";
            } 
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '#')
                {
                    if (i + 2 < name.Length)
                    {
                        int code;
                        if (int.TryParse(name.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code))
                        {
                            builder.Append((char)code);
                            i += 2;
                        }
                        else
                        {
                            builder.Append(name[i]);
                        }
                    }
                    else
                    {
                        builder.Append(name[i]);
                    }
                }
                else
                {
                    builder.Append(name[i]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Writes the first 32 bytes directly, then copies the filled prefix forward in blocks that
        /// double each time (32, 64, 128 and so on), so large buffers need few copies.
        /// </summary>
        internal static void HideBuilder(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int i = 0;
            int end = Math.Min(blockSize, buffer.Length);
            while (i < end)
            {
                buffer[i++] = value;
            }
            end = buffer.Length;
            while (i < end)
            {
                System.Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(blockSize, end - i));
                i += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Returns length bytes from the cryptographic random generator, which is disposed after
        /// the single call.
        /// </summary>
        internal static byte[] ListProject(int length)
        {
            byte[] bytes = new byte[length];
            using (System.Security.Cryptography.RNGCryptoServiceProvider random = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                random.GetBytes(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Seeds System.Random from memory in use plus the current ticks and the tick count; the
        /// cast keeps only the low 32 bits of that sum.
        /// </summary>
        internal static string FormatBookmark(int length)
        {
            System.Random random = new System.Random((int)(System.GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < length; i++)
            {
                builder.Append(randomChars[random.Next(62)]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character of value and parses the rest as a TEnum name. IsDefined is
        /// case-sensitive, so only an exact name is accepted; any other input, including one
        /// character or less, yields defaultValue.
        /// </summary>
        internal static TEnum SaveNode<TEnum>(string value, TEnum defaultValue)
        {
            TEnum result = defaultValue;
            if (value.Length > 1)
            {
                value = value.Substring(1);
                if (Enum.IsDefined(typeof(TEnum), value))
                {
                    result = (TEnum)Enum.Parse(typeof(TEnum), value, true);
                }
            }
            return result;
        }
    }
}

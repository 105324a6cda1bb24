/*
 * Byte and string helpers. They find a byte pattern in a buffer, compare byte ranges and sort
 * single bytes into whitespace or delimiter sets. They also escape names into a hex form and
 * decode '#'-hex sequences back, fill a buffer with one value, make random bytes or strings, and
 * map a name to an enum member after dropping its first character. Several members take strings
 * from the TemplateDesigner table: a prefix, a format string and the random character set. The
 * first use of this class therefore runs TemplateDesigner's static constructor, which loads the
 * embedded resource.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using System.Text;

    /// <summary>
    /// Helper functions.
    /// </summary>
    internal class OptionsQueue
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="OptionsQueue"/> class from being created.
        /// </summary>
        private OptionsQueue()
        {
        }

        /// <summary>
        /// The characters used for random strings.
        /// </summary>
        private static string characterSet = TemplateDesigner.AllocateStore(19);

        /// <summary>
        /// Searchs the pattern using Boyer-Moore algorithm.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pattern">The pattern.</param>
        /// <returns></returns>
        internal static int AllocateStore(byte[] buffer, int startIndex, byte[] pattern)
        {
            int position;
            int patternIndex;

            patternIndex = 0;
            byte[] shiftTable;
            int patternLength;

            // For each pattern byte, the table records how far its last occurrence sits from the
            // pattern's end, because later occurrences overwrite earlier ones. Bytes not in the
            // pattern keep 0, and each value is stored as a byte.
            shiftTable = new byte[256];
            patternIndex = 0;
            patternLength = pattern.Length;
            for (; patternIndex < patternLength; patternIndex++)
            {
                shiftTable[pattern[patternIndex]] = (byte)(pattern.Length - patternIndex - 1);
            }
            position = startIndex;

            // The loop runs only while the whole pattern still fits at position. An empty pattern
            // matches at startIndex straight away, since matchIndex starts at -1.
            while (position <= buffer.Length - pattern.Length)
            {
                int matchIndex;

                matchIndex = pattern.Length - 1;
                // Compares from the pattern's last byte backwards and stops at the first mismatch.
                while ((matchIndex >= 0) && pattern[matchIndex] == buffer[position + matchIndex])
                {
                    matchIndex--;
                }

                if (matchIndex < 0)
                {
                    return position;
                }

                // Shifts so that the mismatched buffer byte lines up with its last occurrence in
                // the pattern, and always by at least 1. For example, with pattern "abc" (a=2,
                // b=1, c=0) and a mismatch at matchIndex 2 on buffer byte 'a', the shift is
                // 2-3+1+2 = 2. An absent byte there gives 0, which is raised to 1.
                position += Math.Max(shiftTable[buffer[position + matchIndex]] - pattern.Length + 1 + matchIndex, 1);
            }

            // -1 means no alignment from startIndex onward matched.
            return -1;
        }
        /// <summary>
        /// Compares the specified buffers.
        /// </summary>
        /// <param name="first">The buff1.</param>
        /// <param name="firstIndex">The buff1 index.</param>
        /// <param name="second">The buff2.</param>
        /// <param name="secondIndex">The buff2 index.</param>
        /// <param name="length">The compare length.</param>
        /// <returns></returns>
        internal static bool BuildPlugin(byte[] first, int firstIndex, byte[] second, int secondIndex, int length)
        {
            bool result = true;

            // A length of 0 returns true. The loop stops at the first differing byte, and indexes
            // beyond either array make the indexing throw.
            for (int offset = 0; offset < length; offset++)
            {
                if (first[firstIndex + offset] != second[secondIndex + offset])
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the stop.
        /// </summary>
        /// <param name="value">The cb.</param>
        /// <returns></returns>
        internal static bool CloseTemplate(int value)
        {
            // Only these six codes count. Any other control character returns false.
            if (value == '\x0000' || // 0x00 = [NUL] Special Char.
                value == '\x0009' || // 0x09 = [HT] Horizontal Tab.
                value == '\x000a' || // 0x0A = [LF] Line Feed.
                value == '\x000c' || // 0x0C = [FF] Form Feed.
                value == '\x000d' || // 0x0D = [CR] Carrige Return.
                value == '\x0020')   // 0x20 = [SP] Space.
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the stop.
        /// </summary>
        /// <param name="value">The cb.</param>
        /// <returns></returns>
        internal static bool ChangeStub(int value)
        {
            // True for these nine delimiter characters. '#' and '%' are not in the set, so
            // ChangePane tests them separately.
            switch (value)
            {
                case '\x0028': //(
                case '\x0029': //)
                case '\x003c': //<
                case '\x003e': //>
                case '\x005b': //[
                case '\x005d': //]
                case '\x007b': //{
                case '\x007d': //}
                case '\x002f': ///
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Prepares the name.
        /// </summary>
        /// <param name="name">The objName.</param>
        /// <returns></returns>
        internal static string ChangePane(string name)
        {
            // Same escaping with no prefix, so the first byte is kept.
            return OptionsQueue.ChangePane(name, false);
        }


        /// <summary>
        /// When addPrefix is true, the result starts with table entry 1 and byte 0 of the encoded
        /// name is skipped. The prefix takes the place of the name's first character.
        /// </summary>
        internal static string ChangePane(string name, bool addPrefix)
        {
            System.Text.StringBuilder result;

            result = new System.Text.StringBuilder((addPrefix == true) ? TemplateDesigner.AllocateStore(1) : "");
            byte[] bytes;
            int position;

            // Encoding to UTF-8 first turns each non-ASCII character into several bytes above 127,
            // and each of those is escaped on its own.
            bytes = System.Text.Encoding.UTF8.GetBytes(name);

            for (position = (addPrefix == true) ? 1 : 0; position < bytes.Length; position++)
            {
                // Escapes delimiters, whitespace, non-ASCII bytes, '#' and '%'. Each goes through
                // the format string at table entry 4, with the byte value as its argument.
                if (OptionsQueue.ChangeStub(bytes[position]) == true ||
                    OptionsQueue.CloseTemplate(bytes[position]) == true ||
                    bytes[position] > 127 ||
                    (bytes[position] == '\x0023' || bytes[position] == '\x0025'))
                {
                    result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                                                    TemplateDesigner.AllocateStore(4), bytes[position]);
                }
                else
                {
                    // Plain ASCII bytes map one-to-one onto chars.
                    result.Append((char)bytes[position]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Cleans the name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal static string SearchBookmark(string name)
        {
            // Null returns an empty string rather than throwing.
            if (name == null)
            {
                return "";
            }

            System.Text.StringBuilder result = new System.Text.StringBuilder();

            for (int position = 0; position < name.Length; position++)
            {
                // A '#' needs at least two characters after it to be decoded. For example, "A#20B"
                // becomes "A B": 0x20 is appended as a space and position skips the two digits.
                if (name[position] == '#' && (position + 2 < name.Length))
                {
                    int code;
                    if (int.TryParse(name.Substring(position + 1, 2), System.Globalization.NumberStyles.HexNumber,
                                        System.Globalization.CultureInfo.InvariantCulture, out code))
                    {
                        result.Append((char)code);
                        position += 2;
                        continue;
                    }
                    else
                    {
                        // On a failed hex parse, only the '#' is copied. The two characters after
                        // it are handled on later passes.
                        result.Append(name[position]);
                        continue;
                    }
                }

                result.Append(name[position]);
            }

            return result.ToString();
        }

        /// <summary>
        /// Erases the buffer.
        /// </summary>
        /// <param name="buffer">The buff.</param>
        /// <param name="value">The value.</param>
        internal static void DeleteDirectory(byte[] buffer, byte value)
        {
            // Fills the buffer in two phases. Up to 32 bytes are written one at a time, then the
            // filled prefix is copied forward in blocks that double in size.
            int blockSize = 32;
            int position = 0;
            int limit = Math.Min(blockSize, buffer.Length);

            while (position < limit)
            {
                buffer[position++] = value;
            }

            limit = buffer.Length;

            while (position < limit)
            {
                // The source is always the already-filled start, which is as long as position, so
                // each copy is valid. For a 100-byte buffer, bytes 0–31 are set directly, then 32
                // bytes are copied to 32, then min(64, 36) = 36 bytes are copied to 64.
                Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, limit - position));
                position += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Generates random array of bytes
        /// </summary>
        /// <param name="length">The length.</param>
        /// <returns></returns>
        internal static byte[] SortProject(int length)
        {
            // Filled from the platform's cryptographic generator. A length of 0 yields an empty
            // array.
            byte[] bytes = new byte[length];
            using (System.Security.Cryptography.RandomNumberGenerator generator = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Generates a random string.
        /// </summary>
        /// <param name="length">The length of generating string.</param>
        /// <returns>The random string.</returns>
        internal static string ProcessSelection(int length)
        {
            Random random;
            StringBuilder result;
            int index;
            index = 0;

            // A new Random is built on each call, seeded from the sum of memory in use, the clock
            // ticks and the tick count.
            random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
            result = new StringBuilder();

            for (index = 0; index < length; index++)
            {
                // Next(62) yields indexes 0–61, so characterSet must hold at least 62 characters.
                result.Append(OptionsQueue.characterSet[random.Next(62)]);
            }

            return result.ToString();
        }

        /// <summary>
        /// Drops the first character of name and returns the matching member of enum T. If name has
        /// one character or fewer, or no member matches, defaultValue is returned.
        /// </summary>
        internal static T CleanDisk<T>(string name, T defaultValue)
        {
            //get rid of '/' prefix
            T result;
            result = defaultValue;

            if (name.Length > 1)
            {
                name = name.Substring(1);
                // IsDefined matches names case-sensitively, so only exact-case names reach Parse,
                // even though Parse is asked to ignore case.
                if (Enum.IsDefined(typeof(T), name))
                {
                    result = (T)Enum.Parse(typeof(T), name, true);
                }
            }

            return result;
        }
    }
}

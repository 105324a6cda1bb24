/*
 * Stateless byte and string helpers for the PDF code. They cover pattern search and ranged
 * comparison over byte arrays, the PDF whitespace and delimiter tests that the escaping routine
 * reuses, hex escaping of names and its reverse, fast buffer filling, and cryptographic random
 * data. The only shared state is randomCharacters, read from the TemplateDesigner string table on
 * first use of the class, which also makes that table load.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Допоміжні методи.
    /// </summary>
    internal class SolutionInvoker
    {
        /// <summary>
        /// Private constructor: the class only groups static methods.
        /// </summary>
        private SolutionInvoker()
        {
        }

        // Набір символів для випадкових рядків.
        private static string randomCharacters = TemplateDesigner.OpenNode(0x13);

        /// <summary>
        /// Пошук.
        /// </summary>
        /// <param name="trackingID">Масив, у якому шукати.</param>
        /// <param name="notation">Початкова позиція.</param>
        /// <param name="buffer">Шаблон.</param>
        /// <returns>Індекс знайденого збігу.</returns>
        internal static int OpenNode(byte[] trackingID, int notation, byte[] buffer)
        {
            // Horspool-style search for the pattern buffer in trackingID, starting at index
            // notation; returns the first match index or -1. An empty pattern matches at notation
            // itself when notation <= trackingID.Length.
            int position = 0;

            // jump[b] is the distance from the last occurrence of byte b in the pattern to the
            // pattern's end, since later positions overwrite earlier ones; bytes absent from the
            // pattern keep 0. For "abc": a = 2, b = 1, c = 0.
            byte[] jump = new byte[256];
            position = 0;
            for (; position < buffer.Length; position++)
            {
                jump[buffer[position]] = (byte)(buffer.Length - position - 1);
            }

            position = notation;
            // Each window is compared right to left; pos ends at the first mismatching index, or
            // at -1 on a full match.
            while (position <= trackingID.Length - buffer.Length)
            {
                var pos = buffer.Length - 1;
                for (; pos >= 0 && buffer[pos] == trackingID[position + pos]; pos--)
                {
                }

                if (pos < 0)
                {
                    return position;
                }

                // The shift lines the mismatched text byte up with its last occurrence in the
                // pattern and is never less than 1. Searching "abc" in "xxabc": at position 0, 'c'
                // meets 'a' at pos 2, the shift is 2 - 3 + 1 + 2 = 2, and position 2 then matches.
                position += Math.Max(jump[trackingID[position + pos]] - buffer.Length + 1 + pos, 1);
            }

            return -1;
        }

        /// <summary>
        /// Порівняти два масиви для еквівалентності.
        /// </summary>
        /// <param name="program">Перший масив.</param>
        /// <param name="port">Зсув у першому масиві.</param>
        /// <param name="connection">Другий масив.</param>
        /// <param name="independent">Зсув у другому масиві.</param>
        /// <param name="stream">Кількість байтів.</param>
        /// <returns>Результат порівняння.</returns>
        internal static bool NavigateMenuItem(byte[] program, int port, byte[] connection, int independent, int stream)
        {
            // Compares stream bytes starting at program[port] and connection[independent]; a count
            // of 0 returns true, and indexes past either array's end throw.
            bool isMatch = true;
            for (int position = 0; position < stream; position++)
            {
                if (program[port + position] != connection[independent + position])
                {
                    isMatch = false;
                    break;
                }
            }

            return isMatch;
        }

        /// <summary>
        /// Перевіряє, чи є символ пробільним.
        /// </summary>
        /// <param name="character">Символ.</param>
        /// <returns>Результат перевірки.</returns>
        internal static bool OrderMenuItem(int character)
        {
            // The six PDF whitespace bytes: space, LF, CR, tab, NUL and form feed. -1 (end of
            // stream) is not whitespace, which lets skip loops stop.
            return character == 0x20 || character == 0x0A || character == 0x0D || character == 0x09 || character == 0x00 || character == 0x0C;
        }

        /// <summary>
        /// Перевіряє, чи є символ роздільником.
        /// </summary>
        /// <param name="character">Символ.</param>
        /// <returns>Результат перевірки.</returns>
        internal static bool QuoteSolution(int character)
        {
            // PDF delimiters except '%', which callers test separately.
            return
                character == '(' ||
                character == ')' ||
                character == '<' ||
                character == '>' ||
                character == '[' ||
                character == ']' ||
                character == '{' ||
                character == '}' ||
                character == '/';
        }

        /// <summary>
        /// Екранування рядка.
        /// </summary>
        /// <param name="stroke">Рядок.</param>
        /// <returns>Тіло, що відображається.</returns>
        internal static string ExtractDisk(string stroke)
        {
            return ExtractDisk(stroke, false);
        }

        /// <summary>
        /// Екранування рядка.
        /// </summary>
        /// <param name="stroke">Рядок.</param>
        /// <param name="addEscapeDelemiter">Ввімкнути або вимкнути роздільник відображення.</param>
        /// <returns>Тіло, що відображається.</returns>
        internal static string ExtractDisk(string stroke, bool addEscapeDelemiter)
        {
            // With addEscapeDelemiter the output starts with string-table entry 1, and the first
            // UTF-8 byte of stroke is skipped, so that prefix takes the place of the first byte.
            StringBuilder buffer = new StringBuilder(addEscapeDelemiter ? TemplateDesigner.OpenNode(1) : "");
            // Escaping works on UTF-8 bytes, so a non-ASCII character becomes one escape per byte.
            byte[] characters = Encoding.UTF8.GetBytes(stroke);
            for (int i = addEscapeDelemiter ? 1 : 0; i < characters.Length; i++)
            {
                // Delimiters, whitespace, bytes above 0x7F, '#' and '%' go through format string
                // entry 4 with the byte as argument; any other byte is copied as an ASCII char.
                if (QuoteSolution(characters[i]) ||
                    OrderMenuItem(characters[i]) ||
                    characters[i] > 0x7F ||
                    characters[i] == 0x23 || // #
                    characters[i] == 0x25) // %
                {
                    buffer.AppendFormat(CultureInfo.InvariantCulture, TemplateDesigner.OpenNode(4), characters[i]);
                }
                else
                {
                    buffer.Append((char)characters[i]);
                }
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Дешифрування рядка.
        /// </summary>
        /// <param name="stroke">Текст.</param>
        /// <returns>Декодований рядок.</returns>
        internal static string EnableMenu(string stroke)
        {
            // Null gives an empty string instead of throwing.
            if (stroke == null)
            {
                return "";
            }

            StringBuilder buffer = new StringBuilder();
            for (int pos = 0; pos < stroke.Length; pos++)
            {
                if (stroke[pos] == '#')
                {
                    // A '#' with two characters after it that parse as hex becomes one char with
                    // that code, so "A#20B" gives "A B". A '#' too close to the end, or followed
                    // by non-hex text, is kept as is. NumberStyles.HexNumber also accepts leading
                    // or trailing white space within the two characters.
                    if (pos + 2 < stroke.Length)
                    {
                        string hex = stroke.Substring(pos + 1, 2);
                        int code;
                        if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        {
                            buffer.Append((char)code);
                            // Skips the two digits; the loop's own increment then moves past the
                            // second one.
                            pos += 2;
                        }
                        else
                        {
                            buffer.Append(stroke[pos]);
                        }
                    }
                    else
                    {
                        buffer.Append(stroke[pos]);
                    }
                }
                else
                {
                    buffer.Append(stroke[pos]);
                }
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Заповнює буфер значенням.
        /// </summary>
        /// <param name="buffer">Буфер.</param>
        /// <param name="value">Значення.</param>
        internal static void RebuildToolbar(byte[] buffer, byte value)
        {
            // The first 32 bytes are set one by one, and then the filled prefix is doubled with
            // Buffer.BlockCopy. initiationCount equals blockSize at each copy, so the source [0,
            // blockSize) is already filled and never overlaps the target.
            int blockSize = 32;
            int initiationCount = 0;
            int loopCount = 0;

            loopCount = Math.Min(blockSize, buffer.Length);
            while (initiationCount < loopCount)
            {
                buffer[initiationCount++] = value;
            }

            loopCount = buffer.Length;
            while (initiationCount < loopCount)
            {
                // For 100 bytes: 32 are set directly, a copy of 32 reaches 64, then min(64, 36) =
                // 36 finishes; the counter overshoots to 128, which ends the loop.
                Buffer.BlockCopy(buffer, 0, buffer, initiationCount, Math.Min(blockSize, loopCount - initiationCount));
                initiationCount += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Створює буфер випадкових байтів.
        /// </summary>
        /// <param name="size">Розмір.</param>
        /// <returns>Буфер.</returns>
        internal static byte[] NavigateRegistry(int size)
        {
            // Filled by the platform cryptographic generator; size 0 gives an empty array, and a
            // negative size throws on allocation.
            byte[] buffer = new byte[size];
            using (RandomNumberGenerator randomGenerator = RandomNumberGenerator.Create())
            {
                randomGenerator.GetBytes(buffer);
            }

            return buffer;
        }

        /// <summary>
        /// Створіть випадковий рядок.
        /// </summary>
        /// <param name="size">Розмір.</param>
        /// <returns>Рядок.</returns>
        internal static string RemoveStream(int size)
        {
            const int characterCount = 62;
            // 256 / 62 = 4, so the limit is 248. Bytes 248 to 255 are drawn again, leaving exactly
            // four source values for each remainder 0 to 61, so every index into randomCharacters
            // is equally likely.
            const int randomLimit = (256 / characterCount) * characterCount;
            StringBuilder buffer = new StringBuilder();
            byte[] randomByte = new byte[1];
            using (RandomNumberGenerator randomGenerator = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < size; i++)
                {
                    do
                    {
                        randomGenerator.GetBytes(randomByte);
                    } while (randomByte[0] >= randomLimit);

                    buffer.Append(randomCharacters[randomByte[0] % characterCount]);
                }
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Розбирає значення переліку з рядка без першого символу.
        /// </summary>
        /// <typeparam name="TEnum">Тип переліку.</typeparam>
        /// <param name="s">Рядок.</param>
        /// <param name="description">Значення за замовчуванням.</param>
        /// <returns>Значення переліку.</returns>
        internal static TEnum SplitTextFile<TEnum>(string s, TEnum description)
        {
            // Drops the first character before parsing, so "XFoo" is looked up as "Foo". Strings
            // of length 0 or 1, and names not defined in TEnum, return description; a null s
            // throws on s.Length. Enum.IsDefined is case-sensitive, so only exact-case names reach
            // Enum.Parse.
            var notation = description;
            if (s.Length > 1)
            {
                s = s.Substring(1);
                if (Enum.IsDefined(typeof(TEnum), s))
                {
                    notation = (TEnum)Enum.Parse(typeof(TEnum), s, true);
                }
            }

            return notation;
        }
    }
}

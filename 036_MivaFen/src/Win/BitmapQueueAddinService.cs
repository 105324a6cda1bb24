/*
 * Single-byte encoding that maps bytes and characters through two parallel tables, where
 * characterMap[i] pairs with byteCodes[i]. The subclasses shown fill both tables in their
 * constructors. ConnectPane can splice replacement text into characterMap, and each encode or
 * decode step finds a position in one table and reads the other.
 */
using System;
using System.Linq;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the BitmapQueueAddinService.
    /// </summary>
    internal class BitmapQueueAddinService : PdfEncoding
    {
        /// <summary>
        /// Characters by position; position i pairs with byteCodes[i].
        /// </summary>
        protected string characterMap;
        protected byte[] byteCodes;

        /// <summary>
        /// Initializes a new instance of <see cref="BitmapQueueAddinService"/>.
        /// </summary>
        internal BitmapQueueAddinService()
        {
            // One slot per byte value, all zero until a subclass fills them.
            byteCodes = new byte[256];
        }

        /// <inheritdoc />
        internal override void ConnectPane(int code, string text)
        {
            // Takes the first position holding this byte; -1 leaves the map unchanged.
            var index = Array.IndexOf(byteCodes, (byte)code);
            if (index != -1)
            {
                var s1 = characterMap.Substring(0, index);
                var s2 = characterMap.Substring(index + 1);
                // Swaps the one character at index for text; text of another length shifts every
                // later character's position.
                characterMap = s1 + text + s2;
            }
        }

        /// <inheritdoc />
        internal override int FormatConfig(char character) => characterMap.IndexOf(character);

        /// <inheritdoc />
        internal override char[] EditNetwork(int code)
        {
            var index = Array.IndexOf(byteCodes, (byte)code);
            // With identity byteCodes, code 65 reads characterMap[65].
            return new char[] { characterMap[index] };
        }

        /// <inheritdoc />
        internal override byte[] ChangeIcon(string text)
        {
            if (text == null)
                return null;

            var bytes = new byte[text.Length];

            for (int i = 0; i < text.Length; i++)
            {
                var currentIndex = characterMap.IndexOf(text[i]);
                // A character absent from the map falls back to its own value, or to 32 (space)
                // above 0xFF: absent 'A' gives 0x41, absent U+4E2D gives 32.
                bytes[i] = currentIndex < 0 ? ((text[i] > 0xFF) ? (byte)32 : (byte)text[i]) : byteCodes[currentIndex];
            }
            return bytes;
        }

        /// <inheritdoc />
        internal override int ChangeIcon(string text, byte[] buffer)
        {
            if (string.IsNullOrEmpty(text))
                return 0;

            // Writes at most buffer.Length bytes and returns how many; extra text is dropped.
            int length = Math.Min(text.Length, buffer.Length);

            for (int i = 0; i < length; ++i)
            {
                int currentIndex = characterMap.IndexOf(text[i]);
                buffer[i] = currentIndex < 0 ? ((text[i] > 0xFF) ? (byte)32 : (byte)text[i]) : byteCodes[currentIndex];
            }

            return length;
        }

        /// <inheritdoc />
        internal override string Unregister(byte[] data, int offset, int count)
        {
            if (data == null)
                return null;

            var characters = new char[count];

            // Decodes data[offset] through data[offset+count-1] into characters[0] through
            // characters[count-1].
            for (int index = offset; index < offset + count; index++)
            {
                var currentIndex = Array.IndexOf(byteCodes, data[index]);
                characters[index - offset] = characterMap[currentIndex];
            }
            return new string(characters);
        }
    }
}

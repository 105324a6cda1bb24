/*
 * Loads a byte table from an embedded resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings from it by byte offset.
 */
using System;
using System.Reflection;
using System.IO;
using System.Text;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Internal string class.
    /// </summary>
    internal class StringTable
    {
        internal static byte[] data;

        /// <summary>
        /// Initializes the class.
        /// </summary>
        static StringTable()
        {
            if (null == StringTable.data)
            {
                // The Base64 literal is decoded as UTF-8 to form the manifest resource name passed
                // to the assembly lookup.
                string s = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                byte[] bytes = Convert.FromBase64String(s);
                s = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream iStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                StringTable.data = ResourceDecoder.Decode(97, iStream);
            }
        }

        /// <summary>
        /// Returns string.
        /// </summary>
        /// <param name="position">String position.</param>
        /// <returns>String.</returns>
        internal static string GetString(int position)
        {
            int length = 0;
            // The top bits of the prefix choose its size: a clear high bit means one byte holding
            // up to 127, bits 10 mean a two-byte 14-bit length, and bits 11 mean a four-byte
            // 30-bit length. For example, 0x81 0x04 gives 260.
            if ((StringTable.data[position] & 0x80) == 0)
            {
                length = StringTable.data[position];
                position++;
            }
            else if ((StringTable.data[position] & 0x40) == 0)
            {
                length = (StringTable.data[position] & ~0x80) << 8;
                length |= StringTable.data[position + 1];
                position = position + 2;
            }
            else
            {
                length = (StringTable.data[position] & ~0xC0) << 24;
                length |= StringTable.data[position + 1] << 16;
                length |= StringTable.data[position + 2] << 8;
                length |= StringTable.data[position + 3];
                position = position + 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, not characters, so 260 bytes decode as 130 UTF-16
            // little-endian characters.
            string s = Encoding.Unicode.GetString(StringTable.data, position, length);
            return s;
        }
    }
}

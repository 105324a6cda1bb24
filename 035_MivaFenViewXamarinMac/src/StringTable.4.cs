/*
 * Loads a byte table once, in the static constructor, from an embedded manifest resource read
 * through ResourceDecoder. Strings are served from that table by byte offset.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.IO;
    using System.Text;
    using System.Reflection;

    internal class StringTable
    {
        internal static byte[] data;

        public StringTable()
        {
        }

        static StringTable()
        {
            if (StringTable.data == null)
            {
                string resource = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                byte[] base64 = Convert.FromBase64String(resource);
                resource = Encoding.UTF8.GetString(base64, 0, (int)base64.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
                StringTable.data = ResourceDecoder.ReadResourceData(97L, manifestResourceStream);
            }
        }

        /// <summary>
        /// Each entry is a length prefix followed by that many bytes of UTF-16 little-endian text.
        /// A clear top bit means a one-byte length from 0 to 127. Top bits 10 mean a 14-bit length
        /// over two bytes, and top bits 11 mean a 30-bit length over four bytes. Example: prefix
        /// bytes 0x80 0x0A give length 10, so five characters are read starting two bytes later.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((StringTable.data[offset] & 128) == 0)
            {
                length = StringTable.data[offset];
                offset++;
            }
            else if ((StringTable.data[offset] & 64) == 0)
            {
                length = (StringTable.data[offset] & 127) << 8;
                length |= StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.data[offset] & 63) << 24;
                length |= StringTable.data[offset + 1] << 16;
                length |= StringTable.data[offset + 2] << 8;
                length |= StringTable.data[offset + 3];
                offset += 4;
            }
            // A zero length returns an empty string without reading past the prefix.
            if (length < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(StringTable.data, offset, length);
            return text;
        }
    }
}

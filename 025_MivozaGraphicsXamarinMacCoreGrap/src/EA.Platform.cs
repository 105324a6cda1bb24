/*
 * Loads a manifest resource once, passes it through ResourceDecoder, and keeps the bytes in a
 * shared static buffer. GetString then reads length-prefixed UTF-16 strings from that buffer at a
 * given byte offset.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class StringTable
    {
        internal static byte[] data;

        /// <summary>
        /// Runs before the class is first used. The resource name is Base64 text that is turned
        /// back into a UTF-8 string before the lookup.
        /// </summary>
        static StringTable()
        {
            if (data == null)
            {
                var resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97, resourceStream);
            }
        }

        internal static string GetString(int offset)
        {
            var length = 0;
            // The top bits of the first byte set the prefix size: 0xxxxxxx is a 7-bit length in
            // one byte, 10xxxxxx a 14-bit length in two bytes, and 11xxxxxx a 30-bit length in
            // four bytes, all big-endian.
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset] & ~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & ~0xC0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // Length counts bytes, not characters: the prefix 0x81 0x02 gives 258 bytes, read as
            // 129 UTF-16 characters.
            var text = System.Text.Encoding.Unicode.GetString(data, offset, length);
            return text;
        }
    }
}

/*
 * Loads one manifest resource in the static constructor, decodes it with ResourceDecoder, and
 * serves length-prefixed UTF-16 strings from it by byte offset. The resource name is stored as
 * Base64 of its UTF-8 text and is converted before the lookup.
 */
using System;
using System.Text;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Win.Skia
{
    class StringTable
    {
        internal static readonly byte[] data;
        static StringTable()
        {
            if (data == null)
            {
                var resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().
                    GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(
                97, resourceStream);
            }
        }
        public StringTable() { }
        /// <summary>
        /// The top bits of the prefix give its size: 0 means one byte holding a length of 0–127, 10
        /// means a 14-bit length over two bytes, and 11 means a 30-bit length over four bytes. The
        /// length counts bytes, so 0x81 0x02 gives 258 bytes, which is 129 characters. Results are
        /// interned so repeated lookups share one instance.
        /// </summary>
        internal static string GetString(int offset)
        {
            var length = 0;
            if ((data[offset] & 0x80) == 0x00)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0x00)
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
            var text = Encoding.Unicode.GetString(data, offset, length);
            return (string.Intern(text));
        }
    }
}

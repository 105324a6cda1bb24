/*
 * Loads a packed string table once, from an embedded resource whose name is stored Base64-encoded
 * and whose bytes pass through ResourceDecoder. Strings are returned by their byte offset in that
 * table.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class StringTable
    {
        internal static byte[] data;

        static StringTable()
        {
            if (data == null)
            {
                var resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";

                var nameBytes = Convert.FromBase64String(resourceName);

                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                data = ResourceDecoder.Decode(97L, resourceStream);
            }
        }

        public StringTable()
        {
        }

        /// <summary>
        /// The first byte picks the length prefix: a clear high bit means one byte (0–127), top
        /// bits 10 mean 14 bits over two bytes, and top bits 11 mean 30 bits over four bytes. The
        /// length counts bytes of UTF-16LE text, so the prefix 0x81 0x02 gives 258 bytes, which is
        /// 129 characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            var length = 0;

            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];

                offset = offset + 1;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset] & ~0x80) << 8;

                length |= data[offset + 1];

                offset = offset + 2;
            }
            else
            {
                length = (data[offset] & ~0xc0) << 24;

                length |= data[offset + 1] << 16;

                length |= data[offset + 2] << 8;

                length |= data[offset + 3];

                offset = offset + 4;
            }

            if (length < 1)
                return string.Empty;

            var text = Encoding.Unicode.GetString(data, offset, length);

            return text;
        }
    }
}

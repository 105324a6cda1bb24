/*
 * Holds a string pool loaded once, in the static constructor, from an embedded resource whose name
 * is stored Base64-encoded and whose bytes pass through ResourceDecoder.ReadData. GetString then
 * reads a length-prefixed UTF-16 string at a given byte offset in that pool.
 */
#region

using System;
using System.IO;
using System.Reflection;
using System.Text;

#endregion

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class StringTable
    {
        internal static byte[] data;

        static StringTable()
        {
            if (data == null)
            {
                string selector = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                byte[] b = Convert.FromBase64String(selector);
                selector = Encoding.UTF8.GetString(b, 0, b.Length);

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(selector);

                data = ResourceDecoder.ReadData(97, stream);
            }
        }

        internal static string GetString(int offset)
        {
            int length = 0;

            // Length prefix: a clear high bit means a one-byte length up to 127; top bits 10 give
            // 14 bits over two bytes, so 0x81 0x02 means 258; top bits 11 give 30 bits over four
            // bytes.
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
                length = (data[offset] & ~0xc0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, not characters: 6 bytes decode as 3 UTF-16 characters.
            string result = Encoding.Unicode.GetString(data, offset, length);

            return result;
        }
    }
}

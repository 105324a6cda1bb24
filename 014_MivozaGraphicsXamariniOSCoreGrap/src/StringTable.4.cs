/*
 * Loads a byte table once from an embedded resource through ResourceDecoder, then reads
 * length-prefixed UTF-16 strings from it by byte offset.
 */
using System;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class StringTable
    {
        internal static byte[] data;

        /// <summary>
        /// Runs before GetString's first use, so data is filled; the resource name is kept
        /// Base64-encoded and turned back into UTF-8 text first.
        /// </summary>
        static StringTable()
        {
            if (data == null)
            {
                String Value = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] bytes = Convert.FromBase64String(Value);
                Value = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                System.IO.Stream Stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Value);
                data = ResourceDecoder.Decode(97L, Stream);
            }
        }

        internal static String GetString(int offset)
        {
            int lenght = 0;
            // The top bits of the prefix give its size: 0 means one byte (0–127), 10 means two
            // bytes, 11 means four; e.g. 0x81 0x04 gives (1<<8)|4 = 260 bytes, 130 characters.
            if ((data[offset] & 0x80) == 0)
            {
                lenght = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                lenght = (data[offset] & ~0x80) << 8;
                lenght |= data[offset + 1];
                offset += 2;
            }
            else
            {
                lenght = (data[offset] & ~0xC0) << 24;
                lenght |= data[offset + 1] << 16;
                lenght |= data[offset + 2] << 8;
                lenght |= data[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without decoding.
            if (lenght < 1)
            {
                return string.Empty;
            }

            String str = Encoding.Unicode.GetString(data, offset, lenght);
            return str;
        }
    }
}

/*
 * Loads one manifest resource from the executing assembly in the static constructor and decodes it
 * through ResourceDecoder into a shared byte table. GetString then reads length-prefixed UTF-16
 * strings from that table by byte offset.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    class StringTable
    {
        internal static byte[] data;

        static StringTable()
        {
            if (data == null)
            {
                string filename = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                byte[] b = Convert.FromBase64String(filename);
                filename = System.Text.Encoding.UTF8.GetString(b, 0, b.Length);
                Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(filename);
                data = ResourceDecoder.Decode(97L, resourceStream);
            }
        }

        /// <summary>
        /// The prefix width is set by the top bits of its first byte. 0x gives a 1-byte length of
        /// up to 127, 10 gives a 14-bit length over 2 bytes, and 11 gives a 30-bit length over 4
        /// bytes. The length counts bytes, not characters: the prefix 0x81 0x04 gives 0x104 = 260
        /// bytes, so 130 UTF-16 characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;

            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = ((data[offset] & 0x7F) << 8);
                length = length | data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((data[offset] & 0x3F) << 24);
                length = length | (data[offset + 1] << 16);
                length = length | (data[offset + 2] << 8);
                length = length | (data[offset + 3]);
                offset += 4;
            }

            // A zero length returns an empty string without decoding.
            if (length < 1)
            {
                return string.Empty;
            }

            string s = System.Text.Encoding.Unicode.GetString(data, offset, length);

            return s;
        }
    }
}

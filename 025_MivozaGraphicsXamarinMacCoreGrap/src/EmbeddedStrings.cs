/*
 * Loads one manifest resource through ResourceDecoder.ReadData once, in the static constructor,
 * and then serves strings from it by byte offset. Each string is a 1-, 2- or 4-byte big-endian
 * length followed by that many bytes of UTF-16 little-endian text.
 */
#pragma warning disable 1591

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using System;
    using System.IO;
    using System.Text;
    using System.Reflection;

    internal class EmbeddedStrings
    {
        /// <summary>
        /// Shared decoded resource bytes, filled before the first GetString call by the static
        /// constructor.
        /// </summary>
        internal static byte[] data;

        static EmbeddedStrings()
        {
            if (data == null)
            {
                // The resource name is stored Base64-encoded and becomes the lookup name only
                // after decoding its bytes as UTF-8.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                byte[] bytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.ReadData(97, stream);
            }
        }

        /// <summary>
        /// The top two bits of the first byte choose the prefix size: 0x both mean one byte holding
        /// a 7-bit length; 10 means two bytes holding a 14-bit length; 11 means four bytes holding
        /// a 30-bit length. Example: bytes 0x81 0x04 give (0x01 &lt;&lt; 8) | 0x04 = 260 bytes,
        /// which is 130 UTF-16 characters. The length counts bytes, not characters, and a zero
        /// length returns an empty string.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;

            if ((data[offset] & (1 << 7)) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & (1 << 6)) == 0)
            {
                length = (data[offset] & ~(1 << 7)) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & ~((1 << 7) | (1 << 6))) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];

                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            string value = Encoding.Unicode.GetString(data, offset, length);
            return value;
        }
    }
}

#pragma warning restore 1591

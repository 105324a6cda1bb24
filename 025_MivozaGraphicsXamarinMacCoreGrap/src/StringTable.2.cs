/*
 * Loads a string table from an embedded assembly resource once, in the static constructor, and
 * serves length-prefixed UTF-16 strings from it by byte offset.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal class StringTable
    {
        internal static byte[] data;

        static StringTable()
        {
            if (data == null)
            {
                // The resource name is stored as Base64 UTF-8 text and decoded before lookup; the
                // resource bytes then pass through ResourceDecoder.Decode.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97, stream);
            }
        }

        /// <summary>
        /// The length prefix takes 1, 2 or 4 bytes: a clear top bit allows up to 127, top bits 10
        /// give 14 bits, and top bits 11 give 30 bits. The bytes 0x81 0x04 mean 260 bytes, which is
        /// 130 characters.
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

            string text = Encoding.Unicode.GetString(data, offset, length);
            return text;
        }
    }
}

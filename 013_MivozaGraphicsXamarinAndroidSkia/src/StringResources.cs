/*
 * Loads a byte table once from an embedded assembly resource, the first time the type is used, and
 * returns strings stored in it by offset. The resource name is kept as Base64 text and converted
 * to UTF-8 before the lookup. ResourceDecoder then skips the header and undoes any byte inversion.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class StringResources
    {
        internal static byte[] data;

        static StringResources()
        {
            if (data == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97L, stream);
            }
        }

        /// <summary>
        /// Each entry is a length prefix followed by that many bytes of UTF-16 little-endian text.
        /// A first byte below 128 is the length itself; 10xxxxxx starts a 2-byte length and
        /// 11xxxxxx a 4-byte one. Example: 0x06 followed by six bytes gives three characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((data[offset] & 128) == 0)
            {
                length = data[offset];
                offset++;
            } else if ((data[offset] & 64) == 0)
            {
                length = (data[offset] & 127) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & 63) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            string result = System.Text.Encoding.Unicode.GetString(data, offset, length);
            return result;
        }
    }
}

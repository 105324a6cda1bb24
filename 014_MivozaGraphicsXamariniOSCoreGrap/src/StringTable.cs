/*
 * The static constructor loads a manifest resource once through ResourceDecoder. GetString then
 * reads length-prefixed UTF-16 strings from it by byte offset.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class StringTable
    {
        internal static byte[] data;

        static StringTable()
        {
            if (data == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97, resourceStream);
            }
        }

        /// <summary>
        /// Reads the length prefix at offset. A clear top bit means a one-byte length (0..127); the
        /// bits 10 mean a 15-bit length in two bytes; the bits 11 mean a 30-bit length in four
        /// bytes. The length counts bytes, so a prefix of 0x06 gives three UTF-16 characters.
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
                length = (data[offset] & 0x7F) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & 0x3F) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            // A zero length gives an empty string without decoding.
            if (length < 1)
            {
                return string.Empty;
            }

            string text = System.Text.Encoding.Unicode.GetString(data, offset, length);
            return text;
        }
    }
}

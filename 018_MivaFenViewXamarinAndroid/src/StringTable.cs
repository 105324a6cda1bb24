/*
 * Loads one embedded resource on first use and decodes it through ResourceDecoder into a byte
 * table. Strings are then read out of that table as length-prefixed UTF-16 text, located by byte
 * offset.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Provides strings stored in the embedded string table.
    /// </summary>
    internal class StringTable
    {

        static StringTable()
        {
            if (data == null)
            {
                // The resource name is kept in Base64 and turned into UTF-8 text before the
                // manifest lookup.
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] bytes = System.Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97, stream);
            }
        }

        /// <summary>
        /// Returns the string stored at the specified offset.
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        internal static string GetString(int offset)
        {
            int length = 0;
            // The top two bits of the first byte choose the prefix size: a clear top bit gives a
            // one-byte length up to 127, 10 gives a two-byte 14-bit length, and 11 gives a
            // four-byte 30-bit length. For example, 0x81 0x02 gives (0x01 << 8) | 0x02 = 258.
            if (((data[offset] & 128) == 0))
            {
                length = data[offset];
                offset += 1;
            }
            else if (((data[offset] & 64) == 0))
            {
                length = (((data[offset] & ~128) << 8));
                length = (length | data[((offset + 1))]);
                offset += 2;
            }
            else
            {
                length = (((data[offset] & ~192) << 24));
                length = (length | ((data[((offset + 1))] << 16)));
                length = (length | ((data[((offset + 2))] << 8)));
                length = (length | data[((offset + 3))]);
                offset += 4;
            }
            if ((length < 1))
            {
                return string.Empty;
            }
            // The length counts bytes, not characters: Encoding.Unicode reads UTF-16
            // little-endian, so 10 bytes yield 5 characters.
            string result = System.Text.Encoding.Unicode.GetString(data, offset, length);
            return result;
        }

		/// <summary>
		/// Specifies string table data.
		/// </summary>
		internal static byte[] data;
    }
}

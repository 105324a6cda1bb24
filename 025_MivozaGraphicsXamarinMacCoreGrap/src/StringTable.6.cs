/*
 * Serves strings from a byte table that the static constructor loads once from an embedded
 * manifest resource. GetString reads a length prefix at the given offset and decodes the bytes
 * after it as UTF-16 little-endian.
 */
using System;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// Provides access to strings stored in an embedded resource.
    /// </summary>
    /// <exclude/>
    internal class StringTable
    {

        /// <summary>
        /// Gets a string from the string data.
        /// </summary>
        /// <param name="offset">The zero-based offset of the length prefix of the string.</param>
        /// <returns>The string.</returns>
        internal static string GetString(int offset)
        {
            int length = 0;

            // The prefix takes 1, 2 or 4 bytes, chosen by the top bits: a clear high bit gives a
            // one-byte length of 0–127, bits 10 give a 14-bit length in two bytes, and bits 11
            // give a 30-bit length in four bytes. For example, bytes 0x81 0x04 give length 0x104 =
            // 260. The length counts bytes, not characters.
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
                length = length | data[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without decoding anything.
            if (length < 1)
                return string.Empty;

            string result = Encoding.Unicode.GetString(data, offset, length);

            return result;
        }

        static StringTable()
        {
            // Static field initializers run before the static constructor body, so data is still
            // null here when the table is first used.
            if (data == null)
            {
                // The resource name is kept as Base64 and decoded as UTF-8 before the lookup. The
                // stream then goes through AssemblyHelper.GetResourceData, which skips a short
                // header before returning the rest.
                string resourceName =
                "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = AssemblyHelper.GetResourceData(97, stream);
            }
        }

        internal static byte[] data = null;
    }
}

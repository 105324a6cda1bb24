/*
 * Loads an embedded resource once, passes it through ResourceDecoder, and serves length-prefixed
 * UTF-16 strings from the resulting bytes by offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class StringTable
    {
        internal static byte[] data;
        /// <summary>
        /// Runs once before the first use of data, so GetString always reads the decoded resource.
        /// </summary>
        static StringTable()
        {
            if (data == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                byte[] resourceNameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(0x61L, stream);
            }
        }

        /// <summary>
        /// The prefix at offset gives the byte length: high bit clear means one byte (0..127), bits
        /// 10 mean two bytes with 14 length bits, bits 11 mean four bytes with 30 length bits; for
        /// 0x81 0x04 the length is 260 bytes, read as 130 UTF-16 characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;

            if ((StringTable.data[offset] & 0x80) == 0)
            {
                length = StringTable.data[offset];
                offset += 1;
            }
            else if ((StringTable.data[offset] & 0x40) == 0)
            {
                length = ((StringTable.data[offset] & 0x7F) << 8);
                length |= StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((StringTable.data[offset] & 0x3F) << 24);
                length |= (StringTable.data[offset + 1] << 16);
                length |= (StringTable.data[offset + 2] << 8);
                length |= StringTable.data[offset + 3];
                offset += 4;
            }

            if (length < 1) { return string.Empty; }

            string result = Encoding.Unicode.GetString(StringTable.data, offset, length);
            return result;
        }
    }
}

/*
 * Loads a byte table once from an embedded assembly resource and returns length-prefixed UTF-16
 * strings from it by byte offset. The static constructor fills data through
 * ResourceReader.ReadData, so the table is already loaded when GetString first runs.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class StringTable
    {
        internal static byte[] data;
        static StringTable()
        {
            if (StringTable.data == null)
            {
                var resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                var bytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                var str = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                StringTable.data = ResourceReader.ReadData(97L, str);
            }
        }
        /// <summary>
        /// The top two bits of the first byte set the prefix size: 0x gives a 7-bit length in one
        /// byte, 10 gives a 14-bit length in two bytes, and 11 gives a 30-bit length in four bytes,
        /// most significant byte first. For example, bytes 0x81 0x04 give (0x01&lt;&lt;8)|0x04 =
        /// 260, and the text starts two bytes later.
        /// </summary>
        internal static String GetString(Int32 offset)
        {
            Int32 length = 0;
            if ((StringTable.data[offset] & 0x80) == 0)
            {
                length = StringTable.data[offset];
                offset += 1;
            }
            else if ((StringTable.data[offset] & 0x40) == 0)
            {
                length = (StringTable.data[offset] & ~0x80) << 8;
                length |= StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.data[offset] & ~0xC0) << 24;
                length |= (StringTable.data[offset + 1]) << 16;
                length |= (StringTable.data[offset + 2]) << 8;
                length |= StringTable.data[offset + 3];
                offset += 4;
            }

            // The length counts bytes, not characters, so 260 decodes to 130 UTF-16 code units; a
            // zero length returns the empty string.
            if (length < 1) return String.Empty;

            var result = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, length);
            return result;
        }
    }
}

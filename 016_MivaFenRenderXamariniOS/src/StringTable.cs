/*
 * Supplies strings stored in a byte table. The table is loaded once, by the static constructor,
 * from an embedded resource of this assembly, passed through BookmarkSet.OrderServer. GetString
 * reads a length-prefixed UTF-16 string at a given byte position, and PdfHelper takes its
 * templates and character set from it.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class StringTable
    {
        static StringTable() {
            // The resource name is kept Base64-encoded and converted back to text before the
            // manifest lookup.
            if (data == null) {
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uaU9TJA==";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = BookmarkSet.OrderServer(97L, resourceStream);
            }
        }

        internal static byte[] data;

        /// <summary>
        /// offset is a byte position in data where a length prefix starts, not an ordinal. A top
        /// bit of 0 means a 1-byte length of up to 127. A top pair of 10 means a 14-bit big-endian
        /// length in 2 bytes, and 11 means a 30-bit length in 4 bytes. For example, 0x81 0x02 gives
        /// (1&lt;&lt;8)|2 = 258 bytes, which is 129 UTF-16 characters. A length of 0 returns an
        /// empty string.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((StringTable.data[offset] & 0x80) == 0)
            {
                length = StringTable.data[offset];
                offset++;
            }
            else if ((StringTable.data[offset] & 0x40) == 0)
            {
                length = (StringTable.data[offset] & 0x7f) << 8;
                length |= StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.data[offset] & 0x3f) << 24;
                length |= StringTable.data[offset + 1] << 16;
                length |= StringTable.data[offset + 2] << 8;
                length |= StringTable.data[offset + 3];
                offset += 4;
            }
            if (length < 1)
                return string.Empty;
            return System.Text.Encoding.Unicode.GetString(StringTable.data, offset, length);
        }
    }
}

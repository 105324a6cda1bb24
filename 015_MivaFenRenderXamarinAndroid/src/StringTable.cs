/*
 * Loads a byte table from an embedded resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings from it by byte offset. GetString relies on data being filled
 * first.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class StringTable
    {
        internal static byte[] data;

        static StringTable()
        {
            if (data == null)
            {
                string b64 =
                    "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
                byte[] bytes = System.Convert.FromBase64String(b64);
                string mn = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(mn);
                // The resource name is stored Base64-encoded; the stream goes with 97 through
                // PageDictionary.RemoveDevice, whose output is the table.
                data = PageDictionary.RemoveDevice(97L, stream);
            }
        }

        internal static string GetString(int offset)
        {
            int length = 0;

            // The prefix is 1 byte if the top bit is clear (to 127), 2 for top bits 10 (14 bits),
            // 4 for 11 (30 bits); 0x81 0x04 gives 260.
            if ((StringTable.data[offset] & 0x80) == 0)
            {
                length = StringTable.data[offset];
                ++offset;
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
                length |= StringTable.data[offset + 1] << 16;
                length |= StringTable.data[offset + 2] << 8;
                length |= StringTable.data[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return string.Empty;

            // Length counts bytes of little-endian UTF-16, so 260 bytes give 130 characters.
            string result = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, length);

            return result;
        }
    }
}

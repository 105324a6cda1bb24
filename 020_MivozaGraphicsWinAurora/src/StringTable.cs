/*
 * Loads a byte table from an embedded resource and reads length-prefixed UTF-16 strings from it by
 * offset. The resource name is Base64-encoded UTF-8 text, and data is set from that stream through
 * ImageEventArgs.FindComponent.
 */
using System;
using MivaFen;
using System.Text;
using System.Reflection;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class StringTable
    {
        internal static readonly byte[] data;

        static StringTable()
        {
            if (data == null)
            {
                string x = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                byte[] array = Convert.FromBase64String(x);
                x = Encoding.UTF8.GetString(array, 0, array.Length);
                System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(x);
                data = ImageEventArgs.FindComponent(97L, stream);
            }
        }

        internal static string GetString(int offset)
        {
            int num = 0;
            // The prefix is a byte count. A clear high bit means one byte (0-127). Top bits 10
            // mean two bytes with 14 bits, so 0x81 0x04 gives 260. Top bits 11 mean four bytes
            // with 30 bits.
            if ((StringTable.data[offset] & 128) == 0)
            {
                num = StringTable.data[offset];
                offset++;
            }
            else if ((StringTable.data[offset] & 64) == 0)
            {
                num = (((int)StringTable.data[offset] & -129) << 8);
                num |= StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                num = (((int)StringTable.data[offset] & -193) << 24);
                num |= (int)StringTable.data[offset + 1] << 16;
                num |= (int)StringTable.data[offset + 2] << 8;
                num |= (int)StringTable.data[offset + 3];
                offset += 4;
            }
            if (num < 1)
            {
                return string.Empty;
            }
            // The count is in bytes, so 260 bytes give 130 characters, and the result is interned.
            string @string = Encoding.Unicode.GetString(StringTable.data, offset, num);
            return string.Intern(@string);
        }
    }
}

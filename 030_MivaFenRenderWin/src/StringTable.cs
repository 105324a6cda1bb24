/*
 * The static constructor loads an embedded resource, passes it with 97 to
 * NetworkDictionary.SplitSolution and keeps the returned bytes; GetString reads length-prefixed
 * UTF-16 strings from them by offset.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.Render.Win
{
    internal class StringTable
    {
        internal static readonly byte[] data;
        static StringTable()
        {
            if (data == null)
            {
                // The resource name is stored Base64-encoded and decoded to UTF-8 text before
                // lookup.
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLldpbiQ=";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = NetworkDictionary.SplitSolution(97L, stream);
            }
        }
        internal static string GetString(int offset)
        {
            Int32 length = 0;
            // Top bit clear means a one-byte length of 0 to 127; 0x05 gives 5.
            if ((StringTable.data[offset] & 128) == 0)
            {
                length = (Int32)StringTable.data[offset];
                offset++;
            }
            else if ((StringTable.data[offset] & 64) == 0)
            {
                // Leading bits 10 mean a two-byte big-endian length; 0x81 0x02 gives 258.
                length = ((Int32)StringTable.data[offset] & -129) << 8;
                length |= (Int32)StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                // Leading bits 11 mean four bytes, with both flag bits cleared.
                length = ((Int32)StringTable.data[offset] & -193) << 24;
                length |= (Int32)StringTable.data[offset + 1] << 16;
                length |= (Int32)StringTable.data[offset + 2] << 8;
                length |= (Int32)StringTable.data[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return System.String.Empty;
            }
            // The length counts bytes, so 10 bytes yield five characters.
            string text = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, (Int32)length);
            return System.String.Intern(text);
        }
    }
}

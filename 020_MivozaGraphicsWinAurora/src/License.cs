/*
 * Provides a vertex record (transformed position plus RGB colour) and a byte table of
 * length-prefixed strings. The table is loaded once, in the static constructor, from an embedded
 * resource whose name comes from a base64 literal. Strings are then read from it by byte offset.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }

    internal class StringTable
    {
        internal static readonly byte[] Data;

        static StringTable()
        {
            if (Data == null)
            {
                var value = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                var decodedData = Convert.FromBase64String(value);
                value = Encoding.UTF8.GetString(decodedData, 0, decodedData.Length);
                
                var manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(value);
                // The resource stream and the constant 97 go to ActivityToken.DisconnectControl,
                // and its result becomes the table that GetString indexes.
                Data = ActivityToken.DisconnectControl(97L, manifestResourceStream);
            }
        }

        internal static string GetString(int offset)
        {
            // The prefix width comes from the top bits: 0xxxxxxx holds a 7-bit length in one byte,
            // 10xxxxxx a 14-bit length in two, and 11xxxxxx a 30-bit length in four. For example,
            // bytes 0x81 0x00 give (0x01 << 8) | 0x00 = 256 and advance offset by 2.
            var length = 0;
            if ((StringTable.Data[offset] & 128) == 0)
            {
                length = StringTable.Data[offset];
                offset++;
            }
            else if ((StringTable.Data[offset] & 64) == 0)
            {
                length = (StringTable.Data[offset] & ~128) << 8;
                length |= StringTable.Data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.Data[offset] & ~192) << 24;
                length |= StringTable.Data[offset + 1] << 16;
                length |= StringTable.Data[offset + 2] << 8;
                length |= StringTable.Data[offset + 3];
                offset += 4;
            }

            if (length < 0x1)
            {
                return string.Empty;
            }

            // The length counts bytes, not characters, and they are decoded as UTF-16. Interning
            // makes repeated lookups of the same offset return one shared instance.
            var text = Encoding.Unicode.GetString(StringTable.Data, offset, length);
            return string.Intern(text);
        }
    }
}

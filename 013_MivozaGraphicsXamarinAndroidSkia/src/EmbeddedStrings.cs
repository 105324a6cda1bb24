/*
 * Loads a byte table from an assembly resource once, when the class is first used, and returns
 * strings from it by byte offset. Each string is stored as a length prefix followed by UTF-16
 * little-endian bytes, and GetString reads the prefix to know how many bytes to decode.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class EmbeddedStrings
    {
        internal static byte[] data;

        static EmbeddedStrings()
        {
            if (EmbeddedStrings.data == null)
            {
                string id = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                byte[] bytes = System.Convert.FromBase64String(id);
                id = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(id);
                EmbeddedStrings.data = ResourceDecoder.Decode(97, stream);
            }
        }

        internal static string GetString(int offset)
        {
            int length = 0;

            // A clear top bit means a one-byte length (0 to 127). Top bits 10 mean a 14-bit length
            // over two bytes, and 11 a 30-bit length over four. For example, 0x81 0x04 gives (0x01
            // << 8) | 0x04 = 260 bytes, read from offset + 2.
            if ((EmbeddedStrings.data[offset] & 0x80) == 0)
            {
                length = EmbeddedStrings.data[offset];
                offset++;
            }
            else if ((EmbeddedStrings.data[offset] & 0x40) == 0)
            {
                length = (EmbeddedStrings.data[offset] & 0x7F) << 8;
                length |= EmbeddedStrings.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (EmbeddedStrings.data[offset] & 0x3F) << 24;
                length |= EmbeddedStrings.data[offset + 1] << 16;
                length |= EmbeddedStrings.data[offset + 2] << 8;
                length |= EmbeddedStrings.data[offset + 3];
                offset += 4;
            }
            // A zero length gives an empty string without reading any text bytes.
            if (length < 1)
                return string.Empty;

            string value = Encoding.Unicode.GetString(EmbeddedStrings.data, offset, length);
            return value;
        }
    }
}

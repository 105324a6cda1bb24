/*
 * Loads a string table once from an embedded assembly resource and serves strings from it by byte
 * offset. The static constructor finds the resource by a Base64-stored name and passes the stream
 * through AddinCollection.GetPreferredType to get the raw bytes. AsGridLength reads a length
 * prefix at the offset and decodes that many bytes as UTF-16.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.View.Xamarin.Android
{
    class ContextSet
    {
        internal static byte[] data;
        static ContextSet()
        {
            if (data == null)
            {
                String resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                var bytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = AddinCollection.GetPreferredType(0x61, stream);
            }
        }

        internal static String AsGridLength(int offset)
        {
            int length = 0;
            // Variable-length prefix. High bit clear means a one-byte length from 0 to 127. Bits
            // 10 mean a two-byte 14-bit length, and bits 11 mean a four-byte 30-bit length. For
            // example, 0x81 0x02 gives 256 + 2 = 258 bytes.
            if ((ContextSet.data[offset] & 128) == 0)
            {
                length = ContextSet.data[offset];
                offset++;
            }
            else if ((ContextSet.data[offset] & 64) == 0)
            {
                length = ((ContextSet.data[offset] & ~128) << 8);
                length |= ContextSet.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((ContextSet.data[offset] & ~128 & ~64) << 24);
                length |= ContextSet.data[offset + 1] << 16;
                length |= ContextSet.data[offset + 2] << 8;
                length |= ContextSet.data[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return String.Empty;
            }
            String text = System.Text.Encoding.Unicode.GetString(ContextSet.data, offset, length);
            return text;
        }
    }
}

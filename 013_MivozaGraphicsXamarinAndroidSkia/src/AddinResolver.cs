/*
 * Loads an embedded resource into a shared byte table once, in the static constructor, then reads
 * length-prefixed UTF-16 strings out of it by offset. The resource name comes from a Base64 string
 * decoded as UTF-8. LineScope.ListPath skips the stream's first three bytes and reads a flags
 * byte, then returns the remaining bytes, bitwise-inverted or not depending on that flag.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class AddinResolver
    {
        internal static byte[] lastNode;

        static AddinResolver()
        {
            if (lastNode == null)
            {
                string entryName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";

                byte[] data = Convert.FromBase64String(entryName);
                string decodedString = Encoding.UTF8.GetString(data, 0, data.Length);

                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(decodedString);

                lastNode = LineScope.ListPath(97, manifestResourceStream);
            }
        }

        internal static string DetachAction(int offset)
        {
            int keyLength = 0;
            
            // The top bits of the first byte choose the prefix size. 0xxxxxxx gives a length of
            // 0–127 in one byte, 10xxxxxx gives a 14-bit length in two bytes, and 11xxxxxx gives a
            // 30-bit length in four bytes. For example, 0x81 0x04 gives (1 << 8) | 4 = 260.
            if ((AddinResolver.lastNode[offset] & 128) == 0)
            {
                // 1 byte
                keyLength = AddinResolver.lastNode[offset];
                offset++;
            }
            else if ((AddinResolver.lastNode[offset] & 64) == 0)
            {
                // 2 bytes
                keyLength = (AddinResolver.lastNode[offset] & 0x7F) << 8;
                keyLength |= AddinResolver.lastNode[offset + 1];
                offset += 2;
            }
            else
            {
                // 4 bytes
                keyLength = (AddinResolver.lastNode[offset] & 0x3F) << 24;
                keyLength |= AddinResolver.lastNode[offset + 1] << 16;
                keyLength |= AddinResolver.lastNode[offset + 2] << 8;
                keyLength |= AddinResolver.lastNode[offset + 3];
                offset += 4;
            }

            if (keyLength < 1)
                return string.Empty;

            // keyLength counts bytes, not characters, so a 260-byte entry yields 130 UTF-16
            // characters.
            var product = Encoding.Unicode.GetString(AddinResolver.lastNode, offset, keyLength);

            return product;
        }
    }
}

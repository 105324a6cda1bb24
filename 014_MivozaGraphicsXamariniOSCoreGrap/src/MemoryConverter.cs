/*
 * Loads an embedded resource once, in the static constructor, and decodes it through DialogManager
 * into a byte table. CheckClient then reads a length-prefixed UTF-16 string from that table at a
 * given offset. The table must load before any lookup, because every read indexes it directly.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class MemoryConverter
    {
        internal static byte[] wrapperHeader;

        static MemoryConverter()
        {
            if (MemoryConverter.wrapperHeader == null)
            {
                // The resource name is stored as Base64 and decoded to UTF-8 before it is looked
                // up.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";

                byte[] nameBytes = Convert.FromBase64String(resourceName);

                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                System.IO.Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                MemoryConverter.wrapperHeader = DialogManager.CheckClient(97, resourceStream);
            }
        }

        internal static string CheckClient(int offset)
        {
            int length = 0;

            // A clear high bit means a one-byte length, from 0 to 127.
            if ((MemoryConverter.wrapperHeader[offset] & 0x80) == 0)
            {
                length = MemoryConverter.wrapperHeader[offset];

                offset += 1;
            }
            else if ((MemoryConverter.wrapperHeader[offset] & 0x40) == 0)
            {
                length = (MemoryConverter.wrapperHeader[offset] & ~0x80) << 8;

                length |= MemoryConverter.wrapperHeader[offset + 1];

                offset += 2;
            }
            else
            {
                // Otherwise the top two bits are masked off and four bytes give a 30-bit length.
                length = (MemoryConverter.wrapperHeader[offset] & ~0xC0) << 24;

                length |= MemoryConverter.wrapperHeader[offset + 1] << 16;

                length |= MemoryConverter.wrapperHeader[offset + 2] << 8;

                length |= MemoryConverter.wrapperHeader[offset + 3];

                offset += 4;
            }

            // A zero length returns an empty string without decoding anything.
            if (length < 1)
                return String.Empty;

            // The length counts bytes, and UTF-16 uses two per character, so 258 bytes give 129
            // characters.
            String text = System.Text.Encoding.Unicode.GetString(MemoryConverter.wrapperHeader, offset, length);

            return text;
        }
    }
}

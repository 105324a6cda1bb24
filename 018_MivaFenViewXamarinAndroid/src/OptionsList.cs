/*
 * Loads an embedded string table once, in the static constructor, and returns strings from it by
 * byte offset. Each entry is a length prefix followed by UTF-16 text, and the prefix takes one,
 * two or four bytes depending on its leading bits.
 */
using System;
using System.Reflection;
using MivaFen;
using MivaFen.Compression;
using MivaFen.View.Xamarin.Android;

namespace MivaFen.View.Xamarin.Android
{
    class OptionsList
    {
        internal static byte[] windowCount = null;

        static OptionsList()
        {
            if (windowCount == null)
            {
                // The resource name is stored Base64-encoded and is decoded as UTF-8 before the
                // lookup.
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName); // Get embedded resource stream for the control assembly
                // PageConverter.ToggleTemplate skips the stream's four-byte header and returns the
                // remaining bytes, bitwise inverted when its option flag calls for it.
                windowCount = PageConverter.ToggleTemplate(97, resourceStream); // Read the string table from the resource stream
            }
        }

        internal static string PrintDevice(int offset)
        {
            int length = 0;

            // Leading bit clear: a one-byte length of 0 to 127 bytes.
            if ((OptionsList.windowCount[offset] & 0x80) == 0)
            {
                length = OptionsList.windowCount[offset];
                offset++;
            }
            else if ((OptionsList.windowCount[offset] & 0x40) == 0)
            {
                // Leading bits 10: a 14-bit length in two bytes, so 0x81 0x02 gives 258.
                length = (OptionsList.windowCount[offset] & 0x7F) << 8;
                length |= OptionsList.windowCount[offset + 1];
                offset += 2;
            }
            else
            {
                // Leading bits 11: a 30-bit length spread over four bytes.
                length = (OptionsList.windowCount[offset] & 0x3F) << 24;
                length |= OptionsList.windowCount[offset + 1] << 16;
                length |= OptionsList.windowCount[offset + 2] << 8;
                length |= OptionsList.windowCount[offset + 3];
                offset += 4;
            }

            // A zero length yields an empty string without reading any text.
            if (length < 1)
            {
                return String.Empty;
            }

            // The length counts bytes, not characters, so a prefix of 6 reads three UTF-16
            // characters.
            string text = System.Text.Encoding.Unicode.GetString(OptionsList.windowCount, offset, length);
            return text;
        }
    }
}

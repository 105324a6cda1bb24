/*
 * On first use it loads an embedded resource whose name is stored as Base64 UTF-8 text. The stream
 * is run through IconManager and the resulting bytes are cached. NavigateProcess then reads
 * length-prefixed UTF-16 strings from that buffer at given byte offsets, and other classes use it
 * to fetch constant strings.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.Xamarin.iOS
{
    internal class SelectionResolver
    {
        internal static byte[] nodeInitialized;

        static SelectionResolver()
        {
            if (nodeInitialized == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuWGFtYXJpbi5pT1Mk";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                nodeInitialized = IconManager.BatchBuildLine(97L, stream);
            }
        }

        internal static string NavigateProcess(int offset)
        {
            int length = 0;
            // The prefix is one byte for lengths 0–127 (high bit clear), two bytes for 14 bits
            // (10xxxxxx), or four bytes for 30 bits (11xxxxxx). For example, 0x81 0x04 gives
            // (1<<8)|4 = 260 bytes.
            if ((SelectionResolver.nodeInitialized[offset] & 128) == 0)
            {
                length = SelectionResolver.nodeInitialized[offset];
                offset++;
            }
            else if ((SelectionResolver.nodeInitialized[offset] & 64) == 0)
            {
                length = (SelectionResolver.nodeInitialized[offset] & ~128) << 8;
                length |= SelectionResolver.nodeInitialized[offset + 1];
                offset += 2;
            }
            else
            {
                length = (SelectionResolver.nodeInitialized[offset] & ~192) << 24;
                length |= SelectionResolver.nodeInitialized[offset + 1] << 16;
                length |= SelectionResolver.nodeInitialized[offset + 2] << 8;
                length |= SelectionResolver.nodeInitialized[offset + 3];
                offset += 4;
            }

            // A zero length yields an empty string without reading further.
            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, so 260 bytes decode to 130 UTF-16 characters.
            string text = System.Text.Encoding.Unicode.GetString(SelectionResolver.nodeInitialized, offset, length);
            return text;
        }
    }
}

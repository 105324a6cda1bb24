/*
 * Loads a byte table from an embedded resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings from it by offset. The resource name is stored in Base64, decoded
 * as UTF-8 before the lookup, and the stream is passed through DialogEditor.DisableClient to strip
 * its header.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal class ReferenceDesigner
    {
        internal static byte[] firstWindow;

        static ReferenceDesigner()
        {
            if (ReferenceDesigner.firstWindow == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                ReferenceDesigner.firstWindow = DialogEditor.DisableClient(97L, stream);
            }
        }

        public ReferenceDesigner()
        {
        }

        /// <summary>
        /// A clear high bit gives a one-byte length of 0 to 127. The pattern 10 gives a 14-bit
        /// length over two bytes, and 11 gives a 30-bit length over four big-endian bytes. For
        /// example, 0x81 0x04 give 260 bytes, so 130 characters start at offset + 2. The length
        /// counts bytes, not characters, and a zero length returns an empty string.
        /// </summary>
        internal static string OpenDisk(int offset)
        {
            int length = 0;

            if ((ReferenceDesigner.firstWindow[offset] & 0x80) == 0)
            {
                length = ReferenceDesigner.firstWindow[offset];
                offset++;
            }
            else if ((ReferenceDesigner.firstWindow[offset] & 0x40) == 0)
            {
                length = (ReferenceDesigner.firstWindow[offset] & ~0x80) << 8;
                length |= ReferenceDesigner.firstWindow[offset + 0x01];
                offset += 0x02;
            }
            else
            {
                length = (ReferenceDesigner.firstWindow[offset] & ~0xC0) << 24;
                length |= ReferenceDesigner.firstWindow[offset + 0x01] << 16;
                length |= ReferenceDesigner.firstWindow[offset + 0x02] << 8;
                length |= ReferenceDesigner.firstWindow[offset + 0x03];
                offset += 0x04;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            string text = Encoding.Unicode.GetString(ReferenceDesigner.firstWindow, offset, length);
            return text;
        }
    }
}

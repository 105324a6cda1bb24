/*
 * Loads a byte table once from an embedded resource, unpacked by StubEventArgs.AddDomain, and
 * reads length-prefixed UTF-16 strings from it by offset. The static constructor fills the table
 * before OpenNode first runs, and interning makes repeated lookups of the same text return one
 * shared instance.
 */
using System.Text;

namespace Mivoza.Graphics.Win.Skia
{
    internal class XmlFileToken
    {
        internal static readonly byte[] nextWrapper;

        static XmlFileToken()
        {
            if (nextWrapper == null)
            {
                // The resource name is stored as Base64 and turned into text at run time.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                nextWrapper = StubEventArgs.AddDomain(97L, resourceStream);
            }
        }

        /// <summary>
        /// The prefix's top bits choose its size: with 0 the length fits in 7 bits of one byte,
        /// with 10 in 14 bits of two bytes, and with 11 in 30 bits of four bytes. The length counts
        /// bytes, not characters.
        /// </summary>
        internal static string OpenNode(int offset)
        {
            int length = 0;

            if ((XmlFileToken.nextWrapper[offset] & 0x80) == 0)
            {
                // One byte
                length = XmlFileToken.nextWrapper[offset];
                offset++;
            }
            else if ((XmlFileToken.nextWrapper[offset] & 0x40) == 0)
            {
                // two bytes
                length = (XmlFileToken.nextWrapper[offset] & ~0x80) << 8;
                // For example, the bytes 0x81 0x04 give (0x01 << 8) | 0x04 = 260 bytes, which is
                // 130 UTF-16 characters.
                length |= XmlFileToken.nextWrapper[offset + 1];
                offset += 2;
            }
            else
            {
                // four bytes
                length = (XmlFileToken.nextWrapper[offset] & ~0xC0) << 24;
                length |= XmlFileToken.nextWrapper[offset + 1] << 16;
                length |= XmlFileToken.nextWrapper[offset + 2] << 8;
                length |= XmlFileToken.nextWrapper[offset + 3];
                offset += 4;
            }

            // A zero length returns the empty string without decoding anything.
            if (length < 1)
            {
                return string.Empty;
            }

            string text = Encoding.Unicode.GetString(XmlFileToken.nextWrapper, offset, length);

            return string.Intern(text);
        }
    }
}

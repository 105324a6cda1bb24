/*
 * Loads an encoded string table from an embedded resource once, in the static constructor, and
 * serves length-prefixed UTF-16 strings from it by byte offset. The other wrappers use these
 * strings as exception messages.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class SolutionToken
    {
        internal static readonly byte[] reasonSet;

        static SolutionToken()
        {
            if (reasonSet == null)
            {
                // The resource name is stored Base64-encoded and decoded to UTF-8 before lookup;
                // ContextFactory.ReplaceEmulator turns the stream into the table.
                String resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                Byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                SolutionToken.reasonSet = ContextFactory.ReplaceEmulator(0x61, resourceStream);
            }
        }

        /// <summary>
        /// The prefix at offset holds the byte length. With the top bit clear it is one byte (0x0A
        /// is 10); with the top bits 10 it is 14 bits over two bytes (0x81 0x00 is 256); otherwise
        /// it is 30 bits over four bytes. The following bytes decode as UTF-16, so 10 bytes give 5
        /// characters. A zero length returns empty, and results are interned.
        /// </summary>
        internal static string JoinLine(int offset)
        {
            int length;

            if ((SolutionToken.reasonSet[offset] & 0x80) == 0x00)
            {
                length = SolutionToken.reasonSet[offset];

                offset += 1;
            }
            else if ((SolutionToken.reasonSet[offset] & 0x40) == 0x00)
            {
                length = ((SolutionToken.reasonSet[offset] & ~0x80) << 8);
                length |= (SolutionToken.reasonSet[offset + 1]);

                offset += 2;
            }
            else
            {
                length = (SolutionToken.reasonSet[offset] & ~0xc0) << 24;
                length |= (SolutionToken.reasonSet[offset + 1] << 16);
                length |= (SolutionToken.reasonSet[offset + 2] << 8);
                length |= (SolutionToken.reasonSet[offset + 3]);

                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            var text = Encoding.Unicode.GetString(SolutionToken.reasonSet, offset, length);

            return string.Intern(text);
        }
    }
}

/*
 * Loads an embedded resource once in the static constructor, using a name that is Base64-decoded
 * as UTF-8, and unpacks it through ConfigInfo.SelectControl. The resulting bytes are kept as a
 * table. SearchEditor then reads length-prefixed UTF-16 strings from that table by byte offset and
 * returns interned instances.
 */
using System.IO;
using System.Text;
using System.Reflection;

namespace SeldaZo
{
    internal class DomainResolver
    {
        static DomainResolver()
        {
            if (DomainResolver.logPosition == null)
            {
                string resourceName;
                resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLldwZiQ=";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                DomainResolver.logPosition = ConfigInfo.SelectControl(97, stream);
            }
        }

        /// <summary>
        /// The prefix's top bits choose its size. A clear top bit gives a one-byte length of 0–127,
        /// bits 10 give a 14-bit length over two bytes, and bits 11 give a 30-bit length over four
        /// bytes. For example, 0x81 0x04 gives (0x01 &lt;&lt; 8) | 0x04 = 260 bytes, which is 130
        /// UTF-16 characters.
        /// </summary>
        internal static string SearchEditor(int offset)
        {
            int length = 0;

            if ((DomainResolver.logPosition[offset] & 0x80) == 0)
            {
                length = DomainResolver.logPosition[offset];
                offset++;
            }
            else if ((DomainResolver.logPosition[offset] & 0x40) == 0)
            {
                length = (DomainResolver.logPosition[offset] & ~0x80) << 8;
                length |= DomainResolver.logPosition[offset + 1];
                offset += 2;
            }
            else
            {
                length = (DomainResolver.logPosition[offset] & ~0xC0) << 24;
                length |= DomainResolver.logPosition[offset + 1] << 16;
                length |= DomainResolver.logPosition[offset + 2] << 8;
                length |= DomainResolver.logPosition[offset + 3];
                offset += 4;
            }

            // A zero length returns the empty string without decoding anything.
            if (length < 1)
                return string.Empty;

            string text = Encoding.Unicode.GetString(DomainResolver.logPosition, offset, length);

            // Interning makes equal strings returned here share one instance.
            return string.Intern(text);
        }

        internal readonly static byte[] logPosition;
    }
}

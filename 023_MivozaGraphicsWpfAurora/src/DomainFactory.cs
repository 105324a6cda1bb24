using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class DomainFactory
    {
        internal static readonly byte[] colorAvailable;
        static DomainFactory()
        {
            if (colorAvailable == null)
            {
                string name = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] bytes = System.Convert.FromBase64String(name);
                name = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                colorAvailable = TemplateScope.HideResource(97L, stream);
            }
        }

        /// <summary>
        /// Reads a length-prefixed UTF-16 string starting at offset. The prefix takes 1, 2 or 4
        /// bytes depending on the top bits of its first byte, and the length counts bytes, not
        /// characters.
        /// </summary>
        internal static string DetachAction(int offset)
        {
            int length = 0;
            // Top bit clear: a one-byte length from 0 to 127.
            if ((DomainFactory.colorAvailable[offset] & 0x80) == 0)
            {
                length = DomainFactory.colorAvailable[offset];
                offset++;
            }
            else if ((DomainFactory.colorAvailable[offset] & 0x40) == 0)
            {
                length = (DomainFactory.colorAvailable[offset] & (~0x80)) << 8;
                length |= DomainFactory.colorAvailable[offset + 1];
                offset += 2;
            }
            else
            {
                length = (DomainFactory.colorAvailable[offset] & (~0xC0)) << 24;
                length |= DomainFactory.colorAvailable[offset + 1] << 16;
                length |= DomainFactory.colorAvailable[offset + 2] << 8;
                length |= DomainFactory.colorAvailable[offset + 3];
                offset += 4;
            }
            // A zero length returns the empty string and reads nothing past the prefix.
            if (length < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(DomainFactory.colorAvailable, offset, length);
            // Interning means repeated lookups of the same offset share one string instance.
            return string.Intern(text);
        }
    }
}

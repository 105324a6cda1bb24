using System;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Reads length-prefixed UTF-16 strings from a byte table that is loaded from an embedded
    /// resource.
    /// </summary>
    internal class TeltanexInvoker
    {
        internal static readonly byte[] logPosition;

        /// <summary>
        /// Runs once per type. A missing resource passes a null stream to SelectControl.
        /// </summary>
        static TeltanexInvoker()
        {
            if (logPosition == null)
            {
                var resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                logPosition = XmlFileToken.SelectControl(97, stream);
            }
        }

        /// <summary>
        /// Reads a length prefix starting at the given offset. If the top bit is clear, the byte
        /// itself is the length. If the pattern is 10, the length is 14 bits from two bytes. If it
        /// is 11, the length is 30 bits from four bytes. For example, the bytes 0x81 0x00 give a
        /// length of 256.
        /// </summary>
        internal static string SearchEditor(int offset)
        {
            int length = 0;

            if ((TeltanexInvoker.logPosition[offset] & 0x80) == 0)
            {
                length = TeltanexInvoker.logPosition[offset];
                offset += 1;
            }
            else if ((TeltanexInvoker.logPosition[offset] & 0x40) == 0)
            {
                length = (TeltanexInvoker.logPosition[offset] & 0x7f) << 8;
                length |= (TeltanexInvoker.logPosition[offset + 1]);
                offset += 2;
            }
            else
            {
                length = (TeltanexInvoker.logPosition[offset] & 0x3f) << 24;
                length |= (TeltanexInvoker.logPosition[offset + 1]) << 16;
                length |= (TeltanexInvoker.logPosition[offset + 2]) << 8;
                length |= (TeltanexInvoker.logPosition[offset + 3]);
                offset += 4;
            }

            // A length of zero returns an empty string without touching the text bytes.
            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, not characters, so each UTF-16 character uses two bytes of
            // it. Interning means that repeated lookups share a single string instance.
            var text = Encoding.Unicode.GetString(TeltanexInvoker.logPosition, offset, length);
            return string.Intern(text);
        }
    }

}

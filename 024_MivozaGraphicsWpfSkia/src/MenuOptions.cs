using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Reflection;
using System.Resources;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// String table decoded once from an embedded resource.
    /// </summary>
    internal class MenuOptions
    {
        internal static readonly byte[] StringData;

        static MenuOptions()
        {
            if (StringData == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                StringData = QueueHelper.ExtractResource(97L, stream);
            }
        }

        /// <summary>
        /// An entry is a length prefix followed by UTF-16LE bytes. A top bit of 0 means a 1-byte
        /// prefix (0..127), 10 means 2 bytes, and 11 means 4 bytes. The length counts bytes.
        /// Example: 0x81 0x04 is 260 bytes, which is 130 chars.
        /// </summary>
        internal static string GetString(int offset)
        {
            int textLength = 0;

            if ((StringData[offset] & 0x80) == 0)
            {
                textLength = StringData[offset];
                offset += 1;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                textLength = (StringData[offset] & ~0x80) << 8;
                textLength = textLength | StringData[offset + 1];
                offset += 2;
            }
            else
            {
                textLength = (StringData[offset] & ~(0x80 | 0x40)) << 24;
                textLength = textLength | (StringData[offset + 1] << 16);
                textLength = textLength | (StringData[offset + 2] << 8);
                textLength = textLength | StringData[offset + 3];
                offset += 4;
            }

            if (textLength < 1)
                return string.Empty;

            string s = Encoding.Unicode.GetString(StringData, offset, textLength);

            // Repeated lookups of equal text share one instance.
            s = string.Intern(s);

            return s;
        }
    }
}

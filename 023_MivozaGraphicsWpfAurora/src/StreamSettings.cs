/*
 * Builds a static byte table once, in the static constructor, by opening an embedded resource and
 * passing its stream to RegistryList.ClearLine with 97. RemoveMethod reads a length prefix at a
 * given offset in that table, then returns the UTF-16 text that follows as an interned string.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class StreamSettings
    {
        internal static readonly byte[] activeColor;

        static StreamSettings()
        {
            if (StreamSettings.activeColor == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";

                // The resource name is stored as Base64 text and decoded to UTF-8 before the
                // lookup.
                byte[] data = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                StreamSettings.activeColor = RegistryList.ClearLine(97, stream);
            }
        }

        public StreamSettings()
        {
        }

        internal static string RemoveMethod(int activeColor)
        {
            int length = 0;

            // A clear high bit means a one-byte length from 0 to 127.
            if ((StreamSettings.activeColor[activeColor] & 0x80) == 0)
            {
                length = StreamSettings.activeColor[activeColor];
                ++activeColor;
            }
            else if ((StreamSettings.activeColor[activeColor] & 0x40) == 0)
            {
                // A 10 bit prefix means a two-byte length: 0x81 0x02 gives (0x01 << 8) | 0x02 =
                // 258.
                length = (StreamSettings.activeColor[activeColor] & ~0x80) << 8;
                length |= StreamSettings.activeColor[activeColor + 1];
                activeColor += 2;
            }
            else
            {
                // An 11 bit prefix means a four-byte length with the top two bits masked off.
                length = (StreamSettings.activeColor[activeColor] & ~0xC0) << 24;
                length |= StreamSettings.activeColor[activeColor + 1] << 16;
                length |= StreamSettings.activeColor[activeColor + 2] << 8;
                length |= StreamSettings.activeColor[activeColor + 3];
                activeColor += 4;
            }

            // A zero length returns an empty string without reading any text bytes.
            if (length < 1) { return string.Empty; }

            // The length counts bytes, not characters, so 258 bytes give 129 UTF-16 characters.
            string str = System.Text.Encoding.Unicode.GetString(StreamSettings.activeColor, activeColor, length);
            // Interning makes repeated reads of the same text share one instance.
            return string.Intern(str);
        }
    }
}

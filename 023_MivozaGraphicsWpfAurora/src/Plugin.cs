/*
 * Builds a byte table once, in the static constructor, from an embedded manifest resource passed
 * through WindowManager.FormatResource, and then serves strings out of it by offset. RebuildConfig
 * reads a length prefix of one, two or four bytes at the given offset and decodes that many
 * following bytes as UTF-16 text.
 */
#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class Plugin
    {
        internal static readonly byte[] activeCancel;

        static Plugin()
        {
            if (activeCancel == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                // The resource name is kept Base64-encoded and is turned back into text before the
                // lookup.
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                activeCancel = WindowManager.FormatResource(97L, stream);
            }
        }

        internal static string RebuildConfig(int offset)
        {
            int length = 0;
            // High bit clear means the byte itself is the length, 0 to 127.
            if ((activeCancel[offset] & 128) == 0)
            {
                length = activeCancel[offset];
                offset++;
            }
            else if ((activeCancel[offset] & 64) == 0)
            {
                // A 10 prefix gives a 14-bit length; for example, 0x81 0x02 gives 258.
                length = (activeCancel[offset] & -129) << 8;
                length |= activeCancel[offset + 1];
                offset += 2;
            }
            else
            {
                // An 11 prefix gives a 30-bit big-endian length from four bytes.
                length = (activeCancel[offset] & -193) << 24;
                length |= activeCancel[offset + 1] << 16;
                length |= activeCancel[offset + 2] << 8;
                length |= activeCancel[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, so 10 bytes decode to 5 characters.
            string text = System.Text.Encoding.Unicode.GetString(activeCancel, offset, length);
            // Interning returns one shared instance for equal text.
            return string.Intern(text);
        }
    }
}

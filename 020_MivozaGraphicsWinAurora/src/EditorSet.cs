/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings out
 * of it by byte offset. The other classes pass such offsets here to get their exception messages.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class EditorSet
    {
        internal readonly static Byte[] nodeCount;

        static EditorSet()
        {
            if (nodeCount == null)
            {
                String resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";

                Byte[] nameBytes = Convert.FromBase64String(resourceName);

                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                // The resource name comes from the Base64 text above. The stream and 97L are
                // passed to StoreType.ResolvePane, whose result becomes the table.
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                EditorSet.nodeCount = StoreType.ResolvePane(97L, resourceStream);
            }
        }

        internal static string ProcessConfig(Int32 nodeCount)
        {
            Int32 length = 0;

            // How many bytes the prefix takes depends on its top bits. Below 0x80 it is one byte,
            // 10xxxxxx uses two bytes carrying 14 bits, and 11xxxxxx uses four bytes carrying 30
            // bits. For example, 0x81 0x02 gives a length of 258 bytes, read as 129 UTF-16
            // characters.
            if ((EditorSet.nodeCount[nodeCount] & 0x80) == 0)
            {
                length = EditorSet.nodeCount[nodeCount]; nodeCount++;
            }
            else
            if ((EditorSet.nodeCount[nodeCount] & 0x40) == 0)
            {
                length = (EditorSet.nodeCount[nodeCount] & ~0x80) << 8; length |= EditorSet.nodeCount[nodeCount + 1]; nodeCount += 2;
            }
            else
            {
                length = (EditorSet.nodeCount[nodeCount] & ~0xC0) << 24; length |= EditorSet.nodeCount[nodeCount + 1] << 16; length |= EditorSet.nodeCount[nodeCount + 2] << 8; length |= EditorSet.nodeCount[nodeCount + 3]; nodeCount += 4;
            }

            if (length < 1)
            {
                return String.Empty;
            }
            else
            {
                String text = Encoding.Unicode.GetString(EditorSet.nodeCount, nodeCount, length);

                return String.Intern(text);
            }
        }
    }
}

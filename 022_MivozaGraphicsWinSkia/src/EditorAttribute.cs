/*
 * Loads a manifest resource whose name is stored in Base64, decodes it once through
 * ActionDictionary.HideGroup in the static constructor, and keeps the bytes as a table.
 * SplitSolution reads a length-prefixed UTF-16 string from that table at a given offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Skia {
    internal class EditorAttribute {
        internal static readonly byte[] nodeDisposed;

        static EditorAttribute() {
            if (nodeDisposed == null) {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                nodeDisposed = ActionDictionary.HideGroup(97, resourceStream);
            }
        }

        /// <summary>
        /// The big-endian length prefix is 1 byte when the top bit is clear (0–127), 2 bytes with
        /// 14 bits when it starts 10, and 4 bytes with 30 bits when it starts 11. The length counts
        /// bytes, so 0x81 0x00 gives 256 bytes, or 128 UTF-16 characters, starting 2 bytes after
        /// the offset.
        /// </summary>
        internal static String SplitSolution(int nodeDisposed) {
            byte[] table = EditorAttribute.nodeDisposed;
            int length;
            if ((table[nodeDisposed] & 0x80) == 0) {
                length = table[nodeDisposed];
                nodeDisposed++;
            } else if ((table[nodeDisposed] & 0x40) == 0) {
                length = (table[nodeDisposed] & ~0x80) << 8;
                length |= table[nodeDisposed + 1];
                nodeDisposed += 2;
            } else {
                length = (table[nodeDisposed] & ~0xC0) << 24;
                length |= table[nodeDisposed + 1] << 16;
                length |= table[nodeDisposed + 2] << 8;
                length |= table[nodeDisposed + 3];
                nodeDisposed += 4;
            }

            // A zero length decodes to the empty string.
            if (length < 1) {
                return String.Empty;
            }

            string text = Encoding.Unicode.GetString(table, nodeDisposed, length);
            // Interning makes repeated lookups of equal text return one shared string instance.
            return String.Intern(text);
        }
    }
}

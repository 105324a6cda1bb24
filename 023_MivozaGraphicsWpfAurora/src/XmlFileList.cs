/*
 * Loads a byte table once, in the static constructor, from an embedded resource through
 * MenuSettings.Build. It then reads length-prefixed UTF-16 strings from that table by offset. The
 * native-handle wrappers pass fixed offsets here to build their exception messages.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora {
    internal class XmlFileList {
        internal static readonly byte[] valuesEnabled;

        static XmlFileList() {
            if (valuesEnabled == null) {
                string name = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] bytes = Convert.FromBase64String(name);
                name = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                valuesEnabled = MenuSettings.Build(97, stream);
            }
        }

        /// <summary>
        /// Reads a length prefix. If the top bit is clear, one byte gives 0..127. If the top bits
        /// are 10, two bytes give a 14-bit length. If they are 11, four bytes give a 30-bit length.
        /// The length counts bytes, not characters. Example: 0x81 0x04 gives 0x104 = 260 bytes,
        /// which is 130 UTF-16 characters starting at offset + 2.
        /// </summary>
        internal static string ViewDomain(int offset) {
            int length = 0;
            if ((XmlFileList.valuesEnabled[offset] & 0x80) == 0) {
                length = XmlFileList.valuesEnabled[offset];
                offset++;
            } else if ((XmlFileList.valuesEnabled[offset] & 0x40) == 0) {
                length = (XmlFileList.valuesEnabled[offset] & ~0x80) << 8;
                length |= XmlFileList.valuesEnabled[offset + 1];
                offset += 2;
            } else {
                length = (XmlFileList.valuesEnabled[offset] & ~0xc0) << 24;
                length |= XmlFileList.valuesEnabled[offset + 1] << 16;
                length |= XmlFileList.valuesEnabled[offset + 2] << 8;
                length |= XmlFileList.valuesEnabled[offset + 3];
                offset += 4;
            }
            // A zero length returns the empty string without decoding anything.
            if (length < 1) {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(XmlFileList.valuesEnabled, offset, length);
            // Interning makes repeated lookups of the same offset return one shared string
            // instance.
            return string.Intern(text);
        }
    }
}

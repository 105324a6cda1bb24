/*
 * Loads a byte table once, in the static constructor, from an embedded resource of the running
 * assembly, and serves interned strings out of it by byte offset. The resource name is kept in
 * Base64 and turned into UTF-8 text before the lookup. The resource stream goes through
 * DeviceInvokerContextEditor.DisposeMethod to produce the table.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Inspector
{
    internal class IconConverterContextEditor
    {
        internal static readonly byte[] lineAvailable;

        static IconConverterContextEditor()
        {
            if (lineAvailable == null)
            {
                var resourceName = "WGZpbml1bS5QZGYuSW5zcGVjdG9yJA==";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                lineAvailable = DeviceInvokerContextEditor.DisposeMethod(97, stream);
            }
        }

        /// <summary>
        /// Reads a big-endian length prefix at offset: one byte if the top bit is clear, two bytes
        /// if the top bits are 10, four bytes if they are 11. For example, 0x81 0x02 gives 258, and
        /// those 258 bytes then decode as 129 UTF-16 characters.
        /// </summary>
        internal static string NavigateXmlFile(int offset)
        {
            var length = 0;
            if ((IconConverterContextEditor.lineAvailable[offset] & 128) == 0)
            {
                length = IconConverterContextEditor.lineAvailable[offset];
                offset += 1;
            }
            else if ((IconConverterContextEditor.lineAvailable[offset] & 64) == 0)
            {
                length = (IconConverterContextEditor.lineAvailable[offset] & ~128) << 8;
                length |= IconConverterContextEditor.lineAvailable[offset + 1];
                offset += 2;
            }
            else
            {
                length = (IconConverterContextEditor.lineAvailable[offset] & ~192) << 24;
                length |= IconConverterContextEditor.lineAvailable[offset + 1] << 16;
                length |= IconConverterContextEditor.lineAvailable[offset + 2] << 8;
                length |= IconConverterContextEditor.lineAvailable[offset + 3];
                offset += 4;
            }

            // A zero prefix returns the empty string without reading any bytes after it.
            if (length < 1) return string.Empty;
            var text = Encoding.Unicode.GetString(IconConverterContextEditor.lineAvailable, offset, length);
            return string.Intern(text);
        }
    }
}

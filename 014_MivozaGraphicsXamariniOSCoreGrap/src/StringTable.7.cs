/*
 * The static constructor loads a byte table once from an embedded manifest resource, passing it
 * through ResourceDecoder. GetString then reads length-prefixed UTF-16 strings from that table by
 * byte offset.
 */
using System;
using System.Reflection;
using System.Text;
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class StringTable
    {
        internal static byte[] tableData;

        static StringTable()
        {
            #region Initialize _xtable

            if (tableData == null)
            {
                // The resource name is stored as Base64 and decoded to UTF-8 before the lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                tableData = ResourceDecoder.Decode(0x61, resourceStream);
            }

            #endregion
        }

        /// <summary>
        /// Reads a length prefix of 1, 2 or 4 bytes. If the top bit is clear, one byte gives 0 to
        /// 127. If the top bits are 10, two bytes give a 14-bit big-endian length. If they are 11,
        /// four bytes give a 30-bit length. The length counts bytes for Encoding.Unicode, so n
        /// characters need 2n. For example, the prefix 0x81 0x00 gives 256 bytes, or 128
        /// characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;

            if ((StringTable.tableData[offset] & 0x80) == 0)
            {
                length = StringTable.tableData[offset];
                offset++;
            }
            else if ((StringTable.tableData[offset] & 0x40) == 0)
            {
                length = (StringTable.tableData[offset] & ~0x80) << 8;
                length |= StringTable.tableData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.tableData[offset] & ~0xc0) << 24;
                length |= StringTable.tableData[offset + 1] << 16;
                length |= StringTable.tableData[offset + 2] << 8;
                length |= StringTable.tableData[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return String.Empty;
            }

            String result = Encoding.Unicode.GetString(StringTable.tableData, offset, length);

            return result;
        }

    }
}

/*
 * Loads a byte table once, from an embedded manifest resource whose name is a Base64 constant read
 * as UTF-8, and passes that stream to BookmarkAttribute.PublishAspect with 97. CloseCondition then
 * reads a length prefix at a given offset in that table and returns the bytes after it as an
 * interned UTF-16 string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class TreeNodeTable
    {
        internal static readonly byte[] queryEnabled;

        static TreeNodeTable()
        {
            if (TreeNodeTable.queryEnabled == null)
            {
                String text = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                Byte[] bytes = System.Convert.FromBase64String(text);
                text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
                TreeNodeTable.queryEnabled = BookmarkAttribute.PublishAspect(97L, manifestResourceStream);
            }
        }

        internal static String CloseCondition(int queryEnabled)
        {
            Int32 num = 0;
            // Top bit clear means a one-byte length, e.g. 0x06 gives 6 bytes starting at offset+1.
            if ((TreeNodeTable.queryEnabled[queryEnabled] & 128) == 0)
            {
                num = TreeNodeTable.queryEnabled[queryEnabled];
                queryEnabled++;
            }
            else if ((TreeNodeTable.queryEnabled[queryEnabled] & 64) == 0)
            {
                // Top bits 10 give a 14-bit big-endian length, e.g. 0x81 0x02 gives 256 + 2 = 258.
                num = (TreeNodeTable.queryEnabled[queryEnabled] & ~((Byte)128)) << 8;
                num |= TreeNodeTable.queryEnabled[queryEnabled + 1];
                queryEnabled += 2;
            }
            else
            {
                // Top bits 11 give a 30-bit length across four bytes.
                num = (TreeNodeTable.queryEnabled[queryEnabled] & ~((Byte)192)) << 24;
                num |= TreeNodeTable.queryEnabled[queryEnabled + 1] << 16;
                num |= TreeNodeTable.queryEnabled[queryEnabled + 2] << 8;
                num |= TreeNodeTable.queryEnabled[queryEnabled + 3];
                queryEnabled += 4;
            }
            if (num < 1)
            {
                return String.Empty;
            }
            // The length counts bytes, so 6 bytes decode to 3 characters; interning returns one
            // shared instance for equal text.
            String text = Encoding.Unicode.GetString(TreeNodeTable.queryEnabled, queryEnabled, num);
            return String.Intern(text);
        }
    }
}

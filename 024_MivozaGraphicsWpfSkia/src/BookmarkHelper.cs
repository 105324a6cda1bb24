using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Security;
using System.Security.Permissions;
using System.Text;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Holds the decoded text table for the life of the app domain. Entries are addressed by byte
    /// offset, not by ordinal.
    /// </summary>
    internal class BookmarkHelper
    {
        internal static readonly byte[] generator;

        static BookmarkHelper()
        {
            if (BookmarkHelper.generator == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // This runs in the static constructor, so the resource is read and decoded only
                // once per app domain.
                BookmarkHelper.generator = TextFileTable.HideCommand(97L, resourceStream);
            }
        }

        /// <summary>
        /// Reads a length prefix at the byte offset, then that many bytes as UTF-16. Example:
        /// prefix 0x81 0x2C gives (1 &lt;&lt; 8) | 0x2C = 300 bytes, which is 150 characters.
        /// </summary>
        internal static string ShowStub(int index)
        {
            int length = 0;
            if ((BookmarkHelper.generator[index] & 128) == 0)
            {
                length = (int)BookmarkHelper.generator[index];
                index++;
            }
            else if ((BookmarkHelper.generator[index] & 64) == 0)
            {
                length = ((int)(BookmarkHelper.generator[index] & 127) << 8);
                length |= (int)BookmarkHelper.generator[index + 1];
                index += 2;
            }
            else
            {
                // With the top two bits set, the prefix is four bytes long and carries 30 bits of
                // length.
                length = ((int)(BookmarkHelper.generator[index] & 63) << 24);
                length |= ((int)BookmarkHelper.generator[index + 1] << 16);
                length |= ((int)BookmarkHelper.generator[index + 2] << 8);
                length |= (int)BookmarkHelper.generator[index + 3];
                index += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(BookmarkHelper.generator, index, length);
            // Interning makes repeated lookups of the same entry return one instance.
            return string.Intern(text);
        }
    }
}

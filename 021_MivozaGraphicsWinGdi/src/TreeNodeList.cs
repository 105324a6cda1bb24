/*
 * Loads an embedded resource once in the static constructor through ActionContext.BuildReference
 * and serves interned strings from those bytes by offset. Each entry is a length prefix followed
 * by that many bytes of UTF-16 text.
 */
using System;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class TreeNodeList
    {
        static TreeNodeList()
        {
            if (userDataCollection == null)
            {
                // The resource name is stored Base64-encoded and converted to text as UTF-8 before
                // the lookup.
                var resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                userDataCollection = ActionContext.BuildReference(97L, resourceStream);
            }
        }

        /// <summary>
        /// The top bits of the first byte set the prefix size. A clear high bit means a 1-byte
        /// length of 0 to 127. The pattern 10 means a 14-bit length over 2 bytes, and 11 means a
        /// 30-bit length over 4 bytes. Example: 0x81 0x02 gives 258 bytes, which is 129 characters,
        /// starting at offset + 2.
        /// </summary>
        internal static string UpdateGroup(int offset)
        {
            int length;
            if ((TreeNodeList.userDataCollection[offset] & 0x80) == 0)
            {
                length = TreeNodeList.userDataCollection[offset];
                offset += 1;
            }
            else if ((TreeNodeList.userDataCollection[offset] & 0x40) == 0)
            {
                length = (TreeNodeList.userDataCollection[offset] & ~0x80) << 8;
                length |= TreeNodeList.userDataCollection[offset + 1];
                offset += 2;
            }
            else
            {
                length = (TreeNodeList.userDataCollection[offset] & ~0xC0) << 24;
                length |= TreeNodeList.userDataCollection[offset + 1] << 16;
                length |= TreeNodeList.userDataCollection[offset + 2] << 8;
                length |= TreeNodeList.userDataCollection[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            var text = Encoding.Unicode.GetString(TreeNodeList.userDataCollection, offset, length);

            // Interning makes repeated lookups of the same entry return one shared string
            // instance.
            return string.Intern(text);
        }

        internal static readonly byte[] userDataCollection;
    }
}

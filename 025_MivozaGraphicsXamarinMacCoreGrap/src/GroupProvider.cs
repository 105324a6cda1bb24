/*
 * The static constructor loads an embedded resource once and passes it through
 * DirectoryResolver.GeneratePlugin to build a byte table. DetachQueue then reads length-prefixed
 * UTF-16 strings from that table at a given offset.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class GroupProvider
    {
        internal static byte[] addressInstance;
        static GroupProvider()
        {
            if (addressInstance == null)
            {
                // The manifest resource name is kept as Base64-encoded UTF-8 text.
                string name = Encoding.UTF8.GetString(
                    Convert.FromBase64String("WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk")
                );
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                {
                    addressInstance = DirectoryResolver.GeneratePlugin(97, stream);
                }
            }
        }

        internal static string DetachQueue(int offset)
        {
            int length = 0;
            // The top bits of the first byte choose the prefix size. With 0x, one byte holds 0 to
            // 127. With 10, two bytes hold 14 bits; for example, 0x81 0x02 gives 258. With 11,
            // four bytes hold 30 bits.
            if ((GroupProvider.addressInstance[offset] & 128) == 0)
            {
                length = GroupProvider.addressInstance[offset];
                offset++;
            }
            else if ((GroupProvider.addressInstance[offset] & 64) == 0)
            {
                length = ((GroupProvider.addressInstance[offset] & ~128) << 8);
                length |= GroupProvider.addressInstance[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((GroupProvider.addressInstance[offset] & ~192) << 24);
                length |= (GroupProvider.addressInstance[offset + 1] << 16);
                length |= (GroupProvider.addressInstance[offset + 2] << 8);
                length |= GroupProvider.addressInstance[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters, so a length of 258 decodes to 129 UTF-16
            // characters.
            string result = Encoding.Unicode.GetString(GroupProvider.addressInstance, offset, length);
            return result;
        }
    }
}

/*
 * Loads a byte table from an embedded assembly resource once, in the static constructor, and
 * returns interned strings read from it at a given byte offset. Each entry is a length prefix of
 * one, two or four bytes, followed by that many bytes of UTF-16 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using MivaFen;

namespace MivaFen.View.Win
{
    internal class VectorStack
    {
        internal static readonly byte[] StringData;

        static VectorStack()
        {
            if (VectorStack.StringData == null)
            {
                // The resource name is kept as Base64 and turned into UTF-8 text before the
                // manifest lookup.
                string encodedId = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
                byte[] decodedId = Convert.FromBase64String(encodedId);

                encodedId = Encoding.UTF8.GetString(decodedId, 0, decodedId.Length);
                
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(encodedId);

                // read all binary data.
                VectorStack.StringData = MenuItemOptions.AddDomain(97L, stream);
            }
        }

        internal static string OpenNode(int offset)
        {
            int stringLength = 0;
            
            // A clear high bit means a 7-bit length (0x0A gives 10 bytes). The 10 pattern means a
            // 14-bit length over two bytes (0x81 0x02 gives 258). The 11 pattern means a 30-bit
            // length over four bytes.
            if ((VectorStack.StringData[offset] & 0x80) == 0)
            {
                stringLength = VectorStack.StringData[offset];
                offset++;
            }
            else if ((VectorStack.StringData[offset] & 0x40) == 0)
            {
                stringLength = ((VectorStack.StringData[offset] & ~0x80) << 8);
                stringLength |= VectorStack.StringData[offset + 1];
                offset += 2;
            }
            else
            {
                stringLength = ((VectorStack.StringData[offset] & ~0xC0) << 24);
                stringLength |= (VectorStack.StringData[offset + 1] << 16);
                stringLength |= (VectorStack.StringData[offset + 2] << 8);
                stringLength |= VectorStack.StringData[offset + 3];
                offset += 4;
            }

            // A zero length gives an empty string without decoding anything.
            if (stringLength < 1)
            {
                return string.Empty;
            }

            string result = Encoding.Unicode.GetString(VectorStack.StringData, offset, stringLength);
            
            // Interning lets repeated lookups of the same entry share one instance.
            return string.Intern(result);
        }
    }
}

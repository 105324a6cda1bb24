/*
 * Loads an embedded resource once, passes it through ResourceDecryptor.Decrypt, and keeps the
 * result in data. GetString then returns the length-prefixed UTF-16 string stored at a given byte
 * offset.
 */
using System;
using System.Text;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class StringTable
    {
          /// <summary>
          /// Runs before the first use of the class. The resource name is kept in Base64 form and
          /// converted to text before the lookup.
          /// </summary>
          static StringTable()
            {
                if (data == null)
                {
                    string resourceName = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                    byte[] nameBytes = Convert.FromBase64String(resourceName);
                    resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                    Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                    data = ResourceDecryptor.Decrypt(97L, stream);
                }
            }
        internal static byte[] data;
        /// <summary>
        /// The top bits of the first byte choose the prefix size. A clear top bit gives a 7-bit
        /// length in one byte. 10 gives 14 bits over two bytes. 11 gives 30 bits over four bytes.
        /// For example, 0x81 0x02 gives (1 &lt;&lt; 8) | 2 = 258. The length counts bytes, so 6
        /// bytes give 3 UTF-16 characters.
        /// </summary>
        internal static string GetString(int  offset)
        {
            int length = 0;
            if ((StringTable.data[offset] & 0x80) == 0)
            {
                length = StringTable.data[offset];
                offset++;
            }
            else if ((StringTable.data[offset] & 0x40) == 0)
            {
                length = ((StringTable.data[offset] & (~0x80)) << 8);
                length |= StringTable.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((StringTable.data[offset] & (~0xC0)) << 24);
                length |= (StringTable.data[offset + 1] << 16);
                length |= (StringTable.data[offset + 2] << 8);
                length |= StringTable.data[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without decoding.
            if (length < 1)
            {
                return string.Empty;
            }

            string str = Encoding.Unicode.GetString(StringTable.data, offset, length);
            return str;
        }

    }
}

/*
 * Loads one embedded manifest resource into a shared byte buffer when the class is first used,
 * then reads length-prefixed strings out of it. The static constructor decodes a Base64 resource
 * name to UTF-8, opens that resource from the executing assembly and passes it through
 * ResourceDecoder. GetString reads a variable-length byte count at the given offset and decodes
 * that many following bytes as UTF-16 little-endian text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ResourceStrings
    {
        internal static byte[] data;

        static ResourceStrings()
        {
            if (data == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97L, stream);
            }
        }

        /// <summary>
        /// The prefix has three forms: 0xxxxxxx is a one-byte length up to 127, 10xxxxxx plus one
        /// byte is a 14-bit length, and 11xxxxxx plus three bytes is a 30-bit length. For example,
        /// 0x81 0x04 gives 260 bytes, which is 130 characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((ResourceStrings.data[offset] & 0x80) == 0)
            {
                length = ResourceStrings.data[offset];
                ++offset;
            }
            else if ((ResourceStrings.data[offset] & 0x40) == 0)
            {
                length = (ResourceStrings.data[offset] & -129) << 8;
                length |= ResourceStrings.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (ResourceStrings.data[offset] & -193) << 24;
                length |= ResourceStrings.data[offset + 1] << 16;
                length |= ResourceStrings.data[offset + 2] << 8;
                length |= ResourceStrings.data[offset + 3];
                offset += 4;
            }
            if (length < 1) 
            {
                return string.Empty;
            }
            string result = Encoding.Unicode.GetString(ResourceStrings.data, offset, length);
            return result;
        }
    }
}

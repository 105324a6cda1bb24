/*
 * Loads a byte table from an embedded assembly resource and reads length-prefixed UTF-16 strings
 * out of it by offset.
 */
using System;
using System.Text;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class RegistryLoader
    {
        internal static byte[] sessionCount;

        /// <summary>
        /// Decodes the Base64 text into a UTF-8 resource name and opens that manifest resource from
        /// this assembly. ConfigDesigner.PrintTeltanex then turns the stream into the table held in
        /// sessionCount.
        /// </summary>
        static RegistryLoader()
        {
            if (sessionCount == null)
            {
                var resourceName = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                var nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                sessionCount = ConfigDesigner.PrintTeltanex(97, resourceStream);
            }
        }

        public RegistryLoader()
        {
        }

        /// <summary>
        /// Reads a length prefix at offset, then decodes that many bytes as UTF-16. A first byte
        /// with its top bit clear is the whole length, from 0 to 127. A first byte with its top
        /// bits 10 starts a 2-byte length of 14 bits. A first byte with its top bits 11 starts a
        /// 4-byte length of 30 bits. For example, the bytes 0x81 0x02 give (1&lt;&lt;8)|2 = 258
        /// bytes, which is 129 characters.
        /// </summary>
        internal static string SplitClient(int offset)
        {
            int length = 0;

            if ((RegistryLoader.sessionCount[offset] & 128) == 0)
            {
                length = RegistryLoader.sessionCount[offset];
                offset++;
            }
            else if ((RegistryLoader.sessionCount[offset] & 64) == 0)
            {
                length = (RegistryLoader.sessionCount[offset] & ~128) << 8;
                length = length | RegistryLoader.sessionCount[offset + 1];
                offset += 2;
            }
            else
            {
                length = (RegistryLoader.sessionCount[offset] & ~192) << 24;
                length = length | RegistryLoader.sessionCount[offset + 1] << 16;
                length = length | RegistryLoader.sessionCount[offset + 2] << 8;
                length = length | RegistryLoader.sessionCount[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without decoding anything.
            if (length < 1)
            {
                return string.Empty;
            }

            var result = Encoding.Unicode.GetString(RegistryLoader.sessionCount, offset, length);

            return result;
        }
    }
}

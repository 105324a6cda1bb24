/*
 * Loads one embedded resource in the static constructor and passes its stream through
 * ConfigContext.InsertBuilder to get a byte array, which keywordsInitialized then keeps for the
 * life of the process. EditServer reads strings out of that array by byte offset. Each string is
 * stored as a big-endian length prefix of one, two or four bytes, followed by that many bytes of
 * UTF-16 little-endian text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace MivaFen.View.Xamarin.Android
{
    class AssistantEventArgs
    {
        internal static byte[] keywordsInitialized;
        static AssistantEventArgs()
        {
            if (keywordsInitialized == null)
            {
                // The manifest resource name is stored Base64-encoded and turned into a UTF-8
                // string before the lookup.
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                keywordsInitialized = ConfigContext.InsertBuilder(97L, resourceStream);
            }
        }
        public AssistantEventArgs() { }
        /// <summary>
        /// The high bits of the byte at offset select the prefix size. With the top bit clear, that
        /// byte alone is a length from 0 to 127. With bits 10, two bytes give 14 usable bits, and
        /// with bits 11, four bytes give 30. Example: 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 =
        /// 258. The length counts bytes, not characters.
        /// </summary>
        internal static string EditServer(int offset)
        {
            int length = 0;
            if ((keywordsInitialized[offset] & 0x80) == 0)
            {
                length = keywordsInitialized[offset];
                offset++;
            }
            else if ((keywordsInitialized[offset] & 0x40) == 0)
            {
                length = (keywordsInitialized[offset] & ~0x80) << 8;
                length |= keywordsInitialized[offset + 1];
                offset += 2;
            }
            else
            {
                length = (keywordsInitialized[offset] & ~0xc0) << 24;
                length |= keywordsInitialized[offset + 1] << 16;
                length |= keywordsInitialized[offset + 2] << 8;
                length |= keywordsInitialized[offset + 3];
                offset += 4;
            }
            // A zero length returns an empty string without reading any text bytes.
            if (length < 1) { return string.Empty; }
            string result = Encoding.Unicode.GetString(keywordsInitialized, offset, length);
            return result;
        }
    }
}

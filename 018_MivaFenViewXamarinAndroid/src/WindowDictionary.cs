/*
 * Loads a table of length-prefixed strings from an embedded resource, decoded through
 * ReferenceScope, and returns entries by byte offset.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class WindowDictionary {
        internal static byte[] keywordsInstance;
        static WindowDictionary() {
            if (keywordsInstance == null) {
                // The resource name is stored in Base64 and turned back into text with UTF-8
                // before the lookup.
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                keywordsInstance = ReferenceScope.AllocateProcess(97L, stream);
            }
        }
        /// <summary>
        /// The prefix is one byte for lengths up to 127, two bytes with top bits 10 for 14-bit
        /// lengths, or four bytes with top bits 11 for 30-bit lengths. The length counts bytes of
        /// UTF-16 text, so a prefix byte of 10 yields five characters.
        /// </summary>
        internal static string ListDevice(int offset) {
            int length = 0;
            if ((keywordsInstance[offset] & 128) == 0) {
                length = keywordsInstance[offset];
                offset++;
            } else if ((keywordsInstance[offset] & 64) == 0) {
                length = (keywordsInstance[offset] & ~128) << 8;
                length |= keywordsInstance[offset + 1];
                offset += 2;
            } else {
                length = (keywordsInstance[offset] & ~192) << 24;
                length |= keywordsInstance[offset + 1] << 16;
                length |= keywordsInstance[offset + 2] << 8;
                length |= keywordsInstance[offset + 3];
                offset += 4;
            }
            if (length < 1) {
                return string.Empty;
            }
            string text = System.Text.Encoding.Unicode.GetString(keywordsInstance, offset, length);
            return text;
        }
    }
}

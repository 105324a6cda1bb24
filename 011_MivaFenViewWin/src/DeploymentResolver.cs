/*
 * Loads a byte table from an embedded resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings out of it by offset.
 */
using System.IO;
using System.Text;
using System.Reflection;

namespace MivaFen.View.Win {
    internal class DeploymentResolver {
        internal static readonly byte[] namesList;

        static DeploymentResolver() {
            if (namesList == null) {
                // The manifest resource name is stored Base64-encoded and decoded as UTF-8 before
                // the lookup.
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                namesList = AspectContext.CloseTextFile(97L, resourceStream);
            }
        }

        /// <summary>
        /// The length prefix takes 1, 2 or 4 bytes, chosen by the top bits: 0xxxxxxx holds up to
        /// 127, 10xxxxxx starts a 14-bit length, and 11xxxxxx starts a 30-bit one. For example,
        /// bytes 0x81 0x04 give (1 &lt;&lt; 8) | 4 = 260.
        /// </summary>
        internal static string DeleteControl(int offset) {
            int length = 0;
            if ((DeploymentResolver.namesList[offset] & 128) == 0) {
                length = DeploymentResolver.namesList[offset];
                offset++;
            } else if ((DeploymentResolver.namesList[offset] & 64) == 0) {
                length = (DeploymentResolver.namesList[offset] & ~128) << 8;
                length |= DeploymentResolver.namesList[offset + 1];
                offset += 2;
            } else {
                length = (DeploymentResolver.namesList[offset] & ~192) << 24;
                length |= DeploymentResolver.namesList[offset + 1] << 16;
                length |= DeploymentResolver.namesList[offset + 2] << 8;
                length |= DeploymentResolver.namesList[offset + 3];
                offset += 4;
            }

            // A zero length yields an empty string without decoding.
            if (length < 1) {
                return string.Empty;
            }

            // The length counts bytes, so 260 bytes give 130 characters; interning returns one
            // shared instance per distinct value.
            string value = Encoding.Unicode.GetString(DeploymentResolver.namesList, offset, length);
            return string.Intern(value);
        }
    }
}

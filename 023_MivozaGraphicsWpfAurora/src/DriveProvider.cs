/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings from
 * it by offset. The static constructor decodes the resource name, opens that manifest stream and
 * hands it to ContextResolver.LoadSolution, storing the result. ExtractEditor indexes that table,
 * so it relies on the constructor having run first.
 */
namespace Mivoza.Graphics.Wpf.Aurora {
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal class DriveProvider {
        internal static readonly byte[] lastPropStore;

        static DriveProvider () {
            if (DriveProvider.lastPropStore == null) {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                DriveProvider.lastPropStore = ContextResolver.LoadSolution(0x61L, stream);
            }
        }

        internal static String ExtractEditor (int offset) {
            int length = 0;

            // A clear top bit means a one-byte length from 0 to 127; for example 0x05 means five
            // bytes of text follow.
            if ((DriveProvider.lastPropStore[offset] & 0x80) == 0) {
                length = DriveProvider.lastPropStore[offset];
                offset ++;
            } else if ((DriveProvider.lastPropStore[offset] & 0x40) == 0) {
                length = (DriveProvider.lastPropStore[offset] & ~0x80) << 8;
                length |= DriveProvider.lastPropStore[offset + 1];
                offset += 2;
            } else {
                length = (DriveProvider.lastPropStore[offset] & ~0xc0) << 24;
                length |= DriveProvider.lastPropStore[offset + 1] << 16;
                length |= DriveProvider.lastPropStore[offset + 2] << 8;
                length |= DriveProvider.lastPropStore[offset + 3];
                offset += 4;
            }

            if (length < 1) {
                return String.Empty;
            }

            // The length counts bytes, not characters, so text of n UTF-16 characters needs 2n.
            String text = Encoding.Unicode.GetString(DriveProvider.lastPropStore, offset, length);
            return String.Intern(text);
        }
    }
}

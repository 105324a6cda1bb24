/*
 * Loads an embedded resource once, turns it into a byte table through
 * BuilderEventArgs.ClearAssembly, and returns strings read from that table by offset. The static
 * constructor fills activeManager before ConnectStream can run, and ConnectStream reads a length
 * prefix and then UTF-16 text.
 */
using System;
namespace Mivoza.Graphics.Win.Skia {
    class ViewEventArgs {
        internal static readonly byte[] activeManager;
        static ViewEventArgs() {
            if (activeManager == default(byte[])) {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                activeManager = BuilderEventArgs.ClearAssembly(97, resourceStream);
            }
        }
        public ViewEventArgs() {
        }
        internal static string ConnectStream(int offset) {
            int length = 0;
            // A clear high bit means a one-byte length of 0 to 127, so 0x05 gives 5.
            if ((ViewEventArgs.activeManager[offset] & 0x80) == 0) {
                length = ViewEventArgs.activeManager[offset];
                offset++;
            } else if ((ViewEventArgs.activeManager[offset] & 0x40) == 0) {
                // A prefix of 0x81 0x02 gives (0x01 << 8) | 0x02 = 258.
                length = ((ViewEventArgs.activeManager[offset] & ~0x80) << 8);
                length |= ViewEventArgs.activeManager[offset + 1];
                offset += 2;
            } else {
                length = ((ViewEventArgs.activeManager[offset] & ~0xC0) << 24);
                length |= ViewEventArgs.activeManager[offset + 1] << 16;
                length |= ViewEventArgs.activeManager[offset + 2] << 8;
                length |= ViewEventArgs.activeManager[offset + 3];
                offset += 4;
            }
            if (length < 1)
                return string.Empty;
            // The length counts bytes rather than characters, so 258 bytes give 129 characters.
            string text = System.Text.Encoding.Unicode.GetString(ViewEventArgs.activeManager, offset, length);
            // Interning makes repeated reads of an offset return one shared instance.
            return string.Intern(text);
        }
    }
}

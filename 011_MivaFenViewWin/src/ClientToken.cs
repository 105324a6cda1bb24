/*
 * Loads an embedded byte table once, in the static constructor, and reads length-prefixed UTF-16
 * strings out of it by byte offset.
 */
using System;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Win
{
    internal class ClientToken
    {
        #region Classic Code

        internal static readonly byte[] activeManager;

        static ClientToken()
        {
            if (activeManager == null)
            {
                var base64EncodedBytes = System.Convert.FromBase64String("WGZpbml1bS5QZGYuVmlldy5XaW4k");
                var resourceName = Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The resource stream and the constant 97 go to DiskConverter.ClearAssembly, whose
                // result is the table that every ConnectStream call reads.
                activeManager = DiskConverter.ClearAssembly(97, resourceStream);
            }
        }

        /// <summary>
        /// The top bits of the prefix byte at index choose the prefix size: a clear top bit means
        /// one byte (0–127), 10 means a 14-bit length in two bytes, and 11 means a 30-bit length in
        /// four bytes. For example, 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258 bytes, which
        /// decode to 129 characters.
        /// </summary>
        internal static string ConnectStream(int index)
        {
            int stringLength = 0;

            if ((ClientToken.activeManager[index] & 0x80) == 0)
            {
                stringLength = ClientToken.activeManager[index];
                index += 1;
            }
            else if ((ClientToken.activeManager[index] & 0x40) == 0)
            {
                stringLength = (ClientToken.activeManager[index] & ~0x80) << 8;
                stringLength |= ClientToken.activeManager[index + 1];

                index += 2;
            }
            else
            {
                stringLength = (ClientToken.activeManager[index] & ~0xc0) << 24;
                stringLength |= ClientToken.activeManager[index + 1] << 16;
                stringLength |= ClientToken.activeManager[index + 2] << 8;
                stringLength |= ClientToken.activeManager[index + 3];

                index += 4;
            }

            if (stringLength < 1)
            {
                return string.Empty;
            }

            var text = Encoding.Unicode.GetString(ClientToken.activeManager, index, stringLength);

            // Interning makes repeated reads of the same entry return one shared string instance.
            return string.Intern(text);
        }

        #endregion
    }
}

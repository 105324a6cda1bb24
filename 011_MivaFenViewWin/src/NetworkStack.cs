/*
 * Loads a byte table once, from a resource in the executing assembly, by way of
 * ToolboxSettings.QuotePage, and returns strings stored in that table by offset. Each entry is a
 * variable-length byte count followed by UTF-16 bytes. RebuildFunction reads the count, decodes
 * the bytes and interns the resulting string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class NetworkStack
    {
        internal static readonly byte[] valuesCount;
        static NetworkStack()
        {
            if (valuesCount == null)
            {
                // The resource name is stored in Base64 and turned back into a UTF-8 string before
                // the lookup.
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                valuesCount = ToolboxSettings.QuotePage(0x61, resourceStream);
            }
        }
        /// <summary>
        /// The first byte picks the prefix size. A clear high bit gives a one-byte length of 0–127.
        /// A top pair of 10 gives 14 bits over two bytes, so 0x81 0x02 is 258. A top pair of 11
        /// gives 30 bits over four bytes. The length counts bytes, so 258 yields 129 characters,
        /// and zero returns Empty.
        /// </summary>
        internal static string RebuildFunction(int offset)
        {
            int length = 0;
            if ((NetworkStack.valuesCount[offset] & 0x80) == 0)
            {
                length = NetworkStack.valuesCount[offset];
                offset++;
            }
            else if ((NetworkStack.valuesCount[offset] & 0x40) == 0)
            {
                length = (NetworkStack.valuesCount[offset] & ~0x80) << 8;
                length |= NetworkStack.valuesCount[offset + 1];
                offset += 2;
            }
            else
            {
                length = (NetworkStack.valuesCount[offset] & ~0xc0) << 24;
                length |= NetworkStack.valuesCount[offset + 1] << 16;
                length |= NetworkStack.valuesCount[offset + 2] << 8;
                length |= NetworkStack.valuesCount[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(NetworkStack.valuesCount, offset, length);
            return string.Intern(text);
        }
    }
}

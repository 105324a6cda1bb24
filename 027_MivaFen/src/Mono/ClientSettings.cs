/*
 * Keeps a byte table, loaded once from an embedded resource, and returns interned strings from it
 * by offset. Callers pass fixed offsets, such as 456, to get names and messages.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Mono
{
    internal class ClientSettings
    {
        internal static readonly byte[] syncObjectHandle;

        static ClientSettings()
        {
            if (syncObjectHandle == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuTW9ubyQ=";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The stream and 97 go to ActivityInfo.UncheckNode, and its result is the table
                // that every lookup reads.
                syncObjectHandle = ActivityInfo.UncheckNode(97, stream);
            }
        }

        internal static string CloneDirectory(int offset)
        {
            int length = 0;
            // The top bits of the first byte set the prefix width, read big-endian: 0xxxxxxx is
            // one byte, 10xxxxxx is two and 11xxxxxx is four. For example, 0x81 0x02 gives (0x01
            // << 8) | 0x02 = 258.
            if ((ClientSettings.syncObjectHandle[offset] & 0x80) == 0)
            {
                length = ClientSettings.syncObjectHandle[offset++];
            }
            else if ((ClientSettings.syncObjectHandle[offset] & 0x40) == 0)
            {
                length = (ClientSettings.syncObjectHandle[offset++] & ~0x80) << 8;
                length |= ClientSettings.syncObjectHandle[offset++];
            }
            else
            {
                length = (ClientSettings.syncObjectHandle[offset++] & ~0xC0) << 24;
                length |= ClientSettings.syncObjectHandle[offset++] << 16;
                length |= ClientSettings.syncObjectHandle[offset++] << 8;
                length |= ClientSettings.syncObjectHandle[offset++];
            }

            if (length < 1)
            {
                return String.Empty;
            }

            // The length counts bytes, not characters, so 258 bytes decode to 129 UTF-16
            // little-endian characters starting just after the prefix. A length below 1 returns
            // String.Empty instead.
            String text = Encoding.Unicode.GetString(ClientSettings.syncObjectHandle, offset, length);
            return String.Intern(text);
        }
    }
}

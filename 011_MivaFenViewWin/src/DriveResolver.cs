/*
 * Supplies interned strings from a byte table that is loaded once from an embedded manifest
 * resource. The static constructor decodes the resource name, reads the resource and unpacks it
 * through BookmarkHelper.SavePane. AttachClient reads a length prefix at a byte offset and decodes
 * that many following bytes as UTF-16 text.
 */
using System;
using System.Text;

namespace MivaFen.View.Win
{
    class DriveResolver
    {
        internal static readonly byte[] outputToken;
        static DriveResolver()
        {
            if (outputToken == null)
            {
                string e = string.Empty;
                e = "WGZpbml1bS5QZGYuVmlldy5XaW4k";

                byte[] er = Convert.FromBase64String(e);
                e = Encoding.UTF8.GetString(er, 0, er.Length);

                System.IO.Stream qr = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(e);

                outputToken = BookmarkHelper.SavePane(97, qr);
            }
        }

        /// <summary>
        /// The prefix is one byte holding 0 to 127 when the top bit is clear, two bytes with 14
        /// bits when the top bits are 10, and four bytes with 30 bits when they are 11. Example:
        /// 0x81 0x04 gives (1 &lt;&lt; 8) | 4 = 260 bytes, which is 130 characters. A zero length
        /// returns an empty string.
        /// </summary>
        internal static string AttachClient(int offset)
        {
            int length = 0;
            if ((DriveResolver.outputToken[offset] & 0x80) == 0x00)
            {
                length = DriveResolver.outputToken[offset];
                offset++;
            }
            else if ((DriveResolver.outputToken[offset] & 0x40) == 0x00)
            {
                length = (DriveResolver.outputToken[offset] & ~0x80) << 8;
                length |= DriveResolver.outputToken[offset + 1];
                offset += 2;
            }
            else
            {
                length = (DriveResolver.outputToken[offset] & ~0xC0) << 24;
                length |= DriveResolver.outputToken[offset + 1] << 16;
                length |= DriveResolver.outputToken[offset + 2] << 8;
                length |= DriveResolver.outputToken[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return string.Empty;

            string s = Encoding.Unicode.GetString(DriveResolver.outputToken, offset, length);
            // Interning lets repeated lookups of the same entry share one string instance.
            return string.Intern(s);
        }
    }
}

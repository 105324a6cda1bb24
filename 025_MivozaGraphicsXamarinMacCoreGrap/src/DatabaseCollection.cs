/*
 * Loads a byte table once from an embedded resource and reads length-prefixed strings out of it.
 * The static constructor turns a Base64 literal into the resource name and opens that resource
 * stream. It then keeps what AddinService.BatchBuildMenu returns in the shared static array, which
 * ReplaceView reads at a caller-given offset.
 */
using System;
using System.Text;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    class DatabaseCollection
    {
        internal static byte[] fontHeader;

        static DatabaseCollection()
        {
            if (fontHeader == null)
            {
                string reasonPosition = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";

                byte[] outputHeader = Convert.FromBase64String(reasonPosition);
                reasonPosition = Encoding.UTF8.GetString(outputHeader, 0, outputHeader.Length);
                Stream dataList = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(reasonPosition);

                fontHeader = AddinService.BatchBuildMenu(97, dataList);
            }
        }

        internal static string ReplaceView(int fontHeader)
        {
            int reasonPosition = 0;

            // The top bits of the first byte choose the prefix size: 0xxxxxxx is a one-byte
            // length, 10xxxxxx a two-byte length and 11xxxxxx a four-byte length, big-endian with
            // the marker bits removed.
            if ((DatabaseCollection.fontHeader[fontHeader] & 0x80) == 0x00)
            {
                reasonPosition = DatabaseCollection.fontHeader[fontHeader];
                fontHeader++;
            }
            else if ((DatabaseCollection.fontHeader[fontHeader] & 0x40) == 0x00)
            {
                reasonPosition = (DatabaseCollection.fontHeader[fontHeader] & ~0x80) << 8;
                reasonPosition |= DatabaseCollection.fontHeader[fontHeader + 1];
                fontHeader += 2;
            }
            else
            {
                reasonPosition = (DatabaseCollection.fontHeader[fontHeader] & ~0xC0) << 24;
                reasonPosition |= DatabaseCollection.fontHeader[fontHeader + 1] << 16;
                reasonPosition |= DatabaseCollection.fontHeader[fontHeader + 2] << 8;
                reasonPosition |= DatabaseCollection.fontHeader[fontHeader + 3];
                fontHeader += 4;
            }

            if (reasonPosition < 1)
                return String.Empty;

            // The length counts bytes of UTF-16LE text that starts right after the prefix, so a
            // prefix of 0x81 0x04 means 260 bytes, or 130 characters.
            string value = Encoding.Unicode.GetString(DatabaseCollection.fontHeader, fontHeader, reasonPosition);

            return value;
        }
    }
}

/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings from
 * it by offset.
 */
using System;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
    internal class GroupTable
    {
        internal static byte[] uriList;

        static GroupTable()
        {
            if (uriList == null)
            {
                string base64 = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
                byte[] bytes = Convert.FromBase64String(base64);
                base64 = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                // The resource name comes from the Base64 literal; the stream is passed with 97 to
                // ImageAttribute.CheckMenu, whose result is kept as the table.
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(base64);
                uriList = ImageAttribute.CheckMenu(97, stream);
            }
        }

        public GroupTable()
        {
        }

        internal static string IncreaseToolbox(int offset)
        {
            // Prefix: top bit clear means one byte of length; bits 10 mean 14 bits over two bytes;
            // bits 11 mean 30 bits over four bytes. For example 0x81 0x00 gives 256.
            int length = 0;
            if ((GroupTable.uriList[offset] & 128) == 0)
            {
                length = GroupTable.uriList[offset];
                offset++;
            }
            else if ((GroupTable.uriList[offset] & 64) == 0)
            {
                length = (GroupTable.uriList[offset] & ~(128)) << 8;
                length |= GroupTable.uriList[offset + 1];
                offset += 2;
            }
            else
            {
                length = (GroupTable.uriList[offset] & ~(192)) << 24;
                length |= GroupTable.uriList[offset + 1] << 16;
                length |= GroupTable.uriList[offset + 2] << 8;
                length |= GroupTable.uriList[offset + 3];
                offset += 4;
            }
            // Length counts bytes, not characters: 10 bytes decode as 5 UTF-16 little-endian
            // characters. A zero length returns an empty string.
            if (length < 1)
                return string.Empty;

            string utf16 = Encoding.Unicode.GetString(GroupTable.uriList, offset, length);
            return utf16;
        }
    }
}

/*
 * Loads a string table once from an embedded resource and serves length-prefixed UTF-16 strings
 * from it by byte offset.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.Render.Xamarin.Mac
{
    class SelectionService
    {
        internal static byte[] lineMap = null;

        /// <summary>
        /// Runs before any CloneDialog call, so lineMap is filled before first use.
        /// </summary>
        static SelectionService()
        {
            if (SelectionService.lineMap == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uTWFjJA==";
                byte[] data = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The resource stream and 97 go to ResourceContext.RemovePane, and its result is
                // kept as the table.
                lineMap = ResourceContext.RemovePane(97, stream);
            }
        }

        /// <summary>
        /// Offset is the position of a length prefix, and the length counts bytes rather than
        /// characters.
        /// </summary>
        static internal String CloneDialog(int offset)
        {
            int length = 0;
            // A clear top bit means a one-byte length of 0 to 127.
            if ((SelectionService.lineMap[offset] & 128) == 0)
            {
                length = SelectionService.lineMap[offset];
                offset += 1;
            }
            else if ((SelectionService.lineMap[offset] & 64) == 0)
            {
                // Top bits 10 give a 14-bit big-endian length; 0x81 0x02 gives (1<<8)|2 = 258.
                length = ((SelectionService.lineMap[offset] & ~128) << 8);
                length |= SelectionService.lineMap[offset + 1];
                offset += 2;
            }
            else
            {
                // Top bits 11 give a 30-bit length over four bytes.
                length = ((SelectionService.lineMap[offset] & ~192) << 24);
                length |= SelectionService.lineMap[offset + 1] << 16;
                length |= SelectionService.lineMap[offset + 2] << 8;
                length |= SelectionService.lineMap[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // Encoding.Unicode decodes little-endian UTF-16, two bytes per character.
            System.Text.Encoding encoding = System.Text.Encoding.Unicode;
            string result = encoding.GetString(SelectionService.lineMap, offset, length);
            return result;
        }
    }
}

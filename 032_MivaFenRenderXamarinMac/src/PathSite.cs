/*
 * Loads a string table once, in the static constructor, from an embedded manifest resource whose
 * name is kept Base64-encoded. The stream is passed through OutlineEditor.OrderNetwork first.
 * Other classes then fetch fixed strings from the table by byte offset through ClearVector.
 */
using System.Reflection;
using System.IO;
using System.Text;
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PathSite
    {
        internal static byte[] stringData;

        static PathSite()
        {
            if (stringData == null)
            {
                string name = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uTWFjJA==";
                byte[] nameBytes = System.Convert.FromBase64String(name);
                name = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                stringData = OutlineEditor.OrderNetwork(97, stream);
            }
        }

        /// <summary>
        /// index is the byte offset of a big-endian length prefix, not an entry number. A top bit
        /// of 0 gives a one-byte length up to 127; bits 10 give a 14-bit length in two bytes, and
        /// bits 11 a 30-bit length in four. The length counts bytes of UTF-16 little-endian text,
        /// e.g. 0x81 0x04 means 260 bytes, or 130 characters.
        /// </summary>
        internal static string ClearVector(int index)
        {
            int length = 0;

            if ((stringData[index] & 0x80) == 0)
            {
                length = (int)stringData[index];
                index++;
            }
            else if ((stringData[index] & 0x40) == 0)
            {
                length = (int)(stringData[index] & 0x7f) << 8;
                length |= (int)(stringData[index + 1]);
                index += 2;
            }
            else
            {
                length = (int)(stringData[index] & 0x3f) << 24;
                length |= (int)stringData[index + 1] << 16;
                length |= (int)stringData[index + 2] << 8;
                length |= (int)stringData[index + 3];
                index += 4;
            }

            if (length < 1) return string.Empty;
            string text = Encoding.Unicode.GetString(stringData, index, length);

            return text;
        }
    }
}

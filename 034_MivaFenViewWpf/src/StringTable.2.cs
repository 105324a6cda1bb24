/*
 * Loads a byte table from an embedded manifest resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings from it by byte offset. The resource name is Base64-decoded to
 * UTF-8 before lookup, and the stream passes through PartitionStack.HideResource before it is
 * stored in data.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class StringTable
    {
        internal static readonly byte[] data;
        static StringTable()
        {
            if (data == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = PartitionStack.HideResource(97, resourceStream);
            }
        }

        /// <summary>
        /// The prefix is the length in bytes. A first byte below 0x80 is the length itself (0x0A
        /// gives 10 bytes, five characters). Top bits 10 give 14 bits over two bytes (0x81 0x02
        /// gives 258). Top bits 11 give 30 bits over four bytes. The text is interned, so equal
        /// strings share one instance.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((data[offset] & (int)0x80) == 0)
            {
                length = data[offset];
                offset += 1;
            }
            else if ((data[offset] & (int)0x40) == 0)
            {
                length = (data[offset] & (int)~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & (int)~0xc0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return String.Empty;
            }
            string text = Encoding.Unicode.GetString(data, offset, length);
            return String.Intern(text);
        }
    }
}

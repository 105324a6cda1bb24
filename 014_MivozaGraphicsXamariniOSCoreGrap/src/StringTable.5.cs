/*
 * Holds a byte table loaded once from an embedded resource and reads length-prefixed UTF-16
 * strings out of it by offset. The static constructor decodes the Base64 literal as UTF-8 to get a
 * manifest resource name and opens that resource. It passes the stream to
 * ConditionEventArgs.TestDrive and keeps the returned bytes in Data for GetString.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class StringTable
    {
        internal static byte[] Data;

        static StringTable()
        {
            if (StringTable.Data == null)
            {
                var value = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                var bytes = Convert.FromBase64String(value);
                value = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(value);
                StringTable.Data = ConditionEventArgs.TestDrive(97L, stream);
            }
        }

        /// <summary>
        /// The prefix gives a byte count. A clear top bit means one byte holding 0 to 127; top bits
        /// 10 mean a 14-bit big-endian count over two bytes; top bits 11 mean a 30-bit count over
        /// four. For example, 0x81 0x00 gives 256 bytes, or 128 characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((StringTable.Data[offset] & 0x80) == 0)
            {
                length = StringTable.Data[offset];
                offset++;
            }
            else
                if ((StringTable.Data[offset] & 0x40) == 0)
            {
                length = (StringTable.Data[offset] & ~0x80) << 8;
                length |= StringTable.Data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.Data[offset] & ~0xC0) << 24;
                length |= StringTable.Data[offset + 1] << 16;
                length |= StringTable.Data[offset + 2] << 8;
                length |= StringTable.Data[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return string.Empty;

            var result = System.Text.Encoding.Unicode.GetString(StringTable.Data, offset, length);
            return result;
        }
    }
}

/*
 * Loads one embedded manifest resource into Data once, through ResourceDecoder, and serves strings
 * from it by byte offset. The resource name is stored in Base64 and turned into UTF-8 text before
 * lookup. GetString reads a length prefix at the offset, then decodes that many bytes as UTF-16
 * little-endian text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Xamarin.Mac
{
	class StringTable
	{
		internal static byte[] Data;

		static StringTable()
        {
            string resourceName;
            if (Data == null)
            {
                resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				Data = ResourceDecoder.Decode(97L, stream);
            }
        }

		/// <summary>
		/// The length prefix is 1, 2 or 4 bytes, big-endian. A clear high bit means one byte
		/// holding 0 to 127; 10 in the top two bits means 14 bits over two bytes; 11 means 30 bits
		/// over four. Bytes 0x81 0x04 give (1&lt;&lt;8)|4 = 260. The length counts bytes, not
		/// characters.
		/// </summary>
		internal static string GetString(int offset)
		{
            int length = 0;
            if ((StringTable.Data[offset] & 0x80) == 0)
            {
                length = StringTable.Data[offset];
                offset += 1;
            }
            else if ((StringTable.Data[offset] & 0x40) == 0)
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
            // A zero length returns an empty string without decoding anything.
            if (length < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(StringTable.Data, offset, length);
			return text;
		}
	}
}

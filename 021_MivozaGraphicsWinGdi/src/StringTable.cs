/*
 * Loads an embedded resource once in the static constructor and decodes it through ResourceDecoder
 * into the data array. GetString then reads length-prefixed UTF-16 strings from that array by byte
 * offset. The resource name is stored Base64-encoded and decoded as UTF-8 before the lookup.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class StringTable
	{
		internal static readonly byte[] data;

		static StringTable()
		{
			if (StringTable.data == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				StringTable.data = ResourceDecoder.Decode(97L, resourceStream);
			}
		}

		/// <summary>
		/// The length prefix depends on the top bits of the first byte. If the high bit is clear,
		/// the length is one byte (0 to 127). Bits 10 give a 14-bit length in two bytes, and bits
		/// 11 give a 30-bit length in four bytes. For example, 0x81 0x02 gives (1&lt;&lt;8)|2 = 258
		/// bytes, which is 129 UTF-16 characters starting at offset+2.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;
			if ((StringTable.data[offset] & 128) == 0)
			{
				length = StringTable.data[offset];
				offset++;
			}
			else if ((StringTable.data[offset] & 64) == 0)
			{
				length = ((int)(StringTable.data[offset] & 127) << 8);
				length |= (int)StringTable.data[offset + 1];
				offset += 2;
			}
			else
			{
				length = ((int)(StringTable.data[offset] & 63) << 24);
				length |= (int)StringTable.data[offset + 1] << 16;
				length |= (int)StringTable.data[offset + 2] << 8;
				length |= (int)StringTable.data[offset + 3];
				offset += 4;
			}
			// A zero length returns an empty string without reading any text bytes.
			if (length < 1)
			{
				return string.Empty;
			}
			string str = Encoding.Unicode.GetString(StringTable.data, offset, length);
			// Interning makes repeated lookups of equal text share one instance.
			return string.Intern(str);
		}
	}
}

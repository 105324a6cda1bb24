/*
 * Loads a byte table once, in the static constructor, from an embedded manifest resource via
 * ResourceDecoder. GetString reads length-prefixed UTF-16 strings out of that table by byte
 * offset.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.View.Xamarin.Mac
{
	internal class StringTable
	{
		internal static byte[] data;

		static StringTable()
		{
			if (data == null)
			{
				string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";

				var base64EncodedBytes = System.Convert.FromBase64String(resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);

				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				data = ResourceDecoder.Decode(97, stream);
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;

			// The prefix takes 1, 2 or 4 bytes. A clear top bit means a 7-bit length. Bits 10 mean
			// 14 bits spread over two bytes, and bits 11 mean 30 bits over four. E.g. 0x81 0x00
			// gives length 256.
			if ((StringTable.data[offset] & 0x80) == 0)
			{
				length = StringTable.data[offset];

				offset += 1;
			}
			else if ((StringTable.data[offset] & 0x40) == 0)
			{
				length = (StringTable.data[offset] & ~0x80) << 8;
				length |= StringTable.data[offset + 1];

				offset += 2;
			}
			else
			{
				length = (StringTable.data[offset] & ~0xC0) << 24;
				length |= StringTable.data[offset + 1] << 16;
				length |= StringTable.data[offset + 2] << 8;
				length |= StringTable.data[offset + 3];

				offset += 4;
			}

			// Length counts bytes, not characters; a zero length yields an empty string.
			if (length < 1)
				return string.Empty;

			string ss = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, length);
			return ss;
		}
	}
}

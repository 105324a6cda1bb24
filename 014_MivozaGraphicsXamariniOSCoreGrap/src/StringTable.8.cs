/*
 * Loads an embedded byte table once, in the static constructor, and reads length-prefixed strings
 * from it by offset. The resource name is stored in Base64 and decoded to UTF-8 text before
 * lookup. ResourceDecoder.Decode turns the resource stream into the table that GetString reads.
 */
using System;
using System.Text;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class StringTable
	{
		internal static byte[] data = null;

		static StringTable()
		{
			if (data == null)
			{
				var resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";

				var resourceData = System.Convert.FromBase64String(resourceName);

				resourceName = Encoding.UTF8.GetString(resourceData, 0, resourceData.Length);

				var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

				data = ResourceDecoder.Decode((long)(97), stream);
			}
		}
		
		internal static string GetString(int offset)
		{
			int length = 0;

			// The top bits of the first byte pick the prefix size. With 0x, one byte holds a
			// length of 0–127. With 10, two bytes hold a 14-bit length. With 11, four bytes hold a
			// 30-bit length. Example: 0x81 0x00 gives length 256.
			if ((data[offset] & 128) == 0)
			{
				length = data[offset];
				offset++;
			}
			else if ((data[offset] & 64) == 0)
			{
				length = (data[offset] & ~128) << 8;
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (data[offset] & ~(128 | 64)) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			// The length counts bytes, not characters, and the bytes are read as UTF-16
			// little-endian, so 256 bytes give 128 characters.
			var result = Encoding.Unicode.GetString(data, offset, length);

			return result;
		}
	}
}

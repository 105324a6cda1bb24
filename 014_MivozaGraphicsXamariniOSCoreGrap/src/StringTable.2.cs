/*
 * Loads an embedded resource once, on first use of the class, taking its name from Base64 and its
 * bytes from ResourceDecoder. GetString reads a big-endian length at the offset: one byte when the
 * top bit is clear, two when the top bits are 10, and four when they are 11.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class StringTable
	{
		internal static byte[] data;

		static StringTable()
		{
			if (data == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				data = ResourceDecoder.Decode(97, stream);
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;
			if ((data[offset] & 128) == 0)
			{
				length = data[offset];
				offset++;
			}
			else if ((data[offset] & 64) == 0)
			{
				// For example, bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258.
				length = (data[offset] & ~128) << 8;
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (data[offset] & ~192) << 24;
				length |= (data[offset + 1]) << 16;
				length |= (data[offset + 2]) << 8;
				length |= data[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, not characters, so a length of 10 yields five UTF-16 code
			// units.
			string text = Encoding.Unicode.GetString(data, offset, length);
			return text;
		}
	}
}

/*
 * Loads a byte table once from an embedded resource through ResourceDecoder and returns UTF-16
 * strings from it by offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
	internal class StringTable
	{
		internal static byte[] data;

		static StringTable()
		{
			if (data == null)
			{
				string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";

				byte[] nameBytes = Convert.FromBase64String(resourceName);

				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				data = ResourceDecoder.Decode(97, stream);
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;

			// The length prefix uses its top bits. 0 gives a one-byte length up to 127, 10 gives
			// two bytes with 14 length bits, and 11 gives four bytes with 30 length bits.
			if ((StringTable.data[offset] & 0x80) == 0)
			{
				length = StringTable.data[offset];
				offset++;
			}
			else if ((StringTable.data[offset] & 0x40) == 0)
			{
				// For example, the bytes 0x81 0x02 give a length of 258.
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
			if (length < 1)
			{
				return string.Empty;
			}

			// Length counts bytes, so 258 bytes decode to 129 characters.
			string text = Encoding.Unicode.GetString(StringTable.data, offset, length);
			return text;
		}
	}

}

/*
 * Loads a byte table once from an embedded resource through ResourceDecoder and serves strings
 * from it by byte offset. Each entry is a length prefix followed by that many bytes of UTF-16
 * text, and returned strings are interned.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Wpf
{
	internal class StringTable
	{
		internal static readonly byte[] data;

		static StringTable()
		{
			if (StringTable.data == null)
			{
				// The resource name is stored as Base64 of its UTF-8 bytes and turned back into
				// text before lookup.
				string resourceName = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, (int)nameBytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				StringTable.data = ResourceDecoder.Decode(97, stream);
			}
		}

		public StringTable()
		{
		}

		internal static string GetString(int offset)
		{
			int length = 0;
			// The top bits of the first byte set the prefix size: 0 means one byte holding up to
			// 127, 10 means two bytes with 14 bits, and 11 means four bytes with 30 bits. For
			// example, 0x81 0x04 gives (0x01 << 8) | 0x04 = 260 bytes, which is 130 characters.
			if ((StringTable.data[offset] & 128) == 0)
			{
				length = StringTable.data[offset];
				offset++;
			}
			else if ((StringTable.data[offset] & 64) == 0)
			{
				length = (StringTable.data[offset] & -129) << 8;
				length |= StringTable.data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (StringTable.data[offset] & -193) << 24;
				length |= StringTable.data[offset + 1] << 16;
				length |= StringTable.data[offset + 2] << 8;
				length |= StringTable.data[offset + 3];
				offset += 4;
			}
			// A zero length returns the empty string without decoding.
			if (length < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(StringTable.data, offset, length);
			return string.Intern(text);
		}
	}
}

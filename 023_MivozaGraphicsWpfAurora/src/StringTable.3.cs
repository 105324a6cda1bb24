/*
 * Loads a block of encoded strings once and decodes single entries on demand. The static
 * constructor turns a base64 literal into a UTF-8 resource name, opens that manifest resource from
 * this assembly, passes the stream through WindowStream.UncheckBookmark and stores the resulting
 * bytes. GetString reads a length prefix of one, two or four bytes at the given offset, then
 * decodes that many bytes as UTF-16 and interns the result. The native wrapper classes call it
 * with fixed offsets to build their exception messages.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class StringTable
	{
		internal static readonly byte[] data;

		static StringTable()
		{
			if (data == null)
			{
				string text = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
				byte[] bytes = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				data = WindowStream.UncheckBookmark(97L, manifestResourceStream);
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;
			// A clear top bit means a one-byte length from 0 to 127. For example, 0x0A gives 10
			// bytes, which decode to 5 UTF-16 characters.
			if ((StringTable.data[offset] & 0x80) == 0)
			{
				length = StringTable.data[offset];
				offset++;
			}
			else if ((StringTable.data[offset] & 0x40) == 0)
			{
				// Bit pattern 10 selects a two-byte length, and the mask clears bit 7. For
				// example, 0x81 0x00 gives 256.
				length = ((StringTable.data[offset] & -129) << 8);
				length |= StringTable.data[offset + 1];
				offset += 2;
			}
			else
			{
				// Bit pattern 11 selects a four-byte length, and the mask clears the top two bits
				// of the first byte.
				length = ((StringTable.data[offset] & -193) << 24);
				length |= StringTable.data[offset + 1] << 16;
				length |= StringTable.data[offset + 2] << 8;
				length |= StringTable.data[offset + 3];
				offset += 4;
			}
			// A zero length yields an empty string without reading past the prefix.
			if (length < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(StringTable.data, offset, length);
			// Interning makes repeated lookups of the same entry return one shared string
			// instance.
			return string.Intern(text);
		}
	}
}

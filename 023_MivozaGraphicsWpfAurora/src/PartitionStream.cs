/*
 * Reads a byte table from an embedded resource once, in the static constructor, and returns
 * interned strings from it by offset, each stored as a length prefix followed by UTF-16 bytes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class PartitionStream
	{
		internal static readonly byte[] firstFont;

		static PartitionStream()
		{
			if (firstFont == null)
			{
				string name = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
				byte[] bytes = Convert.FromBase64String(name);
				name = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Assembly assembly = Assembly.GetExecutingAssembly();
				System.IO.Stream stream = assembly.GetManifestResourceStream(name);
				firstFont = DockingPaneTable.NavigateSelection(97L, stream);
			}
		}

		internal static string DisconnectOutline(int offset)
		{
			int length = 0;
			// High bit clear: one-byte length, 0 to 127.
			if ((PartitionStream.firstFont[offset] & 0x80) == 0)
			{
				length = PartitionStream.firstFont[offset];
				offset++;
			}
			else if ((PartitionStream.firstFont[offset] & 0x40) == 0)
			{
				// Prefix 10: clearing bit 7 leaves a 14-bit big-endian length; 0x81 0x02 gives
				// 258.
				length = ((PartitionStream.firstFont[offset] & -129) << 8);
				length |= PartitionStream.firstFont[offset + 1];
				offset += 2;
			}
			else
			{
				// Prefix 11: top two bits cleared, 30-bit length from four bytes.
				length = ((PartitionStream.firstFont[offset] & -193) << 24);
				length |= (PartitionStream.firstFont[offset + 1] << 16);
				length |= (PartitionStream.firstFont[offset + 2] << 8);
				length |= PartitionStream.firstFont[offset + 3];
				offset += 4;
			}
			if (length < 1)
				return string.Empty;
			// Length counts bytes, two per UTF-16 character.
			var result = Encoding.Unicode.GetString(PartitionStream.firstFont, offset, length);
			return string.Intern(result);
		}
	}
}

/*
 * Loads a byte table from an embedded resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings from it by offset. The resource name is stored as Base64 text,
 * and BookmarkSet.BatchBuildMenu turns the resource stream into the table.
 */
using System;
using System.Text;
using System.Reflection;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ImageTable
	{
		internal static byte[] fontHeader;
		static ImageTable()
		{
			if (fontHeader == null)
			{
				string tbl = @"WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
				byte[] strBytes = Convert.FromBase64String(tbl);
				tbl = Encoding.UTF8.GetString(strBytes, 0, strBytes.Length);
				System.IO.Stream tableStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(tbl);
				fontHeader = BookmarkSet.BatchBuildMenu(97, tableStream);
			}
		}
		internal static string ReplaceView(int offset)
		{
			int length = 0;

			// the length prefix takes one, two or four bytes, as flagged by its top bits
			if ((ImageTable.fontHeader[offset] & 0x80) == 0)
			{
				length = ImageTable.fontHeader[offset++];
			}
			else if ((ImageTable.fontHeader[offset] & 0x40) == 0)
			{
				// For example, the bytes 0x81 0x02 give a length of 258. With 11 as the top bits,
				// the next three bytes complete a 30-bit length.
				length = (ImageTable.fontHeader[offset++] & ~0x80) << 8;
				length |= ImageTable.fontHeader[offset++];
			}
			else
			{
				length = (ImageTable.fontHeader[offset++] & ~0xC0) << 24;
				length |= ImageTable.fontHeader[offset++] << 16;
				length |= ImageTable.fontHeader[offset++] << 8;
				length |= ImageTable.fontHeader[offset++];
			}

			if (length < 1)
			{
				return string.Empty;
			}

			// The length counts bytes, so 10 bytes give five UTF-16 characters.
			string val = Encoding.Unicode.GetString(ImageTable.fontHeader, offset, length);

			return val;
		}
	}
}

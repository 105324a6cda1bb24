/*
 * Loads an embedded resource once into a shared byte table and reads length-prefixed UTF-16
 * strings out of it by byte offset. The resource name comes from a Base64 constant. Other classes
 * call TestPartition with fixed offsets.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.View.Wpf
{
	class DirectorySet
	{
		internal static readonly byte[] urlList;
		static DirectorySet ()
		{
			if (urlList == null) {
				var name = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
				var bytes = Convert.FromBase64String (name);
				name = System.Text.Encoding.UTF8.GetString (bytes, 0, bytes.Length);
				Stream stream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (name);
				urlList = VectorLoader.UncheckPlugin (97, stream);
			}
		}

		/// <summary>
		/// Reads a big-endian length prefix at offset. A clear high bit means one byte (0–127).
		/// Bits 10 mean two bytes with 14 bits of length. Bits 11 mean four bytes with 30 bits. For
		/// example, 0x81 0x02 gives (0x01&lt;&lt;8)|0x02 = 258. The length counts bytes, not
		/// characters.
		/// </summary>
		internal static string TestPartition (int offset)
		{
			var length = 0;
			if ((DirectorySet.urlList [offset] & 0x80) == 0) {
				length = DirectorySet.urlList [offset];
				offset++;
			} else if ((DirectorySet.urlList [offset] & 0x40) == 0) {
				length = (DirectorySet.urlList [offset] & ~0x80) << 8;
				length |= DirectorySet.urlList [offset + 1];
				offset += 2;
			} else {
				length = (DirectorySet.urlList [offset] & ~0xC0) << 24;
				length |= DirectorySet.urlList [offset + 1] << 16;
				length |= DirectorySet.urlList [offset + 2] << 8;
				length |= DirectorySet.urlList [offset + 3];
				offset += 4;
			}

			// A zero length returns the empty string without reading any text bytes.
			if (length < 1) {
				return string.Empty;
			}

			var text = System.Text.Encoding.Unicode.GetString (DirectorySet.urlList, offset, length);
			return string.Intern (text);
		}
	}
}

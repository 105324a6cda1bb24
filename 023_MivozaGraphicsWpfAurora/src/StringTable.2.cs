/*
 * Loads a block of string data from an embedded resource once, on first use of the class, and
 * returns length-prefixed UTF-16 strings from it by byte offset.
 */
using System.Reflection;
using System.IO;
using System;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class StringTable
	{
		internal static readonly byte[] data;

		/// <summary>
		/// The resource name is stored in base64 and decoded before lookup; the stream is passed to
		/// DomainService.HideCommand, whose result becomes the table.
		/// </summary>
		static StringTable()
		{
			if (StringTable.data == null)
			{
				string text = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
				byte[] bytes = System.Convert.FromBase64String(text);
				text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				StringTable.data = DomainService.HideCommand(97L, manifestResourceStream);
			}
		}
		internal static string GetString(int offset)
		{
			int num = 0;
			// Length prefix: a clear high bit gives a one-byte length, top bits 10 a two-byte
			// big-endian length, top bits 11 a four-byte one, with marker bits masked off. For
			// example, 0x81 0x04 gives 260 bytes, which is 130 characters.
			if ((StringTable.data[offset] & 128) == 0)
			{
				num = (int)StringTable.data[offset];
				offset++;
			}
			else if ((StringTable.data[offset] & 64) == 0)
			{
				num = (((int)StringTable.data[offset] & -129) << 8);
				num |= (int)StringTable.data[offset + 1];
				offset += 2;
			}
			else
			{
				num = (((int)StringTable.data[offset] & -193) << 24);
				num |= (int)StringTable.data[offset + 1] << 16;
				num |= (int)StringTable.data[offset + 2] << 8;
				num |= (int)StringTable.data[offset + 3];
				offset += 4;
			}
			if (num < 1)
			{
				return string.Empty;
			}
			string @string = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, num);
			// Interning makes repeated calls for one offset return the same instance.
			return string.Intern(@string);
		}
	}
}

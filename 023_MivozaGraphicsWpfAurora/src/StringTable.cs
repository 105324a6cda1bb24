/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings out
 * of it by byte offset.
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
			if (StringTable.data == null)
			{
				string base64EncriptedString = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
				byte[] bytes = Convert.FromBase64String(base64EncriptedString);
				base64EncriptedString = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				// The Base64 text is decoded to a manifest resource name in this assembly, and
				// ConnectionResolver.SelectAssistant turns that resource stream into the table.
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(base64EncriptedString);
				StringTable.data = ConnectionResolver.SelectAssistant(97L, manifestResourceStream);
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;
			// Top bit clear: one-byte length; top bits 10: two-byte length, e.g. 0x81 0x02 gives
			// 258; top bits 11: four-byte length with both flag bits masked off. Lengths count
			// bytes.
			if ((StringTable.data[offset] & 128) == 0)
			{
				length = (int)StringTable.data[offset];
				offset++;
			}
			else if ((StringTable.data[offset] & 64) == 0)
			{
				length = ((int)StringTable.data[offset] & -129) << 8;
				length |= (int)StringTable.data[offset + 1];
				offset += 2;
			}
			else
			{
				length = ((int)StringTable.data[offset] & -193) << 24;
				length |= (int)StringTable.data[offset + 1] << 16;
				length |= (int)StringTable.data[offset + 2] << 8;
				length |= (int)StringTable.data[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string value = Encoding.Unicode.GetString(StringTable.data, offset, length);
			// Interning makes repeated lookups of the same text return one shared instance.
			return string.Intern(value);
		}
	}
}

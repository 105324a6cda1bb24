using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Provides strings stored in an embedded resource.
	/// </summary>
	internal class StringTable
	{
		static StringTable()
		{
			// The buffer is loaded once per process, when the type is first used.
			if (buffer == null)
			{
				string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
				byte[] base64EncodedBytes = System.Convert.FromBase64String(resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				// Stays null if the resource is absent, and GetString then throws on first use.
				buffer = ResourceReader.ReadResource(97, stream);
			}
		}

		/// <summary>
		/// Read string from buffer starting at offset.
		/// </summary>
		/// <param name="offset">Offset to start reading the string at.</param>
		/// <returns>Read string.</returns>
		internal static string GetString(int offset)
		{
			int length = 0;

			// The length prefix takes 1, 2 or 4 bytes, chosen by the top two bits of the first
			// byte; e.g. 0x81 0x02 gives length 0x0102 = 258 bytes.
			if ((StringTable.buffer[offset] & 0x80) == 0)
			{
				length = StringTable.buffer[offset];
				offset++;
			}
			else if ((StringTable.buffer[offset] & 0x40) == 0)
			{
				length = (StringTable.buffer[offset] & ~0x80) << 8;
				length |= StringTable.buffer[offset + 1];
				offset += 2;
			}
			else
			{
				// Four-byte form: the low six bits of the first byte are the highest bits of the
				// length.
				length = (StringTable.buffer[offset] & ~0xC0) << 24;
				length |= StringTable.buffer[offset + 1] << 16;
				length |= StringTable.buffer[offset + 2] << 8;
				length |= StringTable.buffer[offset + 3];
				offset += 4;
			}

			// A zero length yields an empty string without reading past the prefix.
			if (length < 1)
			{
				return string.Empty;
			}

			// Length counts bytes, not characters, since the text is UTF-16; e.g. 10 bytes give 5
			// characters.
			string result = System.Text.Encoding.Unicode.GetString(StringTable.buffer, offset, length);
			return result;
		}

		/// <summary>
		/// Buffer containing the string data.
		/// </summary>
		internal static byte[] buffer;
	}
}

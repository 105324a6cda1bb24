/*
 * Loads an embedded resource once in the static constructor, passes the stream through
 * ImageTable.FormatTemplate and keeps the resulting bytes. GetString then reads a length-prefixed
 * UTF-16 string starting at a given byte offset into those bytes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ResourceStrings
	{
		internal static byte[] data;

		static ResourceStrings()
		{
			if (data == null)
			{
				string text = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
				byte[] bytes = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				data = ImageTable.FormatTemplate(97L, manifestResourceStream);
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;
			// The length prefix takes one, two or four bytes, chosen by the top bits of its first
			// byte. For example, 0x0A means 10 bytes, which is 5 characters.
			if ((data[offset] & 128) == 0)
			{
				length = data[offset];
				offset++;
			}
			else if ((data[offset] & 64) == 0)
			{
				// Two-byte form: bit 7 is cleared, so 0x81 0x00 gives 0x01 << 8 = 256 bytes.
				length = (data[offset] & -129) << 8;
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				// Four-byte form clears the top two bits of the first byte before shifting it into
				// the high byte.
				length = (data[offset] & -193) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}
			// A zero length yields an empty string without decoding anything.
			if (length < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(data, offset, length);
			return text;
		}
	}
}

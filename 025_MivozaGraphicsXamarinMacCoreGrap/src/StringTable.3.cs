using System;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class StringTable
	{
		internal static byte[] data;

		/// <summary>
		/// Loads the string table once from an embedded resource whose name is stored in Base64.
		/// </summary>
		static StringTable ()
		{
			if (data == null) {
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
				byte[] nameBytes = Convert.FromBase64String (resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString (nameBytes, 0, nameBytes.Length);
				var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				data = ResourceDecoder.ReadData(97L, stream);
			}
		}

		/// <summary>
		/// Reads a length-prefixed UTF-16 string: a top bit of 0 means a 1-byte length, 10 a 2-byte
		/// length, 11 a 4-byte length, all big-endian with the tag bits masked off.
		/// </summary>
		internal static string GetString (int offset)
		{
			int length = 0;
			if ((data [offset] & 0x80) == 0) {
				length = data [offset];
				offset += 1;
			} else if ((data [offset] & 0x40) == 0) {
				length = (data [offset] & ~0x80) << 8;
				length |= data [offset + 1];
				offset += 2;
			} else {
				length = (data [offset] & ~0xc0) << 24;
				length |= data [offset + 1] << 16;
				length |= data [offset + 2] << 8;
				length |= data [offset + 3];
				offset += 4;
			}
			// A zero length yields an empty string without decoding.
			if (length < 1) {
				return String.Empty;
			}
			// Length counts bytes, so it must be even for whole UTF-16 characters.
			string key = System.Text.Encoding.Unicode.GetString (data, offset, length);
			return key;
		}

	}
}

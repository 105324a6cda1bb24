/*
 * Loads a byte table from an embedded assembly resource once, through ResourceDecoder, and reads
 * length-prefixed UTF-16 strings from it by offset.
 */
using System.IO;
using System.Text;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class StringTable
	{
		internal static byte[] data;

		static StringTable()
		{
			if (data == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
				byte[] nameBytes = System.Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				data = ResourceDecoder.Decode(97, resourceStream);
			}
		}

		/// <summary>
		/// The top bits of the first byte choose the prefix size: a clear top bit gives a 7-bit
		/// length in one byte, 10 gives a 14-bit length in two bytes, and 11 gives a 30-bit length
		/// in four. The length counts bytes, so 0x80 0x0A means 10 bytes, or 5 characters.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;

			if ((data[offset] & 128) == 0)
			{
				length = data[offset];
				offset++;
			}
			else if ((data[offset] & 64) == 0)
			{
				length = (data[offset] & ~128) << 8;
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (data[offset] & ~192) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			return Encoding.Unicode.GetString(data, offset, length);
		}
	}
}

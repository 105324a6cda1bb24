/*
 * Loads a decoded byte table once from an embedded assembly resource and returns length-prefixed
 * UTF-16 strings from it by offset.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class StringTable
	{
		/// <summary>
		/// Runs before data or GetString is first used. The resource name is kept Base64-encoded
		/// and decoded to UTF-8 before the lookup.
		/// </summary>
		static StringTable()
		{
			if (data == null)
			{
				string name = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";

				byte[] nameBytes = System.Convert.FromBase64String(name);

				name = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);

				data = ResourceDecoder.Decode(97, stream);
			}
		}


		internal static byte[] data;

		/// <summary>
		/// The length prefix takes one of three forms. If the top bit is clear, one byte gives 0 to
		/// 127. If the top bits are 10, two bytes give a 14-bit length. If they are 11, four bytes
		/// give a 30-bit length. The length counts bytes, so for example 0x81 0x04 gives 260 bytes,
		/// which is 130 characters.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;


			if ((data[offset] & 0x80) == 0)
			{
				length = data[offset];

				offset++;
			}
			else if ((data[offset] & 0x40) == 0)
			{
				length = (data[offset] & ~0x80) << 8;

				length |= data[offset + 1];

				offset += 2;
			}
			else
			{
				length = (data[offset] & ~0xC0) << 24;

				length |= data[offset + 1] << 16;

				length |= data[offset + 2] << 8;

				length |= data[offset + 3];

				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			string result = Encoding.Unicode.GetString(data, offset, length);

			return result;
		}
	}
}

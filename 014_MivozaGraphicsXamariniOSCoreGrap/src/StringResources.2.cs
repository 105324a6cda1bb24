/*
 * Loads a manifest resource once in the static constructor and keeps its bytes in data. The
 * resource name is decoded from Base64 as UTF-8, and the bytes come through ResourceDecoder.
 * GetString reads strings from those bytes by offset.
 */
using System;
using System.Text;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class StringResources
	{
		internal static byte[] data;

		static StringResources()
		{
			if (StringResources.data == null)
			{
				string str = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
				byte[] bytes = Convert.FromBase64String(str);
				str = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				System.IO.Stream resource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
				StringResources.data = ResourceDecoder.ReadResource(97, resource);
			}
		}

		/// <summary>
		/// Reads a big-endian length prefix. A first byte with the top bit clear is the length
		/// itself (0–127). With the top bits 10, two bytes are used with that bit masked, so 0x81
		/// 0x00 gives 256. With the top bits 11, four bytes are used. The length counts bytes,
		/// which are decoded as UTF-16 text.
		/// </summary>
		internal static string GetString(int offset)
		{
			int lengthBytesCount = 0;

			if ((StringResources.data[offset] & (byte)0x80) == 0)
			{
				lengthBytesCount = StringResources.data[offset];
				offset++;
			}
			else if ((StringResources.data[offset] & 0x40) == 0)
			{
				lengthBytesCount = ((int)StringResources.data[offset] & ~0x80) << 8;
				lengthBytesCount |= (int)StringResources.data[offset + 1];
				offset += 2;
			}
			else
			{
				lengthBytesCount = ((int)StringResources.data[offset] & ~0xC0) << 24;
				lengthBytesCount |= (int)StringResources.data[offset + 1] << 16;
				lengthBytesCount |= (int)StringResources.data[offset + 2] << 8;
				lengthBytesCount |= (int)StringResources.data[offset + 3];
				offset += 4;
			}

			if (lengthBytesCount < 1)
			{
				return string.Empty;
			}

			string text = Encoding.Unicode.GetString(StringResources.data, offset, lengthBytesCount);
			return text;
		}

	}
}

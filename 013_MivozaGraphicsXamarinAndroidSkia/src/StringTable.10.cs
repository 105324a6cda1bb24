/*
 * Loads a named manifest resource in the static constructor and decodes it with ResourceDecoder.
 * It then returns length-prefixed UTF-16 strings from it by byte offset.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	using SkiaSharp;
	using System.Text;

	internal class StringTable
	{
		internal static byte[] data;

		static StringTable()
	{ 

			if (data == null)
			{
				var cs = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";


				byte[] bytemb = System.Convert.FromBase64String(cs);
				cs = System.Text.Encoding.UTF8.GetString(bytemb, 0, bytemb.Length);

				var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(cs);
				data = ResourceDecoder.Decode(97, resourceStream);
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;

			// Prefix: top bit clear means a 1-byte length; bits 10 mean a 14-bit length in 2
			// bytes; bits 11 mean a 30-bit length in 4 bytes. Example: 0x81 0x02 gives 258 bytes.
			if ((data[offset] & 0x80) == 0)
			{
				length = data[offset];
				offset += 1;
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
			var s = System.Text.Encoding.Unicode.GetString(data, offset, length);

			return s;
		}
	}
}

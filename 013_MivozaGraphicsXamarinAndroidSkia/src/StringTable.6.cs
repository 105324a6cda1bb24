/*
 * Loads a packed string table once, in the static constructor, from an embedded resource named by
 * a Base64 string, and decodes it with ResourceDecoder. GetString reads a length prefix at the
 * given offset and returns that many bytes as UTF-16 little-endian text.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using System.IO.Compression;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class StringTable
	{
		static StringTable()
		{
			if (strings == null)
			{
				string mangledResName = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
				byte[] rawRes = System.Convert.FromBase64String(mangledResName);
				mangledResName = Encoding.UTF8.GetString(rawRes, 0, rawRes.Length);

				Assembly asm = Assembly.GetExecutingAssembly();
				Stream resStream = asm.GetManifestResourceStream(mangledResName);
				strings = ResourceDecoder.Decode(0x61, resStream);
			}
		}

		public StringTable()
		{
		}
				
		internal static byte[] strings;

		internal static string GetString(int offset)
		{
			int length = 0;

			// The prefix is one byte when the top bit is clear (up to 127). Top bits 10 mean two
			// bytes holding 14 bits, e.g. 0x81 0x00 is 256. Top bits 11 mean four bytes holding 30
			// bits.
			if ((strings[offset] & 0x80) == 0)
			{
				length = strings[offset];
				offset++;
			}
			else if ((strings[offset] & 0x40) == 0)
			{
				length = (strings[offset] & ~0x80) << 8;
				length |= strings[offset + 1];
				offset += 2;
			}
			else
			{
				length = (strings[offset] & ~0xC0) << 24;
				length |= strings[offset + 1] << 16;
				length |= strings[offset + 2] << 8;
				length |= strings[offset + 3];
				offset += 4;
			}

			if (length < 1)
				return string.Empty;

			// The length counts bytes, so a length of 10 gives five characters.
			string value = Encoding.Unicode.GetString(strings, offset, length);

			return value;
		}
	}
}

/*
 * Loads a decoded embedded resource once in the static constructor and reads length-prefixed
 * UTF-16 strings from it by byte offset.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace MivaFen.Xamarin.iOS
{
	internal class StringTable
	{
		internal static byte [] data;

		static StringTable ()
		{
			if (data == null)
			{
				string resourceName = "WGZpbml1bS5QZGYuWGFtYXJpbi5pT1Mk";

				byte [] nameBytes = Convert.FromBase64String (resourceName);

				resourceName = Encoding.UTF8.GetString (nameBytes, 0, nameBytes.Length); 

				Stream stream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (resourceName);

				data = ResourceDecoder.Decode (97, stream);
			}
		}

		public StringTable () 
		{
		}

		internal static string GetString (int offset)
		{
			// The first byte's top bits pick the prefix size: 0 gives a 1-byte length up to 127,
			// 10 a 14-bit length in 2 bytes, and 11 a 30-bit length in 4 bytes. For example, 0x81
			// 0x04 gives 260.
			int length = 0;

			if ((StringTable.data[offset] & 0x80) == 0)
			{
				length = StringTable.data[offset];

				offset += 1;
			}

			else
			if ((StringTable.data[offset] & 0x40) == 0)
			{
				length = (StringTable.data[offset] & ~0x80) << 8;

				length |= (StringTable.data[offset+1]);

				offset += 2;
			}

			else
			{
				length = (StringTable.data[offset] & ~0xC0) << 24;

				length |= (StringTable.data[offset+1]) << 16;

				length |= (StringTable.data[offset+2]) << 8;

				length |= (StringTable.data[offset+3]);

				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			// The length counts bytes, not characters, so 260 bytes decode to 130 UTF-16
			// characters.
			string text = System.Text.Encoding.Unicode.GetString (StringTable.data, offset, length);

			return text;
		}
	}
}

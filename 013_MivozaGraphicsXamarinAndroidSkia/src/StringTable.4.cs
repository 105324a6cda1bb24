using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Holds the string table embedded in the assembly.
	/// </summary>
	internal class StringTable
	{
	    /// <summary>
	    /// Decoded string table data.
	    /// </summary>
	    internal static byte[] data;

		static StringTable()
		{
			if (data == null)
			{
			    const string resourceName = ("WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=");
			    // The resource name is stored Base64 encoded and decoded to text before the
			    // lookup.
			    Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Encoding.UTF8.GetString(Convert.FromBase64String(resourceName), 0, Convert.FromBase64String(resourceName).Length));
			    data = StringTableDecoder.Decode(97, resourceStream);
			}
		}

	    /// <summary>
	    /// Extracts a string from the string table.
	    /// </summary>
	    /// <param name="offset">Offset of the string in the table.</param>
	    /// <returns>Returns string.</returns>
		internal static string GetString(int offset)
		{
			int length = 0;

			// The byte length prefix takes one byte when the high bit is clear,
			// two bytes when bit 6 is clear and four bytes otherwise.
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
				length = (data[offset] & ~(128 | 64)) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}

			// A zero length yields an empty string without touching the bytes after the prefix.
			if (length < 1)
			{
				return System.String.Empty;
			}

			// length counts bytes, not characters; UTF-16 needs two bytes per character.
			string text = Encoding.Unicode.GetString(data, offset, length);
			return text;
		}
	}
}

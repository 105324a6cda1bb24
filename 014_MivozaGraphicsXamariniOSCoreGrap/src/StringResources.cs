/*
 * Loads an embedded manifest resource once, in the static constructor, passes it through
 * ResourceDecoder, and serves strings from the resulting bytes by offset.
 */
using System.Reflection;
using System.IO;
using System;
using System.Text;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class StringResources
	{
		static StringResources()
		{
			if (data == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
				byte[] n = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(n, 0, n.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				data = ResourceDecoder.Decode(97, stream);
			}
		}
		
		/// <summary>
		/// Reads a length prefix, then that many bytes of UTF-16 text. A clear top bit means a
		/// one-byte length; the pattern 10 means a 14-bit length in two bytes; 11 means a 30-bit
		/// length in four bytes. For example, 0x81 0x04 gives 260. A length of zero returns an
		/// empty string.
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
			
			string text = Encoding.Unicode.GetString(data, offset, length);
			return text;
		}
		
		internal static byte[] data;
	}
}

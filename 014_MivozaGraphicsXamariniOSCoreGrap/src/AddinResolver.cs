/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings out
 * of it by offset. The static constructor decodes a Base64 string to get the resource name and
 * passes the stream to MemoryResolver.ResolveVector.
 */
using System;
using System.Text;
using Mivoza;
using System.Reflection;
using Foundation;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class AddinResolver
	{
		static AddinResolver ()
		{
			if (cmaps == null) {
				string value = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
				var vData = Convert.FromBase64String (value);
				value = Encoding.UTF8.GetString (vData, 0, vData.Length);
				var cmapstream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (value);
				cmaps = MemoryResolver.ResolveVector (97, cmapstream);
			}
		}
		
		/// <summary>
		/// Reads the length prefix at offset p. If the high bit is clear, the prefix is one byte.
		/// If the lead bits are 10, it is two bytes holding 14 bits. If they are 11, it is four
		/// bytes holding 30 bits. For example, 0x81 0x02 gives (0x01&lt;&lt;8)|0x02 = 258 bytes of
		/// text.
		/// </summary>
		internal static string ShowVector (int p)
		{
			int length = 0;
			if ((cmaps [p] & 0x80) == 0) {
				length = cmaps [p];
				p++;
			} else if ((cmaps [p] & 0x40) == 0) {
				length = (cmaps [p] & ~0x80) << 8;
				length |= cmaps [p + 1];
				p += 2;
			} else {
				length = (cmaps [p] & ~0xC0) << 24;
				length |= cmaps [p + 1] << 16;
				length |= cmaps [p + 2] << 8;
				length |= cmaps [p + 3];
				p += 4;
			}
			
			if (length < 1)
				return string.Empty;
			
			// The length is a byte count, so 258 bytes decode to 129 UTF-16 characters.
			string value = Encoding.Unicode.GetString (cmaps, p, length);
			
			return value;
		}
		
		internal static byte[] cmaps;
	}
}

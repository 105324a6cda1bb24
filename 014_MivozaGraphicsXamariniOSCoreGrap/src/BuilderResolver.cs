/*
 * Loads a byte table from an embedded manifest resource once, in the static constructor, and
 * serves length-prefixed UTF-16 strings out of it by byte offset. The resource name is a Base64
 * literal decoded as UTF-8, and VectorSerializer.Decode strips the stream header before the bytes
 * are stored in data.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using CoreGraphics;
using UIKit;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics {
	internal class BuilderResolver {
		internal static byte[] data;
		/// <summary>
		/// Runs before the first use of GetString, so data is filled before any offset is read.
		/// </summary>
		static BuilderResolver() {
			if (data == null) {
				String crypt = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
				byte[] rawKey = Convert.FromBase64String(crypt);
				crypt = System.Text.Encoding.UTF8.GetString(rawKey, 0, rawKey.Length);
				var key = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(crypt);
				data = VectorSerializer.Decode(97, key);
			}
		}

		/// <summary>
		/// The high bits of the first byte choose the prefix size: 0 gives a 1-byte length, 10
		/// gives a 14-bit length over 2 bytes, and 11 gives a 30-bit length over 4 bytes. For
		/// example, 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258 bytes, which is 129 UTF-16
		/// characters.
		/// </summary>
		internal static String GetString(int offset) {
			int length = 0;
			if ((BuilderResolver.data[offset] & 0x80) == 0) {
				length  = BuilderResolver.data[offset];
				offset++;
			}
			else if ((BuilderResolver.data[offset] & 0x40) == 0) {
				length  = (BuilderResolver.data[offset] & ~0x80) << 8;
				length |= BuilderResolver.data[offset + 1];
				offset += 2;
			}
			else {
				length  = (BuilderResolver.data[offset] & ~0xC0) << 24;
				length |= BuilderResolver.data[offset + 1] << 16;
				length |= BuilderResolver.data[offset + 2] << 8;
				length |= BuilderResolver.data[offset + 3];
				offset += 4;
			}
			if (length < 1)
				return String.Empty;
			String result = System.Text.Encoding.Unicode.GetString(BuilderResolver.data, offset, length);
			return result;
		}
	}
}

/*
 * Loads an embedded manifest resource, whose name is stored Base64-encoded, into lockHeader. The
 * bytes are passed through Solution.CopyBitmap first. UnregisterIcon then reads length-prefixed
 * UTF-16 strings from that table by offset.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class LineFactory
	{
		internal static byte[] lockHeader;

		static LineFactory ()
		{
			if (lockHeader == null) {
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
				byte[] nameBytes = System.Convert.FromBase64String (resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString (nameBytes, 0, nameBytes.Length);
				Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly ().GetManifestResourceStream (resourceName);
				lockHeader = Solution.CopyBitmap (97, resourceStream);
			}
		}

		public LineFactory ()
		{
		}

		/// <summary>
		/// Prefix rule: high bit clear gives a 1-byte length. A top pattern of 10 gives 14 bits
		/// over 2 bytes, and 11 gives 30 bits over 4 bytes. For example, 0x81 0x02 gives 258.
		/// </summary>
		internal static string UnregisterIcon (int offset)
		{
			int length = 0;
			if ((LineFactory.lockHeader [offset] & 0x80) == 0) {
				length = LineFactory.lockHeader [offset];
				offset++;

			} else

			if ((LineFactory.lockHeader [offset] & 0x40) == 0) {
				length = ((LineFactory.lockHeader [offset]) & ~0x80) << 8;
				length |= LineFactory.lockHeader [offset + 1];
				offset += 2;

			} else {

				length = ((LineFactory.lockHeader [offset]) & ~0xC0) << 24;
				length |= LineFactory.lockHeader [offset + 1] << 16;
				length |= LineFactory.lockHeader [offset + 2] << 8;
				length |= LineFactory.lockHeader [offset + 3];
				offset += 4;
			}

			if (length < 1) {
				return string.Empty;
			}

			// The length counts bytes, not characters, so a length of 6 gives three UTF-16
			// characters.
			string text = System.Text.Encoding.Unicode.GetString (LineFactory.lockHeader, offset, length);
			return text;
		}
	}
}

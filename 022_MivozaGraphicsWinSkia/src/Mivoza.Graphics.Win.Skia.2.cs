/*
 * Loads a byte table once from an embedded resource, converted by ConfigQueue.PublishAssembly,
 * then reads length-prefixed UTF-16 strings from it by offset. The static constructor fills the
 * table before FindBitmap runs, and every string returned is interned.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Skia
{
	internal class BitmapQueue
	{
		internal static readonly byte[] captionLength;
		static BitmapQueue()
		{
			if (BitmapQueue.captionLength == null)
			{
				string text = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
				byte[] bytes = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				BitmapQueue.captionLength = ConfigQueue.PublishAssembly(97L, manifestResourceStream);
			}
		}

		public BitmapQueue()
		{
		}

		internal static string FindBitmap(int captionLength)
		{
			int num = 0;
			// Prefix forms: top bit clear means one byte, 0–127. Bits 10 mean 14 bits over two
			// bytes, and bits 11 mean 30 bits over four. For example, 0x81 0x02 gives 258.
			if ((BitmapQueue.captionLength[captionLength] & 128) == 0)
			{
				num = (int)BitmapQueue.captionLength[captionLength];
				captionLength++;
			}
			else if ((BitmapQueue.captionLength[captionLength] & 64) == 0)
			{
				num = ((int)(BitmapQueue.captionLength[captionLength] & 127) << 8);
				num |= (int)BitmapQueue.captionLength[captionLength + 1];
				captionLength += 2;
			}
			else
			{
				num = ((int)(BitmapQueue.captionLength[captionLength] & 63) << 24);
				num |= (int)BitmapQueue.captionLength[captionLength + 1] << 16;
				num |= (int)BitmapQueue.captionLength[captionLength + 2] << 8;
				num |= (int)BitmapQueue.captionLength[captionLength + 3];
				captionLength += 4;
			}
			// The length counts bytes, so 258 bytes give 129 UTF-16 characters, and zero gives an
			// empty string.
			if (num < 1)
			{
				return string.Empty;
			}
			string @string = Encoding.Unicode.GetString(BitmapQueue.captionLength, captionLength, num);
			return string.Intern(@string);
		}
	}
}

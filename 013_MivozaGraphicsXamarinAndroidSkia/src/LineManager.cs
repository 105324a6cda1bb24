/*
 * Loads a byte table from an embedded resource once and reads length-prefixed UTF-16 strings out
 * of it by offset. The static constructor decodes the resource name, opens the stream and passes
 * it to PartitionSerializer.ConnectForm, whose result becomes versionCache, which ShowDomain
 * relies on.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Text;

	internal class LineManager
	{
		internal static byte[] versionCache;

		static LineManager()
		{
			if (versionCache == null)
			{
				string resourceName = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				versionCache = PartitionSerializer.ConnectForm(97, resourceStream);
			}
		}

		internal static string ShowDomain(int offset)
		{
			var length = 0;
			// The top bits of the first byte give the prefix size: a clear top bit means a
			// one-byte length (0–127), 10 means two bytes carrying 14 bits, and 11 means four
			// bytes carrying 30 bits.
			if ((LineManager.versionCache[offset] & 0x80) == 0)
			{
				length = LineManager.versionCache[offset];
				offset++;
			}
			else if ((LineManager.versionCache[offset] & 0x40) == 0)
			{
				// For example, the bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258, and the text
				// starts two bytes later.
				length = (LineManager.versionCache[offset] & ~0x80) << 8;
				length |= LineManager.versionCache[offset + 1];
				offset += 2;
			}
			else
			{
				length = (LineManager.versionCache[offset] & ~0xc0) << 24;
				length |= LineManager.versionCache[offset + 1] << 16;
				length |= LineManager.versionCache[offset + 2] << 8;
				length |= LineManager.versionCache[offset + 3];
				offset += 4;
			}
			// A zero length returns at once, without calling the decoder.
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, not characters, so 258 bytes yield 129 UTF-16 characters.
			string text = Encoding.Unicode.GetString(LineManager.versionCache, offset, length);
			return text;
		}
	}
}

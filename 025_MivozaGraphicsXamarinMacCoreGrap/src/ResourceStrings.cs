/*
 * Loads a manifest resource once in the static constructor and decodes it. Strings are then read
 * from it by byte offset, each stored as length-prefixed UTF-16.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ResourceStrings
	{
		internal static byte[] resourceData;

		static ResourceStrings()
		{
			if (resourceData == null)
			{
                string data = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                byte[] dataBytes = Convert.FromBase64String(data);
                data = System.Text.Encoding.UTF8.GetString(dataBytes, 0, dataBytes.Length);
                Stream dataStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(data);
                ResourceStrings.resourceData = ResourceDecoder.Decode(97, dataStream);
			}
		}

		/// <summary>
		/// The length prefix takes 1 byte below 0x80, 2 bytes when the top bits are 10, or 4 bytes
		/// when they are 11; for example, 0x81 0x04 gives 260. The length counts bytes, not
		/// characters.
		/// </summary>
		internal static String GetString(int offset)
		{
			int length = 0;

			if ((resourceData[offset] & 0x80) == 0)
			{
				length = resourceData[offset];
				offset += 1;
			}
			else if ((resourceData[offset] & 0x40) == 0)
			{
				length = (resourceData[offset] & ~0x80) << 8;
				length |= resourceData[offset + 1];
				offset += 2;
			}
			else
			{
				length = (resourceData[offset] & ~0xC0) << 24;
				length |= resourceData[offset + 1] << 16;
				length |= resourceData[offset + 2] << 8;
				length |= resourceData[offset + 3];
				offset += 4;
			}

			if (length < 1)
			{
				return String.Empty;
			}

			String value = System.Text.Encoding.Unicode.GetString(resourceData, offset, length);

			return value;
		}
	}
}

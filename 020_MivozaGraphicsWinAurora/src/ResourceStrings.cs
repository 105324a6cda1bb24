/*
 * Decodes a resource name, loads that manifest resource from the running assembly and keeps the
 * result of ClientManager.CloseTextFile as a byte table. GetString reads length-prefixed UTF-16
 * strings from that table by offset.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class ResourceStrings
	{
		internal static readonly byte[] data;

		static ResourceStrings()
		{
			if (ResourceStrings.data == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				byte[] bytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				ResourceStrings.data = ClientManager.CloseTextFile(97L, manifestResourceStream);
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;
			// A clear high bit means a one-byte length. Bits 10 mean two big-endian bytes with the
			// top bit cleared, so 0x81 0x04 gives 260. Bits 11 mean four bytes with the top two
			// bits cleared.
			if ((ResourceStrings.data[offset] & 128) == 0)
			{
				length = ResourceStrings.data[offset];
				offset++;
			}
			else if ((ResourceStrings.data[offset] & 64) == 0)
			{
				length = ((ResourceStrings.data[offset] & -129) << 8);
				length |= ResourceStrings.data[offset + 1];
				offset += 2;
			}
			else
			{
				length = ((ResourceStrings.data[offset] & -193) << 24);
				length |= ResourceStrings.data[offset + 1] << 16;
				length |= ResourceStrings.data[offset + 2] << 8;
				length |= ResourceStrings.data[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, not characters. The string is interned, so equal results
			// share one instance.
			string text = Encoding.Unicode.GetString(ResourceStrings.data, offset, length);
			return string.Intern(text);
		}
	}
}

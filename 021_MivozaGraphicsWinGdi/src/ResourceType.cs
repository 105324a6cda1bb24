/*
 * Loads an embedded resource once, in the static constructor, into the byte table firstSession via
 * PluginSite.EnableBookmark. PublishFile then reads length-prefixed UTF-16 strings from that table
 * by offset.
 */
using System.IO;
using System.Reflection;
using System.Security;

namespace Mivoza.Graphics.Win.Gdi
{
	[SecuritySafeCritical]
	internal class ResourceType
	{
		static ResourceType()
		{
			if (firstSession == null)
			{
				string text = "WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
				byte[] bytes = System.Convert.FromBase64String(text);
				text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				firstSession = PluginSite.EnableBookmark(97L, stream);
			}
		}

		/// <summary>
		/// The length prefix counts bytes. A clear top bit gives 7 bits in one byte. Top bits 10
		/// give 14 bits over two bytes, so 0x81 0x00 means 256. Top bits 11 give 30 bits over four
		/// bytes. Results are interned, and a zero length returns an empty string.
		/// </summary>
		internal static string PublishFile(int offset)
		{
			int length = 0;
			if ((ResourceType.firstSession[offset] & 128) == 0)
			{
				length = ResourceType.firstSession[offset];
				offset++;
			}
			else if ((ResourceType.firstSession[offset] & 64) == 0)
			{
				length = (ResourceType.firstSession[offset] & -129) << 8;
				length |= ResourceType.firstSession[offset + 1];
				offset += 2;
			}
			else
			{
				length = (ResourceType.firstSession[offset] & -193) << 24;
				length |= ResourceType.firstSession[offset + 1] << 16;
				length |= ResourceType.firstSession[offset + 2] << 8;
				length |= ResourceType.firstSession[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string s = System.Text.Encoding.Unicode.GetString(ResourceType.firstSession, offset, length);
			return string.Intern(s);
		}

		internal static readonly byte[] firstSession;
	}
}

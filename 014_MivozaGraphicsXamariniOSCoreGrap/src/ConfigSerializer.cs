/*
 * Loads a byte table once, from an embedded resource, when the class is first used. It then
 * returns strings from that table by offset, each stored as a length prefix followed by that many
 * UTF-16 bytes.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class ConfigSerializer
	{
		internal static byte[] activeNames;

		static ConfigSerializer()
		{
			if (activeNames == null)
			{
				// The Base64 text decodes to the name of the manifest resource that holds the
				// table.
				string str = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
				byte[] bytes = Convert.FromBase64String(str);
				str = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
				activeNames = FormSettings.ShowTemplate(97L, resourceStream);
			}
		}

		internal static string UncheckBookmark(int offset)
		{
			int num = 0;
			// The top bits select the prefix size: high bit clear means one byte (0 to 127), 10
			// means two bytes and 11 means four. The tag bits are masked off, so 0x81 0x02 gives a
			// length of 258 bytes.
			if ((activeNames[offset] & 0x80) == 0)
			{
				num = activeNames[offset];
				offset++;
			}
			else if ((activeNames[offset] & 0x40) == 0)
			{
				num = ((activeNames[offset] & -129) << 8);
				num |= (int)activeNames[offset + 1];
				offset += 2;
			}
			else
			{
				num = ((activeNames[offset] & -193) << 24);
				num |= activeNames[offset + 1] << 16;
				num |= activeNames[offset + 2] << 8;
				num |= (int)activeNames[offset + 3];
				offset += 4;
			}
			if (num < 1)
			{
				return string.Empty;
			}
			string @string = Encoding.Unicode.GetString(activeNames, offset, num);
			return @string;
		}
	}
}

/*
 * Loads an embedded manifest resource once, turns it into bytes through
 * ProcessType.FormatTemplate, and keeps them in a shared static array. AttachToolbar then reads
 * length-prefixed UTF-16 strings from that array by byte offset.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ActionScope
	{
		internal static byte[] data;

		static ActionScope()
		{
			if (data == null)
			{
				string resourceId = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
				byte[] resourceBytes = Convert.FromBase64String(resourceId);
				resourceId = Encoding.UTF8.GetString(resourceBytes, 0, resourceBytes.Length);

				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceId);

				data = ProcessType.FormatTemplate(0x61, stream);
			}
		}

		public ActionScope()
		{
		}

		internal static string AttachToolbar(int pos)
		{
			int stringLen = 0;

			// Top bit clear: the single prefix byte is the length, 0 to 127 bytes.
			if ((ActionScope.data[pos] & 0x80) == 0)
			{
				stringLen = ActionScope.data[pos];
				pos += 1;
			}
			else if ((ActionScope.data[pos] & 0x40) == 0)
			{
				// Prefix 10xxxxxx: a 14-bit length over two bytes, e.g. 0x81 0x02 gives (0x01 <<
				// 8) | 0x02 = 258.
				stringLen = ((ActionScope.data[pos] & ~0x80) << 8);
				stringLen |= ActionScope.data[pos + 1];
				pos += 2;
			}
			else
			{
				// Prefix 11xxxxxx: the two flag bits are masked off, leaving a 30-bit length over
				// four bytes.
				stringLen = ((ActionScope.data[pos] & ~0xc0) << 24);
				stringLen |= (ActionScope.data[pos + 1] << 16);
				stringLen |= (ActionScope.data[pos + 2] << 8);
				stringLen |= ActionScope.data[pos + 3];
				pos += 4;
			}

			if (stringLen < 1)
				return string.Empty;

			// The length counts bytes, not characters, so 258 bytes decode to 129 UTF-16
			// characters.
			string str = Encoding.Unicode.GetString(ActionScope.data, pos, stringLen);

			return str;
		}
	}
}

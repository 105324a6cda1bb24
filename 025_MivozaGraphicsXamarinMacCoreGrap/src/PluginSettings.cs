/*
 * Loads an embedded resource once, when the class is first used, into a shared byte array, and
 * reads strings out of it by offset. The static constructor finds the resource by a name decoded
 * from Base64 and passes its stream through SelectionSerializer.ReduceContext. ReplaceDisk then
 * reads a length prefix at the given offset, followed by that many bytes of UTF-16 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class PluginSettings
	{
		static internal byte[] urlPosition;

		static PluginSettings()
		{
			if (urlPosition == null)
			{
				string label = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
				byte[] data = Convert.FromBase64String(label);
				label = Encoding.UTF8.GetString(data, 0, data.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(label);
				urlPosition = SelectionSerializer.ReduceContext(97L, stream);
			}
		}

		/// <summary>
		/// The prefix takes 1, 2 or 4 bytes, chosen by its top bits. For example, 0x05 gives length
		/// 5 in one byte. The pair 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258 bytes, which is
		/// 129 UTF-16 characters. The length counts bytes, not characters, and zero gives an empty
		/// string.
		/// </summary>
		internal static string ReplaceDisk(int offset)
		{
			int length = 0;
			if ((PluginSettings.urlPosition[offset] & 0x80) == 0)
			{
				length = PluginSettings.urlPosition[offset];
				offset++;
			}
			else if ((PluginSettings.urlPosition[offset] & 0x40) == 0)
			{
				length = (PluginSettings.urlPosition[offset] & ~0x80) << 8;
				length |= PluginSettings.urlPosition[offset + 1];
				offset += 2;
			}
			else
			{
				length = (PluginSettings.urlPosition[offset] & ~0xC0) << 24;
				length |= PluginSettings.urlPosition[offset + 1] << 16;
				length |= PluginSettings.urlPosition[offset + 2] << 8;
				length |= PluginSettings.urlPosition[offset + 3];
				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}
			else
			{
				string name = Encoding.Unicode.GetString(PluginSettings.urlPosition, offset, length);
				return name;
			}
		}
	}
}

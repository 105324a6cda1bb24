/*
 * Loads a byte table once from an embedded resource in the static constructor, then decodes
 * length-prefixed UTF-16 strings from it by offset, interning each result.
 */
#region Import Namespaces

using System;
using System.IO;
using System.Reflection;
using System.Text;

#endregion
namespace MivaFen.Render.Mono {
	internal class IconManager	{
		static IconManager() {
			if(activeNode == null) {
				string b64resource = "WGZpbml1bS5QZGYuUmVuZGVyLk1vbm8k";
				byte[] data = Convert.FromBase64String(b64resource);
				b64resource = Encoding.UTF8.GetString(data, 0, data.Length);
				// The resource name is kept as Base64 and turned into UTF-8 text before the
				// lookup.
				Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream(b64resource);
				activeNode = OptionsService.SplitWindow(97L, str);
			}
		}

		internal static string UpdateDrive(int offset)
		{
			int length = 0;
			// A clear high bit means a one-byte length, so 0x05 gives 5 bytes; top bits 10 use two
			// bytes, and 11 use four.
			if ((IconManager.activeNode[offset] & 128) == 0)
			{
				length = (int)IconManager.activeNode[offset];
				offset++;
			}
			else if ((IconManager.activeNode[offset] & 64) == 0)
			{
				length = ((int)IconManager.activeNode[offset] & -129) << 8;
				length |= (int)IconManager.activeNode[offset + 1];
				offset += 2;
			}
			else
			{
				length = ((int)IconManager.activeNode[offset] & -193) << 24;
				length |= (int)IconManager.activeNode[offset + 1] << 16;
				length |= (int)IconManager.activeNode[offset + 2] << 8;
				length |= (int)IconManager.activeNode[offset + 3];
				offset += 4;
			}
			// A zero length returns an empty string without reading the table.
			if (length < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(IconManager.activeNode, offset, length);
			return string.Intern(text);
		}

		internal static readonly byte[] activeNode;
	}
}

/*
 * Loads a string table once from an embedded resource, whose name is kept Base64-encoded, and
 * reads length-prefixed UTF-16 strings out of it by byte offset. The static constructor runs
 * before HideMenu is first used, so callers need no setup.
 */
using System.Reflection;
using System.IO;
using System.Text;
using System;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DatabaseTree
	{
        internal static byte[] activeContainer;

        static DatabaseTree()
        {
            if (DatabaseTree.activeContainer == null)
            {
                const string file = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";

                byte[] data = Convert.FromBase64String(file);
                string decodedString = Encoding.UTF8.GetString(data, 0, data.Length);

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(decodedString);

                DatabaseTree.activeContainer = ToolbarFactory.ResolveMemory(97, stream);
            }
        }

		/// <summary>
		/// The length prefix takes 1, 2 or 4 bytes, chosen by the top bits of the first byte.
		/// 0xxxxxxx gives a 7-bit length, 10xxxxxx a 14-bit length over two bytes, and 11xxxxxx a
		/// 30-bit length over four bytes. Example: bytes 0x81 0x04 give (1 &lt;&lt; 8) | 4 = 260
		/// bytes, which is 130 UTF-16 characters.
		/// </summary>
		internal static string HideMenu(int offset)
		{
			int length = 0;
			if ((DatabaseTree.activeContainer[offset] & 128) == 0)
			{
				length = (int)DatabaseTree.activeContainer[offset];
				offset++;
			}
			else if ((DatabaseTree.activeContainer[offset] & 64) == 0)
			{
				length = ((int)(DatabaseTree.activeContainer[offset] & 127) << 8);
				length |= (int)DatabaseTree.activeContainer[offset + 1];
				offset += 2;
			}
			else
			{
				length = ((int)(DatabaseTree.activeContainer[offset] & 63) << 24);
				length |= (int)DatabaseTree.activeContainer[offset + 1] << 16;
				length |= (int)DatabaseTree.activeContainer[offset + 2] << 8;
				length |= (int)DatabaseTree.activeContainer[offset + 3];
				offset += 4;
			}
			// A zero length returns the empty string without reading anything after the prefix.
			if (length < 1)
			{
				return string.Empty;
			}
			string result = Encoding.Unicode.GetString(DatabaseTree.activeContainer, offset, length);
			return result;
		}
	}
}

/*
 * Loads a byte table once, in the static constructor, from an embedded resource passed through
 * Disk.DisconnectConnection. CloneLine then reads length-prefixed UTF-16 strings from that table
 * by offset and interns each result.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace MivaFen.Render.Mono
{
	internal class ToolboxSettings
	{
		internal static readonly byte[] propStoreAvailable;
		static ToolboxSettings()
		{
			if (propStoreAvailable == null)
			{
				// The resource name is stored Base64-encoded and decoded as UTF-8 before the
				// lookup.
				String manifestResourceName = "WGZpbml1bS5QZGYuUmVuZGVyLk1vbm8k";
				Byte[] bytes = System.Convert.FromBase64String(manifestResourceName);
				manifestResourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestResourceName);
				propStoreAvailable = Disk.DisconnectConnection(97, stream);
			}
		}
		internal static String CloneLine(int offset)
		{
			int length = 0;
			// The length prefix is big-endian and 1, 2 or 4 bytes long. A clear top bit means a
			// 7-bit length, a top-bit pattern of 10 means 14 bits in two bytes, and 11 means 30
			// bits in four bytes. Bytes 0x81 0x04, for example, give (0x01 << 8) | 0x04 = 260.
			if ((ToolboxSettings.propStoreAvailable[offset] & 128) == 0)
			{
				length = ToolboxSettings.propStoreAvailable[offset];
				offset = (offset + 1);
			}
			else
			{
				if ((ToolboxSettings.propStoreAvailable[offset] & 64) == 0)
				{
					length = ((ToolboxSettings.propStoreAvailable[offset] & -129) << 8);
					length = (length | ToolboxSettings.propStoreAvailable[offset + 1]);
					offset = (offset + 2);
				}
				else
				{
					length = ((ToolboxSettings.propStoreAvailable[offset] & -193) << 24);
					length = (length | (ToolboxSettings.propStoreAvailable[offset + 1]) << 16);
					length = (length | (ToolboxSettings.propStoreAvailable[offset + 2]) << 8);
					length = (length | ToolboxSettings.propStoreAvailable[offset + 3]);
					offset = (offset + 4);
				}
			}
			if (length < 1)
			{
				return string.Empty;
			}
			// Length counts bytes, not characters, so 260 bytes decode to 130 UTF-16 characters.
			String manifestResourceName = Encoding.Unicode.GetString(ToolboxSettings.propStoreAvailable, offset, length);
			// Interning lets repeated calls for the same offset share one string instance.
			return String.Intern(manifestResourceName);
		}
	}
}

/*
 * Loads a byte table once, in the static constructor, from an embedded resource whose name is
 * stored Base64-encoded and unpacked through EditorSerializer. UnregisterTextFile reads a
 * length-prefixed UTF-16 string from that table at a given offset.
 */
using System;
using System.IO;
using System.Text;

namespace MivaFen.View.Xamarin.Android
{
	internal class MethodTable
	{
		static MethodTable()
		{
			if (activeContainer == null)
			{
				string ResourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
				byte[] data = Convert.FromBase64String(ResourceName);
				ResourceName = Encoding.UTF8.GetString(data, 0, data.Length);
				Stream res = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName);
				activeContainer = EditorSerializer.PublishEditor(97L, res);
			}
		}

		internal static byte[] activeContainer;

		/// <summary>
		/// The prefix gives a byte count. It is one byte when the top bit is clear (0 to 127), two
		/// bytes when the top bits are 10, and otherwise four bytes with the top two bits masked
		/// off. Example: a prefix of 0x81 0x04 gives (0x01&lt;&lt;8)|0x04 = 260 bytes, which is 130
		/// UTF-16 characters.
		/// </summary>
		internal static string UnregisterTextFile(int offset)
		{
			int vlength = 0;
			if ((activeContainer[offset] & 0x80) == 0)
			{
				vlength = activeContainer[offset];
				offset++;
			}
			else if ((activeContainer[offset] & 0x40) == 0)
			{
				vlength = ((activeContainer[offset] & ~0x80) << 8);
				vlength |= (activeContainer[offset + 1]);
				offset += 2;
			}
			else
			{
				vlength = ((activeContainer[offset] & ~0xC0) << 24);
				vlength |= (activeContainer[offset + 1] << 16);
				vlength |= (activeContainer[offset + 2] << 8);
				vlength |= (activeContainer[offset + 3]);
				offset += 4;
			}

			// A zero length returns an empty string without reading any further.
			if (vlength < 1)
				return string.Empty;

			string result = Encoding.Unicode.GetString(activeContainer, offset, vlength);
			return result;
		}
	}
}

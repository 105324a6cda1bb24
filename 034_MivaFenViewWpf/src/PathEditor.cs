/*
 * Loads an embedded resource, unpacks it once in the static constructor through
 * ConfigSerializer.SplitAspect, and serves length-prefixed UTF-16 strings from the resulting bytes
 * by offset.
 */
using System;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Wpf
{
	internal class PathEditor
	{
		internal static readonly byte[] rootUserData;

		static PathEditor()
		{
			if (PathEditor.rootUserData == null)
			{
				string s = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
				byte[] bytes = Convert.FromBase64String(s);
				s = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				System.IO.Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
				PathEditor.rootUserData = ConfigSerializer.SplitAspect(97L, manifestResourceStream);
			}
		}

		/// <summary>
		/// The prefix gives a byte count. A clear high bit means one byte (0 to 127); top bits 10
		/// mean 14 bits over two bytes; 11 means 30 bits over four bytes, big-endian. Example: 0x81
		/// 0x04 gives 260 bytes, which is 130 chars.
		/// </summary>
		internal static string SelectPage(int offset)
		{
			int count;
			if ((PathEditor.rootUserData[offset] & 128) == 0)
			{
				count = (int)PathEditor.rootUserData[offset];
				offset++;
			}
			else if ((PathEditor.rootUserData[offset] & 64) == 0)
			{
				count = ((int)(PathEditor.rootUserData[offset] & 127) << 8);
				count |= (int)PathEditor.rootUserData[offset + 1];
				offset += 2;
			}
			else
			{
				count = ((int)(PathEditor.rootUserData[offset] & 63) << 24);
				count |= (int)PathEditor.rootUserData[offset + 1] << 16;
				count |= (int)PathEditor.rootUserData[offset + 2] << 8;
				count |= (int)PathEditor.rootUserData[offset + 3];
				offset += 4;
			}
			if (count < 1)
			{
				return string.Empty;
			}
			string s = Encoding.Unicode.GetString(PathEditor.rootUserData, offset, count);
			return string.Intern(s);
		}
	}
}

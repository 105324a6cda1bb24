/*
 * Loads one byte table from an embedded resource, decoded through XmlFileLayout.ChangeWindow, and
 * reads length-prefixed UTF-16 strings from it by offset. The static constructor fills fontToken
 * before JoinBuilder can index it.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
	class DirectoryHelper
	{
		internal static readonly byte[] fontToken = null;

		static DirectoryHelper()
		{
			if (fontToken == null)
			{
				string input = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
				byte[] base64Bytes = Convert.FromBase64String(input);
				string name = System.Text.Encoding.UTF8.GetString(base64Bytes, 0, base64Bytes.Length);

				System.IO.Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
				fontToken = XmlFileLayout.ChangeWindow(97, manifestResourceStream);
			}
		}

		/// <summary>
		/// The length prefix is big-endian and one, two or four bytes long, chosen by the top bits
		/// of its first byte; e.g. 0x81 0x02 gives 0x0102 = 258 bytes, read as 129 UTF-16
		/// characters.
		/// </summary>
		internal static String JoinBuilder(int offset)
		{
			int length = 0;
			if ((DirectoryHelper.fontToken[offset] & 0x80) == 0)
			{
				length = (int)DirectoryHelper.fontToken[offset];
				offset += 1;
			}
			else if ((DirectoryHelper.fontToken[offset] & 0x40) == 0)
			{
				length = (((int)DirectoryHelper.fontToken[offset] & ~0x80) << 8);
				length |= ((int)DirectoryHelper.fontToken[offset + 1]);
				offset += 2;
			}
			else
			{
				length = (((int)DirectoryHelper.fontToken[offset + 0] & ~0xC0) << 24);
				length |= ((int)DirectoryHelper.fontToken[offset + 1] << 16);
				length |= ((int)DirectoryHelper.fontToken[offset + 2] << 8);
				length |= (int)DirectoryHelper.fontToken[offset + 3];
				offset += 4;
			}

			// A zero length returns the empty string without interning.
			if (length < 1)
				return string.Empty;

			string result = System.Text.Encoding.Unicode.GetString(DirectoryHelper.fontToken, offset, length);
			return String.Intern(result);
		}
	}
}

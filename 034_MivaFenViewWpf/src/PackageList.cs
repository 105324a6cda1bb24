/*
 * Loads a byte table once from an embedded resource whose name is stored Base64-encoded, then
 * serves interned UTF-16 strings from it by byte offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Content;

namespace MivaFen.View.Wpf
{
	internal class PackageList
	{
		internal static readonly byte[] previousName;

		static PackageList()
		{
			if (previousName == null)
			{
				string s = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
				byte[] bytes = Convert.FromBase64String(s);
				s = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
				previousName = FileSettings.DeployTextFile(97L, resourceStream);
			}
		}

		/// <summary>
		/// The entry at index starts with a big-endian length prefix. If the top bit is clear it is
		/// one byte (0–127). A 10 prefix makes it two bytes (14 bits), and 11 makes it four bytes
		/// (30 bits). Example: bytes 0x81 0x02 give (0x01&lt;&lt;8)|0x02 = 258. The length counts
		/// bytes, so a prefix of 0x0A decodes 10 bytes as 5 UTF-16 characters.
		/// </summary>
		internal static string CopyFunction(int index)
		{
			int num = 0;
			if ((previousName[index] & 0x80) == 0)
			{
				num = previousName[index];
				index++;
			}
			else if ((previousName[index] & 0x40) == 0)
			{
				// The -129 mask clears only bit 7. The -193 mask in the four-byte case clears bits
				// 6 and 7.
				num = ((previousName[index] & -129) << 8);
				num |= previousName[index + 1];
				index += 2;
			}
			else
			{
				num = ((previousName[index] & -193) << 24);
				num |= (previousName[index + 1] << 16);
				num |= (previousName[index + 2] << 8);
				num |= previousName[index + 3];
				index += 4;
			}
			// A zero length returns an empty string without decoding anything.
			if (num <= 0)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(previousName, index, num);
			return string.Intern(text);
		}
	}
}

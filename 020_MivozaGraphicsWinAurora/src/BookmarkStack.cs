/*
 * Loads a byte table once, in the static constructor, from an embedded manifest resource whose
 * name is stored as Base64 UTF-8 text. ConnectConfig then returns interned strings from that
 * table: at the given byte offset it reads a length prefix, then that many bytes of UTF-16
 * little-endian text.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
	using System.IO;
	using System.Reflection;

	internal class BookmarkStack
	{
		static BookmarkStack()
		{
			if (userDataCount == null)
			{
				string s = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				byte[] buffer = System.Convert.FromBase64String(s);
				s = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
				Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
				userDataCount = QueueHelper.FormatPath(97, stm);
			}
		}

		internal static string ConnectConfig(int offset)
		{
			int length;
			// The top bits of the first byte pick the prefix width: 0xxxxxxx is a 1-byte length,
			// 10xxxxxx a 2-byte big-endian length and 11xxxxxx a 4-byte one. For example, 0x81
			// 0x02 gives (0x01 << 8) | 0x02 = 258.
			if ((userDataCount[offset] & 0x80) == 0)
			{
				length = userDataCount[offset];
				offset++;
			}
			else if ((userDataCount[offset] & 0x40) == 0)
			{
				length = (userDataCount[offset] & ~0x80) << 8;
				length |= userDataCount[offset + 1];
				offset += 2;
			}
			else
			{
				length = (userDataCount[offset] & ~0xC0) << 24;
				length |= userDataCount[offset + 1] << 16;
				length |= userDataCount[offset + 2] << 8;
				length |= userDataCount[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string result = System.Text.Encoding.Unicode.GetString(userDataCount, offset, length);
			return string.Intern(result);
		}

		internal readonly static byte[] userDataCount;
	}
}

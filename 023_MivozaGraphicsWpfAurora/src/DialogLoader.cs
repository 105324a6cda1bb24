/*
 * Loads a byte table once, from an embedded resource passed through PathResolver.UncheckPlugin,
 * and serves strings from it: TestPartition reads a length prefix at the given offset and decodes
 * the bytes that follow as UTF-16, returning an interned string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
	class DialogLoader
	{
		internal static readonly byte[] urlList;

		static DialogLoader()
		{
			if (urlList == null)
			{
				byte[] nameBytes = Convert.FromBase64String("WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==");
				String resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream strm = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				urlList = PathResolver.UncheckPlugin(97, strm);
			}
		}

		internal static String TestPartition(int urlList)
		{
			int num_chars = 0;
			// The high bits set the prefix width: 0xxxxxxx takes one byte, 10xxxxxx two and
			// 11xxxxxx four, so 0x81 0x02 gives (0x01<<8)|0x02 = 258.
			if ((DialogLoader.urlList[urlList] & 0x80) == 0)
			{
				num_chars = DialogLoader.urlList[urlList++];
			}
			else if ((DialogLoader.urlList[urlList] & 0x40) == 0)
			{
				num_chars = (DialogLoader.urlList[urlList++] & ~0x80) << 8;
				num_chars |= DialogLoader.urlList[urlList++];
			}
			else
			{
				num_chars = (DialogLoader.urlList[urlList++] & ~0xC0) << 24;
				num_chars |= DialogLoader.urlList[urlList++] << 16;
				num_chars |= DialogLoader.urlList[urlList++] << 8;
				num_chars |= DialogLoader.urlList[urlList++];
			}

			if (num_chars < 1)
			{
				return string.Empty;
			}

			// The decoded length counts bytes, not characters, and starts just past the prefix.
			String ret = Encoding.Unicode.GetString(DialogLoader.urlList, urlList, num_chars);
			return string.Intern(ret);
		}
	}

}

/*
 * Loads a byte table once from an embedded resource, whose name comes from a Base64 UTF-8 string,
 * by passing the resource stream to BookmarkLayout.SplitAspect. SelectPage then reads strings from
 * that table by offset: a length prefix, then UTF-16 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class OutlineCollection
	{
		internal static readonly byte[] rootUserData;
		static OutlineCollection()
		{
			if (rootUserData == null)
			{
				string text = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
				byte[] bytes = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				rootUserData = BookmarkLayout.SplitAspect(97L, manifestResourceStream);
			}
		}
		/// <summary>
		/// Internal method. Not intended to be used directly in your code.
		/// </summary>
		public OutlineCollection()
		{
		}
		internal static string SelectPage(int rootUserData)
		{
			int num = 0;
			// A clear high bit means a one-byte length, so 0x05 gives 5. Bits 10 mean a two-byte,
			// 15-bit length, so 0x81 0x02 gives (1<<8)|2 = 258. Bits 11 mean a four-byte, 30-bit
			// length.
			if ((OutlineCollection.rootUserData[rootUserData] & 128) == 0)
			{
				num = OutlineCollection.rootUserData[rootUserData];
				rootUserData++;
			}
			else if ((OutlineCollection.rootUserData[rootUserData] & 64) == 0)
			{
				num = (OutlineCollection.rootUserData[rootUserData] & 0x7F) << 8;
				num |= OutlineCollection.rootUserData[rootUserData + 1];
				rootUserData += 2;
			}
			else
			{
				num = (OutlineCollection.rootUserData[rootUserData] & 0x3F) << 24;
				num |= OutlineCollection.rootUserData[rootUserData + 1] << 16;
				num |= OutlineCollection.rootUserData[rootUserData + 2] << 8;
				num |= OutlineCollection.rootUserData[rootUserData + 3];
				rootUserData += 4;
			}
			if (num < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, so n characters take 2n bytes.
			string text = Encoding.Unicode.GetString(OutlineCollection.rootUserData, rootUserData, num);
			// Interning makes repeated calls for equal text return one shared instance.
			return string.Intern(text);
		}
	}
}

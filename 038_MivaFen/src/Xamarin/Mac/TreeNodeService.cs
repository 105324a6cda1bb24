/*
 * Loads one embedded resource when the type is first used, decodes it through
 * ServerResolver.FindPane, and serves strings out of the resulting byte table by offset. The
 * resource name is kept as Base64 text and turned back into UTF-8 before the lookup.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace MivaFen.Xamarin.Mac
{
	internal class TreeNodeService
	{
		internal static readonly byte[] activeOptions;

		static TreeNodeService()
		{
			if (activeOptions == null)
			{
				string json = "WGZpbml1bS5QZGYuWGFtYXJpbi5NYWMk";
				byte[] buff = System.Convert.FromBase64String(json);
				json = System.Text.Encoding.UTF8.GetString(buff, 0, buff.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(json);
				activeOptions = ServerResolver.FindPane(97L, stream);
			}
		}

		/// <summary>
		/// The offset points at a length prefix: a clear top bit means one byte (0 to 127), top
		/// bits 10 mean 14 bits over two bytes, and top bits 11 mean 30 bits over four. Example:
		/// 0x81 0x02 gives (0x01&lt;&lt;8)|0x02 = 258.
		/// </summary>
		internal static string ClearVector(int activeOptions)
		{
			int count = 0;
			if ((TreeNodeService.activeOptions[activeOptions] & 128) == 0)
			{
				count = TreeNodeService.activeOptions[activeOptions];
				activeOptions++;
			}
			else if ((TreeNodeService.activeOptions[activeOptions] & 64) == 0)
			{
				count = (TreeNodeService.activeOptions[activeOptions] & ~128) << 8;
				count |= TreeNodeService.activeOptions[activeOptions + 1];
				activeOptions += 2;
			}
			else
			{
				count = (TreeNodeService.activeOptions[activeOptions] & ~192) << 24;
				count |= (TreeNodeService.activeOptions[activeOptions + 1]) << 16;
				count |= (TreeNodeService.activeOptions[activeOptions + 2]) << 8;
				count |= TreeNodeService.activeOptions[activeOptions + 3];
				activeOptions += 4;
			}

			// A zero length yields the empty string without reading further.
			if (count < 1)
			{
				return string.Empty;
			}

			// The length counts bytes of UTF-16 text, so 258 bytes yield 129 characters; interning
			// makes repeated lookups return one shared instance.
			string str = System.Text.Encoding.Unicode.GetString(TreeNodeService.activeOptions, activeOptions, count);
			return string.Intern(str);
		}
	}
}

/*
 * Loads an embedded byte table once, when the class is first used, and serves length-prefixed
 * UTF-16 strings from it by byte offset.
 */
using System;
using System.IO;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class ServerManager
	{
		internal static readonly byte[] versionAvailable;

		static ServerManager()
		{
			if (versionAvailable == null)
			{
				// The manifest resource name is kept as Base64 text and decoded as UTF-8 before
				// the lookup.
				string s = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				byte[] bytes = System.Convert.FromBase64String(s);
				s = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream st = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
				versionAvailable = ProcessResolver.SaveNode(97L, st);
			}
		}

		internal static string DeployAspect(int idx)
		{
			int len = 0;
			// The top bits of the first byte pick the prefix size. With 0 it is one byte, up to
			// 127. With 10 it is two bytes holding 14 bits, so 0x81 0x02 gives 258. With 11 it is
			// four bytes holding 30 bits.
			if ((versionAvailable[idx] & 0x80) == 0)
			{
				len = versionAvailable[idx];
				// offset next to number of characters
				idx++;
			}
			else if ((versionAvailable[idx] & 0x40) == 0)
			{
				len = ((versionAvailable[idx] & ~0x80) << 8);
				len |= versionAvailable[idx + 1];
				idx += 2;
			}
			else
			{
				len = ((versionAvailable[idx] & ~0xc0) << 24);
				len |= (versionAvailable[idx + 1] << 16);
				len |= (versionAvailable[idx + 2] << 8);
				len |= versionAvailable[idx + 3];
				idx += 4;
			}

			if (len < 1) return string.Empty;

			// The length counts bytes, so 258 bytes give 129 UTF-16 characters.
			string value = System.Text.Encoding.Unicode.GetString(versionAvailable, idx, len);
			// Interning returns the pooled instance, so repeated reads of one offset share a
			// single string.
			return System.String.Intern(value);
		}
	}
}

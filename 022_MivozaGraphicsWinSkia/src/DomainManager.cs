/*
 * Loads a manifest resource from this assembly, whose name comes from a Base64 string, and turns
 * it into one byte buffer through NetworkResolver.BuildReference. UpdateGroup then reads
 * length-prefixed UTF-16 strings from that buffer at given offsets.
 */
using System;
using System.IO;
using System.Text;

namespace Mivoza.Graphics.Win.Skia
{
	internal class DomainManager
	{
		internal static readonly byte[] loadResource;

		/// <summary>
		/// Runs once before any member is used, so UpdateGroup always sees the filled buffer.
		/// </summary>
		static DomainManager()
		{
			if (loadResource == null)
			{
				string base64assemblyName = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
				byte[] assemblyNameBytes = System.Convert.FromBase64String(base64assemblyName);
				string assemblyName = Encoding.UTF8.GetString(assemblyNameBytes, 0, assemblyNameBytes.Length);
				Stream res = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyName);
				loadResource = NetworkResolver.BuildReference(97L, res);
			}
		}

		public DomainManager()
		{
		}

		/// <summary>
		/// The length prefix takes 1, 2 or 4 big-endian bytes, chosen by the top bits of the first
		/// byte. For example, bytes 0x81 0x02 give (0x01 &lt;&lt; 8) | 0x02 = 258.
		/// </summary>
		internal static string UpdateGroup(int offset)
		{
			int length = 0;
			if ((loadResource[offset] & 128) == 0)
			{
				length = loadResource[offset];
				offset++;
			}
			else if ((loadResource[offset] & 64) == 0)
			{
				length = (loadResource[offset] & ~128) << 8;
				length |= loadResource[offset + 1];
				offset += 2;
			}
			else
			{
				length = (loadResource[offset] & ~192) << 24;
				length |= loadResource[offset + 1] << 16;
				length |= loadResource[offset + 2] << 8;
				length |= loadResource[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, not characters, so 258 bytes decode to 129 UTF-16 chars.
			string result = Encoding.Unicode.GetString(loadResource, offset, length);
			return string.Intern(result);
		}
	}
}

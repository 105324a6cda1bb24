/*
 * Loads a manifest resource once in the static constructor and unpacks it through
 * DeploymentEventArgs into a byte table. EnableVector then returns interned strings read from that
 * table by offset.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
	using System;
	using System.IO;
	using System.Resources;
	using System.Text;
	internal class ProcessResolver
	{
		internal static readonly byte[] activeVersion;

		static ProcessResolver()
		{
			if (ProcessResolver.activeVersion == null)
			{
				// The resource name is stored base64-encoded and decoded as UTF-8 before the
				// lookup.
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
				byte[] bytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				ProcessResolver.activeVersion = DeploymentEventArgs.ExtractControl(97L, manifestResourceStream);
			}
		}

		/// <summary>
		/// Reads a length prefix at offset. A clear high bit means one byte (0–127), the bit pair
		/// 10 means a 14-bit two-byte length and 11 means a 30-bit four-byte length. For example,
		/// 0x81 0x02 gives 258 bytes, which is 129 UTF-16 characters.
		/// </summary>
		internal static string EnableVector(int offset)
		{
			int length = 0;
			if ((ProcessResolver.activeVersion[offset] & 128) == 0)
			{
				length = (int)ProcessResolver.activeVersion[offset];
				offset++;
			}
			else
			{
				if ((ProcessResolver.activeVersion[offset] & 64) == 0)
				{
					length = ((int)(ProcessResolver.activeVersion[offset] & 127) << 8 | (int)ProcessResolver.activeVersion[offset + 1]);
					offset += 2;
				}
				else
				{
					length = ((int)(ProcessResolver.activeVersion[offset] & 63) << 24 | (int)ProcessResolver.activeVersion[offset + 1] << 16 | (int)ProcessResolver.activeVersion[offset + 2] << 8 | (int)ProcessResolver.activeVersion[offset + 3]);
					offset += 4;
				}
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string s = Encoding.Unicode.GetString(ProcessResolver.activeVersion, offset, length);
			// Interning makes repeated reads of equal text share one string instance.
			return string.Intern(s);
		}
	}
}

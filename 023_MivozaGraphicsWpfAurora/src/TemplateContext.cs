/*
 * Loads an embedded resource whose name is stored in Base64, passes it with the constant 97 to
 * PackageQueue.RebuildGroup, and keeps the resulting bytes. BatchBuildDisk reads length-prefixed
 * UTF-16 strings from those bytes at a given offset.
 */
using System;
using System.Text;
using System.Security;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class TemplateContext
	{
    internal static readonly byte[] nextPath;
    static TemplateContext()
    {
      if (nextPath == null)
      {
        string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
        byte[] decodeBuffer = System.Convert.FromBase64String(resourceName);
        resourceName = System.Text.Encoding.UTF8.GetString(decodeBuffer, 0,
            decodeBuffer.Length);

        System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().
            GetManifestResourceStream(resourceName);
        nextPath = PackageQueue.RebuildGroup(97L, stream);
      }
    }
		/// <summary>
		/// If the top bit of the prefix is clear, one byte holds the length (0..127). A 10 pattern
		/// means two bytes with 14 bits, and 11 means four bytes with 30 bits. E.g. 0x81 0x02 gives
		/// 258 bytes, which is 129 characters.
		/// </summary>
		internal static string BatchBuildDisk(int offset)
		{
			int length = 0;
			if ((TemplateContext.nextPath[offset] & 0x80) == 0)
			{
				length = TemplateContext.nextPath[offset];
				offset++;
			}
			else if ((TemplateContext.nextPath[offset] & 0x40) == 0)
			{
				length = ((TemplateContext.nextPath[offset] & 0xff7f) << 8);
				length |= TemplateContext.nextPath[offset + 1];
				offset += 2;
			}
			else
			{
				length = ((TemplateContext.nextPath[offset] & 0xff3f) << 24);
				length |= (TemplateContext.nextPath[offset + 1] << 16);
				length |= (TemplateContext.nextPath[offset + 2] << 8);
				length |= TemplateContext.nextPath[offset + 3];
				offset += 4;
			}
			// A zero length yields an empty string without decoding.
			if (length < 1)
			{
				return String.Empty;
			}
			// The length counts bytes, not characters. The string is interned so that repeated
			// reads share one instance.
			string text = System.Text.Encoding.Unicode.GetString(TemplateContext.nextPath, offset, length);
			return String.Intern(text);
		}
	}
}

/*
 * Loads a byte blob once, in the static constructor, from an embedded resource that PackageTable
 * unwraps, then serves length-prefixed UTF-16 strings from it by byte offset, so every
 * BatchBuildMethod call depends on that constructor having filled handlerHeader.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class IconEditor
	{
        static IconEditor()
        {
            if (handlerHeader == null)
            {
                // The resource name is stored Base64-encoded and turned back into text as UTF-8
                // before the manifest lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==";
                byte[] textFormatter = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(textFormatter, 0, textFormatter.Length);
                System.IO.Stream document = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                handlerHeader = PackageTable.SelectAssistant(97,document);
            }
        }

		internal static readonly System.Byte[] handlerHeader;

		//@ Reads the unwrapped user string stored at the given offset.
		internal static string BatchBuildMethod(int handlerHeader)
		{
			int system = 0;
			// The length prefix is big-endian and its top bits set its width: 0xxxxxxx is one
			// byte, 10xxxxxx two, 11xxxxxx four; for example 0x81 0x02 gives (0x01 << 8) | 0x02 =
			// 258.
			if ((IconEditor.handlerHeader[handlerHeader] & 0x80) == 0)
			{
				system = IconEditor.handlerHeader[handlerHeader];
				++handlerHeader;
			}
			else if ((IconEditor.handlerHeader[handlerHeader] & 0x40) == 0)
			{
				system = (IconEditor.handlerHeader[handlerHeader] & (~0x80)) << 8;
				system |= IconEditor.handlerHeader[handlerHeader+1];
				handlerHeader += 2;		
			}
			else
			{
				system = (IconEditor.handlerHeader[handlerHeader] & (~0xc0)) << 24;
				system |= IconEditor.handlerHeader[handlerHeader+1] << 16;
				system |= IconEditor.handlerHeader[handlerHeader+2] << 8;
				system |= IconEditor.handlerHeader[handlerHeader+3];
				handlerHeader += 4;
			}
			if (system < 1)
				return String.Empty;
			// The prefix counts bytes, not characters, so 258 bytes yield 129 UTF-16 characters;
			// interning makes repeated reads of one offset return a shared instance.
			String qualifier = System.Text.Encoding.Unicode.GetString(IconEditor.handlerHeader, handlerHeader, system);
			return String.Intern(qualifier);
		}
	}
}

/*
 * Loads an embedded manifest resource once, in the static constructor, and decodes it with
 * ResourceDecoder. GetString then serves strings from the decoded bytes by offset. Each string is
 * a length prefix followed by that many bytes of UTF-16 text.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	using System;
	using System.Text;
	using System.IO;

	using global::CoreGraphics;

	using MivaFen.PdfFunctions;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces; 
	
    internal class StringResources
    {
        internal static byte[] data;

        static StringResources()
        {
            if (data == null)
            {
                // The resource name is stored in Base64 and turned into text with UTF-8 before the
                // lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);

                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                
                data = ResourceDecoder.Decode(97, stream);
            }
        }

		/// <summary>
		/// Reads the length prefix by its top bits: a clear high bit gives a 1-byte length up to
		/// 127, bits 10 give a 2-byte 14-bit length, and bits 11 give a 4-byte 30-bit length.
		/// Example: prefix bytes 0x81 0x00 give 256. The length counts bytes, so a two-character
		/// string has length 4, and a zero length returns an empty string.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;
			if ((StringResources.data[offset] & 0x80) == 0)
			{
				length = StringResources.data[offset];
				offset += 1;
			}
			else
			{
				if ((StringResources.data[offset] & 0x40) == 0)
				{
					length = (StringResources.data[offset] & ~0x80) << 8;
					length = length | (StringResources.data[offset + 1] & 0xff);

					offset += 2;
				}
				else
				{
					length = (StringResources.data[offset] & ~0xC0) << 24;
					length = length | ((StringResources.data[offset + 1] & 0xff) << 16);
					length = length | ((StringResources.data[offset + 2] & 0xff) << 8);
					length = length | ((StringResources.data[offset + 3] & 0xff));

					offset += 4;
				}
			}

			if (length < 1)
			{
				return string.Empty;
			}

			string text = System.Text.Encoding.Unicode.GetString(StringResources.data, offset, length);
            
			return text;
		}
	}
}

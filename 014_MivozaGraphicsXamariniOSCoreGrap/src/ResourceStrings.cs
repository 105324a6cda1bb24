/*
 * Holds a byte table that the static constructor loads once from a manifest resource of the
 * executing assembly and passes through ResourceDecoder.Decode. The resource name is stored
 * Base64-encoded and turned into UTF-8 text before the lookup. GetString reads length-prefixed
 * UTF-16 strings out of the table by offset.
 */
using System;
using System.IO;
using System.Reflection;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class ResourceStrings
    {
        internal static byte[] data;

        static ResourceStrings()
        {
            if (ResourceStrings.data == null)
            {
                string s = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] buffer = System.Convert.FromBase64String(s);
                s = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                Stream stream =
                    Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream(s);

                ResourceStrings.data = ResourceDecoder.Decode(97, stream);
            }
        }

        public ResourceStrings()
        {
        }

        /// <summary>
        /// The top bits of the byte at offset choose the prefix size. A clear top bit means one
        /// byte (0..127); bits 10 mean two bytes with the top bit masked; bits 11 mean four bytes
        /// with the top two bits masked. For example, 0x81 0x02 gives 258. The length counts bytes,
        /// not characters, and is decoded as UTF-16 little-endian; a length of zero returns an
        /// empty string.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((ResourceStrings.data[offset] & 128) == 0)
            {
                length = ResourceStrings.data[offset];
                offset++;
            }
            else if ((ResourceStrings.data[offset] & 64) == 0)
            {
                length = (ResourceStrings.data[offset] & ~128) << 8;
                length |= ResourceStrings.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (ResourceStrings.data[offset] & ~192) << 24;
                length |= ResourceStrings.data[offset + 1] << 16;
                length |= ResourceStrings.data[offset + 2] << 8;
                length |= ResourceStrings.data[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return String.Empty;

            string s = System.Text.Encoding.Unicode.GetString(ResourceStrings.data, offset, length);
            return s;
        }
    }
}

/*
 * Loads an embedded resource once, the first time the type is used, and decodes it with
 * ResourceDecoder into the shared data array. GetString then reads length-prefixed UTF-16 strings
 * from that array by byte offset.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

using CoreGraphics;

using System.Reflection;
using System.IO;
using System.Security;
using System.Runtime;
using System.Runtime.Versioning;
using System.Text;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class StringTable
    {
        static internal byte[] data;


        static StringTable()
        {
            if (data == null)
            {
                string name = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = System.Convert.FromBase64String(name);
                name = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                // The resource name is stored as Base64 and converted back to UTF-8 text before
                // the lookup.
                Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                data = ResourceDecoder.Decode(97, s);
            }
        }

        public StringTable()
        {

        }

        /// <summary>
        /// The top bits of the first byte set the width of the length prefix. A clear top bit gives
        /// a one-byte length up to 127, bits 10 give a 14-bit length over two bytes, and bits 11
        /// give a 30-bit length over four bytes. For example, bytes 0x81 0x02 give a length of 258.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((StringTable.data[offset] & 128) == 0)
            {
                length = StringTable.data[offset];
                offset++;
            }
            //2 bytes
            else if ((StringTable.data[offset] & 64) == 0)
            {
                length = (StringTable.data[offset] & ~128) << 8;
                length |= StringTable.data[offset + 1];
                offset += 2;
            }
            //4 bytes
            else
            {
                length = (StringTable.data[offset] & ~192) << 24;
                length |= StringTable.data[offset + 1] << 16;
                length |= StringTable.data[offset + 2] << 8;
                length |= StringTable.data[offset + 3];
                offset += 4;
            }

            // The length counts bytes, not characters; a length of zero returns an empty string
            // without decoding anything.
            if (length < 1)
            {
                return string.Empty;
            }

            var result = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, length);

            return result;
        }
    }
}

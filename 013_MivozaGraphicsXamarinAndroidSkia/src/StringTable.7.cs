/*
 * Loads a byte table once from an embedded manifest resource, through ResourceDecoder, in the
 * static constructor. GetString then reads length-prefixed UTF-16 strings at byte offsets into
 * that table.
 */
using Android.Graphics;
using SkiaSharp;
using System;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using System.IO;
using MivaFen.PdfFunctions;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class StringTable
    {
        internal static byte[] Data = null;

        static StringTable()
        {
            if (Data == null)
            {
                // The resource name is stored Base64-encoded and turned back into text as UTF-8
                // before the lookup.
                string resourceId = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                var decoded = System.Convert.FromBase64String(resourceId);
                resourceId = System.Text.Encoding.UTF8.GetString(decoded, 0, decoded.Length);

                Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceId);

                Data = ResourceDecoder.Decode(97, resource);
            }
        }

        /// <summary>
        /// The prefix is one byte when the top bit is clear (lengths 0–127) and two bytes with 14
        /// bits when the top bits are 10, e.g. 0x81 0x00 gives 256. It is four bytes with 30 bits
        /// when the top bits are 11. The length counts bytes, so 6 bytes give 3 UTF-16 characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int len = 0;

            if ((StringTable.Data[offset] & 0x80) == 0)
            {
                len = StringTable.Data[offset];
                offset++;
            }
            else if ((StringTable.Data[offset] & 0x40) == 0)
            {
                len = (StringTable.Data[offset] & ~0x80) << 8;
                len |= StringTable.Data[offset + 1];
                offset += 2;
            }
            else
            {
                len = (StringTable.Data[offset] & ~0xc0) << 24;
                len |= StringTable.Data[offset + 1] << 16;
                len |= StringTable.Data[offset + 2] << 8;
                len |= StringTable.Data[offset + 3];
                offset += 4;
            }

            if (len < 1)
                return string.Empty;

            string mid = System.Text.Encoding.Unicode.GetString(StringTable.Data, offset, len);

            return mid;
        }
    }
}

/*
 * Loads a byte table once, in the static constructor, and reads length-prefixed UTF-16 strings
 * from it by offset. The resource name is kept as Base64 text and decoded through UTF-8 before
 * lookup. StoreCollection.RemoveDevice turns the resource stream into the table.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces.PixelFormatConverters;


namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class OptionsEventArgs
    {
        internal static byte[] currentWindow;
        static OptionsEventArgs()
        {

            if (null == currentWindow)
            { 
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                currentWindow = StoreCollection.RemoveDevice(97L, resourceStream);
            }
        }

        internal static string SelectSymbol(int offset)
        {
            int length = 0;

            // The length prefix is one, two or four bytes, chosen by the top bits of the first
            // byte. A clear top bit gives 7 bits, 10 gives 14 bits and 11 gives 30 bits. Example:
            // bytes 0x81 0x04 give 0x104 = 260.
            if ((OptionsEventArgs.currentWindow[offset] & 0x80) == 0)
            {
                length = OptionsEventArgs.currentWindow[offset];
                offset += 1;
            }
            else if ((OptionsEventArgs.currentWindow[offset] & 0x40) == 0)
            {
                length = (OptionsEventArgs.currentWindow[offset] & 0xFFFF7F) << 8;
                length |= OptionsEventArgs.currentWindow[offset + 1];
                offset += 2;
            }
            else
            {
                length = (OptionsEventArgs.currentWindow[offset] & 0xFFFF3F) << 24;
                length |= OptionsEventArgs.currentWindow[offset + 1] << 16;
                length |= OptionsEventArgs.currentWindow[offset + 2] << 8;
                length |= OptionsEventArgs.currentWindow[offset + 3];
                offset += 4;
            }
            // A zero length returns an empty string without decoding.
            if (length < 1)
                return string.Empty;


            // The length counts bytes, so 260 bytes decode to 130 little-endian UTF-16 characters.
            string text = Encoding.Unicode.GetString(OptionsEventArgs.currentWindow, offset, length);

            return text;
        }
    }
}

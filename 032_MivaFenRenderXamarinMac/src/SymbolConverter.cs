/*
 * Streams a surface held in one contiguous byte array, returning up to count bytes from the
 * current position. After all ((Width + 7) / 8) * Height bytes have been read it returns 0; for
 * example, width 10 and height 3 give 2 * 3 = 6 bytes.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class SymbolConverter : ToolbarSettings
    {
        internal SymbolConverter(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            activeWrapper = ((surface.Width + 7) / 8) * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (activeWrapper == 0 || keywordsLength == activeWrapper)
            {
                return 0;
            }

            int bytesToRead = (int)(Math.Min(activeWrapper - keywordsLength, count));
            Array.Copy((versionToken as PdfBlackWhiteRenderingSurface).Bitmap, (int)keywordsLength, buffer, offset, bytesToRead);
            keywordsLength = keywordsLength + bytesToRead;
            return bytesToRead;
        }
    }
}

/*
 * Serves the packed one-bit bitmap of a PdfBlackWhiteRenderingSurface through Read, advancing
 * currentFilter until sessionLength bytes have been returned.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class WindowOptions : PackageList
    {
        internal WindowOptions(PdfBlackWhiteRenderingSurface surface) : base(surface)
        {
            // pathID is rounded up to whole bytes and multiplied by firstQuery: pathID 10 and
            // firstQuery 5 give 2 * 5 = 10.
            sessionLength = ((surface.pathID + 7) / 8) * surface.firstQuery;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionLength == 0 || currentFilter == sessionLength)
            {
                return 0;
            }

            int toCopy = (int)Math.Min(sessionLength - currentFilter, count);

            Array.Copy((generatorEnabled as PdfBlackWhiteRenderingSurface).Bitmap, (int)currentFilter, buffer, offset, toCopy);

            currentFilter += toCopy;
            return toCopy;
        }
    }
}

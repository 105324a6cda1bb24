/*
 * Streams a black-and-white surface's packed bits unchanged. Each row takes (width + 7) / 8 whole
 * bytes, so a 10-pixel row uses 2 bytes and 5 rows give 10 bytes in all. Read copies from the
 * current position and advances it, returning 0 once everything has been read or when the surface
 * is empty.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{

    internal class EditorToken : ActivityToken
    {

        internal EditorToken(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            generatorSet=((surface.generatorSet + 7) / 8) * surface.outputAvailable;
        }


        public override int Read(byte[] buffer, int offset, int count)
        {
            if (generatorSet == 0 || outputAvailable == generatorSet)
            {
                return 0;
            }

            int read=(int)Math.Min(generatorSet - outputAvailable, count);

            PdfBlackWhiteRenderingSurface surface=versionHandle as PdfBlackWhiteRenderingSurface;

            Array.Copy(surface.Bitmap, (int)outputAvailable, buffer, offset, read);
            outputAvailable+=read;

            return read;
        }
    }

}

/*
 * Streams a grayscale byte surface's pixels unchanged, one byte per pixel, so the length is width
 * × height. Read copies from the current position onward and advances it. A 10 × 3 surface gives
 * 30 bytes, so requests of 16 return 16, then 14, then 0.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{

    internal class DomainSet : ActivityToken
    {

        internal DomainSet(PdfGrayscaleByteRenderingSurface surface)
            : base(surface)
        {
            generatorSet=surface.generatorSet * surface.outputAvailable;
        }


        public override int Read(byte[] buffer, int offset, int count)
        {
            if (generatorSet == 0 || outputAvailable == generatorSet)
            {
                return 0;
            }

            int read=(int)Math.Min(generatorSet - outputAvailable, count);

            PdfGrayscaleByteRenderingSurface surface=versionHandle as PdfGrayscaleByteRenderingSurface;

            Array.Copy(surface.Bitmap, (int)outputAvailable, buffer, offset, read);
            outputAvailable+=read;

            return read;
        }

    }

}

/*
 * Streams a Gray8 surface's bytes unchanged, one per pixel, so the length is width × height. Each
 * Read copies as many bytes as remain, up to count, and moves the position forward. It returns 0
 * once the end is reached or when the surface has no pixels.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{

    internal class ProjectCollection : ActivityToken
    {

        internal ProjectCollection(PdfGray8RenderingSurface surface)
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

            PdfGray8RenderingSurface surface=versionHandle as PdfGray8RenderingSurface;

            Array.Copy(surface.Bitmap, (int)outputAvailable, buffer, offset, read);
            outputAvailable+=read;

            return read;
        }
    }

}

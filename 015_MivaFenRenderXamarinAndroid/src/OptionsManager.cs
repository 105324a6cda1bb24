/*
 * Streams a DirectoryResolver's pixels in red, green, blue, alpha order by reordering the
 * surface's stored alpha-first bytes as it reads. The position advances by the number of bytes
 * copied.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{

    internal class OptionsManager : PluginInvoker
    {

        internal OptionsManager(DirectoryResolver surface)
            : base(surface)
        {
        }


        public override int Read(byte[] buffer, int offset, int count)
        {
            if (generatorSet == 0 || outputAvailable == generatorSet)
            {
                return 0;
            }

            int read=(int)Math.Min(generatorSet - outputAvailable, count);
            count=read;

            DirectoryResolver surface=versionHandle as DirectoryResolver;

            // Copies whole pixels, four bytes per step, with stored bytes 1, 2, 3 and 0 becoming
            // output bytes 0 to 3. A request of 8 at position 0 yields two pixels.
            while (count > 0)
            {
                buffer[offset]=surface.Bitmap[outputAvailable + 1];
                buffer[offset + 1]=surface.Bitmap[outputAvailable + 2];
                buffer[offset + 2]=surface.Bitmap[outputAvailable + 3];
                buffer[offset + 3]=surface.Bitmap[outputAvailable];

                count-=4;
                offset+=4;
                outputAvailable+=4;
            }

            return read;
        }

    }

}

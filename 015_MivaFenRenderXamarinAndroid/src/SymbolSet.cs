/*
 * Streams a BGRA byte surface with the first and third byte of every pixel swapped. This turns
 * stored blue, green, red, alpha into red, green, blue, alpha.
 */
using System;


using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SymbolSet : PluginInvoker
    {

        private PdfBgraByteRenderingSurface surface;


        internal SymbolSet(PdfBgraByteRenderingSurface surface)
            : base(surface)
        {
            this.surface=surface;
        }


        /// <summary>
        /// Returns the stored byte at the position and advances by one, or returns -1 at the end or
        /// when the surface is empty.
        /// </summary>
        public override int ReadByte()
        {
            if (generatorSet == 0 || outputAvailable == generatorSet)
            {
                return -1;
            }

            return surface.Bitmap[outputAvailable++];
        }


        public override int Read(byte[] buffer, int offset, int count)
        {
            if (generatorSet == 0 || outputAvailable == generatorSet)
            {
                return 0;
            }

            int read=(int)Math.Min(generatorSet - outputAvailable, count);
            count=read;

            while (count > 0)
            {
                // Maps each output position to its source byte: position 4 (k = 0) reads byte 6,
                // position 6 (k = 2) reads byte 4, and positions 5 and 7 read themselves.
                int k=(int)(outputAvailable % 4);
                long src=outputAvailable - k + (k == 0 ? 2 : k == 2 ? 0 : k);
                buffer[offset]=surface.Bitmap[src];

                count-=1;
                offset+=1;
                outputAvailable+=1;
            }

            return read;
        }


        /// <summary>
        /// Returns the surface's own array, not a copy, whatever the read position.
        /// </summary>
        public override byte[] ToArray()
        {
            return surface.Bitmap;
        }

    }

}

/*
 * Streams a grayscale byte surface at one byte per pixel. The constructor sets childManager to the
 * total pixel count, and lastId counts the bytes already read.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class WindowSerializer : DockingPaneList
    {
        // constructor
        internal WindowSerializer(PdfGrayscaleByteRenderingSurface surface)
            : base(surface)
        {
            childManager = surface.childManager * surface.lastId;
        }

        // method
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (childManager == 0 || lastId == childManager)
            {
                return 0;
            }

            int i = (int)Math.Min(childManager - lastId, count);

            // Copies straight from the bitmap starting at lastId. With 8 bytes left and count 10,
            // only 8 are copied and returned.
            Array.Copy((this.generatorInstance as PdfGrayscaleByteRenderingSurface).Bitmap, (int)lastId, buffer, offset, i);

            lastId += i;
            return i;
        }
    }
}

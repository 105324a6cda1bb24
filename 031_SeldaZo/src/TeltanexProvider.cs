/*
 * Exposes a single black-and-white bitmap as a readable byte stream. Its length is bytes per row
 * (width rounded up to whole bytes) times height, and Read copies the next span from the bitmap
 * and advances firstWindow as the read position.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class TeltanexProvider : VectorManager
    {
        internal TeltanexProvider(PdfBlackWhiteRenderingSurface renderingSurface)
            : base(renderingSurface)
        {            
            pathHeader = ((renderingSurface.Width + 7) / 8) * renderingSurface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (pathHeader == 0 || firstWindow == pathHeader)
            {
                return 0;
            }

            // The read is clamped to what remains: with 8 bytes left and count 65536, 8 bytes are
            // copied.
            int length = (int)Math.Min(pathHeader - firstWindow, count);

            Array.Copy(((PdfBlackWhiteRenderingSurface)managerInitialized).Bitmap, (int)firstWindow, buffer, offset, length);
            firstWindow += length;
            return length;
        }
    }
}

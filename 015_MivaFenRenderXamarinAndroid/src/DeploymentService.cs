/*
 * Exposes a black-and-white surface's packed bitmap as a readable byte stream, copying straight
 * out of its single contiguous byte array and advancing the shared position field after each read.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DeploymentService : ResourceSet
    {
        internal DeploymentService(PdfBlackWhiteRenderingSurface surface) 
            : base(surface) 
        {
            // Rows are rounded up to whole bytes, e.g. width 10 and height 3 give (10+7)/8 = 2
            // bytes per row, 6 bytes total.
            this.captionPosition = ((surface.Width + 7) / 8) * surface.Height;    //each line has to be byte-aligned
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((this.captionPosition == 0) || (this.lineInstance == this.captionPosition)) return 0;

            // Clamps the copy to the bytes left after the current position.
            int n = (int)Math.Min(this.captionPosition - this.lineInstance, count);

            PdfBlackWhiteRenderingSurface surface = this.nextReason as PdfBlackWhiteRenderingSurface;

            Array.Copy(surface.Bitmap, (int)this.lineInstance, buffer, offset, n);
            this.lineInstance += n;

            return n;
        }
    }
}

/*
 * Exposes a black-and-white surface's bitmap as a readable stream of packed 1-bit rows. Length
 * counts whole bytes per row, so width 10 takes 2 bytes per row. Read copies from the current
 * position and returns 0 once it reaches that length.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using MivaFen;
    using MivaFen.Rendering.RenderingSurfaces;

    class BookmarkSite : ServerDesigner
    {
        internal BookmarkSite(PdfBlackWhiteRenderingSurface renderingSurface)
            : base(renderingSurface)
        {
            this.length = (renderingSurface.Width + 7) / 8 * renderingSurface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((this.length == 0) || (this.position == this.length))
            {
                return 0;
            }

            var length = (int)Math.Min(this.length - this.position, count);
            Array.Copy(((PdfBlackWhiteRenderingSurface)this.renderingSurface).Bitmap, (int)this.position, buffer, offset, length);
            this.position += length;

            return length;
        }
    }
}

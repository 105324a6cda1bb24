/*
 * Stream over a black-and-white surface whose bitmap is one contiguous byte array, read directly
 * from the current position.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class ViewLayout : MenuContext
    {

        internal ViewLayout(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // Width 17 packs into (17+7)>>3 = 3 bytes per row, multiplied by the height.
            messageCount = ((surface.Width + 7) >> 3) * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((messageCount == 0) || (cancelID == messageCount))
            {
                return 0;
            }

            int bytesRead = (int)Math.Min(messageCount - cancelID, count);

            Array.Copy((this.parentFilter as PdfBlackWhiteRenderingSurface).Bitmap, (int)cancelID, buffer, offset, bytesRead);
            cancelID += bytesRead;

            return bytesRead;
        }
    }
}

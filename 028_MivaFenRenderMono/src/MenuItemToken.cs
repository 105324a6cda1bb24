/*
 * Exposes a black-and-white surface's Bitmap as a read-only stream.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class MenuItemToken : StoreType
    {
        #region methods
        internal MenuItemToken(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // The length is colorHandle rounded up to whole eighths, times uriPosition. For
            // example, 20 and 10 give 3 * 10 = 30.
            managerHandle = ((surface.colorHandle + 7) / 8) * surface.uriPosition;
        }

        public override int Read(Byte[] buffer, int offset, int count)
        {
            // Returns 0 when the length is 0 or the position has reached the end.
            if (((managerHandle == 0) || (lineCache == managerHandle)))
            {
                return 0;
            }

            // Copies at most the bytes that remain. With length 30, position 25 and count 10, it
            // copies 5 and moves the position to 30.
            int copyLength = (int)Math.Min(managerHandle - lineCache, count);
            Array.Copy(((PdfBlackWhiteRenderingSurface)handlerPosition).Bitmap, (int)lineCache, buffer, offset, copyLength);
            lineCache = lineCache + copyLength;

            return copyLength;
        }
        #endregion
    }
}

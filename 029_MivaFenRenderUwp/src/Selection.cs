/*
 * Exposes the bitmap of a one-bit-per-pixel surface as readable bytes, keeping the read offset in
 * variableSet.
 */
namespace MivaFen.Render.Uwp
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class Selection : DeploymentTable
    {
        internal Selection(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // Rows are padded to whole bytes, so width 10 and height 3 give 2 * 3 = 6 bytes.
            wrapperMap = ((surface.currentNames + 7) / 8) * surface.cancelHandle;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 for an empty surface or once every byte has been read.
            if (wrapperMap == 0 || variableSet == wrapperMap)
            {
                return 0;
            }

            int rem = (int)Math.Min(wrapperMap - variableSet, count);
            Array.Copy((activeTimer as PdfBlackWhiteRenderingSurface).Bitmap, (int)variableSet, buffer, offset, rem);
            variableSet += rem;
            return rem;
        }
    }
}

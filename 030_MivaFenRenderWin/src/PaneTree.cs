/*
 * Copies coverage spans straight into an 8-bit gray surface with one contiguous bitmap, and
 * returns that surface as a mask from ProcessFunction.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class PaneTree : ContextQueue
    {
        private PdfGray8RenderingSurface sessionSet;

        internal PaneTree(PdfGray8RenderingSurface previousFont)
        {
            sessionSet = previousFont;
        }

        internal override IMaskRenderingSurface ProcessFunction()
        {
            return (IMaskRenderingSurface)sessionSet;
        }

        /// <summary>
        /// Copies spans from index 1 to the span count, each to offset (row − Y1) × Width + (x −
        /// X1). E.g. row 5 and x 30 on a surface at (10, 0) that is 64 wide land at 5 × 64 + 20 =
        /// 340.
        /// </summary>
        internal override void FreeSelection(StubHelper previousFont)
        {
            int y = previousFont.LoadActivator;
            int num = previousFont.DetachControl();
            for (int i = 1; i <= num; i++)
            {
                ResourceToken sedStack = previousFont.reasonCount[i];
                Buffer.BlockCopy(
                    previousFont.lastMessage,
                    sedStack.reasonSet,
                    sessionSet.Bitmap,
                    (y - sessionSet.Bounds.Y1) * sessionSet.Width + (sedStack.previousFont - sessionSet.Bounds.X1),
                    sedStack.containerToken
                );
            }
        }
    }
}

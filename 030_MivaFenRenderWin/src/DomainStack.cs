/*
 * Copies coverage spans straight into an 8-bit gray surface stored as separate row arrays, and
 * returns that surface as a mask from ProcessFunction.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class DomainStack : ContextQueue
    {
        private PdfGray8StripRenderingSurface sessionSet;

        internal DomainStack(PdfGray8StripRenderingSurface previousFont)
        {
            sessionSet = previousFont;
        }

        internal override IMaskRenderingSurface ProcessFunction()
        {
            return (IMaskRenderingSurface)sessionSet;
        }

        /// <summary>
        /// Copies each span's coverage bytes from the span buffer into the surface row for the
        /// buffer's current row, offset by the surface bounds. Spans are read from index 1 up to
        /// the count DetachControl returns, and Buffer.BlockCopy throws if a span falls outside the
        /// row.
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
                    sessionSet.Bitmap[y - sessionSet.Bounds.Y1],
                    sedStack.previousFont - sessionSet.Bounds.X1,
                    sedStack.containerToken
                );
            }
        }
    }
}

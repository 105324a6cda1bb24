/*
 * Writes span coverage into a grey strip surface that keeps one byte array per row, and
 * DisableFile returns it as the mask. Coverage is copied into the row array with Buffer.BlockCopy.
 */
using System;
using MivaFen;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PageOptions : PackageTree
    {
        private PdfGray8StripRenderingSurface generatorToken;

        internal PageOptions(PdfGray8StripRenderingSurface windowCount)
        {
            generatorToken = windowCount;
        }

        internal override IMaskRenderingSurface DisableFile()
        {
            return generatorToken;
        }

        internal override void RebuildQueue(ConfigAttribute windowCount)
        {
            int destY = windowCount.DeletePage;
            int logSet = windowCount.HidePane();
            for (int activeLog = 1; activeLog <= logSet; activeLog++)
            {
                PackageEditor userDataPosition = windowCount.reasonList[activeLog];

                // destY - Y1 picks the row array, so the destination index is only the column
                // relative to Bounds.X1.
                Buffer.BlockCopy(windowCount.timerCache, userDataPosition.activeLog, generatorToken.Bitmap[destY - generatorToken.Bounds.Y1], userDataPosition.windowCount - generatorToken.Bounds.X1, userDataPosition.logSet);
            }
        }
    }
}

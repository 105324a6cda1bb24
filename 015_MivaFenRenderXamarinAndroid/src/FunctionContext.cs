/*
 * Writes span coverage into a grey surface that has one byte per pixel, and DisableFile returns
 * that surface as the mask. Each span's coverage bytes are copied straight into the bitmap with
 * Buffer.BlockCopy, so the coverage becomes the stored value with no blending.
 */
using System;
using MivaFen;
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class FunctionContext : PackageTree
    {
        private PdfGray8RenderingSurface generatorToken;

        internal FunctionContext(PdfGray8RenderingSurface windowCount)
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

                // With one byte per pixel, the destination index is row * containerEnabled +
                // column, both taken relative to Bounds, and the span length is the byte count.
                Buffer.BlockCopy(windowCount.timerCache, userDataPosition.activeLog, generatorToken.Bitmap, (destY - generatorToken.Bounds.Y1) * generatorToken.containerEnabled + (userDataPosition.windowCount - generatorToken.Bounds.X1), userDataPosition.logSet);
            }
        }
    }
}

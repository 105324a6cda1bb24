/*
 * Wraps an 8-bit gray surface used as a mask, which CheckEmulator returns. NavigateEditor copies
 * each span's bytes from generatorHeader straight into the bitmap with Buffer.BlockCopy, one byte
 * per pixel. Spans are not sent to lastReason, and userDataLength is not read.
 */
using System;
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class NodeInfo : TextFileToken
    {
        private PdfGray8RenderingSurface userDataToken;

        internal NodeInfo(PdfGray8RenderingSurface activeCategory)
        {
            this.userDataToken = activeCategory;
        }

        internal override IMaskRenderingSurface CheckEmulator()
        {
            return this.userDataToken;
        }

        internal override void NavigateEditor(EmulatorInvoker activeCategory)
        {
            var idToken = activeCategory.OrderPage;
            var nextLine = activeCategory.SearchPlugin();
            for (int i = 1; i <= nextLine; i++)
            {
                var info = activeCategory.lockToken[i];
                // The pixel index (row − Y1) × Width + (column − X1) is also the byte offset here.
                // Buffer.BlockCopy throws if a span runs past either array.
                Buffer.BlockCopy(activeCategory.generatorHeader, info.manager, this.userDataToken.Bitmap, (idToken - this.userDataToken.Bounds.Y1) * this.userDataToken.Width + (info.activeCategory - this.userDataToken.Bounds.X1), info.nextLine);
            }
        }
    }
}

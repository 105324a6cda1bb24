/*
 * Writes scanline coverage straight into a gray 8-bit strip surface used as a mask; RebuildSymbol
 * returns that surface.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class DirectoryTable : XmlFileTree
    {
        private PdfGray8StripRenderingSurface maskSurface;
        internal DirectoryTable(PdfGray8StripRenderingSurface surface) {
            this.maskSurface = surface;
        }

        internal override IMaskRenderingSurface RebuildSymbol() {
            return this.maskSurface;
        }

        /// <summary>
        /// Spans are 1-based up to RegisterProject's count. Each one copies querySet bytes from
        /// currentUrl at addressDisposed to x firstName in row y, replacing the mask values already
        /// there.
        /// </summary>
        internal override void BatchBuildTemplate(OptionsInvoker scanline) {
            var y = scanline.SavePath;
            var count = scanline.RegisterProject();

            for(var i = 1; i <= count; i++) {
                var span = scanline.rootFilter[i];

                Buffer.BlockCopy(scanline.currentUrl, span.addressDisposed, this.maskSurface.Bitmap[y - this.maskSurface.Bounds.Y1], span.firstName - this.maskSurface.Bounds.X1, span.querySet);
            }
        }
    }
}

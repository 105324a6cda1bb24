/*
 * Mask target that copies finished coverage spans into a strip surface holding one byte per pixel.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;

    using MivaFen.Rendering.RenderingSurfaces;


    internal class MenuItemConverter : ContextEventArgs
    {
        private PdfGray8StripRenderingSurface clip;

        internal MenuItemConverter(PdfGray8StripRenderingSurface clip)
        {
            this.clip = clip;
        }

        internal override IMaskRenderingSurface ProcessContext()
        {
            return this.clip;
        }

        internal override void CleanMenuItem(SymbolScope scope)
        {
            int y = scope.DisposeLine;
            for (int x = scope.CheckAddin(), i = 1; i <= x; ++i)
            {
                IconDictionary dl = scope.parentVersion[i];
                // Spans 1 through CheckAddin() go from queryMap into the strip row for
                // DisposeLine, with row and column shifted by the Bounds origin. The copy is
                // bytewise, so each span must fit inside that row.
                Buffer.BlockCopy(
                    scope.queryMap, dl.coverageStart, this.clip.Bitmap[y - this.clip.Bounds.Y1], dl.x0 - this.clip.Bounds.X1, dl.numBytes);
            }
        }
    }
}

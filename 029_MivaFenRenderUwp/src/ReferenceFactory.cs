/*
 * Writes into a strip surface with one int per pixel through captionSet.OpenOutline, offering the
 * same three drawing entry points as ActionSet but without color conversion. Span fills pass the
 * iterator's data straight through. Pixel runs pass the caller's ints and offset unchanged. Blits
 * copy rows from another int strip surface, with an optional gray mask. Destination coordinates
 * are shifted by Bounds X1 and Y1.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    #region [. internal class ReferenceFactory : OptionsContext .]
    internal class ReferenceFactory : OptionsContext
    {
        private PdfStripRenderingSurface<int> _bitmap;

        #region [. constructor .]
        internal ReferenceFactory(PdfStripRenderingSurface<int> bitmap)
        {
            _bitmap = bitmap;
        }
        #endregion [. constructor .]


        #region [. void IncreaseCommand(BookmarkHelper iterator) .]
        /// <summary>
        /// The x value serves as a row index once Bounds.Y1 is removed. Spans are read from slot 1
        /// through groups inclusive.
        /// </summary>
        internal override void IncreaseCommand(BookmarkHelper iterator)
        {
            int x = iterator.PrintOptions;
            int groups = iterator.DisableGroup();
            ClientContext span;

            for (int i = 1; i <= groups; ++i)
            {
                span = iterator.activeVariable[i];
                captionSet.OpenOutline(_bitmap.Bitmap[x - _bitmap.Bounds.Y1], span.syncObjectInstance - _bitmap.Bounds.X1, span.containerInitialized, iterator.activeOptions, iterator.logEnabled, span.lastCategory);
            }
        }
        #endregion [. void IncreaseCommand(BookmarkHelper iterator) .]


        #region [. void render(int x, int y, int count, int[] bitmap, int offset, byte[] alpha, int alphaOffset) .]
        /// <summary>
        /// The run goes out unconverted. Only the destination row and column are shifted by the
        /// surface's Bounds.
        /// </summary>
        internal override void CopyMemory(int x, int y, int count, int[] bitmap, int offset, byte[] alpha, int alphaOffset)
        {
            this.captionSet.OpenOutline(_bitmap.Bitmap[y - _bitmap.Bounds.Y1], x - _bitmap.Bounds.X1, count, bitmap, offset, alpha, alphaOffset);
        }
        #endregion [. void render(int x, int y, int count, int[] bitmap, int offset, byte[] alpha, int alphaOffset) .]


        #region [. void AttachStore(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) .]
        /// <summary>
        /// The source must be a PdfStripRenderingSurface&lt;int&gt;, and a non-null mask must be a
        /// PdfGray8StripRenderingSurface, or the as casts yield null.
        /// </summary>
        internal override void AttachStore(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            int[][] inputBitmap = (source as PdfStripRenderingSurface<int>).Bitmap;

            int alphaStride = sourceX;
            int stride = 0;
            byte[][] alpha;

            if (mask == null)
            {

                // A single row of 255s, as wide as the source, is reused for every line through
                // stride 0, so every copied pixel is treated as opaque.
                alphaStride = 0;
                alpha = new byte[1][];
                alpha[0] = new byte[source.categoryMap];
                for (int i = 0; i < source.categoryMap; i++)
                {
                    alpha[0][i] = 255;
                }
            }
            else
            {
                stride = 1;
                alpha = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            // Line i reads source row i + sourceY - Y1 and writes destination row i + y - Y1. For
            // example, sourceY 30 with source Y1 20 and y 5 with destination Y1 0 copies source
            // row 10 into row 5 first.
            for (int i = 0; i < height; ++i)
            {
                // Int pixels need no scaling: the pixel offset is sourceX less the source's X1, and
                // the mask offset is sourceX.
                this.captionSet.OpenOutline(_bitmap.Bitmap[i + y - this._bitmap.Bounds.Y1], x - this._bitmap.Bounds.X1, width,
                    inputBitmap[i + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, alpha[i * stride], alphaStride);
            }
        }
        #endregion [. void AttachStore(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) .]

    }
    #endregion [. internal class ReferenceFactory : OptionsContext .]
}

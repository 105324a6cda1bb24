/*
 * Writes into a Gray8 strip surface whose rows are byte arrays, turning ARGB colors into an
 * unweighted gray paired with alpha before handing them to captionSet.FindTeltanex. Span fills
 * take row data from the iterator. Pixel runs are converted into a reused buffer holding two bytes
 * per pixel. Blits copy rows from a MenuProvider source, with an optional gray mask. Every
 * destination row and column is shifted by the surface's Bounds Y1 and X1, so indexes count from
 * zero.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    #region [. internal class ActionSet : OptionsContext .]
    internal class ActionSet : OptionsContext
    {
        private PdfGray8StripRenderingSurface _bitmap;
        private byte[] _buffer;
        /// <summary>
        /// CopyMemory writes two bytes per pixel into _buffer, so a single call can convert at most
        /// 65536 pixels.
        /// </summary>
        private const int max = 65536;


        #region [. constructor .]
        internal ActionSet(PdfGray8StripRenderingSurface bitmap)
        {
            _bitmap = bitmap;
            _buffer = new byte[2 * max]; // is maximally as 65536
        }
        #endregion [. constructor .]


        #region [. int gray(int argb) .]
        /// <summary>
        /// Packs gray into the low byte and alpha into the next byte. For example, 0x80FF0000 gives
        /// a=0x80 and gray=(255+0+0)/3=85, which returns 0x8055.
        /// </summary>
        internal override int UnregisterActivity(int argb)
        {
            byte a, r, g, b;

            a = (byte)((argb >> 24) & 0xFF);
            r = (byte)((argb >> 16) & 0xFF);
            g = (byte)((argb >> 8) & 0xFF);
            b = (byte)(argb & 0xFF);

            // This is a plain mean, not a luminance weighting, and integer division truncates it.
            byte gray = (byte)((r + g + b) / 3);

            return (a << 8) | gray;
        }
        #endregion [. int gray(int argb) .]


        #region [. void IncreaseCommand(BookmarkHelper iterator) .]
        /// <summary>
        /// The x value is used as a row index once Bounds.Y1 is subtracted. Each span gives a start
        /// column, a length and an offset into the iterator's two arrays.
        /// </summary>
        internal override void IncreaseCommand(BookmarkHelper iterator)
        {
            int x = iterator.PrintOptions;
            int groups = iterator.DisableGroup();

            ClientContext span;
            byte[][] rows = _bitmap.Bitmap;
            // Span slots run from 1 through groups inclusive, so activeVariable[0] is never read
            // here.
            for (int i = 1; i <= groups; ++i)
            {
                span = iterator.activeVariable[i];
                captionSet.FindTeltanex(rows[x - _bitmap.Bounds.Y1], span.syncObjectInstance - _bitmap.Bounds.X1, span.containerInitialized, iterator.activeOptions, iterator.logEnabled, span.lastCategory);
            }
        }
        #endregion [. void IncreaseCommand(BookmarkHelper iterator) .]


        #region [. void render(int x, int y, int count, int[] bitmap, int offset, byte[] alpha, int alphaOffset) .]
        /// <summary>
        /// Converts count ARGB ints, starting at bitmap[offset], into gray/alpha byte pairs, then
        /// writes them at (x, y). The alpha array and alphaOffset are passed through untouched.
        /// </summary>
        internal override void CopyMemory(int x, int y, int count, int[] bitmap, int offset, byte[] alpha, int alphaOffset)
        {
            int gray;
            byte a, r, g, b;

            for (int i = 0; i < count; ++i)
            {
                a = (byte)((bitmap[offset + i] >> 24) & 0xFF);
                r = (byte)((bitmap[offset + i] >> 16) & 0xFF);
                g = (byte)((bitmap[offset + i] >> 8) & 0xFF);
                b = (byte)(bitmap[offset + i] & 0xFF);

                gray = (r + g + b) / 3;

                // Pixels are written from index 0 while the source is read at offset, which is why
                // 0 is passed on below.
                _buffer[2 * i] = (byte)gray;
                _buffer[2 * i + 1] = a;
            }

            // With Bounds starting at (10, 20), a run at x=15 and y=25 lands on row 5, column 5.
            this.captionSet.FindTeltanex(_bitmap.Bitmap[y - _bitmap.Bounds.Y1], x - _bitmap.Bounds.X1, count, _buffer, 0, alpha, alphaOffset);
        }
        #endregion [. void render(int x, int y, int count, int[] bitmap, int offset, byte[] alpha, int alphaOffset) .]


        #region [. void AttachStore(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) .]
        /// <summary>
        /// Copies a width by height block from source to (x, y), one row per FindTeltanex call.
        /// </summary>
        internal override void AttachStore(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            // The source must be a MenuProvider. With any other type the as cast returns null and
            // the row lookup below throws.
            byte[][] sourceBitmap = (source as MivaFen.Render.Uwp.MenuProvider).Bitmap;
            int alphaStride = sourceX;
            int stride = 0;
            byte[][] maskBitmap;

            if (mask == null)
            {

                // With no mask, a single row of 255s as wide as the source stands in for a fully
                // opaque mask. Stride 0 makes every line reuse that row from index 0.
                alphaStride = 0;
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[source.categoryMap];
                for (int i = 0; i < source.categoryMap; i++)
                {
                    maskBitmap[0][i] = 255;
                }
            }
            else
            {
                // With a mask, stride 1 selects mask row i for line i, read starting at column
                // sourceX.
                stride = 1;
                maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] destinationBitmap = this._bitmap.Bitmap;

            for (int i = 0; i < height; ++i)
            {
                // The source offset is doubled because MenuProvider stores two bytes per pixel.
                // For example, sourceX=7 with source X1=2 starts at byte 10. The mask offset stays
                // in pixels, since the mask has one byte per pixel.
                this.captionSet.FindTeltanex(destinationBitmap[i + y - this._bitmap.Bounds.Y1], x - this._bitmap.Bounds.X1, width, sourceBitmap[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2,
                       maskBitmap[i * stride], alphaStride);
            }
        }
        #endregion [. void AttachStore(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset) .]
    }
    #endregion [. internal class ActionSet : OptionsContext .]
}

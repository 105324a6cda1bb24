/*
 * Blends into a PdfIntRenderingSurface, one int per pixel, through
 * managerCollection.ResolveVector. It covers the same three cases as the other surface writers: a
 * VectorType's coverage spans with the clip's single color, runs of per-pixel colors with a
 * coverage array, and rectangles from another int surface under an optional gray mask. Colors go
 * through unchanged because the destination stores whole ints.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class DatabaseSite : ReferenceEventArgs
    {
        private PdfIntRenderingSurface _surface;

        internal DatabaseSite(PdfIntRenderingSurface surface)
        {
            this._surface = surface;
        }

        internal override void SearchClient(VectorType clip)
        {
            int y = clip.RebuildSymbol;
            int n = clip.DisconnectDialog();
            for (int i = 1; i <= n; i++)
            {
                OptionsManager span = clip._manager[i];
                // The destination index is (y - Bounds.Y1) * Width + (x - Bounds.X1); for a Bounds
                // origin of (10, 20), Width 100 and a span at x 15 on row 22, that is 2 * 100 + 5
                // = 205.
                this.managerCollection.ResolveVector(
                    this._surface.Bitmap,
                    (y - this._surface.Bounds.Y1) * this._surface.Width + (span._x - this._surface.Bounds.X1),
                    span._len,
                    clip._color_handle,
                    clip._text,
                    span._index);
            }
        }

        internal override void SortQueue(int x, int y, int length, int[] color, int colorIndex, byte[] alpha, int alphaIndex)
        {
            // Colors and coverage are forwarded as given, with no per-pixel conversion into a
            // scratch buffer.
            this.managerCollection.ResolveVector(
                this._surface.Bitmap,
                (y - this._surface.Bounds.Y1) * this._surface.Width + (x - this._surface.Bounds.X1),
                length,
                color,
                colorIndex,
                alpha,
                alphaIndex);
        }

        internal override void AddConnection(PdfRenderingSurface surface, int px, int py, int xLength, int yLength, int x, int y, IMaskRenderingSurface maskSurface, int maskIndex)
        {
            // Source offsets count ints, so unlike the byte writers no multiplier is applied to
            // them.
            int[] contentRenderingBuffer = (surface as PdfIntRenderingSurface).Bitmap;

            int maskBufferOffset1 = px;
            int maskBufferOffset2 = surface.Width;

            byte[] maskRenderingBuffer;

            // A missing mask is replaced by one row of 255s with zero offsets, so every row reads
            // full coverage from index 0.
            if (maskSurface == null)
            {
                maskIndex = 0;
                maskBufferOffset1 = 0;
                maskBufferOffset2 = 0;

                maskRenderingBuffer = new byte[surface.Width];
                for (int i = 0; i < surface.Width; i++)
                {
                    maskRenderingBuffer[i] = 255;
                }
            }
            else
            {
                maskRenderingBuffer = (maskSurface as PdfGray8RenderingSurface).Bitmap;
            }

            for (int t = 0; t < yLength; t++)
            {
                this.managerCollection.ResolveVector(
                          this._surface.Bitmap,
                          (t + y - this._surface.Bounds.Y1) * this._surface.Width + (x - this._surface.Bounds.X1),
                          xLength,
                          contentRenderingBuffer,
                          (t + py - surface.Bounds.Y1) * surface.Width + (px - surface.Bounds.X1),
                          maskRenderingBuffer,
                          t * maskBufferOffset2 + maskBufferOffset1);
            }
        }
    }
}

/*
 * Writes to a one-byte-per-pixel gray surface by copying each span's coverage bytes straight into
 * the bitmap, with no color and no blending. The same surface is returned by FindView as an
 * IMaskRenderingSurface.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class XmlFileEventArgs : ReferenceEventArgs
    {
        private PdfGray8RenderingSurface _surface;

        internal XmlFileEventArgs(PdfGray8RenderingSurface surface)
        {
            this._surface = surface;
        }

        internal override IMaskRenderingSurface FindView()
        {
            return this._surface;
        }

        internal override void SearchClient(VectorType clip)
        {
            int y = clip.RebuildSymbol;
            int n = clip.DisconnectDialog();
            for (int i = 1; i <= n; i++)
            {
                OptionsManager span = clip._manager[i];
                // Buffer.BlockCopy counts bytes, which here equals pixels; offsets follow the same
                // Bounds-relative row and column as the other writers.
                Buffer.BlockCopy(
                    clip._text,
                    span._index,
                    this._surface.Bitmap,
                    ((y - this._surface.Bounds.Y1) * this._surface.Width + (span._x - this._surface.Bounds.X1)),
                    span._len);
            }
        }
    }
}

/*
 * Exposes the packed 1-bit bitmap of a black-and-white rendering surface as a read-only stream.
 * Read copies bytes straight from the surface's single flat Bitmap array, starting at the current
 * position.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class ComponentToken : DatabaseTree
    {
        internal ComponentToken(PdfBlackWhiteRenderingSurface renderingSurface)
            : base(renderingSurface)
        {
            // Length is the bytes per row (width rounded up to whole bytes) times the row count.
            // For example, width 10 and height 3 gives ((10+7)/8)*3 = 6 bytes.
            this.rootTimer = ((renderingSurface.Width + 7) / 8) * renderingSurface.Height;
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 for an empty surface or at the end of the stream, which is what stops the
            // copy loop in WriteTo.
            if (this.rootTimer == 0 || this.nodeInstance == this.rootTimer)
            {
                return 0;
            }
            int totalReadCount = (int)System.Math.Min(this.rootTimer - this.nodeInstance, count);

            System.Array.Copy((childFont as PdfBlackWhiteRenderingSurface).Bitmap, this.nodeInstance, buffer, offset, totalReadCount);

            // Advancing the shared position lets the next call continue where this one stopped.
            this.nodeInstance += totalReadCount;

            return totalReadCount;
        }
    }
}

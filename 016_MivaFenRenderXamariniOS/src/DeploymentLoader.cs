/*
 * Adapts an int strip surface, one int per pixel, to the PaneConverter operations, passing spans,
 * ARGB runs and rectangle copies straight to syncObjectSet.BatchBuildLine. Columns are page x
 * minus Bounds.X1 with no byte scaling, and rows are y minus Bounds.Y1.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DeploymentLoader : PaneConverter
    {
        private PdfStripRenderingSurface<int> _renderingSurface;

        internal DeploymentLoader(PdfStripRenderingSurface<int> surface)
        {
            _renderingSurface = surface;
        }

        internal override void BuildPage(EditorLayout config)
        {
            var row = config.ChangeResource;

            var count = config.FreeAddin();

            // Only entries 1 through count are read; each gives the start column, the length and
            // the offset into config.parentAddress.
            for (int i = 1; i <= count; i++)
            {
                var s = config.filterAvailable[i];

                syncObjectSet.BatchBuildLine(_renderingSurface.Bitmap[row - _renderingSurface.Bounds.Y1], s.nodeInitialized -
                    _renderingSurface.Bounds.X1, s.nextData, config.parentSession, config.parentAddress, s.childId);
            }
        }

        internal override void SplitBookmark(int x, int y, int length, int[] colors, int offset, byte[] mask,
            int maskOffset)
        {
            // The ARGB ints are stored as they are, so colors and offset go through directly and
            // no scratch buffer is needed.
            syncObjectSet.BatchBuildLine(_renderingSurface.Bitmap[y - _renderingSurface.Bounds.Y1], x - _renderingSurface.Bounds.X1,
                length, colors, offset, mask, maskOffset);
        }

        internal override void ReplaceFile(PdfRenderingSurface source, int sourceX, int sourceY, int length,
            int height, int destX, int destY, IMaskRenderingSurface mask,
            int maskOffset)
        {
            // The source must be a PdfStripRenderingSurface<int>; any other type makes the as cast
            // return null, and the Bitmap read then throws.
            var sourceBitmap = (source as PdfStripRenderingSurface<int>).Bitmap;
            var sourceOffset = sourceX;
            int srcIncrement = 0;
            byte[][] maskBitmap;

            // A null mask is replaced by one opaque row that all rows share through srcIncrement
            // 0, and the mask offset passed becomes 0 instead of sourceX.
            if (mask == null)
            {
                maskOffset = 0;
                sourceOffset = 0;

                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[source.Width];

                for (int i = 0; i < maskBitmap[0].Length; i++)
                    maskBitmap[0][i] = 0xff;
            }
            else
            {
                srcIncrement = 1;
                maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                syncObjectSet.BatchBuildLine(_renderingSurface.Bitmap[i + destY - _renderingSurface.Bounds.Y1],
                    (destX - _renderingSurface.Bounds.X1), length, sourceBitmap[i + sourceY -
                    source.Bounds.Y1], sourceX - source.Bounds.X1, maskBitmap[i * srcIncrement], sourceOffset);
            }
        }
    }
}

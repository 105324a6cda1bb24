/*
 * Writes spans into a one-byte-per-pixel strip surface by plain copying and exposes that surface
 * as a mask through SplitAddin.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class MethodOptions : ClientResolver
    {
        PdfGray8StripRenderingSurface childName;

        internal MethodOptions(PdfGray8StripRenderingSurface bitmap)
        {
            this.childName = bitmap;
        }

        internal override IMaskRenderingSurface SplitAddin()
        {
            return childName;
        }

        internal override void RegisterSymbol(VectorInvoker generator)
        {
            int currentY = generator.ConnectFile;
            int cacheCount = generator.HideWindow();
            int j = 1;
            LineStack cr;
            byte[][] bm = childName.Bitmap;
            for (; j <= cacheCount; j++)
            {
                cr = generator.reasonAvailable[j];

                // Buffer.BlockCopy counts bytes, so cr.currentManager pixels are copied from
                // wrapperCount at cr.parentAddress with no blending and namesHeader unused.
                System.Buffer.BlockCopy(generator.wrapperCount, cr.parentAddress, bm[currentY - childName.Bounds.Y1], (cr.generator - childName.Bounds.X1), cr.currentManager);
            }
        }
    }
}

/*
 * Writes spans into a flat one-byte-per-pixel surface by plain copying and exposes that surface as
 * a mask through SplitAddin.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class TextFileLoader : ClientResolver
    {
        PdfGray8RenderingSurface childName;

        internal TextFileLoader(PdfGray8RenderingSurface bitmap)
        {
            this.childName = bitmap;
        }

        internal override IMaskRenderingSurface SplitAddin()
        {
            return childName;
        }

        internal override void RegisterSymbol(VectorInvoker generator)
        {
            int currentY = generator.ConnectFile, j = 1;
            int cacheCount = generator.HideWindow();
            LineStack cr;
            var bm = childName.Bitmap;
            {
                for (; j <= cacheCount; j++)
                {
                    cr = generator.reasonAvailable[j];

                    System.Buffer.BlockCopy(generator.wrapperCount, cr.parentAddress, bm, (currentY - this.childName.Bounds.Y1) * this.childName.Width + cr.generator - this.childName.Bounds.X1, cr.currentManager);
                }
            }
        }
    }
}

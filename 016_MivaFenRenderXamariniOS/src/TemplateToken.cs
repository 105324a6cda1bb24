/*
 * Fills rows of a flat PdfGray8RenderingSurface and hands that surface out as a mask through
 * ExtractTreeNode.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.iOS
{
    class TemplateToken : NodeProvider
    {
        MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface bitmap;

        internal TemplateToken(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface outputBitmap)
            : base()
        {
            bitmap = outputBitmap;
        }

        internal override IMaskRenderingSurface ExtractTreeNode()
        {
            return bitmap;
        }

        internal override void TestPage(MenuService currentItem)
        {
            int pubY = currentItem.PublishProject;

            int len = currentItem.PublishTemplate();

            // Buffer.BlockCopy counts in bytes. It copies syncObjectCollection bytes from
            // variableCount, starting at urlCount, to offset (pubY - Y1) * Width + (wrapperHeader
            // - X1), one byte per pixel.
            for (int i = 1; i <= len; i++)
            {
                StoreContext menuItem = currentItem.propStoreHandle[i];
                System.Buffer.BlockCopy(currentItem.variableCount, menuItem.urlCount, bitmap.Bitmap, (pubY - bitmap.Bounds.Y1) * bitmap.Width + (menuItem.wrapperHeader - bitmap.Bounds.X1), menuItem.syncObjectCollection);
            }
        }
    }
}

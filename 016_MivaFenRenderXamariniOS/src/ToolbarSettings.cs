/*
 * Fills rows of a PdfGray8StripRenderingSurface, one byte array per row, and returns that surface
 * as a mask from ExtractTreeNode.
 */
using MivaFen.Rendering.RenderingSurfaces;

using System;

namespace MivaFen.Render.Xamarin.iOS
{
    class ToolbarSettings : NodeProvider
    {
        MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface bitmap;

        internal ToolbarSettings(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface outputBitmap)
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

            // For spans 1 through len, BlockCopy moves syncObjectCollection bytes from
            // variableCount at urlCount into row pubY - Y1 at column wrapperHeader - X1; all
            // offsets and lengths are in bytes.
            for (int i = 1; i <= len; i++)
            {
                StoreContext menuItem = currentItem.propStoreHandle[i];
                Buffer.BlockCopy(currentItem.variableCount, menuItem.urlCount, bitmap.Bitmap[pubY - bitmap.Bounds.Y1], menuItem.wrapperHeader - bitmap.Bounds.X1, menuItem.syncObjectCollection);
            }
        }
    }
}

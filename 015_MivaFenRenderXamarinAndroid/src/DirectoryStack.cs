/*
 * Forwards scanline runs, single spans and surface-to-surface copies onto a
 * PdfStripRenderingSurface<int>, whose Bitmap is an array of int rows. Each method finds the
 * destination row by subtracting Bounds.Y1 from the page row and the column by subtracting
 * Bounds.X1, then passes that row to nextWrapper.ChangeStream.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DirectoryStack : XmlFileFactory
    {
        PdfStripRenderingSurface<int> surface;

        internal DirectoryStack(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void ExitAspect(PackageConverter scanline)
        {
            int line = scanline.AllocateDrive;
            int runs = scanline.RegisterAction();
            // Runs are read from uriToken at indexes 1 through runs, the count returned by
            // RegisterAction, so entry 0 is never read here.
            for (int run = 1; run <= runs; run++)
            {
                StoreResolver mrun = scanline.uriToken[run];
                nextWrapper.ChangeStream(surface.Bitmap[line - surface.Bounds.Y1], mrun.lockID - surface.Bounds.X1, mrun.pathHeader, scanline.addressID, scanline.versionHandle, mrun.lastUri);
            }
        }

        internal override void FreeFunction(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            nextWrapper.ChangeStream(surface.Bitmap[y - surface.Bounds.Y1],
                x - surface.Bounds.X1,
                count,
                pixels,
                offset,
                mask,
                maskOffset);
        }

        internal override void SortBuilder(
            PdfRenderingSurface source,
            int sourceX,
            int sourceY,
            int width,
            int height,
            int destX,
            int destY,
            IMaskRenderingSurface maskSurface,
            int maskBounds)
        {
            PdfStripRenderingSurface<int> srf = source as PdfStripRenderingSurface<int>;
            int[][] src = srf.Bitmap;

            // With a mask, each mask row is read starting at column sourceX, the same column the
            // source row is read from.
            int msk_y = sourceX;
            int msk_bpp = 0;
            byte[][] msk_src;
            // Without a mask, one row of 255 bytes as wide as the source is built, and msk_bpp 0
            // makes y * msk_bpp select that same row for every y.
            if (maskSurface == null)
            {
                maskBounds = 0;
                msk_y = 0;
                msk_src = new byte[1][];
                msk_src[0] = new byte[source.userDataHeader];
                for (int i = 0; i < source.userDataHeader; i++)
                    msk_src[0][i] = 255;
            }
            else
            {
                // With a mask, msk_bpp 1 selects mask row y for output row y. The mask must be a
                // PdfGray8StripRenderingSurface, since the as-cast yields null for anything else
                // and reading Bitmap then throws.
                msk_bpp = 1;
                msk_src = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int y = 0; y < height; y++)
            {
                nextWrapper.ChangeStream(surface.Bitmap[y + destY - surface.Bounds.Y1],
                    destX - surface.Bounds.X1,
                    width,
                    src[y + sourceY - source.Bounds.Y1],
                    sourceX,
                    msk_src[y * msk_bpp],
                    msk_y);
            }
        }
    }

}

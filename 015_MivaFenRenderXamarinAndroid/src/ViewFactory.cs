/*
 * Writes scanline runs, pixel spans and surface copies into a PdfByteRenderingSurface, whose
 * Bitmap is one flat byte array with four bytes per pixel. Each destination index is ((row -
 * Bounds.Y1) * userDataHeader + column - Bounds.X1) * 4, with userDataHeader used as pixels per
 * row. For example, Y1 10, X1 5, userDataHeader 100 and pixel (8, 12) give (2 * 100 + 3) * 4 =
 * 812. The index and the data then go to nextWrapper.ChangeStream.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ViewFactory : XmlFileFactory
    {
        private PdfByteRenderingSurface surface;
        byte[] buffer; // pixel buffer to store one scanline of the surface
        const int MaxPixels = 1024 * 32;

        internal ViewFactory(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // The buffer is sized for MaxPixels pixels at four bytes each, 131072 bytes. A
            // FreeFunction span longer than 32768 pixels indexes past its end and throws.
            buffer = new byte[1024 * 4 * 32];
        }

        internal override void ExitAspect(PackageConverter scanline)
        {
            int line = scanline.AllocateDrive;
            int runs = scanline.RegisterAction();
            for (int run = 1; run <= runs; run++)
            {
                StoreResolver mrun = scanline.uriToken[run];
                nextWrapper.ChangeStream(surface.Bitmap, ((line - surface.Bounds.Y1) * surface.userDataHeader + mrun.lockID - surface.Bounds.X1) * 4, mrun.pathHeader, scanline.addressID, scanline.versionHandle, mrun.lastUri);
            }
        }

        internal override void FreeFunction(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            // Each packed int is split into bytes: bits 16-23 go to byte 0, bits 8-15 to byte 1,
            // bits 0-7 to byte 2 and bits 24-31 to byte 3, so 0xFF112233 becomes 11 22 33 FF.
            for (int i = 0; i < count; i++)
            {
                buffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xFF);
                buffer[4 * i + 0] = (byte)((pixels[offset + i] >> 16) & 0xFF);
                buffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xFF);
                buffer[4 * i + 2] = (byte)((pixels[offset + i]) & 0xFF);
            }
            // The unpacked pixels are written from buffer index 0, and the source offset passed
            // here is 0, so they are read from the same place.
            nextWrapper.ChangeStream(surface.Bitmap,
                ((y - surface.Bounds.Y1) * surface.userDataHeader + x - surface.Bounds.X1) * 4,
                count,
                buffer,
                0,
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
            PdfByteRenderingSurface srf = source as PdfByteRenderingSurface;
            byte[] src = srf.Bitmap;

            int msk_y = sourceX;
            int msk_stride = source.userDataHeader;
            byte[] msk_src;
            // Without a mask, one row of 255 bytes is built, and msk_stride 0 makes every output
            // row read it from index 0. With a mask, mask row y starts at y * userDataHeader and
            // is read from column sourceX.
            if (maskSurface == null)
            {
                maskBounds = 0;
                msk_y = 0;
                msk_stride = 0;
                msk_src = new byte[source.userDataHeader];
                for (int i = 0; i < source.userDataHeader; i++)
                    msk_src[i] = 255;
            }
            else
                msk_src = (maskSurface as PdfGray8RenderingSurface).Bitmap;
            for (int y = 0; y < height; y++)
            {
                nextWrapper.ChangeStream(surface.Bitmap,
                    ((y + destY - surface.Bounds.Y1) * surface.userDataHeader + destX - surface.Bounds.X1) * 4,
                    width,
                    src,
                    ((y + sourceY - source.Bounds.Y1) * source.userDataHeader + sourceX - source.Bounds.X1) * 4,
                    msk_src,
                    y * msk_stride + msk_y);
            }
        }
    }
}

#if XAMARIN
using CoreGraphics;
#else
using System.Drawing;
#endif
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ReferenceFactory : FormList
    {
        private PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;
        private const int MaxPixels = 0x4000;

        internal ReferenceFactory(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            pixelBuffer = new byte[MaxPixels * 2];
        }
        internal override int FreePane(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xff);
            byte red = (byte)((color >> 16) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)(color & 0xff);

            var gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }
        internal override void CloneActivator(ToolboxDictionary scanline)
        {
            int y = scanline.AttachMenu;
            for (int count = scanline.DisposeStub(), i = 1; i <= count; i++)
            {
                TemplateTree span = scanline.messageInitialized[i];
                filterID.SavePartition(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.uriCollection - this.surface.Bounds.X1)) * 2, span.containerCache, scanline.cancelInstance, scanline.syncObjectHandle, span.filterInitialized);
            }
        }
        internal override void NavigateAssembly(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            byte red, green, blue, alpha;
            for (int i = 0; i < length; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                red = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                green = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                blue = (byte)(colors[colorOffset + i] & 0xff);

                this.pixelBuffer[2 * i] = (byte)((red + green + blue) / 3);
                this.pixelBuffer[(2 * i) + 1] = alpha;
            }
            this.filterID.SavePartition(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, length, this.pixelBuffer, 0, covers, coverOffset);
        }
        internal override void SearchTreeNode(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            var sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            var maskX = sourceX;
            var maskStride = source.Width;
            byte[] maskBytes;

            if (mask == null)
            {
                maskX = 0;
                maskStride = 0;
                maskBytes = new byte[source.Width];
                for (int i = 0; i < maskBytes.Length; i++)
                {
                    maskBytes[i] = 0xff;
                }
            }
            else
            {
                maskBytes = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                this.filterID.SavePartition(this.surface.Bitmap, ((row + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1)) * 2, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskBytes, (row * maskStride) + maskX);
            }
        }
    }
}

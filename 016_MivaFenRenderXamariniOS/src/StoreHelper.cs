#if XAMARIN
using CoreGraphics;
#else
using System.Drawing;
#endif
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class StoreHelper : FormList
    {
        private PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;
        private const int MaxPixels = 0x8000;

        internal StoreHelper(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            pixelBuffer = new byte[MaxPixels * 4];
        }
        internal override void CloneActivator(ToolboxDictionary scanline)
        {
            int y = scanline.AttachMenu;
            for (int count = scanline.DisposeStub(), i = 1; i <= count; i++)
            {
                TemplateTree span = scanline.messageInitialized[i];
                filterID.UpdateFile(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.uriCollection - this.surface.Bounds.X1)) * 4, span.containerCache, scanline.cancelInstance, scanline.syncObjectHandle, span.filterInitialized);
            }
        }
        internal override void NavigateAssembly(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            for (int i = 0; i < length; i++)
            {
                this.pixelBuffer[(4 * i) + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                this.pixelBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                this.pixelBuffer[(4 * i) + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                this.pixelBuffer[(4 * i) + 2] = (byte)(colors[colorOffset + i] & 0xff);
            }
            this.filterID.UpdateFile(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, length, this.pixelBuffer, 0, covers, coverOffset);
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
                this.filterID.UpdateFile(this.surface.Bitmap, ((row + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1)) * 4, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBytes, (row * maskStride) + maskX);
            }
        }
    }
}

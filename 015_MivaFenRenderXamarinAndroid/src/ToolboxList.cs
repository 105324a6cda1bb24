using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Renders an execution tree to an alpha mask.
    /// </summary>
    internal class ToolboxList : BookmarkCollection
    {
        private PdfGray8StripRenderingSurface surface;
        private byte[] lineBuffer;
        private const int MaxLineWidth = 65536;

        /// <summary>
        /// Creates a new grayscale bitmap rendering execution instance.
        /// </summary>
        /// <param name="surface">The bitmap used for rendering.</param>
        internal ToolboxList(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[MaxLineWidth * 2];
        }

        /// <summary>
        /// Returns the luminosity of the color.
        /// </summary>
        internal override int UncheckPlugin(int color)
        {
            byte a = (byte)((color >> 24) & 0xFF);
            byte r = (byte)((color >> 16) & 0xFF);
            byte g = (byte)((color >> 8) & 0xFF);
            byte b = (byte)(color & 0xFF);

            byte y = (byte)((r + g + b) / 3);

            return (a << 8) | y;
        }

        /// <summary>
        /// Coverage.
        /// </summary>
        internal override void ExtractRegistry(SymbolHelper scanLine)
        {
            int y = scanLine.RemoveWindow;
            int numpix = scanLine.GeneratePartition();

            byte[][] bits = this.surface.Bitmap;

            for (int i = 1; i <= numpix; i++)
            {
                FunctionInvoker span = scanLine.propStoreDisposed[i];
                // The target offset is not doubled because the mask surface has one byte per
                // pixel, while the source span data is still read as given.
                keywordsList.Clean(bits[y - this.surface.Bounds.Y1], span.handlerDisposed - this.surface.Bounds.X1, span.logID, scanLine.previousData, scanLine.propStoreHandle, span.variable);
            }
        }

        /// <summary>
        /// Coverage.
        /// </summary>
        internal override void PrintFile(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int j = 0; j < count; j++)
            {
                byte a = (byte)((colors[colorOffset + j] >> 24) & 0xFF);
                byte r = (byte)((colors[colorOffset + j] >> 16) & 0xFF);
                byte g = (byte)((colors[colorOffset + j] >> 8) & 0xFF);
                byte b = (byte)(colors[colorOffset + j] & 0xFF);
                this.lineBuffer[j * 2] = (byte)((r + g + b) / 3);
                this.lineBuffer[j * 2 + 1] = a;
            }

            byte[][] bits = this.surface.Bitmap;
            // The destination column is not doubled here, and lineBuffer is read from its start,
            // since that buffer holds gray and alpha pairs filled from index zero.
            this.keywordsList.Clean(bits[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.lineBuffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// Coverage.
        /// </summary>
        internal override void IncreaseAspect(PdfRenderingSurface backdropSurface, int backdropX, int backdropY, int width, int height, int x, int y, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            // if the mask is null it must be opaque (alpha = 255);
            byte[][] backdrop = ((EmulatorTable)backdropSurface).Bitmap;
            int maskX = backdropX;
            int maskSkip = 0;
            byte[][] mask;
            if (maskSurface == null)
            {
                maskX = 0;
                mask = new byte[1][];
                // A null mask becomes one opaque row that all rows share, the same way as in
                // BuilderTree.
                mask[0] = new byte[backdropSurface.firstHandler];
                for (int j = 0; j < backdropSurface.firstHandler; j++)
                {
                    mask[0][j] = 255;
                }
            }
            else
            {
                maskSkip = 1;
                mask = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            byte[][] bits = this.surface.Bitmap;

            for (int j = 0; j < height; j++)
            {
                // The backdrop is read as two-byte pixels (backdropX * 2), while the target is
                // written one byte per pixel.
                this.keywordsList.Clean(bits[j + y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, width, backdrop[j + backdropY - backdropSurface.Bounds.Y1], backdropX * 2, mask[j * maskSkip], maskX);
            }
        }
    }
}

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Writes grey/alpha output into a grey strip surface, where each row is its own byte array.
    /// Colour arrives as packed ARGB ints.
    /// </summary>
    internal class DeploymentContext : ResourceFactory
    {
        private PdfGray8StripRenderingSurface activeManager;
        private byte[] dataPosition;
        private const int nextFilter = 65536;

        internal DeploymentContext(PdfGray8StripRenderingSurface activeManager)
        {
            this.activeManager = activeManager;
            // Scratch row of grey/alpha byte pairs for up to 65536 pixels. A SplitContext count
            // above that overruns it.
            this.dataPosition = new byte[2 * 65536];
        }

        internal override int ClearAssembly(int activeManager)
        {
            // Grey is the truncated mean of R, G and B, with alpha in the high byte. For example,
            // 0x80FF0000 gives (255+0+0)/3 = 85 and returns 0x8055.
            byte byte_a = (byte)((activeManager >> 24) & 0xFF);
            byte byte_r = (byte)((activeManager >> 16) & 0xFF);
            byte byte_g = (byte)((activeManager >> 8) & 0xFF);
            byte byte_b = (byte)((activeManager >> 0) & 0xFF);
            byte newValue = (byte)((byte_r + byte_g + byte_b) / 3);
            return (byte_a << 8) | newValue;
        }

        internal override void BuildPage(ConfigLayout activeManager)
        {
            int cy = activeManager.ListReference;
            int QPage = activeManager.SearchIcon();
            int i = 1;
            DriveStack currentDriveStack;
            byte[][] scanData = this.activeManager.Bitmap;
            for (; i <= QPage; i++)
            {
                currentDriveStack = activeManager.childManager[i];
                // Row and column are made relative to the surface bounds origin. The rest of the
                // span passes through unchanged.
                this.currentLock.ConnectStream(scanData[cy - this.activeManager.Bounds.Y1], currentDriveStack.activeManager - this.activeManager.Bounds.X1, currentDriveStack.dataPosition, activeManager.uriDisposed, activeManager.optionsLength, currentDriveStack.nextFilter);
            }
        }

        internal override void SplitContext(int activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            byte alpha, red, green, blue;

            for (int i = 0; i < nextFilter; i++)
            {
                alpha = (byte)((managerToken[parentVersion + i] >> 24) & 0xFF);
                red = (byte)((managerToken[parentVersion + i] >> 16) & 0xFF);
                green = (byte)((managerToken[parentVersion + i] >> 8) & 0xFF);
                blue = (byte)((managerToken[parentVersion + i] >> 0) & 0xFF);
                // Each pixel is stored as grey then alpha, starting at the front of the scratch
                // row.
                this.dataPosition[2 * i] = (byte)((red + green + blue) / 3);
                this.dataPosition[2 * i + 1] = alpha;
            }

            byte[][] scanData = this.activeManager.Bitmap;

            // Destination x is in pixels. The pair buffer is read from its start, where the
            // converted pixels were written.
            this.currentLock.ConnectStream(scanData[dataPosition - this.activeManager.Bounds.Y1], activeManager - this.activeManager.Bounds.X1, nextFilter, this.dataPosition, 0, currentLock, filterHandle);
        }

        internal override void ShowReference(PdfRenderingSurface activeManager, int dataPosition, int nextFilter, int managerToken, int parentVersion, int currentLock, int filterHandle, IMaskRenderingSurface dataSet, int previousCaption)
        {
            byte[][] srcScan = (activeManager as ActivatorResolver).Bitmap;

            int srcCaptionY = dataPosition;
            int maskModWidth = 0;
            byte[][] mask;

            // With no mask, one row of 255 is used and the row step stays 0. Every row then reads
            // full coverage from column 0.
            if (dataSet == null)
            {
                previousCaption = 0;

                srcCaptionY = 0;
                mask = new byte[1][];
                mask[0] = new byte[activeManager.filterHandle];
                for (int i = 0; i < activeManager.filterHandle; i++)
                {
                    mask[0][i] = (byte)255;
                }

            }
            else
            {
                maskModWidth = 1;
                // With a mask, row i of the mask is read at the source x, so the mask shares the
                // source's origin.
                mask = (dataSet as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] scanData = this.activeManager.Bitmap;

            for (int i = 0; i < parentVersion; i++)
            {
                // Source rows are offset by the source bounds. Source x is doubled for two bytes
                // per pixel.
                this.currentLock.ConnectStream(scanData[i + filterHandle - this.activeManager.Bounds.Y1], currentLock - this.activeManager.Bounds.X1, managerToken, srcScan[i + nextFilter - activeManager.Bounds.Y1], dataPosition * 2, mask[i * maskModWidth], srcCaptionY);
            }
        }
    }
}

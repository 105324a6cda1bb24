using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Colour strip writer: three destination bytes per pixel, while source samples carry four.
    /// </summary>
    internal class TeltanexFactory : ResourceFactory
    {
        private PdfStripRenderingSurface<byte> activeManager;
        private byte[] dataPosition;
        private const int nextFilter = 65536;

        internal TeltanexFactory(PdfStripRenderingSurface<byte> activeManager)
        {
            this.activeManager = activeManager;
            // Scratch for up to 65536 four-byte samples.
            this.dataPosition = new byte[((((4 * 65536))))];
        }

        internal override void BuildPage(ConfigLayout activeManager)
        {
            int cy = activeManager.ListReference;
            int QPage = activeManager.SearchIcon();
            for (int i = 1; i <= QPage; i++)
            {
                DriveStack currentDriveStack = activeManager.childManager[i];
                this.currentLock.OrderProject(this.activeManager.Bitmap[cy - this.activeManager.Bounds.Y1], (currentDriveStack.activeManager - this.activeManager.Bounds.X1) * 3, currentDriveStack.dataPosition, activeManager.uriDisposed, activeManager.optionsLength, currentDriveStack.nextFilter);
            }
        }

        internal override void SplitContext(int activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            for (int i = 0; i < nextFilter; i++)
            {
                // Per pixel the scratch order is R, G, B, A. Alpha sits at +3 even though it is
                // the top byte of the packed int.
                this.dataPosition[4 * i + 3] = (byte)((managerToken[parentVersion + i] >> 24) & 0xFF);
                this.dataPosition[4 * i] = (byte)((managerToken[parentVersion + i] >> 16) & 0xFF);
                this.dataPosition[4 * i + 1] = (byte)((managerToken[parentVersion + i] >> 8) & 0xFF);
                this.dataPosition[4 * i + 2] = (byte)((managerToken[parentVersion + i] >> 0) & 0xFF);
            }

            // Destination x is scaled by 3 bytes per pixel; the scratch is read from its start,
            // where it was filled.
            this.currentLock.OrderProject(this.activeManager.Bitmap[dataPosition - this.activeManager.Bounds.Y1], (activeManager - this.activeManager.Bounds.X1) * 3, nextFilter, this.dataPosition, 0, currentLock, filterHandle);
        }

        internal override void ShowReference(PdfRenderingSurface activeManager, int dataPosition, int nextFilter, int managerToken, int parentVersion, int currentLock, int filterHandle, IMaskRenderingSurface dataSet, int previousCaption)
        {
            byte[][] srcScan = (activeManager as PdfStripRenderingSurface<byte>).Bitmap;

            int srcCaptionY = dataPosition;
            int maskModWidth = 0;
            byte[][] mask;

            // With no mask, a single all-255 row is reused for every row at column 0.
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
                mask = (dataSet as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < parentVersion; i++)
            {
                // Source rows are offset by the source bounds. Source x is scaled by 4 bytes per
                // sample.
                this.currentLock.OrderProject(this.activeManager.Bitmap[i + filterHandle - this.activeManager.Bounds.Y1], (currentLock - this.activeManager.Bounds.X1) * 3, managerToken, srcScan[i + nextFilter - activeManager.Bounds.Y1], dataPosition * 4, mask[i * maskModWidth], srcCaptionY);
            }
        }
    }
}

/*
 * Writes gray pixels into a PdfGray8StripRenderingSurface, one byte per destination pixel, using
 * the inherited lockHeader helper's DisposePane. Incoming packed ints are reduced to a gray/alpha
 * byte pair, where gray is the truncated mean of bits 16-23, 8-15 and 0-7. DisableToolbox converts
 * a single value, and DisableQueue converts a span into the shared scratch buffer before writing.
 * DeleteNetwork writes row segments from a DeploymentFactory, and ShowPane copies rows from a
 * ConfigFactory source with an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class Emulator : StoreTree
    {
        private PdfGray8StripRenderingSurface windowToken;
        /// <summary>
        /// Scratch span of gray/alpha pairs at two bytes per pixel, so one DisableQueue call can
        /// hold at most 65536 pixels even though the destination stores one byte per pixel.
        /// </summary>
        private byte[] childAddress;
        private const int nodeList = (1 << 16);
        internal Emulator(PdfGray8StripRenderingSurface windowToken)
            : base()
        {
            this.windowToken = windowToken;
            childAddress = new byte[nodeList << 1];
        }
        internal override int DisableToolbox(int windowToken)
        {
            // For 0xFF102030 the result is 0xFF20: alpha 0xFF and gray (16 + 32 + 48) / 3 = 32.
            byte loc_unpremultipliedAlphaStored = (byte) ((windowToken >> 24) & 0xFF);
            byte loc_r = (byte) ((windowToken >> 16) & 0xFF);
            byte loc_g = (byte) ((windowToken >> 8) & 0xFF);
            byte loc_b = (byte) (windowToken & 0xFF);
            byte loc_mean = (byte) ((loc_r + loc_g + loc_b)/3);
            return ((loc_unpremultipliedAlphaStored << 8) | loc_mean);
        }
        internal override void DeleteNetwork(DeploymentFactory windowToken)
        {
            int loc_point0Address = windowToken.ExitIcon;
            int loc_rowsCount = windowToken.CheckDevice();
            for (int loc_rowNumber = 1; loc_rowNumber <= loc_rowsCount; loc_rowNumber++)
            {
                MenuOptions loc_rowSegment = windowToken.categoryInstance[loc_rowNumber];
                // Destination offsets are plain pixel counts from Bounds.X1, with no scaling,
                // since the target stores one byte per pixel.
                lockHeader.DisposePane(this.windowToken.Bitmap[loc_point0Address - this.windowToken.Bounds.Y1],
                    loc_rowSegment.windowToken - this.windowToken.Bounds.X1, loc_rowSegment.childAddress, windowToken.handlerAvailable,
                    windowToken.messageLength, loc_rowSegment.nodeList);
            }
        }
        internal override void DisableQueue(int windowToken, int childAddress, int nodeList,
            int[] lockCollection,
            int versionAvailable, byte[] lockHeader, int pathCount)
        {
            for (int loc_spanNumber = 0; loc_spanNumber < nodeList; loc_spanNumber++)
            {
                byte loc_unpremul = (byte) ((lockCollection[versionAvailable + loc_spanNumber] >> 24) & 0xFF);
                byte loc_r = (byte) ((lockCollection[versionAvailable + loc_spanNumber] >> 16) & 0xFF);
                byte loc_g = (byte) ((lockCollection[versionAvailable + loc_spanNumber] >> 8) & 0xFF);
                byte loc_b = (byte) (lockCollection[versionAvailable + loc_spanNumber] & 0xFF);
                // The scratch buffer keeps two bytes per pixel, gray then alpha, while the
                // destination offset passed below is not doubled.
                this.childAddress[loc_spanNumber << 1] = (byte) ((loc_r + loc_g + loc_b)/3);
                this.childAddress[(loc_spanNumber << 1) + 1] = loc_unpremul;
            }
            byte[][] loc_bitmap = this.windowToken.Bitmap;
            this.lockHeader.DisposePane(loc_bitmap[childAddress - this.windowToken.Bounds.Y1],
                windowToken - this.windowToken.Bounds.X1, nodeList, this.childAddress,
                0, lockHeader, pathCount);
        }
        internal override void ShowPane(PdfRenderingSurface windowToken, int childAddress, int nodeList,
            int lockCollection,
            int versionAvailable,
            int lockHeader, int pathCount,
            IMaskRenderingSurface categoryHandle, int userDataDisposed)
        {
            byte[][] loc_srcBitmap = ((ConfigFactory) windowToken).Bitmap;
            int loc_sourceBase = childAddress;
            int loc_viewSpan = 0;
            byte[][] loc_viewBitmap;
            // Without a mask, one 255-filled row as wide as the source is shared by every line
            // through loc_viewSpan 0, and the mask offset drops to 0.
            if (categoryHandle == null)
            {
                userDataDisposed = 0;
                loc_sourceBase = 0;
                loc_viewBitmap = new byte[1][];
                loc_viewBitmap[0] = new byte[windowToken.pathCount];
                for (int loc_x = 0; loc_x < windowToken.pathCount; loc_x++)
                    loc_viewBitmap[0][loc_x] = 255;
            }
            else
            {
                loc_viewSpan = 1;
                loc_viewBitmap = ((PdfGray8StripRenderingSurface) categoryHandle).Bitmap;
            }
            byte[][] loc_bitmap = this.windowToken.Bitmap;
            // The source is read as a ConfigFactory with two bytes per pixel, so its offset is
            // childAddress * 2. The destination offset stays unscaled: source column 5 starts at
            // byte 10, while destination column 5 is byte 5.
            for (int loc_y = 0; loc_y < versionAvailable; loc_y++)
                this.lockHeader.DisposePane(loc_bitmap[loc_y + pathCount - this.windowToken.Bounds.Y1],
                    lockHeader - this.windowToken.Bounds.X1, lockCollection,
                    loc_srcBitmap[loc_y + nodeList - windowToken.Bounds.Y1], childAddress << 1,
                    loc_viewBitmap[loc_y*loc_viewSpan], loc_sourceBase);
        }
    }
}

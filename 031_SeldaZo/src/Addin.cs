/*
 * Copies pixels into a byte strip surface that stores three bytes per destination pixel, using the
 * inherited lockHeader helper's ResolveView. DeleteNetwork walks row segments from a
 * DeploymentFactory. DisableQueue first unpacks a span of packed ints into the shared scratch
 * buffer. ShowPane copies rows from another byte strip surface, with an optional mask. Destination
 * rows and byte offsets are taken relative to the target surface's Bounds.Y1 and X1.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class Addin : StoreTree
    {
        private PdfStripRenderingSurface<byte> windowToken;
        /// <summary>
        /// Scratch span reused by every DisableQueue call. It holds four bytes per pixel, so one
        /// call can hold at most nodeList (65536) pixels.
        /// </summary>
        private byte[] childAddress;
        private const int nodeList = (1 << 16);
        internal Addin(PdfStripRenderingSurface<byte> windowToken)
            : base()
        {
            this.windowToken = windowToken;
            childAddress = new byte[nodeList << 2];
        }
        internal override void DeleteNetwork(DeploymentFactory windowToken)
        {
            int loc_point0Address = windowToken.ExitIcon;
            int loc_rowsCount = windowToken.CheckDevice();
            // Segments are read from index 1 through CheckDevice() inclusive. Every segment goes
            // to the same destination row, ExitIcon minus Bounds.Y1, at byte offset (segment x -
            // X1) * 3.
            for (int loc_rowNumber = 1; loc_rowNumber <= loc_rowsCount; loc_rowNumber++)
            {
                MenuOptions loc_rowSegment = windowToken.categoryInstance[loc_rowNumber];
                lockHeader.ResolveView(this.windowToken.Bitmap[loc_point0Address - this.windowToken.Bounds.Y1],
                    (loc_rowSegment.windowToken - this.windowToken.Bounds.X1)*3,
                    loc_rowSegment.childAddress, windowToken.handlerAvailable, windowToken.messageLength, loc_rowSegment.nodeList);
            }
        }
        internal override void DisableQueue(int windowToken, int childAddress, int nodeList,
            int[] lockCollection,
            int versionAvailable, byte[] lockHeader, int pathCount)
        {
            for (int loc_spanNumber = 0; loc_spanNumber < nodeList; loc_spanNumber++)
            {
                // Each int is split so that the scratch bytes for a pixel hold bits 16-23, 8-15
                // and 0-7, then the top byte 24-31. For 0x11223344 the bytes are 22 33 44 11.
                this.childAddress[(loc_spanNumber << 2) + 3] = (byte) ((lockCollection[versionAvailable + loc_spanNumber] >> 24) & 0xFF);
                this.childAddress[loc_spanNumber << 2] = (byte) ((lockCollection[versionAvailable + loc_spanNumber] >> 16) & 0xFF);
                this.childAddress[(loc_spanNumber << 2) + 1] = (byte) ((lockCollection[versionAvailable + loc_spanNumber] >> 8) & 0xFF);
                this.childAddress[(loc_spanNumber << 2) + 2] = (byte) (lockCollection[versionAvailable + loc_spanNumber] & 0xFF);
            }
            // The scratch span always starts at offset 0 of the buffer, while the caller's
            // lockHeader array and pathCount are passed through unchanged.
            this.lockHeader.ResolveView(this.windowToken.Bitmap[childAddress - this.windowToken.Bounds.Y1],
                (windowToken - this.windowToken.Bounds.X1)*3, nodeList, this.childAddress,
                0, lockHeader, pathCount);
        }
        internal override void ShowPane(PdfRenderingSurface windowToken, int childAddress, int nodeList,
            int lockCollection,
            int versionAvailable,
            int lockHeader, int pathCount,
            IMaskRenderingSurface categoryHandle, int userDataDisposed)
        {
            byte[][] loc_srcBitmap = ((PdfStripRenderingSurface<byte>) windowToken).Bitmap;
            int loc_sourceBase = childAddress;
            int loc_viewSpan = 0;
            byte[][] loc_viewBitmap;
            // Without a mask, one row of 255 bytes as wide as the source is built and loc_viewSpan
            // stays 0. Then loc_y * 0 reuses that row for every line, and the mask offset is 0.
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
            // Source bytes start at childAddress * 4 (two shifts by one), so column 10 begins at
            // byte 40, while destination columns are scaled by 3.
            for (int loc_y = 0; loc_y < versionAvailable; loc_y++)
                this.lockHeader.ResolveView(this.windowToken.Bitmap[loc_y + pathCount - this.windowToken.Bounds.Y1],
                    (lockHeader - this.windowToken.Bounds.X1)*3, lockCollection,
                    loc_srcBitmap[loc_y + nodeList - windowToken.Bounds.Y1], childAddress << 1 << 1,
                    loc_viewBitmap[loc_y*loc_viewSpan], loc_sourceBase);
        }
    }
}

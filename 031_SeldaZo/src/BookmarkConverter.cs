/*
 * Writes painted pixels into a byte strip surface at three bytes per destination pixel, handing
 * each row segment to the inherited childKeywords.LoadDeployment. Pixels arrive in three ways.
 * Spans come from a GroupLoader with their coverage. A row of packed ints is first converted into
 * a reusable four-byte-per-pixel scratch buffer. Rows of another byte strip surface are read at
 * four bytes per pixel, with an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    ///     Composites painted spans and surfaces into a byte strip rendering surface.
    /// </summary>
    internal class BookmarkConverter : FileHelper
    {
        #region Fields

        private PdfStripRenderingSurface<byte> renderingSurface;

        private byte[] currentUri;

        private const int valuesLength = 65536;

        #endregion Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of <see cref="BookmarkConverter" />.
        /// </summary>
        /// <param name="renderingSurface">The rendering surface.</param>
        internal BookmarkConverter(PdfStripRenderingSurface<byte> renderingSurface)
        {
            this.renderingSurface = renderingSurface;
            // temporary buffer
            currentUri = new byte[4*valuesLength];
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Draws the spans of the loader's current row, numbered 1 to the count because the loader
        /// resets to 0 and increments before filling. Each span passes its start column, its length
        /// and its offset into the loader's coverage buffer, together with the loader's currentLock
        /// value.
        /// </summary>
        internal override void IncreaseIcon(GroupLoader scanConverter)
        {
            int imageGenerator = scanConverter.SelectDeployment; //top
            int totalSpans = scanConverter.ListDeployment();

            for (int spanIndex = 1, spanIndexCount = totalSpans; spanIndex <= spanIndexCount; spanIndex++)
            {
                var span = scanConverter.firstVariable[spanIndex];
                childKeywords.LoadDeployment(renderingSurface.Bitmap[imageGenerator - renderingSurface.Bounds.Y1],
                                             (span.activeVersion - renderingSurface.Bounds.X1)*3, span.currentUri,
                                             scanConverter.currentLock, scanConverter.namesInstance, span.valuesLength);
            }
        }

        /// <summary>
        /// Converts ARGB ints into the scratch buffer at index 4*i and reads it from index 0;
        /// a count above 65536 overflows the buffer.
        /// </summary>
        internal override void TestSelection(int x, int y, int count, int[] source, int sourceOffset,
                                             byte[] mask, int maskOffset)
        {
            // convert to RGBA bytes
            for (int i = 0; i < count; i++)
            {
                // Bytes land in r, g, b, a order in each four-byte slot, so 0x80FF0000 becomes FF,
                // 00, 00, 80.
                currentUri[4*i + 3] = (byte) ((source[sourceOffset + i] >> 24)& 255);// a
                currentUri[4 * i] = (byte)((source[sourceOffset + i] >> 16) & 255); // r
                currentUri[4*i + 1] = (byte) ((source[sourceOffset + i] >> 8)& 255); // g
                currentUri[4*i + 2] = (byte) ((source[sourceOffset + i])& 255); // b
            }
            // composite the painted shape
            childKeywords.LoadDeployment(renderingSurface.Bitmap[y - renderingSurface.Bounds.Y1],
                                         (x - renderingSurface.Bounds.X1)*3, count, currentUri, 0,
                                         mask, maskOffset);
        }

        internal override void SaveDomain(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface aRenderingSurface, int srcX, int srcY, int width, int height, int dstX, int dstY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface aMaskRenderingSurface, int maskOffset)
        {
            // The source must be a byte strip surface; for any other type the as-cast yields null.
            PdfStripRenderingSurface<byte> srcRenderingSurface = aRenderingSurface as PdfStripRenderingSurface<byte>;

            byte[][] srcBitmap = srcRenderingSurface.Bitmap;
            int maskX = srcX;

            int maskStep;
            byte[][] maskBitmap;
            // Without a mask, one row of 255 values sized by the source's uriLength gives full
            // coverage. maskStep 0 makes every row read that same row, starting from index 0.
            if (aMaskRenderingSurface == null)
            {
                maskX = 0;
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[aRenderingSurface.uriLength];
                for (int i = 0; i < aRenderingSurface.uriLength; i++)
                {
                    maskBitmap[0][i] = 255;
                }
                maskStep = 0; // use first row only
            }
            else
            {
                // With a mask, row r of the copy reads mask row r, starting at column srcX.
                maskStep = 1;
                maskBitmap =
                    (aMaskRenderingSurface as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).
                        Bitmap;
            }

            // Source rows are read at four bytes per pixel (srcX * 4), while destination rows use
            // three.
            for (int row = 0; row < height; row++)
            {
                childKeywords.LoadDeployment(renderingSurface.Bitmap[row + dstY - renderingSurface.Bounds.Y1],
                                             (dstX - renderingSurface.Bounds.X1)*3, width,
                                             srcBitmap[row + srcY - aRenderingSurface.Bounds.Y1], srcX*4,
                                             maskBitmap[row*maskStep], maskX);
            }
        }

        #endregion Methods
    }
}

/*
 * Resamples a source image into a buffer of 32-bit ARGB ints, one output pixel per step of an
 * AddinToken that yields source positions in 8.8 fixed point, where 256 units make one source
 * pixel. TextFileSettings holds the token, the image, the half-pixel offsets and a constant alpha
 * scale. Each LoadForm override calls JoinIcon once, then for each pixel asks PrintProject for the
 * position, samples, packs the result and replaces the token with AddinToken.ToggleControl.
 * ToolbarEditor blends four neighbours bilinearly from four-byte pixels. PartitionDesigner runs a
 * table-weighted filter over three-byte pixels, using scale steps that PageAttribute.ExtractMenu
 * must compute first.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Turns the token's client scale into 8.8 fixed-point steps for filter sampling; the four step
    /// fields stay zero until ExtractMenu runs, so it must be called before a subclass's LoadForm.
    /// </summary>
    internal class PageAttribute : TextFileSettings
    {
        /// <summary>
        /// Filter table and width read by the sampling loop in PartitionDesigner.
        /// </summary>
        protected NodeAttribute containerCount;

        /// <summary>
        /// childSession and timerID hold the x and y factors times 256, and previousVariable and
        /// previousLine hold their reciprocals times 256.
        /// </summary>
        protected int childSession;
        protected int timerID;
        protected int previousVariable;
        protected int previousLine;

        /// <summary>
        /// Upper limit for each factor and for their product.
        /// </summary>
        double userDataToken = 200.0;
        /// <summary>
        /// Extra multipliers applied after clamping; at 1.0 they change nothing.
        /// </summary>
        double dataInitialized = 1.0;
        double lastWindow = 1.0;
        internal PageAttribute(PdfVisualImage currentCaption, AddinToken filterCount,
           NodeAttribute filterInitialized, byte keywordsInstance) : base(currentCaption, filterCount, keywordsInstance)
        {
            handlerCount = 1;
            containerCount = filterInitialized;
        }

        internal override void ExtractMenu()
        {
            double xFactor, yFactor;

            xFactor = lineDisposed.EditClient.XScale;
            yFactor = lineDisposed.EditClient.YScale;

            // The second line uses the already rescaled x, so y keeps its value and only x shrinks
            // until the product is 200; for example, 20 by 20 becomes 10 by 20.
            if (xFactor * yFactor > userDataToken)
            {
                xFactor = xFactor * userDataToken / (xFactor * yFactor);
                yFactor = yFactor * userDataToken / (xFactor * yFactor);
            }

            // Each factor is then held to the range 1 to 200.
            if (xFactor < 1.0)
                xFactor = 1.0;

            if (xFactor > userDataToken)
                xFactor = userDataToken;

            if (yFactor < 1.0)
                yFactor = 1.0;

            if (yFactor > userDataToken)
                yFactor = userDataToken;

            xFactor *= dataInitialized;
            yFactor *= lastWindow;
            if (xFactor < 1)
                xFactor = 1;

            if (yFactor < 1)
                yFactor = 1;

            // Rounds to 8.8 fixed point: a factor of 2 gives a step of 512 and a reciprocal of
            // 128, and a factor of 1 gives 256 for both.
            childSession = (int)(xFactor * 256.0 + 0.5);
            previousVariable = (int)((1 / xFactor) * 256.0 + 0.5);
            timerID = (int)(yFactor * 256.0 + 0.5);
            previousLine = (int)((1 / yFactor) * 256.0 + 0.5);
        }
    }

    internal class PartitionDesigner : PageAttribute
    {
        protected byte[] wrapperDisposed;
        protected int containerEnabled;
        protected int rootManager;

        /// <summary>
        /// Shift that scales the product of two table weights back down; the 8192 added before it
        /// is half of 1 &lt;&lt; 14, so the result rounds to nearest.
        /// </summary>
        protected int syncObjectHeader = 14;

        internal PartitionDesigner(PdfVisualImage currentCaption,
           AddinToken filterCount,
           NodeAttribute filterInitialized,
           byte keywordsInstance)
           : base(currentCaption, filterCount, filterInitialized, keywordsInstance)
        {
            handlerCount = 3;
            containerEnabled = currentCaption.Width;
            rootManager = currentCaption.Height;

            // Samples come only from the first strip, read as rows of three bytes; if the stream
            // is not a PdfImageStream, the as-cast gives null and reading Strips throws.
            wrapperDisposed = (currentCaption.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        }
        /// <summary>
        /// Writes queryHeader pixels into currentCaption, starting at index filterCount; the start
        /// position plus a half pixel goes to JoinIcon, and the two position arguments are then
        /// reused for what PrintProject returns. At least one pixel is written even when
        /// queryHeader is zero or less, because the count is checked only after each write.
        /// </summary>
        internal override void LoadForm(int[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, int queryHeader)
        {
            lineDisposed.JoinIcon(filterInitialized + childFont, keywordsInstance + previousVersion, queryHeader);

            int[] pixelAttribute = new int[3];
            int fTemp, gTemp, iTemp, jTemp, currentPixel, k, n;
            NodeAttribute filter = containerCount;
            uint fw = filter.SelectImage;
            // Table indices run up to fw*256 - 1, so EnableConfig must hold at least that many
            // entries.
            int fw64 = (int)(fw) << 8;
            // Half the footprint in 8.8 source units; for example, fw 2 with childSession 512
            // gives 512, which is two source pixels back from the centre.
            int rowOffset = ((int)(fw) * childSession) >> 1;
            int colOffset = ((int)(fw) * timerID) >> 1;

            short[] F = filter.EnableConfig;

            for (; ; )
            {
                lineDisposed.PrintProject(ref filterInitialized, ref keywordsInstance);

                // Moves from the sample centre to the footprint's first corner, and the 128 places
                // the centre in the middle of a source pixel.
                filterInitialized += colorHandle - rowOffset;
                keywordsInstance += addressCount - colOffset;

                pixelAttribute[0] = pixelAttribute[1] = pixelAttribute[2] = 8192;

                // Splits y into the first source row and a starting table index; the index is 255
                // minus the fraction, scaled by 1/yFactor. For example, fraction 64 with
                // previousLine 128 gives index 95.
                iTemp = keywordsInstance >> 8;
                jTemp = ((255 - (keywordsInstance & 255)) * previousLine) >> 8;

                int alpha = 0;

                gTemp = filterInitialized >> 8;
                fTemp = ((255 - (filterInitialized & 255)) * previousVariable) >> 8;
                k = fTemp;
                n = iTemp;

                for (; ; )
                {
                    // Rows and columns outside the image repeat the nearest edge pixel.
                    int row = n;

                    if (row < 0)
                        row = 0;
                    else if (row >= rootManager)
                        row = rootManager - 1;

                    int rowWeight = F[jTemp];
                    fTemp = k;
                    int m = gTemp;

                    for (; ; )
                    {
                        int column = m;

                        if (column < 0)
                            column = 0;
                        else if (column >= containerEnabled)
                            column = containerEnabled - 1;

                        // Rows are stored bottom-up, so row r is read from stored row height - r -
                        // 1; each pixel takes handlerCount bytes.
                        currentPixel = ((rootManager - row - 1) * containerEnabled + column) * handlerCount;

                        int pixelsAlpha = (rowWeight * F[fTemp] + 8192) >> syncObjectHeader;

                        pixelAttribute[0] += wrapperDisposed[currentPixel] * pixelsAlpha;
                        pixelAttribute[1] += wrapperDisposed[currentPixel + 1] * pixelsAlpha;
                        pixelAttribute[2] += wrapperDisposed[currentPixel + 2] * pixelsAlpha;
                        alpha += pixelsAlpha;

                        // Each column moves the table index by 256/xFactor. With fw 2 and a step
                        // of 128, the loop visits four columns before the index reaches 512.
                        fTemp += previousVariable;

                        if (fTemp >= fw64)
                            break;

                        m++;
                    }

                    jTemp += previousLine;

                    if (jTemp >= fw64)
                        break;

                    n++;
                }

                // Divides by the summed weight to normalise each channel; a zero sum makes this
                // integer division throw DivideByZeroException.
                pixelAttribute[0] /= alpha;
                pixelAttribute[1] /= alpha;
                pixelAttribute[2] /= alpha;

                // These clamps keep each channel within 0 to 255, so it fits its byte in the
                // packed pixel.
                if (pixelAttribute[0] < 0)
                    pixelAttribute[0] = 0;

                if (pixelAttribute[1] < 0)
                    pixelAttribute[1] = 0;

                if (pixelAttribute[2] < 0)
                    pixelAttribute[2] = 0;

                if (pixelAttribute[0] > TextFileSettings.generatorHeader)
                    pixelAttribute[0] = TextFileSettings.generatorHeader;

                if (pixelAttribute[1] > TextFileSettings.generatorHeader)
                    pixelAttribute[1] = TextFileSettings.generatorHeader;

                if (pixelAttribute[2] > TextFileSettings.generatorHeader)
                    pixelAttribute[2] = TextFileSettings.generatorHeader;

                // Alpha is childData rounded through the 255 scale, so 255 stays 255 and 128 stays
                // 128; source byte 0 goes to bits 16 to 23 and byte 2 to the low byte.
                currentCaption[filterCount] = (((255 * childData + 255) >> 8) << 24) + (pixelAttribute[0] << 16) + (pixelAttribute[1] << 8) + pixelAttribute[2];

                filterCount++;

                // Later pixels use the token that ToggleControl returns, and ExitSolution exposes
                // the latest one.
                lineDisposed = AddinToken.ToggleControl(lineDisposed);
                queryHeader--;
                if (queryHeader <= 0)
                    break;
            }

        }
    }

    /// <summary>
    /// Shared state and no-op hooks for the samplers; the constructor stores the image, the token
    /// and the alpha scale.
    /// </summary>
    internal class TextFileSettings
    {
        /// <summary>
        /// One source pixel in the 8.8 coordinates the samplers use.
        /// </summary>
        protected const int cancelCache = 256;
        protected const int fontInitialized = 8;

        protected const int generatorHeader = 0xFF;

        protected AddinToken lineDisposed;
        protected PdfVisualImage generatorEnabled;


        /// <summary>
        /// Half a pixel, 128 of 256, subtracted from each position so weights are measured from
        /// pixel centres.
        /// </summary>
        protected int colorHandle = 128, addressCount = 128;

        /// <summary>
        /// Half a pixel added to the start position handed to JoinIcon.
        /// </summary>
        protected double childFont = 0.5, previousVersion = 0.5;

        /// <summary>
        /// Bytes per source pixel when a sample index is built; each subclass constructor sets it.
        /// </summary>
        protected int handlerCount;
        /// <summary>
        /// Constant alpha scale, from 0 to 255, folded into every output pixel.
        /// </summary>
        protected byte childData;

        internal TextFileSettings(PdfVisualImage currentCaption, AddinToken filterCount, byte filterInitialized)
        {
            generatorEnabled = currentCaption;
            lineDisposed = filterCount;
            childData = filterInitialized;
        }

        /// <summary>
        /// Reads or replaces the current token; LoadForm both uses it and advances it.
        /// </summary>
        internal AddinToken ExitSolution
        {
            set
            {
                lineDisposed = value;
            }

            get
            {
                return lineDisposed;
            }
        }

        internal PdfVisualImage RebuildTemplate
        {
            get
            {
                return generatorEnabled;
            }
        }

        /// <summary>
        /// These do nothing here; the overrides prepare scale state and fill runs of pixels.
        /// </summary>
        internal virtual void ExtractMenu()
        {
        }

        internal virtual void LoadForm(int[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, int queryHeader)
        {
        }
    }

    internal class ToolbarEditor : TextFileSettings
    {
        /// <summary>
        /// Source pixels of four bytes each; byte 3 feeds the output alpha.
        /// </summary>
        private byte[] messagePosition;
        internal ToolbarEditor(PdfVisualImage currentCaption,AddinToken filterCount, byte[] filterInitialized, byte keywordsInstance) : base(currentCaption, filterCount, keywordsInstance)
        {
            handlerCount = 1;
            messagePosition = filterInitialized;
            
        }
        /// <summary>
        /// Maps a column and a stored row to a pixel index in messagePosition; this version returns
        /// 0, so every sample reads the first pixel.
        /// </summary>
        internal virtual int SortContext(int currentCaption, int filterCount)
        {
            return 0;
        }


        internal override void LoadForm(int[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, int queryHeader)
        {

            lineDisposed.JoinIcon(filterInitialized + childFont, keywordsInstance + previousVersion, queryHeader);
            int fw = generatorEnabled.Width;
            int fh = generatorEnabled.Height;
            int[] alpha = new int[4];
            for (; ; )
            {
                int pixelOffset;

                int x = 0, y = 0;

                // x and y are zeroed, then filled by PrintProject.
                lineDisposed.PrintProject(ref x, ref y);

                x -= colorHandle; y -= addressCount;

                // i and j pick the lower-index neighbour, and the masked x and y keep the 0 to 255
                // fractions used as bilinear weights.
                int i = x >> 8, j = y >> 8;

                // The four weights sum to 65536, so the final >> 16 divides by that total, and the
                // starting 32768 rounds to nearest.
                alpha[0] = alpha[1] = alpha[2] = alpha[3] = 1 << (15);

                x &= 255;
                y &= 255;

                int xxx = i;

                if (xxx < 0)
                    xxx = 0;

                if (xxx >= fw)
                    xxx = fw - 1;

                int yyy = j;

                if (yyy < 0)
                    yyy = 0;

                if (yyy >= fh)
                    yyy = fh - 1;

                pixelOffset = SortContext(xxx, generatorEnabled.Height - yyy - 1);

                // For example, fractions x = 64 and y = 128 give weights of 24576, 8192, 24576 and
                // 8192, which sum to 65536.
                int product = (TextFileSettings.cancelCache - x) * (TextFileSettings.cancelCache - y);
                alpha[0] += product * messagePosition[4 * pixelOffset];
                alpha[1] += product * messagePosition[4 * pixelOffset + 1];
                alpha[2] += product * messagePosition[4 * pixelOffset + 2];
                alpha[3] += product * messagePosition[4 * pixelOffset + 3];

                xxx = i + 1;

                if (xxx < 0)
                    xxx = 0;

                if (xxx >= fw)
                    xxx = fw - 1;

                pixelOffset = SortContext(xxx, generatorEnabled.Height - yyy - 1);

                product = x * (TextFileSettings.cancelCache - y);
                alpha[0] += product * messagePosition[4 * pixelOffset];
                alpha[1] += product * messagePosition[4 * pixelOffset + 1];
                alpha[2] += product * messagePosition[4 * pixelOffset + 2];
                alpha[3] += product * messagePosition[4 * pixelOffset + 3];

                xxx = i;

                if (xxx < 0)
                    xxx = 0;

                if (xxx >= fw)
                    xxx = fw - 1;

                yyy = j + 1;

                // Neighbours beyond an edge repeat the edge pixel.
                if (yyy < 0)
                    yyy = 0;

                if (yyy >= fh)
                    yyy = fh - 1;

                if (yyy >= fh)
                    yyy = fh - 1;

                pixelOffset = SortContext(xxx, generatorEnabled.Height - yyy - 1);

                product = (TextFileSettings.cancelCache - x) * y;
                alpha[0] += product * messagePosition[4 * pixelOffset];
                alpha[1] += product * messagePosition[4 * pixelOffset + 1];
                alpha[2] += product * messagePosition[4 * pixelOffset + 2];
                alpha[3] += product * messagePosition[4 * pixelOffset + 3];

                xxx = i + 1;

                if (xxx < 0)
                    xxx = 0;

                if (xxx >= fw)
                    xxx = fw - 1;

                pixelOffset = SortContext(xxx, generatorEnabled.Height - yyy - 1);

                product = x * y;
                alpha[0] += product * messagePosition[4 * pixelOffset];
                alpha[1] += product * messagePosition[4 * pixelOffset + 1];
                alpha[2] += product * messagePosition[4 * pixelOffset + 2];
                alpha[3] += product * messagePosition[4 * pixelOffset + 3];
                // Alpha is the blended source alpha times childData, over 256 with 255 added; a
                // source alpha of 255 with childData 255 gives 255.
                currentCaption[filterCount] = ((((generatorHeader + (alpha[3] >> 16) * childData) >> 8) << 24)

                         | (alpha[0] >> 16 << 16)
                            | (alpha[1] >> 16 << 8)
                            | (alpha[2] >> 16));

                filterCount++;

                lineDisposed = AddinToken.ToggleControl(lineDisposed);
                queryHeader--;
                if (queryHeader <= 0)
                    break;

            }

        }
       
    }
}

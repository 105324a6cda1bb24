/*
 * Samples PDF image data into 32-bit ARGB pixels, one span of destination pixels per ListFile
 * call. SolutionDesigner holds the image, the coordinate transform, a constant alpha and
 * half-pixel offsets. MenuItemTree adds filtering: SearchAddin turns the transform's scale into
 * 8-bit fixed-point steps, and the filtered ListFile overrides weight a window of source pixels by
 * two lookups in the OptionsSerializer table. Those loops advance by the steps SearchAddin sets,
 * so it has to run first. BuilderProvider, ProjectStack and DiskContext read packed indices or
 * bits, ConditionInfo and IconSerializer read 4- and 3-byte pixels, and AddinInvoker with its
 * subclasses mixes palette colours bilinearly.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Filtered sampler for 1-bit images that writes opaque grey; each bit counts as 0 or 255, and
    /// the palette passed to the base is not used by its ListFile.
    /// </summary>
    internal class ProjectStack : BuilderProvider
    {
        private int nClrBits;
        private int nPixelsPerByte;
        private int nStride;
        /// <summary>
        /// Scratch block that ClearControl fills with one 0/1 value per source pixel of the current
        /// window; ListFile indexes it in rows of nColScale, so nColScale * nRowScale must not
        /// exceed 65536.
        /// </summary>
        private byte[] pBuffer;

        internal ProjectStack(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, OptionsSerializer contextHelper, byte[] colorList, byte alpha)
            : base(pImage, pTransform, contextHelper, colorList, alpha)
        {
            rootNames = 1;
            nPixelsPerByte = 8;
            nClrBits = 1;
            // Bytes per row at one bit per pixel, rounded up: a width of 10 gives 2.
            nStride = (childOutput + 7) / 8;
            pBuffer = new byte[65536];
        }

        internal override int SortAssembly(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Copies an nWidth by nHeight block of bits into pDestBuffer row by row, with each row
        /// clamped into the image and bits read most significant first.
        /// </summary>
        internal override void ClearControl(int x, int y, int nWidth, int nHeight, byte[] pDestBuffer)
        {
            int src_x;
            int src_y;
            int offset;
            int col;
            int col_pos;
            byte src_byte = 0;
            for (int j = 0; j < nHeight; j++)
            {
                src_y = y + j;
                if (src_y < 0)
                {
                    src_y = 0;
                }
                else if (src_y >= pathID)
                {
                    src_y = pathID - 1;
                }
                offset = src_y * nStride;
                int i = 0;
                // Columns left of the image take the row's first pixel, the top bit of its first
                // byte.
                if (x < 0)
                {
                    src_byte = offset < messageCount.Length ? (byte)(messageCount[offset] >> 7) : (byte)0;
                    pDestBuffer[j * nWidth + i] = src_byte;
                    i++;
                    for (; x + i < 0; i++)
                    {
                        pDestBuffer[j * nWidth + i] = src_byte;
                    }
                }
                // When x >= 0, the bound childOutput - x stops at the last image column.
                for (int src_x_end = System.Math.Min(nWidth, childOutput - x - i); i < src_x_end; i++)
                {
                    src_x = x + i;
                    col = offset + src_x / nPixelsPerByte;
                    col_pos = src_x % nPixelsPerByte;
                    int nShift = nPixelsPerByte - 1 - col_pos;
                    // Example: src_x 10 reads byte offset + 1 with shift 8 - 1 - 2 = 5.
                    src_byte = col < messageCount.Length ? (byte)((messageCount[col] >> nShift) & nClrBits) : (byte)0;
                    pDestBuffer[j * nWidth + i] = src_byte;
                }
                // Columns past the copied range repeat the last value read, so the right edge
                // extends.
                for (; i < nWidth; i++)
                {
                    pDestBuffer[j * nWidth + i] = src_byte;
                }
            }
        }

        /// <summary>
        /// Each destination pixel is filtered from a window of bits: ClearControl fetches the
        /// window into pBuffer, each bit is weighted by a row tap times a column tap, and the
        /// rounded weighted mean becomes an opaque grey pixel.
        /// </summary>
        internal override void ListFile(int[] pDest, int nDestIndex, int nX, int nY, int nCount)
        {
            reasonList.NavigateEditor(nX + nodeList, nY + logLength, nCount);
            int color = 0;
            int weight = 0;
            // render_step is the tap count; divisor = taps * 256 is the table length, so a table
            // index reaching it ends a row or column of the window.
            uint render_step = lastReason.CheckEmulator;
            int divisor = (int)render_step << PREC_BITS;
            // Half the window in 8-bit fixed point: 4 taps at scale 2 give 4 * 512 >> 1 = 1024,
            // four source pixels.
            int UVphW = (int)render_step * captionMap >> 1;
            int UVphH = (int)render_step * idAvailable >> 1;
            short[] pixelWeight = lastReason.ExtractSelection;
            do
            {
                reasonList.CopyImage(ref nX, ref nY);
                // The point CopyImage wrote is moved to the window's corner: plus half a pixel,
                // minus half the window.
                nX += versionInitialized - UVphW;
                nY += nextName - UVphH;
                // Starting at 8192, half of a full 14-bit weight total, makes the later division
                // round to nearest.
                color = 1 << 13;
                int nYOpt = nY >> PREC_BITS;
                // The first row tap comes from the coordinate's fraction: a fraction of 64 with
                // generatorHeader 256 gives (255 - 64) * 256 >> 8 = 191.
                int row_scale = ((PREC_MASK - (nY & PREC_MASK)) * generatorHeader) >> PREC_BITS;
                int sumS = 0;
                int nXOpt = nX >> PREC_BITS;
                int col_scale = ((PREC_MASK - (nX & PREC_MASK)) * managerHandle) >> PREC_BITS;
                int col_start = col_scale;
                // Count of source columns and rows visited before the index reaches divisor,
                // rounded up: divisor 1024, start 191 and step 256 give 4 (191, 447, 703, 959).
                int nColScale = (divisor - col_scale + managerHandle - 1) / managerHandle;
                int nRowScale = (divisor - row_scale + generatorHeader - 1) / generatorHeader;
                // The block starts at the flipped row pathID - nYOpt - nRowScale, because stored
                // rows run from the other end of the image.
                ClearControl(nXOpt, pathID - nYOpt - nRowScale, nColScale, nRowScale, pBuffer);
                int dest_rows = 0;
                while (true)
                {
                    int pixelWeightV = pixelWeight[row_scale];
                    col_scale = col_start;
                    int dest_cols = 0;
                    while (true)
                    {
                        weight = 255 * pBuffer[dest_rows * nColScale + dest_cols];
                        // Two 14-bit taps multiply to 28 bits; adding 8192 and shifting right by
                        // lineCollection (14) rounds back to 14 bits.
                        int pixelWeightH = pixelWeightV * pixelWeight[col_scale] + 8192 >> lineCollection;
                        color += weight * pixelWeightH;
                        sumS += pixelWeightH;
                        col_scale += managerHandle;
                        if (col_scale >= divisor)
                        {
                            break;
                        }
                        dest_cols++;
                    }
                    row_scale += generatorHeader;
                    if (row_scale >= divisor)
                    {
                        break;
                    }
                    dest_rows++;
                }
                // The steps of managerHandle and generatorHeader need not stay on one phase, so
                // the weights used need not total 16384; dividing by their own sum normalises
                // them.
                color /= sumS;
                if (color < 0)
                {
                    color = 0;
                }
                else if (color > 255)
                {
                    color = 255;
                }
                // The same value goes into R, G and B under a full alpha byte.
                pDest[nDestIndex] = unchecked((int)0xFF000000) + (color << 16) + (color << 8) + color;
                nDestIndex++;
                // The transform returned by JoinToolbox replaces reasonList, and the next pass's
                // CopyImage reads from it.
                reasonList = NodeCollection.JoinToolbox(reasonList);
            }
            while (--nCount > 0);
        }
    }


    /// <summary>
    /// Packed-sample reader for 1, 2, 4 or 8 bits per component; BuilderProvider's filtered
    /// ListFile uses its samples as palette indices.
    /// </summary>
    internal class DiskContext : BuilderProvider
    {
        private int nClrBits;
        private int nPixelsPerByte;
        private int nStride;
        private int nBitsPerCoordinate;

        internal DiskContext(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, OptionsSerializer contextHelper, byte[] colorList, byte alpha)
            : base(pImage, pTransform, contextHelper, colorList, alpha)
        {
            rootNames = 1;
            nBitsPerCoordinate = pImage.BitsPerComponent;
            // Samples per byte are 8 / bits: 2-bit data packs 4 per byte, and 8-bit data gives 1
            // with mask 255 and a stride equal to the width.
            nPixelsPerByte = (PREC_BITS / nBitsPerCoordinate);
            switch (nBitsPerCoordinate)
            {
                case 1:
                    nClrBits = 1;
                    nStride = (childOutput + 7) / 8;
                    break;
                case 2:
                    nClrBits = 3;
                    nStride = (childOutput + 3) / 4;
                    break;
                case 4:
                    nClrBits = 15;
                    nStride = (childOutput + 1) / 2;
                    break;
                default:
                    nClrBits = 255;
                    nStride = childOutput;
                    return;
            }
        }

        /// <summary>
        /// The coordinate is clamped into the image, so edge pixels repeat, and the sample is
        /// extracted most significant first. Example with 2 bits and x 5: byte x / 4 = 1, position
        /// 1, shift (4 - 1 - 1) * 2 = 4, mask 3.
        /// </summary>
        internal override int SortAssembly(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (x >= childOutput)
            {
                x = childOutput - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= pathID)
            {
                y = pathID - 1;
            }
            int nCol = y * nStride + x / nPixelsPerByte;
            int nColPos = x % nPixelsPerByte;
            int nShift = ((nPixelsPerByte - 1 - nColPos) * nBitsPerCoordinate);
            // A byte index outside the data yields 0.
            if (nCol < 0 || nCol >= messageCount.Length)
            {
                return 0;
            }
            return (messageCount[nCol] >> nShift) & nClrBits;
        }

        /// <summary>
        /// Every pixel of an nWidth by nHeight block is extracted as in SortAssembly, with each
        /// coordinate clamped separately, and written row-major into pDestBuffer.
        /// </summary>
        internal override void ClearControl(int x, int y, int nWidth, int nHeight, byte[] pDestBuffer)
        {
            {
                int src_x;
                int src_y;
                for (int j = 0; j < nHeight; j++)
                {
                    src_y = y + j;
                    if (src_y < 0)
                    {
                        src_y = 0;
                    }
                    if (src_y >= pathID)
                    {
                        src_y = pathID - 1;
                    }
                    for (int i = 0; i < nWidth; i++)
                    {
                        src_x = x + i;
                        if (src_x < 0)
                        {
                            src_x = 0;
                        }
                        if (src_x >= childOutput)
                        {
                            src_x = childOutput - 1;
                        }
                        int col = src_y * nStride + src_x / nPixelsPerByte;
                        int col_pos = src_x % nPixelsPerByte;
                        int nShift = (nPixelsPerByte - 1 - col_pos) * nBitsPerCoordinate;
                        pDestBuffer[j * nWidth + i] = (col >= 0 && col < messageCount.Length) ? (byte)((messageCount[col] >> nShift) & nClrBits) : (byte)0;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Base for the filtered samplers: it holds the weight table and the fixed-point steps that
    /// SearchAddin derives from the transform scale.
    /// </summary>
    internal class MenuItemTree : SolutionDesigner
    {
        protected OptionsSerializer lastReason;
        /// <summary>
        /// captionMap and idAvailable are scale * 256 (the window extent per tap); managerHandle
        /// and generatorHeader are 256 / scale (how far the table index moves per source pixel).
        /// </summary>
        protected int captionMap;
        protected int idAvailable;
        protected int managerHandle;
        protected int generatorHeader;
        /// <summary>
        /// Upper limit for each scale factor.
        /// </summary>
        private double dMaxScale;
        private double dScaleFactorX;
        private double dScaleFactorY;

        internal MenuItemTree(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, OptionsSerializer contextHelper, byte alpha)
            : base(pImage, pTransform, alpha)
        {
            rootNames = 1;
            dScaleFactorX = dScaleFactorY = 1.0;
            dMaxScale = 200;
            lastReason = contextHelper;
        }
        /// <summary>
        /// Reads the transform's scale, keeps each factor between 1 and dMaxScale before and after
        /// multiplying by dScaleFactorX/Y, then converts it to 8-bit fixed point with rounding.
        /// </summary>
        internal override void SearchAddin()
        {
            double dScaleX;
            double dScaleY;
            dScaleX = reasonList.DeleteNetwork.XScale;
            dScaleY = reasonList.DeleteNetwork.YScale;
            if (dScaleX * dScaleY > dMaxScale)
            {
                dScaleX = (dScaleX * dMaxScale) / (dScaleX * dScaleY);
                dScaleY = (dScaleY * dMaxScale) / (dScaleX * dScaleY);
            }
            if (dScaleX < 1.0)
            {
                dScaleX = 1.0;
            }
            if (dScaleY < 1.0)
            {
                dScaleY = 1.0;
            }
            if (dScaleX > dMaxScale)
            {
                dScaleX = dMaxScale;
            }
            if (dScaleY > dMaxScale)
            {
                dScaleY = dMaxScale;
            }
            dScaleX *= dScaleFactorX;
            dScaleY *= dScaleFactorY;
            if (dScaleX < 1.0)
            {
                dScaleX = 1.0;
            }
            if (dScaleY < 1.0)
            {
                dScaleY = 1.0;
            }
            // Example: scale 2.5 gives captionMap 640 and managerHandle round(102.4) = 102; a
            // scale of 0.5 is raised to 1, so both are 256 and each source pixel takes the next
            // tap.
            captionMap = (int)(dScaleX * OptionsSerializer.fx_scale + 0.5);
            managerHandle = (int)((1 / dScaleX) * OptionsSerializer.fx_scale + 0.5);
            idAvailable = (int)(dScaleY * OptionsSerializer.fx_scale + 0.5);
            generatorHeader = (int)((1 / dScaleY) * OptionsSerializer.fx_scale + 0.5);
        }
    }


    /// <summary>
    /// Filtered sampler for palette images: SortAssembly gives an index per source pixel, and
    /// childCaption turns it into four bytes.
    /// </summary>
    internal class BuilderProvider : MenuItemTree
    {
        protected byte[] messageCount;
        protected int childOutput;
        protected int pathID;
        /// <summary>
        /// Palette with four bytes per entry; bytes 0, 1 and 2 go to R, G and B, and byte 3 goes to
        /// alpha.
        /// </summary>
        protected byte[] childCaption;
        protected int lineCollection = OptionsSerializer.PRECISION_BITS;

        internal BuilderProvider(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, OptionsSerializer contextHelper, byte[] childCaption, byte alpha)
            : base(pImage, pTransform, contextHelper, alpha)
        {
            rootNames = 1;
            this.childCaption = childCaption;
            childOutput = pImage.Width;
            pathID = pImage.Height;
            messageCount = (pImage.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Index of a source pixel; subclasses decode their own format, and this base returns 0.
        /// </summary>
        internal virtual int SortAssembly(int x, int y)
        {
            return 0;
        }
        internal virtual void ClearControl(int x, int y, int nWidth, int nHeight, byte[] pDestBuffer)
        {
        }
        /// <summary>
        /// Walks the same window as ProjectStack but fetches one index at a time, with y flipped to
        /// pathID - row - 1, and accumulates four palette channels.
        /// </summary>
        internal override void ListFile(int[] pDest, int nDestIndex, int nX, int nY, int nCount)
        {
            reasonList.NavigateEditor(nX + nodeList, nY + logLength, nCount);
            int[] color = new int[4];
            int scanline = 0;
            uint render_step = lastReason.CheckEmulator;
            int divisor = (int)render_step << PREC_BITS;
            int UVphW = (int)render_step * captionMap >> 1;
            int UVphH = (int)render_step * idAvailable >> 1;
            short[] pixelWeight = lastReason.ExtractSelection;
            do
            {
                reasonList.CopyImage(ref nX, ref nY);
                nX += versionInitialized - UVphW;
                nY += nextName - UVphH;
                color[0] = color[1] = color[2] = color[3] = 1 << 13;
                int nYOpt = nY >> PREC_BITS;
                int row_scale = ((PREC_MASK - (nY & PREC_MASK)) * generatorHeader) >> PREC_BITS;
                int sumS = 0;
                int nXOpt = nX >> PREC_BITS;
                int col_scale = ((PREC_MASK - (nX & PREC_MASK)) * managerHandle) >> PREC_BITS;
                int col_start = col_scale;
                // scanline always holds the index for (src_cols, src_rows); it is fetched again
                // after every step so each weight pairs with its pixel.
                scanline = SortAssembly(nXOpt, pathID - nYOpt - 1);
                int src_cols = nXOpt;
                int src_rows = nYOpt;
                while (true)
                {
                    int weightV = pixelWeight[row_scale];
                    col_scale = col_start;
                    while (true)
                    {
                        int weight = weightV * pixelWeight[col_scale] + 8192 >> lineCollection;
                        // An index past the palette end uses the last entry, and a negative one
                        // uses the first.
                        int entry = Math.Max(0, Math.Min(scanline, childCaption.Length / 4 - 1)) * 4;
                        color[0] += childCaption[entry] * weight;
                        color[1] += childCaption[entry + 1] * weight;
                        color[2] += childCaption[entry + 2] * weight;
                        color[3] += childCaption[entry + 3] * weight;
                        sumS += weight;
                        col_scale += managerHandle;
                        if (col_scale >= divisor)
                        {
                            break;
                        }
                        src_cols++;
                        scanline = SortAssembly(src_cols, pathID - src_rows - 1);
                    }
                    row_scale += generatorHeader;
                    if (row_scale >= divisor)
                    {
                        break;
                    }
                    src_cols = nXOpt;
                    src_rows++;
                    scanline = SortAssembly(src_cols, pathID - src_rows - 1);
                }
                color[0] /= sumS;
                color[1] /= sumS;
                color[2] /= sumS;
                color[3] /= sumS;
                if (color[0] < 0)
                {
                    color[0] = 0;
                }
                if (color[1] < 0)
                {
                    color[1] = 0;
                }
                if (color[2] < 0)
                {
                    color[2] = 0;
                }
                if (color[3] < 0)
                {
                    color[3] = 0;
                }
                // Alpha is clamped before it is scaled so the product stays within a byte.
                if (color[3] > 255)
                {
                    color[3] = 255;
                }
                // Example: alpha 128 with constant alpha 128 gives (16384 + 255) >> 8 = 64, while
                // 255 and 255 stay 255.
                color[3] = color[3] * captionDisposed + 255 >> 8;
                if (color[0] > 255)
                {
                    color[0] = 255;
                }
                if (color[1] > 255)
                {
                    color[1] = 255;
                }
                if (color[2] > 255)
                {
                    color[2] = 255;
                }
                pDest[nDestIndex] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                nDestIndex++;
                reasonList = NodeCollection.JoinToolbox(reasonList);
            }
            while (--nCount > 0);
        }
    }


    /// <summary>
    /// Filtered sampler for 4-byte pixels that can take its alpha from a second sampler rendered
    /// over the same span.
    /// </summary>
    internal class ConditionInfo : MenuItemTree
    {
        private SolutionDesigner propStoreInstance;
        protected byte[] messageCount;
        protected int childOutput;
        protected int pathID;
        protected int lineCollection = OptionsSerializer.PRECISION_BITS;

        internal ConditionInfo(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, OptionsSerializer contextHelper, byte alpha, SolutionDesigner propertyInstance)
            : base(pImage, pTransform, contextHelper, alpha)
        {
            rootNames = 4;
            childOutput = pImage.Width;
            pathID = pImage.Height;
            propStoreInstance = propertyInstance;
            messageCount = (pImage.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// The mask sampler renders first into pMask from the same start point; the image is
        /// filtered next, and each output alpha is then replaced by the mask pixel's low byte
        /// scaled by the constant alpha.
        /// </summary>
        internal override void ListFile(int[] pDest, int nDestIndex, int nX, int nY, int nCount)
        {
            reasonList.NavigateEditor(nX + nodeList, nY + logLength, nCount);
            int[] argb = new int[4];
            int src_pos = 0;
            int nStartIndex = nDestIndex;
            uint render_step = lastReason.CheckEmulator;
            int divisor = (int)render_step << PREC_BITS;
            int UVphW = (int)render_step * captionMap >> 1;
            int UVphH = (int)render_step * idAvailable >> 1;
            short[] pixelWeight = lastReason.ExtractSelection;
            int[] pMask = new int[nCount];
            if (propStoreInstance != null)
            {
                propStoreInstance.ListFile(pMask, 0, nX, nY, nCount);
            }
            do
            {
                reasonList.CopyImage(ref nX, ref nY);
                nX += versionInitialized - UVphW;
                nY += nextName - UVphH;
                argb[0] = argb[1] = argb[2] = argb[3] = 1 << 13;
                int nYOpt = nY >> PREC_BITS;
                int row_scale = ((PREC_MASK - (nY & PREC_MASK)) * generatorHeader) >> PREC_BITS;
                int sumS = 0;
                int nXOpt = nX >> PREC_BITS;
                int col_scale = ((PREC_MASK - (nX & PREC_MASK)) * managerHandle) >> PREC_BITS;
                int col_start = col_scale;
                int cur_x = nXOpt;
                int cur_y = nYOpt;
                int src_x;
                int src_y;
                while (true)
                {
                    src_y = cur_y;
                    if (src_y < 0)
                    {
                        src_y = 0;
                    }
                    else if (src_y >= pathID)
                    {
                        src_y = pathID - 1;
                    }
                    int weightV = pixelWeight[row_scale];
                    col_scale = col_start;
                    while (true)
                    {
                        src_x = cur_x;
                        if (src_x < 0)
                        {
                            src_x = 0;
                        }
                        else if (src_x >= childOutput)
                        {
                            src_x = childOutput - 1;
                        }
                        // Coordinates are clamped so the edge pixels repeat; rows are stored from
                        // the other end, hence pathID - y - 1, at rootNames (4) bytes per pixel.
                        src_pos = ((pathID - src_y - 1) * childOutput + src_x) * rootNames;
                        int weight = weightV * pixelWeight[col_scale] + 8192 >> lineCollection;
                        // A pixel whose four bytes are not all inside the data still adds to sumS
                        // but adds no colour.
                        if (src_pos >= 0 && src_pos + 3 < messageCount.Length)
                        {
                            argb[0] += messageCount[src_pos] * weight;
                            argb[1] += messageCount[src_pos + 1] * weight;
                            argb[2] += messageCount[src_pos + 2] * weight;
                            argb[3] += messageCount[src_pos + 3] * weight;
                        }
                        sumS += weight;
                        col_scale += managerHandle;
                        if (col_scale >= divisor)
                        {
                            break;
                        }
                        cur_x++;
                    }
                    row_scale += generatorHeader;
                    if (row_scale >= divisor)
                    {
                        break;
                    }
                    cur_x = nXOpt;
                    cur_y++;
                }
                argb[0] /= sumS;
                argb[1] /= sumS;
                argb[2] /= sumS;
                argb[3] /= sumS;
                if (argb[0] < 0)
                {
                    argb[0] = 0;
                }
                if (argb[1] < 0)
                {
                    argb[1] = 0;
                }
                if (argb[2] < 0)
                {
                    argb[2] = 0;
                }
                if (argb[3] < 0)
                {
                    argb[3] = 0;
                }
                if (argb[3] > 255)
                {
                    argb[3] = 255;
                }
                if (argb[0] > 255)
                {
                    argb[0] = 255;
                }
                if (argb[1] > 255)
                {
                    argb[1] = 255;
                }
                if (argb[2] > 255)
                {
                    argb[2] = 255;
                }
                // Byte 3 is alpha; it is scaled by the constant alpha before it moves to the top
                // byte.
                pDest[nDestIndex] = (argb[3] * captionDisposed + 255 >> 8 << 24) //A
                    + (argb[0] << 16)
                    + (argb[1] << 8)
                    + argb[2];
                nDestIndex++;
                reasonList = NodeCollection.JoinToolbox(reasonList);
            }
            while (--nCount > 0);
            if (propStoreInstance != null)
            {
                for (int i = 0; i < pMask.Length; i++)
                {
                    // Example: mask pixel 0xFF808080 has low byte 0x80, giving alpha (128 * 255 +
                    // 255) >> 8 = 128 while the RGB stays the same.
                    pDest[nStartIndex + i] = (pDest[nStartIndex + i] & 0x00FFFFFF) + ((pMask[i] & 0xFF) * captionDisposed + 255 >> 8 << 24);
                }
            }
        }
    }


    /// <summary>
    /// Filtered sampler for 3-byte pixels with a constant alpha.
    /// </summary>
    internal class IconSerializer : MenuItemTree
    {
        protected byte[] messageCount;
        protected int childOutput;
        protected int pathID;
        protected int lineCollection = OptionsSerializer.PRECISION_BITS;

        internal IconSerializer(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, OptionsSerializer contextHelper, byte alpha)
            : base(pImage, pTransform, contextHelper, alpha)
        {
            rootNames = 3;
            childOutput = pImage.Width;
            pathID = pImage.Height;
            messageCount = (pImage.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void ListFile(int[] pDest, int nDestIndex, int nX, int nY, int nCount)
        {
            reasonList.NavigateEditor(nX + nodeList, nY + logLength, nCount);
            int[] color = new int[3];
            int src_pos = 0;
            uint render_step = lastReason.CheckEmulator;
            int divisor = (int)render_step << PREC_BITS;
            int UVphW = (int)render_step * captionMap >> 1;
            int UVphH = (int)render_step * idAvailable >> 1;
            short[] pixelWeight = lastReason.ExtractSelection;
            do
            {
                reasonList.CopyImage(ref nX, ref nY);
                nX += versionInitialized - UVphW;
                nY += nextName - UVphH;
                color[0] = color[1] = color[2] = 1 << 13;
                int nYOpt = nY >> PREC_BITS;
                int row_scale = ((PREC_MASK - (nY & PREC_MASK)) * generatorHeader) >> PREC_BITS;
                int sumS = 0;
                int nXOpt = nX >> PREC_BITS;
                int col_scale = ((PREC_MASK - (nX & PREC_MASK)) * managerHandle) >> PREC_BITS;
                int col_start = col_scale;
                int cur_x = nXOpt;
                int cur_y = nYOpt;
                int src_x;
                int src_y;
                while (true)
                {
                    src_y = cur_y;
                    if (src_y < 0)
                    {
                        src_y = 0;
                    }
                    else if (src_y >= pathID)
                    {
                        src_y = pathID - 1;
                    }
                    int weightV = pixelWeight[row_scale];
                    col_scale = col_start;
                    while (true)
                    {
                        src_x = cur_x;
                        if (src_x < 0)
                        {
                            src_x = 0;
                        }
                        else if (src_x >= childOutput)
                        {
                            src_x = childOutput - 1;
                        }
                        src_pos = ((pathID - src_y - 1) * childOutput + src_x) * rootNames;
                        int weight = weightV * pixelWeight[col_scale] + 8192 >> lineCollection;
                        // Pixels whose three bytes run past the data add weight but no colour.
                        if (src_pos >= 0 && src_pos + 2 < messageCount.Length)
                        {
                            color[0] += messageCount[src_pos] * weight;
                            color[1] += messageCount[src_pos + 1] * weight;
                            color[2] += messageCount[src_pos + 2] * weight;
                        }
                        sumS += weight;
                        col_scale += managerHandle;
                        if (col_scale >= divisor)
                        {
                            break;
                        }
                        cur_x++;
                    }
                    row_scale += generatorHeader;
                    if (row_scale >= divisor)
                    {
                        break;
                    }
                    cur_x = nXOpt;
                    cur_y++;
                }
                color[0] /= sumS;
                color[1] /= sumS;
                color[2] /= sumS;
                if (color[0] < 0)
                {
                    color[0] = 0;
                }
                if (color[1] < 0)
                {
                    color[1] = 0;
                }
                if (color[2] < 0)
                {
                    color[2] = 0;
                }
                if (color[0] > 255)
                {
                    color[0] = 255;
                }
                if (color[1] > 255)
                {
                    color[1] = 255;
                }
                if (color[2] > 255)
                {
                    color[2] = 255;
                }
                // Alpha comes only from the constant: 255 gives 255, and 0 gives (0 + 255) >> 8 =
                // 0.
                pDest[nDestIndex] = (255 * captionDisposed + 255 >> 8 << 24) //A
                    + (color[0] << 16)
                    + (color[1] << 8)
                    + color[2];
                nDestIndex++;
                reasonList = NodeCollection.JoinToolbox(reasonList);
            }
            while (--nCount > 0);
        }
    }


    /// <summary>
    /// Base of all samplers; ListFile is meant to fill nCount ARGB ints of pDest from nDestIndex,
    /// and this base leaves them as they are.
    /// </summary>
    internal class SolutionDesigner
    {
        /// <summary>
        /// Coordinates written by CopyImage are used as 8-bit fixed point, so PREC (256) is one
        /// pixel.
        /// </summary>
        protected const int PREC_BITS = 8; /* Fixed Point Matrix */
        protected const int PREC = (1 << PREC_BITS);
        protected const int PREC_MASK = PREC - 1;
        protected NodeCollection reasonList;
        protected MivaFen.Content.PdfVisualImage childMessage;
        /// <summary>
        /// Half a pixel (128) in fixed point, used to move between pixel corners and centres.
        /// </summary>
        protected int versionInitialized;
        protected int nextName;
        /// <summary>
        /// Half a pixel added to the start point passed to NavigateEditor.
        /// </summary>
        protected double nodeList;
        protected double logLength;
        /// <summary>
        /// Bytes per source pixel for the formats read directly.
        /// </summary>
        protected int rootNames;
        /// <summary>
        /// Constant alpha 0 to 255, multiplied into every output alpha.
        /// </summary>
        protected byte captionDisposed;

        internal SolutionDesigner(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, byte alpha)
        {
            childMessage = pImage;
            reasonList = pTransform;
            captionDisposed = alpha;
            nodeList = logLength = (double)0.5;
            versionInitialized = nextName = PREC / 2;
        }

        internal NodeCollection ExtractDrive
        {
            get => reasonList;
            set => reasonList = value;
        }

        internal MivaFen.Content.PdfVisualImage DetachDirectory => childMessage;

        internal virtual void SearchAddin()
        {
        }
        internal virtual void ListFile(int[] pDest, int nDestIndex, int nX, int nY, int nCount)
        {
        }

    }


    /// <summary>
    /// Bilinear palette sampler for packed 1, 2, 4 or 8-bit indices; its SortAssembly does no
    /// clamping and relies on the clamped coordinates from AddinInvoker.
    /// </summary>
    internal class IconDesigner : AddinInvoker
    {
        private int cmask;
        private int nPixelsPerByte;
        private int nStride;
        private int mask_bpp;

        internal IconDesigner(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, byte[] contextHelper, byte alpha)
            : base(pImage, pTransform, contextHelper, alpha)
        {
            rootNames = 1;
            mask_bpp = pImage.BitsPerComponent;
            // Samples per byte are 8 / bits; the switch picks the mask and the rounded-up row
            // stride in bytes.
            nPixelsPerByte = (PREC_BITS / mask_bpp);
            switch (mask_bpp)
            {
                case 1:
                    cmask = 1;
                    nStride = (pImage.Width + 7) / 8;
                    break;
                case 2:
                    cmask = 3;
                    nStride = (pImage.Width + 3) / 4;
                    break;
                case 4:
                    cmask = 15;
                    nStride = (pImage.Width + 1) / 2;
                    break;
                default:
                    cmask = 255;
                    nStride = pImage.Width;
                    return;
            }
        }

        /// <summary>
        /// Reads the image's first strip on each call and extracts most significant first;
        /// out-of-range bytes give 0.
        /// </summary>
        internal override int SortAssembly(int x, int y)
        {
            byte[] pMask = (childMessage.ImageStream as PdfImageStream).Strips[0];
            int nCol = y * nStride + x / nPixelsPerByte;
            int nColPos = x % nPixelsPerByte;
            int nShift = ((nPixelsPerByte - 1 - nColPos) * mask_bpp);
            if (nCol < 0 || nCol >= pMask.Length)
            {
                return 0;
            }
            return (pMask[nCol] >> nShift) & cmask;
        }
    }


    /// <summary>
    /// Bilinear sampler for one byte per pixel, looked up in the image's own palette.
    /// </summary>
    internal class GroupManager : AddinInvoker
    {
        internal GroupManager(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, byte alpha)
            : base(pImage, pTransform, pImage.Palette, alpha)
        {
            rootNames = 1;
        }

        internal override int SortAssembly(int x, int y)
        {
            byte[] pMask = (childMessage.ImageStream as PdfImageStream).Strips[0];
            // Rows are Width bytes long with no padding.
            int nPos = y * childMessage.Width + x;
            if (nPos < 0 || nPos >= pMask.Length)
            {
                return 0;
            }
            return pMask[nPos];
        }
    }


    /// <summary>
    /// Bilinear palette sampler: each point mixes its four neighbouring source pixels with weights
    /// that total 65536.
    /// </summary>
    internal class AddinInvoker : SolutionDesigner
    {
        private byte[] childCaption;

        internal AddinInvoker(MivaFen.Content.PdfVisualImage pImage, NodeCollection pTransform, byte[] clrTable, byte alpha)
            : base(pImage, pTransform, alpha)
        {
            rootNames = 1;
            childCaption = clrTable;
        }

        internal virtual int SortAssembly(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Keeps an index inside the palette: with 16 entries (64 bytes), 20 becomes 15 and -1
        /// becomes 0.
        /// </summary>
        private int ClampEntry(int pixel)
        {
            int last = childCaption.Length / 4 - 1;
            return Math.Max(0, Math.Min(pixel, last));
        }

        /// <summary>
        /// Each pixel's point comes from CopyImage into zeroed variables; half a pixel is
        /// subtracted so that a point at a pixel centre lands exactly on that pixel.
        /// </summary>
        internal override void ListFile(int[] pDest, int nDestIndex, int nX, int nY, int nCount)
        {
            reasonList.NavigateEditor(nX + nodeList, nY + logLength, nCount);
            int src_width = childMessage.Width, src_height = childMessage.Height;
            int[] p = new int[4];
            do
            {
                int destX = 0;
                int destY = 0;
                reasonList.CopyImage(ref destX, ref destY);
                destX -= versionInitialized;
                destY -= nextName;
                int x = destX >> PREC_BITS;
                int y = destY >> PREC_BITS;
                // 32768 is half of 65536, so the final shift by 16 rounds to nearest.
                p[0] = p[1] = p[2] = p[3] = 1 << (PREC_BITS + PREC_BITS - 1);
                // After the integer parts are taken, destX and destY keep the 0 to 255 fraction
                // used for the weights.
                destX &= PREC_MASK;
                destY &= PREC_MASK;
                int pixel = 0;
                int src_col = x;
                if (src_col < 0)
                {
                    src_col = 0;
                }

                if (src_col >= src_width)
                {
                    src_col = src_width - 1;
                }
                int src_row = y;
                if (src_row < 0)
                {
                    src_row = 0;
                }
                else if (src_row >= src_height)
                {
                    src_row = src_height - 1;
                }
                // Rows are flipped to Height - row - 1 before the index lookup.
                pixel = ClampEntry(SortAssembly(src_col, childMessage.Height - src_row - 1));
                // Example: fractions 64 and 128 give 192 * 128 = 24576 here, then 8192, 24576 and
                // 8192 for the other three, totalling 65536.
                int cofs = (PREC - destX) * (PREC - destY);
                p[0] += cofs * childCaption[4 * pixel];
                p[1] += cofs * childCaption[4 * pixel + 1];
                p[2] += cofs * childCaption[4 * pixel + 2];
                p[3] += cofs * childCaption[4 * pixel + 3];
                // Right neighbour, clamped so the last column repeats.
                src_col = x + 1;
                if (src_col < 0)
                {
                    src_col = 0;
                }

                if (src_col >= src_width)
                {
                    src_col = src_width - 1;
                }
                pixel = ClampEntry(SortAssembly(src_col, childMessage.Height - src_row - 1));
                cofs = (destX) * (PREC - destY);
                p[0] += cofs * childCaption[4 * pixel];
                p[1] += cofs * childCaption[4 * pixel + 1];
                p[2] += cofs * childCaption[4 * pixel + 2];
                p[3] += cofs * childCaption[4 * pixel + 3];
                src_col = x;
                if (src_col < 0)
                {
                    src_col = 0;
                }

                if (src_col >= src_width)
                {
                    src_col = src_width - 1;
                }
                // Lower neighbours use row y + 1, clamped to the last row.
                src_row = y + 1;
                if (src_row < 0)
                {
                    src_row = 0;
                }
                else if (src_row >= src_height)
                {
                    src_row = src_height - 1;
                }
                pixel = ClampEntry(SortAssembly(src_col, childMessage.Height - src_row - 1));
                cofs = (PREC - destX) * (destY);
                p[0] += cofs * childCaption[4 * pixel];
                p[1] += cofs * childCaption[4 * pixel + 1];
                p[2] += cofs * childCaption[4 * pixel + 2];
                p[3] += cofs * childCaption[4 * pixel + 3];
                src_col = x + 1;
                if (src_col < 0)
                {
                    src_col = 0;
                }

                if (src_col >= src_width)
                {
                    src_col = src_width - 1;
                }
                pixel = ClampEntry(SortAssembly(src_col, childMessage.Height - src_row - 1));
                cofs = (destX) * (destY);
                p[0] += cofs * childCaption[4 * pixel];
                p[1] += cofs * childCaption[4 * pixel + 1];
                p[2] += cofs * childCaption[4 * pixel + 2];
                p[3] += cofs * childCaption[4 * pixel + 3];
                // Alpha is (255 + a * alpha) >> 8, so a 255 with alpha 255 gives 255; each channel
                // is shifted down by 16 to remove the weight scale.
                pDest[nDestIndex] = (255 + (p[3] >> (PREC_BITS + PREC_BITS)) * captionDisposed >> 8 << 24) //A
                    + ((p[0] >> (PREC_BITS + PREC_BITS)) << 16) //R
                    + ((p[1] >> (PREC_BITS + PREC_BITS)) << 8) //G
                    + (p[2] >> (PREC_BITS + PREC_BITS)); //B
                nDestIndex++;
                reasonList = NodeCollection.JoinToolbox(reasonList);
            }
            while (--nCount > 0);
        }
    }
}

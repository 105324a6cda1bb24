/*
 * Turns source image data into packed ARGB pixels, one horizontal span at a time, for
 * palette-indexed, RGB and RGBA sources. The sampling methods are nearest-neighbour, bilinear or a
 * weighted filter. Each ReplaceResource points generatorCache at the span start, reads a
 * fixed-point source position per output pixel through HidePackage, clamps it to the image,
 * fetches or blends samples into argb, then gets the next generatorCache from
 * BuilderOptions.OpenTextFile. currentName holds the bytes per pixel used in index arithmetic, and
 * namesHeader scales the output alpha. The file also holds a reusable DiskSet chain and a
 * point-distance test.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Keeps a reusable chain of entries; entries are handed out in order
    /// and recycled after a reset.
    /// </summary>
    internal class MethodCollection
    {
        /// <summary>
        /// Building the sentinel here means start and end are never null when SplitDirectory first
        /// dereferences end.
        /// </summary>
        internal MethodCollection()
        {
            QuoteDockingPane();
        }

        /// <summary>
        /// Returns the next entry in the chain, reusing an existing one
        /// when available, and fills it with the given values.
        /// </summary>
        internal DiskSet SplitDirectory(double length1, double length2, int n)
        {
            // The node after end is reused and overwritten when present; a new DiskSet is linked
            // on only when the chain runs out. Three calls build A, B and C. After FreeConfig the
            // next three calls return A, B and C refilled with the new values, and a fourth makes
            // a new D.
            DiskSet dsp = end.propStoreHeader;
            if (dsp == null)
            {
                dsp = new DiskSet(length1, length2, n);
                end.propStoreHeader = dsp;
            }
            else
            {
                dsp.currentSession = length1;
                dsp.valuesMap = length2;
                dsp.queryInitialized = n;
            }
            // Moving end onto the returned node is what makes the next call look one node further
            // along the chain.
            end = end.propStoreHeader;
            return dsp;
        }

        /// <summary>
        /// Rewinds to the sentinel without dropping any nodes, so later SplitDirectory calls
        /// overwrite entries handed out earlier; callers must not expect old entries to keep their
        /// values.
        /// </summary>
        internal void FreeConfig()
        {
            end = start;
        }
        /// <summary>
        /// Replaces the chain with a fresh zero-valued sentinel, so nodes from before are no longer
        /// reachable through this collection.
        /// </summary>
        internal void QuoteDockingPane()
        {
            start = end = new DiskSet(0.0, 0.0, 0);
        }

        /// <summary>
        /// start is the sentinel and is never returned by SplitDirectory; handed-out entries begin
        /// at its successor.
        /// </summary>
        DiskSet start;
        DiskSet end;
    }

    internal class DialogLayout
    {

        /// <summary>
        /// Both constructors are private, so instances can only be created from inside this class.
        /// </summary>
        private DialogLayout() { }
        private DialogLayout(float x, float y, int z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal float x;
        internal float y;
        internal int z;
    }

    internal class DomainContext
    {

        /// <summary>
        /// Distances at or below this threshold make GenerateResource return false.
        /// </summary>
        internal const double epsilon = 9.99999982451670E-15;
        internal double x;
        internal double y;
        internal double magnitude;

        internal DomainContext(double x, double y)
        {
            this.x = x;
            this.y = y;
            this.magnitude = 0.0;
        }


        /// <summary>
        /// Stores the Euclidean distance from this point to other in magnitude and reports whether
        /// it exceeds epsilon. From (0,0) to (3,4) magnitude becomes 5 and the result is true;
        /// identical points give 0 and false. magnitude is overwritten on every call.
        /// </summary>
        internal bool GenerateResource(DomainContext other)
        {
            double dx = other.x - x;
            double dy = other.y - y;
            magnitude = System.Math.Sqrt(dx * dx + dy * dy);
            return magnitude > epsilon;
        }
    }

    /// <summary>
    /// Base class for indexed colors using nearest neighbor sampling.
    /// </summary>
    internal class DockingPaneInvoker : TreeNodeDictionary
    {
        /// <summary>
        /// Four bytes per entry: bytes 0, 1 and 2 go to the red, green and blue positions of the
        /// output and byte 3 to alpha.
        /// </summary>
        private byte[] palette;

        internal DockingPaneInvoker(
            PdfVisualImage i, BuilderOptions o, byte[] f, byte a)
            :
            base(i, o, a)
        {
            // currentName is the per-pixel byte stride that the readers in this file multiply into
            // their indices; indexed data uses 1.
            currentName = 1;
            palette = f;
        }

        /// <summary>
        /// Returns the palette index at column x, row y. The base always returns 0, so a subclass
        /// must override it to read real pixel data.
        /// </summary>
        internal virtual int AttachImage(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Nearest-neighbour sampling: each output pixel takes the palette colour of the one source
        /// pixel under the sample position. Writes xlen pixels from offset; the do-while writes one
        /// pixel even when xlen is 0 or less.
        /// </summary>
        internal override void ReplaceResource(
            int[] argb, int offset, int x, int y, int xlen)
        {
            // The sampler starts at the span position shifted by lineLength and nextUserData,
            // before any HidePackage read.
            generatorCache.GenerateResource(x + lineLength, y + nextUserData, xlen);

            int w = handlerDisposed.Width;
            int h = handlerDisposed.Height;
            do
            {
                int p;
                int xx = 0;
                int yy = 0;
                // The position comes back in fixed point with 8 fraction bits; shifting right by 8
                // keeps the whole pixel, so 0x0380 becomes pixel 3.
                generatorCache.HidePackage(ref xx, ref yy);
                int sx = xx >> 8;
                int sy = yy >> 8;
                // Clamping repeats the edge pixels for positions outside the image instead of
                // indexing out of range: sx = -2 becomes 0 and sx = w becomes w - 1.
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                if (sy < 0)
                    sy = 0;
                if (sy >= h)
                    sy = h - 1;
                // The row is passed flipped, so with h = 10 a sample at sy = 0 reads row 9.
                p = AttachImage(sx, handlerDisposed.Height - sy - 1);
                // Packs palette entry p with its fourth byte in the top (alpha) byte, followed by
                // the first three bytes as red, green and blue.
                argb[offset] =
                    (palette[4 * p + 3] << 24) | (palette[4 * p] << 16) |
                    (palette[4 * p + 1] << 8) | palette[4 * p + 2];
                offset++;
                // generatorCache is replaced once per written pixel, before the next HidePackage
                // read.
                generatorCache = BuilderOptions.OpenTextFile(generatorCache);
            } while (--xlen > 0);
        }
    }

    /// <summary>
    /// Implements nearest neighbor color mapping for 1 byte per
    /// color index.
    /// </summary>
    internal class ResourceDictionary : DockingPaneInvoker
    {
        /// <summary>
        /// Passes the image's own palette to the base as the lookup table.
        /// </summary>
        internal ResourceDictionary(PdfVisualImage i, BuilderOptions o, byte a)
            : base(i, o, i.Palette, a)
        {
            currentName=1;
        }

        /// <summary>
        /// One byte per pixel, row-major with Width bytes per row, read from the first strip only.
        /// y arrives already flipped by the caller.
        /// </summary>
        internal override int AttachImage(int x, int y)
        {
            byte[] a = (handlerDisposed.ImageStream as PdfImageStream).Strips[0];
            return a[y * handlerDisposed.Width + x];

        }
    }

    /// <summary>
    /// Implements bi-linear interpolation for the
    /// current graphics mode.
    /// </summary>
    internal class ActivatorResolver : TreeNodeDictionary
    {
        /// <summary>
        /// Optional second source whose per-pixel output supplies the alpha byte; when it is null,
        /// the alpha interpolated from the image stays.
        /// </summary>
        private TreeNodeDictionary lineMap;

        internal ActivatorResolver(PdfVisualImage i, BuilderOptions o, byte a, TreeNodeDictionary map)
            : base(i, o, a)
        {
            // Four bytes per pixel, three colour bytes then alpha, which the idx + 3 checks in
            // ReplaceResource rely on.
            currentName = 4;
            lineMap = map;
        }

        /// <summary>
        /// Bilinear sampling over RGBA data: each output pixel blends the 2x2 source pixels around
        /// the sample point, weighted by its fractional distance to each.
        /// </summary>
        internal override void ReplaceResource(
            int[] argb, int offset, int x, int y, int xlen)
        {
            generatorCache.GenerateResource(
                x + lineLength, y + nextUserData, xlen);

            byte[] a = (handlerDisposed.ImageStream as PdfImageStream).Strips[0];
            int w = handlerDisposed.Width;
            int h = handlerDisposed.Height;
            // Running red, green, blue and alpha sums for the current output pixel.
            int[] s = new int[4];
            int[] mapData = new int[xlen];
            int idx;
            // Remembers the span start so the mask pass can revisit the same pixels after offset
            // has moved on.
            int start = offset;

            // get alpha values
            if (lineMap != null)
                lineMap.ReplaceResource(
                    mapData, 0, x, y, xlen);

            // The mask is read into mapData before this loop, one entry per output pixel, using
            // the unchanged span start x and y.
            do
            {
                int xx = 0;
                int yy = 0;
                generatorCache.HidePackage(ref xx, ref yy);
                // Shifting by nameAvailable and managerSet before splitting makes rx, ry the
                // top-left neighbour and the low 8 bits the blend fractions.
                xx -= nameAvailable;
                yy -= managerSet;
                int rx = xx >> 8;
                int ry = yy >> 8;
                // 0x8000 is half of 1 << 16, so the final shift by 16 rounds to nearest instead of
                // truncating.
                s[0] = s[1] = s[2] = s[3] = 0x8000;
                xx &= 0xff;
                yy &= 0xff;
                int sx;
                int sy;
                int p;
                sx = rx;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                sy = ry;
                if (sy < 0)
                    sy = 0;
                if (sy >= h)
                    sy = h - 1;
                // Offset of the pixel's first byte: flipped row times width plus column, times 4.
                // With w = 5, h = 4, sx = 2 and sy = 1, this is ((4-1-1)*5+2)*4 = 48.
                idx = ((h - sy - 1) * w + sx) * currentName;
                // The four weights, (rootColor-xx)(rootColor-yy), xx(rootColor-yy),
                // (rootColor-xx)yy and xx*yy, always add up to rootColor squared, whatever the
                // fractions are.
                p = (rootColor - xx) * (rootColor - yy);
                // A neighbour whose alpha byte is 0 adds full 0xff intensity to each colour sum
                // and nothing to the alpha sum.
                if (a[idx + 3] == 0)
                {
                    s[0] += p * 0xff;
                    s[1] += p * 0xff;
                    s[2] += p * 0xff;
                }
                else
                {
                    s[0] += p * a[idx++];
                    s[1] += p * a[idx++];
                    s[2] += p * a[idx++];
                    s[3] += p * a[idx];
                }
                // Right-hand neighbour on the same row; at the last column, clamping makes it read
                // the same pixel again.
                sx = rx + 1;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                idx = ((h - sy - 1) * w + sx) * currentName;
                p = xx * (rootColor - yy);
                if (a[idx + 3] == 0)
                {
                    s[0] += p * 0xff;
                    s[1] += p * 0xff;
                    s[2] += p * 0xff;
                }
                else
                {
                    s[0] += p * a[idx++];
                    s[1] += p * a[idx++];
                    s[2] += p * a[idx++];
                    s[3] += p * a[idx];
                }
                sx = rx;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                // Bottom row of the 2x2 block; at the last image row, clamping makes it reuse the
                // top row.
                sy = ry + 1;
                if (sy < 0)
                    sy = 0;
                if (sy >= h)
                    sy = h - 1;
                if (sy >= h)
                    sy = h - 1;
                idx = ((h - sy - 1) * w + sx) * currentName;
                p = (rootColor - xx) * yy;
                if (a[idx + 3] == 0)
                {
                    s[0] += p * 0xff;
                    s[1] += p * 0xff;
                    s[2] += p * 0xff;
                }
                else
                {
                    s[0] += p * a[idx++];
                    s[1] += p * a[idx++];
                    s[2] += p * a[idx++];
                    s[3] += p * a[idx];
                }
                sx = rx + 1;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                idx = ((h - sy - 1) * w + sx) * currentName;
                p = xx * yy;
                if (a[idx + 3] == 0)
                {
                    s[0] += p * 0xff;
                    s[1] += p * 0xff;
                    s[2] += p * 0xff;
                }
                else
                {
                    s[0] += p * a[idx++];
                    s[1] += p * a[idx++];
                    s[2] += p * a[idx++];
                    s[3] += p * a[idx];
                }
                // Drops the 16 fraction bits from each sum and scales alpha by namesHeader/255.
                // Alpha 255 with namesHeader 128 gives 128.
                argb[offset] =
                    (((s[3] >> 16) * namesHeader / 0xff) << 24) |
                    ((s[0] >> 16) << 16) | ((s[1] >> 16) << 8) |
                        (s[2] >> 16);
                offset++;
                generatorCache = BuilderOptions.OpenTextFile(generatorCache);
            } while (--xlen > 0);

            // or'in the alpha values from the mask
            if (lineMap != null)
            {
                // Replaces each pixel's alpha byte with the mask value scaled by namesHeader and
                // keeps the colour bits. Mask 255 with namesHeader 255 gives (65025+255)>>8 = 255;
                // mask 0 gives 0.
                for (int tx = 0; tx < mapData.Length; ++tx)
                {
                    argb[start + tx] =
                        (argb[start + tx] & 0xffffff) +
                        (((mapData[tx] & 0xff) * namesHeader + 0xff) >> 8 << 24);
                }
            }
        }
    }

    /// <summary>
    /// Resamples RGBA image data with a weighted filter.
    /// </summary>
    internal class PaneHelper : ControlList
    {
        /// <summary>
        /// Optional second source whose output replaces the alpha byte after filtering; when it is
        /// null, the filtered alpha stays.
        /// </summary>
        private TreeNodeDictionary lineMap;
        protected byte[] colorSet;
        protected int imageWidth;
        protected int imageHeight;
        /// <summary>
        /// Shift that brings the product of two table weights back down. The 0x2000 added before it
        /// is half of 1 &lt;&lt; 14, so the result rounds.
        /// </summary>
        protected int weightShift = 0xe;

        internal PaneHelper(PdfVisualImage i, BuilderOptions o, TemplateHelper f, byte a, TreeNodeDictionary map)
            : base(i, o, f, a)
        {
            currentName = 4;
            imageWidth = i.Width;
            imageHeight = i.Height;
            lineMap=map;

            // Pixel bytes come from the first strip only, four per pixel, with alpha fourth.
            colorSet = (i.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Weighted-filter sampling: each output pixel sums every source pixel under a window
        /// centred on the sample point, weighted from a table, then divides by the total weight.
        /// </summary>
        internal override void ReplaceResource(
            int[] argb, int offset, int x, int y, int xlen)
        {
            generatorCache.GenerateResource(
                x + lineLength, y + nextUserData, xlen);

            int[] s = new int[4];
            int k;
            int start = offset;
            // The window covers scale source pixels per axis in 8-bit fixed point, so table
            // positions run below limit = scale << 8. halfX and halfY, half of scale times
            // childWrapper and childColor, are subtracted to centre it.
            int scale = (int)propStoreHeader.DisconnectBookmark;
            int limit = scale << 8;
            int halfX = scale * childWrapper >> 1;
            int halfY = scale * childColor >> 1;
            // Signed table of filter weights. wy steps through it by managerHeader and wx by
            // nameEnabled.
            short[] weights = propStoreHeader.PrintFile;
            int[] mapData = new int[xlen];

            // get alpha values
            if (lineMap != null) 
                lineMap.ReplaceResource(mapData, 0, x, y, xlen);

            do
            {
                // move to the next sample and center the filter on it
                generatorCache.HidePackage(ref x, ref y);
                x += nameAvailable - halfX;
                y += managerSet - halfY;
                s[0] = s[1] = s[2] = s[3] = 0x2000;
                int ry = y >> 8;
                // Starting table position for the first row: 255 minus the fraction, times
                // managerHeader, over 256. With fraction 0 and managerHeader 256 this gives 255.
                int wy = (255 - (y & 255)) * managerHeader >> 8;
                int total = 0;
                int rx = x >> 8;
                int firstWx = (255 - (x & 255)) * nameEnabled >> 8;
                int wx;
                int cx = rx;
                int cy = ry;
                // Outer loop walks source rows and the inner loop walks columns. Each stops once
                // its table position reaches limit, so at least one row and one column are always
                // read.
                while (true)
                {
                    int sy = cy;
                    if (sy < 0)
                        sy = 0;
                    else if (sy >= imageHeight)
                        sy = imageHeight - 1;
                    int weightY = weights[wy];
                    wx = firstWx;
                    while (true)
                    {
                        int sx = cx;
                        if (sx < 0)
                            sx = 0;
                        else if (sx >= imageWidth)
                            sx = imageWidth - 1;
                        // Same row flip as the other readers, with four bytes per pixel.
                        k = ((imageHeight - sy - 1) * imageWidth + sx) * currentName;
                        // A pixel's weight is its row weight times its column weight, rounded and
                        // shifted back by weightShift.
                        int weight = weightY * weights[wx] + 0x2000 >> weightShift;
                        s[0] += colorSet[k] * weight;
                        s[1] += colorSet[k + 1] * weight;
                        s[2] += colorSet[k + 2] * weight;
                        s[3] += colorSet[k + 3] * weight;
                        // total sums the same weights, so the divisions below normalise by what
                        // was actually applied.
                        total += weight;
                        wx += nameEnabled;
                        if (wx >= limit)
                            break;
                        cx++;
                    }
                    wy += managerHeader;
                    if (wy >= limit)
                        break;
                    cx = rx;
                    cy++;
                }
                // normalize and bring the values into range
                s[0] /= total;
                s[1] /= total;
                s[2] /= total;
                s[3] /= total;
                // The weights are signed, so a sum can fall below 0 or rise past 255; clamping
                // keeps each channel a byte before packing.
                if (s[0] < 0)
                    s[0] = 0;
                if (s[1] < 0)
                    s[1] = 0;
                if (s[2] < 0)
                    s[2] = 0;
                if (s[3] < 0)
                    s[3] = 0;
                if (s[3] > 255)
                    s[3] = 255;
                if (s[0] > 255)
                    s[0] = 255;
                if (s[1] > 255)
                    s[1] = 255;
                if (s[2] > 255)
                    s[2] = 255;
                // Alpha is scaled by namesHeader with rounding: 255 and 255 give (65025+255)>>8 =
                // 255.
                argb[offset++] = ((s[3] * namesHeader + 0xff) >> 8 << 24) |
                    s[0] << 16 | s[1] << 8 | s[2];
                generatorCache = BuilderOptions.OpenTextFile(generatorCache);
            } while (--xlen > 0);

            // or'in the alpha values from the mask
            if (lineMap != null)
            {
                // Same mask step as in ActivatorResolver: colour bits kept, alpha byte replaced by
                // the scaled mask value.
                for (int ix = 0; ix < mapData.Length; ++ix)
                {
                    argb[start + ix] =
                        (argb[start + ix] & 0xffffff) +
                        (((mapData[ix] & 0xff) * namesHeader + 0xff) >> 8 << 24);
                }

            }
        }
    }

    /// <summary>
    /// Implements bi-linear interpolation for RGB image data.
    /// </summary>
    internal class RegistryStream : TreeNodeDictionary
    {


        internal RegistryStream(PdfVisualImage i, BuilderOptions o, byte a)
            : base(i, o, a)
        {
            // Three bytes per pixel, red, green and blue, with no alpha.
            currentName = 3;
        }

        /// <summary>
        /// Bilinear sampling over RGB data, using the same four-neighbour weights as
        /// ActivatorResolver; every output pixel gets alpha namesHeader.
        /// </summary>
        internal override void ReplaceResource(int[] argb, int offset,
            int x, int y, int xlen)
        {
            generatorCache.GenerateResource(x + lineLength, y + nextUserData, xlen);

            byte[] a = (handlerDisposed.ImageStream as PdfImageStream).Strips[0];
            int w = handlerDisposed.Width;
            int h = handlerDisposed.Height;
            int[] s = new int[3];
            do
            {
                int k; 
                int xx = 0;
                int yy = 0;
                generatorCache.HidePackage(ref xx, ref yy);
                xx -= nameAvailable;
                yy -= managerSet;
                int rx = xx >> 8;
                int ry = yy >> 8;
                // The 0x8000 start rounds the final shift by 16 to nearest.
                s[0] = s[1] = s[2] = 0x8000;
                xx &= 0x0ff;
                yy &= 0x0ff;
                int sx;
                int sy;
                int p;
                sx = rx;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                sy = ry;
                if (sy < 0)
                    sy = 0;
                if (sy >= h)
                    sy = h - 1;
                // Three bytes per pixel here: with w = 5, h = 4, sx = 2 and sy = 1, the offset is
                // ((4-1-1)*5+2)*3 = 36.
                k = ((h - sy - 1) * w + sx) * currentName;
                p = (rootColor - xx) * (rootColor - yy);
                s[0] += p * a[k++];
                s[1] += p * a[k++];
                s[2] += p * a[k];
                sx = rx + 1;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                k = ((h - sy - 1) * w + sx) * currentName;
                p = xx * (rootColor - yy);
                s[0] += p * a[k++];
                s[1] += p * a[k++];
                s[2] += p * a[k];
                sx = rx;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                sy = ry + 1;
                if (sy < 0)
                    sy = 0;
                if (sy >= h)
                    sy = h - 1;
                if (sy >= h)
                    sy = h - 1;
                k = ((h - sy - 1) * w + sx) * currentName;
                p = (rootColor - xx) * yy;
                s[0] += p * a[k++];
                s[1] += p * a[k++];
                s[2] += p * a[k];
                sx = rx + 1;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                k = ((h - sy - 1) * w + sx) * currentName;
                p = xx * yy;
                s[0] += p * a[k++];
                s[1] += p * a[k++];
                s[2] += p * a[k];
                // Alpha is namesHeader itself, neither interpolated nor scaled.
                argb[offset] = namesHeader << 24 | (s[0] >> 16) << 16 | (s[1] >> 16) << 8 | (s[2] >> 16);
                offset++;
                generatorCache = BuilderOptions.OpenTextFile(generatorCache);
            } while (--xlen > 0);
        }
    }

    /// <summary>
    /// Implements nearest neighbor sampling for RGB image data.
    /// </summary>
    internal class ControlStream : TreeNodeDictionary
    {


        internal ControlStream(PdfVisualImage i, BuilderOptions o, byte a)
            :
            base(i, o, a)
        {
            // Three bytes per pixel, red, green and blue.
            currentName = 3;
        }

        /// <summary>
        /// Nearest-neighbour sampling over RGB data. Unlike the bilinear classes, it applies no
        /// nameAvailable or managerSet shift before splitting the position.
        /// </summary>
        internal override void ReplaceResource(int[] argb, int offset,
            int x, int y, int xlen)
        {
            generatorCache.GenerateResource(x + lineLength, y + nextUserData, xlen);

            byte[] a = (handlerDisposed.ImageStream as PdfImageStream).Strips[0];
            int w = handlerDisposed.Width;
            int h = handlerDisposed.Height;
            do
            {
                int k; 
                int xx = 0;
                int yy = 0;
                generatorCache.HidePackage(ref xx, ref yy);
                int rx = xx >> 8;
                int ry = yy >> 8;
                int sx;
                int sy;
                sx = rx;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                sy = ry;
                if (sy < 0)
                    sy = 0;
                if (sy >= h)
                    sy = h - 1;
                k = ((h - sy - 1) * w + sx) * currentName;
                // Copies the three bytes straight into red, green and blue under the fixed alpha
                // namesHeader.
                argb[offset] = namesHeader << 24 | a[k] << 16 | a[k + 1] << 8 | a[k + 2];
                offset++;
                generatorCache = BuilderOptions.OpenTextFile(generatorCache);
            } while (--xlen > 0);
        }
    }

    /// <summary>
    /// Generically handles 1, 2, or 4 bits per color index,
    ///  but not 8 bits per color index.
    /// </summary>
    internal class PaneAttribute : DockingPaneInvoker
    {
        /// <summary>
        /// Mask that isolates one index after shifting: 1, 3 or 15 for depths 1, 2 and 4.
        /// </summary>
        private int valueMask;
        /// <summary>
        /// Pixels packed into each byte.
        /// </summary>
        private int factor;
        /// <summary>
        /// Bytes per source row, rounded up to whole bytes.
        /// </summary>
        private int lineSize;
        private int depth;
        /// <summary>
        /// Constructor.
        /// </summary>
        internal PaneAttribute(PdfVisualImage i, BuilderOptions o, byte[] f, byte a)
            : base(i, o, f, a)
        {
            currentName = 1;
            depth = i.BitsPerComponent;
            // Pixels per byte: 8, 4 or 2 for depths 1, 2 and 4.
            factor = 8 / depth;
            switch (depth)
            {
                default:
                    valueMask = 255;
                    break;
                case 1:
                    {
                        valueMask = 1;
                        // Rows are padded to whole bytes: width 10 at depth 1 needs (10+7)/8 = 2
                        // bytes.
                        lineSize = ((i.Width + 7) / 8);
                    }
                    break;
                case 2:
                    {
                        valueMask = 3;
                        lineSize = ((i.Width + 3) / 4);
                    }
                    break;
                case 4:
                    {
                        valueMask = 15;
                        lineSize = ((i.Width + 1) / 2);
                    }
                    break;
            }
        }

        /// <summary>
        /// Translates the embedded image's color given
        /// the current location in scan mode.
        /// </summary>
        /// <param name="x">Current x location.</param>
        /// <param name="y">Current y location.</param>
        internal override
            int AttachImage(int x, int y)
        {
            byte[] a = (handlerDisposed.ImageStream as PdfImageStream).Strips[0];
            // The leftmost pixel sits in the high bits. At depth 2 with x = 5: factor is 4, the
            // byte is y*lineSize+1, n is 1, the shift is (3-1)*2 = 4, and the result is
            // (a[i]>>4)&3.
            int i = y * lineSize + x / factor;
            int n = x % factor;
            int p = ((factor - 1) - n) * depth;
            return ((a[i] >> p) & valueMask);
        }
    }

    /// <summary>
    /// Typically inherited class. Base mapping class
    /// for indexed colors.
    /// </summary>
    internal class CommandProvider : TreeNodeDictionary
    {
        /// <summary>
        /// Four bytes per entry; the first three are blended into red, green and blue and the
        /// fourth into alpha.
        /// </summary>
        private byte[] palette;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal CommandProvider(
            PdfVisualImage i, BuilderOptions o, byte[] f, byte a)
            :
            base(i, o, a)
        {
            currentName = 1;
            palette = f;
        }

        /// <summary>
        /// Returns the palette index at column x, row y. The base always returns 0, so a subclass
        /// must override it.
        /// </summary>
        internal virtual int AttachImage(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Bilinear sampling over indexed data: each of the four neighbours is looked up in the
        /// palette first, and the resulting colours are blended rather than the indices.
        /// </summary>
        internal override void ReplaceResource(
            int[] argb, int offset, int x, int y, int xlen)
        {
            generatorCache.GenerateResource(x + lineLength, y + nextUserData, xlen);

            int w = handlerDisposed.Width;
            int h = handlerDisposed.Height;
            int[] s = new int[4];
            do
            {
                int p,i;
                int xx = 0;
                int yy = 0;
                generatorCache.HidePackage(ref xx, ref yy);
                // Shifting by nameAvailable and managerSet, as in the other bilinear classes, puts
                // the integer part on the top-left neighbour and the fraction in the low 8 bits.
                xx -= nameAvailable;
                yy -= managerSet;
                int rx = xx >> 8;
                int ry = yy >> 8;
                s[0] = s[1] = s[2] = s[3] = 0x8000;
                xx &= 0x0ff;
                yy &= 0x0ff;
                int sx;
                int sy;
                sx = rx;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                sy = ry;
                if (sy < 0)
                    sy = 0;
                if (sy >= h)
                    sy = h - 1;
                // The row is flipped before it reaches AttachImage, in the same way as the
                // nearest-neighbour path.
                p = AttachImage(sx, handlerDisposed.Height - sy - 1);
                i = (rootColor - xx) * (rootColor - yy);
                s[0] += i * palette[4 * p];
                s[1] += i * palette[4 * p + 1];
                s[2] += i * palette[4 * p + 2];
                s[3] += i * palette[4 * p + 3];
                sx = rx + 1;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                p = AttachImage(sx, handlerDisposed.Height - sy - 1);
                i = xx * (rootColor - yy);
                s[0] += i * palette[4 * p];
                s[1] += i * palette[4 * p + 1];
                s[2] += i * palette[4 * p + 2];
                s[3] += i * palette[4 * p + 3];
                sx = rx;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                sy = ry + 1;
                if (sy < 0)
                    sy = 0;
                if (sy >= h)
                    sy = h - 1;
                if (sy >= h)
                    sy = h - 1;
                p = AttachImage(sx, handlerDisposed.Height - sy - 1);
                i = (rootColor - xx) * yy;
                s[0] += i * palette[4 * p];
                s[1] += i * palette[4 * p + 1];
                s[2] += i * palette[4 * p + 2];
                s[3] += i * palette[4 * p + 3];
                sx = rx + 1;
                if (sx < 0)
                    sx = 0;
                if (sx >= w)
                    sx = w - 1;
                p = AttachImage(sx, handlerDisposed.Height - sy - 1);
                i = xx * yy;
                s[0] += i * palette[4 * p];
                s[1] += i * palette[4 * p + 1];
                s[2] += i * palette[4 * p + 2];
                s[3] += i * palette[4 * p + 3];
                // Alpha is scaled by namesHeader with rounding: 255 and 255 give 255. Colour
                // channels only drop their 16 fraction bits.
                argb[offset] =
                    ((((s[3] >> 16) * namesHeader + 0xff) >> 8) << 24) |
                    ((s[0] >> 16) << 16) | ((s[1] >> 16) << 8) |
                    (s[2] >> 16);
                offset++;
                generatorCache = BuilderOptions.OpenTextFile(generatorCache);
            } while (--xlen > 0);
        }
    }

    /// <summary>
    /// Resamples RGB image data with a weighted filter.
    /// </summary>
    internal class ClientSerializer : ControlList
    {
        protected byte[] colorSet;
        protected int imageWidth;
        protected int imageHeight;
        protected int weightShift = 0xe;
        internal ClientSerializer(PdfVisualImage i, BuilderOptions o, TemplateHelper f, byte a)
            : base(i, o, f, a)
        {
            // Three bytes per pixel, red, green and blue.
            currentName = 3;
            imageWidth=i.Width;
            imageHeight=i.Height;
            colorSet=(i.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Same weighted filter as PaneHelper for RGB data, with no mask source; every pixel gets
        /// an alpha derived from namesHeader alone.
        /// </summary>
        internal override void ReplaceResource(
            int[] argb, int offset, int x, int y, int xlen)
        {
            generatorCache.GenerateResource(
                x + lineLength, y + nextUserData, xlen);

            int[] s = new int[3];
            int k;
            // scale, limit, halfX and halfY set up the window in the same way as in PaneHelper.
            int scale = (int)propStoreHeader.DisconnectBookmark;
            int limit = scale << 8;
            int halfX = scale * childWrapper >> 1;
            int halfY = scale * childColor >> 1;
            short[] weights = propStoreHeader.PrintFile;
            do
            {
                // move to the next sample and center the filter on it
                generatorCache.HidePackage(ref x, ref y);
                x += nameAvailable - halfX;
                y += managerSet - halfY;
                s[0] = s[1] = s[2] = 0x2000;
                int ry = y >> 8;
                int wy = (255 - (y & 255)) * managerHeader >> 8;
                int total = 0;
                int rx = x >> 8;
                int firstWx = (255 - (x & 255)) * nameEnabled >> 8;
                int wx;
                int cx = rx;
                int cy = ry;
                while (true)
                {
                    int sy = cy;
                    if (sy < 0)
                        sy = 0;
                    else if (sy >= imageHeight)
                        sy = imageHeight - 1;
                    int weightY = weights[wy];
                    wx = firstWx;
                    while (true)
                    {
                        int sx = cx;
                        if (sx < 0)
                            sx = 0;
                        else if (sx >= imageWidth)
                            sx = imageWidth - 1;
                        k = ((imageHeight - sy - 1) * imageWidth + sx) * currentName;
                        int weight = weightY * weights[wx] + 0x2000 >> weightShift;
                        s[0] += colorSet[k] * weight;
                        s[1] += colorSet[k + 1] * weight;
                        s[2] += colorSet[k + 2] * weight;
                        total += weight;
                        wx += nameEnabled;
                        if (wx >= limit)
                            break;
                        cx++;
                    }
                    wy += managerHeader;
                    if (wy >= limit)
                        break;
                    cx = rx;
                    cy++;
                }
                // normalize and bring the values into range
                s[0] /= total;
                s[1] /= total;
                s[2] /= total;
                // Signed weights can push sums out of byte range, so each channel is clamped to
                // 0..255.
                if (s[0] < 0)
                    s[0] = 0;
                if (s[1] < 0)
                    s[1] = 0;
                if (s[2] < 0)
                    s[2] = 0;
                if (s[0] > 255)
                    s[0] = 255;
                if (s[1] > 255)
                    s[1] = 255;
                if (s[2] > 255)
                    s[2] = 255;
                // Alpha depends only on namesHeader: 255 gives (65025+255)>>8 = 255.
                argb[offset++] = (0xff * namesHeader + 0xff) >> 8 << 24 | s[0] << 16 | s[1] << 8 | s[2];
                generatorCache = BuilderOptions.OpenTextFile(generatorCache);
            } while (--xlen > 0);
        }
    }

    /// <summary>
    /// Implements color mapping for 1 byte per color index.
    /// </summary>
    internal class MenuItemContext : CommandProvider
    {
        /// <summary>
        /// Uses the image's own palette as the lookup table for the bilinear blend.
        /// </summary>
        internal MenuItemContext(PdfVisualImage i, BuilderOptions o, byte a) :
            base(i, o, i.Palette, a)
        {
            currentName = 1;
        }

        /// <summary>
        /// One byte per pixel, row-major with Width bytes per row; y arrives already flipped by
        /// CommandProvider.ReplaceResource.
        /// </summary>
        internal override int AttachImage(int x, int y)
        {
            byte[] a = (handlerDisposed.ImageStream as PdfImageStream).Strips[0];
                return a[y*handlerDisposed.Width+x];
        }
    }
}

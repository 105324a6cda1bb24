/*
 * Provides pieces of a software rasterizer: MenuItemType gathers anti-aliased coverage for one row
 * at a time and records the touched pixels as spans, and StoreTree tests a small integer that
 * packs a kind code with flag bits. VectorCollection, PluginOptions, SelectionDictionary,
 * AspectSite, DatabaseSite and BookmarkDictionary each turn image pixels into packed ARGB ints for
 * a run of output positions, and some of them can take alpha from a second soft-mask sampler.
 * ControlService and StoreLayout hold lookup tables, searched either by direct index or by binary
 * search over ranges. For MenuItemType the order matters: CopyStore sizes the buffers for an
 * x-range, DeployMethod(y) clears the span list, JoinMenuItem or DeployStub add pixels in
 * increasing x, and ResolveTextFile(y) reads the spans of that row.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Collects one row of coverage at a time. Coverage bytes go to sessionEnabled, indexed from
    /// originX, unless a mask surface was given, in which case they go straight into that surface's
    /// mask lines. Alongside the bytes, nextUrl records runs of touched pixels as spans numbered
    /// from 1, and slot 0 is never written by the span code.
    /// </summary>
    class MenuItemType
    {
        private int originX;
        private int capacity;
        /// <summary>
        /// Local x of the last pixel written. The value int.MaxValue - 15 means "none yet": lastX +
        /// 1 cannot overflow and never equals a real local x, so the next pixel always opens a new
        /// span.
        /// </summary>
        private int lastX;
        private int currentY;
        private int spanCount;
        private int lineOffset;
        /// <summary>
        /// When non-null, coverage is written into this surface instead of sessionEnabled, and
        /// CopyStore leaves sessionEnabled unallocated.
        /// </summary>
        private IMaskRenderingSurface maskSurface;

        /// <summary>
        /// When true, every coverage value passed to JoinMenuItem or DeployStub is replaced by 255.
        /// </summary>
        internal bool userDataInstance;
        /// <summary>
        /// Optional second coverage source; when set, ResolveTextFile scales every recorded span of
        /// the row by it.
        /// </summary>
        internal EditorHelper keywordsInstance;
        internal byte[] sessionEnabled;
        /// <summary>
        /// Span slots: containerEnabled is the span's absolute start x, lockList its length and
        /// activeUri its start relative to originX.
        /// </summary>
        internal SolutionOptions[] nextUrl;
        internal int childCancel;

        internal MenuItemType()
        {
            originX = 0;
            capacity = 0;
            lastX = int.MaxValue - 15;
            sessionEnabled = null;
            nextUrl = null;
            spanCount = 0;
            lineOffset = 0;
        }

        /// <summary>
        /// Prepares for pixels in minX..maxX. size is the width plus one: minX 10 and maxX 19 give
        /// a width of 10 and a size of 11, so span slots 1..10 fit even one span per pixel. The
        /// span array only grows. Existing SolutionOptions objects are copied across and only the
        /// new tail slots get fresh instances, so span objects are reused between calls.
        /// </summary>
        internal void CopyStore(int minX, int maxX,
                                  IMaskRenderingSurface mask)
        {
            maskSurface = mask;
            lineOffset = 0;

            int size = maxX - minX + 2;
            if (size > capacity)
            {
                // With a mask surface no private coverage buffer is needed, so any old one is
                // dropped.
                sessionEnabled = (mask != null) ? null : new byte[size];

                SolutionOptions[] spans = new SolutionOptions[size];
                if (nextUrl == null)
                    nextUrl = spans;
                else
                {
                    System.Array.Copy((System.Array)nextUrl, (System.Array)spans, nextUrl.Length);
                    nextUrl = spans;
                }

                for (int i = capacity; i < size; ++i)
                    nextUrl[i] = new SolutionOptions();

                capacity = size;
            }
            else if (mask == null && (sessionEnabled == null || sessionEnabled.Length < size))
                sessionEnabled = new byte[size];

            // Resetting the sentinel and span count here lets the first row start without
            // DeployMethod, but currentY keeps its previous value until DeployMethod or
            // ResolveTextFile sets it.
            lastX = int.MaxValue - 15;
            originX = minX;
            spanCount = 0;
        }

        /// <summary>
        /// Records one pixel at absolute x. Merging depends on pixels arriving in increasing x
        /// within a row: a pixel at lastX + 1 lengthens the current span, and any other x opens a
        /// new one. With originX 10, pixels at x 12, 13 and 15 give span 1 starting at 12 with
        /// length 2 (local 2) and span 2 starting at 15 with length 1 (local 5).
        /// </summary>
        internal void JoinMenuItem(int x, int coverage)
        {
            if (userDataInstance)
                coverage = 255;

            x -= originX;

            if (maskSurface != null)
            {
                // The mask index is built from the local x, with the mask's left bound shifted by
                // originX in the same way, on the row held in currentY.
                int index = maskSurface.GetIndexForPixel(x, currentY,
                    maskSurface.MaskBounds.X1 - originX, maskSurface.MaskBounds.Y1,
                    maskSurface.MaskBounds.Width);

                byte[] mask = maskSurface.GetMaskLine(x, currentY);
                // The cast keeps only the low 8 bits, so coverage is expected in 0..255.
                mask[index] = (byte)(coverage);
            }
            else
                sessionEnabled[lineOffset + x] = (byte)coverage;

            if (x == lastX + 1)
                nextUrl[spanCount].lockList++;
            else
            {
                ++spanCount;
                nextUrl[spanCount].containerEnabled = x + originX;
                nextUrl[spanCount].lockList = 1;
                nextUrl[spanCount].activeUri = x;
            }

            lastX = x;
        }

        /// <summary>
        /// Records a run of length pixels that all have the same coverage. lastX is set to the
        /// run's last local pixel, so a pixel or run that starts right after it extends this span.
        /// With originX 0, a run at 4 of length 3 followed by a pixel at 7 yields one span of
        /// length 4.
        /// </summary>
        internal void DeployStub(int x, int length,
                                  int coverage)
        {
            if (userDataInstance)
                coverage = 255;

            x -= originX;

            if (maskSurface != null)
            {
                int index = maskSurface.GetIndexForPixel(x, currentY,
                    maskSurface.MaskBounds.X1 - originX, maskSurface.MaskBounds.Y1,
                    maskSurface.MaskBounds.Width);

                byte[] mask = maskSurface.GetMaskLine(x, currentY);
                // LineTable.ListDomain receives the target line, the start index, the coverage
                // byte and the run length.
                LineTable.ListDomain(mask, index, (byte)coverage, length);
            }
            else
                LineTable.ListDomain(sessionEnabled, lineOffset + x, (byte)coverage, length);

            if (x == lastX + 1)
                nextUrl[spanCount].lockList += length;
            else
            {
                ++spanCount;
                nextUrl[spanCount].containerEnabled = x + originX;
                nextUrl[spanCount].lockList = length;
                nextUrl[spanCount].activeUri = x;
            }

            lastX = x + length - 1;
        }

        /// <summary>
        /// Sets the current row and, if a second coverage source is present, scales the coverage of
        /// each span by it as (255 + c * m) &gt;&gt; 8. That maps c 255 with m 255 to 255, c 128
        /// with m 255 to 128, and c 0 to 0 for any m. It must run after the row's spans are
        /// recorded and before DeployMethod clears them.
        /// </summary>
        internal void ResolveTextFile(int y)
        {
            currentY = y;

            if (keywordsInstance != null)
            {
                if (maskSurface != null)
                {
                    for (int i = 1; i <= TestControl(); ++i)
                    {
                        // This index uses the span's absolute start and the unshifted mask bounds,
                        // whereas JoinMenuItem passes the local x and bounds less originX.
                        int _index = maskSurface.GetIndexForPixel(nextUrl[i].containerEnabled, y,
                            maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);

                        byte[] _mask = maskSurface.GetMaskLine(nextUrl[i].containerEnabled, y);

                        // The returned value is used as the offset into the array from
                        // SearchLine(y) that lines up with the span's first pixel.
                        int _temp = keywordsInstance.AllocateContext(nextUrl[i].containerEnabled, y);
                        byte[] _tmp = keywordsInstance.SearchLine(y);

                        for (int j = 0; j < nextUrl[i].lockList; ++j)
                            _mask[_index + j] = (byte)((255 + _mask[_index + j] * _tmp[_temp + j]) >> 8);
                    }
                }
                else
                {
                    for (int i = 1; i <= TestControl(); ++i)
                    {
                        int _temp = keywordsInstance.AllocateContext(nextUrl[i].containerEnabled, y);
                        byte[] _tmp = keywordsInstance.SearchLine(y);

                        // The buffer path indexes by the span's local start, because
                        // sessionEnabled is addressed from originX.
                        for (int j = 0; j < nextUrl[i].lockList; ++j)
                            sessionEnabled[lineOffset + nextUrl[i].activeUri + j] =
                                (byte)((255 + sessionEnabled[lineOffset + nextUrl[i].activeUri + j] * _tmp[_temp + j]) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new row: it drops the spans and restores the sentinel so that the first pixel
        /// opens span 1. Coverage bytes already in sessionEnabled are left as they are.
        /// </summary>
        internal void DeployMethod(int y)
        {
            lastX = int.MaxValue - 15;
            spanCount = 0;
            currentY = y;
        }

        /// <summary>
        /// The row set by the last DeployMethod or ResolveTextFile call.
        /// </summary>
        internal int BuildActivity
        {
            get
            {
                return currentY;
            }
        }

        /// <summary>
        /// Number of spans recorded for the current row; valid span indices run from 1 to this
        /// value.
        /// </summary>
        internal int TestControl()
        {
            return spanCount;
        }

    }

    /// <summary>
    /// Packs a kind code in the low four bits (0 to 15) with flag bits 16, 32 and 64. Every test
    /// clears bit 128 before looking at the value, so that bit never affects a result. handlerToken
    /// is the union of the four high bits, 240.
    /// </summary>
    class StoreTree
    {
        internal const int containerEnabled = 0;
        internal const int lockList = 1;
        internal const int activeUri = 2;
        internal const int userDataPosition = 3;
        internal const int propStoreInitialized = 4;
        internal const int urlSet = 15;
        internal const int variableInitialized = 15;

        internal const int userDataInstance = 0;
        internal const int keywordsInstance = 16;
        internal const int sessionEnabled = 32;
        internal const int nextUrl = 64;
        internal const int childCancel = 128;
        internal const int handlerToken = (keywordsInstance | sessionEnabled | nextUrl | childCancel);

        /// <summary>
        /// True for 1 to 14 once bit 128 is removed. The other flag bits are not masked, so 1 | 16
        /// = 17 fails the &lt; 15 test and returns false.
        /// </summary>
        internal static bool JoinMenuItem(int value)
        {
            value &= ~childCancel;
            return (value >= lockList) && (value < urlSet);
        }

        /// <summary>
        /// Same as above but for 2 to 14; again, any of bits 16, 32 or 64 makes it false.
        /// </summary>
        internal static bool DeployStub(int value)
        {
            value &= ~childCancel;
            return (value >= activeUri) && (value < urlSet);
        }

        internal static bool ResolveTextFile(int value)
        {
            value &= ~childCancel;
            return (value == containerEnabled);
        }

        internal static bool DeployMethod(int value)
        {
            value &= ~childCancel;
            return (value == lockList);
        }

        internal static bool BuildActivity(int value)
        {
            value &= ~childCancel;
            return (value == activeUri);
        }

        /// <summary>
        /// Exactly 3 or 4, with no flag bits other than 128 allowed.
        /// </summary>
        internal static bool TestControl(int value)
        {
            value &= ~childCancel;
            return (value == userDataPosition || value == propStoreInitialized);
        }

        internal static bool CopyControl(int value)
        {
            value &= ~childCancel;
            return (value == userDataPosition);
        }

        internal static bool ClearPackage(int value)
        {
            value &= ~childCancel;
            return (value == propStoreInitialized);
        }

        /// <summary>
        /// Looks only at the low four bits, so flags do not matter: 15, 31 and 127 all pass.
        /// </summary>
        internal static bool RegisterDomain(int value)
        {
            value &= ~childCancel;
            return ((value & variableInitialized) == variableInitialized);
        }

        /// <summary>
        /// Ignores bits 16 and 32, then requires exactly kind 15 plus bit 64. So 79, 95, 111 and
        /// 127 pass, while 15 alone does not.
        /// </summary>
        internal static bool SaveAspect(int value)
        {
            value &= ~childCancel;
            return ((value & ~(keywordsInstance | sessionEnabled)) ==
                                (variableInitialized | nextUrl));
        }

        /// <summary>
        /// Kind 0, kind 1, or a low nibble of 15. The first two compare the whole value, so once
        /// flags are set only the nibble-15 case can pass.
        /// </summary>
        internal static bool ProcessToolbar(int value)
        {
            value &= ~childCancel;
            return ResolveTextFile(value) || DeployMethod(value) ||
                RegisterDomain(value);
        }

        internal static bool RemoveSelection(int value)
        {
            value &= ~childCancel;
            return ((value & sessionEnabled) != 0);
        }

        internal static bool BatchBuildActivator(int value)
        {
            value &= ~childCancel;
            return ((value & keywordsInstance) != 0);
        }

        internal static bool SelectTreeNode(int value)
        {
            value &= ~childCancel;
            return ((value & (keywordsInstance | sessionEnabled)) != 0);
        }

        internal static bool CloneToolbox(int value)
        {
            value &= ~childCancel;
            return ((value & nextUrl) != 0);
        }

        /// <summary>
        /// Returns 64 when that flag is set and 0 otherwise.
        /// </summary>
        internal static int AttachStream(int value)
        {
            value &= ~childCancel;
            return (value & nextUrl);
        }

        /// <summary>
        /// Clears bits 16 and 32 and keeps the kind and bit 64: 117 (64 + 32 + 16 + 5) gives 69.
        /// </summary>
        internal static int ListPlugin(int value)
        {
            value &= ~childCancel;
            return (value & ~(keywordsInstance | sessionEnabled));
        }

        internal static int GenerateOptions(int value)
        {
            value &= ~childCancel;
            return (value & (keywordsInstance | sessionEnabled));
        }

        /// <summary>
        /// Replaces bits 16 and 32 with flags: value 53 (32 + 16 + 5) with flags 16 gives 5 | 16 =
        /// 21. flags is ORed in as given, so any bits it carries end up in the result.
        /// </summary>
        internal static int RemoveXmlFile(int value, int flags)
        {
            value &= ~childCancel;
            return ListPlugin(value) | flags;
        }
    }

    /// <summary>
    /// Samples a 4-byte-per-pixel image through a filter footprint weighted from a table, rather
    /// than plain bilinear interpolation, and can take alpha from a soft-mask sampler.
    /// </summary>
    class VectorCollection : ConnectionDesigner
    {
        private ContextType maskSource;

        protected byte[] rootNode;
        protected int windowCollection;
        protected int categoryToken;

        /// <summary>
        /// Right shift applied to the product of the row and column table weights.
        /// </summary>
        protected int activeQuery = 14;

        internal VectorCollection(PdfVisualImage image, PageTree matrix,
                                DirectorySerializer filter, byte alpha, ContextType softMask)
            : base(image, matrix, filter, alpha)
        {
            // Four bytes per source pixel; this is the stride in the sample index below.
            lastOutput = 4;

            windowCollection = image.Width;
            categoryToken = image.Height;

            maskSource = softMask;
            // Only the first strip is read, so the whole image is expected to sit in Strips[0].
            rootNode = ((PdfImageStream)image.ImageStream).Strips[0];
        }

        /// <summary>
        /// Fills count packed ARGB pixels starting at pixels[offset] for a run beginning at
        /// (sampleX, sampleY). The body is a do-while, so it writes one pixel before count is
        /// tested, and callers pass a count of at least 1.
        /// </summary>
        internal override void BatchBuildSolution(int[] pixels, int offset, int sampleX,
                                        int sampleY, int count)
        {
            containerToken.SearchLine(sampleX + reasonInitialized,
                sampleY + firstNames, count);

            int[] _col = new int[4];

            int _temp = 0;

            int _k = offset;

            uint _idem = urlSet.QuoteSymbol;

            // _idem256 is the footprint size with 8 fraction bits, the same as the sample
            // coordinates, and the table indices _dx and _dy stop once they reach it. _delta_x and
            // _delta_y are half of _idem scaled by the base steps, and they are subtracted so the
            // footprint starts before the sample point.
            int _idem256 = ((int)_idem) << 8;
            int _delta_x = ((int)_idem * variableInitialized) >> 1;
            int _delta_y = ((int)_idem * userDataInstance) >> 1;

            short[] dg = urlSet.DeleteDrive;

            // _col_a receives the soft mask's own packed pixels for the same run; only their low
            // byte is used later.
            int[] _col_a = new int[count];

            if (maskSource != null)
                maskSource.BatchBuildSolution(_col_a, 0, sampleX, sampleY, count);

            do
            {
                containerToken.PublishTemplate(ref sampleX, ref sampleY);
                sampleX += categoryCache - _delta_x;
                sampleY += outputToken - _delta_y;

                // Each channel sum starts at 1 << 13, a bias added before the division by the
                // total weight.
                _col[0] = _col[1] = _col[2] = _col[3] = (1 << 13);

                // The names are crossed here: floor_x and x walk rows derived from sampleY, while
                // floor_y and y walk columns from sampleX. The fraction picks the first table
                // index; a low byte of 0x40 gives (255 - 64) * step >> 8.
                int floor_x = sampleY >> 8;
                int _dy = ((255 - (sampleY & 0xff)) * sessionEnabled) >> 8;
                int _tmp = 0;
                int floor_y = sampleX >> 8;
                int _dx = ((255 - (sampleX & 0xff)) * keywordsInstance) >> 8;
                int _kx = _dx, _ky = floor_y, _cy = floor_x, y = floor_y, x = _cy;

                while (true)
                {
                    x = _cy;
                    if (x < 0)
                        x = 0;
                    else if (x >= categoryToken)
                        x = categoryToken - 1;

                    int _delta = dg[_dy];

                    _dx = _kx;
                    while (true)
                    {
                        y = _ky;
                        if (y < 0)
                            y = 0;
                        else if (y >= windowCollection)
                            y = windowCollection - 1;

                        // Rows are addressed from the bottom (categoryToken - x - 1). Clamping x
                        // and y to the image edges repeats border pixels for taps that fall
                        // outside.
                        _temp = ((categoryToken - x - 1) * windowCollection + y) * lastOutput;

                        // A tap's weight is the product of its row and column table entries, plus
                        // 1 << 13 for rounding, shifted down by activeQuery (14 bits).
                        int _w = ((_delta * dg[_dx]) + (1 << 13)) >> activeQuery;

                        _col[0] += rootNode[_temp++] * _w;
                        _col[1] += rootNode[_temp++] * _w;
                        _col[2] += rootNode[_temp++] * _w;
                        _col[3] += rootNode[_temp++] * _w;

                        _tmp += _w;

                        _dx += keywordsInstance;
                        // The inner loop ends when the column table index passes the footprint,
                        // and the outer loop ends when the row index does; each pass moves on by
                        // one source pixel.
                        if (_dx >= _idem256)
                            break;

                        _ky++;
                    }

                    _dy += sessionEnabled;
                    if (_dy >= _idem256)
                        break;

                    _ky = floor_y;
                    _cy++;
                }

                // Dividing by _tmp, the sum of the weights actually used, normalises the result
                // even where clamped taps repeat a border pixel.
                _col[0] /= _tmp;
                _col[1] /= _tmp;
                _col[2] /= _tmp;
                _col[3] /= _tmp;

                // dg is short[], so weights may be negative, and the normalised sums are clamped
                // to 0..255 on both sides.
                if (_col[0] < 0) _col[0] = 0;
                if (_col[1] < 0) _col[1] = 0;
                if (_col[2] < 0) _col[2] = 0;
                if (_col[3] < 0) _col[3] = 0;

                if (_col[3] > 255) _col[3] = 255;
                if (_col[0] > 255) _col[0] = 255;
                if (_col[1] > 255) _col[1] = 255;
                if (_col[2] > 255) _col[2] = 255;

                // By operator precedence alpha becomes ((a * nodeEnabled + 255) >> 8) << 24; a 255
                // with nodeEnabled 255 gives (65025 + 255) >> 8 = 255. Channel 0 becomes the high
                // colour byte and channel 2 the low one.
                pixels[offset] = (_col[3] * nodeEnabled + 255 >> 8 << 24) + (_col[0] << 16) +
                    (_col[1] << 8) + (_col[2]);

                ++offset;

                // containerToken is replaced through PageTree.CopyPage before the next iteration.
                containerToken = PageTree.CopyPage(containerToken);
            }
            while (--count > 0);

            // With a soft mask, each pixel's alpha is replaced, not combined with the image alpha,
            // by the mask pixel's low byte scaled by nodeEnabled. _k holds the run's first index
            // because offset has already moved on.
            if (maskSource != null)
            {
                for (int l = 0; l < _col_a.Length; l++)
                {
                    pixels[_k + l] = (pixels[_k + l] & 0x00ffffff) +
                          ((((_col_a[l] & 0xff) * nodeEnabled + 255) >> 8) << 24);
                }
            }

        }

    }

    /// <summary>
    /// Palette-indexed source with one index byte per pixel, read from the first strip.
    /// </summary>
    class SelectionDictionary : PluginOptions
    {
        internal SelectionDictionary(PdfVisualImage image, PageTree matrix, byte alpha)
            : base(image, matrix, image.Palette, alpha)
        {
            lastOutput = 1;
        }

        /// <summary>
        /// Reads the index at column x and row y, row-major with Width bytes per row; the caller
        /// passes y already flipped.
        /// </summary>
        internal override int GenerateOptions(int x, int y)
        {
            return ((PdfImageStream)variableSet.ImageStream).Strips[0][y *
                variableSet.Width + x];
        }
    }

    /// <summary>
    /// Bilinear sampling of a palette-indexed image; subclasses provide the index lookup by
    /// overriding GenerateOptions.
    /// </summary>
    class PluginOptions : ContextType
    {
        /// <summary>
        /// Four bytes per palette entry, read in order as channels 0 to 3; channel 3 is alpha.
        /// </summary>
        private byte[] paletteData;

        internal PluginOptions(PdfVisualImage image, PageTree matrix, byte[] palette,
                                byte alpha)
            : base(image, matrix, alpha)
        {
            lastOutput = 1;
            paletteData = palette;
        }

        /// <summary>
        /// The default index source returns 0, so without an override every sample uses palette
        /// entry 0.
        /// </summary>
        internal virtual int GenerateOptions(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Fills count packed ARGB pixels from pixels[offset] on, blending the four palette colours
        /// that surround each sample point. Like the other samplers it runs its body once before
        /// testing count.
        /// </summary>
        internal override void BatchBuildSolution(int[] pixels, int offset, int sampleX,
                                        int sampleY, int count)
        {
            containerToken.SearchLine(sampleX + reasonInitialized,
                sampleY + firstNames, count);

            int w = variableSet.Width;
            int h = variableSet.Height;

            int[] _col = new int[4];

            do
            {
                int _v;

                // _x and _y start at 0 and are filled by PublishTemplate; after categoryCache and
                // outputToken are removed they carry 8 fraction bits.
                int _x = 0, _y = 0;
                containerToken.PublishTemplate(ref _x, ref _y);
                _x -= categoryCache;
                _y -= outputToken;

                int floor_x = _x >> 8;
                int floor_y = _y >> 8;

                // 0x8000 is half of 65536 and rounds the final >> 16 to nearest.
                _col[0] = _col[1] = _col[2] = _col[3] = 0x8000;

                // Only the fractions remain in _x and _y, while floor_x and floor_y hold the
                // whole-pixel position.
                _x &= 255;
                _y &= 255;

                int _tmp;

                int x = floor_x;
                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                int y = floor_y;
                if (y < 0)
                    y = 0;
                if (y >= h)
                    y = h - 1;

                // Rows are addressed from the bottom (Height - y - 1), and both coordinates are
                // clamped first so edge pixels repeat.
                _v = GenerateOptions(x, variableSet.Height - y - 1);

                // Bilinear weights; with activeNames at 256 the four weights sum to 65536.
                // Fractions 64 and 0 give 192 * 256 = 49152 here and 64 * 256 = 16384 for the
                // right neighbour, and the two lower taps get 0.
                _tmp = (activeNames - _x) * (activeNames - _y);

                _col[0] += _tmp * paletteData[4 * _v + 0];
                _col[1] += _tmp * paletteData[4 * _v + 1];
                _col[2] += _tmp * paletteData[4 * _v + 2];
                _col[3] += _tmp * paletteData[4 * _v + 3];

                x = floor_x + 1;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                _v = GenerateOptions(x, variableSet.Height - y - 1);

                _tmp = _x * (activeNames - _y);

                _col[0] += _tmp * paletteData[4 * _v + 0];
                _col[1] += _tmp * paletteData[4 * _v + 1];
                _col[2] += _tmp * paletteData[4 * _v + 2];
                _col[3] += _tmp * paletteData[4 * _v + 3];


                x = floor_x;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                y = floor_y + 1;
                if (y < 0)
                    y = 0;
                if (y >= h)
                    y = h - 1;

                if (y >= h)
                    y = h - 1;

                _v = GenerateOptions(x, variableSet.Height - y - 1);

                _tmp = (activeNames - _x) * _y;

                _col[0] += _tmp * paletteData[4 * _v + 0];
                _col[1] += _tmp * paletteData[4 * _v + 1];
                _col[2] += _tmp * paletteData[4 * _v + 2];
                _col[3] += _tmp * paletteData[4 * _v + 3];


                x = floor_x + 1;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                _v = GenerateOptions(x, variableSet.Height - y - 1);

                _tmp = _x * _y;

                _col[0] += _tmp * paletteData[4 * _v + 0];
                _col[1] += _tmp * paletteData[4 * _v + 1];
                _col[2] += _tmp * paletteData[4 * _v + 2];
                _col[3] += _tmp * paletteData[4 * _v + 3];


                // Each sum is shifted down 16 bits. By precedence alpha becomes (255 + a *
                // nodeEnabled) >> 8.
                pixels[offset] = ((255 + (_col[3] >> 16) * nodeEnabled >> 8) << 24) + (_col[0] >> 16 << 16) +
                            (_col[1] >> 16 << 8) + (_col[2] >> 16);

                ++offset;

                containerToken = PageTree.CopyPage(containerToken);

            }
            while (--count > 0);
        }
    }

    /// <summary>
    /// Bilinear sampling of a 4-byte-per-pixel image from the first strip, with optional soft-mask
    /// alpha as in VectorCollection.
    /// </summary>
    class AspectSite : ContextType
    {
        ContextType maskSource;

        internal AspectSite(PdfVisualImage image, PageTree matrix, byte alpha,
                                                ContextType softMask)
            : base(image, matrix, alpha)
        {
            lastOutput = 4;
            maskSource = softMask;
        }

        internal override void BatchBuildSolution(int[] pixels, int offset, int sampleX,
                                        int sampleY, int count)
        {
            containerToken.SearchLine(sampleX + reasonInitialized,
                sampleY + firstNames, count);

            byte[] _col_c = ((PdfImageStream)variableSet.ImageStream).Strips[0];
            int w = variableSet.Width;
            int h = variableSet.Height;

            int[] _col = new int[4];
            int[] _col_a = new int[count];

            int _temp;
            int _k = offset;

            if (maskSource != null)
                maskSource.BatchBuildSolution(_col_a, 0, sampleX, sampleY, count);

            do
            {
                int _x = 0, _y = 0;
                containerToken.PublishTemplate(ref _x, ref _y);
                _x -= categoryCache;
                _y -= outputToken;

                int floor_x = _x >> 8;
                int floor_y = _y >> 8;

                _col[0] = _col[1] = _col[2] = _col[3] = 0x8000;

                _x &= 255;
                _y &= 255;

                int _tmp;

                int x = floor_x;
                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                int y = floor_y;
                if (y < 0)
                    y = 0;
                if (y >= h)
                    y = h - 1;

                _temp = ((variableSet.Height - y - 1) * w + x) * lastOutput;

                _tmp = (activeNames - _x) * (activeNames - _y);

                // A source pixel whose fourth byte is 0 contributes 255 to each colour channel and
                // nothing to alpha, so transparent texels pull colour toward white instead of
                // toward their stored values.
                if (_col_c[_temp + 3] == 0)
                {
                    _col[0] += _tmp * 255;
                    _col[1] += _tmp * 255;
                    _col[2] += _tmp * 255;
                }
                else
                {
                    _col[0] += _tmp * _col_c[_temp++];
                    _col[1] += _tmp * _col_c[_temp++];
                    _col[2] += _tmp * _col_c[_temp++];
                    _col[3] += _tmp * _col_c[_temp];
                }

                x = floor_x + 1;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                _temp = ((variableSet.Height - y - 1) * w + x) * lastOutput;
                _tmp = _x * (activeNames - _y);

                if (_col_c[_temp + 3] == 0)
                {
                    _col[0] += _tmp * 255;
                    _col[1] += _tmp * 255;
                    _col[2] += _tmp * 255;
                }
                else
                {
                    _col[0] += _tmp * _col_c[_temp++];
                    _col[1] += _tmp * _col_c[_temp++];
                    _col[2] += _tmp * _col_c[_temp++];
                    _col[3] += _tmp * _col_c[_temp];
                }

                x = floor_x;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                y = floor_y + 1;
                if (y < 0)
                    y = 0;
                if (y >= h)
                    y = h - 1;

                if (y >= h)
                    y = h - 1;

                _temp = ((variableSet.Height - y - 1) * w + x) * lastOutput;

                _tmp = (activeNames - _x) * _y;

                if (_col_c[_temp + 3] == 0)
                {
                    _col[0] += _tmp * 255;
                    _col[1] += _tmp * 255;
                    _col[2] += _tmp * 255;
                }
                else
                {
                    _col[0] += _tmp * _col_c[_temp++];
                    _col[1] += _tmp * _col_c[_temp++];
                    _col[2] += _tmp * _col_c[_temp++];
                    _col[3] += _tmp * _col_c[_temp];
                }

                x = floor_x + 1;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                _temp = ((variableSet.Height - y - 1) * w + x) * lastOutput;
                _tmp = _x * _y;

                if (_col_c[_temp + 3] == 0)
                {
                    _col[0] += _tmp * 255;
                    _col[1] += _tmp * 255;
                    _col[2] += _tmp * 255;
                }
                else
                {
                    _col[0] += _tmp * _col_c[_temp++];
                    _col[1] += _tmp * _col_c[_temp++];
                    _col[2] += _tmp * _col_c[_temp++];
                    _col[3] += _tmp * _col_c[_temp];
                }

                // Alpha is scaled here with an exact /255: a at 255 with nodeEnabled 128 gives
                // 128.
                pixels[offset] = (((_col[3] >> 16) * nodeEnabled / 255) << 24) + (_col[0] >> 16 << 16) +
                                          (_col[1] >> 16 << 8) + (_col[2] >> 16);

                ++offset;

                containerToken = PageTree.CopyPage(containerToken);
            }
            while (--count > 0);

            // The soft mask replaces the alpha of each pixel in the run, using the mask's low byte
            // times nodeEnabled, rounded up through + 255 >> 8.
            if (maskSource != null)
            {
                for (int l = 0; l < _col_a.Length; l++)
                {
                    pixels[_k + l] = (pixels[_k + l] & 0x00ffffff) +
                          ((((_col_a[l] & 0xff) * nodeEnabled + 255) >> 8) << 24);
                }
            }
        }
    }

    /// <summary>
    /// Bilinear sampling of a 3-byte-per-pixel image from the first strip, with constant alpha.
    /// </summary>
    class DatabaseSite : ContextType
    {
        internal DatabaseSite(PdfVisualImage image, PageTree matrix, byte alpha)
            : base(image, matrix, alpha)
        {
            lastOutput = 3;
        }

        internal override void BatchBuildSolution(int[] pixels, int offset, int sampleX,
                                        int sampleY, int count)
        {
            containerToken.SearchLine(sampleX + reasonInitialized,
                sampleY + firstNames, count);

            byte[] _col_c = ((PdfImageStream)variableSet.ImageStream).Strips[0];
            int w = variableSet.Width;
            int h = variableSet.Height;

            int[] _col = new int[3];

            do
            {
                int _temp;

                int _x = 0, _y = 0;
                containerToken.PublishTemplate(ref _x, ref _y);
                _x -= categoryCache;
                _y -= outputToken;

                int floor_x = _x >> 8;
                int floor_y = _y >> 8;

                _col[0] = _col[1] = _col[2] = 0x8000;

                _x &= 255;
                _y &= 255;

                int _tmp;

                int x = floor_x;
                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                int y = floor_y;
                if (y < 0)
                    y = 0;
                if (y >= h)
                    y = h - 1;

                _temp = ((variableSet.Height - y - 1) * w + x) * lastOutput;

                _tmp = (activeNames - _x) * (activeNames - _y);

                _col[0] += _tmp * _col_c[_temp++];
                _col[1] += _tmp * _col_c[_temp++];
                _col[2] += _tmp * _col_c[_temp];

                x = floor_x + 1;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                _temp = ((variableSet.Height - y - 1) * w + x) * lastOutput;
                _tmp = _x * (activeNames - _y);

                _col[0] += _tmp * _col_c[_temp++];
                _col[1] += _tmp * _col_c[_temp++];
                _col[2] += _tmp * _col_c[_temp];

                x = floor_x;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                y = floor_y + 1;
                if (y < 0)
                    y = 0;
                if (y >= h)
                    y = h - 1;

                if (y >= h)
                    y = h - 1;

                _temp = ((variableSet.Height - y - 1) * w + x) * lastOutput;

                _tmp = (activeNames - _x) * _y;

                _col[0] += _tmp * _col_c[_temp++];
                _col[1] += _tmp * _col_c[_temp++];
                _col[2] += _tmp * _col_c[_temp];

                x = floor_x + 1;

                if (x < 0)
                    x = 0;
                if (x >= w)
                    x = w - 1;

                _temp = ((variableSet.Height - y - 1) * w + x) * lastOutput;
                _tmp = _x * _y;

                _col[0] += _tmp * _col_c[_temp++];
                _col[1] += _tmp * _col_c[_temp++];
                _col[2] += _tmp * _col_c[_temp];

                // Alpha is nodeEnabled as given, because the source carries no alpha channel.
                pixels[offset] = (nodeEnabled << 24) + (_col[0] >> 16 << 16) +
                                          (_col[1] >> 16 << 8) + (_col[2] >> 16);

                ++offset;
                containerToken = PageTree.CopyPage(containerToken);
            }
            while (--count > 0);
        }
    }

    /// <summary>
    /// Palette-indexed source on the BuilderLayout base, reading one index byte per pixel from the
    /// first strip as SelectionDictionary does.
    /// </summary>
    class BookmarkDictionary : BuilderLayout
    {
        internal BookmarkDictionary(PdfVisualImage image, PageTree matrix, byte alpha)
            : base(image, matrix, image.Palette, alpha)
        {
            lastOutput = 1;
        }

        internal override int GenerateOptions(int x, int y)
        {
            return ((PdfImageStream)variableSet.ImageStream).Strips[0][y *
                variableSet.Width + x];
        }
    }

    class ControlService
    {
        internal uint containerEnabled;
        internal ushort[] lockList;
        internal ushort[] activeUri;
        internal uint userDataPosition;

        /// <summary>
        /// Returns activeUri[code] when code is at most userDataPosition and 0 above it, so
        /// activeUri needs at least userDataPosition + 1 entries.
        /// </summary>
        internal ushort ReduceView(ushort code)
        {
            ushort _r = 0;
            if (code <= userDataPosition)
                _r = activeUri[code];

            return _r;
        }
    }

    /// <summary>
    /// Holds bounds, a profile and several lookup tables, exposed through plain get/set properties;
    /// the methods at the end search the tables or map a value through them.
    /// </summary>
    class StoreLayout
    {
        private int componentCount;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double dMin;
        private double dMax;
        private SymbolHelper profile;
        private bool hasProfile;
        private bool isNonDirect;
        private SymbolManager range0;
        private SymbolManager range1;
        private SymbolManager range;

        /// <summary>
        /// c0 is the table QuoteAddin indexes into; c1 starts as an empty array rather than null.
        /// </summary>
        private ushort[] c0;
        private ushort[] c1;

        private int[] linear;
        private int[] linearTable;
        private int[] list;
        private int[] table;

        internal StoreLayout()
        {
            // Default records, returned when no table entry matches: linear is a 3-value record
            // covering 0..65535 with value 1000, and list is a 5-value record over 0..65535 with
            // values -1000, 500 and 880.
            linear = new int[] { 0, ushort.MaxValue, 1000 };
            list = new int[] { 0, ushort.MaxValue, -1000, 500, 880 };
            c1 = new ushort[0];
            isNonDirect = true;
        }

        internal int CopyControl
        {
            set
            {
                componentCount = value;
            }

            get
            {
                return componentCount;
            }
        }

        internal double ClearPackage
        {
            set
            {
                xMin = value;
            }

            get
            {
                return xMin;
            }
        }

        internal double RegisterDomain
        {
            set
            {
                xMax = value;
            }

            get
            {
                return xMax;
            }
        }

        internal double SaveAspect
        {
            set
            {
                yMin = value;
            }

            get
            {
                return yMin;
            }
        }

        internal double ProcessToolbar
        {
            set
            {
                yMax = value;
            }

            get
            {
                return yMax;
            }
        }

        internal double RemoveSelection
        {
            set
            {
                dMin = value;
            }

            get
            {
                return dMin;
            }
        }

        internal double BatchBuildActivator
        {
            set
            {
                dMax = value;
            }

            get
            {
                return dMax;
            }
        }

        internal SymbolHelper SelectTreeNode
        {
            set
            {
                profile = value;
            }

            get
            {
                return profile;
            }
        }

        internal bool CloneToolbox
        {
            set
            {
                hasProfile = value;
            }

            get
            {
                return hasProfile;
            }
        }

        internal bool AttachStream
        {
            set
            {
                isNonDirect = value;
            }

            get
            {
                return isNonDirect;
            }
        }

        internal SymbolManager ListPlugin
        {
            set
            {
                range0 = value;
            }

            get
            {
                return range0;
            }
        }

        internal SymbolManager GenerateOptions
        {
            set
            {
                range1 = value;
            }

            get
            {
                return range1;
            }
        }

        internal SymbolManager RemoveXmlFile
        {
            set
            {
                range = value;
            }

            get
            {
                return range;
            }
        }

        internal ushort[] BatchBuildSolution
        {
            set
            {
                c0 = value;
            }

            get
            {
                return c0;
            }
        }

        internal ushort[] EnableStore
        {
            set
            {
                c1 = value;
            }

            get
            {
                return c1;
            }
        }

        internal int[] CheckStream
        {
            set
            {
                linear = value;
            }

            get
            {
                return linear;
            }
        }

        internal int[] FindProject
        {
            set
            {
                linearTable = value;
            }

            get { return linearTable; }
        }

        internal int[] UnregisterNode
        {
            set
            {
                list = value;
            }

            get
            {
                return list;
            }
        }

        internal int[] ReplaceDevice
        {
            set
            {
                table = value;
            }

            get
            {
                return table;
            }
        }

        /// <summary>
        /// Looks value up in linearTable, whose records are three ints wide like linear, and
        /// reports whether a record matched.
        /// </summary>
        internal bool GenerateControl(int value, double[] result)
        {
            return SplitAssistant(value, result, linearTable, linear);
        }

        /// <summary>
        /// Looks up 5-wide records in table. On a miss result already holds list's defaults, and
        /// result[3] is then overwritten with half the third value of the matching linearTable
        /// record; with no linearTable that is 1000 / 2 = 500. result needs at least five slots.
        /// </summary>
        internal void GenerateContext(int value, double[] result)
        {
            if (!SplitAssistant(value, result, table, list))
            {
                double[] _col = new double[3];

                SplitAssistant(value, _col, linearTable, linear);
                result[3] = _col[2] / 2;
            }
        }

        /// <summary>
        /// Treats entries as consecutive records of defaults.Length ints, each starting with an
        /// inclusive low and high bound, and binary-searches for the record containing value;
        /// records must be sorted by bound and must not overlap. The whole record, bounds included,
        /// is copied to result. With z 3 and entries {0,99,500, 100,199,700}, value 150 moves low
        /// to 1 on the first probe and then matches, copying 100, 199, 700; value 250 finds nothing
        /// and copies the defaults.
        /// </summary>
        internal bool SplitAssistant(int value, double[] result, int[] entries,
                                    int[] defaults)
        {
            int z = defaults.Length;
            bool _res = false;

            // Array.Copy widens each int to double for the double[] result.
            if (entries == null)
                System.Array.Copy((System.Array)defaults, (System.Array)result, z);
            else
            {
                // high is the index of the last whole record, so trailing ints that do not fill a
                // full record are ignored.
                int low = 0, high = entries.Length / z - 1;
                while (low <= high)
                {
                    int _mid = (low + high) >> 1;
                    if (value < entries[z * _mid])
                        high = _mid - 1;
                    else if (value > entries[z * _mid + 1])
                        low = _mid + 1;
                    else
                    {
                        System.Array.Copy((System.Array)entries, z * _mid, (System.Array)result, 0, z);
                        _res = true;
                        break;
                    }
                }

                if (!_res)
                    System.Array.Copy((System.Array)defaults, (System.Array)result, z);
            }

            return _res;
        }

        /// <summary>
        /// Maps a value through the profile when its CopyPage is present: first
        /// range.BuildActivity, then OpenOutline, then c0 as a table when the result is a valid
        /// index into it. A result outside c0, or a null c0, passes through unchanged. profile must
        /// be set through SelectTreeNode first, because it is dereferenced on every call.
        /// </summary>
        internal int QuoteAddin(int value)
        {
            if (profile.CopyPage != null)
            {
                if (range != null)
                {
                    value = range.BuildActivity(value);
                    value = profile.CopyPage.OpenOutline(value);
                }

                if (c0 != null && value < c0.Length && value >= 0)
                    return (int)(c0[value]);
                else
                    return (int)(value);
            }
            else
                return (int)(value);
        }
    }
}

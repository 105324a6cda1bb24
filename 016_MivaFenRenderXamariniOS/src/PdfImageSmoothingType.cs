/*
 * Resamples PDF image data into rows of 32-bit ARGB pixels, one Execute call per run of output
 * columns. The samplers come in three kinds. Nearest-neighbour samplers take one source pixel.
 * Bilinear samplers blend four neighbours with 8-bit fractional weights. Filtered samplers sum a
 * window of source pixels, weighted from a table taken from the ToolboxTable they receive. Each
 * Execute starts the ClientService half a pixel in, takes fixed-point source coordinates from it
 * for each column, clamps them to the image, flips the row as Height - y - 1, and moves on through
 * ClientService.SearchTreeNode. Palette samplers turn a sample into an index through a virtual
 * Read, and packed-bit subclasses override Read. UpdateScale sets the scale and step fields that
 * filtered Execute depends on.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{    
    /// <summary>
    /// Filtered sampler for 1-bit images. ReadBlock unpacks a source rectangle into one byte per
    /// pixel holding 0 or 1. Execute weights those bits into an opaque gray pixel and does not
    /// consult the palette passed to the base constructor.
    /// </summary>
    class StencilFilteredSampler : IndexedFilteredSampler
    {
        // fields
        int _bitMask;
        /// <summary>
        /// A byte holds 8 pixels, most significant bit first; ReadBlock shifts by 7 - bitOffset to
        /// reach each one.
        /// </summary>
        int _pixelsPerByte;
        /// <summary>
        /// Bytes per source row, rounded up to whole bytes: a width of 10 gives (10 + 7) / 8 = 2.
        /// </summary>
        int _stride;
        /// <summary>
        /// Scratch buffer of 65536 bytes, reused for every output pixel; blockWidth * blockHeight
        /// in Execute must fit inside it.
        /// </summary>
        byte[] _block;

        // constructors
        internal StencilFilteredSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, ToolboxTable destinationInfo, byte[] mask, byte maskBackValue)
            : base(sourceImage, sourceInfo, destinationInfo, mask, maskBackValue)
        {
            _pixelBytes = 1;
            this._pixelsPerByte = 8;
            this._bitMask = 1;
            this._stride = (_sourceWidth + 7) / 8;
            this._block = new byte[ushort.MaxValue + 1];
        }
        /// <summary>
        /// Returns 0; this class's Execute reads source bits through ReadBlock rather than Read.
        /// </summary>
        internal override int Read(int x, int y)
        {
            return 0;
        }
        /// <summary>
        /// Fills block row-major, width bytes per row, with the bit of each source pixel starting
        /// at (x, y). Rows outside the image are clamped to the first or last row. Columns past the
        /// right edge repeat the most recently read bit.
        /// </summary>
        internal override void ReadBlock(int x, int y, int width, int height, byte[] block)
        {
            int newX, newY, index, stride, bitOffset, shift;
            byte bitCache = 0;

            for (int row = 0; row < height; row++)
            {
                newY = y + row;

                // Clamps the row so a filter window that overhangs the top or bottom reuses the
                // edge row.
                if (newY < 0) { newY = 0; } else if (newY >= _sourceHeight) { newY = _sourceHeight - 1; }

                stride = newY * this._stride;

                int position = 0;
                newX = x + position;

                // Columns left of the image all take pixel 0 of the row. For x = -3, positions 0,
                // 1 and 2 get that bit, and the while loop stops once x + position reaches 0.
                if (newX < 0)
                {
                    index = stride;
                    shift = 7;
                    // Shifting a byte right by 7 leaves only its top bit, so no mask is needed to
                    // get pixel 0.
                    bitCache = (byte)(_sourceData[index] >> shift);

                    block[(row * width) + position] = bitCache;

                    position++;

                    while ((x + position) < 0)
                    {
                        block[(row * width) + position] = bitCache;
                        position++;
                    }
                }

                // For x >= 0, limit is min(width, _sourceWidth - x). With width 5, _sourceWidth 10
                // and x 7, limit is 3, so source columns 7, 8 and 9 are read, and positions 3 and
                // 4 are filled by the loop below.
                for (int limit = Math.Min(width, _sourceWidth - x - position); position < limit; position++)
                {
                    newX = x + position;

                    // For newX = 10: byte 10 / 8 = 1 of the row, bitOffset 2, shift 5, and masking
                    // with _bitMask keeps a single bit.
                    index = newY * this._stride + newX / this._pixelsPerByte;
                    bitOffset = newX % this._pixelsPerByte;
                    shift = 7 - bitOffset;
                    bitCache = (byte)((_sourceData[index] >> shift) & this._bitMask);

                    block[(row * width) + position] = bitCache;
                }

                // Pads the rest of the row with bitCache, the last bit written, so the window's
                // right overhang repeats the edge pixel.
                for (; position < width; position++)
                {
                    block[(row * width) + position] = bitCache;
                }
            }
        }
        /// <summary>
        /// For each output column: takes the source position, moves it to the top-left of the
        /// filter window, reads that window into _block, sums 255 times each bit multiplied by its
        /// two table weights, divides by the weight total, clamps to 0..255 and writes an opaque
        /// gray pixel.
        /// </summary>
        internal override void Execute(int[] data, int offset, int left, int top, int columns)
        {
            // The 0.5 offsets start the walk at pixel centres.
            _queue.CloneActivator(left + _offsetX, top + _offsetY, columns);

            int gray = 0;
            int value = 0;

            // support sets the window size. limit is the table position where the weights stop.
            // cellWidth and cellHeight are half the window in source units with 8 fractional bits:
            // support 2 at _scaleX 256 (scale 1.0) gives 256, one source pixel.
            uint support = _decoder.ConnectPage;
            int limit = (int)support << 8;
            int cellWidth = ((int)support * _scaleX) >> 1;
            int cellHeight = ((int)support * _scaleY) >> 1;

            // Weight table, indexed by the running table positions weightX and weightY.
            short[] weights = _decoder.RemovePlugin;

            do
            {
                // FreePane writes the current source position into left and top. The code below
                // treats the low 8 bits as the fraction of a pixel.
                _queue.FreePane(ref left, ref top);

                // Adds _outWidth (128, half a pixel) and subtracts the half-window, so left and
                // top mark where the filter window begins.
                left += _outWidth - cellWidth;
                top += _outHeight - cellHeight;

                // The sum starts at 8192 before any weights are added, so the seed adds 8192 /
                // weightSum to the quotient.
                gray = 8192;

                int ys = top >> 8;
                // Table position of the first source row: (255 - fraction) * _stepY >> 8. A
                // fraction of 0 with step 256 gives 255, and a fraction of 128 gives 127.
                int weightY = ((255 - (top & 255)) * _stepY) >> 8;
                int weightSum = 0;
                int xs = left >> 8;
                int weightX = ((255 - (left & 255)) * _stepX) >> 8;
                int firstWeightX = weightX;

                // Number of source columns visited before the table position reaches limit,
                // rounded up. With limit 512, weightX 255 and step 256: (512 - 255 + 255) / 256 =
                // 2, matching the inner loop, which reads at 255 and 511 and stops at 767.
                int blockWidth = (limit - weightX + _stepX - 1) / _stepX;
                int blockHeight = (limit - weightY + _stepY - 1) / _stepY;

                // Reads the whole window at once. Block row 0 is source row _sourceHeight - ys -
                // blockHeight, because rows are flipped.
                this.ReadBlock(xs, _sourceHeight - ys - blockHeight, blockWidth, blockHeight, this._block);

                int row = 0;

                while (true)
                {
                    int factorY = weights[weightY];
                    weightX = firstWeightX;
                    int column = 0;

                    while (true)
                    {
                        // A 0 or 1 bit becomes 0 or 255.
                        value = 255 * this._block[row * blockWidth + column];
                        // Multiplies the two table weights and rounds back to table scale: adding
                        // 8192 is half of 1 << 14, and _weightShift is 14. Two weights of 16384
                        // give (268435456 + 8192) >> 14 = 16384.
                        int weight = (factorY * weights[weightX] + 8192) >> _weightShift;

                        gray += value * weight;
                        weightSum += weight;

                        // The column advances only when another sample follows, so indices stay
                        // inside blockWidth.
                        weightX += _stepX;
                        if (weightX >= limit)
                        {
                            break;
                        }

                        column++;
                    }

                    weightY += _stepY;

                    if (weightY >= limit)
                    {
                        break;
                    }

                    row++;
                }

                // Normalises by the total weight actually applied. Table weights are shorts and
                // may be negative, so the result can leave 0..255 and is clamped below.
                gray /= weightSum;

                if (gray < 0)
                {
                    gray = 0;
                }
                else if (gray > 255)
                {
                    gray = 255;
                }

                // -16777216 is 0xFF000000 as a signed int, so alpha is 255 and the gray value is
                // repeated in red, green and blue.
                data[offset] = -16777216 + (gray << 16) + (gray << 8) + gray;
                offset++;

                // Moves to the next ClientService. Because the loop is do-while, one pixel is
                // written even when columns is 0 or less.
                _queue = ClientService.SearchTreeNode(_queue);
                columns--;
            }
            while (columns > 0);
        }
    }

    /// <summary>
    /// Supplies Read and ReadBlock for palette indices packed at 1, 2 or 4 bits per pixel. Any
    /// other depth is read as one byte per index.
    /// </summary>
    class PackedIndexedFilteredSampler : IndexedFilteredSampler
    {
        // fields
        int _valueMask;
        int _pixelsPerByte;
        int _stride;
        int _bitsPerComponent;

        // constructors

        internal PackedIndexedFilteredSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, ToolboxTable destinationInfo, byte[] mask, byte maskBackValue)
            : base(sourceImage, sourceInfo, destinationInfo, mask, maskBackValue)
        {
            _pixelBytes = 1;
            this._bitsPerComponent = sourceImage.BitsPerComponent;
            // 1 bit gives 8 pixels per byte, 2 gives 4, 4 gives 2 and 8 gives 1.
            this._pixelsPerByte = 8 / this._bitsPerComponent;

            switch (this._bitsPerComponent)
            {
                case 1:

                    this._valueMask = 1;
                    // Each stride is the row width rounded up to whole bytes: a width of 5 at 2
                    // bits gives (5 + 3) / 4 = 2 bytes.
                    this._stride = (_sourceWidth + 7) / 8;

                    break;

                case 2:

                    this._valueMask = 3;
                    this._stride = (_sourceWidth + 3) / 4;

                    break;

                case 4:

                    this._valueMask = 0x0f;
                    this._stride = (_sourceWidth + 1) / 2;

                    break;

                default:

                    this._valueMask = 0xff;
                    this._stride = _sourceWidth;

                    break;
            }

        }

        /// <summary>
        /// Clamps both coordinates to the image, then extracts the packed index, most significant
        /// field first. At 2 bits and x = 5: byte 1, bitOffset 1, sourceBitOffset (4 - 1 - 1) * 2 =
        /// 4, value (byte &gt;&gt; 4) &amp; 3.
        /// </summary>
        internal override int Read(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (x >= _sourceWidth)
            {
                x = _sourceWidth - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= _sourceHeight)
            {
                y = _sourceHeight - 1;
            }

            int index = y * this._stride + x / this._pixelsPerByte;
            int bitOffset = x % this._pixelsPerByte;
            int sourceBitOffset = (this._pixelsPerByte - 1 - bitOffset) * this._bitsPerComponent;
            int returnValue = ((_sourceData[index] >> sourceBitOffset) & this._valueMask);

            return returnValue;
        }

        /// <summary>
        /// Same per-pixel extraction as Read, clamping every coordinate, written row-major into
        /// block with width entries per row.
        /// </summary>
        internal override void ReadBlock(int x, int y, int width, int height, byte[] block)
        {
            int newX, newY;

            for (int row = 0; row < height; row++)
            {
                newY = y + row;

                if (newY < 0) { newY = 0; }
                if (newY >= _sourceHeight) { newY = _sourceHeight - 1; }

                for (int position = 0; position < width; position++)
                {
                    newX = x + position;

                    if (newX < 0)
                    {
                        newX = 0;
                    }
                    if (newX >= _sourceWidth)
                    {
                        newX = _sourceWidth - 1;
                    }

                    int index = newY * this._stride + newX / this._pixelsPerByte;
                    int bitOffset = newX % this._pixelsPerByte;
                    int sourceBitOffset = (this._pixelsPerByte - 1 - bitOffset) * this._bitsPerComponent;

                    block[(row * width) + position] = (byte)((_sourceData[index] >> sourceBitOffset) & this._valueMask);
                }
            }
        }
    }

    /// <summary>
    /// Base for the filtered samplers. It keeps the ToolboxTable that supplies the weight table and
    /// support, plus the fixed-point scale and step that UpdateScale derives from the
    /// ClientService.
    /// </summary>
    class FilteredImageSampler : ImageSampler
    {
        // fields
        protected ToolboxTable _decoder;
        /// <summary>
        /// Scale with 8 fractional bits; 256 means 1.0.
        /// </summary>
        protected int _scaleX;
        protected int _scaleY;
        /// <summary>
        /// Reciprocal of the scale with 8 fractional bits. Execute adds it to the table position
        /// for each source pixel it steps over.
        /// </summary>
        protected int _stepX;
        protected int _stepY;

        /// <summary>
        /// Upper bound for each axis scale and for their product.
        /// </summary>
        private double _maxScale;
        /// <summary>
        /// Both factors stay 1.0 in the code shown, so they leave the clamped scales unchanged.
        /// </summary>
        private double _factorX;
        private double _factorY;

        // constructors

        internal FilteredImageSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, ToolboxTable destinationInfo, byte maskBackValue)
            : base(sourceImage, sourceInfo, maskBackValue)
        {
            _pixelBytes = 1;

            _factorX = _factorY = 1.0;
            _maxScale = 200.0;

            _decoder = destinationInfo;
        }

        // internal methods

        internal override void UpdateScale()
        {
            // Reads the current axis scales from _queue.OpenStream, so _queue must be set before
            // this is called.
            double xscale = _queue.OpenStream.XScale;
            double yscale = _queue.OpenStream.YScale;

            // When the area scale xscale * yscale exceeds _maxScale, the two are reduced in turn,
            // the second line using the xscale just computed.
            if (xscale * yscale > _maxScale)
            {
                xscale = xscale * _maxScale / (xscale * yscale);
                yscale = yscale * _maxScale / (xscale * yscale);
            }

            // Keeps each scale in [1, 200] so the filter never covers less than one source pixel
            // per step.
            if (xscale < 1.0) { xscale = 1.0; }
            if (yscale < 1.0) { yscale = 1.0; }
            if (xscale > _maxScale) { xscale = _maxScale; }
            if (yscale > _maxScale) { yscale = _maxScale; }

            xscale *= this._factorX;
            yscale *= this._factorY;

            if (xscale < 1.0) { xscale = 1.0; }
            if (yscale < 1.0) { yscale = 1.0; }

            // Converts to fixed point with rounding. A scale of 2.0 gives _scaleX 512 and _stepX
            // 128, so table positions advance half as fast and the window spans twice as many
            // source pixels.
            _scaleX = (int)((xscale) * 256 + 0.5);
            _stepX = (int)((1 / xscale) * 256 + 0.5);

            _scaleY = (int)((yscale) * 256 + 0.5);
            _stepY = (int)((1 / yscale) * 256 + 0.5);
        }
    }

    /// <summary>
    /// Filtered sampling for palette images. Each index fetched through the virtual Read selects
    /// four bytes in _decodeMask: the first three go to red, green and blue and the fourth to
    /// alpha.
    /// </summary>
    class IndexedFilteredSampler : FilteredImageSampler
    {
        protected byte[] _sourceData;
        protected int _sourceWidth;
        protected int _sourceHeight;
        protected byte[] _decodeMask;
        /// <summary>
        /// Shift applied to the product of two table weights; 14 pairs with the 8192 rounding term,
        /// which is half of 1 &lt;&lt; 14.
        /// </summary>
        protected int _weightShift = 14;

        internal IndexedFilteredSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, ToolboxTable destinationInfo, byte[] mask, byte maskBackValue)
            : base(sourceImage, sourceInfo, destinationInfo, maskBackValue)
        {
            _pixelBytes = 1;
            _decodeMask = mask;
            _sourceWidth = sourceImage.Width;
            _sourceHeight = sourceImage.Height;
            // Only the first strip of the image stream is read, and the as cast yields null if the
            // stream is not a PdfImageStream.
            _sourceData = (sourceImage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        }
        /// <summary>
        /// The base Read returns index 0 and ReadBlock does nothing; PackedIndexedFilteredSampler
        /// overrides both.
        /// </summary>
        internal virtual int Read(int x, int y)
        {
            return 0;
        }

        internal virtual void ReadBlock(int x, int y, int width, int height, byte[] block)
        {
        }

        /// <summary>
        /// Same window walk as the stencil sampler, but it reads one index at a time through Read
        /// and accumulates four palette components instead of one gray value.
        /// </summary>
        internal override void Execute(int[] data, int offset, int left, int top, int columns)
        {
            _queue.CloneActivator(left + _offsetX, top + _offsetY, columns);

            int[] componentSet = new int[4];
            int v = 0;

            uint support = _decoder.ConnectPage;
            int limit = (int)support << 8;
            int cellWidth = ((int)support * _scaleX) >> 1;
            int cellHeight = ((int)support * _scaleY) >> 1;

            short[] weights = _decoder.RemovePlugin;

            do
            {
                _queue.FreePane(ref left, ref top);

                left += _outWidth - cellWidth;
                top += _outHeight - cellHeight;

                // Each component sum starts at 8192, which adds 8192 / weightSum to the result
                // after the division.
                componentSet[0] = componentSet[1] = componentSet[2] = componentSet[3] = 8192;

                int ys = top >> 8;
                int weightY = ((255 - (top & 255)) * _stepY) >> 8;
                int weightSum = 0;
                int xs = left >> 8;
                int weightX = ((255 - (left & 255)) * _stepX) >> 8;
                int firstWeightX = weightX;

                // The row is flipped to _sourceHeight - ys - 1 before reading; the subclass Read
                // clamps coordinates outside the image.
                v = this.Read(xs, _sourceHeight - ys - 1);

                int column = xs;
                int row = ys;

                while (true)
                {
                    int factorY = weights[weightY];
                    weightX = firstWeightX;

                    while (true)
                    {
                        int weight = (factorY * weights[weightX] + 8192) >> _weightShift;

                        // Palette entries are four bytes apart, so index v starts at v * 4.
                        componentSet[0] += this._decodeMask[v * 4] * weight;
                        componentSet[1] += this._decodeMask[v * 4 + 1] * weight;
                        componentSet[2] += this._decodeMask[v * 4 + 2] * weight;
                        componentSet[3] += this._decodeMask[v * 4 + 3] * weight;
                        weightSum += weight;

                        weightX += _stepX;
                        if (weightX >= limit)
                        {
                            break;
                        }

                        // The next pixel is read only after the break test, so no read happens
                        // past the window's last column.
                        column++;
                        v = this.Read(column, _sourceHeight - row - 1);
                    }

                    weightY += _stepY;

                    if (weightY >= limit)
                    {
                        break;
                    }

                    // Returns to the window's first column for the next row.
                    column = xs;

                    row++;
                    v = this.Read(column, _sourceHeight - row - 1);
                }

                componentSet[0] /= weightSum;
                componentSet[1] /= weightSum;
                componentSet[2] /= weightSum;
                componentSet[3] /= weightSum;

                if (componentSet[0] < 0) { componentSet[0] = 0; }
                if (componentSet[1] < 0) { componentSet[1] = 0; }
                if (componentSet[2] < 0) { componentSet[2] = 0; }
                if (componentSet[3] < 0) { componentSet[3] = 0; }
                // Alpha is clamped to 255 before it is scaled by _maskBackValue; colour components
                // are clamped after.
                if (componentSet[3] > 255) { componentSet[3] = 255; }

                // Scales alpha by _maskBackValue with rounding up: alpha 255 with value 255 gives
                // (65025 + 255) >> 8 = 255, and with value 128 gives (32640 + 255) >> 8 = 128.
                componentSet[3] = (componentSet[3] * _maskBackValue + 255) >> 8;

                if (componentSet[0] > 255) { componentSet[0] = 255; }
                if (componentSet[1] > 255) { componentSet[1] = 255; }
                if (componentSet[2] > 255) { componentSet[2] = 255; }

                // Packs alpha, red, green and blue into one int, alpha in the top byte.
                data[offset] = (componentSet[3] << 24) + (componentSet[0] << 16) + (componentSet[1] << 8) + componentSet[2];
                offset++;

                _queue = ClientService.SearchTreeNode(_queue);
                columns--;
            }
            while (columns > 0);
        }

    }

    /// <summary>
    /// Filtered sampling of 3-byte RGB pixels, with coordinates clamped inline instead of through a
    /// Read method.
    /// </summary>
    class RgbFilteredSampler : FilteredImageSampler
    {
        protected byte[] _sourceData;
        protected int _sourceWidth;
        protected int _sourceHeight;
        /// <summary>
        /// Same weight shift and 8192 rounding pairing as IndexedFilteredSampler.
        /// </summary>
        protected int _weightShift = 14;

        internal RgbFilteredSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, ToolboxTable destinationInfo, byte maskBackValue)
            : base(sourceImage, sourceInfo, destinationInfo, maskBackValue)
        {
            _pixelBytes = 3;
            _sourceWidth = sourceImage.Width;
            _sourceHeight = sourceImage.Height;
            _sourceData = (sourceImage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        }

        internal override void Execute(int[] data, int offset, int left, int top, int columns)
        {
            _queue.CloneActivator(left + _offsetX, top + _offsetY, columns);

            int[] rgb = new int[3];
            int index = 0;

            uint support = _decoder.ConnectPage;
            int limit = (int)support << 8;
            int cellWidth = ((int)support * _scaleX) >> 1;
            int cellHeight = ((int)support * _scaleY) >> 1;

            short[] weights = _decoder.RemovePlugin;

            do
            {
                _queue.FreePane(ref left, ref top);

                left += _outWidth - cellWidth;
                top += _outHeight - cellHeight;

                // Each channel sum starts at 8192 before weighting, adding 8192 / weightSum after
                // the division.
                rgb[0] = rgb[1] = rgb[2] = 8192;

                int ys = top >> 8;
                int weightY = ((255 - (top & 255)) * _stepY) >> 8;
                int weightSum = 0;
                int xs = left >> 8;
                int weightX = ((255 - (left & 255)) * _stepX) >> 8;
                int firstWeightX = weightX;

                int column = xs;
                int row = ys;
                int xss = column;
                int yss = row;

                while (true)
                {
                    yss = row;

                    // Clamping the row here lets the window overhang the top and bottom edges.
                    if (yss < 0) { yss = 0; }
                    else if (yss >= _sourceHeight) { yss = _sourceHeight - 1; }

                    int factorY = weights[weightY];
                    weightX = firstWeightX;

                    while (true)
                    {
                        xss = column;

                        if (xss < 0) { xss = 0; }
                        else if (xss >= _sourceWidth) { xss = _sourceWidth - 1; }

                        // Flipped row times width plus column, times 3 bytes. With height 4, width
                        // 5, yss 0 and xss 2: (3 * 5 + 2) * 3 = 51.
                        index = ((_sourceHeight - yss - 1) * _sourceWidth + xss) * _pixelBytes;
                        int weight = (factorY * weights[weightX] + 8192) >> _weightShift;
                        rgb[0] += _sourceData[index] * weight;
                        rgb[1] += _sourceData[index + 1] * weight;
                        rgb[2] += _sourceData[index + 2] * weight;
                        weightSum += weight;

                        weightX += _stepX;
                        if (weightX >= limit)
                        {
                            break;
                        }

                        column++;
                    }

                    weightY += _stepY;

                    if (weightY >= limit)
                    {
                        break;
                    }

                    column = xs;

                    row++;
                }

                rgb[0] /= weightSum;
                rgb[1] /= weightSum;
                rgb[2] /= weightSum;

                if (rgb[0] < 0) { rgb[0] = 0; }
                if (rgb[1] < 0) { rgb[1] = 0; }
                if (rgb[2] < 0) { rgb[2] = 0; }

                if (rgb[0] > 255) { rgb[0] = 255; }
                if (rgb[1] > 255) { rgb[1] = 255; }
                if (rgb[2] > 255) { rgb[2] = 255; }

                // The source has no alpha, so alpha is (255 * _maskBackValue + 255) >> 8: 255 when
                // the value is 255, 0 when it is 0.
                data[offset] = (((255 * _maskBackValue + 255) >> 8) << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                offset++;
                _queue = ClientService.SearchTreeNode(_queue);
                columns--;
            }
            while (columns > 0);
        }
    }

    /// <summary>
    /// Base of every sampler: holds the source image, the ClientService that yields per-column
    /// source positions, and the sampling offsets. Execute writes columns ARGB ints into data
    /// starting at offset.
    /// </summary>
    class ImageSampler
    {
        // const
        protected const int _fixedOne = 256;
        protected const int _fixedShift = 8;
        protected const int _blendFactor = 255;

        // fields        
        protected ClientService _queue;
        protected MivaFen.Content.PdfVisualImage _inputImage;

        /// <summary>
        /// 128, half a pixel with 8 fractional bits. Bilinear samplers subtract it, filtered
        /// samplers add it.
        /// </summary>
        protected int _outWidth;
        protected int _outHeight;

        /// <summary>
        /// Added to the start coordinates passed to CloneActivator so sampling begins at pixel
        /// centres.
        /// </summary>
        protected double _offsetX;
        protected double _offsetY;
        protected int _pixelBytes;

        /// <summary>
        /// 0..255 multiplier for output alpha; each sampler applies it with its own rounding.
        /// </summary>
        protected byte _maskBackValue;


        // constructors

        internal ImageSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, byte maskBackValue)
        {
            _inputImage = sourceImage;
            _queue = sourceInfo;
            _maskBackValue = maskBackValue;

            _offsetX = _offsetY = 0.5;
            _outWidth = _outHeight = (0x0100 >> 1);
        }

        // properties
        internal ClientService Iterator
        {
            get
            {
                return _queue;
            }
            set
            {
                _queue = value;
            }
        }
        internal MivaFen.Content.PdfVisualImage SourceImage
        {
            get
            {
                return _inputImage;
            }
        }

        /// <summary>
        /// No-op here; FilteredImageSampler overrides it to fill the scale and step fields.
        /// </summary>
        internal virtual void UpdateScale()
        {
        }

        /// <summary>
        /// No-op here; each subclass writes its pixels.
        /// </summary>
        internal virtual void Execute(int[] data, int offset, int left, int top, int columns)
        {
        }
    }

    /// <summary>
    /// Supplies Read for packed palette indices used by bilinear sampling. Read does not clamp, so
    /// callers must pass coordinates inside the image, as IndexedBilinearSampler.Execute does.
    /// </summary>
    class PackedIndexedBilinearSampler : IndexedBilinearSampler
    {
        // fields
        int _valueMask;
        int _pixelsPerByte;
        int _stride;
        int _bitsPerComponent;

        // constructors
        internal PackedIndexedBilinearSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, byte[] decodeMask, byte maskBackValue)
            : base(sourceImage, sourceInfo, decodeMask, maskBackValue)
        {
            // Strides, masks and bit depths are derived as in PackedIndexedFilteredSampler.
            _pixelBytes = 0x01;

            this._bitsPerComponent = sourceImage.BitsPerComponent;
            this._pixelsPerByte = 8 / this._bitsPerComponent;


            switch (this._bitsPerComponent)
            {
                case 1:

                    this._valueMask = 1;
                    this._stride = (sourceImage.Width + 7) / 8;

                    break;

                case 2:

                    this._valueMask = 3;
                    this._stride = (sourceImage.Width + 3) / 4;

                    break;

                case 4:

                    this._valueMask = 15;
                    this._stride = (sourceImage.Width + 1) / 2;

                    break;

                default:

                    this._valueMask = 255;
                    this._stride = sourceImage.Width;

                    break;
            }
        }

        internal override int Read(int x, int y)
        {
            // Fetches the first strip again on every call; the image stream must be a
            // PdfImageStream.
            byte[] sourceData = (_inputImage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            int index = y * this._stride + x / this._pixelsPerByte;
            int bitOffset = x % this._pixelsPerByte;
            int sourceBitOffset = (this._pixelsPerByte - 1 - bitOffset) * this._bitsPerComponent;
            int returnValue = ((sourceData[index] >> sourceBitOffset) & this._valueMask);
            return returnValue;
        }
    }

    /// <summary>
    /// Bilinear sampling for palette images: blends the palette colours of the four source pixels
    /// around each position.
    /// </summary>
    class IndexedBilinearSampler : ImageSampler
    {
        // fields
        private byte[] _decodeMask;

        // constructors
        internal IndexedBilinearSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, byte[] decodeMask, byte maskBackValue)
            : base(sourceImage, sourceInfo, maskBackValue)
        {
            _pixelBytes = 1;
            _decodeMask = decodeMask;
        }
        /// <summary>
        /// Base version returns index 0; PackedIndexedBilinearSampler overrides it.
        /// </summary>
        internal virtual int Read(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// For each column: splits the half-pixel-shifted position into a whole pixel and an 8-bit
        /// fraction, weights the four clamped neighbours so the weights total 65536, and shifts
        /// each sum right by 16.
        /// </summary>
        internal override void Execute(int[] data, int offset, int left, int top, int columns)
        {
            _queue.CloneActivator(left + _offsetX, top + _offsetY, columns);

            int sWidth = _inputImage.Width;
            int sHeight = _inputImage.Height;
            int[] componentSet = new int[4];

            do
            {
                int decodeBitOffset;
                int x = 0;
                int y = 0;

                _queue.FreePane(ref x, ref y);

                // Subtracting half a pixel makes the whole part name the upper-left neighbour and
                // the fraction the distance past its centre. x = 640 (2.5 pixels) becomes 512,
                // giving idX 2 and fraction 0, so pixel 2 takes all the weight.
                x = x - _outWidth;
                y = y - _outHeight;

                int idX = x >> 8;
                int idY = y >> 8;

                // 0x8000 is half of 65536, so the final >> 16 rounds to nearest.
                componentSet[0] = componentSet[1] = componentSet[2] = componentSet[3] = 0x08000;

                x = x & 0xff;
                y = y & 0xff;

                // Each neighbour is clamped separately, so at an edge two corners may read the
                // same pixel while the weights still total 65536.
                int xs = idX;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                int ys = idY;
                if (ys < 0)
                {
                    ys = 0;
                }
                if (ys >= sHeight)
                {
                    ys = sHeight - 1;
                }

                decodeBitOffset = this.Read(xs, _inputImage.Height - ys - 1);

                // Corner weights are products of the complementary fractions. With x = 64 and y =
                // 0: f11 = 192 * 256 = 49152, f21 = 64 * 256 = 16384, and f12 = f22 = 0.
                int f11 = (0x0100 - x) * (0x0100 - y);

                componentSet[0] += f11 * _decodeMask[4 * decodeBitOffset];
                componentSet[1] += f11 * _decodeMask[4 * decodeBitOffset + 1];
                componentSet[2] += f11 * _decodeMask[4 * decodeBitOffset + 2];
                componentSet[3] += f11 * _decodeMask[4 * decodeBitOffset + 3];

                xs = idX + 1;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                decodeBitOffset = this.Read(xs, _inputImage.Height - ys - 1);

                int f21 = x * (0x0100 - y);

                componentSet[0] += f21 * _decodeMask[4 * decodeBitOffset];
                componentSet[1] += f21 * _decodeMask[4 * decodeBitOffset + 1];
                componentSet[2] += f21 * _decodeMask[4 * decodeBitOffset + 2];
                componentSet[3] += f21 * _decodeMask[4 * decodeBitOffset + 3];

                xs = idX;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                ys = idY + 1;

                if (ys < 0)
                {
                    ys = 0;
                }
                if (ys >= sHeight)
                {
                    ys = sHeight - 1;
                }

                decodeBitOffset = this.Read(xs, _inputImage.Height - ys - 1);

                int f12 = (0x0100 - x) * y;
                
                componentSet[0] += f12 * _decodeMask[4 * decodeBitOffset];
                componentSet[1] += f12 * _decodeMask[4 * decodeBitOffset + 1];
                componentSet[2] += f12 * _decodeMask[4 * decodeBitOffset + 2];
                componentSet[3] += f12 * _decodeMask[4 * decodeBitOffset + 3];

                xs = idX + 1;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                decodeBitOffset = this.Read(xs, _inputImage.Height - ys - 1);

                int f22 = x * y;

                componentSet[0] += f22 * _decodeMask[4 * decodeBitOffset];
                componentSet[1] += f22 * _decodeMask[4 * decodeBitOffset + 1];
                componentSet[2] += f22 * _decodeMask[4 * decodeBitOffset + 2];
                componentSet[3] += f22 * _decodeMask[4 * decodeBitOffset + 3];

                // Alpha is (255 + alpha * _maskBackValue) >> 8, then packed with the three colour
                // components.
                data[offset] = (((0xFF + (componentSet[3] >> 16) * _maskBackValue) >> 8) << 24) + ((componentSet[0] >> 16) << 16) + ((componentSet[1] >> 16) << 8) + (componentSet[2] >> 16);
                offset++;
                _queue = ClientService.SearchTreeNode(_queue);
            }
            while (--columns > 0);
        }
    }

    /// <summary>
    /// Bilinear sampling of 4-byte RGBA pixels. A corner whose fourth byte is 0 contributes white
    /// to the colour and nothing to alpha. When a second sampler is given, its output replaces the
    /// computed alpha.
    /// </summary>
    class RgbaBilinearSampler : ImageSampler
    {
        // fields
        private ImageSampler _bitStream;

        // constructors
        internal RgbaBilinearSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, byte maskBackValue, ImageSampler bitStream)
            : base(sourceImage, sourceInfo, maskBackValue)
        {
            _pixelBytes = 4;
            _bitStream = bitStream;
        }

        internal override void Execute(int[] data, int offset, int left, int top, int columns)
        {
            _queue.CloneActivator(left + _offsetX, top + _offsetY, columns);

            int sWidth = _inputImage.Width;
            int sHeight = _inputImage.Height;
            int[] componentSet = new int[4];
            // Despite the name, this is the RGBA source pixel data from the first strip.
            byte[] maskData = (_inputImage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            // One mask pixel per column, filled by _bitStream with the same start position and
            // count before the colour pass.
            int[] maskDataEx = new int[columns];

            int firstOffset = offset;

            if (_bitStream != null)
            {
                // The mask sampler walks its own ClientService, so the positions it samples match
                // those used for colour.
                _bitStream.Execute(maskDataEx, 0, left, top, columns);
            }

            do
            {
                int stride;
                int x = 0;
                int y = 0;

                _queue.FreePane(ref x, ref y);

                x = x - _outWidth;
                y = y - _outHeight;

                int idX = x >> 8;
                int idY = y >> 8;

                componentSet[0] = componentSet[1] = componentSet[2] = componentSet[3] = 0x08000;

                x = x & 0xff;
                y = y & 0xff;

                int xs = idX;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                int ys = idY;
                if (ys < 0)
                {
                    ys = 0;
                }
                if (ys >= sHeight)
                {
                    ys = sHeight - 1;
                }

                // Flipped row, 4 bytes per pixel; the fourth byte is tested for 0 before the
                // colours are used.
                stride = ((_inputImage.Height - ys - 1) * sWidth + xs) * _pixelBytes;

                int f11 = (0x0100 - x) * (0x0100 - y);

                // A zero-alpha corner adds 255 to each colour sum and leaves the alpha sum
                // unchanged, so transparent neighbours pull colour toward white.
                if (maskData[stride + 3] == 0)
                {
                    componentSet[0] += f11 * 0xff;
                    componentSet[1] += f11 * 0xff;
                    componentSet[2] += f11 * 0xff;
                }
                else
                {
                    componentSet[0] += f11 * maskData[stride++];
                    componentSet[1] += f11 * maskData[stride++];
                    componentSet[2] += f11 * maskData[stride++];
                    componentSet[3] += f11 * maskData[stride++];
                }

                xs = idX + 1;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                stride = ((_inputImage.Height - ys - 1) * sWidth + xs) * _pixelBytes;

                int f21 = x * (0x0100 - y);

                if (maskData[stride + 3] == 0)
                {
                    componentSet[0] += f21 * 0xff;
                    componentSet[1] += f21 * 0xff;
                    componentSet[2] += f21 * 0xff;
                }
                else
                {
                    componentSet[0] += f21 * maskData[stride++];
                    componentSet[1] += f21 * maskData[stride++];
                    componentSet[2] += f21 * maskData[stride++];
                    componentSet[3] += f21 * maskData[stride++];
                }

                xs = idX;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                ys = idY + 1;

                if (ys < 0)
                {
                    ys = 0;
                }
                if (ys >= sHeight)
                {
                    ys = sHeight - 1;
                }

                stride = ((_inputImage.Height - ys - 1) * sWidth + xs) * _pixelBytes;

                int f12 = (0x0100 - x) * y;

                if (maskData[stride + 3] == 0)
                {
                    componentSet[0] += f12 * 0xff;
                    componentSet[1] += f12 * 0xff;
                    componentSet[2] += f12 * 0xff;
                }
                else
                {
                    componentSet[0] += f12 * maskData[stride++];
                    componentSet[1] += f12 * maskData[stride++];
                    componentSet[2] += f12 * maskData[stride++];
                    componentSet[3] += f12 * maskData[stride++];
                }

                xs = idX + 1;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                stride = ((_inputImage.Height - ys - 1) * sWidth + xs) * _pixelBytes;

                int f22 = x * y;

                if (maskData[stride + 3] == 0)
                {
                    componentSet[0] += f22 * 0xff;
                    componentSet[1] += f22 * 0xff;
                    componentSet[2] += f22 * 0xff;
                }
                else
                {
                    componentSet[0] += f22 * maskData[stride++];
                    componentSet[1] += f22 * maskData[stride++];
                    componentSet[2] += f22 * maskData[stride++];
                    componentSet[3] += f22 * maskData[stride++];
                }

                
                // Alpha is (alpha * _maskBackValue / 255): multiplication and division bind before
                // << 24, so the scaled alpha lands in the top byte.
                data[offset] = (((componentSet[3] >> 16) * _maskBackValue / 255) << 24) + ((componentSet[0] >> 16) << 16) + ((componentSet[1] >> 16) << 8) + (componentSet[2] >> 16);
                offset++;

                _queue = ClientService.SearchTreeNode(_queue);
            }
            while (--columns > 0);

            // Overwrites alpha with the low byte of each mask pixel, scaled by _maskBackValue with
            // rounding up, and keeps the colour bytes through & 0xffffff.
            if (_bitStream != null)
            {
                for (int i = 0; i < maskDataEx.Length; i++)
                {
                    data[firstOffset + i] = (data[firstOffset + i] & 0xffffff) + (((maskDataEx[i] & 0xff) * _maskBackValue + 255) >> 8 << 24);
                }
            }

        }
    }

    /// <summary>
    /// Bilinear sampling of 3-byte RGB pixels; output alpha is _maskBackValue unchanged.
    /// </summary>
    class RgbBilinearSampler : ImageSampler
    {
        // constructors
        internal RgbBilinearSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, byte maskBackValue)
            : base(sourceImage, sourceInfo, maskBackValue)
        {
            _pixelBytes = 3;
        }

        internal override void Execute(int[] data, int offset, int left, int top, int columns)
        {
            _queue.CloneActivator(left + _offsetX, top + _offsetY, columns);

            int sWidth = _inputImage.Width;
            int sHeight = _inputImage.Height;
            int[] componentSet = new int[3];

            // Only the first strip is read; the data is RGB despite the name maskData.
            byte[] maskData = (_inputImage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

            do
            {
                int index;                
                int x = 0;
                int y = 0;

                _queue.FreePane(ref x, ref y);

                x = x - _outWidth;
                y = y - _outHeight;

                int idX = x >> 8;
                int idY = y >> 8;

                // Half of 65536, so the >> 16 in the final pack rounds to nearest.
                componentSet[0] = componentSet[1] = componentSet[2] = 0x08000;

                x = x & 0xff;
                y = y & 0xff;

                int xs = idX;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                int ys = idY;
                if (ys < 0)
                {
                    ys = 0;
                }
                if (ys >= sHeight)
                {
                    ys = sHeight - 1;
                }

                // Flipped row times width plus column, times 3 bytes; the three reads that follow
                // take red, green and blue in order.
                index = ((_inputImage.Height - ys - 1) * sWidth + xs) * _pixelBytes;

                int f11 = (0x0100 - x) * (0x0100 - y);

                componentSet[0] += f11 * maskData[index++];
                componentSet[1] += f11 * maskData[index++];
                componentSet[2] += f11 * maskData[index];

                xs = idX + 1;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                index = ((_inputImage.Height - ys - 1) * sWidth + xs) * _pixelBytes;

                int f21 = x * (0x0100 - y);

                componentSet[0] += f21 * maskData[index++];
                componentSet[1] += f21 * maskData[index++];
                componentSet[2] += f21 * maskData[index];

                xs = idX;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                ys = idY + 1;

                if (ys < 0)
                {
                    ys = 0;
                }
                if (ys >= sHeight)
                {
                    ys = sHeight - 1;
                }

                index = ((_inputImage.Height - ys - 1) * sWidth + xs) * _pixelBytes;

                int f12 = (0x0100 - x) * y;

                componentSet[0] += f12 * maskData[index++];
                componentSet[1] += f12 * maskData[index++];
                componentSet[2] += f12 * maskData[index];

                xs = idX + 1;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                index = ((_inputImage.Height - ys - 1) * sWidth + xs) * _pixelBytes;

                int f22 = x * y;

                componentSet[0] += f22 * maskData[index++];
                componentSet[1] += f22 * maskData[index++];
                componentSet[2] += f22 * maskData[index];

                // _maskBackValue goes straight into the alpha byte, with no image alpha to scale.
                data[offset] = (_maskBackValue << 24) + ((componentSet[0] >> 16) << 16) + ((componentSet[1] >> 16) << 8) + (componentSet[2] >> 16);
                offset++;

                _queue = ClientService.SearchTreeNode(_queue);
            }
            while (--columns > 0);
        }
    }

    /// <summary>
    /// Supplies Read for packed palette indices used by nearest-neighbour sampling. Read does not
    /// clamp, and IndexedNearestSampler.Execute clamps before calling it.
    /// </summary>
    class PackedIndexedNearestSampler : IndexedNearestSampler
    {
        // fields
        int _valueMask;
        int _pixelsPerByte;
        int _stride;
        int _bitsPerComponent;

        // constructors
        internal PackedIndexedNearestSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, byte[] decodeMask, byte maskBackValue)
            : base(sourceImage, sourceInfo, decodeMask, maskBackValue)
        {
            _pixelBytes = 0x01;

            this._bitsPerComponent = sourceImage.BitsPerComponent;
            this._pixelsPerByte = 8 / this._bitsPerComponent;


            switch (this._bitsPerComponent)
            {
                case 1:

                    this._valueMask = 1;
                    this._stride = (sourceImage.Width + 7) / 8;

                    break;

                case 2:

                    this._valueMask = 3;
                    this._stride = (sourceImage.Width + 3) / 4;

                    break;

                case 4:

                    this._valueMask = 15;
                    this._stride = (sourceImage.Width + 1) / 2;

                    break;

                default:

                    this._valueMask = 255;
                    this._stride = sourceImage.Width;

                    break;
            }
        }

        internal override int Read(int x, int y)
        {
            // The first strip is fetched on each call.
            byte[] sourceData = (_inputImage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            int index = y * this._stride + x / this._pixelsPerByte;
            int bitOffset = x % this._pixelsPerByte;
            int sourceBitOffset = (this._pixelsPerByte - 1 - bitOffset) * this._bitsPerComponent;
            int returnValue = ((sourceData[index] >> sourceBitOffset) & this._valueMask);
            return returnValue;
        }
    }

    /// <summary>
    /// Nearest-neighbour sampler for palette images. The palette colour is copied without blending,
    /// and its alpha is scaled by _maskBackValue.
    /// </summary>
    class IndexedNearestSampler : ImageSampler
    {
        // fields
        private byte[] _decodeMask;

        // constructors
        internal IndexedNearestSampler(MivaFen.Content.PdfVisualImage sourceImage, ClientService sourceInfo, byte[] decodeMask, byte maskBackValue)
            : base(sourceImage, sourceInfo, maskBackValue)
        {
            _pixelBytes = 1;
            _decodeMask = decodeMask;
        }
        /// <summary>
        /// Base version returns index 0; PackedIndexedNearestSampler overrides it.
        /// </summary>
        internal virtual int Read(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// For each column: takes the whole-pixel part of the position without subtracting half a
        /// pixel, so the pixel containing the sample point is used, then clamps and flips it.
        /// </summary>
        internal override void Execute(int[] data, int offset, int left, int top, int columns)
        {
            _queue.CloneActivator(left + _offsetX, top + _offsetY, columns);

            int sWidth = _inputImage.Width;
            int sHeight = _inputImage.Height;
            
            do
            {
                int decodeBitOffset;
                int x = 0;
                int y = 0;
                
                _queue.FreePane(ref x, ref y);

                // Shifting right by 8 drops the fraction: x = 383 gives pixel 1.
                int xs = x >> 8;
                int ys = y >> 8;

                if (xs < 0)
                {
                    xs = 0;
                }
                if (xs >= sWidth)
                {
                    xs = sWidth - 1;
                }

                if (ys < 0)
                {
                    ys = 0;
                }
                if (ys >= sHeight)
                {
                    ys = sHeight - 1;
                }

                decodeBitOffset = this.Read(xs, _inputImage.Height - ys - 1);

                // Alpha is (alpha * _maskBackValue / 255) << 24, since shifts bind after
                // multiplication and division; alpha 255 with value 128 gives 128.
                data[offset] = (_decodeMask[4 * decodeBitOffset + 3] * _maskBackValue / 255 << 24) + (_decodeMask[4 * decodeBitOffset] << 16) + (_decodeMask[4 * decodeBitOffset + 1] << 8) + _decodeMask[4 * decodeBitOffset + 2];
                offset++;
                _queue = ClientService.SearchTreeNode(_queue);
            }
            while (--columns > 0);
        }
    }
}

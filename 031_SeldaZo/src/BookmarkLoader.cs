/*
 * Converts the pixels of a PdfVisualImage into spans of packed ARGB ints, one output pixel per
 * call step, sampling the source through a MethodEventArgs transform in 8.8 fixed point (256 units
 * per source pixel). QueueOptions and its subclasses blend the four nearest source pixels
 * bilinearly through a 4-byte-per-entry palette, and MenuSettings does the same directly on 32-bit
 * pixels. ProcessTable and its subclasses instead sum a weighted kernel read from a ClientEditor.
 * WindowSite.ReplaceFunction derives the kernel step and scale coefficients that
 * ProcessTable.FormatMenu and Drive.FormatMenu read, so it needs to run before them. Every
 * FormatMenu call uses the same protocol: PrintResource is called with the start position, then
 * FormatResource is read and LoadView is applied once per pixel.
 */
using System;
using System.Linq;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
    /// <summary>
    /// Holds one double exposed read-only through DeployPartition; RebuildConfig is a virtual
    /// identity that returns its argument unchanged.
    /// </summary>
    internal class BookmarkLoader
    {
        protected double activeCancel;

        public BookmarkLoader()
        {
            return;
        }

        internal double DeployPartition
        {
            get
            {
                return (this.activeCancel);
            }
        }

        internal virtual double RebuildConfig(double value)
        {
            return (value);
        }
    }

    /// <summary>
    /// Kernel filter for 1-bit-per-pixel sources that outputs opaque gray. Instead of one
    /// JoinXmlFile call per tap, it unpacks the whole kernel footprint into rowBuffer with
    /// ClearXmlFile.
    /// </summary>
    class Drive : ProcessTable
    {
        int bitMask;
        int pixelsPerByte;
        int stride;
        private byte[] rowBuffer;

        internal Drive(PdfVisualImage image, MethodEventArgs transform,
            ClientEditor kernel, byte[] palette, byte opacity)
            : base(image, transform, kernel, palette, opacity)
        {
            // Rows are packed eight pixels per byte and rounded up to whole bytes, so a width of
            // 10 gives a stride of 2 bytes.
            wrapperAvailable = 1;
            this.pixelsPerByte = 8;
            this.bitMask = 1;
            this.stride = (this.handlerToken + 7) / 8;
            // Starting capacity only; FormatMenu replaces the array when a kernel footprint of
            // columns times rows needs more bytes.
            this.rowBuffer = new byte[65536];
        }

        /// <summary>
        /// Always 0, because this class reads pixels through ClearXmlFile rather than single
        /// lookups.
        /// </summary>
        internal override int JoinXmlFile(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Fills buffer in row-major order (index i * width + x) with height rows of width values,
        /// each 0 or 1. Rows above or below the image are clamped to the nearest edge row.
        /// </summary>
        internal override void ClearXmlFile(int left, int top, int width,
            int height, byte[] buffer)
        {
            int x, row;
            int bit;
            int xpos;
            int offset;
            int rowOffset;
            int limit;
            byte value = 0;
            for (int i = 0; i < height; ++i)
            {
                row = top + i;
                // taking account of bounds:
                if (row < 0)
                {
                    row = 0;
                }
                else if (row >= this.dataCount)
                {
                    row = this.dataCount - 1;
                }

                rowOffset = row * this.stride;

                x = 0;
                xpos = left + x;
                // Columns left of the image repeat the row's first pixel, which is bit 7 of the
                // row's first byte because the most significant bit holds the leftmost pixel.
                if (xpos < 0)
                {
                    offset = rowOffset;
                    bit = 7;

                    value = (byte)(this.optionsHandle[offset] >> bit);
                    buffer[i * width + x] = value;
                    x++;
                    for (; x < width && left + x < 0; ++x)
                    {
                        buffer[i * width + x] = value;
                    }
                }

                // handlerToken - left - x counts the buffer columns that still fall inside the
                // image. Example: image width 10, left 7, x 0 gives limit min(width, 3), so x 0..2
                // read image columns 7..9.
                for (limit = Math.Min(width, this.handlerToken - left - x); x < limit; ++x)
                {
                    xpos = left + x;
                    // Example: xpos 10 gives byte row * stride + 1 and bit 7 - 2 = 5, the third
                    // pixel of that byte.
                    offset = row * this.stride + xpos / this.pixelsPerByte;
                    bit = 7 - xpos % this.pixelsPerByte;
                    value = (byte)((this.optionsHandle[offset] >> bit) & this.bitMask);
                    buffer[i * width + x] = value;
                }
                // Columns past the right edge repeat the last value written, so the edge pixel is
                // extended.
                for (; x < width; ++x)
                {
                    buffer[i * width + x] = value;
                }
            }
        }

        // Perform the actual smoothing:
        internal override void FormatMenu(int[] output, int index, int x,
            int y, int count)
        {
            // For each output pixel, the kernel window is centred on the transformed position. The
            // footprint is unpacked with ClearXmlFile and every bit is weighted by the product of
            // a row weight and a column weight. The sum is normalised by the total weight and
            // written as opaque gray. The do/while loop always emits at least one pixel, even when
            // count is 0.
            this.lastOutput.PrintResource(x + this.currentHandler, y + this.fontLength,
                count);
            int gray = 0;
            int sample = 0;
            uint kernelSize;
            int kernelLimit, halfWidth, halfHeight;
            short[] weights;
            kernelSize = this.propStoreHandle.JoinNode;
            // Taps index weights from 0 up to kernelLimit - 1, so ChangeActivity must hold at
            // least JoinNode * 256 entries.
            kernelLimit = (int)kernelSize << 8;       // kernelSize*256
            // Half the footprint in output-scaled 8.8 units. Example: kernel size 4 and
            // childUserData 256 (scale 1) give 512, which is two source pixels.
            halfWidth = ((int)kernelSize * this.childUserData) >> 1;     // kernelSize*xCoeff*128
            halfHeight = ((int)kernelSize * this.childId) >> 1;       // kernelSize*yCoeff*128
            weights = this.propStoreHandle.ChangeActivity;
            do
            {
                this.lastOutput.FormatResource(ref x, ref y);

                // messageCount adds half a pixel (128) and halfWidth moves the start back, so the
                // window is centred on the sample point.
                x = (x + this.messageCount) - halfWidth;
                y = (y + this.lastReason) - halfHeight;     // to center the kernel
                gray = 0x2000;
                int srcY = y >> 8;
                // The first row tap depends on the sub-pixel fraction. Example: fraction 0 and
                // rootPath 256 give ((255 - 0) * 256) >> 8 = 255, and later taps step by rootPath.
                int yWeightIndex = ((reasonEnabled - 1 - (y & 255)) * this.rootPath) >> 8;
                int weightSum = 0;
                int srcX = x >> 8;
                int xWeightIndex = ((reasonEnabled - 1 - (x & 255)) * this.colorMap) >> 8;
                int xWeightStart = xWeightIndex;
                // Number of taps across, rounded up: (kernelLimit - start) / step. Example:
                // kernelLimit 1024, start 255, step 256 gives (1024 - 255 + 255) / 256 = 4,
                // matching taps at 255, 511, 767 and 1023.
                int columns = (kernelLimit - xWeightIndex + this.colorMap - 1) / this.colorMap;
                int rows = (kernelLimit - yWeightIndex + this.rootPath - 1) / this.rootPath;

                long needed = (long)columns * rows;
                // The product is taken in long and converted with checked, so a footprint beyond
                // int.MaxValue throws OverflowException instead of allocating a wrapped size.
                if (needed > this.rowBuffer.Length)
                {
                    this.rowBuffer = new byte[checked((int)needed)];
                }

                // The window's top row comes from the vertically flipped source row (dataCount -
                // srcY) minus the row count, so the rows x columns block covers the kernel
                // footprint.
                this.ClearXmlFile(srcX, (this.dataCount - srcY) - rows, columns, rows, this.rowBuffer);
                int row = 0;
                while (true)
                {
                    int yWeight = weights[yWeightIndex];
                    xWeightIndex = xWeightStart;
                    int column = 0;
                    while (true)
                    {
                        // Each unpacked bit becomes 0 or 255 before weighting.
                        sample = 255 * this.rowBuffer[row * columns + column];

                        // Two weight entries are multiplied and shifted down by managerDisposed
                        // (14). Adding 0x2000, half of 1 << 14, rounds to the nearest value
                        // instead of truncating.
                        int weight = ((yWeight * weights[xWeightIndex]) + 0x2000) >> this.managerDisposed;
                        gray += (sample * weight);
                        weightSum += weight;

                        xWeightIndex = xWeightIndex + this.colorMap;

                        // horizontal
                        if (xWeightIndex >= kernelLimit)
                        {
                            // A row ends when the next column tap would index past kernelLimit.
                            // The outer loop applies the same test to rows.
                            break;
                        }
                        column++;
                    }
                    yWeightIndex = yWeightIndex + this.rootPath;

                    // vertical
                    if (yWeightIndex >= kernelLimit)
                    {
                        break;
                    }
                    ++row;
                }
                // A weightSum of 0 makes this integer division throw DivideByZeroException. The
                // clamps below keep the result within a byte even when signed weights push the
                // average outside 0..255.
                gray /= weightSum;
                if (gray < 0)
                {
                    gray = 0;
                }
                else if (gray > 255)
                {
                    gray = 255;
                }
                // Alpha is always 0xff and the same gray fills all three colour bytes, so gray 128
                // gives 0xFF808080.
                output[index] = unchecked((int)(0xff000000 | ((gray << 16) | (gray << 8) | gray)));
                index++;

                // The transform state is advanced once per output pixel, before the next
                // FormatResource read.
                this.lastOutput = MethodEventArgs.LoadView(this.lastOutput);
                count--;

            } while (count > 0);
        }
    }

    /// <summary>
    /// Kernel filter for palette-indexed sources packed at 1, 2 or 4 bits per pixel. It relies on
    /// ProcessTable.FormatMenu, which reads each tap through the clamped JoinXmlFile below.
    /// </summary>
    class ConditionTable : ProcessTable
    // Source image should be indexed!
    {
        int bitMask;
        int pixelsPerByte;
        int stride;
        int bitsPerComponent;

        internal ConditionTable(PdfVisualImage image, MethodEventArgs transform,
            ClientEditor kernel, byte[] palette, byte opacity)
            : base(image, transform, kernel, palette, opacity)
        {
            wrapperAvailable = 1;
            this.bitsPerComponent = image.BitsPerComponent;
            // Pixels per byte: 1 bit gives 8, 2 bits give 4, 4 bits give 2, and 8 bits give 1.
            this.pixelsPerByte = 8 / this.bitsPerComponent;
            switch (this.bitsPerComponent)
            {
                case 1:
                    this.bitMask = 1;
                    // Stride is the packed row length rounded up to whole bytes. Example: width 10
                    // gives 2 bytes at 1 bit, 3 bytes at 2 bits and 5 bytes at 4 bits.
                    this.stride = (this.handlerToken + 7) / 8;
                    break;
                case 2:
                    this.bitMask = 3;
                    this.stride = (this.handlerToken + 3) / 4;
                    break;
                case 4:
                    this.bitMask = 15;
                    this.stride = (this.handlerToken + 1) / 2;
                    break;
                default:
                    this.bitMask = 255;
                    break;
            }
        }

        /// <summary>
        /// Clamps both coordinates into the image, then extracts the packed palette index. Example
        /// at 2 bits per pixel with x 5: byte y * stride + 1, b 1, shift (4 - 1 - 1) * 2 = 4, mask
        /// 3, so bits 5..4 are returned.
        /// </summary>
        internal override int JoinXmlFile(int x, int y)
        {
            // taking account of bounds:
            if (x < 0)
            {
                x = 0;
            }

            if (x >= this.handlerToken)
            {
                x = this.handlerToken - 1;
            }

            if (y < 0)
            {
                y = 0;
            }

            if (y >= this.dataCount)
            {
                y = this.dataCount - 1;
            }

            int offset = y * this.stride + x / this.pixelsPerByte;
            int b = (x % this.pixelsPerByte);
            int shift = (this.pixelsPerByte - 1 - b) * this.bitsPerComponent;

            return ((this.optionsHandle[offset] >> shift) & this.bitMask);
        }

        /// <summary>
        /// Block form of the same unpacking: it fills buffer row-major with height rows of width
        /// indices, and clamps each row and column to the image edge separately.
        /// </summary>
        internal override void ClearXmlFile(int left, int top, int width,
            int height, byte[] buffer)
        {
            int x;
            int row;
            int xpos, offset;
            int shift;
            for (int i = 0; i < height; ++i)
            {
                row = top + i;
                // taking account of bounds:
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= this.dataCount)
                {
                    row = this.dataCount - 1;
                }
                for (x = 0; x < width; ++x)
                {
                    xpos = left + x;

                    if (xpos < 0)
                    {
                        xpos = 0;
                    }

                    if (xpos >= this.handlerToken)
                    {
                        xpos = this.handlerToken - 1;
                    }

                    offset = row * this.stride + xpos / this.pixelsPerByte;
                    int b = (xpos % this.pixelsPerByte);
                    shift = (this.pixelsPerByte - 1 - b) * this.bitsPerComponent;

                    buffer[i * width + x] = (byte)((this.optionsHandle[offset] >> shift) & this.bitMask);
                }
            }
        }
    }


    /// <summary>
    /// Turns the transform's axis scales into fixed-point kernel coefficients. childUserData and
    /// childId are the scales times 256, and colorMap and rootPath are the weight-table steps, 256
    /// divided by the scale.
    /// </summary>
    internal class WindowSite : VectorConverter
    // Prepare kernel parameters
    {
        protected ClientEditor propStoreHandle;
        protected int childUserData, childId, colorMap, rootPath;
        /// <summary>
        /// maxScale caps the scales at 200. scaleFactorX and scaleFactorY are extra multipliers,
        /// set to 1.0 by the constructor.
        /// </summary>
        private double maxScale, scaleFactorX, scaleFactorY;

        internal WindowSite(PdfVisualImage image,
            MethodEventArgs transform, ClientEditor kernel, byte opacity)
            : base(image, transform, opacity)
        {
            wrapperAvailable = 1;
            this.scaleFactorX = this.scaleFactorY = 1.0;
            this.maxScale = 200.0;
            this.propStoreHandle = kernel;
        }

        /// <summary>
        /// Reads XScale and YScale from the current transform, limits them, and stores them in 8.8
        /// fixed point. Example: scales 4 and 3 give childUserData 1024, colorMap 64, childId 768,
        /// and rootPath (256 / 3 + 0.5) truncated to 85.
        /// </summary>
        internal override void ReplaceFunction()
        // Check bounds and calculate
        {
            double scaleX, scaleY;
            scaleX = this.lastOutput.OrderAssistant.XScale;
            scaleY = this.lastOutput.OrderAssistant.YScale;
            // When the product of the two scales exceeds maxScale, they are recomputed from
            // maxScale before the per-axis clamps run.
            if ((scaleX * scaleY) > this.maxScale)
            {
                scaleX = (scaleX * this.maxScale) / (scaleX * scaleY);
                scaleY = (scaleY * this.maxScale) / (scaleX * scaleY);
            }

            // Scales under 1 (shrinking) are raised to 1, so colorMap and rootPath never exceed
            // 256 and each tap step is at most one source pixel.
            if (scaleX < 1)
            {
                scaleX = 1;
            }

            if (scaleY < 1)
            {
                scaleY = 1;
            }

            if (scaleX > this.maxScale)
            {
                scaleX = this.maxScale;
            }

            if (scaleY > maxScale)
            {
                scaleY = maxScale;
            }

            // The extra factors are applied after the clamps, and the result is raised to 1 again
            // so the reciprocal steps below stay at most 256.
            scaleX *= this.scaleFactorX;
            scaleY *= this.scaleFactorY;
            if (scaleX < 1)
            {
                scaleX = 1.0;
            }

            if (scaleY < 1)
            {
                scaleY = 1.0;
            }

            // Adding 0.5 before the int cast rounds positive values to the nearest integer.
            this.childUserData = (int)((scaleX * 256) + 0.5);
            this.colorMap = (int)((1.0 / scaleX) * 256 + 0.5);

            this.childId = (int)((scaleY * 256) + 0.5);
            this.rootPath = (int)((1.0 / scaleY) * 256 + 0.5);
        }
    }

    /// <summary>
    /// Kernel filter for palette-indexed sources. Each tap's index comes from JoinXmlFile, and the
    /// palette holds 4 bytes per entry.
    /// </summary>
    internal class ProcessTable : WindowSite
    // Base kernel class
    {
        protected byte[] optionsHandle;
        protected int handlerToken, dataCount;
        protected byte[] propStoreToken;
        /// <summary>
        /// Right shift applied to the product of two weight entries, so the products are brought
        /// back into weight units.
        /// </summary>
        protected int managerDisposed = 0x0e;

        internal ProcessTable(
            PdfVisualImage image,
            MethodEventArgs transform,
            ClientEditor kernel,
            byte[] palette,
            byte opacity)
            : base(image, transform, kernel, opacity)
        {
            wrapperAvailable = 1;
            this.propStoreToken = palette;
            this.handlerToken = image.Width;
            this.dataCount = image.Height;
            // The as cast yields null if the stream is not a PdfImageStream, and indexing Strips
            // then throws NullReferenceException. Only the first strip is read.
            this.optionsHandle = (image.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Returns palette index 0 for every position; subclasses override it with real unpacking.
        /// </summary>
        internal virtual int JoinXmlFile(int x, int y)
        {
            return (0);
        }

        internal virtual void ClearXmlFile(int left, int top, int width,
            int height, byte[] buffer)
        {
        }

        internal override void FormatMenu(int[] output, int index, int x,
            int y, int count)
        {
            // Same kernel walk as Drive.FormatMenu, but each tap is fetched with JoinXmlFile and
            // its palette entry is weighted in four separate channels. Rows are flipped as
            // dataCount - row - 1, so source row numbers count up from the bottom of the stored
            // data.
            this.lastOutput.PrintResource(x + this.currentHandler, y + this.fontLength,
                count);
            int[] weightsa = new int[4];
            int node;
            uint kernelSize;
            int kernelLimit, halfWidth, halfHeight;
            short[] weights;
            kernelSize = this.propStoreHandle.JoinNode;
            kernelLimit = (int)kernelSize << 8;       // kernelSize*256
            halfWidth = ((int)kernelSize * this.childUserData) >> 1;     // kernelSize*xCoeff*128
            halfHeight = ((int)kernelSize * this.childId) >> 1;       // kernelSize*yCoeff*128
            weights = this.propStoreHandle.ChangeActivity;
            do
            {
                this.lastOutput.FormatResource(ref x, ref y);

                x = (x + this.messageCount) - halfWidth;
                y = (y + this.lastReason) - halfHeight;     // to center the kernel
                // Each channel is seeded with 0x2000, matching the rounding used in the weight
                // products.
                weightsa[0] = weightsa[1] = weightsa[2] = weightsa[3] = 0x2000;
                int srcY = y >> 8;
                int yWeightIndex = ((reasonEnabled - 1 - (y & 255)) * this.rootPath) >> 8;
                int weightSum = 0;
                int srcX = x >> 8;
                int xWeightIndex = ((reasonEnabled - 1 - (x & 255)) * this.colorMap) >> 8;
                int xWeightStart = xWeightIndex;
                // Index for the first tap, at the window's bottom-left source pixel, with the row
                // flipped.
                node = this.JoinXmlFile(srcX, (this.dataCount - srcY) - 1);

                int column = srcX;
                int row = srcY;
                while (true)
                {
                    int yWeight = weights[yWeightIndex];
                    xWeightIndex = xWeightStart;
                    while (true)
                    {
                        int weight = ((yWeight * weights[xWeightIndex]) + 0x2000) >> this.managerDisposed;
                        // Palette entry node occupies bytes node * 4 to node * 4 + 3. The first
                        // three become the red, green and blue bytes of the output, and the fourth
                        // becomes alpha.
                        weightsa[0] += (this.propStoreToken[node * 4] * weight);
                        weightsa[1] += (this.propStoreToken[node * 4 + 1] * weight);
                        weightsa[2] += (this.propStoreToken[node * 4 + 2] * weight);
                        weightsa[3] += (this.propStoreToken[node * 4 + 3] * weight);
                        weightSum += weight;

                        xWeightIndex = xWeightIndex + this.colorMap;

                        // horizontal

                        if (xWeightIndex >= kernelLimit)
                        {
                            break;
                        }
                        column++;
                        // Moves one source column right. Out-of-range columns and rows are clamped
                        // by the subclass's JoinXmlFile, not here.
                        node = this.JoinXmlFile(column, (this.dataCount - row - 1));
                    }

                    yWeightIndex = yWeightIndex + this.rootPath;

                    // vertical
                    if (yWeightIndex >= kernelLimit)
                    {
                        break;
                    }
                    // Each new kernel row restarts at srcX and moves one source row along.
                    column = srcX;
                    row++;
                    node = this.JoinXmlFile(column, (this.dataCount - row - 1));
                }

                // A weightSum of 0 throws DivideByZeroException here.
                weightsa[0] /= weightSum;
                weightsa[1] /= weightSum;
                weightsa[2] /= weightSum;
                weightsa[3] /= weightSum;

                if (weightsa[0] < 0)
                {
                    weightsa[0] = 0;
                }
                if (weightsa[1] < 0)
                {
                    weightsa[1] = 0;
                }
                if (weightsa[2] < 0)
                {
                    weightsa[2] = 0;
                }
                if (weightsa[3] < 0)
                {
                    weightsa[3] = 0;
                }
                // Alpha is clamped before opacity is applied, so (a * opacity + 255) >> 8 stays in
                // 0..255. Example: a 255 and opacity 255 give 65280 >> 8 = 255, while a 0 gives
                // 255 >> 8 = 0.
                if (weightsa[3] > 255)
                {
                    weightsa[3] = 255;
                }
                // apply drawing opacity
                weightsa[3] = (weightsa[3] * this.generatorInstance + 255) >> 8;

                if (weightsa[0] > 255)
                {
                    weightsa[0] = 255;
                }
                if (weightsa[1] > 255)
                {
                    weightsa[1] = 255;
                }
                if (weightsa[2] > 255)
                {
                    weightsa[2] = 255;
                }
                // After the clamps every channel fits in a byte, so the shifts place them without
                // overlap. Example: channels 10, 20, 30 with alpha 255 give 0xFF0A141E.
                output[index] = (weightsa[3] << 24) | (weightsa[0] << 16) | (weightsa[1] << 8) | (weightsa[2]);
                index++;

                this.lastOutput = MethodEventArgs.LoadView(this.lastOutput);
                count--;

            } while (count > 0);
        }
    }

    /// <summary>
    /// Shared state for every sampler: the source image, the transform walked pixel by pixel, the
    /// drawing opacity and the half-pixel offsets.
    /// </summary>
    internal class VectorConverter
    {
        /// <summary>
        /// One source pixel in 8.8 fixed point.
        /// </summary>
        protected const int reasonEnabled = 256;
        //This is kind of fixed point base
        protected const int rootData = 8;
        /// <summary>
        /// Mask that keeps only the 8 fractional bits of a fixed-point coordinate.
        /// </summary>
        protected const int nextLock = 255;
        protected MethodEventArgs lastOutput;
        protected PdfVisualImage childOutput;
        protected int messageCount, lastReason;
        protected double currentHandler, fontLength;
        /// <summary>
        /// Bytes per pixel in MenuSettings offsets (4 there); the other constructors set it to 1.
        /// </summary>
        protected int wrapperAvailable;
        protected byte generatorInstance;

        internal VectorConverter(PdfVisualImage image,
            MethodEventArgs transform, byte opacity)
        {
            this.childOutput = image;
            this.lastOutput = transform;
            this.generatorInstance = opacity;
            // 0.5 is added to the start coordinates passed to PrintResource so sampling begins at
            // pixel centres. messageCount and lastReason are 1 << 7 = 128, half a pixel in 8.8,
            // and are subtracted after FormatResource.
            this.currentHandler = this.fontLength = 0.5;
            this.messageCount = this.lastReason = 1 << (rootData - 1);
        }

        /// <summary>
        /// Exposes the transform; every FormatMenu overwrites it with LoadView as it steps, so it
        /// is read back advanced after a call.
        /// </summary>
        internal MethodEventArgs TestCommand
        {
            get
            {
                return (this.lastOutput);
            }
            set
            {
                this.lastOutput = value;
            }
        }

        internal PdfVisualImage QuoteDialog
        {
            get
            {
                return (this.childOutput);
            }
        }

        internal virtual void ReplaceFunction()
        {
        }

        /// <summary>
        /// No-op in the base class, so a plain VectorConverter writes nothing into output.
        /// </summary>
        internal virtual void FormatMenu(int[] output, int index, int x, int y, int count)
        {
        }
    }

    /// <summary>
    /// Bilinear sampler for palette indices packed at 1, 2 or 4 bits per pixel. JoinXmlFile does no
    /// clamping because QueueOptions.FormatMenu clamps coordinates before calling it.
    /// </summary>
    internal class DeploymentProvider : QueueOptions
    {
        int bitMask;
        int pixelsPerByte;
        int stride;
        int bitsPerComponent;

        internal DeploymentProvider(PdfVisualImage image, MethodEventArgs transform,
            byte[] palette, byte opacity)
            : base(image, transform, palette, opacity)
        {
            wrapperAvailable = 1;
            this.bitsPerComponent = image.BitsPerComponent;
            this.pixelsPerByte = 8 / this.bitsPerComponent;
            switch (this.bitsPerComponent)
            {
                case 1:
                    this.bitMask = 1;
                    // Same stride rule as ConditionTable, taken from image.Width: width 10 at 4
                    // bits gives (10 + 1) / 2 = 5 bytes.
                    this.stride = (image.Width + 7) / 8;
                    break;
                case 2:
                    this.bitMask = 3;
                    this.stride = (image.Width + 3) / 4;
                    break;
                case 4:
                    this.bitMask = 15;
                    this.stride = (image.Width + 1) / 2;
                    break;
                default:
                    this.bitMask = 255;
                    break;
            }
        }

        internal override int JoinXmlFile(int x, int y)
        {
            // The strip is looked up again on every call rather than cached in a field.
            byte[] ogs = (this.childOutput.ImageStream as PdfImageStream).Strips[0];
            int offset = y * this.stride + x / this.pixelsPerByte;
            int b = (x % this.pixelsPerByte);
            int shift = (pixelsPerByte - 1 - b) * this.bitsPerComponent;

            return ((ogs[offset] >> shift) & this.bitMask);
        }
    }

    /// <summary>
    /// Bilinear sampler for one byte per pixel, using image.Palette as the 4-byte-per-entry
    /// palette.
    /// </summary>
    internal class TextFileInvoker : QueueOptions
    // Image data format: 8bpp indexed (1 byte of data per pixel)
    {
        internal TextFileInvoker(PdfVisualImage image, MethodEventArgs transform, byte opacity)
            : base(image, transform, image.Palette, opacity)
        {
            wrapperAvailable = 1;
        }


        internal override int JoinXmlFile(int x, int y)
        {
            // Rows are assumed to be exactly Width bytes with no padding, and coordinates are used
            // without clamping.
            return ((this.childOutput.ImageStream as PdfImageStream).Strips[0][y * this.childOutput.Width + x]);
        }
    }

    /// <summary>
    /// Bilinear sampler: each output pixel blends the palette entries of the 2 x 2 source pixels
    /// around the sample point. Subclasses supply the palette index through JoinXmlFile.
    /// </summary>
    internal class QueueOptions : VectorConverter
    // The generic "interp" algorithm, 32bpp (kernel as each output pixel is calculated from 4 input pixels)
    {
        private byte[] palette;

        internal QueueOptions(PdfVisualImage image,
            MethodEventArgs transform, byte[] palette, byte opacity)
            : base(image, transform, opacity)
        {
            wrapperAvailable = 1;
            this.palette = palette;
        }

        internal virtual int JoinXmlFile(int x, int y)
        {
            return (0);
        }

        internal override void FormatMenu(int[] output, int index,
            int x, int y, int count)
        {
            // Each output pixel is read from FormatResource and shifted back half a pixel, then
            // split into a whole-pixel part and a fractional part. The four clamped neighbours are
            // weighted and the channels are packed into ARGB.
            this.lastOutput.PrintResource(x + this.currentHandler, y + this.fontLength,
                count);

            int xmax = this.childOutput.Width;
            int ymax = this.childOutput.Height;
            int[] weightsa = new int[4];
            int paletteIndex;
            int weight;
            do
            {
                int fracX = 0;
                int fracY = 0;
                // Both coordinates are zeroed first and then filled by reference, so they hold 8.8
                // fixed-point source positions.
                this.lastOutput.FormatResource(ref fracX, ref fracY);
                fracX -= this.messageCount;
                fracY -= this.lastReason;
                int srcX = fracX >> 8;
                int srcY = fracY >> 8;
                // Seeds each channel with 1 << 15, half of the final 1 << 16 divisor, so the shift
                // at the end rounds to the nearest value.
                weightsa[0] = weightsa[1] = weightsa[2] = weightsa[3] = 1 << (rootData - 1 + rootData);
                // After this mask only the 0..255 position inside the pixel remains; srcX and srcY
                // already hold the whole part.
                fracX &= nextLock;  // just leaving the relative pixel position
                fracY &= nextLock; // just leaving the relative pixel position
                int ptrx = srcX;
                if (ptrx < 0)
                {
                    ptrx = 0;
                }
                if (ptrx >= xmax)
                {
                    ptrx = xmax - 1;
                }
                int ptry = srcY;
                if (ptry < 0)
                {
                    ptry = 0;
                }
                if (ptry >= ymax)
                {
                    ptry = ymax - 1;
                }
                // Rows are flipped with Height - ptry - 1, so ptry counts up from the bottom of
                // the stored data.
                paletteIndex = this.JoinXmlFile(ptrx,
                    (this.childOutput.Height - ptry - 1));
                // The four weights always add up to 65536. Example: fracX 64 and fracY 128 give
                // 192 * 128 = 24576, 64 * 128 = 8192, 24576 and 8192.
                weight = ((reasonEnabled - fracX) * (reasonEnabled - fracY));
                weightsa[0] += weight * this.palette[4 * paletteIndex + 0];
                weightsa[1] += weight * this.palette[4 * paletteIndex + 1];
                weightsa[2] += weight * this.palette[4 * paletteIndex + 2];
                weightsa[3] += weight * this.palette[4 * paletteIndex + 3];
                // At the right edge the neighbour is clamped to the same last column, so the edge
                // pixel carries both weights.
                ptrx = srcX + 1;

                // snap to the next line of x:
                if (ptrx < 0)
                {
                    ptrx = 0;
                }
                if (ptrx >= xmax)
                {
                    ptrx = xmax - 1;
                }
                paletteIndex = this.JoinXmlFile(ptrx,
                    (this.childOutput.Height - ptry - 1));
                weight = fracX * (reasonEnabled - fracY);
                weightsa[0] += (weight * this.palette[4 * paletteIndex + 0]);
                weightsa[1] += (weight * this.palette[4 * paletteIndex + 1]);
                weightsa[2] += (weight * this.palette[4 * paletteIndex + 2]);
                weightsa[3] += (weight * this.palette[4 * paletteIndex + 3]);

                ptrx = srcX;
                if (ptrx < 0)
                {
                    ptrx = 0;
                }
                if (ptrx >= xmax)
                {
                    ptrx = xmax - 1;
                }
                ptry = srcY + 1;

                // snap to the next line of y:
                if (ptry < 0)
                {
                    ptry = 0;
                }
                if (ptry >= ymax)
                {
                    ptry = ymax - 1;
                }

                // snap to the next line of y:
                if (ptry >= ymax)
                {
                    ptry = ymax - 1;
                }
                // The lower-left neighbour also uses the clamped next row, so at the last row both
                // row taps read the same data.
                paletteIndex = this.JoinXmlFile(ptrx, (this.childOutput.Height - ptry - 1));
                weight = ((reasonEnabled - fracX) * fracY);
                weightsa[0] += (weight * this.palette[4 * paletteIndex + 0]);
                weightsa[1] += (weight * this.palette[4 * paletteIndex + 1]);
                weightsa[2] += (weight * this.palette[4 * paletteIndex + 2]);
                weightsa[3] += (weight * this.palette[4 * paletteIndex + 3]);

                ptrx = srcX + 1;

                // snap to the next line of x:
                if (ptrx < 0)
                {
                    ptrx = 0;
                }
                if (ptrx >= xmax)
                {
                    ptrx = xmax - 1;
                }

                paletteIndex = this.JoinXmlFile(ptrx, (this.childOutput.Height - ptry - 1));
                weight = (fracX * fracY);
                weightsa[0] += (weight * this.palette[4 * paletteIndex + 0]);
                weightsa[1] += (weight * this.palette[4 * paletteIndex + 1]);
                weightsa[2] += (weight * this.palette[4 * paletteIndex + 2]);
                weightsa[3] += (weight * this.palette[4 * paletteIndex + 3]);

                // The shift by 16 removes the weight scale from each channel. Alpha is (255 + a *
                // opacity) >> 8, so a 255 and opacity 128 give (255 + 32640) >> 8 = 128.
                output[index] =
                    (int)(0xff000000 & ((((255 + ((weightsa[3] >> (rootData + rootData)) * this.generatorInstance)) >> 8) << 24)) |
                    (0x00ff0000 & ((weightsa[0] >> (rootData + rootData)) << 16)) |
                    (0x0000ff00 & ((weightsa[1] >> (rootData + rootData)) << 8)) |
                    (0x000000ff & (weightsa[2] >> (rootData + rootData))));
                index++;

                this.lastOutput = MethodEventArgs.LoadView(this.lastOutput);
                count--;

            } while (count > 0);
        }
    }

    /// <summary>
    /// Bilinear sampler for 4-byte pixels that carry their own alpha. It can also replace the
    /// result's alpha with the output of a second sampler.
    /// </summary>
    internal class MenuSettings : VectorConverter
    // Resize image with alpha support using bilinear interpolation
    // Image format: 32bpp
    {
        private VectorConverter alphaSource;

        internal MenuSettings(PdfVisualImage image,
            MethodEventArgs transform, byte opacity, VectorConverter alphaSource)
            : base(image, transform, opacity)
        {
            // Four bytes per pixel: three colour bytes followed by alpha at offset + 3.
            wrapperAvailable = 4;
            this.alphaSource = alphaSource;
        }

        internal override void FormatMenu(int[] output, int index,
            int x, int y, int count)
        {
            this.lastOutput.PrintResource(x + this.currentHandler, y + this.fontLength,
                count);
            byte[] ogs = (this.childOutput.ImageStream as PdfImageStream).Strips[0];
            int xmax = this.childOutput.Width;
            int ymax = this.childOutput.Height;
            int[] weightsa = new int[4];
            int offset, start = index;
            // One mask value per output pixel. The alpha source fills it for the same start and
            // count before the main loop runs.
            int[] alphaMask = new int[count];
            if (this.alphaSource != null)
            {
                this.alphaSource.FormatMenu(alphaMask, 0,
                    x, y, count);
            }
            do
            {
                int rectx = 0;
                int recty = 0;

                this.lastOutput.FormatResource(ref rectx, ref recty);
                rectx = rectx - this.messageCount;
                recty = recty - this.lastReason;
                int srcX = rectx >> 8;
                int srcY = recty >> 8;
                weightsa[0] = weightsa[1] = weightsa[2] = weightsa[3] = 1 << (rootData - 1 + rootData);

                rectx = rectx & nextLock;  // just leaving the relative pixel position
                recty = recty & nextLock; // just leaving the relative pixel position
                int ptrx = srcX;
                if (ptrx < 0)
                {
                    ptrx = 0;
                }
                if (ptrx >= xmax)
                {
                    ptrx = xmax - 1;
                }

                int ptry = srcY;
                if (ptry < 0)
                {
                    ptry = 0;
                }
                if (ptry >= ymax)
                {
                    ptry = ymax - 1;
                }
                // Byte offset of a pixel with its row flipped. Example: Height 10, Width 8, ptry 0
                // and ptrx 2 give ((9 * 8) + 2) * 4 = 296.
                offset = ((((this.childOutput.Height - ptry - 1) * xmax) + ptrx) * wrapperAvailable);
                int intensityAlpha;
                intensityAlpha = (reasonEnabled - rectx) * (reasonEnabled - recty);
                // A neighbour whose alpha byte is 0 adds 255 to each colour channel and nothing to
                // alpha, so transparent pixels pull the blend toward white instead of toward their
                // stored colour bytes.
                if (ogs[offset + 3] == 0)
                {
                    weightsa[0] += intensityAlpha * nextLock;
                    weightsa[1] += intensityAlpha * nextLock;
                    weightsa[2] += intensityAlpha * nextLock;
                }
                else
                {
                    // offset advances through the three colour bytes, and the fourth byte read is
                    // alpha.
                    weightsa[0] += intensityAlpha * ogs[offset++];
                    weightsa[1] += intensityAlpha * ogs[offset++];
                    weightsa[2] += intensityAlpha * ogs[offset++];
                    weightsa[3] += intensityAlpha * ogs[offset];
                }

                // snap to the next line of x:
                ptrx = srcX + 1;
                if (ptrx < 0)
                {
                    ptrx = 0;
                }
                if (ptrx >= xmax)
                {
                    ptrx = xmax - 1;
                }
                offset = ((((this.childOutput.Height - ptry - 1) * xmax) + ptrx) * wrapperAvailable);
                intensityAlpha = rectx * (reasonEnabled - recty);
                if (ogs[offset + 3] == 0)
                {
                    weightsa[0] += (intensityAlpha * nextLock);
                    weightsa[1] += (intensityAlpha * nextLock);
                    weightsa[2] += (intensityAlpha * nextLock);
                }
                else
                {
                    weightsa[0] += intensityAlpha * ogs[offset++];
                    weightsa[1] += intensityAlpha * ogs[offset++];
                    weightsa[2] += intensityAlpha * ogs[offset++];
                    weightsa[3] += intensityAlpha * ogs[offset];
                }

                ptrx = srcX;
                if (ptrx < 0)
                {
                    ptrx = 0;
                }
                if (ptrx >= xmax)
                {
                    ptrx = xmax - 1;
                }
                ptry = srcY + 1;
                if (ptry < 0)
                {
                    ptry = 0;
                }
                if (ptry >= ymax)
                {
                    ptry = ymax - 1;
                }
                if (ptry >= ymax)
                {
                    ptry = ymax - 1;
                }
                offset = ((((this.childOutput.Height - ptry - 1) * xmax) + ptrx) * wrapperAvailable);
                intensityAlpha = (reasonEnabled - rectx) * (recty);
                if (ogs[offset + 3] == 0)
                {
                    weightsa[0] += (intensityAlpha * nextLock);
                    weightsa[1] += (intensityAlpha * nextLock);
                    weightsa[2] += (intensityAlpha * nextLock);
                }
                else
                {
                    weightsa[0] += intensityAlpha * ogs[offset++];
                    weightsa[1] += intensityAlpha * ogs[offset++];
                    weightsa[2] += intensityAlpha * ogs[offset++];
                    weightsa[3] += intensityAlpha * ogs[offset];
                }

                ptrx = srcX + 1;
                if (ptrx < 0)
                {
                    ptrx = 0;
                }
                if (ptrx >= xmax)
                {
                    ptrx = xmax - 1;
                }
                offset = ((((this.childOutput.Height - ptry - 1) * xmax) + ptrx) * wrapperAvailable);
                intensityAlpha = rectx * recty;
                if (ogs[offset + 3] == 0)
                {
                    weightsa[0] += (intensityAlpha * nextLock);
                    weightsa[1] += (intensityAlpha * nextLock);
                    weightsa[2] += intensityAlpha * nextLock;
                }
                else
                {
                    weightsa[0] += (intensityAlpha * ogs[offset++]);
                    weightsa[1] += (intensityAlpha * ogs[offset++]);
                    weightsa[2] += (intensityAlpha * ogs[offset++]);
                    weightsa[3] += (intensityAlpha * ogs[offset]);
                }

                // Alpha is (a >> 16) * opacity / 255 with integer division, so a 255 and opacity
                // 128 give 128.
                output[index] =
                    (int)(0xff000000 &
                    ((((weightsa[3] >> (rootData + rootData)) * this.generatorInstance / 255) << 24)) |
                    (0x00ff0000 & ((weightsa[0] >> (rootData + rootData)) << 16)) |
                    (0x0000ff00 & ((weightsa[1] >> (rootData + rootData)) << 8)) |
                    (0x000000ff & (weightsa[2] >> (rootData + rootData))));
                index++;

                this.lastOutput = MethodEventArgs.LoadView(this.lastOutput);
                count--;

            } while (count > 0);
            // applies the alpha mask to the alpha channel of the result
            if (this.alphaSource != null)
            {
                // Only alpha is replaced: the low byte of each mask value is scaled by opacity as
                // (m * opacity + 255) >> 8. Example: m 128 and opacity 255 give 32895 >> 8 = 128,
                // and the colour bytes are kept.
                for (int k = 0; k < alphaMask.Length; ++k)
                {
                    output[start + k] =
                        (int)((output[start + k] & 0x00ffffff) |
                        (0xff000000 & (((((alphaMask[k] & 0xff) * this.generatorInstance) + 255) >> 8) << 24)));
                }
            }
        }
    }
}

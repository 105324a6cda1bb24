/*
 * Implements an 8-bit, one-byte-per-pixel surface whose pixels sit in a flat row-major array
 * covering Bounds, and uses it mainly as a coverage mask. Every constructor goes through
 * AllocatePartition, which sizes the array and sets Bounds together. The mask operations trim the
 * mask to a sub-rectangle or grow it with opaque 255 padding. They also combine two masks by
 * multiplying coverage or by a saturating sum, and rescale or remap every byte. The same bytes can
 * be written out raw or compressed with Deflate or LZW, and the Bitmap and MaskBitmap accessors
 * expose the array itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.PdfFunctions;
using MivaFen.Render;
using MivaFen.Render.Win;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Class which represents alpha channel buffer.
    /// </summary>
    public class PdfGray8RenderingSurface : PdfByteRenderingSurface, IMaskRenderingSurface
    {

        #region [  Initialization methods  ]

        /// <summary>
        /// Initializes a new instance of the PdfGray8RenderingSurface class.
        /// </summary>
        public PdfGray8RenderingSurface()
        {
            // The default surface is empty: a zero-length array with Bounds collapsed at the
            // origin.
            this.AllocatePartition(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the PdfGray8RenderingSurface class.
        /// </summary>
        public PdfGray8RenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            // The four-argument constructor does not touch the alpha flag, so only this overload
            // explicitly marks the surface as having no alpha channel.
            this.hasAlphaChannel = false;
        }

        public PdfGray8RenderingSurface(int x, int y, int width, int height)
        {
            this.AllocatePartition(x, y, width, height);
        }
        #endregion

        #region [  Internal methods  ]

        /// <summary>
        /// Allocates one byte per pixel and places the surface at (x, y). For example, x=10, y=20,
        /// width=4, height=3 gives a 12-byte array and Bounds (10, 20, 14, 23).
        /// </summary>
        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            this.bitmap = new byte[width * height];
            this.channelCount = 1;
            this.type = PdfRenderingSurfaceType.Gray8;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }


        /// <summary>
        /// Replaces any previous wrappers with count new ViewQueue instances, each bound to this
        /// surface.
        /// </summary>
        internal override void OpenRegistry(int count)
        {
            this.wrapperMap = new ViewQueue[count];

            for (int i = 0; i < count; i++)
            {
                this.wrapperMap[i] = new ViewQueue(this);
            }
        }

        /// <summary>
        /// This surface needs no extra preparation here, so the override is empty.
        /// </summary>
        internal override void BatchBuildDatabase()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The copy writes two bytes per target pixel: the gray value at the even index and 255
            // at the odd one. The source rectangle must lie inside Bounds. With Bounds starting at
            // (10, 20) and Width 4, asking for x=11, y=21 reads source index (21-20)*4 + (11-10) =
            // 5 into target bytes 0 and 1.
            ClientFactory graySurface = new ClientFactory(x, y, width, height);

            if (copyData)
            {
                byte[] grayBitmap = graySurface.Bitmap;

                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        grayBitmap[2 * (j * width + i)] = this.bitmap[(y - this.Bounds.Y1 + j) * this.Width + (x - this.Bounds.X1) + i];
                        grayBitmap[2 * (j * width + i) + 1] = 255;
                    }
                }
            }

            return graySurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Alpha is ignored and the colour is reduced to a plain average, so r=255, g=0, b=0
            // fills every byte with 85.
            byte val = (byte)((r + g + b) / 3);
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = val;
            }
        }

        /// <summary>
        /// Reports whether the existing array can hold width*height bytes; nothing is reallocated.
        /// </summary>
        internal override bool IncreaseSelection(int width, int height)
        {
            return this.bitmap.Length >= width * height;
        }

        internal override void OrderEditor(Stream stream)
        {
            // Writes the raw pixels row by row with no header or compression.
            stream.Write(this.bitmap, 0, this.Width * this.Height);
        }

        #endregion

        #region [  IPdfMaskRenderingSurface methods  ]

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object MaskBitmap
        {
            get
            {
                return this.bitmap;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox MaskBounds
        {
            get
            {
                return this.Bounds;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Extract(BoundingBox extractBounds)
        {
            // When the requested rectangle equals Bounds, the same instance is returned rather
            // than a copy.
            if (extractBounds.X1 == this.Bounds.X1 && extractBounds.Y1 == this.Bounds.Y1)
            {
                if (extractBounds.X2 == this.Bounds.X2 && extractBounds.Y2 == this.Bounds.Y2)
                {
                    return this;
                }
            }

            PdfGray8RenderingSurface maskBuffer = new PdfGray8RenderingSurface(extractBounds.Width, extractBounds.Height);
            // The constructor placed the new surface at the origin; this moves it to the requested
            // rectangle.
            maskBuffer.Bounds = extractBounds;

            // Despite the names, lineLength is the number of rows and sourceLineLength the bytes
            // per row. extractBounds must lie inside Bounds. With Bounds (0,0,10,10) and extract
            // (2,3,6,5), row 0 copies 4 bytes from source offset 3*10 + 2 = 32.
            int lineLength = extractBounds.Height;
            int sourceLineLength = extractBounds.Width;
            int offset = (extractBounds.Y1 - this.Bounds.Y1);

            for (int i = 0; i < lineLength; i++)
            {
                Buffer.BlockCopy(this.bitmap, (i + offset) * this.Bounds.Width + extractBounds.X1 - this.Bounds.X1, maskBuffer.bitmap, i * sourceLineLength, sourceLineLength);
            }

            return maskBuffer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Expand(BoundingBox expandBounds)
        {
            // Same-bounds requests return this instance unchanged.
            if (expandBounds.X1 == this.Bounds.X1 && expandBounds.Y1 == this.Bounds.Y1)
            {
                if (expandBounds.X2 == this.Bounds.X2 && expandBounds.Y2 == this.Bounds.Y2)
                {
                    return this;
                }
            }

            PdfGray8RenderingSurface maskBuffer = new PdfGray8RenderingSurface(expandBounds.Width, expandBounds.Height);
            maskBuffer.Bounds = expandBounds;

            // Area outside the old bounds is filled with 255 so it stays fully uncovered-free
            // (opaque) and does not mask anything after expansion.
            for (int i = 0; i < maskBuffer.bitmap.Length; i++)
            {
                maskBuffer.bitmap[i] = 0xFF;
            }

            int sourceLineLength = this.Bounds.Width;
            int lineLength = this.Bounds.Height;

            for (int i = 0; i < lineLength; i++)
            {
                // expandBounds must contain Bounds. With Bounds (2,2,4,4) inside expandBounds
                // (0,0,5,5), row 0 lands at 2*5 + 2 = 12 and row 1 at 17.
                int destAddress = (this.Bounds.Y1 - maskBuffer.Bounds.Y1) * maskBuffer.Width + (this.Bounds.X1 - maskBuffer.Bounds.X1) + (i * maskBuffer.Width);

                Buffer.BlockCopy(this.bitmap, i * sourceLineLength, maskBuffer.Bitmap, destAddress, sourceLineLength);
            }

            return maskBuffer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
        {
            // Copies this mask first, so pixels outside mergeBounds keep their own values and this
            // surface itself is left unchanged.
            PdfGray8RenderingSurface mergedMask = new PdfGray8RenderingSurface(this.Bounds.Width, this.Bounds.Height);
            mergedMask.Bounds = this.Bounds;
            Buffer.BlockCopy(this.bitmap, 0, mergedMask.bitmap, 0, mergedMask.bitmap.Length);
            return this.Merge(topMask, mergedMask, mergeBounds);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
        {
            // Combines coverage inside mergeBounds only. mergeBounds must lie within both this and
            // topMask. mergedMask is indexed with this surface's width and offsets, so it must
            // share this surface's bounds. Both arguments are cast, so any other mask type throws
            // InvalidCastException.
            int lenY = mergeBounds.Height;
            int lenX = mergeBounds.Width;

            PdfGray8RenderingSurface topMask = (PdfGray8RenderingSurface)_topMask;
            PdfGray8RenderingSurface mergedMask = (PdfGray8RenderingSurface)_mergedMask;

            int offsetX = mergeBounds.X1 - this.Bounds.X1;
            int offsetY = mergeBounds.Y1 - this.Bounds.Y1;
            int _width = this.Bounds.Width;

            // Offsets into topMask are computed separately because its bounds can differ from this
            // surface's.
            int toffsetX = mergeBounds.X1 - topMask.Bounds.X1;
            int toffsetY = mergeBounds.Y1 - topMask.Bounds.Y1;
            int twidth = topMask.Width;

            for (int row = 0; row < lenY; row++)
            {
                for (int col = 0; col < lenX; col++)
                {
                    int _row = (row + toffsetY);
                    int _col = (col + toffsetX);

                    int row1 = row + offsetY;
                    int col1 = col + offsetX;

                    // A 0 in either mask gives 0, and a 255 in one returns the other value
                    // exactly. Only partial-by-partial pairs take the multiply path.
                    if (this.bitmap[row1 * _width + col1] == 0 || topMask.bitmap[_row * twidth + _col] == 0)
                    {
                        mergedMask.Bitmap[row1 * _width + col1] = 0;
                    }
                    else if (this.bitmap[row1 * _width + col1] == 255)
                    {
                        mergedMask.Bitmap[row1 * _width + col1] = topMask.bitmap[_row * twidth + _col];
                    }
                    else
                    {
                        if (topMask.bitmap[_row * twidth + _col] == 255)
                        {
                            mergedMask.Bitmap[row1 * _width + col1] = this.bitmap[row1 * _width + col1];
                        }
                        else
                        {
                            // Adding 255 before the shift approximates v1*v2/255. For example, 128
                            // and 128 give (255 + 16384) >> 8 = 64.
                            mergedMask.Bitmap[row1 * _width + col1] = (byte)((255 + this.bitmap[row1 * _width + col1] * topMask.bitmap[_row * twidth + _col]) >> 8);
                        }
                    }
                }
            }

            return mergedMask;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
        {
            PdfGray8RenderingSurface mask1 = (PdfGray8RenderingSurface)_mask1;
            PdfGray8RenderingSurface mask2 = (PdfGray8RenderingSurface)_mask2;

            // The result covers both inputs. The new array starts zeroed, so pixels covered by
            // neither mask stay 0. This instance's own pixels are not used.
            BoundingBox unionBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);
            PdfGray8RenderingSurface mergedMask = new PdfGray8RenderingSurface(unionBounds.X1, unionBounds.Y1, unionBounds.Width, unionBounds.Height);

            for (int y = 0; y < mask2.Bounds.Height; y++)
            {
                // mask2 is copied in first; mask1 is then either copied over it or blended with
                // it.
                Buffer.BlockCopy(mask2.Bitmap, y * mask2.Bounds.Width, mergedMask.Bitmap, (y + mask2.Bounds.Y1 - mergedMask.Bounds.Y1) * mergedMask.Bounds.Width +
                    (mask2.Bounds.X1 - mergedMask.Bounds.X1), mask2.Bounds.Width);
            }

            // Only strictly separated bounds skip blending. Where bounds merely touch, blending
            // over the still-zero bytes yields mask1's values, so both paths agree.
            if (mask1.Bounds.X1 > mask2.Bounds.X2 || mask1.Bounds.X2 < mask2.Bounds.X1 || mask1.Bounds.Y1 > mask2.Bounds.Y2 || mask1.Bounds.Y2 < mask2.Bounds.Y1)
            {
                for (int y = 0; y < mask1.Bounds.Height; y++)
                {
                    Buffer.BlockCopy(mask1.Bitmap, y * mask1.Bounds.Width, mergedMask.Bitmap, (y + mask1.Bounds.Y1 - mergedMask.Bounds.Y1) * mergedMask.Bounds.Width +
                        (mask1.Bounds.X1 - mergedMask.Bounds.X1), mask1.Bounds.Width);
                }
            }
            else
            {
                // destAddress starts at mask1's top-left inside the result. Each address then
                // advances by its own surface width per row.
                int destAddress = (mask1.Bounds.Y1 - mergedMask.Bounds.Y1) * mergedMask.Bounds.Width + (mask1.Bounds.X1 - mergedMask.Bounds.X1);
                int sourceAddress = 0;

                for (int y = 0; y < mask1.Bounds.Height; y++)
                {
                    for (int x = 0; x < mask1.Bounds.Width; x++)
                    {
                        // The sum saturates: 255 in either mask wins. Otherwise 200 + 100 clamps
                        // to 255 and 40 + 60 gives 100.
                        if (mergedMask.Bitmap[destAddress + x] == 255 || mask1.Bitmap[sourceAddress + x] == 255)
                        {
                            mergedMask.Bitmap[destAddress + x] = 255;
                        }
                        else
                        {
                            int union = (mergedMask.Bitmap[destAddress + x] + mask1.Bitmap[sourceAddress + x]);
                            if (union > 255)
                            {
                                union = 255;
                            }
                            mergedMask.Bitmap[destAddress + x] = (byte)union;
                        }
                    }
                    destAddress += mergedMask.Bounds.Width;
                    sourceAddress += mask1.Bounds.Width;
                }
            }

            return mergedMask;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
        {
            // Row-major offset relative to an origin. For example, (5,3) with origin (2,1) and
            // width 10 gives 2*10 + 3 = 23.
            return ((y - yOrigin) * width + (x - xOrigin));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] GetMaskLine(int y, int yOrigin)
        {
            // Returns the whole buffer regardless of y, so the caller must compute the row offset
            // itself, for example with GetIndexForPixel.
            return this.bitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Adjust(byte alpha)
        {
            // Full alpha is skipped because the scaling would leave values unchanged. Otherwise
            // each byte becomes about v*alpha/255, so alpha=128 turns 200 into (255 + 25600) >> 8
            // = 100.
            if (alpha != 255)
            {
                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    this.bitmap[i] = (byte)((255 + this.bitmap[i] * alpha) >> 8);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ApplyTransferFunction(PdfFunction transferFunction)
        {
            // The cache is keyed by the original byte, so the function runs at most once per
            // distinct value, which is at most 256 calls however large the surface is.
            Dictionary<byte, byte> cache = new Dictionary<byte, byte>();

            byte originalBrightness;

            double[] sourceComponent = new double[1];

            for (int i = 0; i < this.bitmap.Length; i++)
            {
                if (cache.ContainsKey(this.bitmap[i]))
                {
                    this.bitmap[i] = cache[this.bitmap[i]];
                }
                else
                {
                    originalBrightness = this.bitmap[i];

                    // Bytes are normalized to 0..1 for the function, and the result is scaled back
                    // by 255 and rounded by adding 0.5 before truncation.
                    sourceComponent[0] = this.bitmap[i] / 255.0;

                    double[] destinationComponent = transferFunction.Calculate(sourceComponent);

                    this.bitmap[i] = (byte)((destinationComponent[0] * 255.0f) + 0.5f);

                    cache[originalBrightness] = this.bitmap[i];
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetMaskRenderer()
        {
            // A new SolutionConverter wrapping this surface is created on every call.
            return new SolutionConverter(this);
        }

        internal override int UpdateTemplate()
        {
            // Byte count of the uncompressed data, one byte per pixel, matching what DisposeSymbol
            // writes.
            return this.Bounds.Height * this.Bounds.Width;
        }

        internal override void DisposeSymbol(Stream stream, int[] offsets, int[] byteCounts)
        {
            // Writes the pixels uncompressed in one block; offsets and byteCounts are not
            // consulted.
            int width = this.Bounds.Width;
            int height = this.Bounds.Height;

            byte[] buffer = this.Bitmap;

            stream.Write(buffer, 0, width * height);
        }

        internal override void FindSolution(Stream stream, TiffCompression compression, int[] offsets, int[] byteCounts)
        {
            int width = this.Bounds.Width;
            int height = this.Bounds.Height;

            // Deflate is handled explicitly, and every other compression value falls through to
            // LZW.
            if (compression == TiffCompression.Deflate)
            {
                byte[] buffer = this.Bitmap;

                long startPosition = stream.Position;
                long dataLength;

                dataLength = Filter.FlateEncode(new MemoryStream(buffer), stream);

                // Moves the stream to just past the encoded bytes, using the length FlateEncode
                // reports.
                stream.Position = startPosition + dataLength;
            }
            else
            {
                byte[] buffer = this.Bitmap;
                MemoryStream backingStore = new MemoryStream(buffer);

                // The LZW filter is built from an empty dictionary, so it runs with that filter's
                // defaults.
                LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                lzwFilter.Encode(backingStore, stream);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = this.Bounds.Width;

            // y is a zero-based row inside the surface. Bounds.Width bytes are copied whatever
            // count is passed.
            Buffer.BlockCopy(this.Bitmap, y * width, buffer, offset, width);
        }

        #endregion
    }
}

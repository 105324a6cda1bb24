/*
 * Stores a one-channel 8-bit image without alpha as one byte array per row, one byte per pixel,
 * and also acts as a mask through IMaskRenderingSurface. Row and column indexes are relative to
 * Bounds.Y1 and Bounds.X1, so methods that mix two surfaces turn page coordinates into indexes by
 * subtracting each surface's Bounds. Merge multiplies two masks, where 255 leaves the other value
 * unchanged and 0 forces 0; Union adds with a cap of 255; Expand pads with 255; Extract crops.
 * SortContext, SortCommand and RegisterTreeNode write the rows to a stream, the latter two
 * recording each row's offset and length.
 */
using System;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Blend;
using MivaFen.PdfFunctions;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Provides a grayscale rendering surface used for rendering PDF content.
    /// The 8bpp grayscale color space model treats the image as a single channel containing 8-bit samples with values from 0 for black to 255 for white. Each pixel in the image is represented by one 8-bit unsigned integer value.
    /// </summary>
    public class PdfGray8StripRenderingSurface : PdfStripRenderingSurface<byte>, IMaskRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of PdfGray8StripRenderingSurface.
        /// </summary>
        /// <param name="width">The width in pixels of the rendering surface.</param>
        /// <param name="height">The height in pixels of the rendering surface.</param>
        public PdfGray8StripRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of PdfGray8StripRenderingSurface.
        /// </summary>
        public PdfGray8StripRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// The public constructors call this with a zero origin, so (w, h) equals (0, 0, w, h);
        /// Union passes a real origin here, while Extract and Expand set Bounds after building a
        /// (w, h) surface.
        /// </summary>
        internal PdfGray8StripRenderingSurface(int versionCache, int rootContainer, int containerCache, int cancelEnabled)
            : this(null, versionCache, rootContainer, containerCache, cancelEnabled)
        {
        }

        /// <summary>
        /// pixelSize 1 makes a row's byte index equal its pixel index, which the copies and
        /// GetIndexForPixel below rely on; supplied rows are used as given, without OpenReference.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal PdfGray8StripRenderingSurface(byte[][] versionCache, int rootContainer, int containerCache, int cancelEnabled, int outputList)
            :
            base(versionCache, rootContainer, containerCache, cancelEnabled, outputList)
        {
            this.type = PdfRenderingSurfaceType.Gray8;

            pixelSize = 1;

            if (versionCache == null)
                OpenReference(rootContainer, containerCache, cancelEnabled, outputList);

            hasAlphaChannel = false;
            channelCount = 1;
        }

        internal override void ExtractMethod(int versionCache)
        {
            // One BitmapDictionary per requested slot, each built around this surface; zero yields
            // an empty array.
            this.activeCancel = new BitmapDictionary[versionCache];
            for (int i = 0; i < versionCache; i++)
            {
                activeCancel[i] = new BitmapDictionary(this);
            }
        }

        internal override void OpenReference(int versionCache, int rootContainer, int containerCache, int cancelEnabled)
        {
            base.OpenReference(versionCache, rootContainer, containerCache, cancelEnabled);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // There is no alpha channel, so a is ignored and only the integer mean of r, g and b
            // is stored: (255, 128, 0) gives 127.
            byte v = (byte)((r + g + b) / 3);
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    line[i] = v;
                }
            }
        }

        public override void SetColorForOpaquePixels(Int32 argb)
        {
        }

        internal override void AttachDatabase()
        {
        }

        internal override bool SearchView(int versionCache, int rootContainer)
        {
            byte[][] bmp = Bitmap;
            // Needs at least rootContainer rows and a first row of at least versionCache bytes: a
            // 64-byte row passes for 64 and fails for 65.
            return (bmp.Length >= rootContainer) && !(bmp[0].Length < versionCache*pixelSize);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The result is a LineSite, two bytes per pixel, not a surface of this type. Each
            // copied gray byte goes to the even slot and 255 to the odd alpha slot, so copied
            // pixels are opaque; with Bounds.X1 = 10 and x = 12, pixel j = 0 reads source column
            // 2.
            LineSite surface = new LineSite(x, y, width, height);

            if (copyData)
            {
                byte[][] sourceBmp = Bitmap;
                byte[][] newBmp = surface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    byte[] sourceLine = sourceBmp[y - Bounds.Y1 + i];
                    byte[] newLine = newBmp[i];

                    for (int j = 0; j < width; j ++)
                    {
                        newLine[2 * j] = sourceLine[(x - Bounds.X1) + j];
                        newLine[2 * j + 1] = 255;
                    }
                }
            }

            return surface;
        }

        internal override void SortContext(Stream versionCache)
        {
            // Writes Width bytes of each of the Height rows back to back, recording no row
            // offsets.
            byte[][] locateCommand = Bitmap;
            int head = Width;
            for (int i = 0; i < Height; i++)
            {
                versionCache.Write(locateCommand[i], 0, head);
            }
        }

#region IMaskRenderingSurface
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public object MaskBitmap
        {
            get { return Bitmap; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public BoundingBox MaskBounds
        {
            get { return Bounds; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Extract(BoundingBox extractBounds)
        {
            // When the boxes match, the surface itself is returned, not a copy. Otherwise
            // extractBounds must lie inside Bounds: with Bounds at (0, 0) and extractBounds at (5,
            // 3), row y is read from source row y + 3 starting at byte 5.
            if ((extractBounds.X1 == Bounds.X1) && (extractBounds.Y1 == Bounds.Y1) &&
                (extractBounds.X2 == Bounds.X2) && (extractBounds.Y2 == Bounds.Y2))
            {
                return this;
            }
            else
            {
                PdfGray8StripRenderingSurface maskCopy = new PdfGray8StripRenderingSurface(extractBounds.Width, extractBounds.Height);
                maskCopy.Bounds = extractBounds;

                int h = extractBounds.Height;
                int w = extractBounds.Width;
                int yOffset = extractBounds.Y1 - Bounds.Y1;

                byte[][] bmpSrc = Bitmap;
                byte[][] bmpDst = maskCopy.Bitmap;

                for (int y = 0; y < h; y++)
                {
                    Buffer.BlockCopy(bmpSrc[y + yOffset], extractBounds.X1 - Bounds.X1, bmpDst[y], 0, w);
                }

                return maskCopy;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Expand(BoundingBox expandBounds)
        {
            // Equal bounds again return this surface itself.
            if ((expandBounds.X1 == Bounds.X1) && (expandBounds.Y1 == Bounds.Y1) &&
                (expandBounds.X2 == Bounds.X2) && (expandBounds.Y2 == Bounds.Y2))
            {
                return this;
            }
            else
            {
                PdfGray8StripRenderingSurface maskCopy = new PdfGray8StripRenderingSurface(expandBounds.Width, expandBounds.Height);
                maskCopy.Bounds = expandBounds;

                byte[][] bmpDst = maskCopy.Bitmap;

                // Every byte starts at 255 so the padding outside the old bounds leaves a mask
                // merged with it unchanged, since Merge passes the other value through where one
                // side is 255.
                for (int y = 0; y < bmpDst.Length; y++)
                {
                    for (int x = 0; x < bmpDst[y].Length; x++)
                    {
                        bmpDst[y][x] = 255;
                    }
                }

                int w = Bounds.Width;
                int h = Bounds.Height;
                byte[][] bmpSrc = Bitmap;

                // expandBounds must contain Bounds; each old row lands at its page position, so
                // Bounds.X1 = 10 inside expandBounds.X1 = 4 places it at byte 6.
                for (int y = 0; y < h; y++)
                {
                    Buffer.BlockCopy(bmpSrc[y], 0, bmpDst[y + Bounds.Y1 - maskCopy.Bounds.Y1], Bounds.X1 - maskCopy.Bounds.X1, w);
                }

                return maskCopy;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
        {
            // Works on a copy with the same Bounds and passes it as the destination, so this
            // surface stays unchanged and the destination offsets in the three-argument form line
            // up with the copy.
            PdfGray8StripRenderingSurface newMask = new PdfGray8StripRenderingSurface(Bounds.Width, Bounds.Height);
            newMask.Bounds = Bounds;

            byte[][] bmpSrc = Bitmap;
            byte[][] bmpDst = newMask.Bitmap;

            for (int y = 0; y < Height; y++)
            {
                Buffer.BlockCopy(bmpSrc[y], 0, bmpDst[y], 0, Width);
            }

            return Merge(topMask, newMask, mergeBounds);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
        {
            // mergeBounds must lie inside this surface and inside topMask. Source and destination
            // are both indexed through this surface's Bounds, so mergedMask must share them, as
            // the two-argument Merge ensures. Both masks are cast, so any other
            // IMaskRenderingSurface type throws InvalidCastException.
            int h = mergeBounds.Height;
            int w = mergeBounds.Width;

            PdfGray8StripRenderingSurface topMask = (PdfGray8StripRenderingSurface)_topMask;
            PdfGray8StripRenderingSurface mergedMask = (PdfGray8StripRenderingSurface)_mergedMask;

            int mergedMaskXOffset = mergeBounds.X1 - Bounds.X1;
            int mergedMaskYOffset = mergeBounds.Y1 - Bounds.Y1;
            int mergedMaskWidth = Bounds.Width;

            int topMaskXOffset = mergeBounds.X1 - topMask.Bounds.X1;
            int topMaskYOffset = mergeBounds.Y1 - topMask.Bounds.Y1;
            int topMaskWidth = topMask.Width;

            int topMaskX;
            int topMaskY;
            int mergedMaskX;
            int mergedMaskY;

            byte[][] bmpSrc = Bitmap;
            byte[][] bmpTop = topMask.Bitmap;
            byte[][] bmpDst = mergedMask.Bitmap;

            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    topMaskY = y + topMaskYOffset;
                    topMaskX = x + topMaskXOffset;

                    mergedMaskY = y + mergedMaskYOffset;
                    mergedMaskX = x + mergedMaskXOffset;

                    // 0 in either input gives 0 and 255 in one passes the other through, so only
                    // two partial values reach the multiply.
                    if ((bmpSrc[mergedMaskY][mergedMaskX] == 0) || (bmpTop[topMaskY][topMaskX] == 0))
                    {
                        bmpDst[mergedMaskY][mergedMaskX] = 0;
                    }
                    else if (bmpSrc[mergedMaskY][mergedMaskX] == 255)
                    {
                        bmpDst[mergedMaskY][mergedMaskX] = bmpTop[topMaskY][topMaskX];
                    }
                    else if (bmpTop[topMaskY][topMaskX] == 255)
                    {
                        bmpDst[mergedMaskY][mergedMaskX] = bmpSrc[mergedMaskY][mergedMaskX];
                    }
                    else
                    {
                        // Scaled product rounded by +255: 128 and 128 give (16384 + 255) >> 8 =
                        // 64.
                        bmpDst[mergedMaskY][mergedMaskX] = (byte)((255 + (bmpSrc[mergedMaskY][mergedMaskX] * bmpTop[topMaskY][topMaskX])) >> 8);
                    }
                }
            }

            return mergedMask;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
        {
            // Reads only the two arguments, never this surface; the result is a new surface whose
            // origin is the union box's corner.
            PdfGray8StripRenderingSurface mask1 = (PdfGray8StripRenderingSurface)_mask1;
            PdfGray8StripRenderingSurface mask2 = (PdfGray8StripRenderingSurface)_mask2;

            BoundingBox unionBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);

            PdfGray8StripRenderingSurface unionMask = new PdfGray8StripRenderingSurface(unionBounds.X1, unionBounds.Y1, unionBounds.Width, unionBounds.Height);

            byte[][] unionMaskBitmap = unionMask.Bitmap;

            // mask2 is copied in first at its page position.
            for (int y = 0; y < mask2.Bounds.Height; y++)
            {
                Buffer.BlockCopy(mask2.Bitmap[y], 0, unionMaskBitmap[y + mask2.Bounds.Y1 - unionMask.Bounds.Y1], mask2.Bounds.X1 - unionMask.Bounds.X1, mask2.Bounds.Width);
            }

            // If the boxes share no column range or no row range, nothing overlaps and mask1 is
            // copied in the same way.
            if ((mask1.Bounds.X1 > mask2.Bounds.X2) || (mask1.Bounds.X2 < mask2.Bounds.X1) ||
                (mask1.Bounds.Y1 > mask2.Bounds.Y2) || (mask1.Bounds.Y2 < mask2.Bounds.Y1))
            {
                for (int y = 0; y < mask1.Bounds.Height; y++)
                {
                    Buffer.BlockCopy(mask1.Bitmap[y], 0, unionMaskBitmap[y + mask1.Bounds.Y1 - unionMask.Bounds.Y1], mask1.Bounds.X1 - unionMask.Bounds.X1, mask1.Bounds.Width);
                }
                return unionMask;
            }

            byte[][] mask1Bitmap = mask1.Bitmap;

            for (int y = 0; y < mask1.Bounds.Height; y++)
            {
                for (int x = 0; x < mask1.Bounds.Width; x++)
                {
                    // Over mask1's area, 255 on either side gives 255; otherwise the sum is
                    // capped, so 200 + 100 gives 255 and 40 + 60 gives 100. Where mask2 does not
                    // reach, the sum uses whatever value the new surface already holds there.
                    if ((unionMaskBitmap[y + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + x] == 255) ||
                        (mask1Bitmap[y][x] == 255))
                    {
                        unionMaskBitmap[y + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + x] = 255;
                        continue;
                    }

                    int v = unionMaskBitmap[y + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + x] + mask1Bitmap[y][x];

                    v = v > 255 ? 255 : v;

                    unionMaskBitmap[y + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + x] = (byte)v;
                }
            }

            return unionMask;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
        {
            // One byte per pixel, so the index is just the column offset: x = 25 and xOrigin = 20
            // give 5; y, yOrigin and width are not used.
            return x - xOrigin;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public byte[] GetMaskLine(int y, int yOrigin)
        {
            // Returns the stored row array for page row y, indexed from yOrigin.
            return Bitmap[y - yOrigin];
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Adjust(byte alpha)
        {
            // Skips the pass for 255, where (255 + v * 255) >> 8 returns v anyway; 128 turns 200
            // into (25600 + 255) >> 8 = 100.
            if (alpha != 255)
            {
                byte[][] bmp = Bitmap;

                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        bmp[y][x] = (byte)((255 + (bmp[y][x] * alpha)) >> 8);
                    }
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void ApplyTransferFunction(PdfFunction transferFunction)
        {
            // Keyed by the original byte, so the function runs at most 256 times whatever the
            // image size.
            Dictionary<byte, byte> cache = new Dictionary<byte, byte>();
            byte origValue;
            double[] op = new double[1];
            double[] oTransferFunc;

            byte[][] bmp = Bitmap;

            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    if (cache.ContainsKey(bmp[y][x]))
                    {
                        bmp[y][x] = cache[bmp[y][x]];
                    }
                    else
                    {
                        origValue = bmp[y][x];
                        // The byte is mapped to 0 to 1 and the result back to 0 to 255 with
                        // rounding: with an identity function 128 becomes 128 / 255, then 128.5,
                        // stored as 128.
                        op[0] = bmp[y][x] / (double)255;
                        oTransferFunc = transferFunction.Calculate(op);
                        bmp[y][x] = (byte)((oTransferFunc[0] * 255) + 0.5);
                        cache[origValue] = bmp[y][x];
                    }
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public object GetMaskRenderer()
        {
            // A new MenuItemSite around this surface on every call.
            return new MenuItemSite(this);
        }
#endregion

        internal override void SortCommand(Stream versionCache, int[] rootContainer, int[] containerCache)
        {
            // For each row, rootContainer gets the stream position where it starts and
            // containerCache its length of Width bytes; both arrays need at least Height entries.
            int originTag = Width;

            byte[][] locateCommand = Bitmap;

            for (int i = 0; i < Height; i++)
            {
                rootContainer[i] = (int)versionCache.Position;
                versionCache.Write(locateCommand[i], 0, originTag);
                containerCache[i] = originTag;
            }
        }

        internal override void RegisterTreeNode(Stream versionCache, TiffCompression rootContainer, int[] containerCache, int[] cancelEnabled)
        {
            // Deflate compresses with FlateEncode and any other value with a fresh LzwFilter per
            // row. Each row is encoded at its full array length; containerCache gets each row's
            // start position and cancelEnabled its encoded length.
            int w = Bounds.Width;
            int h = Bounds.Height;
            byte[][] lineTable = Bitmap;

            if (rootContainer == TiffCompression.Deflate)
            {
                for (int l = 0; l < h; l++)
                {
                    containerCache[l] = (int)versionCache.Position;
                    MemoryStream line = new MemoryStream(lineTable[l]);
                    long encodedCount = Filter.FlateEncode(line, versionCache);
                    // Moves the stream to just past the count FlateEncode reports, so the next row
                    // starts there whatever position the encoder leaves.
                    versionCache.Position = containerCache[l] + encodedCount;
                    cancelEnabled[l] = (int)encodedCount;
                }
            }
            else
            {
                for (int l = 0; l < h; l++)
                {
                    containerCache[l] = (int)versionCache.Position;
                    MemoryStream line = new MemoryStream(lineTable[l]);
                    LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                    lzwFilter.Encode(line, versionCache);
                    // The length is taken from how far the stream advanced.
                    cancelEnabled[l] = (int)(versionCache.Position - containerCache[l]);
                }
            }            
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies Bounds.Width bytes of stored row y into buffer at offset; count is not used.
            int originTag = Bounds.Width;

            Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, originTag);
        }
    }
}

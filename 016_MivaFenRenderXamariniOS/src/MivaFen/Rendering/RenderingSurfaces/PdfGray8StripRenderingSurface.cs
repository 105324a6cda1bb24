/*
 * Stores an 8-bit gray image with one byte per pixel, held as an array of rows positioned by
 * Bounds. It also acts as a one-channel mask. Extract, Expand, Merge and Union build new masks by
 * mapping each surface's pixels through the offset between its Bounds and the target box. Adjust
 * and ApplyTransferFunction rewrite the bytes in place. Rows are written to streams either raw or
 * per-row Deflate/LZW encoded, and each row's offset and length are recorded in caller arrays.
 * CreateCompatibleSurface turns the gray bytes into the two-byte gray-plus-alpha
 * AssistantEventArgs type.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.PdfFunctions;
using MivaFen.Render.Xamarin.iOS;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a 8-bit gray strip rendering surface.
    /// </summary>
    public class PdfGray8StripRenderingSurface : PdfStripRenderingSurface<byte>, IMaskRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the PdfGray8StripRenderingSurface class with the specified width and height.
        /// </summary>
        /// <param name="width">The width, in pixels, of the rendering surface.</param>
        /// <param name="height">The height, in pixels, of the rendering surface.</param>
        public PdfGray8StripRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfGray8StripRenderingSurface class.
        /// </summary>
        public PdfGray8StripRenderingSurface() : this(0, 0, 0, 0)
        {
        }

        internal PdfGray8StripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "1#", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "4#", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "3#", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "2#", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This is a very large generated file. No need to fix.")]
        internal PdfGray8StripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            // With one byte per pixel, column and byte offsets are equal. Every Buffer.BlockCopy
            // below depends on that and passes pixel counts as byte counts.
            pixelSize = 1;
            if (bitmap == null)
            {
                // ExitGroup runs only when no bitmap was given, after pixelSize is set to 1.
                ExitGroup(x, y, width, height);
            }
            hasAlphaChannel = false;
            channelCount = 1;
        }

        internal override void BuildFile(int count)
        {
            // Replaces any previous array with count TreeNodeSettings objects, each tied to this
            // surface.
            syncObjectSet = new TreeNodeSettings[count];
            for (int i = 0; i < count; i++)
            {
                syncObjectSet[i] = new TreeNodeSettings(this);
            }
        }

        internal override void ExitGroup(int x, int y, int width, int height)
        {
            base.ExitGroup(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // The integer mean of r, g and b becomes every pixel. For example, (90, 120, 150)
            // gives 120. a is ignored because there is no alpha byte.
            byte L = (byte)((r + g + b) / 3);
            foreach (byte[] bitmapLine in Bitmap)
            {
                int i = 0, c = bitmapLine.Length;
                while (i < c)
                {
                    bitmapLine[i] = L;
                    i += pixelSize;
                }
            }
        }

        /// <summary>
        /// Sets the color of all opaque pixels in a rendering surface.
        /// </summary>
        /// <param name="argb">The ARGB color value.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
        }

        internal override void CloseMenuItem()
        {
        }

        internal override bool OrderForm(int width, int height)
        {
            byte[][] bitmapRows = Bitmap;
            // Checks the row count and only the first row's length, which must hold width bytes.
            return bitmapRows.Length >= height && bitmapRows[0].Length >= width * pixelSize;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The result has two bytes per pixel, so every gray byte is widened into a gray and
            // alpha pair.
            AssistantEventArgs result = new AssistantEventArgs(x, y, width, height);
            if (copyData == true)
            {
                byte[][] bitmapRows = Bitmap, resultRows = result.Bitmap;
                int ih = Bounds.Y1, iw = Bounds.X1;
                for (int iy = 0; iy < height; iy++)
                {
                    byte[] bitmapRow = bitmapRows[y - ih + iy], resultRow = resultRows[iy];
                    for (int ix = 0; ix < width; ix++)
                    {
                        // Column ix lands at bytes 2 * ix and 2 * ix + 1. Gray 0x80 in column 3
                        // becomes bytes 6 and 7 = 0x80, 0xff, so every copied pixel is fully
                        // opaque.
                        resultRow[2 * ix] = bitmapRow[x - iw + ix];
                        resultRow[2 * ix + 1] = 0xff;
                    }
                }
            }
            return result;
        }

        internal override void PrintControl(Stream stream)
        {
            byte[][] bitmapRows = Bitmap;
            int width = Width;
            for (var row = 0; row < Height; ++row)
            {
                // Writes Width raw bytes from each of the first Height rows in order, with no
                // header or padding.
                stream.Write(bitmapRows[row], 0, width);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object MaskBitmap
        {
            get
            {
                // Hands out the live row array, not a copy, so writes through it change this
                // surface.
                return Bitmap;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox MaskBounds
        {
            get
            {
                return Bounds;
            }
        }

        /// <summary>
        /// Extracts a part of the rendering surface and returns it as a new rendering surface.
        /// </summary>
        /// <param name="extractBounds">The bounds of the extracted rendering surface.</param>
        /// <returns>Returns the extracted rendering surface.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Extract(BoundingBox extractBounds)
        {
            // If the bounds are identical, this same instance is returned and later edits affect
            // both. Otherwise the result is a fresh copy.
            if (extractBounds.X1 == Bounds.X1 && extractBounds.Y1 == Bounds.Y1 && extractBounds.X2 == Bounds.X2 && extractBounds.Y2 == Bounds.Y2)
            {
                return this;
            }
            PdfGray8StripRenderingSurface rs = new PdfGray8StripRenderingSurface(extractBounds.Width, extractBounds.Height);
            rs.Bounds = extractBounds;
            // top and the column offset below are the distances from this surface's origin to the
            // extract origin. With Bounds at (10, 20) and extractBounds at (14, 25), copying reads
            // source rows from 5 on, starting at byte 4.
            int actualHeight = extractBounds.Height, width = extractBounds.Width, top = extractBounds.Y1 - Bounds.Y1;
            byte[][] sourceBitmap = Bitmap, destinationBitmap = rs.Bitmap;
            for (int row = 0; row < actualHeight; row++)
            {
                Buffer.BlockCopy(sourceBitmap[row + top], extractBounds.X1 - Bounds.X1, destinationBitmap[row], 0, width);
            }
            return rs;
        }

        /// <summary>
        /// Expands the rendering bounding box of a rendering surface and returns it as a new rendering surface.
        /// </summary>
        /// <param name="expandBounds">The new rendering bounding box of the expanded rendering surface.</param>
        /// <returns>Returns the new rendering surface with expanded dimensions.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Expand(BoundingBox expandBounds)
        {
            if (expandBounds.X1 == Bounds.X1 && expandBounds.Y1 == Bounds.Y1 && expandBounds.X2 == Bounds.X2 && expandBounds.Y2 == Bounds.Y2)
            {
                return this;
            }
            PdfGray8StripRenderingSurface rs = new PdfGray8StripRenderingSurface(expandBounds.Width, expandBounds.Height);
            rs.Bounds = expandBounds;
            byte[][] bitmap = rs.Bitmap;
            for (int row = 0; row < bitmap.Length; row++)
            {
                for (int column = 0; column < bitmap[row].Length; column++)
                {
                    // Every byte starts at 0xff, so only the area that was outside the old bounds
                    // keeps this value after the copy below.
                    bitmap[row][column] = 0xff;
                }
            }
            int width = Bounds.Width, height = Bounds.Height;
            byte[][] bitmapTarget = Bitmap;
            for (int row = 0; row < height; row++)
            {
                // Each old row is placed at its offset inside the larger box. With old Bounds at
                // (10, 20) and expandBounds at (5, 15), row 0 goes to row 5, starting at byte 5.
                Buffer.BlockCopy(bitmapTarget[row], 0, bitmap[row + Bounds.Y1 - rs.Bounds.Y1], Bounds.X1 - rs.Bounds.X1, width);
            }
            return rs;
        }

        /// <summary>
        /// Gets the binary mask from a binary stencil mask and a fits into a destination image.
        /// </summary>
        /// <param name="topMask">The top binary mask.</param>
        /// <param name="mergeBounds">The merged bounding box</param>
        /// <returns>Returns the new merged mask surface.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
        {
            PdfGray8StripRenderingSurface rs = new PdfGray8StripRenderingSurface(Bounds.Width, Bounds.Height);
            rs.Bounds = Bounds;
            byte[][] source = Bitmap, destination = rs.Bitmap;
            for (int y = 0; y < Height; y++)
            {
                // This surface is copied first so that the three-argument Merge writes into the
                // copy and leaves this surface unchanged.
                Buffer.BlockCopy(source[y], 0, destination[y], 0, Width);
            }
            return Merge(topMask, rs, mergeBounds);
        }

        /// <summary>
        /// Gets the binary mask from a binary stencil mask and a fits into a destination image.
        /// </summary>
        /// <param name="_topMask">The top binary mask.</param>
        /// <param name="_mergedMask">The merged mask.</param>
        /// <param name="mergeBounds">The merged bounding box</param>
        /// <returns>Returns the new merged mask surface.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
        {
            int height = mergeBounds.Height, width = mergeBounds.Width;
            // Both masks must really be PdfGray8StripRenderingSurface, otherwise the cast throws
            // InvalidCastException.
            PdfGray8StripRenderingSurface topMask = (PdfGray8StripRenderingSurface)_topMask;
            PdfGray8StripRenderingSurface mergedMask = (PdfGray8StripRenderingSurface)_mergedMask;
            // These offsets map a pixel in mergeBounds to this surface's rows and to the top
            // mask's rows. The write target reuses this surface's indices, so mergedMask must have
            // the same layout as this surface.
            int left1 = mergeBounds.X1 - Bounds.X1, top1 = mergeBounds.Y1 - Bounds.Y1;
            int stride1 = Bounds.Width;
            int left2 = mergeBounds.X1 - topMask.Bounds.X1, top2 = mergeBounds.Y1 - topMask.Bounds.Y1;
            int stride2 = topMask.Width;
            byte[][] destinationBitmap = this.Bitmap, topMaskBitmap = topMask.Bitmap, mergedMaskBitmap = mergedMask.Bitmap;
            int topMaskY, topMaskX, thisY, thisX;
            for (int iy = 0; iy < height; iy++)
            {
                for (int ix = 0; ix < width; ix++)
                {
                    topMaskY = iy + top2;
                    topMaskX = ix + left2;
                    thisY = iy + top1;
                    thisX = ix + left1;
                    // A zero on either side wins. A 0xff on one side passes the other side's value
                    // through unchanged. Anything else is multiplied.
                    if (destinationBitmap[thisY][thisX] == 0x00 || topMaskBitmap[topMaskY][topMaskX] == 0x00)
                    {
                        mergedMaskBitmap[thisY][thisX] = 0x00;
                    }
                    else if (destinationBitmap[thisY][thisX] == 0xff)
                    {
                        mergedMaskBitmap[thisY][thisX] = topMaskBitmap[topMaskY][topMaskX];
                    }
                    else if (topMaskBitmap[topMaskY][topMaskX] == 0xff)
                    {
                        mergedMaskBitmap[thisY][thisX] = destinationBitmap[thisY][thisX];
                    }
                    else
                    {
                        // Approximates a * b / 255. For 128 and 128, (255 + 16384) >> 8 = 64. For
                        // 255 and 255, it would give 255.
                        mergedMaskBitmap[thisY][thisX] = (byte)((255 + (destinationBitmap[thisY][thisX] * topMaskBitmap[topMaskY][topMaskX])) >> 8);
                    }
                }
            }
            return mergedMask;
        }

        /// <summary>
        /// Gets the union of two masks.
        /// </summary>
        /// <param name="_mask1">The first mask.</param>
        /// <param name="_mask2">The second resulting mask.</param>
        /// <returns>Returns the new unioned mask surface.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
        {
            PdfGray8StripRenderingSurface mask1 = (PdfGray8StripRenderingSurface)_mask1;
            PdfGray8StripRenderingSurface mask2 = (PdfGray8StripRenderingSurface)_mask2;
            // mask3 spans the box returned by BoundingBox.Union. Indices into bitmap3 below are
            // the mask's origin minus mask3's origin.
            BoundingBox unionBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);
            PdfGray8StripRenderingSurface mask3 = new PdfGray8StripRenderingSurface(unionBounds.X1, unionBounds.Y1, unionBounds.Width, unionBounds.Height);
            byte[][] bitmap3 = mask3.Bitmap;
            for (int scanline = 0; scanline < mask2.Bounds.Height; scanline++)
            {
                // mask2 is copied in first and unchanged, so where the masks do not overlap its
                // pixels stand as they are.
                Buffer.BlockCopy(mask2.Bitmap[scanline], 0, bitmap3[scanline + mask2.Bounds.Y1 - mask3.Bounds.Y1], mask2.Bounds.X1 - mask3.Bounds.X1, mask2.Bounds.Width);
            }
            // The boxes are treated as disjoint only if one lies wholly past the other's edge.
            // Boxes that share an edge coordinate take the per-pixel path.
            if (mask1.Bounds.X1 > mask2.Bounds.X2 || mask1.Bounds.X2 < mask2.Bounds.X1 || mask1.Bounds.Y1 > mask2.Bounds.Y2 || mask1.Bounds.Y2 < mask2.Bounds.Y1)
            {
                for (int scanline = 0; scanline < mask1.Bounds.Height; scanline++)
                {
                    Buffer.BlockCopy(mask1.Bitmap[scanline], 0, bitmap3[scanline + mask1.Bounds.Y1 - mask3.Bounds.Y1], mask1.Bounds.X1 - mask3.Bounds.X1, mask1.Bounds.Width);
                }
            }
            else
            {
                byte[][] bitmap1 = mask1.Bitmap;
                for (int y = 0; y < mask1.Bounds.Height; y++)
                {
                    for (int x = 0; x < mask1.Bounds.Width; x++)
                    {
                        // Coverage adds up with saturation: 0xff on either side gives 0xff. 60 +
                        // 70 gives 130, and 200 + 100 is clamped to 255.
                        if (bitmap3[mask1.Bounds.Y1 - mask3.Bounds.Y1 + y][mask1.Bounds.X1 - mask3.Bounds.X1 + x] == 0xff || bitmap1[y][x] == 0xff)
                        {
                            bitmap3[mask1.Bounds.Y1 - mask3.Bounds.Y1 + y][mask1.Bounds.X1 - mask3.Bounds.X1 + x] = 0xff;
                        }
                        else
                        {
                            int val = bitmap3[mask1.Bounds.Y1 - mask3.Bounds.Y1 + y][mask1.Bounds.X1 - mask3.Bounds.X1 + x] + bitmap1[y][x];
                            if (val > 255)
                            {
                                val = 255;
                            }
                            bitmap3[mask1.Bounds.Y1 - mask3.Bounds.Y1 + y][mask1.Bounds.X1 - mask3.Bounds.X1 + x] = (byte)val;
                        }
                    }
                }
            }
            return mask3;
        }

        /// <summary>
        /// Gets the line index for a specified pixel.
        /// </summary>
        /// <param name="x">The x coordinate of the pixel.</param>
        /// <param name="y">The y coordinate of the pixel.</param>
        /// <param name="xOrigin">The mask x-coordinate origin (left pixel offset).</param>
        /// <param name="yOrigin">The mask y-coordinate origin (top pixel offset).</param>
        /// <param name="width">The mask width.</param>
        /// <returns>Returns the line index.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
        {
            // The column within a line depends only on x, since each pixel is one byte. With x =
            // 12 and xOrigin = 10, the index is 2. The other arguments do not change the result.
            return x - xOrigin;
        }

        /// <summary>
        /// Gets the entire line pixel data for the specified line without checking boundaries.
        /// </summary>
        /// <param name="y">The line index in original (unmasked) destination surface.</param>
        /// <param name="yOrigin">The mask y-coordinate origin (top pixel offset).</param>
        /// <returns>Return the pixel data for line.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] GetMaskLine(int y, int yOrigin)
        {
            // Returns the row array itself, so the caller reads and writes the mask's live data.
            return Bitmap[y - yOrigin];
        }

        /// <summary>
        /// Adjusts the mask's opacity.
        /// </summary>
        /// <param name="alpha">The global alpha.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Adjust(byte alpha)
        {
            // At 255 the formula below returns every value unchanged: 255 * (v + 1) / 256 always
            // floors to v. Skipping the pass loses nothing.
            if (alpha != 0xff)
            {
                byte[][] bitmap = Bitmap;
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        // Scales each byte by alpha with the same biased shift as Merge. For 200
                        // with alpha 128, (255 + 25600) >> 8 = 100.
                        bitmap[y][x] = (byte)((255 + (bitmap[y][x] * alpha)) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Applies transfer function on mask.
        /// </summary>
        /// <param name="transferFunction">The transfer function to apply on mask.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ApplyTransferFunction(PdfFunction transferFunction)
        {
            // Caches each distinct input byte's output, so the function is evaluated at most once
            // for each of the 256 possible gray values.
            var transforms = new System.Collections.Generic.Dictionary<byte, byte>();
            byte old;
            var values = new double[1];
            double[] results;

            var bitmap = Bitmap;
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    if (transforms.ContainsKey(bitmap[y][x]))
                    {
                        bitmap[y][x] = transforms[bitmap[y][x]];
                    }
                    else
                    {
                        old = bitmap[y][x];
                        // Maps the byte to 0–1, evaluates the function, and scales back with
                        // rounding. For example, input 128 becomes about 0.502, and a result of
                        // 0.25 gives 0.25 * 255 + 0.5 = 64.25, stored as 64.
                        values[0] = bitmap[y][x] / 255.0;
                        results = transferFunction.Calculate(values);
                        bitmap[y][x] = (byte)(results[0] * 255 + 0.5);
                        // The key is the value before overwriting, so later pixels with that same
                        // original value hit the cache.
                        transforms[old] = bitmap[y][x];
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetMaskRenderer()
        {
            // Each call creates a new DialogEditor bound to this surface.
            return new DialogEditor(this);
        }

        internal override void NavigateForm(Stream stream, int[] offsets, int[] lengths)
        {
            int width = Width;
            byte[][] bitmap = Bitmap;
            for (int row = 0; row < Height; ++row)
            {
                // offsets and lengths must have at least Height entries. Each row's offset is the
                // stream position before it is written, and its length is always width bytes.
                offsets[row] = (int)stream.Position;
                stream.Write(bitmap[row], 0, width);
                lengths[row] = width;
            }
        }

        internal override void ViewTreeNode(Stream stream, TiffCompression compression, int[] offsets, int[] lengths)
        {
            // This uses the Bounds size rather than Width and Height, and each row's whole array
            // is encoded.
            int width = Bounds.Width, height = Bounds.Height;
            byte[][] bitmap = Bitmap;
            if (compression == TiffCompression.Deflate)
            {
                for (int row = 0; row < height; ++row)
                {
                    offsets[row] = (int)stream.Position;
                    // FlateEncode's returned length sets the row length and where the next row
                    // starts, whatever position the encoder leaves.
                    long length = Filter.FlateEncode(new MemoryStream(bitmap[row]), stream);
                    stream.Position = offsets[row] + length;
                    lengths[row] = (int)length;
                }
            }
            else
            {
                for (int row = 0; row < height; ++row)
                {
                    offsets[row] = (int)stream.Position;
                    var tempStream = new MemoryStream(bitmap[row]);
                    // Any compression value other than Deflate takes this LZW path. A new filter
                    // with an empty PdfCosDictionary encodes each row, and the length is the
                    // distance the stream position moved.
                    new LzwFilter(new PdfCosDictionary()).Encode(tempStream, stream);
                    lengths[row] = (int)(stream.Position - offsets[row]);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int ew = Bounds.Width;
            // y indexes this surface's rows directly. Bounds.Width bytes, one per pixel, are
            // copied to buffer starting at offset.
            Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, ew);
        }
    }
}

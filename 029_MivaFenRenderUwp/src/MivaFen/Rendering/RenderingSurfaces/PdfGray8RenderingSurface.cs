namespace MivaFen.Rendering.RenderingSurfaces
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Core.Filters;
    using MivaFen.Imaging.Tiff;
    using MivaFen.Render.Uwp;

    using MivaFen.Rendering.Core;

    /// <summary>
    /// One byte of grey per pixel, also used as a soft mask where 0 is fully masked and 255 is
    /// fully visible.
    /// </summary>
    public class PdfGray8RenderingSurface : PdfByteRenderingSurface, IMaskRenderingSurface
    {
        public PdfGray8RenderingSurface()
        {
            AllocateBitmap(0, 0, 0, 0);
        }

        public PdfGray8RenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            // hasAlphaChannel is set only by this constructor; the other constructors leave the
            // inherited value.
            hasAlphaChannel = false;
        }

        public PdfGray8RenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
        }

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            bitmap = new byte[width * height];
            channelCount = 1;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CreateRenderers(int count)
        {
            renderers = new PdfGray8RenderingWorkerThreadInfo[count];
            for (int i = 0; i < count; i++)
            {
                renderers[i] = new PdfGray8RenderingWorkerThreadInfo(this);
            }
        }

        internal override void PostProcess()
        {
            // do nothing
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The copy is a grey-plus-alpha surface, 2 bytes per pixel, with each copied pixel
            // given alpha 255.
            var surface = new GrayAlphaRenderingSurface(x, y, width, height);

            if (copyData)
            {
                var surfaceBitmap = surface.Bitmap;
                for (int dy = 0; dy < height; dy++)
                {
                    for (int dx = 0; dx < width; dx++)
                    {
                        // Unlike the BGR copy, source coordinates here are taken relative to
                        // Bounds.X1 and Bounds.Y1, so x and y are in page coordinates.
                        surfaceBitmap[2 * (dy * width + dx)] = bitmap[(y - Bounds.Y1 + dy) * Width + (x - Bounds.X1) + dx];
                        surfaceBitmap[2 * (dy * width + dx) + 1] = 255;
                    }
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Clears to the unweighted mean of r, g and b; for example (255, 0, 0) gives 85. Alpha
            // is ignored.
            byte color = (byte)((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            return bitmap.Length >= width * height;
        }

        internal override void WriteRaw(Stream output)
        {
            output.Write(bitmap, 0, Width * Height);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public object MaskBitmap
        {
            get { return bitmap; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BoundingBox MaskBounds
        {
            get { return Bounds; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IMaskRenderingSurface Extract(BoundingBox extractBounds)
        {
            // When the bounds are identical the same instance is returned, so callers may receive
            // this surface and must not assume a copy.
            if (extractBounds.X1 == Bounds.X1 && extractBounds.Y1 == Bounds.Y1 && extractBounds.X2 == Bounds.X2 && extractBounds.Y2 == Bounds.Y2)
            {
                return this;
            } // if

            var surface = new PdfGray8RenderingSurface(extractBounds.Width, extractBounds.Height);
            // The bounds are replaced after construction so the copy keeps the page position of
            // the extracted area instead of starting at 0, 0.
            surface.Bounds = extractBounds;

            int rows = extractBounds.Height;
            int rowWidthInBytes = extractBounds.Width;

            // extractBounds must lie within Bounds; rows and columns are offset from this
            // surface's origin with no clipping.
            var srcOffset = extractBounds.Y1 - Bounds.Y1;

            // copy lines
            for (int y = 0; y < rows; y++)
            {
                Buffer.BlockCopy(bitmap, (y + srcOffset) * Bounds.Width + extractBounds.X1 - Bounds.X1, surface.bitmap, y * rowWidthInBytes, rowWidthInBytes);
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IMaskRenderingSurface Expand(BoundingBox expandBounds)
        {
            // Check if there is no need to expand
            if (expandBounds.X1 == Bounds.X1 && expandBounds.Y1 == Bounds.Y1 && expandBounds.X2 == Bounds.X2 && expandBounds.Y2 == Bounds.Y2)
            {
                return this;
            }

            var surface = new PdfGray8RenderingSurface(expandBounds.Width, expandBounds.Height);
            surface.Bounds = expandBounds;
            // Area outside the original mask is filled with 255 (fully visible), so expanding
            // leaves new regions unmasked.
            for (int i = 0; i < surface.bitmap.Length; i++)
            {
                surface.bitmap[i] = 255;
            }

            var rowWidthInBytes = Bounds.Width;
            var rows = Bounds.Height;
            for (int y = 0; y < rows; y++)
            {
                // The original must lie inside expandBounds; each source row lands at its offset
                // from the new origin, with one destination row per source row.
                var destinationIndex = (Bounds.Y1 - surface.Bounds.Y1) * surface.Width + (Bounds.X1 - surface.Bounds.X1) + y * surface.Width;
                Buffer.BlockCopy(bitmap, y * rowWidthInBytes, surface.Bitmap, destinationIndex, rowWidthInBytes);
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
        {
            // Works on a copy of this mask so the original mask stays unchanged; the other
            // overload writes into mergedMask.
            var mergedMask = new PdfGray8RenderingSurface(Bounds.Width, Bounds.Height);
            mergedMask.Bounds = Bounds;
            System.Buffer.BlockCopy(bitmap, 0, mergedMask.bitmap, 0, mergedMask.bitmap.Length);

            return Merge(topMask, mergedMask, mergeBounds);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
        {
            var rows = mergeBounds.Height;
            var rowWidthInPixels = mergeBounds.Width;
            var topMask = (PdfGray8RenderingSurface)_topMask;
            var mergedMask = (PdfGray8RenderingSurface)_mergedMask;

            var thisXOffset = mergeBounds.X1 - Bounds.X1;
            var thisYOffset = mergeBounds.Y1 - Bounds.Y1;
            var thisWidth = Bounds.Width;

            var maskXOffset = mergeBounds.X1 - topMask.Bounds.X1;
            var maskYOffset = mergeBounds.Y1 - topMask.Bounds.Y1;
            var maskWidth = topMask.Width;

            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < rowWidthInPixels; x++)
                {
                    var maskY = y + maskYOffset;
                    var maskX = x + maskXOffset;

                    var thisY = y + thisYOffset;
                    var thisX = x + thisXOffset;

                    // Multiplies the masks. 0 on either side gives 0 and 255 on one side passes
                    // the other value through exactly; only the general case is approximated.
                    if (bitmap[thisY * thisWidth + thisX] == 0 || topMask.bitmap[maskY * maskWidth + maskX] == 0)
                    {
                        // Writes use this mask's stride, so mergedMask must have the same Bounds
                        // and width as this surface.
                        mergedMask.Bitmap[thisY * thisWidth + thisX] = 0;
                    }
                    else if (bitmap[thisY * thisWidth + thisX] == 255)
                    {
                        mergedMask.Bitmap[thisY * thisWidth + thisX] = topMask.bitmap[maskY * maskWidth + maskX];
                    }
                    else if (topMask.bitmap[maskY * maskWidth + maskX] == 255)
                    {
                        mergedMask.Bitmap[thisY * thisWidth + thisX] = bitmap[thisY * thisWidth + thisX];
                    }
                    else
                    {
                        // (255 + a * b) >> 8 approximates a * b / 255; for example 128 and 128
                        // give (255 + 16384) >> 8 = 64.
                        mergedMask.Bitmap[thisY * thisWidth + thisX] = (byte)((255 + bitmap[thisY * thisWidth + thisX] * topMask.bitmap[maskY * maskWidth + maskX]) >> 8);
                    }
                }
            }

            return mergedMask;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
        {
            var mask1 = (PdfGray8RenderingSurface)_mask1;
            var mask2 = (PdfGray8RenderingSurface)_mask2;

            // The result covers the bounding box of both masks; pixels outside both remain 0.
            var bounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);

            var surface = new PdfGray8RenderingSurface(bounds.X1, bounds.Y1, bounds.Width, bounds.Height);

            // mask2 is copied first, so only mask1 needs per-pixel combining where the two
            // overlap.
            for (int i = 0; i < mask2.Bounds.Height; i++)
            {
                System.Buffer.BlockCopy(mask2.Bitmap, i * mask2.Bounds.Width, surface.Bitmap, (i + mask2.Bounds.Y1 - surface.Bounds.Y1) * surface.Bounds.Width + (mask2.Bounds.X1 - surface.Bounds.X1), mask2.Bounds.Width);
            }

            // check separate mask
            if (mask1.Bounds.X1 > mask2.Bounds.X2 || mask1.Bounds.X2 < mask2.Bounds.X1 || mask1.Bounds.Y1 > mask2.Bounds.Y2 ||
                mask1.Bounds.Y2 < mask2.Bounds.Y1)
            {
                for (int i = 0; i < mask1.Bounds.Height; i++)
                {
                    System.Buffer.BlockCopy(mask1.Bitmap, i * mask1.Bounds.Width, surface.Bitmap, (i + mask1.Bounds.Y1 - surface.Bounds.Y1) * surface.Bounds.Width + (mask1.Bounds.X1 - surface.Bounds.X1), mask1.Bounds.Width);
                }
            }
            else // merge masks
            {
                // Despite their names, xOffset is the running index into the result and yOffset
                // the running index into mask1; each advances by its own row width.
                var xOffset = (mask1.Bounds.Y1 - surface.Bounds.Y1) * surface.Bounds.Width + (mask1.Bounds.X1 - surface.Bounds.X1);
                var yOffset = 0;
                for (int y = 0; y < mask1.Bounds.Height; y++)
                {
                    for (int x = 0; x < mask1.Bounds.Width; x++)
                    {
                        // Overlap is combined by a saturating add: 200 + 100 gives 255, and a
                        // value of 255 on either side forces 255.
                        if (surface.Bitmap[xOffset + x] == 255 || mask1.Bitmap[yOffset + x] == 255)
                        {
                            surface.Bitmap[xOffset + x] = 255;
                        }
                        else
                        {
                            int result = surface.Bitmap[xOffset + x] + mask1.Bitmap[yOffset + x];
                            if (result > 255)
                            {
                                result = 255;
                            }

                            surface.Bitmap[xOffset + x] = (byte)result;
                        }
                    } // for x

                    xOffset += surface.Bounds.Width;
                    yOffset += mask1.Bounds.Width;
                } // for y
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
        {
            return (y - yOrigin) * width + (x - xOrigin);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public byte[] GetMaskLine(int y, int yOrigin)
        {
            // The whole buffer is returned for any y; callers index into it with GetIndexForPixel.
            return bitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void Adjust(byte alpha)
        {
            // 255 is skipped because the formula would change values; (255 + v * 255) >> 8 gives
            // 254 for v = 255.
            if (alpha != 255)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    bitmap[i] = (byte)((255 + bitmap[i] * alpha) >> 8);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ApplyTransferFunction(PdfFunctions.PdfFunction transferFunction)
        {
            // The transfer function is evaluated at most once per distinct byte value, at most 256
            // calls, and the results are cached for the rest of the pixels.
            var replaceValueDictionary = new System.Collections.Generic.Dictionary<byte, byte>();
            byte originalValue;
            var inputValueArray = new double[1];
            double[] outputValueArray;
            for (int i = 0; i < bitmap.Length; i++)
            {
                if (replaceValueDictionary.ContainsKey(bitmap[i]))
                {
                    bitmap[i] = replaceValueDictionary[bitmap[i]];
                } // if
                else
                {
                    originalValue = bitmap[i];
                    inputValueArray[0] = bitmap[i] / 255d;
                    outputValueArray = transferFunction.Calculate(inputValueArray);
                    // Output is scaled to 0–255 and rounded by adding 0.5; it assumes the function
                    // returns a value in 0–1, because there is no clamp.
                    bitmap[i] = (byte)((outputValueArray[0] * 255d) + 0.5);
                    replaceValueDictionary[originalValue] = bitmap[i];
                } // else
            } // for
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public object GetMaskRenderer()
        {
            return new PdfGray8MaskRenderer(this);
        }

        internal override int GetImageByteCount()
        {
            return Bounds.Height * Bounds.Width;
        }

        internal override void WriteTiffStrips(Stream output, int[] stripOffsets, int[] stripByteCounts)
        {
            int width = Bounds.Width;
            int height = Bounds.Height;

            byte[] bitmap = Bitmap;

            output.Write(bitmap, 0, width * height);
        }

        internal override void WriteCompressedTiffStrips(Stream output, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
            int width = Bounds.Width;
            int height = Bounds.Height;

            var bitmap = Bitmap;

            if (compression == TiffCompression.Zip)
            {
                long start = output.Position;
                long numberOfBytesWritten = MivaFen.Core.Filters.Filter.FlateEncode(new MemoryStream(bitmap), output);
                output.Position = start + numberOfBytesWritten;
            }
            else
            {
                MemoryStream memDataStream = new MemoryStream(bitmap);
                new MivaFen.Core.Filters.LzwFilter(new MivaFen.Core.Cos.PdfCosDictionary()).Encode(memDataStream, output);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = Bounds.Width;

            System.Buffer.BlockCopy(Bitmap, y * width, buffer, offset, width);
        }
    }
}

using MivaFen.Render.Mono;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

using MivaFen.Imaging.Tiff;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a rendering surface in 1 byte per pixel format.
    /// </summary>
    public class PdfGray8RenderingSurface : PdfByteRenderingSurface, IMaskRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the PdfGray8RenderingSurface class.
        /// </summary>
        public PdfGray8RenderingSurface()
        {
            ResolveActivity(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the PdfGray8RenderingSurface class.
        /// </summary>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        public PdfGray8RenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = false;
        }

        /// <summary>
        /// Initializes a new instance of the PdfGray8RenderingSurface class.
        /// </summary>
        /// <param name="x">X coordinate of the surface.</param>
        /// <param name="y">Y coordinate of the surface.</param>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        public PdfGray8RenderingSurface(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            // One byte per pixel; the same array serves as mask data through MaskBitmap and
            // GetMaskLine.
            bitmap = new byte[width * height];
            channelCount = 1;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CloneTextFile(int count)
        {
            lastCaption = new StoreSet[count];

            for (int i = 0; i < count; i++)
            {
                lastCaption[i] = new StoreSet(this);
            }
        }

        internal override void DeleteNode()
        {

        }

        /// <summary>
        /// Creates a compatible surface of specific size.
        /// </summary>
        /// <param name="x">X coordinate of the specified area on the current surface in the compatible surface.</param>
        /// <param name="y">Y coordinate of the specified area on the current surface in the compatible surface.</param>
        /// <param name="width">Width of the compatible surface.</param>
        /// <param name="height">Height of the compatible surface.</param>
        /// <param name="copyData">Indicates whether the current surface should be copied to the compatible surface.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The compatible surface carries gray plus alpha, two bytes per pixel; copied pixels
            // are made fully opaque.
            ToolboxContext mask = new ToolboxContext(x, y, width, height);

            if (copyData)
            {
                byte[] maskData = mask.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        // Source coordinates are translated from Bounds space into array space by
                        // subtracting Bounds.X1 and Bounds.Y1.
                        maskData[2 * (i * width + j)] = this.bitmap[(y - Bounds.Y1 + i) * Width + (x - Bounds.X1 + j)];
                        maskData[2 * (i * width + j) + 1] = 255;
                    }
                }
            }

            return mask;
        }

        ///<summary>
        ///Clears data of the surface.
        ///</summary>
        ///<param name="r">Red colorant value for pixels to set.</param>
        ///<param name="g">Green colorant value for pixels to set.</param>
        ///<param name="b">Blue colorant value for pixels to set.</param>
        ///<param name="a">Alpha value for pixels to set; does nothing for surfaces without alpha channel.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Color is reduced to the plain average of the three channels, e.g. (255,0,0) clears
            // to 85.
            byte colorant = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i++)
                bitmap[i] = colorant;
        }

        internal override bool FindPlugin(int width, int height)
        {
            return bitmap.Length >= width * height;
        }

        internal override void UncheckGroup(Stream stream)
        {
            stream.Write(bitmap, 0, Width * Height);
        }

        /// <summary>
        /// Gets rendered mask bitmap
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object MaskBitmap
        {
            get
            {
                return bitmap;
            }
        }

        /// <summary>
        /// Gets rendered mask boundaries
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox MaskBounds
        {
            get
            {
                return Bounds;
            }
        }

        /// <summary>
        /// Extracts rendered mask to new surface
        /// </summary>
        /// <param name="extractBounds">Rendered mask bounds to extract</param>
        /// <returns>Extracted rendered mask</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Extract(BoundingBox extractBounds)
        {
            // Identical bounds return this surface itself, not a copy, so later changes to the
            // result also change the source.
            if ((extractBounds.X1 == Bounds.X1) && (extractBounds.Y1 == Bounds.Y1) && (extractBounds.X2 == Bounds.X2) && (extractBounds.Y2 == Bounds.Y2))
            {
                return this;
            }

            // The new mask keeps the extracted region's position by taking extractBounds, after
            // being allocated at the origin.
            PdfGray8RenderingSurface mask = new PdfGray8RenderingSurface(extractBounds.Width, extractBounds.Height);
            mask.Bounds = extractBounds;

            int scanLength = extractBounds.Width;
            int total = extractBounds.Height;
            int indexOffset = extractBounds.Y1 - Bounds.Y1;

            for (int i = 0; i < total; i++)
            {
                // Each row starts at the extract origin relative to this mask; extractBounds must
                // lie inside Bounds or the copy runs out of range.
                Buffer.BlockCopy(bitmap, (i + indexOffset) * Bounds.Width + extractBounds.X1 - Bounds.X1, mask.bitmap, i * scanLength, scanLength);
            }
            return mask;
        }

        /// <summary>
        /// Expands rendered mask to new bounds
        /// </summary>
        /// <param name="expandBounds">Bounds of expanded mask. Must contain rendered mask bounds entirely.</param>
        /// <returns>Expanded mask</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Expand(BoundingBox expandBounds)
        {
            // As in Extract, equal bounds hand back this instance rather than a copy.
            if ((expandBounds.X1 == Bounds.X1) && (expandBounds.Y1 == Bounds.Y1) && (expandBounds.X2 == Bounds.X2) && (expandBounds.Y2 == Bounds.Y2))
            {
                return this;
            }
            PdfGray8RenderingSurface mask = new PdfGray8RenderingSurface(expandBounds.Width, expandBounds.Height);
            mask.Bounds = expandBounds;

            // Area outside the original mask is filled with 255 so it passes everything through.
            for (int j = 0; j < mask.bitmap.Length; j++)
            {
                mask.bitmap[j] = 255;
            }

            int things = Bounds.Width;

            int total = Bounds.Height;

            int startOffset;

            for (int i = 0; i < total; ++i)
            {
                // Row i of this mask lands at its offset inside the larger mask; expandBounds must
                // contain Bounds.
                startOffset = (Bounds.Y1 - mask.Bounds.Y1) * mask.Width +
                    (Bounds.X1 - mask.Bounds.X1) +
                    i * mask.Width;

                Buffer.BlockCopy(bitmap, i * things, mask.Bitmap,
                    startOffset,
                    things);
            }

            return mask;
        }

        /// <summary>
        /// Merges rendered mask with new one and is bounded by Intersection of the rendered mask and mergeBounds.
        /// </summary>
        /// <param name="topMask">The mask, which to apply to current mask.</param>
        /// <param name="mergeBounds">Ignores pixels, which are not within provided bounds.</param>
        /// <returns>Resulting mask, which by default is applied to Intersection of the rendered mask and mergeBounds.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
        {
            // A copy is merged into so this mask is left unchanged.
            PdfGray8RenderingSurface newMask = new PdfGray8RenderingSurface(Bounds.Width, Bounds.Height);
            newMask.Bounds = Bounds;
            Buffer.BlockCopy(bitmap, 0, newMask.bitmap, 0, newMask.bitmap.Length);

            return Merge(topMask, newMask, mergeBounds);
        }

        /// <summary>
        /// Merges rendered mask with new one and is bounded by Intersection of the rendered mask and mergeBounds.
        /// </summary>
        /// <param name="_topMask">The mask, which to apply to current mask.</param>
        /// <param name="_mergedMask">The resulting mask, which to apply</param>
        /// <param name="mergeBounds">Ignores pixels, which are not within provided bounds.</param>
        /// <returns>Resulting mask.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
        {
            int height = mergeBounds.Height;
            int width = mergeBounds.Width;

            PdfGray8RenderingSurface topMask = (PdfGray8RenderingSurface)_topMask;
            PdfGray8RenderingSurface mergedMask = (PdfGray8RenderingSurface)_mergedMask;

            // Both masks are indexed in their own array space; mergeBounds must lie inside both or
            // the indexes run out of range.
            int offsetSourceStart = mergeBounds.X1 - Bounds.X1;
            int offsetSourceVertical = mergeBounds.Y1 - Bounds.Y1;
            int maskSourceWidth = Bounds.Width;

            int offsetTopStart = mergeBounds.X1 - topMask.Bounds.X1;
            int offsetTopVertical = mergeBounds.Y1 - topMask.Bounds.Y1;
            int maskTopWidth = topMask.Width;

            int offsetTopVerticalTemp, offsetTopStartTemp, offsetSourceVerticalTemp, offsetSourceStartTemp;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    offsetTopVerticalTemp = i + offsetTopVertical;
                    offsetTopStartTemp = j + offsetTopStart;
                    offsetSourceVerticalTemp = i + offsetSourceVertical;
                    offsetSourceStartTemp = j + offsetSourceStart;

                    // Zero in either mask gives zero, and 255 in one returns the other exactly, so
                    // the fast cases need no multiplication.
                    if (bitmap[offsetSourceVerticalTemp * maskSourceWidth + offsetSourceStartTemp] == 0 ||
                        topMask.bitmap[offsetTopVerticalTemp * maskTopWidth + offsetTopStartTemp] == 0)
                    {
                        mergedMask.Bitmap[offsetSourceVerticalTemp * maskSourceWidth +
                            offsetSourceStartTemp] = 0;
                    }
                    else if (bitmap[offsetSourceVerticalTemp *
                        maskSourceWidth +
                        offsetSourceStartTemp] == 255)
                    {
                        mergedMask.Bitmap[offsetSourceVerticalTemp *
                            maskSourceWidth +
                            offsetSourceStartTemp] = topMask.bitmap[offsetTopVerticalTemp *
                            maskTopWidth +
                            offsetTopStartTemp];
                    }
                    else if (topMask.bitmap[offsetTopVerticalTemp *
                        maskTopWidth +
                        offsetTopStartTemp] == 255)
                    {
                        mergedMask.Bitmap[offsetSourceVerticalTemp *
                            maskSourceWidth +
                            offsetSourceStartTemp] =
                            bitmap[offsetSourceVerticalTemp *
                                maskSourceWidth + offsetSourceStartTemp];
                    }
                    else
                    {
                        // Other values are multiplied and scaled back by adding 255 and shifting
                        // by 8, an approximation of division by 255; e.g. 128 * 128 gives (16384 +
                        // 255) >> 8 = 64.
                        mergedMask.Bitmap[offsetSourceVerticalTemp *
                            maskSourceWidth +
                            offsetSourceStartTemp] =
                            (byte)
                            (
                            (bitmap[offsetSourceVerticalTemp * maskSourceWidth + offsetSourceStartTemp] *
                                topMask.bitmap[offsetTopVerticalTemp * maskTopWidth + offsetTopStartTemp]
                                + 255
                            ) >> 8
                            );
                    }
                }
            }

            return mergedMask;
        }

        /// <summary>
        /// Merges rendered mask with new mask as union.
        /// </summary>
        /// <param name="_mask1">One mask to merge.</param>
        /// <param name="_mask2">Another mask to merge.</param>
        /// <returns>Merged mask as union of rendered mask with another.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
        {
            PdfGray8RenderingSurface mask1 = (PdfGray8RenderingSurface)_mask1;
            PdfGray8RenderingSurface mask2 = (PdfGray8RenderingSurface)_mask2;

            //It needs to make a bigger mask to cut off the original ones.
            BoundingBox unionBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);
            // Pixels of the union box not covered by either mask stay zero.
            PdfGray8RenderingSurface resultMask = new PdfGray8RenderingSurface(unionBounds.X1, unionBounds.Y1, unionBounds.Width, unionBounds.Height);

            // mask2 is copied first; mask1 is then either copied alongside or added on top.
            for (int i = 0; i < mask2.Bounds.Height; ++i)
            {
                Buffer.BlockCopy(mask2.Bitmap, i * mask2.Bounds.Width,
                    resultMask.Bitmap, (i + mask2.Bounds.Y1 - resultMask.Bounds.Y1) * resultMask.Bounds.Width + (mask2.Bounds.X1 - resultMask.Bounds.X1), mask2.Bounds.Width);
            }

            // The tests use strict comparisons, so boxes that only touch at an edge still go
            // through the combining loop.
            if ((mask1.Bounds.X1 > mask2.Bounds.X2) ||
                (mask1.Bounds.X2 < mask2.Bounds.X1) ||
                (mask1.Bounds.Y1 > mask2.Bounds.Y2) ||
                (mask1.Bounds.Y2 < mask2.Bounds.Y1)) //no intersection
            {
                //it means it's located next ot current mask
                for (int i = 0; i < mask1.Bounds.Height; ++i)
                {
                    Buffer.BlockCopy(mask1.Bitmap, i * mask1.Bounds.Width,
                        resultMask.Bitmap, (i + mask1.Bounds.Y1 - resultMask.Bounds.Y1) * resultMask.Bounds.Width + (mask1.Bounds.X1 - resultMask.Bounds.X1), mask1.Bounds.Width);
                }
                return resultMask;
            }

            // offset walks the union mask and offset2 walks mask1, each advancing by its own row
            // width.
            int offset = (mask1.Bounds.Y1 - resultMask.Bounds.Y1) * resultMask.Bounds.Width + (mask1.Bounds.X1 - resultMask.Bounds.X1);
            int offset2 = 0;
            int temp;

            for (int j = 0; j < mask1.Bounds.Height; j++)
            {
                for (int i = 0; i < mask1.Bounds.Width; i++)
                {
                    // 255 in either mask gives 255; otherwise values are added and clamped, e.g.
                    // 200 + 100 gives 255.
                    if (resultMask.Bitmap[offset + i] == 255 || mask1.Bitmap[offset2 + i] == 255)
                    {
                        resultMask.Bitmap[offset + i] = 255;
                        continue;
                    }

                    temp = resultMask.Bitmap[offset + i] + mask1.Bitmap[offset2 + i];

                    if (temp > 255)
                    {
                        temp = 255;
                    }

                    resultMask.Bitmap[offset + i] = (byte)temp;
                }
                offset += resultMask.Bounds.Width;
                offset2 += mask1.Bounds.Width;
            }
            return resultMask;
        }

        /// <summary>
        /// Calculates index (byte) for pixel in mask.
        /// </summary>
        /// <param name="x">X coordinate of the pixel.</param>
        /// <param name="y">Y coordinate of the pixel.</param>
        /// <param name="xOrigin">X coordinate of the origin of the mask (should be negative or zero).</param>
        /// <param name="yOrigin">Y coordinate of the origin of the mask (should be negative or zero).</param>
        /// <param name="width">Width of the mask.</param>
        /// <returns>The index of the byte in mask.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
        {
            return (y - yOrigin) * width + (x - xOrigin);
        }

        /// <summary>
        /// Gets the mask data containing the line.
        /// </summary>
        /// <param name="y">Y line of the pixel (pixel's Line Number - Y origin of the mask - Y origin of the Image directly, as it stores by reference).</param>
        /// <param name="yOrigin">Y coordinate of the origin of the mask (should be negative or zero).</param>
        /// <returns>The mask data.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] GetMaskLine(int y, int yOrigin)
        {
            // The whole bitmap is returned whatever the line; callers must index it with
            // GetIndexForPixel.
            return this.bitmap;
        }

        /// <summary>
        /// Applies alpha value to all mask bytes
        /// </summary>
        /// <param name="alpha">Alpha value to apply (0 - 255).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Adjust(byte alpha)
        {
            // Alpha 255 would leave values unchanged, so the loop is skipped.
            if (alpha != 255)
            {
                for (int i = 0; i < bitmap.Length; ++i)
                {
                    // Same scaled product as Merge: 255 with alpha 128 gives (32640 + 255) >> 8 =
                    // 128.
                    bitmap[i] = (byte)((bitmap[i] * alpha + 255) >> 8);
                }
            }
        }

        /// <summary>
        /// Applies transfer function to mask bytes.
        /// </summary>
        /// <param name="transferFunction">Transfer function to apply.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ApplyTransferFunction(PdfFunction transferFunction)
        {
            // At most 256 distinct byte values exist, so the function is evaluated at most 256
            // times, whatever the bitmap size.
            Dictionary<byte, byte> valueMapping = new Dictionary<byte, byte>();

            byte storedValue;
            double[] temp = new double[1];

            for (int i = 0; i < bitmap.Length; ++i)
            {
                if (valueMapping.ContainsKey(bitmap[i]))
                {
                    bitmap[i] = valueMapping[bitmap[i]];
                    continue;
                }

                storedValue = bitmap[i];

                temp[0] = (double)bitmap[i] / 255;

                double[] tempResult = transferFunction.Calculate(temp);
                // The result is scaled back to 0..255 and rounded; results outside 0..1 are not
                // clamped before the byte cast.
                bitmap[i] = (byte)(tempResult[0] * 255.0 + 0.5);

                valueMapping[storedValue] = bitmap[i];
            }
        }

        /// <summary>
        /// Gets mask renderer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetMaskRenderer()
        {
            return new ToolboxTree(this);
        }

        internal override int TestAction()
        {
            return Bounds.Height * Bounds.Width;
        }

        internal override void CloneReference(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
            int width = Bounds.Width;
            int height = Bounds.Height;

            byte[] bitmap = Bitmap;
            stream.Write(bitmap, 0, width * height);
        }

        internal override void ListBuilder(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
            byte[] bitmap = Bitmap;

            if (compression == TiffCompression.AdobeDeflate)
            {
                long originalPosition, encodedLength;
                originalPosition = stream.Position;
                // As with the color surface, the position is advanced past the compressed data
                // after Flate encoding.
                encodedLength = Filter.FlateEncode(new MemoryStream(bitmap), stream);
                stream.Position = originalPosition + encodedLength;
            }
            else
            {
                MemoryStream memoryStream = new MemoryStream(bitmap);
                LzwFilter filter = new LzwFilter(new PdfCosDictionary());
                filter.Encode(memoryStream, stream);
            }
        }

        /// <summary>
        /// Reads processed line of data.
        /// </summary>
        /// <param name="y">Index of the image line to read.</param>
        /// <param name="buffer">Buffer to read the line; still may be NULL, if not available for the surface.</param>
        /// <param name="offset">The zero-based byte offset in the buffer at which to begin reading the line.</param>
        /// <param name="count">The amount of bytes to read.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int scanLine = Bounds.Width;
            Buffer.BlockCopy(Bitmap, y * scanLine, buffer, offset, scanLine);
        }
    }
}

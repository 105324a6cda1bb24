/*
 * Holds a single-channel 8-bit surface, one byte per pixel and one array per row, and lets it act
 * as a soft mask through IMaskRenderingSurface. Bounds place the rows in page space: row 0 is
 * Bounds.Y1 and column 0 is Bounds.X1, and every extract, expand, merge and union translates
 * coordinates through those origins. Masks combine by multiplication in Merge and by saturating
 * addition in Union, with 0 and 255 handled as shortcuts. The TIFF writers emit one strip per row,
 * either raw or compressed with Flate or LZW, and fill the caller's offset and byte-count arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.PdfFunctions;
using MivaFen.Render.Uwp;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfGray8StripRenderingSurface : PdfStripRenderingSurface<byte>, IMaskRenderingSurface
	{
		public PdfGray8StripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		public PdfGray8StripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal PdfGray8StripRenderingSurface(int x, int y, int width, int height)
			: this((byte[][])null, x, y, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)] internal PdfGray8StripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height)
			: base(bitmap, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			// One byte per pixel and no alpha channel; the byte itself is the gray or mask value.
			pixelSize = 1;

			if (bitmap == null)
			{
				AllocateBitmap(x, y, width, height);
			}

			hasAlphaChannel = false;
			channelCount = 1;
		}

		internal override void CreateRenderers(int length)
		{
			renderers = new PdfGray8StripRenderingWorkerThreadInfo[length];

			for (int i = 0; i < length; i++)
			{
				renderers[i] = new PdfGray8StripRenderingWorkerThreadInfo(this);
			}
		}

		internal override void AllocateBitmap(int x, int y, int width, int height)
		{
			base.AllocateBitmap(x, y, width, height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Only the averaged color is stored; this format has no place for the alpha argument.
			byte value = (byte)((r + g + b) / 3);

			foreach (byte[] line in Bitmap)
			{
				for (int i = 0; i < line.Length; i += pixelSize)
				{
					line[i] = value;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
		}

		internal override void PostProcess()
		{
		}

		internal override bool CanReuseBuffer(int width, int height)
		{
			byte[][] bitmap = Bitmap;

			// Ensure the bitmap has at least `height` rows
			// Ensure that at least the first row has `width` pixels
			return bitmap.Length >= height && !(bitmap[0].Length < width * pixelSize);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The copy becomes a gray-plus-alpha surface, not another Gray8 one: each gray byte
			// lands at an even index and its alpha is set to 255, fully opaque.
			GrayAlphaStripRenderingSurface converter = new GrayAlphaStripRenderingSurface(x, y, width, height);

			if (copyData)
			{
				byte[][] sourceBitmap = Bitmap;
				byte[][] destinationBitmap = converter.Bitmap;

				for (int i = 0; i < height; i++)
				{
					byte[] sourceLine = sourceBitmap[y - Bounds.Y1 + i];
					byte[] destinationLine = destinationBitmap[i];

					for (int j = 0; j < width; j++)
					{
						// With Bounds.X1 = 50 and x = 60, source byte 10 + j goes to destination
						// byte 2 * j.
						destinationLine[2 * j] = sourceLine[x - Bounds.X1 + j];
						destinationLine[2 * j + 1] = 255;
					}
				}
			}

			return converter;
		}

		internal override void WriteRaw(Stream stream)
		{
			// using a local reference for the destiny bitmap should be faster
			byte[][] bitmapToWrite = Bitmap;

			// The row length in bytes equals the pixel width, because each pixel is a single byte.
			int bytesSize = Width;

			for (int i = 0; i < Height; i++)
				stream.Write(bitmapToWrite[i], 0, bytesSize);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public object MaskBitmap
        {
            get
            {
                return Bitmap;
            }
        }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public BoundingBox MaskBounds
		{
			get
			{
				return Bounds;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Extract(BoundingBox extractBounds)
		{
			// Matching bounds return this same instance rather than a copy, so changes made
			// through the result also change this surface.
			if (extractBounds.X1 == Bounds.X1 && extractBounds.Y1 == Bounds.Y1 && extractBounds.X2 == Bounds.X2 && extractBounds.Y2 == Bounds.Y2)
				return this;

			// The new surface is allocated at origin (0, 0) and then given the requested bounds,
			// so its row 0 corresponds to extractBounds.Y1.
			PdfGray8StripRenderingSurface extractSurface = new PdfGray8StripRenderingSurface(extractBounds.Width, extractBounds.Height);

			extractSurface.Bounds = extractBounds;

			int height = extractBounds.Height;
			int width = extractBounds.Width;

			int offsetY = extractBounds.Y1 - Bounds.Y1;

			byte[][] sourceBitmap = Bitmap;
			byte[][] destinationBitmap = extractSurface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				// Source row and column are shifted by the distance between the two origins:
				// extracting from Y1 = 40 when Bounds.Y1 = 30 starts at source row 10.
				Buffer.BlockCopy(sourceBitmap[y + offsetY], (extractBounds.X1 - Bounds.X1), destinationBitmap[y], 0, width);
			}

			return extractSurface;
		}

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Expand(BoundingBox expandBounds)
        {
            if (expandBounds.X1 == Bounds.X1 && expandBounds.Y1 == Bounds.Y1 && expandBounds.X2 == Bounds.X2 && expandBounds.Y2 == Bounds.Y2)
                return this;

            PdfGray8StripRenderingSurface merged = new PdfGray8StripRenderingSurface(expandBounds.Width, expandBounds.Height);
            merged.Bounds = expandBounds;


            byte[][] mergedBitmap = merged.Bitmap;

            // fill mask with transparency
            for (int y = 0; y < mergedBitmap.Length; y++)
            {
                for (int x = 0; x < mergedBitmap[y].Length; x++)
                {
                    mergedBitmap[y][x] = 255;
                }
            }


            // This surface's rows are pasted at their offset inside the larger mask. With
            // Bounds.X1 = 10 and expandBounds.X1 = 0, each row lands starting at column 10, and
            // everything outside keeps the 255 fill.
            int width = Bounds.Width;
            int height = Bounds.Height;

            byte[][] sourceBitmap = Bitmap;

            for (int y = 0; y < height; y++)
            {
                Buffer.BlockCopy(sourceBitmap[y], 0, mergedBitmap[y + Bounds.Y1 - merged.Bounds.Y1], (Bounds.X1 - merged.Bounds.X1), width);
            }


            return merged;
        }


		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
		{
			// Works on a copy of this mask as the merge target, so this surface's own pixels stay
			// unchanged; pixels of the copy outside mergeBounds keep their original values.
			PdfGray8StripRenderingSurface bottomMask = new PdfGray8StripRenderingSurface(Bounds.Width, Bounds.Height);
			bottomMask.Bounds = Bounds;

			byte[][] source = Bitmap;
			byte[][] destination = bottomMask.Bitmap;

			for (int i = 0; i < Height; i++)
			{
				Buffer.BlockCopy(source[i], 0, destination[i], 0, Width);
			}

			return Merge(topMask, bottomMask, mergeBounds);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
		{
			int height = mergeBounds.Height;
			int width = mergeBounds.Width;


			// This instance is the bottom mask. The merged mask is written with the bottom
			// offsets, so it must share the bottom mask's bounds, as the two-argument overload
			// arranges.
			PdfGray8StripRenderingSurface bottomMask = this;

			PdfGray8StripRenderingSurface topMask = (PdfGray8StripRenderingSurface)_topMask;
			PdfGray8StripRenderingSurface mergedMask = (PdfGray8StripRenderingSurface)_mergedMask;

			// The offsets turn a position inside mergeBounds into row and column indices of each
			// mask, so mergeBounds must lie inside both masks.
			int offsetBottomX = mergeBounds.X1 - bottomMask.Bounds.X1;
			int offsetBottomY = mergeBounds.Y1 - bottomMask.Bounds.Y1;

			int offsetTopX = mergeBounds.X1 - topMask.Bounds.X1;
			int offsetTopY = mergeBounds.Y1 - topMask.Bounds.Y1;

			int topY;
			int topX;
			int bottomY;
			int bottomX;


			byte[][] bottomBitmap = Bitmap;
			byte[][] topBitmap = topMask.Bitmap;
			byte[][] mergedBitmap = mergedMask.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					topY = y + offsetTopY;
					topX = x + offsetTopX;


					bottomY = y + offsetBottomY;
					bottomX = x + offsetBottomX;


					// Mask values multiply: 0 on either side yields 0, 255 on one side passes the
					// other value through, and the general case approximates bottom * top / 255.
					if (bottomBitmap[bottomY][bottomX] == 0 || topBitmap[topY][topX] == 0)
					{
						mergedBitmap[bottomY][bottomX] = 0;
					}
					else if (bottomBitmap[bottomY][bottomX] == 255)
					{
						mergedBitmap[bottomY][bottomX] = topBitmap[topY][topX];
					}
					else if (topBitmap[topY][topX] == 255)
					{
						mergedBitmap[bottomY][bottomX] = bottomBitmap[bottomY][bottomX];
					}
					else
					{
						// For 128 and 128 this gives (255 + 16384) >> 8 = 64.
						mergedBitmap[bottomY][bottomX] = (byte)((0xff + bottomBitmap[bottomY][bottomX] * topBitmap[topY][topX]) >> 8);
					}
				}
			}

			return mergedMask;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
		{
			PdfGray8StripRenderingSurface mask1 = (PdfGray8StripRenderingSurface)_mask1;
			PdfGray8StripRenderingSurface mask2 = (PdfGray8StripRenderingSurface)_mask2;

			// The result spans the smallest box holding both masks; this instance's own bitmap
			// takes no part.
			BoundingBox boundingBoxOfBothMasks = BoundingBox.Union(mask1.Bounds, mask2.Bounds);

			PdfGray8StripRenderingSurface unionSurface = new PdfGray8StripRenderingSurface(boundingBoxOfBothMasks.X1,
																						   boundingBoxOfBothMasks.Y1,
																						   boundingBoxOfBothMasks.Width,
																						   boundingBoxOfBothMasks.Height);
			byte[][] unionSurfaceBitmap = unionSurface.Bitmap;


			// mask2 is pasted first, so outside the overlap its values stand as they are.
			for (int y = 0; y < mask2.Bounds.Height; y++)
			{
				Buffer.BlockCopy(mask2.Bitmap[y], 0, unionSurfaceBitmap[y + mask2.Bounds.Y1 - unionSurface.Bounds.Y1], (mask2.Bounds.X1 - unionSurface.Bounds.X1), mask2.Bounds.Width);
			}

			// These tests treat X2 and Y2 as inclusive edges when deciding that the boxes do not
			// touch.
			if (mask1.Bounds.X1 > mask2.Bounds.X2 || mask1.Bounds.X2 < mask2.Bounds.X1 || mask1.Bounds.Y1 > mask2.Bounds.Y2 || mask1.Bounds.Y2 < mask2.Bounds.Y1)
			{
				// no overlap
				for (int y = 0; y < mask1.Bounds.Height; y++)
				{
					Buffer.BlockCopy(mask1.Bitmap[y],
						   0,
						   unionSurfaceBitmap[y + mask1.Bounds.Y1 - unionSurface.Bounds.Y1],
						   (mask1.Bounds.X1 - unionSurface.Bounds.X1),
						   mask1.Bounds.Width);
				}
			}
			else
			{
				// overlap 
				byte[][] mask1Bitmap = mask1.Bitmap;


				for (int y = 0; y < mask1.Bounds.Height; y++)
				{
					for (int x = 0; x < mask1.Bounds.Width; x++)
					{
						// Where the masks overlap, coverage adds and clips at 255: 100 and 50 give
						// 150, 200 and 100 give 255, and a 255 on either side forces 255.
						if (unionSurfaceBitmap[y + mask1.Bounds.Y1 - unionSurface.Bounds.Y1][mask1.Bounds.X1 - unionSurface.Bounds.X1 + x] == 255 || mask1Bitmap[y][x] == 255)
						{
							unionSurfaceBitmap[y + mask1.Bounds.Y1 - unionSurface.Bounds.Y1][mask1.Bounds.X1 - unionSurface.Bounds.X1 + x] = 255;
						}
						else
						{
							int value = unionSurfaceBitmap[y + mask1.Bounds.Y1 - unionSurface.Bounds.Y1][mask1.Bounds.X1 - unionSurface.Bounds.X1 + x] + mask1Bitmap[y][x];

							if (value > 255)
							{
								value = 255;
							}

							unionSurfaceBitmap[y + mask1.Bounds.Y1 - unionSurface.Bounds.Y1][mask1.Bounds.X1 - unionSurface.Bounds.X1 + x] = (byte)value;
						}
					}
				}
			}

			return unionSurface;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
        {
            // Each row is its own array with one byte per pixel, so the index depends only on the
            // column; y, yOrigin and width are not used.
            return x - xOrigin;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public byte[] GetMaskLine(int y, int yOrigin)
        {
            // Converts a page-space y into a row index using the caller's origin.
            return Bitmap[y - yOrigin];
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Adjust(byte alpha)
        {
            // At 255 the scaling formula returns every value unchanged, so the loop is skipped.
            if (alpha != 255)
            {
                byte[][] mask = Bitmap;

                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        // Uses the same approximate multiply as Merge: value 200 with alpha 128
                        // gives (255 + 25600) >> 8 = 100.
                        mask[y][x] = (byte)((0xff + mask[y][x] * alpha) >> 8);
                    }
                }
            }
        }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void ApplyTransferFunction(PdfFunction transferFunction)
		{
			// Caches the result for each input byte, so the function is evaluated at most 256
			// times whatever the surface size.
			Dictionary<byte, byte> calculatedFunctions = new Dictionary<byte, byte>();

			byte originalValue;
			double[] input = new double[1];
			double[] result;

			byte[][] bitmap = Bitmap;

			for (int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++)
				{
					if (calculatedFunctions.ContainsKey(bitmap[y][x]))
					{
						bitmap[y][x] = calculatedFunctions[bitmap[y][x]];
					}
					else
					{
						originalValue = bitmap[y][x];

						// Byte values map into 0..1 for the function and back with rounding: a
						// result of 0.5 becomes 127.5 + 0.5, stored as 128.
						input[0] = bitmap[y][x]/255.0;

						result = transferFunction.Calculate(input);

						bitmap[y][x] = (byte)((result[0] * 255) + 0.5);

						// The cache key is the value read before it was overwritten, so later
						// pixels with the same original value reuse the result.
						calculatedFunctions[originalValue] = bitmap[y][x];
					}
				}
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object GetMaskRenderer()
		{
			// Each call returns a new renderer bound to this surface.
			return new StripMaskSurfaceRenderer(this);
		}

		internal override void WriteTiffStrips(Stream stream, int[] stripOffsets, int[] stripByteCounts)
		{
			// One strip per row, uncompressed, each exactly Width bytes.
			int width = Width;

			byte[][] bitmapToWrite = Bitmap;

			for (int i = 0; i < Height; i++)
			{
				// stripOffsets receives each row's start offset in the stream and stripByteCounts its byte
				// count.
				stripOffsets[i] = (int)stream.Position;

				stream.Write(bitmapToWrite[i], 0, width);

				stripByteCounts[i] = width;
			}
		}

		internal override void WriteCompressedTiffStrips(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
		{
			int width = Bounds.Width;
			int height = Bounds.Height;

			byte[][] sourceBitmap = Bitmap;

			long length1;

			if (compression == TiffCompression.Zip)
			{
				for (int y = 0; y < height; y++)
				{
					stripOffsets[y] = (int)stream.Position;


					// The return value of FlateEncode is taken as the compressed size, and the
					// stream is then positioned right after that data so the next strip starts
					// there.
					length1 = Filter.FlateEncode(new MemoryStream(sourceBitmap[y]), stream);

					stream.Position = stripOffsets[y] + length1;

					stripByteCounts[y] = (int)length1;
				}
			}
			else
			{
				for (int y = 0; y < height; y++)
				{
					stripOffsets[y] = (int)stream.Position;

					MemoryStream ms = new MemoryStream(sourceBitmap[y]);

					// A new LZW filter is built for each row so every strip is encoded on its own;
					// its byte count is read back from how far the stream advanced.
					LzwFilter filter = new LzwFilter(new PdfCosDictionary());

					filter.Encode(ms, stream);

					stripByteCounts[y] = (int)(stream.Position - stripOffsets[y]);
				}
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int length = Bounds.Width;

			// Copies Bounds.Width bytes of row y, one per pixel; the count argument does not limit
			// the copy.
			Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, length);
		}
	}
}

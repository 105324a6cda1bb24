using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.PdfFunctions;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Specifies a rendering surface for the Gray 8 Pixel format.
	/// </summary>
	public class PdfGray8RenderingSurface : PdfByteRenderingSurface, IMaskRenderingSurface
	{
		/// <summary>
		/// Initializes a new instance of the PdfGray8RenderingSurface class with default width and height. 
		/// </summary>
		public PdfGray8RenderingSurface()
		{
			// An empty surface with zero-size bounds and a zero-length buffer, so size checks like
			// SearchView fail for any non-zero size.
			this.OpenReference(0, 0, 0, 0);
		}

		/// <summary>
		/// Initializes a new instance of the PdfGray8RenderingSurface class with the specified width and height. 
		/// </summary>
		/// <param name="width">
		/// The width of the rendering surface.
		/// </param>
		/// <param name="height">
		/// The height of the rendering surface.
		/// </param>
		public PdfGray8RenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
			hasAlphaChannel = false; // does not support alpha channel
		}

		/// <summary>
		/// Initializes a new instance of the PdfGray8RenderingSurface class with the specified location, width, and height. 
		/// </summary>
		/// <param name="x">
		/// The horizontal location of the rendering surface.
		/// </param>
		/// <param name="y">
		/// The vertical location of the rendering surface.
		/// </param>
		/// <param name="width">
		/// The width of the rendering surface.
		/// </param>
		/// <param name="height">
		/// The height of the rendering surface.
		/// </param>
		public PdfGray8RenderingSurface(int x, int y, int width, int height)
		{
			this.OpenReference(x, y, width, height);
		}

		/// <summary>
		/// The buffer holds one byte per pixel in row-major order, and Bounds is stored as corner
		/// coordinates. For example, x = 10, width = 5 gives X1 = 10 and X2 = 15.
		/// </summary>
		internal override void OpenReference(int x, int y, int width, int height)
		{
			this.bitmap = new byte[width * height];
			this.channelCount = 1;
			this.type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ExtractMethod(int count)
		{
			this.activeCancel = new StoreStream[count];
			for(int i = 0; i < count; i++)
			{
				this.activeCancel[i] = new StoreStream(this);
			}
		}

		internal override void AttachDatabase()
		{
			return;
		}

		/// <summary>
		/// Creates a compatible rendering surface with specified width, height, and optionally coping the data from the original surface. 
		/// </summary>
		/// <param name="x">
		/// The horizontal location of the rendering surface.
		/// </param>
		/// <param name="y">
		/// The vertical location of the rendering surface.
		/// </param>
		/// <param name="width">
		/// The width of the rendering surface.
		/// </param>
		/// <param name="height">
		/// The height of the rendering surface.
		/// </param>
		/// <param name="copyData">
		/// Specifies whether to copy image data from original surface.
		/// </param>
		/// <returns>
		/// The created rendering surface.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The compatible surface is gray plus opacity, not single-channel, so copied pixels
			// need an opacity byte as well.
			PdfGray8AlphaRenderingSurface compatibleSurface = new PdfGray8AlphaRenderingSurface(x, y, width, height);

			if (copyData == true)
			{
				byte[] compatableBitmap = compatibleSurface.Bitmap;

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						// Source and target rectangles differ, so the requested x and y are
						// shifted by this surface's origin. The requested area must lie inside
						// Bounds or the index leaves the buffer.
						compatableBitmap[2 * (i * width + j)] = bitmap[(y - Bounds.Y1 + i) * Width + (x - Bounds.X1 + j)];
						// Every copied pixel is made fully opaque, because this surface carries no
						// opacity of its own.
						compatableBitmap[2 * (i * width + j) + 1] = 255;
					}
				}
			}

			return compatibleSurface;
		}

		/// <summary>
		/// Clears the whole rendering surface and fills it with the specified color.
		/// </summary>
		/// <param name="red">
		/// The red component value.
		/// </param>
		/// <param name="green">
		/// The green component value.
		/// </param>
		/// <param name="blue">
		/// The blue component value.
		/// </param>
		/// <param name="opacity">
		/// The opacity chanel value is ignored.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte red, byte green, byte blue, byte opacity)
		{
			// Integer average of the three components; red 255 with green and blue 0 gives 85. The
			// opacity argument has no effect here.
			byte gray = (byte)((red + green + blue) / 3);
			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = gray;
			}
			return;
		}

		internal override bool SearchView(int width, int height)
		{
			// True when the current buffer is large enough for the requested size.
			return (bitmap.Length >= width * height);
		}

		internal override void SortContext(Stream stream)
		{
			stream.Write(this.bitmap, 0, Width * Height);
			return;
		}
		
		/// <summary>
		/// Gets raw bitmap data of mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object MaskBitmap
		{
			get
			{
				return this.bitmap;
			}
		}

		/// <summary>
		/// Gets bounding box of the mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox MaskBounds
		{
			get
			{
				return this.Bounds;
			}
		}

		/// <summary>
		/// Extracts area of mask.
		/// </summary>
		/// <param name="extractBounds">
		/// Bounds of area to extract.
		/// </param>
		/// <returns>
		/// New mask containg extracted area.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Extract(BoundingBox extractBounds)
		{
			// When the bounds match exactly, the same instance is returned rather than a copy.
			// Callers that change the result also change this mask.
			if ((extractBounds.X1 == Bounds.X1) && (extractBounds.Y1 == Bounds.Y1) && (extractBounds.X2 == Bounds.X2) && (extractBounds.Y2 == Bounds.Y2))
			{
				return this;
			}

			// The requested area must lie inside Bounds. Each row is copied as one block, starting
			// from this mask's row and column offsets.
			PdfGray8RenderingSurface extractedMask = new PdfGray8RenderingSurface(extractBounds.Width, extractBounds.Height);
			extractedMask.Bounds = extractBounds;

			int height = extractBounds.Height;
			int width = extractBounds.Width;
			int yOffset = extractBounds.Y1 - this.Bounds.Y1;
			
			for (int dy = 0; dy < height; dy++)
			{
				Buffer.BlockCopy(this.bitmap, ((dy + yOffset) * this.Bounds.Width) + (extractBounds.X1 - this.Bounds.X1), extractedMask.bitmap, dy * width, width);
			}

			return extractedMask;
		}

		/// <summary>
		/// Expands mask.
		/// </summary>
		/// <param name="expandBounds">
		/// Bounds of area to expand.
		/// </param>
		/// <returns>
		/// New expanded mask.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Expand(BoundingBox expandBounds)
		{
			// When the bounds match exactly, the same instance is returned rather than a copy.
			if ((expandBounds.X1 == Bounds.X1) && (expandBounds.Y1 == Bounds.Y1) && (expandBounds.X2 == Bounds.X2) && (expandBounds.Y2 == Bounds.Y2))
			{
				return this;
			}

			PdfGray8RenderingSurface expandedMask = new PdfGray8RenderingSurface(expandBounds.Width, expandBounds.Height);
			expandedMask.Bounds = expandBounds;

			// The area outside the old mask is filled with 255, so pixels added by the growth do
			// not mask anything out.
			for (int i = 0; i < expandedMask.bitmap.Length; i++)
			{
				expandedMask.bitmap[i] = 255;
			}

			int width = this.Bounds.Width;
			int height = this.Bounds.Height;
			int copyOffset;
			for (int i = 0; i < height; i++)
			{
				// Places each source row at this mask's offset inside the larger bounds. The
				// current bounds must lie entirely within expandBounds.
				copyOffset = (this.Bounds.Y1 - expandedMask.Bounds.Y1) * expandedMask.Width + (this.Bounds.X1 - expandedMask.Bounds.X1) + i * expandedMask.Width;
				Buffer.BlockCopy(this.bitmap, i * width, expandedMask.Bitmap, copyOffset, width);
			}

			return expandedMask;
		}

		/// <summary>
		/// Merges two masks.
		/// </summary>
		/// <param name="topMask">
		/// The top mask.
		/// </param>
		/// <param name="mergeBounds">
		/// The bounds of the masks to merge.
		/// </param>
		/// <returns>
		/// The merged mask.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
		{
			// The result starts as a full copy of this mask, so pixels outside mergeBounds keep
			// their current values.
			PdfGray8RenderingSurface mergedMask = new PdfGray8RenderingSurface(Bounds.Width, Bounds.Height);
			mergedMask.Bounds = this.Bounds;
			Buffer.BlockCopy(this.bitmap, 0, mergedMask.bitmap, 0, mergedMask.bitmap.Length);
			
			return Merge(topMask, mergedMask, mergeBounds);
		}

		/// <summary>
		/// Merges two masks to the mask specified by _mergedMask.
		/// </summary>
		/// <param name="_topMask">
		/// The top mask.
		/// </param>
		/// <param name="_mergedMask">
		/// The merged mask.
		/// </param>
		/// <param name="mergeBounds">
		/// The bounds of the masks to merge.
		/// </param>
		/// <returns>
		/// The merged mask.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
		{
			// Merges by multiplying the two masks inside mergeBounds. The target is indexed with
			// this mask's layout, so it must share this mask's bounds and width. Both masks must
			// cover mergeBounds.
			int height = mergeBounds.Height;
			int width = mergeBounds.Width;
			
			PdfGray8RenderingSurface topMask = (PdfGray8RenderingSurface)_topMask;
			PdfGray8RenderingSurface mergedMask = (PdfGray8RenderingSurface)_mergedMask;
			
			int thisBitmapYOffset = mergeBounds.Y1 - this.Bounds.Y1;
			int thisBitmapXOffset = mergeBounds.X1 - this.Bounds.X1;
			int thisBitmapWidth = this.Bounds.Width;

			int topBitmapXOffset = mergeBounds.X1 - topMask.Bounds.X1;
			int topBitmapYOffset = mergeBounds.Y1 - topMask.Bounds.Y1;
			int topBitmapWidth = topMask.Width;

			int topIndex;
			int topIndexLine;
			int currentIndex;
			int currentIndexLine;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					topIndexLine = (y + topBitmapYOffset) * topBitmapWidth;
					topIndex = topIndexLine + (x + topBitmapXOffset);

					currentIndexLine = (y + thisBitmapYOffset) * thisBitmapWidth;
					currentIndex = currentIndexLine + (x + thisBitmapXOffset);

					// Zero in either mask always gives zero, and 255 in either mask passes the
					// other value through unchanged. This skips the multiply for the common cases.
					if ((bitmap[currentIndex] == 0) || (topMask.bitmap[topIndex] == 0))
					{
						mergedMask.Bitmap[currentIndex] = 0;
					}
					else
					{
						if (bitmap[currentIndex] == 255)
						{
							mergedMask.Bitmap[currentIndex] = (byte)(topMask.bitmap[topIndex]);
						}
						else
						{
							if (topMask.Bitmap[topIndex] == 255)
							{
								mergedMask.Bitmap[currentIndex] = (byte)(bitmap[currentIndex]);
							}
							else
							{
								// The addition binds before the shift, so this is (255 + a*b) >>
								// 8, which approximates a*b/255. For a = b = 128, (255 + 16384) >>
								// 8 = 64.
								mergedMask.Bitmap[currentIndex] = (byte)(255 + bitmap[currentIndex] * topMask.bitmap[topIndex] >> 8);
							}
						}
					}
				}
			}

			return mergedMask;
		}

		/// <summary>
		/// Unions two masks.
		/// </summary>
		/// <param name="_mask1">
		/// The first mask.
		/// </param>
		/// <param name="_mask2">
		/// The second mask.
		/// </param>
		/// <returns>
		/// Union of two masks.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
		{
			// The result covers the union of both bounds. Pixels covered by neither mask stay 0.
			PdfGray8RenderingSurface mask1 = (PdfGray8RenderingSurface)_mask1;
			PdfGray8RenderingSurface mask2 = (PdfGray8RenderingSurface)_mask2;

			BoundingBox mergedBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);

			PdfGray8RenderingSurface mask3 = new PdfGray8RenderingSurface(mergedBounds.X1, mergedBounds.Y1, mergedBounds.Width, mergedBounds.Height);

			// copy the m2 mask to m3

			for (int h = 0; h < mask2.Bounds.Height; h++)
			{
				// The second mask is copied row by row into its place in the combined buffer
				// first. The first mask is then combined over it.
				Buffer.BlockCopy(mask2.Bitmap, h * mask2.Bounds.Width, mask3.Bitmap, ((mask2.Bounds.Y1 - mask3.Bounds.Y1 + h) * mask3.Bounds.Width) + (mask2.Bounds.X1 - mask3.Bounds.X1), mask2.Bounds.Width);
			}

			// copy mask1 to mask 3
			if ((mask1.Bounds.X1 > mask2.Bounds.X2) || (mask1.Bounds.X2 < mask2.Bounds.X1) || (mask1.Bounds.Y1 > mask2.Bounds.Y2) || (mask1.Bounds.Y2 < mask2.Bounds.Y1))
			{
				// no intersect.. just copy
				for (int h = 0; h < mask1.Bounds.Height; h++)
				{
					Buffer.BlockCopy(mask1.Bitmap, h * mask1.Bounds.Width, mask3.Bitmap, ((mask1.Bounds.Y1 - mask3.Bounds.Y1 + h) * mask3.Bounds.Width) + (mask1.Bounds.X1 - mask3.Bounds.X1), mask1.Bounds.Width);
				}
			}
			else
			{
				int extentsOffset1 = ((mask1.Bounds.Y1 - mask3.Bounds.Y1) * mask3.Bounds.Width) + (mask1.Bounds.X1 - mask3.Bounds.X1);
				int mask1offset = 0;

				for (int i = 0; i < mask1.Bounds.Height; i++)
				{
					for (int j = 0; j < mask1.Bounds.Width; j++)
					{
						// Where the masks overlap, the union is an additive sum capped at 255.
						// Values of 200 and 100 give 255, and 40 and 30 give 70.
						if ((mask3.Bitmap[extentsOffset1 + j] == 255) || (mask1.Bitmap[mask1offset + j] == 255))
						{
							(mask3.Bitmap[extentsOffset1 + j]) = 255;
						}
						else
						{
							int u8 = mask3.Bitmap[extentsOffset1 + j] + mask1.Bitmap[mask1offset + j];
							if (u8 > 255)
							{
								u8 = 255;
							}
							mask3.Bitmap[extentsOffset1 + j] = (byte)(u8);
						}
					}
					// Move both offsets down by their own row width, since the two buffers have
					// different widths.
					extentsOffset1 += mask3.Bounds.Width;
					mask1offset += mask1.Bounds.Width;
				}
			}
			return mask3;
		}

		/// <summary>
		/// Gets the index  for the specified pixel.
		/// </summary>
		/// <param name="x">
		/// The horizontal position of the pixel.
		/// </param>
		/// <param name="y">
		/// The vertical position of the pixel.
		/// </param>
		/// <param name="xOrigin">
		/// The horizontal position of the mask origin.
		/// </param>
		/// <param name="yOrigin">
		/// The vertical position of the mask origin.
		/// </param>
		/// <param name="width">
		/// The mask width.
		/// </param>
		/// <returns>
		/// The mask index.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
		{
			// Row-major index relative to the mask origin. For origin (10, 20), width 5 and pixel
			// (12, 21), the index is 1*5 + 2 = 7.
			return ((y - yOrigin) * width) + (x - xOrigin);
		}

		/// <summary>
		/// Gets bitmap for the specified line.
		/// </summary>
		/// <param name="y">
		/// The line index.
		/// </param>
		/// <param name="yOrigin">
		/// The vertical position of the mask origin.
		/// </param>
		/// <returns>
		/// The mask bitmap.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] GetMaskLine(int y, int yOrigin)
		{
			// The whole buffer is returned for every line. Callers locate a pixel with
			// GetIndexForPixel rather than by a per-line offset.
			return this.bitmap;
		}

		/// <summary>
		/// Ajusts the alpha channel of the mask.
		/// </summary>
		/// <param name="alpha">
		/// The opacity.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Adjust(byte alpha)
		{
			// Scaling by 255 returns each value unchanged; 255 gives (255 + 65025) >> 8 = 255. The
			// pass is therefore skipped.
			if (alpha != 255)
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					// Uses the same (255 + v*a) >> 8 scaling as Merge. For v = 200 and a = 128,
					// the result is 100.
					this.bitmap[i] = (byte)(255 + bitmap[i] * alpha >> 8);
				}
			}
		}

		/// <summary>
		/// Applies transfer function to the mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ApplyTransferFunction(PdfFunction transferFunction)
		{
			// cached function results to improove speed
			Dictionary<byte, byte> cacheGrayValues = new Dictionary<byte, byte>();

			byte grayByte;
			double[] input = new double[1];
			double[] output;

			for (int i = 0; i < this.bitmap.Length; i++)
			{
				// The cache is keyed by the original byte value, so the function is evaluated at
				// most 256 times however large the mask is.
				if (cacheGrayValues.ContainsKey(this.bitmap[i]))
				{
					this.bitmap[i] = cacheGrayValues[this.bitmap[i]];
					continue;
				}

				// The input value is saved before the pixel is overwritten, so the cache maps
				// input to output and not output to itself.
				grayByte = bitmap[i];

				input[0] = this.bitmap[i] / 255.0;
				output = transferFunction.Calculate(input);
				// Output is assumed to be in 0..1, and the value is rounded to the nearest byte.
				// An output of 0.5 gives 128.
				this.bitmap[i] = (byte)(output[0] * 255 + 0.5);

				cacheGrayValues[grayByte] = this.bitmap[i];
			}
			return;
		}

		/// <summary>
		/// Gets the mask renderer.
		/// </summary>
		/// <returns>
		/// The renderer.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetMaskRenderer()
		{
			return new OutlineLayout(this);
		}

		internal override int EditFunction()
		{
			// Pixel count, which equals the byte count because there is one channel.
			return Bounds.Height * Bounds.Width;
		}
		
		internal override void SortCommand(Stream stream, int[] rootContainer, int[] containerCache)
		{
			int width = Bounds.Width;
			int height = Bounds.Height;
			byte[] bitmapData = Bitmap;

			stream.Write(bitmapData, 0, width * height);
			return;
		}

		internal override void RegisterTreeNode(Stream encoder, TiffCompression compression, int[] rootContainer, int[] containerCache)
		{
			int width = Bounds.Width;
			int height = Bounds.Height;
			byte[] bitmapData = Bitmap;

			if (compression == TiffCompression.Deflate)
			{
				// Keeps the start position so the stream can be left just past the compressed
				// data. The returned length is taken as the number of bytes written.
				long offset = encoder.Position;

				MemoryStream @in = new MemoryStream(bitmapData);

				long len = Filter.FlateEncode(@in, encoder);

				encoder.Position = offset + len;
			}
			else
			{
				MemoryStream @in = new MemoryStream(bitmapData);
				// Any compression other than Deflate falls back to LZW.
				LzwFilter encoder1 = new LzwFilter(new PdfCosDictionary());
				encoder1.Encode(@in, encoder);
			}
		}
		
		/// <summary>
		/// Reads the row of pixels after image processing conversion or decodering.
		/// </summary>
		/// <param name="y">
		/// The row index.
		/// </param>
		/// <param name="buffer">
		/// The destination buffer.
		/// </param>
		/// <param name="offset">
		/// The destination buffer offset.
		/// </param>
		/// <param name="count">
		/// The row length.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int imageWidth = this.Bounds.Width;

			// One byte per pixel, so a row starts at y * width. The count argument is not used,
			// and a full row of the surface width is always copied.
			System.Buffer.BlockCopy(this.Bitmap, (y * imageWidth), buffer, offset, imageWidth);

			return;

		}

	}

}

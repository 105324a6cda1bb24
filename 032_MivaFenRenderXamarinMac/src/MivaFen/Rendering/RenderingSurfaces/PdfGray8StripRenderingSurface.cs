/*
 * Holds a one-byte-per-pixel grayscale bitmap as an array of rows and uses it as a soft mask,
 * where 0 counts as transparent and 255 as fully passing. Extract, Expand, Merge and Union build
 * new surfaces of this type. They copy or combine rows by turning the difference between two
 * bounding boxes' X1/Y1 into row and byte offsets, which works because one byte is one pixel.
 * Adjust and ApplyTransferFunction rewrite the bytes in place. The stream writers emit one entry
 * per row into caller-supplied offsets and lengths arrays, either raw or compressed with Deflate
 * or LZW.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Rendering.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.PdfFunctions;
using MivaFen.Render.Xamarin.Mac;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// A single-channel surface with pixelSize 1 and no alpha channel. It also implements the mask
	/// interface, so the mask operations below can pass it around as IMaskRenderingSurface.
	/// </summary>
	public class PdfGray8StripRenderingSurface : PdfStripRenderingSurface<byte>, IMaskRenderingSurface
	{
		public PdfGray8StripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}
		public PdfGray8StripRenderingSurface() : this(0, 0, 0, 0)
		{
		}

		internal PdfGray8StripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{
		}
		/// <summary>
		/// Every other constructor ends up here. A null bitmap makes it call TestStub with the
		/// given bounds, and the mask operations below read Bitmap straight after constructing a
		/// surface through this path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfGray8StripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 1;
			if (bitmap == null)
				TestStub(x, y, width, height);
			hasAlphaChannel = false;
			channelCount = 1;
		}

		/// <summary>
		/// Creates count FormSettings objects, each given this surface, and stores them in
		/// parentManager through a StubScope array variable.
		/// </summary>
		internal override void ListDatabase(int count)
		{
			StubScope[] lines = new FormSettings[count];
			parentManager = lines;
			for (int i = 0; i < count; i++)
				parentManager[i] = new FormSettings(this);
		}

		internal override void TestStub(int x, int y, int width, int height)
		{
			base.TestStub(x, y, width, height);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Collapses the colour to the integer mean of r, g and b and writes it to every byte.
			// For example, (255, 0, 0) gives 85. The a argument has no channel to go to here.
			var pixels = (byte[][])this.Bitmap;

			var c = (byte)((r + g + b)/3);

			foreach (var line in pixels)
			{
				var i = 0;
				while (i < line.Length)
				{
					line[i] = c;
					i += pixelSize;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			// Nothing to do for Gray8
		}

		internal override void DisconnectPlugin()
		{
		}

		/// <summary>
		/// Reports whether the current bitmap can already hold width by height. It needs enough
		/// rows and a first row of at least width*pixelSize bytes; only row 0 is measured.
		/// </summary>
		internal override bool AllocateResource(int width, int height)
		{
			var lines = (byte[][]) this.Bitmap;
			return !(lines.Length < height) && !(lines[0].Length < width * pixelSize);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The copy is a two-byte gray+alpha XmlFileResolver, so each source byte lands at
			// index 2*j and the byte after it is set to 255, fully opaque.
			var newSurface = new XmlFileResolver(x, y, width, height);
			if (copyData)
			{
				var pixels = (byte[][])this.Bitmap;
				var newPixels = (byte[][])newSurface.Bitmap;
				for (int i = 0; i < height; i++)
				{
					// Source rows and columns are offset by this surface's Bounds.Y1 and X1, so
					// the requested rectangle must lie inside these bounds.
					var line = pixels[y - this.Bounds.Y1 + i];
					var newLine = newPixels[i];
					for (int j = 0; j < width; j++)
					{
						newLine[2 * j] = line[x - this.Bounds.X1 + j];
						newLine[2 * j + 1] = 255;
					}
				}
			}
			return newSurface;
		}

		/// <summary>
		/// Writes the first Width bytes of each of the Height rows back to back, with no per-row
		/// offset or length bookkeeping, unlike NavigateConnection.
		/// </summary>
		internal override void ToggleForm(Stream stream)
		{
			byte[][] pixels = (byte[][])this.Bitmap;
			var width = this.Width;
			for (int i = 0; i < this.Height; i++)
				stream.Write(pixels[i], 0, width);		
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object MaskBitmap
		{
			get { return this.Bitmap; }
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public BoundingBox MaskBounds
		{
			get { return this.Bounds; }
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Extract(BoundingBox extractBounds)
		{

			// Identical bounds return this same instance rather than a copy, so a caller that
			// changes the result changes this mask.
			if (extractBounds.X1 == Bounds.X1 &&
				extractBounds.Y1 == Bounds.Y1 &&
				extractBounds.X2 == Bounds.X2 &&
				extractBounds.Y2 == Bounds.Y2)
				return this;

			var extract = new PdfGray8StripRenderingSurface(extractBounds.Width, extractBounds.Height);
			extract.Bounds = extractBounds;

			var height = extractBounds.Height;
			var width = extractBounds.Width;
			// stride1 is a row offset, not a byte stride. With Bounds.Y1 = 10 and extractBounds.Y1
			// = 15, target row 0 is read from source row 5. extractBounds must lie inside Bounds.
			var stride1 = extractBounds.Y1 - this.Bounds.Y1;

			var srcBitmap = this.Bitmap;
			var targetBitmap = extract.Bitmap;

			for (int y = 0; y < height; y++)
			{
				var targetLine = targetBitmap[y];
				var srcLine = srcBitmap[y + stride1];

				Buffer.BlockCopy(srcLine, extractBounds.X1 - Bounds.X1, targetLine, 0, width);
			}

			return extract;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Expand(BoundingBox expandBounds)
		{
			// Identical bounds return this instance itself, not a copy.
			if (expandBounds.X1 == this.Bounds.X1 &&
				expandBounds.Y1 == this.Bounds.Y1 &&
				expandBounds.X2 == this.Bounds.X2 &&
				expandBounds.Y2 == this.Bounds.Y2)
				return this;

			var expandedSurface = new PdfGray8StripRenderingSurface(expandBounds.Width, expandBounds.Height);

			expandedSurface.Bounds = expandBounds;

			var expandedData = expandedSurface.Bitmap;

			// reset backdrop color like for soft mask no transparency 
			for (int i = 0; i < expandedData.Length; i++)
				for (int j = 0; j < expandedData[i].Length; j++)
					expandedData[i][j] = 255;

			var maskWidth = this.Bounds.Width;
			var maskHeight = this.Bounds.Height;
			var srcBitmap = this.Bitmap;

			// Places this mask's rows inside the larger surface at their offset relative to
			// expandBounds, so expandBounds must contain Bounds. Everything outside keeps the 255
			// fill.
			for (int i = 0; i < maskHeight; i++)
				Buffer.BlockCopy(
					srcBitmap[i],
					0,
					expandedData[i + Bounds.Y1 - expandedSurface.Bounds.Y1],
					Bounds.X1 - expandedSurface.Bounds.X1,
					maskWidth);

			return expandedSurface;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
		{
			// Works on a copy so this mask stays unchanged. The copy shares Bounds, which the
			// three-argument overload needs because it indexes the merged mask with this mask's
			// coordinates.
			var mergedSurface = new PdfGray8StripRenderingSurface(Bounds.Width, Bounds.Height);
			mergedSurface.Bounds = Bounds;

			var bottomLines = this.Bitmap;
			var targetLines = mergedSurface.Bitmap;

			for (int i = 0; i < this.Height; i++)
				Buffer.BlockCopy(bottomLines[i], 0, targetLines[i], 0, this.Width);

			return Merge(topMask, mergedSurface, mergeBounds);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
		{
			// Only pixels inside mergeBounds are written, and mergeBounds must lie within both
			// this mask and topMask. Separate index pairs are kept for the top mask and the
			// current mask because their bounds can differ.
			var height = mergeBounds.Height;
			var width = mergeBounds.Width;

			var mergedMask = (PdfGray8StripRenderingSurface) _mergedMask;
			var currentMask = this;
			var topMask = (PdfGray8StripRenderingSurface) _topMask;

			var minorBasedX1 = mergeBounds.X1 - currentMask.Bounds.X1;
			var minorBasedY1 = mergeBounds.Y1 - currentMask.Bounds.Y1;

			var baseStride = currentMask.Bounds.Width;

			var topBasedX1 = mergeBounds.X1 - topMask.Bounds.X1;
			var topBasedY1 = mergeBounds.Y1 - topMask.Bounds.Y1;
			var topStride = topMask.Width;

			var currBits = currentMask.Bitmap;
			var topBits = topMask.Bitmap;
			var targetBits = mergedMask.Bitmap;
			int topBasedTestY, topBasedTestX, currBasedTestY, currBasedTestX;
			for (int j = 0; j < height; j++)
			{
                for (int i = 0; i < width; i++)
				{
					topBasedTestY = j + topBasedY1;
					topBasedTestX = i + topBasedX1;
					currBasedTestY = j + minorBasedY1;
					currBasedTestX = i + minorBasedX1;

					// Combines the two coverage values like a multiplication. A 0 on either side
					// gives 0, and 255 on one side passes the other value through. Otherwise (255
					// + a*b) >> 8 approximates a*b/255; for example, 128 and 128 give (255 +
					// 16384) >> 8 = 64.
					if (currBits[currBasedTestY][currBasedTestX] == 0 || topBits[topBasedTestY][topBasedTestX] == 0)
						targetBits[currBasedTestY][currBasedTestX] = 0;//transparent;
					else if (currBits[currBasedTestY][currBasedTestX] == 255)
						targetBits[currBasedTestY][currBasedTestX] = topBits[topBasedTestY][topBasedTestX];
					else if (topBits[topBasedTestY][topBasedTestX] == 255)
						targetBits[currBasedTestY][currBasedTestX] = currBits[currBasedTestY][currBasedTestX];
					else
						targetBits[currBasedTestY][currBasedTestX] = (byte)((255 + currBits[currBasedTestY][currBasedTestX] * topBits[topBasedTestY][topBasedTestX]) >> 8);
				}
			}
			return mergedMask;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
		{
			var mask1 = (PdfGray8StripRenderingSurface)_mask1;
			var mask2 = (PdfGray8StripRenderingSurface)_mask2;

			// The union mask spans the box covering both inputs, and mask2 is copied into it
			// first, unchanged.
			var unionBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);

			var unionMask = new PdfGray8StripRenderingSurface(unionBounds.X1, unionBounds.Y1, unionBounds.Width, unionBounds.Height);
			var unionBitmap = unionMask.Bitmap;


			for (int i = 0; i < mask2.Bounds.Height; i++)
				Buffer.BlockCopy(mask2.Bitmap[i], 0, unionBitmap[i + mask2.Bounds.Y1 - unionMask.Bounds.Y1],
					mask2.Bounds.X1 - unionMask.Bounds.X1, mask2.Bounds.Width);

			// If the two boxes do not touch, mask1 is copied in as well, with no mixing.
			if (mask1.Bounds.X1 > mask2.Bounds.X2 || mask1.Bounds.X2 < mask2.Bounds.X1 ||
				mask1.Bounds.Y1 > mask2.Bounds.Y2 || mask1.Bounds.Y2 < mask2.Bounds.Y1)
			{
				for (int i = 0; i < mask1.Bounds.Height; i++)
					Buffer.BlockCopy(mask1.Bitmap[i], 0, unionBitmap[i + mask1.Bounds.Y1 - unionMask.Bounds.Y1],
						mask1.Bounds.X1 - unionMask.Bounds.X1,
						mask1.Bounds.Width);
			}
			else
			{
				var bitmap1 = mask1.Bitmap;

				for (int i = 0; i < mask1.Bounds.Height; i++)
					for (int j = 0; j < mask1.Bounds.Width; j++)
					{
						// Where the boxes overlap, each mask1 pixel is added to what is already
						// there and clamped at 255, so 200 + 100 gives 255. A 255 on either side
						// is written directly.
						if (unionBitmap[i + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + j] == 255 ||
							bitmap1[i][j] == 255)
						{
							unionBitmap[i + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + j] = 255;
							continue;
						}

						var test = unionBitmap[i + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + j] +
						           bitmap1[i][j];
						if (test > 255)
							test = 255;
						unionBitmap[i + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + j] = (byte)test;
					}
			}
			return unionMask;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
		{
			// With one byte per pixel, the index within a row returned by GetMaskLine is just x -
			// xOrigin; y and width do not change it.
			return x - xOrigin;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public byte[] GetMaskLine(int y, int yOrigin)
		{
			// Returns the stored row itself, so writing through it changes this mask.
			return Bitmap[y - yOrigin];
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Adjust(byte alpha)
		{
			// An alpha of 255 leaves every value as it is, so the method returns early. Otherwise
			// each byte is scaled with (255 + v*alpha) >> 8; for example, v = 255 and alpha = 128
			// give 128.
			if (alpha == 255)
				return;
			var bitmap = this.Bitmap;
			for (int i = 0; i < this.Height; i++)
				for (int j = 0; j < this.Width; j++)
				{
					bitmap[i][j] = (byte)((255 + bitmap[i][j] * alpha) >> 8);
				}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void ApplyTransferFunction(PdfFunction transferFunction)
		{
			var bitmap = this.Bitmap;
			// The cache maps each input byte to its result, so the transfer function runs at most
			// 256 times however large the bitmap is.
			var cache = new Dictionary<byte, byte>();


			byte original;
			var input = new double[1];
			double[] output;
			for (int i = 0; i < this.Height; i++)
			{
				for (int j = 0; j < this.Width; j++)
				{
					if (cache.ContainsKey(bitmap[i][j]))
					{
						bitmap[i][j] = cache[bitmap[i][j]];

						continue;
					}
					original = bitmap[i][j];
					// The byte is scaled to 0..1, and the first output component is scaled back to
					// 0..255 and rounded by adding 0.5 before truncation. For example, an output
					// of 0.5 gives 128.
					input[0] = bitmap[i][j] / 255.0;
					output = transferFunction.Calculate(input);

					bitmap[i][j] = (byte)(output[0] * 255 + 0.5);

					cache[original] = bitmap[i][j];
				}
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object GetMaskRenderer()
		{
			return new AssistantDictionary(this);
		}

		/// <summary>
		/// Writes each row uncompressed and records its start position and byte length. offsets and
		/// lengths need at least Height entries, and the stream must support Position.
		/// </summary>
		internal override void NavigateConnection(Stream stream, int[] offsets, int[] lengths)
		{
			var width = this.Width;
			var pixels = (byte[][])this.Bitmap;
			for (int i = 0; i < this.Height; i++)
			{
				offsets[i] = (int)stream.Position;
				stream.Write(pixels[i], 0, width);
				lengths[i] = width;
			}
		}

		/// <summary>
		/// Any compression value other than Deflate takes the LZW branch. Each row is encoded from
		/// its whole row array rather than from Bounds.Width bytes.
		/// </summary>
		internal override void ProcessMenu(Stream stream, TiffCompression compression, int[] offsets, int[] lengths)
		{
			var width = this.Bounds.Width;
			var height = this.Bounds.Height;
			var pixels = (byte[][])this.Bitmap;
			if (compression == TiffCompression.Deflate)
			{
				for (int i = 0; i < height; i++)
				{
					offsets[i] = (int)stream.Position;
					// Position is set from the returned length, so the next row starts directly
					// after this row's encoded bytes.
					var length = Filter.FlateEncode(new MemoryStream(pixels[i]), stream);
					stream.Position = offsets[i] + length;

					lengths[i] = (int)length;
				}
			}
			else
			{
				for (int i = 0; i < height; i++)
				{
					offsets[i] = (int)stream.Position;
					var lineStream = new MemoryStream(pixels[i]);
					// A new LzwFilter with an empty dictionary encodes each row separately, and
					// the row's length is how far the stream moved.
					new LzwFilter(new PdfCosDictionary()).Encode(lineStream, stream);
					lengths[i] = (int)(stream.Position - offsets[i]);
				}
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies Bounds.Width bytes of row y, one byte per pixel, into buffer starting at
			// offset.
			var widthInBytes = this.Bounds.Width;
			Buffer.BlockCopy(((byte[][])this.Bitmap)[y], 0, buffer, offset, widthInBytes);
		}
	}
}

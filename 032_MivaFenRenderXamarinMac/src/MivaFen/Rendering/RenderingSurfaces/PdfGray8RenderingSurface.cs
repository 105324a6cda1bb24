/*
 * Keeps a one-byte-per-pixel gray image that also serves as a soft mask, where 0 blocks, 0xFF
 * passes the other value and values between scale it. Each surface is placed on a shared grid by
 * Bounds, so Extract, Expand, Merge and Union translate coordinates by subtracting Bounds.X1 and
 * Bounds.Y1 and copy rows using each surface's own width as stride. Extract and Expand return this
 * when the bounds already match; otherwise they build a new surface and reassign its Bounds after
 * construction. Adjust and ApplyTransferFunction change values in place, and the export paths
 * write the array unchanged.
 */
using System;
using System.IO;
using AppKit;

using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
using MivaFen.Imaging.Tiff;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

namespace MivaFen.Rendering.RenderingSurfaces {
    public class PdfGray8RenderingSurface: PdfByteRenderingSurface, IMaskRenderingSurface {
        public PdfGray8RenderingSurface ()
        {
            Initialize (0, 0, 0, 0);
        }

        public PdfGray8RenderingSurface (int width, int height)
            : this (0, 0, width, height)
        {
            hasAlphaChannel = false;
        }

        public PdfGray8RenderingSurface (int x, int y, int width, int height)
        {
            Initialize (x, y, width, height);
        }

        internal override void Initialize (int x, int y, int width, int height)
        {
            bitmap = new byte [width * height];
            channelCount = 1;
            type = PdfRenderingSurfaceType.Gray8;

            Bounds = new BoundingBox (x, y, x + width, y + height);
        }

        internal override void CreateBuffer (int lineCount)
        {
            // One PdfGray8Buffer per requested line, each bound to this surface.
            this.buffer = new MivaFen.Render.Xamarin.Mac.PdfGray8Buffer [lineCount];
            for (int i = 0; i < lineCount; i++)
                buffer[i] = new MivaFen.Render.Xamarin.Mac.PdfGray8Buffer (this);
        }

        internal override void CancelBuffer ()
        {
            
        }

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface (int x, int y, int width, int height, bool copyData)
		{
			// Builds a gray-plus-alpha surface; with copyData, byte 2n holds the source gray and
			// byte 2n+1 is set to 255, so copied pixels are fully opaque.
			var surface =
				new MivaFen.Render.Xamarin.Mac.PdfGray8AlphaRenderingSurface (x, y, width, height);

			if (copyData) {
				var bgraPixels = surface.Bitmap;
				for (var sourceY = 0; sourceY < height; sourceY++) {
					for (var sourceX = 0; sourceX < width; sourceX++) {
						bgraPixels [2*(sourceY*width + sourceX)] =
							bitmap [
								(y - this.Bounds.Y1 + sourceY)*this.Width + (x - this.Bounds.X1 + sourceX)];
						bgraPixels [2*(sourceY*width + sourceX) + 1] = 255;
					}
				}
			}

			return surface;
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear (byte r, byte g, byte b, byte a)
		{
			// Integer mean of the three channels, e.g. (255, 128, 0) gives 383 / 3 = 127; alpha is
			// ignored.
			byte gray = (byte) ((r + g + b)/3);

			for (int i = 0; i < bitmap.Length; i++) {
				bitmap [i] = gray;
			}
		}

		internal override bool CheckBufferSize (int width, int height)
		{
			return bitmap.Length >= width * height;
		}

		internal override void WriteBitmap (Stream stream)
		{
			stream.Write (bitmap, 0, Width * Height);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		public object MaskBitmap {
			// The same array the surface holds, so changes made through it alter this surface.
			get { return bitmap as byte []; }
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		public BoundingBox MaskBounds {
			get { return this.Bounds; }
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public IMaskRenderingSurface Extract(BoundingBox extractBounds)
		{
			if (extractBounds.X1 == this.Bounds.X1 && extractBounds.Y1 == this.Bounds.Y1 &&
				extractBounds.X2 == this.Bounds.X2 && extractBounds.Y2 == this.Bounds.Y2)
			{
				// Returns this, not a copy, when the bounds are identical, so the caller then
				// shares the array.
				return this;
			}

			var surface = new PdfGray8RenderingSurface(extractBounds.Width, extractBounds.Height);
			// The width-and-height constructor places the surface at 0, 0, so its Bounds are set
			// afterwards.
			surface.Bounds = extractBounds;

            int height = extractBounds.Height;
            int width = extractBounds.Width;
            // extractBounds must lie inside Bounds; rows are copied without clipping, and
            // BlockCopy throws if an offset falls outside either array.
            int shift = extractBounds.Y1 - this.Bounds.Y1;
			for (var y = 0; y < height; y++)
			{
                Buffer.BlockCopy(this.bitmap, (y + shift) * this.Bounds.Width
					+ extractBounds.X1 - this.Bounds.X1, surface.bitmap, (y) * width, width);
			}

			return surface;
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public IMaskRenderingSurface Expand(BoundingBox expandBounds)
		{
			if (expandBounds.X1 == this.Bounds.X1 && expandBounds.Y1 == this.Bounds.Y1 &&
				expandBounds.X2 == this.Bounds.X2 && expandBounds.Y2 == this.Bounds.Y2)
			{
				return this;
			}

			var surface = new PdfGray8RenderingSurface(expandBounds.Width, expandBounds.Height);
			surface.Bounds = expandBounds;

			for (var i = 0; i < surface.bitmap.Length; i++)
			{
				// Area not covered by this surface is filled with 0xFF.
				surface.bitmap[i] = 0xFF;
			}

			int cols = this.Bounds.Width;
			int rows = this.Bounds.Height;
			int temp;
			for (var y = 0; y < rows; y++)
			{
                // Destination offset of row y: with this at (12, 5), the new surface at (10, 4)
                // and width 20, row 0 starts at 1*20 + 2 = 22.
                temp = (this.Bounds.Y1 - surface.Bounds.Y1) * surface.Width
                        + (this.Bounds.X1 - surface.Bounds.X1) + (y * surface.Width);
				Buffer.BlockCopy(this.bitmap, (y) * cols, surface.Bitmap, temp, cols);
			}

			return surface;
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
		{
			var surface = new PdfGray8RenderingSurface(Bounds.Width, Bounds.Height);
			surface.Bounds = Bounds;
			// Copies this surface first so the three-argument Merge writes into the copy and this
			// stays unchanged.
			Buffer.BlockCopy(this.bitmap, 0, surface.bitmap, 0, surface.bitmap.Length);

			return Merge(topMask, surface, mergeBounds);
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface
            _mergedMask, BoundingBox mergeBounds)
		{
			int height = mergeBounds.Height;
			int width = mergeBounds.Width;
			// Both masks must be PdfGray8RenderingSurface instances or the cast throws.
			var mask1 = (PdfGray8RenderingSurface) _topMask;
			var mask3 = (PdfGray8RenderingSurface) _mergedMask;

			int x0 = mergeBounds.X1 - this.Bounds.X1;
			int y0 = mergeBounds.Y1 - this.Bounds.Y1;
			int stride0 = this.Bounds.Width;

			int x1 = mergeBounds.X1 - mask1.Bounds.X1;
			int y1 = mergeBounds.Y1 - mask1.Bounds.Y1;
			int stride1 = mask1.Width;

			int index0, index1, index2, index3;
			for (var y = 0; y < height; y++) {
				for (var x = 0; x < width; x++) {
					index1 = (y + y1)*stride1 + (x + x1);
					index0 = (y + y0)*stride0 + (x + x0);
					// index3 uses this surface's offsets and stride, so _mergedMask must share
					// this layout; index2 equals index1.
					index3 = (y + y0)*stride0 + (x + x0);
					index2 = (y + y1)*stride1 + (x + x1);

					// Per-pixel product of two masks: 0 in either gives 0, 0xFF in one gives the
					// other unchanged, and otherwise (255 + a*b) >> 8, e.g. 128 and 128 give 16639
					// >> 8 = 64.
					if (this.bitmap [index0] == 0 || mask1.bitmap [index1] == 0) {
						mask3.Bitmap [index3] = 0;
					}
					else if (bitmap [index0] == 0xFF) {
						mask3.Bitmap [index3] = mask1.bitmap [index2];
					}
					else if (mask1.bitmap [index1] == 0xFF) {
						mask3.Bitmap [index3] = bitmap [index0];
					}
					else mask3.Bitmap [index3] = (byte) ((255 + bitmap [index0]*mask1.bitmap [index1]) >> 8);
				}
			}

			return mask3;
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
		{
			var mask1 = (PdfGray8RenderingSurface) _mask1;
			var mask2 = (PdfGray8RenderingSurface) _mask2;

			// The new surface covers both inputs and starts zeroed, so area covered by neither
			// stays 0.
			BoundingBox unionBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);
            var mask3 = new PdfGray8RenderingSurface(unionBounds.X1, unionBounds.Y1, unionBounds.Width, 
                unionBounds.Height);

			// mask2 is copied first; mask1 is then copied or added onto it.
			for (int y = 0; y < mask2.Bounds.Height; y++) {
                Buffer.BlockCopy(mask2.Bitmap, y * mask2.Bounds.Width, mask3.Bitmap, 
                    (y + mask2.Bounds.Y1 - mask3.Bounds.Y1) * mask3.Bounds.Width + mask2.Bounds.X1 - mask3.Bounds.X1,
                    mask2.Bounds.Width);
			}

			// Only boxes that do not touch count as disjoint; boxes sharing an edge take the
			// additive path below.
			if (mask1.Bounds.X1 > mask2.Bounds.X2 || mask1.Bounds.X2 < mask2.Bounds.X1 ||
				mask1.Bounds.Y1 > mask2.Bounds.Y2 || mask1.Bounds.Y2 < mask2.Bounds.Y1) {
				// With no overlap, mask1's rows can be copied straight in.
				for (int y = 0; y < mask1.Bounds.Height; y++) {
					Buffer.BlockCopy(mask1.Bitmap, y * mask1.Bounds.Width, mask3.Bitmap, 
                        (y + mask1.Bounds.Y1 - mask3.Bounds.Y1) * mask3.Bounds.Width + mask1.Bounds.X1 - mask3.Bounds.X1, 
                        mask1.Bounds.Width);
				}
				return mask3;
			}

			// step1 is mask1's top-left offset inside mask3 and step2 the current row start inside
			// mask1; each advances by its own surface width.
			int step1 = (mask1.Bounds.Y1 - mask3.Bounds.Y1)*mask3.Bounds.Width + mask1.Bounds.X1 - mask3.Bounds.X1;
			int step2 = 0;
			int sum;

			for (int y = 0; y < mask1.Bounds.Height; y++) {
				for (int x = 0; x < mask1.Bounds.Width; x++) {
					// Either side at 255 gives 255; otherwise the values add and clamp, so 200 and
					// 100 give 255 while 50 and 60 give 110.
					if (mask3.Bitmap [step1 + x] == 255 || mask1.Bitmap [step2 + x] == 255) {
						mask3.Bitmap [step1 + x] = 255;
					}
					else {
						sum = mask3.Bitmap [step1 + x] + mask1.Bitmap [step2 + x];
						if (sum > 255) sum = 255;
						mask3.Bitmap [step1 + x] = (byte) sum;
					}
				}
				step1 += mask3.Bounds.Width;
				step2 += mask1.Bounds.Width;
			}

			return mask3;
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetIndexForPixel (int x, int y, int xOrigin, int yOrigin, int width)
		{
			// Row-major offset from an origin: x 5, y 3, origin (2, 1), width 10 gives 2*10 + 5 -
			// 2 = 23.
			return (((y - yOrigin)*width + x) - xOrigin);
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public byte [] GetMaskLine (int y, int yOrigin)
		{
			// Returns the whole bitmap whatever the arguments, so indexes into it must be
			// full-surface offsets such as those from GetIndexForPixel.
			return bitmap;
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		public void Adjust (byte alpha)
		{
			// Alpha 0xFF leaves the mask as is; otherwise each value becomes (255 + v*alpha) >> 8,
			// e.g. 255 with 128 gives 32895 >> 8 = 128, and 0 stays 0.
			if (alpha != 0xFF) {
				int max = bitmap.Length;
				for (int i = 0; i < max; i++) {
					bitmap [i] = (byte) ((255 + bitmap [i]*alpha) >> 8);
				}
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		public void ApplyTransferFunction (PdfFunction transferFunction)
		{
			var values = new System.Collections.Generic.Dictionary<byte, byte> ();

			byte value;
			double[] array = new double [1];

			int i = 0;
			int max = bitmap.Length;
			double[] array2;

			for (; i < max; i++) {
				// Results are cached per input byte, so the function is evaluated at most 256
				// times however large the bitmap is.
				if (values.ContainsKey (bitmap [i])) {
					bitmap [i] = values [bitmap [i]];
					continue;
				}

				// The original value is kept as the cache key because bitmap[i] is overwritten
				// below.
				value = bitmap [i];
				array [0] = bitmap [i]/255.0;
				array2 = transferFunction.Calculate (array);
				// Maps 0..255 to 0..1 for the function and rounds the result back, e.g. 0.5 gives
				// 128.
				bitmap [i] = (byte)(array2 [0]*255 + 0.5);
				values [value] = bitmap [i];
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		public object GetMaskRenderer ()
		{
			// Each call creates a new PdfGray8MaskBuffer bound to this surface.
			return new MivaFen.Render.Xamarin.Mac.PdfGray8MaskBuffer (this);
		}

		internal override int GetBufferSize ()
		{
			return Bounds.Height*Bounds.Width;
		}

		internal override void CopyBitmap (Stream stream, int [] offsets, int [] lengths)
		{
			var stride = this.Bounds.Width;
			var buffer = this.Bitmap;
			// Gray has one channel, so the array is written as is, Bounds.Width bytes per row.
			stream.Write (buffer, 0, stride * Bounds.Height);
		}

		internal override void ExportBitmap (Stream stream, TiffCompression compression, int [] offsets,
			int[] lengths)
		{
			var stride = this.Bounds.Width;
			var lines = this.Bounds.Height;
			var buffer = this.Bitmap;

			if (compression == TiffCompression.Deflate)
			{
				var position = stream.Position;
				var length = Filter.FlateEncode(new MemoryStream(buffer), stream);
				// Moves the stream to just past the bytes FlateEncode reports writing; any other
				// compression uses LZW with an empty parameter dictionary.
				stream.Position = position + length;
			}
			else
			{
			    var memoryStream = new MemoryStream(buffer);
                new LzwFilter((new PdfCosDictionary())).Encode(memoryStream, stream);
			}
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count) {
			int stride = Bounds.Width;
			// Copies one row of Bounds.Width bytes to offset in the caller's buffer.
			Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);
		}
	}
}

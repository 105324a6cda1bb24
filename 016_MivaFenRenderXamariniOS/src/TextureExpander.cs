/*
 * Samplers that fill a span of destination pixels with packed ARGB ints by reading the first strip
 * of a PDF image through an inverse mapping. ToolboxToken transforms the span's start and end with
 * a matrix into 8.8 fixed-point source coordinates and steps them from one pixel to the next. Each
 * AttachIcon calls BuildPage once, then for every pixel reads the current coordinate, samples,
 * writes one int and advances with ReplaceFile. PaneDictionary, QueueStack and ReferenceToken
 * blend the four nearest texels bilinearly. ContextSerializer and ViewDesigner instead sum a
 * kernel from an AssemblyTree, and the kernel's footprint follows the scale that
 * WindowDesigner.EnableForm takes from the matrix. Indexed variants resolve texels through a
 * palette with 4 bytes per entry; SymbolDictionary, BookmarkLoader and EditorSite supply the index
 * readers.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Reads palette indices packed 1, 2, 4 or 8 bits per pixel for the kernel palette sampler,
	/// clamping coordinates to the image edges.
	/// </summary>
	internal class SymbolDictionary : ContextSerializer
	{
		int mask, pixelsPerByte, stride, bitsPerComponent;

		internal SymbolDictionary(PdfVisualImage image, ToolboxToken map, AssemblyTree filter, byte[] palette, byte alpha) : base (image, map, filter, palette, alpha)
		{
			bytes = 1;
			bitsPerComponent = image.BitsPerComponent;
			// pixelsPerByte is 8 for 1-bit data, 4 for 2-bit, 2 for 4-bit and 1 for 8-bit; mask
			// keeps one sample's low bits.
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
				case 1:
					this.mask = 0x1;
					// Rows are padded to whole bytes: a 10-pixel row at 1 bit takes (10 + 7) / 8 =
					// 2 bytes.
					this.stride = (this.imageWidth + 7) / 8;
					break;
				case 2:
					this.mask = 0x3;
					// At 2 bits the same 10-pixel row takes (10 + 3) / 4 = 3 bytes.
					this.stride = (this.imageWidth + 3) / 4;
					break;
				case 4:
					this.mask = 0xF;
					this.stride = (this.imageWidth + 1) / 2;
					break;
				default:
					this.mask = 0xFF;
					// Any other depth is read as one byte per sample.
					this.stride = this.imageWidth;
					break;
			}
		}

		/// <summary>
		/// Clamps (x, y) into the image so taps outside it repeat the edge texel, then extracts the
		/// index; the leftmost pixel of a byte sits in its most significant bits.
		/// </summary>
		internal override int ReplaceStub(int x, int y)
		{
			if (x < 0)
				x = 0;
			if (x >= this.imageWidth)
				x = this.imageWidth - 1;

			if (y < 0)
				y = 0;
			if (y >= imageHeight)
				y = imageHeight - 1;

			int l = y * this.stride + x / this.pixelsPerByte;
			int m = x % this.pixelsPerByte;
			// Example at 2 bits, x = 5: byte x / 4 = 1 of the row, m = 1, shift (4 - 1 - 1) * 2 =
			// 4, so bits 5..4 are returned.
			int n = (this.pixelsPerByte - 1 - m) * this.bitsPerComponent;

			return (data[l] >> n) & this.mask;
		}

		/// <summary>
		/// Copies a width by height block of indices into dest at dest[sy * width + sx], with the
		/// same clamping and bit extraction as ReplaceStub; dest must hold width * height bytes.
		/// </summary>
		internal override void DetachActivator(int x, int y, int width, int height, byte[] dest)
		{
			int col, row;
			for (int sy = 0; sy < height; sy++)
			{
				row = y + sy;
				if (row < 0)
					row = 0;
				if (row >= imageHeight)
					row = imageHeight - 1;

				for (int sx = 0; sx < width; sx++)
				{
					col = x + sx;
					if (col < 0)
						col = 0;
					if (col >= this.imageWidth)
						col = this.imageWidth - 1;

					int m = row * (this.stride) + col / this.pixelsPerByte;
					int n = col % this.pixelsPerByte;
					int o = (this.pixelsPerByte - 1 - n) * this.bitsPerComponent;

					dest[sy * width + sx] = (byte)((data[m] >> o) & (this.mask));
				}
			}
		}
	}

	/// <summary>
	/// Adds the filter and the 8.8 fixed-point scale and step used by the kernel samplers; scaleX,
	/// scaleY, stepX and stepY stay zero until EnableForm runs, so it has to be called before
	/// AttachIcon on ContextSerializer or ViewDesigner.
	/// </summary>
	internal class WindowDesigner : ComponentSite
	{
		protected AssemblyTree filter;
		protected int scaleX, scaleY, stepX, stepY;
		double maxScale, factorX, factorY;

		internal WindowDesigner(PdfVisualImage image, ToolboxToken map, AssemblyTree filter, byte alpha) : base(image, map, alpha)
		{
			bytes = 1;
			factorX = factorY = 1;
			maxScale = 200;
			this.filter = filter;
		}

		/// <summary>
		/// Derives each axis scale from the mapping matrix's XScale and YScale, clamps it, then
		/// stores scale as sx * 256 and step as 256 / sx, both rounded.
		/// </summary>
		internal override void EnableForm()
		{
			double sx = this.mapping.DeleteAddin.XScale, sy = this.mapping.DeleteAddin.YScale;

			// When sx * sy exceeds maxScale, sx becomes maxScale / sy; sy is then divided by the
			// new product, which equals maxScale, so it keeps its value. For sx = sy = 20, sx
			// becomes 10 and sy stays 20.
			if ((sx * sy) > maxScale)
			{
				sx = (sx * maxScale) / (sx * sy);
				sy = (sy * maxScale) / (sx * sy);
			}

			// Raising scales below 1 to 1 keeps stepX and stepY at or below 256.
			if (sx < 1)
				sx = 1;

			if (sy < 1)
				sy = 1;

			if (sx > maxScale)
				sx = maxScale;

			if (sy > maxScale)
				sy = maxScale;

			// factorX and factorY start at 1, so unless changed they leave the clamped scale as it
			// is.
			sx *= factorX;
			sy *= factorY;

			if (sx < 1)
				sx = 1;

			if (sy < 1)
				sy = 1;

			// Example: sx = 4 gives scaleX = 1024 and stepX = 64; sx = 1 gives 256 for both.
			this.scaleX = ((int)((sx * 256) + 0.5));
			this.stepX = ((int)(((1 / sx) * 256) + 0.5));

			this.scaleY = ((int)((sy * 256) + 0.5));
			this.stepY = ((int)(((1 / sy) * 256) + 0.5));
		}
	}

	/// <summary>
	/// Kernel sampler for palette images: each destination pixel is the normalized weighted sum of
	/// palette colors over a window of source texels whose indices come from ReplaceStub, which
	/// subclasses override because the base returns 0.
	/// </summary>
	internal class ContextSerializer : WindowDesigner
	{
		protected byte[] data;
		protected int imageWidth, imageHeight;
		protected byte[] palette;

		/// <summary>
		/// normShift brings the product of two LUT entries back down in the weight step, with 1
		/// &lt;&lt; 13 added first to round.
		/// </summary>
		protected int normShift = 14;

		internal ContextSerializer(
			PdfVisualImage image,
			ToolboxToken map,
			AssemblyTree filter,
			byte[] palette,
			byte alpha
		) : base(image, map, filter, alpha)
		{
			bytes = 1;
			this.palette = palette;
			this.imageWidth = image.Width;
			this.imageHeight = image.Height;
			// The image stream must be a Core.PdfImageStream; only its first strip is read.
			this.data = (image.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal virtual int ReplaceStub(int x, int y) => 0;

		internal virtual void DetachActivator(int x, int y, int width, int height, byte[] dest)
		{ }

		internal override void AttachIcon(int[] pixels, int offset, int x, int y, int count)
		{
			// Sets up the steppers for count pixels starting at the pixel center (x + 0.5, y +
			// 0.5).
			this.mapping.BuildPage(x + offsetX, y + offsetY, count);
			int[] temp = new int[4];

			int index = 0;
			// radius is the kernel reach in source pixels; limit is that reach in 8.8 units and
			// also the point where tap positions stop.
			uint radius = this.filter.DisconnectPartition;
			int limit = ((int)radius) << 8;
			// halfX and halfY are half the kernel footprint in 8.8 units, subtracted so the window
			// is centered on the sample point.
			int halfX = ((int)radius * scaleX) >> 1;
			int halfY = ((int)radius * scaleY) >> 1;
			short[] lut = this.filter.CloseMenuItem;

			do
			{
				// Overwrites x and y with the current 8.8 source coordinate; the original
				// arguments only feed BuildPage.
				this.mapping.BatchBuildTreeNode(ref x, ref y);

				x += fixedOffsetX - halfX;
				y += fixedOffsetY - halfY;

				temp[0] = temp[1] = temp[2] = temp[3] = 1 << 13;

				int row = y >> 8;
				// row_c and col_c are the first tap's kernel positions, from the fraction's
				// distance to the next texel boundary scaled by step. With radius 2, step 256 and
				// zero fraction, col_c runs 255, 511, then 767 reaches limit 512, so two columns
				// are summed; with step 128 it runs 127, 255, 383, 511, giving four.
				int row_c = ((255 - (y & 255)) * stepY) >> 8;

				int accum = 0, current = 0;

				int col = x >> 8;
				int col_c = ((255 - (x & 255)) * stepX) >> 8;

				//Starting cell value
				int tcx = col_c;

				// Rows are read flipped, so sampling row 0 maps to the last stored row.
				index = ReplaceStub(col, imageHeight - row - 1);

				int col_t = col, row_t = row;
				// The outer loop walks source rows and the inner loop walks columns; accum
				// collects every tap weight for the final division.
				for (; ; )
				{
					int weight = lut[row_c];
					col_c = tcx;

					for (; ; )
					{
						current = (weight * lut[col_c] + (1 << 13)) >> this.normShift; //Normalize
						// Palette entries are 4 bytes; their bytes end up in bits 16, 8, 0 and 24
						// of the output.
						temp[0] += this.palette[(index * 4) + 0] * current;
						temp[1] += this.palette[(index * 4) + 1] * current;
						temp[2] += this.palette[(index * 4) + 2] * current;
						temp[3] += this.palette[(index * 4) + 3] * current;
						accum += current;

						col_c += this.stepX; //x-wise
						if (col_c >= limit)
							break;
						col_t++;
						index = ReplaceStub(col_t, imageHeight - row_t - 1);
					}

					row_c += this.stepY; //y-wise
					if (row_c >= limit)
						break;
					// Only col_t is reset here; col_c is restored from tcx at the top of the outer
					// loop.
					col_t = col;
					row_t++;
					index = ReplaceStub(col_t, imageHeight - row_t - 1);
				}

				// Dividing by accum normalizes by the weight actually summed, so the result does
				// not depend on how many taps fit in the window.
				temp[0] /= accum;
				temp[1] /= accum;
				temp[2] /= accum;
				temp[3] /= accum;

				//Saturate
				if (temp[0] < 0) temp[0] = 0;
				if (temp[0] > byte.MaxValue)
					temp[0] = byte.MaxValue;

				if (temp[1] < 0) temp[1] = 0;
				if (temp[1] > byte.MaxValue)
					temp[1] = byte.MaxValue;

				if (temp[2] < 0) temp[2] = 0;
				if (temp[2] > byte.MaxValue)
					temp[2] = byte.MaxValue;

				if (temp[3] < 0) temp[3] = 0;
				if (temp[3] > byte.MaxValue)
					temp[3] = byte.MaxValue;

				// Scales alpha by the sampler's alpha byte: 255 with 255 gives (65025 + 255) >> 8
				// = 255, and 255 with 128 gives 128.
				temp[3] = ((temp[3] * alpha) + byte.MaxValue) >> 8;

				// Packed as ARGB; an alpha of 128 or more sets the sign bit, which only matters as
				// a bit pattern.
				pixels[offset] = (temp[3] << 24) + (temp[0] << 16) + (temp[1] << 8) + temp[2];

				offset++;

				// ReplaceFile advances the steppers to the next destination pixel and returns the
				// same token.
				this.mapping = ToolboxToken.ReplaceFile(this.mapping);
				// count is decremented after writing, so a count of 0 or less still writes one
				// pixel.
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	/// Kernel sampler for 3-byte texels using the same window walk as ContextSerializer, but it
	/// reads bytes directly and clamps each tap's row and column itself.
	/// </summary>
	internal class ViewDesigner : WindowDesigner
	{
		protected byte[] data;
		protected int imageWidth, imageHeight;

		protected int normShift = 14;

		internal ViewDesigner(
			PdfVisualImage image,
			ToolboxToken map,
			AssemblyTree filter,
			byte alpha
		) : base(image, map, filter, alpha)
		{
			bytes = 3;
			this.imageWidth = image.Width;
			this.imageHeight = image.Height;
			this.data = (image.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal override void AttachIcon(int[] pixels, int offset, int x, int y, int count)
		{
			this.mapping.BuildPage(x + offsetX, y + offsetY, count);
			int[] temp = new int[3];
			int index = 0;

			uint radius = this.filter.DisconnectPartition;
			int limit = ((int)radius) << 8;
			int halfX = ((int)radius * scaleX) >> 1;
			int halfY = ((int)radius * scaleY) >> 1;
			short[] lut = this.filter.CloseMenuItem;

			do
			{
				this.mapping.BatchBuildTreeNode(ref x, ref y);

				x += fixedOffsetX - halfX;
				y += fixedOffsetY - halfY;

				temp[0] = temp[1] = temp[2] = 1 << 13;

				int row = y >> 8;
				int row_c = ((255 - (y & 255)) * stepY) >> 8;

				int accum = 0, current = 0;

				int col = x >> 8;
				int col_c = ((255 - (x & 255)) * stepX) >> 8;
				int tcx = col_c;

				int row_t = row;
				int col_t = col, c;
				int r;

				for ( ; ; )
				{
					// r and c are clamped copies, so edge texels repeat while row_t and col_t keep
					// counting.
					r = row_t;

					if (r < 0)
						r = 0;
					else if (r >= imageHeight)
						r = imageHeight - 1;

					int weight = lut[row_c];
					col_c = tcx;

					for ( ; ; )
					{
						c = col_t;
						if (c < 0)
							c = 0;
						else if (c >= this.imageWidth)
							c = this.imageWidth - 1;

						// Example: width 10, height 4, r = 0, c = 2 gives ((4 - 0 - 1) * 10 + 2) *
						// 3 = 96.
						index = ((imageHeight - r - 1) * this.imageWidth + c) * bytes;

						current = (weight * lut[col_c] + (1 << 13)) >> this.normShift; //Normalize
						temp[0] += data[index] * current;
						temp[1] += data[index + 1] * current;
						temp[2] += data[index + 2] * current;

						accum += current;

						col_c += this.stepX; //x-wise

						if (col_c >= limit)
							break;

						col_t++;
					}

					row_c += this.stepY; //y-wise

					if (row_c >= limit)
						break;

					col_t = col;
					row_t++;
				}

				temp[0] /= accum;
				temp[1] /= accum;
				temp[2] /= accum;

				//Saturate
				if (temp[0] < 0) temp[0] = 0;
				if (temp[0] > byte.MaxValue)
					temp[0] = byte.MaxValue;

				if (temp[1] < 0) temp[1] = 0;
				if (temp[1] > byte.MaxValue)
					temp[1] = byte.MaxValue;

				if (temp[2] < 0) temp[2] = 0;
				if (temp[2] > byte.MaxValue)
					temp[2] = byte.MaxValue;

				// Alpha is ((255 * alpha) + 255) >> 8, which equals the alpha byte at both 0 and
				// 255.
				pixels[offset] = (((byte.MaxValue * alpha) + byte.MaxValue) >> 8 << 24) + (temp[0] << 16) + (temp[1] << 8) + temp[2];

				offset++;

				this.mapping = ToolboxToken.ReplaceFile(this.mapping);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	/// Base sampler holding the mapping, the source image and the half-pixel offsets; its
	/// EnableForm and AttachIcon do nothing.
	/// </summary>
	internal class ComponentSite
	{
		/// <summary>
		/// unit and shift describe the 8.8 fixed-point format used for coordinates and weights.
		/// </summary>
		protected const int unit = 256, shift = 8, maxValue = 255;
		protected ToolboxToken mapping;
		protected PdfVisualImage source;
		protected int fixedOffsetX, fixedOffsetY;
		/// <summary>
		/// offsetX and offsetY move integer pixel coordinates to pixel centers before mapping;
		/// fixedOffsetX and fixedOffsetY are the same half pixel in 8.8 units.
		/// </summary>
		protected double offsetX, offsetY;
		/// <summary>
		/// bytes is the number of bytes per stored texel.
		/// </summary>
		protected int bytes;
		protected byte alpha;

		internal ComponentSite(PdfVisualImage image, ToolboxToken map, byte alpha)
		{
			source = image;
			mapping = map;
			this.alpha = alpha;

			offsetX = offsetY = 0.5;

			fixedOffsetX = fixedOffsetY = 128;
		}

		/// <summary>
		/// Lets callers swap the mapping between spans; AttachIcon uses whichever token is set when
		/// it runs.
		/// </summary>
		internal ToolboxToken ProcessNetwork
		{
			get
			{
				return this.mapping;
			}

			set
			{
				this.mapping = value;
			}
		}

		internal PdfVisualImage EditActivity
		{
			get { return source; }
		}

		internal virtual void EnableForm() { }

		internal virtual void AttachIcon(int[] pixels, int offset, int x, int y, int count)
		{
		}
	}

	/// <summary>
	/// Packed-index reader for the bilinear palette sampler; it does not clamp, taking the already
	/// clamped coordinates from PaneDictionary, and it fetches the strip on every call.
	/// </summary>
	internal class BookmarkLoader : PaneDictionary
	{
		int mask, pixelsPerByte, stride, bitsPerComponent;

		internal BookmarkLoader(PdfVisualImage image, ToolboxToken map, byte[] palette, byte alpha): base(image, map, palette, alpha)
		{
			bytes = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
				case 1:
					this.mask = 0x1;
					this.stride = (image.Width + 7) / 8;
					break;
				case 2:
					this.mask = 0x3;
					this.stride = (image.Width + 3) / 4;
					break;
				case 4:
					this.mask = 0xF;
					this.stride = (image.Width + 1) / 2;
					break;
				default:
					this.mask = 0xFF;
					this.stride = image.Width;
					break;
			}
		}

		internal override int ReplaceStub(int x, int y)
		{
			byte[] data = (source.ImageStream as Core.PdfImageStream).Strips[0];

			int l = y * this.stride + x / this.pixelsPerByte;
			int m = x % this.pixelsPerByte;
			int n = (this.pixelsPerByte - 1 - m) * this.bitsPerComponent;

			return (data[l] >> n) & this.mask;
		}
	}

	internal class EditorSite : PaneDictionary
	{
		/// <summary>
		/// Reads one-byte indices at y * Width + x and uses the image's own palette.
		/// </summary>
		internal EditorSite(PdfVisualImage image, ToolboxToken map, byte b) : base(image, map, image.Palette, b) { this.bytes = 1; }

		internal override int ReplaceStub(int x, int y) => (this.source.ImageStream as Core.PdfImageStream).Strips[0][(y * this.source.Width) + x];
	}

	/// <summary>
	/// Bilinear sampler for palette images: four clamped neighbors are resolved through ReplaceStub
	/// and the palette, then blended by their fractional weights.
	/// </summary>
	internal class PaneDictionary : ComponentSite
	{
		byte[] palette;

		internal PaneDictionary(PdfVisualImage image, ToolboxToken map, byte[] palette, byte alpha) : base(image, map, alpha)
		{
			bytes = 1;
			this.palette = palette;
		}

		internal virtual int ReplaceStub(int x, int y) => 0;

		internal override void AttachIcon(int[] pixels, int offset, int x, int y, int count)
		{
			this.mapping.BuildPage(x + offsetX, y + offsetY, count);

			int width = source.Width, height = source.Height;

			int[] temp = new int[4];

			do
			{
				int color, weight;
				int rx = 0, ry = 0;
				int i, j;

				// rx and ry start at 0 and are then replaced by the current 8.8 source coordinate.
				this.mapping.BatchBuildTreeNode(ref rx, ref ry);

				// Removing the half pixel aligns texel centers with whole units: a mapped 0.5
				// (128) becomes 0, giving texel 0 full weight.
				rx -= fixedOffsetX;
				ry -= fixedOffsetY;

				// Arithmetic shifts floor negative coordinates: rx = -64 gives x1 = -1 with
				// fraction 192, and both taps clamp to column 0.
				int x1 = rx >> 8;
				int y1 = ry >> 8;

				// The four weights add up to 256 * 256 = 65536, so starting at 1 << 15 rounds the
				// later >> 16 to nearest.
				temp[0] = temp[1] = temp[2] = temp[3] = 1 << 15;

				rx &= byte.MaxValue;
				ry &= byte.MaxValue;

				i = x1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;
				j = y1;
				if (j < 0)
					j = 0;
				if (j >= height)
					j = height - 1;

				color = this.ReplaceStub(i, source.Height - j - 1);

				// Example: rx = 64, ry = 0 gives weight 192 * 256 to (x1, y1) and 64 * 256 to (x1
				// + 1, y1), and nothing to the next row.
				weight = (unit - rx) * (unit - ry);
				temp[0] += weight * this.palette[4 * color];
				temp[1] += weight * this.palette[(4 * color) + 1];
				temp[2] += weight * this.palette[(4 * color) + 2];
				temp[3] += weight * this.palette[(4 * color) + 3];

				i = x1 + 1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;

				color = this.ReplaceStub(i, source.Height - j - 1);

				weight = rx * (unit - ry);
				temp[0] += weight * this.palette[4 * color];
				temp[1] += weight * this.palette[(4 * color) + 1];
				temp[2] += weight * this.palette[(4 * color) + 2];
				temp[3] += weight * this.palette[(4 * color) + 3];

				i = x1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;
				j = y1 + 1;
				if (j < 0)
					j = 0;
				if (j >= height)
					j = height - 1;

				color = this.ReplaceStub(i, source.Height - j - 1);

				weight = (unit - rx) * ry;
				temp[0] += weight * this.palette[4 * color];
				temp[1] += weight * this.palette[(4 * color) + 1];
				temp[2] += weight * this.palette[(4 * color) + 2];
				temp[3] += weight * this.palette[(4 * color) + 3];

				i = x1 + 1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;

				color = this.ReplaceStub(i, source.Height - j - 1);

				weight = rx * ry;
				temp[0] += weight * this.palette[4 * color];
				temp[1] += weight * this.palette[(4 * color) + 1];
				temp[2] += weight * this.palette[(4 * color) + 2];
				temp[3] += weight * this.palette[(4 * color) + 3];

				// Each channel is now a rounded weighted average of palette bytes within 0..255,
				// so no clamping is needed.
				temp[3] >>= 16;
				temp[0] >>= 16;
				temp[1] >>= 16;
				temp[2] >>= 16;

				// Same alpha scaling as the kernel sampler: (255 + a * alpha) >> 8.
				temp[3] = ((byte.MaxValue + (temp[3] * this.alpha)) >> 8);

				pixels[offset] = ((temp[3]) << 24) + (temp[0] << 16) + (temp[1] << 8) + temp[2];
				offset++;

				this.mapping = ToolboxToken.ReplaceFile(this.mapping);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	/// Bilinear sampler for 4-byte texels whose fourth byte is alpha; an optional mask sampler
	/// supplies the final alpha.
	/// </summary>
	internal class ReferenceToken : ComponentSite
	{
		private ComponentSite mask;

		internal ReferenceToken(PdfVisualImage visual, ToolboxToken map, byte alpha, ComponentSite mask) : base(visual, map, alpha)
		{
			bytes = 4;
			this.mask = mask;
		}

		internal override void AttachIcon(int[] pixels, int offset, int x, int y, int count)
		{
			this.mapping.BuildPage(x + offsetX, y + offsetY, count);
			byte[] gdata = (source.ImageStream as Core.PdfImageStream).Strips[0];
			int width = source.Width, height = source.Height;
			int[] temp = new int[4];

			int[] buf = new int[count];

			int index, start = offset;

			// The mask is rendered for the same span into buf before the main loop writes any
			// pixel.
			if (mask != null)
				mask.AttachIcon(buf, 0, x, y, count);

			do
			{
				int weight;
				int rx = 0, ry = 0;
				int i, j;

				this.mapping.BatchBuildTreeNode(ref rx, ref ry);

				rx -= fixedOffsetX;
				ry -= fixedOffsetY;

				int x1 = rx >> 8;
				int y1 = ry >> 8;

				temp[0] = temp[1] = temp[2] = temp[3] = 1 << 15;

				rx &= byte.MaxValue;
				ry &= byte.MaxValue;

				i = x1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;
				j = y1;
				if (j < 0)
					j = 0;
				if (j >= height)
					j = height - 1;

				index = ((source.Height - j - 1) * width + i) * bytes;

				weight = (unit - rx) * (unit - ry);
				// A texel with zero alpha adds white to the color channels and nothing to alpha,
				// so transparent neighbors pull the blended color toward white.
				if (gdata[index + 3] == 0)
				{
					temp[0] += weight * byte.MaxValue;
					temp[1] += weight * byte.MaxValue;
					temp[2] += weight * byte.MaxValue;
				}
				else
				{
					// Post-increments walk the texel's first three bytes; the fourth is read
					// without advancing.
					temp[0] += weight * gdata[index++];
					temp[1] += weight * gdata[index++];
					temp[2] += weight * gdata[index++];
					temp[3] += weight * gdata[index];
				}

				i = x1 + 1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;

				index = ((source.Height - j - 1) * width + i) * bytes;

				weight = rx * (unit - ry);
				if (gdata[index + 3] == 0)
				{
					temp[0] += weight * byte.MaxValue;
					temp[1] += weight * byte.MaxValue;
					temp[2] += weight * byte.MaxValue;
				}
				else
				{
					temp[0] += weight * gdata[index++];
					temp[1] += weight * gdata[index++];
					temp[2] += weight * gdata[index++];
					temp[3] += weight * gdata[index];
				}

				i = x1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;
				j = y1 + 1;
				if (j < 0)
					j = 0;
				if (j >= height)
					j = height - 1;

				index = ((source.Height - j - 1) * width + i) * bytes;

				weight = (unit - rx) * ry;
				if (gdata[index + 3] == 0)
				{
					temp[0] += weight * byte.MaxValue;
					temp[1] += weight * byte.MaxValue;
					temp[2] += weight * byte.MaxValue;
				}
				else
				{
					temp[0] += weight * gdata[index++];
					temp[1] += weight * gdata[index++];
					temp[2] += weight * gdata[index++];
					temp[3] += weight * gdata[index];
				}

				i = x1 + 1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;

				index = ((source.Height - j - 1) * width + i) * bytes;

				weight = rx * ry;
				if (gdata[index + 3] == 0)
				{
					temp[0] += weight * byte.MaxValue;
					temp[1] += weight * byte.MaxValue;
					temp[2] += weight * byte.MaxValue;
				}
				else
				{
					temp[0] += weight * gdata[index++];
					temp[1] += weight * gdata[index++];
					temp[2] += weight * gdata[index++];
					temp[3] += weight * gdata[index];
				}

				temp[3] >>= 16;
				// Alpha is scaled by the sampler's alpha byte as alpha * a / 255, truncating.
				temp[3] = (temp[3] * this.alpha) / 255;
				temp[0] >>= 16;
				temp[1] >>= 16;
				temp[2] >>= 16;

				pixels[offset] = ((temp[3]) << 24) + (temp[0] << 16) + (temp[1] << 8) + temp[2];
				offset++;

				this.mapping = ToolboxToken.ReplaceFile(this.mapping);
				count--;
			} while (count > 0);

			if (mask != null)
			{
				// With a mask, the computed alpha is replaced by each mask pixel's low byte scaled
				// by alpha; start is needed because offset has moved past the span.
				for (int i = 0; i < buf.Length; i++)
					pixels[start + i] = (pixels[start + i] & 0xFFFFFF) + (((buf[i] & byte.MaxValue) * alpha + byte.MaxValue) >> 8 << 24);
			}
		}
	}

	/// <summary>
	/// Bilinear sampler for 3-byte texels; the output alpha is the sampler's alpha byte unchanged.
	/// </summary>
	internal class QueueStack : ComponentSite
	{
		internal QueueStack(PdfVisualImage visual, ToolboxToken map, byte alpha) : base(visual, map, alpha) { bytes = 3; }

		internal override void AttachIcon(int[] pixels, int offset, int x, int y, int count)
		{
			this.mapping.BuildPage(x + offsetX, y + offsetY, count);
			byte[] gdata = (source.ImageStream as Core.PdfImageStream).Strips[0];
			int width = source.Width, height = source.Height;
			int[] temp = new int[3];

			do
			{
				int index, weight;
				int rx = 0, ry = 0;
				int i, j;

				this.mapping.BatchBuildTreeNode(ref rx, ref ry);

				rx -= fixedOffsetX;
				ry -= fixedOffsetY;

				int x1 = rx >> 8;
				int y1 = ry >> 8;

				temp[0] = temp[1] = temp[2] = 1 << 15;

				rx &= byte.MaxValue;
				ry &= byte.MaxValue;

				i = x1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;
				j = y1;
				if (j < 0)
					j = 0;
				if (j >= height)
					j = height - 1;

				index = ((source.Height - j - 1) * width + i) * bytes;

				weight = (unit - rx) * (unit - ry);
				temp[0] += weight * gdata[index++];
				temp[1] += weight * gdata[index++];
				temp[2] += weight * gdata[index];

				i = x1 + 1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;

				index = ((source.Height - j - 1) * width + i) * bytes;

				weight = rx * (unit - ry);
				temp[0] += weight * gdata[index++];
				temp[1] += weight * gdata[index++];
				temp[2] += weight * gdata[index];

				i = x1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;
				j = y1 + 1;
				if (j < 0)
					j = 0;
				if (j >= height)
					j = height - 1;

				index = ((source.Height - j - 1) * width + i) * bytes;

				weight = (unit - rx) * ry;
				temp[0] += weight * gdata[index++];
				temp[1] += weight * gdata[index++];
				temp[2] += weight * gdata[index];

				i = x1 + 1;
				if (i < 0)
					i = 0;
				if (i >= width)
					i = width - 1;

				index = ((source.Height - j - 1) * width + i) * bytes;

				weight = rx * ry;
				temp[0] += weight * gdata[index++];
				temp[1] += weight * gdata[index++];
				temp[2] += weight * gdata[index];

				temp[0] >>= 16;
				temp[1] >>= 16;
				temp[2] >>= 16;

				pixels[offset] = (this.alpha << 24) + (temp[0] << 16) + (temp[1] << 8) + temp[2];
				offset++;

				this.mapping = ToolboxToken.ReplaceFile(this.mapping);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	/// Maps destination pixels to source coordinates: BuildPage transforms a span's start and the
	/// point count pixels to its right, converts both to 8.8 fixed point, and gives each axis to a
	/// DatabaseTree; BatchBuildTreeNode reads the current pair and ReplaceFile advances it.
	/// </summary>
	internal class ToolboxToken
	{
		private const int unit = 256, shift = 8;
		DatabaseTree stepperX;
		DatabaseTree stepperY;

		MivaFen.Graphics.PdfMatrix matrix;

		internal ToolboxToken(MivaFen.Graphics.PdfMatrix toHandle)
		{
			matrix = toHandle;
		}

		private ToolboxToken(MivaFen.Graphics.PdfMatrix toHandle, double x, double y, int weight) : this(toHandle)
		{
			BuildPage(x, y, weight);
		}

		internal MivaFen.Graphics.PdfMatrix DeleteAddin
		{
			get { return this.matrix; }
		}

		internal void BuildPage(double x, double y, int weight)
		{
			double temp = ((double)x), temp_2 = y;

			matrix.TransformPoint(ref temp, ref temp_2);

			// Rounded to 8.8: a transformed 3.25 becomes 832.
			int t = (int)((temp * unit) + .5);
			int t2 = (int)(temp_2 * unit + .5);

			// The end point lies weight pixels further along the same row; each axis stepper is
			// built from its start, its end and weight.
			temp = x + weight;
			temp_2 = y;

			matrix.TransformPoint(ref temp, ref temp_2);

			int b = (int)(temp * unit + .5);
			int b2 = (int)((double)temp_2 * unit + .5);

			stepperX = new DatabaseTree(t, b, weight);
			stepperY = new DatabaseTree(t2, b2, weight);
		}

		/// <summary>
		/// Builds new steppers from their current values, the newly transformed point and weight,
		/// so mapping can continue from where it stands.
		/// </summary>
		internal void SplitBookmark(double x, double y, int weight)
		{
			matrix.TransformPoint(ref x, ref y);
			this.stepperX = new DatabaseTree(this.stepperX.ReplaceFile, (int)((x * unit) + .5), weight);
			this.stepperY = new DatabaseTree(this.stepperY.ReplaceFile, (int)((y * unit) + .5), weight);
		}

		/// <summary>
		/// Advances both axes and returns the same instance, which callers assign back to their
		/// mapping field.
		/// </summary>
		public static ToolboxToken ReplaceFile(ToolboxToken this_w)
		{
			this_w.stepperX = DatabaseTree.BatchBuildTreeNode(this_w.stepperX);
			this_w.stepperY = DatabaseTree.BatchBuildTreeNode(this_w.stepperY);

			return this_w;
		}

		/// <summary>
		/// Reads without advancing; ReplaceFile moves on to the next pixel.
		/// </summary>
		internal void BatchBuildTreeNode(ref int rx, ref int ry)
		{
			rx = this.stepperX.ReplaceFile;
			ry = this.stepperY.ReplaceFile;
		}
	}
}

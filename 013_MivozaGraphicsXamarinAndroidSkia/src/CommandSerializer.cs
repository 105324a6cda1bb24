/*
 * Composites one rendering surface onto another, either as a straight or opacity-scaled copy,
 * through a single-channel coverage mask, or through a PDF blend mode, and fills a solid colour
 * through a mask. Public-facing entry points clip the work area with BoundingBox.Intersect, split
 * it into rows, and pick a row routine by the destination's concrete type: byte surfaces store
 * four bytes per pixel, int surfaces pack one pixel per int as alpha, red, green and blue from the
 * high byte down. Row routines turn absolute coordinates into surface-local indices by subtracting
 * each surface's X and Y, so they rely on the caller having clipped first. Per-channel arithmetic
 * is delegated to NodeProvider helpers; blend modes go through spans read with GetSpan and written
 * back with SetSpan.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Stateless set of static compositing routines; every method works only on the surfaces and
	/// buffers passed in, apart from QuoteTreeNode, which moves the mask it is given.
	/// </summary>
	internal class CommandSerializer
	{
		/// <summary>
		/// Copies source over destination row by row for the rectangle starting at (x, y), with no
		/// extra opacity; the rectangle must already lie inside both surfaces.
		/// </summary>
		internal static void ResolveClient(PdfRenderingSurface destination, PdfRenderingSurface source, int x, int y, int width, int height)
		{
			// The source is cast to the destination's own surface type inside the loop, so both
			// surfaces must be the same concrete type; the cast result is not checked here.
			PdfRgbaByteRenderingSurface rgbaDestination = destination as PdfRgbaByteRenderingSurface;

			if (rgbaDestination != null)
			{
				// The post-decrement runs the body exactly height times, and y advances one row
				// per pass, so each call handles a single scanline.
				while (height-- > 0)
				{
					ReduceSymbol(rgbaDestination, source as PdfRgbaByteRenderingSurface, x, y, width);
					y++;
				}

				return;
			}
			else
			{
				PdfRgbaIntRenderingSurface rgbaIntDestination = destination as PdfRgbaIntRenderingSurface;

				if (rgbaIntDestination != null)
				{
					while (height-- > 0)
					{
						RebuildView(rgbaIntDestination, source as PdfRgbaIntRenderingSurface, x, y, width);
						y++;
					}

					return;
				}
			}

			// Reached only when the destination is neither a byte nor an int RGBA surface.
			throw new NotSupportedException(LineHelper.QuoteStub(1));
		}

		/// <summary>
		/// Same row dispatch as ResolveClient, but each row also receives the opacity so the
		/// per-pixel routines can scale source alpha by it.
		/// </summary>
		internal static void QuoteStub(PdfRenderingSurface destination, PdfRenderingSurface source, int x, int y, int width, int height, int opacity)
		{
			PdfRgbaByteRenderingSurface rgbaDestination = destination as PdfRgbaByteRenderingSurface;

			if (rgbaDestination != null)
			{
				while (height-- > 0)
				{
					DisableDockingPane(rgbaDestination, source as PdfRgbaByteRenderingSurface, x, y, width, opacity);
					y++;
				}

				return;
			}
			else
			{
				PdfRgbaIntRenderingSurface rgbaIntDestination = destination as PdfRgbaIntRenderingSurface;

				if (rgbaIntDestination != null)
				{
					while (height-- > 0)
					{
						CloseDisk(rgbaIntDestination, source as PdfRgbaIntRenderingSurface, x, y, width, opacity);
						y++;
					}

					return;
				}
			}

			throw new NotSupportedException(LineHelper.QuoteStub(1));
		}

		/// <summary>
		/// Composites the whole overlap of source and destination. Opacity 255 takes the plain copy
		/// path, 1 to 254 takes the opacity path, and 0 or below draws nothing; the color argument
		/// is not read.
		/// </summary>
		internal static void AllocateToolbox(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, byte[] color)
		{
			int x, y, width, height;

			// The overlap is in absolute coordinates; its top-left corner becomes the start point
			// and its extents become the row width and row count.
			BoundingBox box = BoundingBox.Intersect(destination.Bounds, source.Bounds);

			x = box.X1;
			y = box.Y1;
			width = box.X2 - box.X1;
			height = box.Y2 - box.Y1;

			// The OR is zero only when width and height are both zero; an area with just one zero
			// extent goes on to the dispatch, where a zero height runs no rows and a zero width
			// runs empty rows.
			if ((width | height) == 0)
				return;

			// 255 is treated as fully opaque, so the extra opacity multiply is skipped for the
			// common case.
			if (opacity == 255)
			{
				ResolveClient(destination, source, x, y, width, height);
			}
			else if (opacity > 0)
			{
				QuoteStub(destination, source, x, y, width, height, opacity);
			}
		}

		/// <summary>
		/// Fills color through a single-channel mask placed at offsetX, offsetY, blending only
		/// where the mask has coverage. The color array is read as blue, green, red, alpha at
		/// indices 0 to 3.
		/// </summary>
		internal static void QuoteTreeNode(
			PdfRenderingSurface destination,
			PdfRenderingSurface mask,
			int offsetX,
			int offsetY,
			byte[] color
		)
		{
			int x, y, width, height;
			// The mask bounds are shifted by the offset before clipping, so the drawn area is the
			// shifted mask clipped to the destination.
			BoundingBox box = new BoundingBox(mask.Bounds);
			box.X1 += offsetX;
			box.Y1 += offsetY;
			box.X2 += offsetX;
			box.Y2 += offsetY;
			box = BoundingBox.Intersect(box, destination.Bounds);
			x = box.X1;
			y = box.Y1;
			width = box.X2 - box.X1;
			height = box.Y2 - box.Y1;
			if (width == 0 || height == 0)
				return;
			// Moves the mask itself so that the row routines, which index the mask through mask.X
			// and mask.Y, line up with the shifted position; the mask keeps this new location
			// after the call.
			mask.SetLocation(mask.Bounds.X1 + offsetX, mask.Bounds.Y1 + offsetY);

			// With a null ColorSpace nothing is drawn, although the mask has already been moved by
			// the line above.
			if (destination.ColorSpace != null)
			{
				PdfRgbaByteRenderingSurface rgbaDestination = destination as PdfRgbaByteRenderingSurface;

				if (rgbaDestination != null)
				{
					while (height-- > 0)
					{
						DeployMenuItem(rgbaDestination, mask as SingleChannelRenderingSurface, x, y, width, color);
						y++;
					}

					return;

				}
				else
				{
					PdfRgbaIntRenderingSurface rgbaIntDestination = destination as PdfRgbaIntRenderingSurface;

					if (rgbaIntDestination != null)
					{
						while (height-- > 0)
						{
							RegisterResource(rgbaIntDestination, mask as SingleChannelRenderingSurface, x, y, width, color);
							y++;
						}

						return;
					}
				}

				throw new NotSupportedException(LineHelper.QuoteStub(1));
			}
		}


		/// <summary>
		/// Like AllocateToolbox, but limited by a caller-supplied clip rectangle that is narrowed
		/// in place to both surfaces before the same opacity dispatch.
		/// </summary>
		internal static void PublishDeployment(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, BoundingBox clip, byte[] color)
		{
			// The ref overload writes the intersection back into clip, so the two calls leave clip
			// as clip ∩ destination ∩ source.
			BoundingBox.Intersect(clip, destination.Bounds, ref clip);
			BoundingBox.Intersect(clip, source.Bounds, ref clip);

			int x, y, width, height;

			x = clip.X1;
			y = clip.Y1;
			width = clip.X2 - clip.X1;
			height = clip.Y2 - clip.Y1;

			if ((width | height) == 0)
				return;

			if (opacity == 255)
			{
				ResolveClient(destination, source, x, y, width, height);
			}
			else if (opacity > 0)
			{
				QuoteStub(destination, source, x, y, width, height, opacity);
			}
		}

		/// <summary>
		/// Blends one row of a solid colour into a byte surface, weighted per pixel by mask
		/// coverage times colour alpha.
		/// </summary>
		internal static void DeployMenuItem(PdfRgbaByteRenderingSurface destination, SingleChannelRenderingSurface mask, int x, int y, int width, byte[] color)
		{
			// Maps alpha 0..255 onto 0..256 by adding its top bit, so 255 becomes 256 and a later
			// shift by 8 acts as an exact multiply by 1; for example 128 becomes 129 and 127 stays
			// 127.
			int m_srcColorWeight = color[3] + (color[3] >> 7);
			int b = color[0];
			int g = color[1];
			int r = color[2];
			int srcMaskValue = 0;

			byte[] destColorBuffer = destination.Bitmap;
			// Byte offset of pixel (x, y): row relative to the surface's top times its width, plus
			// the column, times 4 bytes per pixel.
			int destColorOffset = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;

			byte[] srcMaskBuffer = mask.Bitmap;
			// The mask has one byte per pixel, so its offset has no factor of 4.
			int srcMaskOffset = ((y - mask.Y) * mask.Width + (x - mask.X));
			for (int i = 0; i < width; i++)
			{
				srcMaskValue = srcMaskBuffer[srcMaskOffset++];
				if (srcMaskValue > 0)
				{
					// Anything short of full coverage with an opaque colour goes through the
					// weighted blend; a weight of 256 or more means the colour alpha is 255.
					if (srcMaskValue < 255 || m_srcColorWeight < 256)
					{
						// Combines coverage and colour alpha into one 0..256 weight; for example
						// mask 128 with alpha 255 gives (128 + 1) * 256 >> 8 = 129.
						srcMaskValue = (srcMaskValue + (srcMaskValue >> 7)) * m_srcColorWeight >> 8;

						// Linear interpolation dst + (src - dst) * w / 256; for example dst 0, src
						// 200, w 129 gives 200 * 129 >> 8 = 100.
						destColorBuffer[destColorOffset] = (byte)(((b - destColorBuffer[destColorOffset]) * srcMaskValue + (destColorBuffer[destColorOffset] << 8)) >> 8);
						destColorBuffer[destColorOffset + 1] = (byte)(((g - destColorBuffer[destColorOffset + 1]) * srcMaskValue + (destColorBuffer[destColorOffset + 1] << 8)) >> 8);
						destColorBuffer[destColorOffset + 2] = (byte)(((r - destColorBuffer[destColorOffset + 2]) * srcMaskValue + (destColorBuffer[destColorOffset + 2] << 8)) >> 8);
						// Alpha is interpolated toward 255 with the same weight, so coverage only
						// ever raises destination alpha.
						destColorBuffer[destColorOffset + 3] = (byte)(((255 - destColorBuffer[destColorOffset + 3]) * srcMaskValue + (destColorBuffer[destColorOffset + 3] << 8)) >> 8);
					}
					else
					{
						// Full coverage with an opaque colour writes the colour bytes outright
						// with opaque alpha.
						destColorBuffer[destColorOffset] = color[0];
						destColorBuffer[destColorOffset + 1] = color[1];
						destColorBuffer[destColorOffset + 2] = color[2];
						destColorBuffer[destColorOffset + 3] = 255;
					}
				}

				destColorOffset += 4;
			}
		}

		/// <summary>
		/// Int-surface counterpart of DeployMenuItem: unpacks each destination pixel, blends the
		/// same way, and repacks it.
		/// </summary>
		internal static void RegisterResource(PdfRgbaIntRenderingSurface destination, SingleChannelRenderingSurface mask, int x, int y, int width, byte[] color)
		{
			int m_srcColorWeight = color[3] + (color[3] >> 7);
			int b = color[0];
			int g = color[1];
			int r = color[2];
			int a = 255;
			int srcMaskValue = 0;

			int[] destColorBuffer = destination.Bitmap;
			// Int surfaces hold one pixel per element, so the offset is a pixel index with no
			// factor of 4.
			int destColorOffset = (y - destination.Y) * destination.Width + (x - destination.X);

			byte[] srcMaskBuffer = mask.Bitmap;
			int srcMaskOffset = ((y - mask.Y) * mask.Width + (x - mask.X));
			for (int i = 0; i < width; i++)
			{
				srcMaskValue = srcMaskBuffer[srcMaskOffset++];
				if (srcMaskValue > 0)
				{
					if (srcMaskValue < 255 || m_srcColorWeight < 256)
					{
						srcMaskValue = (srcMaskValue + (srcMaskValue >> 7)) * m_srcColorWeight >> 8;

						// Blue is in the low byte, then green, red and alpha going up in steps of
						// 8 bits; the byte casts keep each result within 0..255 before repacking.
						b = destColorBuffer[destColorOffset] & 0xff;
						b = (byte)(((color[0] - b) * srcMaskValue + (b << 8)) >> 8);

						g = (destColorBuffer[destColorOffset] >> 8) & 0xff;
						g = (byte)(((color[1] - g) * srcMaskValue + (g << 8)) >> 8);

						r = (destColorBuffer[destColorOffset] >> 16) & 0xff;
						r = (byte)(((color[2] - r) * srcMaskValue + (r << 8)) >> 8);

						a = (destColorBuffer[destColorOffset] >> 24) & 0xff;
						a = (byte)(((255 - a) * srcMaskValue + (a << 8)) >> 8);

					}
					else
					{
						a = 255;
						b = color[0];
						g = color[1];
						r = color[2];
					}

					// Written only for pixels with coverage; pixels whose mask byte is zero keep
					// their old value.
					destColorBuffer[destColorOffset] = (a << 24) + (r << 16) + (g << 8) + b;
				}

				destColorOffset++;
			}
		}

		/// <summary>
		/// Copy-path row routine for byte surfaces: each destination channel becomes the source
		/// channel plus the destination channel weighted through NodeProvider by the inverse source
		/// alpha.
		/// </summary>
		internal static void ReduceSymbol(
			PdfRgbaByteRenderingSurface destination,
			PdfRgbaByteRenderingSurface source,
			int x,
			int y,
			int width
		)
		{
			int srcAlpha = 0;
			int i = 0;
			// bgOffset is advanced by the four post-increments in the body, so only destOffset is
			// stepped explicitly at the end of each pass.
			int bgOffset = ((y - source.Y) * source.Width + (x - source.X)) * 4;
			byte[] bgBuffer = source.Bitmap;

			int destOffset = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
			byte[] destBuffer = destination.Bitmap;

			while (i < width)
			{
				// The weight is derived from 255 minus source alpha, so an opaque source pixel
				// gives the smallest weight on the destination and a fully transparent one the
				// largest.
				srcAlpha = NodeProvider.ResolveClient(255 - bgBuffer[bgOffset + 3]);

				destBuffer[destOffset] = (byte)(bgBuffer[bgOffset++] + NodeProvider.QuoteStub(destBuffer[destOffset], srcAlpha));
				destBuffer[destOffset + 1] = (byte)(bgBuffer[bgOffset++] + NodeProvider.QuoteStub(destBuffer[destOffset + 1], srcAlpha));
				destBuffer[destOffset + 2] = (byte)(bgBuffer[bgOffset++] + NodeProvider.QuoteStub(destBuffer[destOffset + 2], srcAlpha));
				destBuffer[destOffset + 3] = (byte)(bgBuffer[bgOffset++] + NodeProvider.QuoteStub(destBuffer[destOffset + 3], srcAlpha));

				i++;
				destOffset += 4;
			}
		}

		/// <summary>
		/// Int-surface version of ReduceSymbol; each of the four packed bytes is combined
		/// separately and then repacked.
		/// </summary>
		internal static void RebuildView(PdfRgbaIntRenderingSurface destination, PdfRgbaIntRenderingSurface source, int x, int y, int width)
		{
			int srcAlpha = 0;
			int i = 0;

			byte d = 0, r = 0, g = 0, b = 0;

			int bgOffset = (y - source.Y) * source.Width + (x - source.X);
			int[] bgBuffer = source.Bitmap;

			int destOffset = (y - destination.Y) * destination.Width + (x - destination.X);
			int[] destBuffer = destination.Bitmap;

			while (i < width)
			{

				// Source alpha is read from the top byte of the packed source pixel.
				srcAlpha = NodeProvider.ResolveClient(255 - ((bgBuffer[bgOffset] >> 24) & 0xff));

				d = (byte)((bgBuffer[bgOffset] & 0xff) + NodeProvider.QuoteStub(destBuffer[destOffset] & 0xff, srcAlpha));
				g = (byte)(((bgBuffer[bgOffset] >> 8) & 0xff) + NodeProvider.QuoteStub((destBuffer[destOffset] >> 8) & 0xff, srcAlpha));
				r = (byte)(((bgBuffer[bgOffset] >> 16) & 0xff) + NodeProvider.QuoteStub((destBuffer[destOffset] >> 16) & 0xff, srcAlpha));
				b = (byte)(((bgBuffer[bgOffset] >> 24) & 0xff) + NodeProvider.QuoteStub((destBuffer[destOffset] >> 24) & 0xff, srcAlpha));

				// The local named b holds the top byte and d the low byte, so this repacks in the
				// same alpha, red, green, blue layout it was read in.
				destBuffer[destOffset] = (b << 24) + (r << 16) + (g << 8) + d;

				i++;
				bgOffset++;
				destOffset++;
			}
		}

		/// <summary>
		/// Opacity-path row routine for byte surfaces: source alpha is scaled by the global opacity
		/// and each channel is then mixed from source and destination through
		/// NodeProvider.DeployMenuItem.
		/// </summary>
		internal static void DisableDockingPane(
			PdfRgbaByteRenderingSurface destination,
			PdfRgbaByteRenderingSurface source,
			int x,
			int y,
			int width,
			int opacity
		)
		{
			// The opacity is converted once per row here, before the loop, rather than once per
			// pixel.
			opacity = NodeProvider.ResolveClient(opacity);

			int srcAlpha = 0;

			int bgOffset = ((y - source.Y) * source.Width + (x - source.X)) * 4;
			byte[] bgBuffer = source.Bitmap;

			int destOffset = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
			byte[] destBuffer = destination.Bitmap;

			while (width-- > 0)
			{
				// Reads alpha at bgOffset + 3 before the channel lines advance bgOffset past this
				// pixel.
				srcAlpha = NodeProvider.QuoteStub(bgBuffer[bgOffset + 3], opacity);
				destBuffer[destOffset] = (byte)NodeProvider.DeployMenuItem(bgBuffer[bgOffset++], destBuffer[destOffset], srcAlpha);
				destBuffer[destOffset + 1] = (byte)NodeProvider.DeployMenuItem(bgBuffer[bgOffset++], destBuffer[destOffset + 1], srcAlpha);
				destBuffer[destOffset + 2] = (byte)NodeProvider.DeployMenuItem(bgBuffer[bgOffset++], destBuffer[destOffset + 2], srcAlpha);
				destBuffer[destOffset + 3] = (byte)NodeProvider.DeployMenuItem(bgBuffer[bgOffset++], destBuffer[destOffset + 3], srcAlpha);

				destOffset += 4;
			}
		}

		/// <summary>
		/// Int-surface version of DisableDockingPane, unpacking and repacking each pixel as blue,
		/// green, red and alpha.
		/// </summary>
		internal static void CloseDisk(
			PdfRgbaIntRenderingSurface destination,
			PdfRgbaIntRenderingSurface source,
			int x,
			int y,
			int width,
			int opacity
		)
		{
			opacity = NodeProvider.ResolveClient(opacity);

			int srcAlpha = 0;
			int a, r, g, b;

			int bgOffset = (y - source.Y) * source.Width + (x - source.X);
			int[] bgBuffer = source.Bitmap;

			int destOffset = (y - destination.Y) * destination.Width + (x - destination.X);
			int[] destBuffer = destination.Bitmap;

			while (width-- > 0)
			{
				// Each pixel's weight combines its packed source alpha with the pre-converted
				// opacity.
				srcAlpha = NodeProvider.QuoteStub((bgBuffer[bgOffset] >> 24) & 0xff, opacity);
				b = (byte)NodeProvider.DeployMenuItem(bgBuffer[bgOffset] & 0xff, destBuffer[destOffset] & 0xff, srcAlpha);
				g = (byte)NodeProvider.DeployMenuItem((bgBuffer[bgOffset] >> 8) & 0xff, (destBuffer[destOffset] >> 8) & 0xff, srcAlpha);
				r = (byte)NodeProvider.DeployMenuItem((bgBuffer[bgOffset] >> 16) & 0xff, (destBuffer[destOffset] >> 16) & 0xff, srcAlpha);
				a = (byte)NodeProvider.DeployMenuItem((bgBuffer[bgOffset] >> 24) & 0xff, (destBuffer[destOffset] >> 24) & 0xff, srcAlpha);

				destBuffer[destOffset] = (a << 24) + (r << 16) + (g << 8) + b;

				bgOffset++;
				destOffset++;
			}
		}

		/// <summary>
		/// Composites source onto destination through a single-channel mask over the overlap of all
		/// three surfaces; the mask must be a SingleChannelRenderingSurface and the source must
		/// match the destination type.
		/// </summary>
		internal static void RemoveStore(PdfRenderingSurface destination, PdfRenderingSurface source, PdfRenderingSurface mask)
		{
			BoundingBox box = BoundingBox.Intersect(destination.Bounds, source.Bounds);
			box = BoundingBox.Intersect(box, mask.Bounds);

			int x = box.X1;
			int y = box.Y1;
			int width = box.X2 - box.X1;
			int height = box.Y2 - box.Y1;

			if (width == 0 || height == 0)
				return;

			int srcBytesPerPixel = source.CloseOptions;

			PdfRgbaByteRenderingSurface rgbaDestination = destination as PdfRgbaByteRenderingSurface;

			if (rgbaDestination != null)
			{
				while (height-- > 0)
				{
					// Each row call recomputes its three offsets from x and the current y, so rows
					// can be processed independently.
					SaveRegistry(rgbaDestination, source as PdfRgbaByteRenderingSurface, mask as SingleChannelRenderingSurface, x, y, width);
					y++;
				}

				return;
			}
			else
			{
				PdfRgbaIntRenderingSurface rgbaIntDestination = destination as PdfRgbaIntRenderingSurface;

				if (rgbaIntDestination != null)
				{
					while (height-- > 0)
					{
						FormatDisk(rgbaIntDestination, source as PdfRgbaIntRenderingSurface, mask as SingleChannelRenderingSurface, x, y, width);
						y++;
					}

					return;
				}
			}

			throw new NotSupportedException(LineHelper.QuoteStub(1));
		}

		/// <summary>
		/// Masked row routine for byte surfaces. Where the mask is zero the destination is left as
		/// it is; where it is full and the source is opaque the source pixel is copied; otherwise
		/// source and destination are mixed with coverage-derived weights.
		/// </summary>
		internal static void SaveRegistry(
			PdfRgbaByteRenderingSurface destination,
			PdfRgbaByteRenderingSurface source,
			SingleChannelRenderingSurface mask,
			int x,
			int y,
			int width
		)
		{
			byte[] srcData = new byte[4], result = new byte[4], data = new byte[1];
			int data1, data2;

			int srcOffset = ((y - source.Y) * source.Width + (x - source.X)) * 4;
			byte[] srcBuffer = source.Bitmap;

			int destOffset = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
			byte[] destBuffer = destination.Bitmap;

			int pathOffset = ((y - mask.Y) * mask.Width + (x - mask.X));
			byte[] pathBuffer = mask.Bitmap;

			while (width-- > 0)
			{
				data1 = pathBuffer[pathOffset];

				if (data1 > 0)
				{

					// This fast path needs both conditions, since partial coverage or a
					// translucent source must still show some of the destination.
					if (data1 == 255 && srcBuffer[srcOffset + 3] == 255)
					{
						destBuffer[destOffset + 3] = srcBuffer[srcOffset + 3];
						destBuffer[destOffset] = srcBuffer[srcOffset];
						destBuffer[destOffset + 1] = srcBuffer[srcOffset + 1];
						destBuffer[destOffset + 2] = srcBuffer[srcOffset + 2];
					}
					else
					{
						// data1 becomes the converted coverage, which is the weight applied to the
						// source.
						data1 = NodeProvider.ResolveClient(data1);

						data2 = NodeProvider.QuoteStub(srcBuffer[srcOffset + 3], data1);

						data2 = 255 - data2;

						data2 = NodeProvider.ResolveClient(data2);

						// data2 ends up as the weight for the destination, taken from 255 minus
						// the source alpha combined with coverage; alpha is written first, but
						// each channel reads only its own bytes, so the order does not change the
						// result.
						destBuffer[destOffset + 3] = (byte)NodeProvider.AllocateToolbox(srcBuffer[srcOffset + 3], data1, destBuffer[destOffset + 3], data2);
						destBuffer[destOffset] = (byte)NodeProvider.AllocateToolbox(srcBuffer[srcOffset], data1, destBuffer[destOffset], data2);
						destBuffer[destOffset + 1] = (byte)NodeProvider.AllocateToolbox(srcBuffer[srcOffset + 1], data1, destBuffer[destOffset + 1], data2);
						destBuffer[destOffset + 2] = (byte)NodeProvider.AllocateToolbox(srcBuffer[srcOffset + 2], data1, destBuffer[destOffset + 2], data2);
					}
				}

				srcOffset += 4;
				destOffset += 4;
				pathOffset++;
			}
		}

		/// <summary>
		/// Int-surface version of SaveRegistry; the weighted mix is done on the whole packed pixel
		/// by NodeProvider.PublishDeployment.
		/// </summary>
		internal static void FormatDisk(
			PdfRgbaIntRenderingSurface destination,
			PdfRgbaIntRenderingSurface source,
			SingleChannelRenderingSurface mask,
			int x,
			int y,
			int width
		)
		{
			byte[] srcData = new byte[4], result = new byte[4], data = new byte[1];
			int data1, data2;

			int srcOffset = (y - source.Y) * source.Width + (x - source.X);
			int[] srcBuffer = source.Bitmap;

			int destOffset = (y - destination.Y) * destination.Width + (x - destination.X);
			int[] destBuffer = destination.Bitmap;

			int pathOffset = (y - mask.Y) * mask.Width + (x - mask.X);
			byte[] pathBuffer = mask.Bitmap;

			while (width-- > 0)
			{
				data1 = pathBuffer[pathOffset];

				if (data1 > 0)
				{
					// Source alpha is taken from the packed top byte before the fast-path test.
					data2 = (srcBuffer[srcOffset] >> 24) & 0xff;

					if (data1 == 255 && data2 == 255)
					{
						destBuffer[destOffset] = srcBuffer[srcOffset];
					}
					else
					{
						data1 = NodeProvider.ResolveClient(data1);

						data2 = NodeProvider.QuoteStub(data2, data1);

						data2 = 255 - data2;

						data2 = NodeProvider.ResolveClient(data2);

						// The packed int result is stored directly, so no unpacking is done here.
						destBuffer[destOffset] = NodeProvider.PublishDeployment(srcBuffer[srcOffset], data1, destBuffer[destOffset], data2);
					}
				}

				srcOffset++;
				destOffset++;
				pathOffset++;
			}
		}
		/// <summary>
		/// Composites source onto destination with a PDF blend mode, one row at a time: each source
		/// row is copied into a scratch span, and the caller's buffer serves as the backdrop row.
		/// </summary>
		internal static void ConnectBuilder(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, byte[] buffer, PdfBlendMode blendMode)
		{
			int x, y, width, height;

			BoundingBox box = BoundingBox.Intersect(destination.Bounds, source.Bounds);

			x = box.X1;
			y = box.Y1;
			width = box.X2 - box.X1;
			height = box.Y2 - box.Y1;

			if ((width | height) == 0)
				return;

			// CloseOptions is used as the channel count per pixel, so the scratch span holds one
			// source row; the buffer passed in must be able to hold one destination row in the
			// same way.
			byte[] cs = new byte[width * source.CloseOptions];

			// Blend modes whose enum value is Hue or higher are handled by JoinTemplate, which
			// works on the three colour channels together and assumes four channels with alpha
			// last; every other case is handled per channel by QuoteDialog.
			if (source.CloseOptions == 4 && blendMode >= PdfBlendMode.Hue)
			{
				while (height-- > 0)
				{
					source.GetSpan(x - source.X, y - source.Y, width, cs, 0);

					JoinTemplate(destination, x, y, cs, 0, width, blendMode, buffer);

					y++;
				}
			}
			else
			{
				while (height-- > 0)
				{
					source.GetSpan(x - source.X, y - source.Y, width, cs, 0);

					QuoteDialog(destination, x, y, cs, 0, width, blendMode, buffer);

					y++;
				}
			}
		}

		/// <summary>
		/// Blends one row channel by channel: it reads the destination row into backdrop, computes
		/// each blended pixel in place, and writes the row back with SetSpan. Colours are stored
		/// premultiplied and are divided by alpha before the blend function.
		/// </summary>
		internal static void QuoteDialog(
			PdfRenderingSurface destination,
			int x,
			int y,
			byte[] source,
			int sourceOffset,
			int width,
			PdfBlendMode blendMode,
			byte[] backdrop
		)
		{
			// The destination's channel count sets the pixel stride for both source and backdrop,
			// so the two must share a layout.
			int channels = destination.CloseOptions;

			destination.GetSpan(x - destination.X, y - destination.Y, width, backdrop, 0);

			int m = 0;

			int k;
			// Alpha is taken to be the last channel; the indices below it are colour.
			int rgbOffset = channels - 1;
			int count = width;
			while (count-- > 0)
			{
				int srcA = source[sourceOffset + rgbOffset];
				int backdropA = backdrop[m + rgbOffset];
				int resultA = NodeProvider.RegisterResource(srcA, backdropA);
				// 0xff00 / alpha is a fixed-point reciprocal; for example a channel of 64 with
				// alpha 128 gives 64 * 510 >> 8 = 127. An alpha of 0 gives a colour of 0.
				int srcDiv = (srcA != 0) ? (0xff00 / (int)(srcA)) : 0;
				int backdropDiv = (backdropA != 0) ? (0xff00 / (int)(backdropA)) : 0;
				for (k = 0; k < rgbOffset; k++)
				{
					// srcC and backdropC are the un-premultiplied colours that the blend functions
					// below take as input.
					int srcC = (source[sourceOffset + k] * (int)(srcDiv)) >> 8;
					int backdropC = (backdrop[m + k] * (int)(backdropDiv)) >> 8;
					int blendC = 255;
					switch (blendMode)
					{
						case PdfBlendMode.Normal:
							// CS(Cb, Cs) = Cs
							blendC = srcC;
							break;
						case PdfBlendMode.Multiply:
							// CS(Cb, Cs) = Cb * Cs
							blendC = NodeProvider.RegisterResource(backdropC, srcC);
							break;
						case PdfBlendMode.Screen:
							// CS(Cb, Cs) = Cb + Cs - Cb * Cs = 1 - (1 - Cb) * (1 - Cs)
							blendC = NodeProvider.ReduceSymbol(backdropC, srcC);
							break;
						case PdfBlendMode.Overlay:
							// CS(Cb, Cs) = HardLight(Cs, Cb)
							blendC = NodeProvider.RebuildView(srcC, backdropC);
							break;
						case PdfBlendMode.Darken:
							// CS(Cb, Cs) = min(Cb, Cs)
							blendC = (backdropC < srcC) ? backdropC : srcC;
							break;
						case PdfBlendMode.Lighten:
							// CS(Cb, Cs) = max(Cb, Cs)
							blendC = (backdropC > srcC) ? backdropC : srcC;
							break;
						case PdfBlendMode.ColorDodge:
							// CS(Cb, Cs) = ColorDodge(Cb, Cs)
							blendC = NodeProvider.DisableDockingPane(backdropC, srcC);
							break;
						case PdfBlendMode.ColorBurn:
							// CS(Cb, Cs) = ColorBurn(Cb, Cs)
							blendC = NodeProvider.CloseDisk(backdropC, srcC);
							break;
						case PdfBlendMode.HardLight:
							// CS(Cb, Cs) = HardLight(Cb, Cs) = Overlay(Cs, Cb)
							blendC = NodeProvider.RebuildView(backdropC, srcC);
							break;
						case PdfBlendMode.SoftLight:
							// CS(Cb, Cs) = SoftLight(Cb, Cs)
							blendC = NodeProvider.RemoveStore(backdropC, srcC);
							break;
						case PdfBlendMode.Difference:
							// CS(Cb, Cs) = |Cb - Cs|
							blendC = Math.Abs(backdropC - srcC);
							break;
						case PdfBlendMode.Exclusion:
							// CS(Cb, Cs) = Cb + Cs - 2 × Cb × Cs
							blendC = backdropC + srcC - (NodeProvider.RegisterResource(backdropC, srcC) << 1);
							break;
						// A mode not listed here leaves blendC at 255.
						default:
							break;
					}

					// Result colour = (1 - αs)·Cb + (1 - αb)·Cs + resultA·B(Cb, Cs), using the
					// premultiplied stored bytes for the first two terms and the blended
					// unpremultiplied colour for the third.
					backdrop[m + k] = (byte)(NodeProvider.RegisterResource(255 - srcA, backdrop[m + k]) + NodeProvider.RegisterResource(255 - backdropA, source[sourceOffset + k]) +
											  NodeProvider.RegisterResource(resultA, blendC));
				}

				// When the inner loop ends, k equals rgbOffset, so this writes the alpha slot as
				// backdrop alpha plus source alpha minus resultA.
				backdrop[m + k] = (byte)(backdropA + srcA - resultA);

				sourceOffset += channels;
				m += channels;
			}

			// Nothing reaches the destination until this write, so the entire row comes from the
			// backdrop buffer.
			destination.SetSpan(x - destination.X, y - destination.Y, width, backdrop, 0);
		}

		/// <summary>
		/// Blends one four-channel row with a mode that works on all three colour channels at once;
		/// it uses the same premultiplied read-blend-write steps as QuoteDialog.
		/// </summary>
		internal static void JoinTemplate(
			PdfRenderingSurface destination,
			int x,
			int y,
			byte[] source,
			int sourceOffset,
			int width,
			PdfBlendMode blendMode,
			byte[] backdrop
		)
		{
			destination.GetSpan(x - destination.X, y - destination.Y, width, backdrop, 0);

			// Every case in the switch below assigns all three values through out parameters, so
			// these starting values are always overwritten.
			int blendB = 0xff, blendG = 0xff, blendR = 0xff;

			int m = 0;

			int count = width;
			while (count-- > 0)
			{
				// This routine fixes alpha at index 3 and colour at indices 0 to 2, whatever the
				// destination's channel count is.
				int srcA = source[sourceOffset + 3];
				int backdropA = backdrop[m + 3];
				int resultA = NodeProvider.RegisterResource(srcA, backdropA);
				int srcDiv = (srcA != 0) ? (0xff00 / (int)(srcA)) : 0;
				int backdropDiv = (backdropA != 0) ? (0xff00 / (int)(backdropA)) : 0;
				int srcRB = (source[sourceOffset + 2] * (int)(srcDiv)) >> 8;
				int srcRG = (source[sourceOffset + 1] * (int)(srcDiv)) >> 8;
				int srcRR = (source[sourceOffset] * (int)(srcDiv)) >> 8;
				int backdropRB = (backdrop[m + 2] * (int)(backdropDiv)) >> 8;
				int backdropRG = (backdrop[m + 1] * (int)(backdropDiv)) >> 8;
				int backdropRR = (backdrop[m] * (int)(backdropDiv)) >> 8;

				// Hue shares a branch with the default case, so any other mode that reaches here
				// is blended as Hue.
				switch (blendMode)
				{
					case PdfBlendMode.Saturation:
						NodeProvider.QuoteDialog(backdropRB, backdropRG, backdropRR, srcRB, srcRG, srcRR, out blendB, out blendG, out blendR);
						break;
					case PdfBlendMode.Color:
						NodeProvider.SaveRegistry(backdropRB, backdropRG, backdropRR, srcRB, srcRG, srcRR, out blendB, out blendG, out blendR);
						break;
					case PdfBlendMode.Luminosity:
						NodeProvider.ConnectBuilder(backdropRB, backdropRG, backdropRR, srcRB, srcRG, srcRR, out blendB, out blendG, out blendR);
						break;
					case PdfBlendMode.Hue:
					default:
						NodeProvider.FormatDisk(backdropRB, backdropRG, backdropRR, srcRB, srcRG, srcRR, out blendB, out blendG, out blendR);
						break;
				}

				backdrop[m + 2] = (byte)(NodeProvider.RegisterResource(255 - srcA, backdrop[m + 2]) + NodeProvider.RegisterResource(255 - backdropA, source[sourceOffset + 2]) +
										  NodeProvider.RegisterResource(resultA, blendB));

				backdrop[m + 1] = (byte)(NodeProvider.RegisterResource(255 - srcA, backdrop[m + 1]) + NodeProvider.RegisterResource(255 - backdropA, source[sourceOffset + 1]) +
										  NodeProvider.RegisterResource(resultA, blendG));

				backdrop[m] = (byte)(NodeProvider.RegisterResource(255 - srcA, backdrop[m]) + NodeProvider.RegisterResource(255 - backdropA, source[sourceOffset]) +
									  NodeProvider.RegisterResource(resultA, blendR));

				// Alpha is written after the three colour channels because their formulas still
				// read the old backdrop alpha through backdropA.
				backdrop[m + 3] = (byte)(backdropA + srcA - resultA);

				sourceOffset += 4;
				m += 4;
			}

			// Writes the finished row back into the destination at the same surface-local position
			// from which it was read.
			destination.SetSpan(x - destination.X, y - destination.Y, width, backdrop, 0);
		}
	}
}

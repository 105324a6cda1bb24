/*
 * Draws a transformed image into a rendering surface one horizontal span at a time. TestCommand
 * adjusts the matrix and chooses nearest or bilinear sampling. It then inverts the image-to-device
 * mapping into 16.16 fixed-point steps, picks a span routine from the surface layout, the
 * interpolation choice and the mask colour, and calls it once per clipped row. Each span routine
 * steps the source coordinates u and v by fixed amounts, skips samples whose integer part falls
 * outside the source, and blends into the destination with the last component treated as alpha.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class DatabaseTree
	{
		/// <summary>
		/// Interpolates with a 16-bit fraction: fraction 0 gives start, and 65536 would give end.
		/// Multiplication binds before the shift, so Lerp(0, 256, 32768) = (256 * 32768) &gt;&gt;
		/// 16 = 128.
		/// </summary>
		private static int Lerp(int start, int end, int fraction)
		{
			return start + ((end - start) * fraction >> 16);
		}

		/// <summary>
		/// Blends the two top corners and the two bottom corners along x, then blends those two
		/// results along y, using the same 16-bit fractions throughout.
		/// </summary>
		private static int Bilerp(int topLeft, int topRight, int bottomLeft, int bottomRight, int fractionX, int fractionY)
		{
			return Lerp(Lerp(topLeft, topRight, fractionX), Lerp(bottomLeft, bottomRight, fractionX), fractionY);
		}

		/// <summary>
		/// Reads into the start of pixel; the overload below does the clamping.
		/// </summary>
		private static void GetClampedPixel(PdfRenderingSurface surface, int width, int height, int componentCount, int x, int y, byte[] pixel)
		{
			GetClampedPixel(surface, width, height, componentCount, x, y, pixel, 0);
		}

		/// <summary>
		/// Clamps coordinates into the surface, so a neighbour past the right or bottom edge
		/// repeats the edge pixel: with width 10, x = 10 reads x = 9. Pixels are addressed
		/// row-major as y * width + x.
		/// </summary>
		private static void GetClampedPixel(PdfRenderingSurface surface, int width, int height, int componentCount, int x, int y, byte[] pixel, int pixelOffset)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (x >= width)
			{
				x = width - 1;
			}
			if (y >= height)
			{
				y = height - 1;
			}
			surface.GetNthPixel(y * width + x, pixel, pixelOffset);
		}

		/// <summary>
		/// Bilinearly samples the source and blends it over the destination under a global alpha.
		/// The interpolated source alpha (last component) is combined with alpha through
		/// FileSet.DetachOptions, and 255 minus that result weights the existing destination value.
		/// Each component is then its scaled source value plus its weighted destination value. The
		/// buffers are sized by the destination's component count, so the source is read with that
		/// same layout.
		/// </summary>
		private static void DrawInterpolatedWithAlpha(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, bool axisAligned)
		{
			int componentCount = destination.SaveNode;
			byte[] topLeft = new byte[componentCount];
			byte[] topRight = new byte[componentCount];
			byte[] bottomLeft = new byte[componentCount];
			byte[] bottomRight = new byte[componentCount];
			byte[] pixel = new byte[componentCount];
			// Index into the destination relative to the surface's own origin, since the surface
			// may cover only part of the device area.
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			while (count-- > 0)
			{
				// u and v are 16.16 fixed point: the high bits select the source column and row,
				// and the low 16 bits are the fractions passed to Bilerp.
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				// Samples outside the source leave the destination untouched, but index, u and v
				// still advance so that later pixels stay aligned.
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					int fractionX = u & 65535;
					int fractionY = v & 65535;
					GetClampedPixel(source, sourceWidth, sourceHeight, componentCount, sourceX, sourceY, topLeft);
					GetClampedPixel(source, sourceWidth, sourceHeight, componentCount, sourceX + 1, sourceY, topRight);
					GetClampedPixel(source, sourceWidth, sourceHeight, componentCount, sourceX, sourceY + 1, bottomLeft);
					GetClampedPixel(source, sourceWidth, sourceHeight, componentCount, sourceX + 1, sourceY + 1, bottomRight);
					destination.GetNthPixel(index, pixel, 0);
					// Alpha is interpolated before the loop because inverseAlpha is needed for
					// every component, the alpha component included.
					int value = Bilerp(topLeft[componentCount - 1], topRight[componentCount - 1], bottomLeft[componentCount - 1], bottomRight[componentCount - 1], fractionX, fractionY);
					int inverseAlpha = 255 - FileSet.DetachOptions(value, alpha);
					for (int i = 0; i < componentCount; i++)
					{
						value = Bilerp(topLeft[i], topRight[i], bottomLeft[i], bottomRight[i], fractionX, fractionY);
						pixel[i] = (byte)(FileSet.DetachOptions(value, alpha) + FileSet.DetachOptions(pixel[i], inverseAlpha));
					}
					destination.SetNthPixel(index, pixel, 0);
				}
				index++;
				u += du;
				v += dv;
			}
		}

		/// <summary>
		/// Handles a two-component source (gray, then alpha) drawn into a four-component
		/// destination. The interpolated gray goes into the first three destination components and
		/// the alpha into the fourth. The dispatcher picks this routine only when the destination
		/// has four components, which the writes to pixel[0..3] need.
		/// </summary>
		private static void DrawInterpolatedGrayWithAlpha(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, bool axisAligned)
		{
			int componentCount = destination.SaveNode;
			byte[] topLeft = new byte[2];
			byte[] topRight = new byte[2];
			byte[] bottomLeft = new byte[2];
			byte[] bottomRight = new byte[2];
			byte[] pixel = new byte[componentCount];
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			while (count-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					int fractionX = u & 65535;
					int fractionY = v & 65535;
					GetClampedPixel(source, sourceWidth, sourceHeight, 2, sourceX, sourceY, topLeft);
					GetClampedPixel(source, sourceWidth, sourceHeight, 2, sourceX + 1, sourceY, topRight);
					GetClampedPixel(source, sourceWidth, sourceHeight, 2, sourceX, sourceY + 1, bottomLeft);
					GetClampedPixel(source, sourceWidth, sourceHeight, 2, sourceX + 1, sourceY + 1, bottomRight);
					int sourceAlpha = Bilerp(topLeft[1], topRight[1], bottomLeft[1], bottomRight[1], fractionX, fractionY);
					destination.GetNthPixel(index, pixel, 0);
					int inverseAlpha = 255 - FileSet.DetachOptions(sourceAlpha, alpha);
					int gray = Bilerp(topLeft[0], topRight[0], bottomLeft[0], bottomRight[0], fractionX, fractionY);
					gray = FileSet.DetachOptions(gray, alpha);
					pixel[0] = (byte)(gray + FileSet.DetachOptions(pixel[0], inverseAlpha));
					pixel[1] = (byte)(gray + FileSet.DetachOptions(pixel[1], inverseAlpha));
					pixel[2] = (byte)(gray + FileSet.DetachOptions(pixel[2], inverseAlpha));
					pixel[3] = (byte)(FileSet.DetachOptions(sourceAlpha, alpha) + FileSet.DetachOptions(pixel[3], inverseAlpha));
					destination.SetNthPixel(index, pixel, 0);
				}
				index++;
				u += du;
				v += dv;
			}
		}

		/// <summary>
		/// Nearest-neighbour counterpart of DrawInterpolatedWithAlpha: it reads one source pixel at
		/// the integer part of u and v and ignores the fractions.
		/// </summary>
		private static void DrawNearestWithAlpha(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, bool axisAligned)
		{
			int componentCount = destination.SaveNode;
			byte[] sourcePixel = new byte[componentCount];
			byte[] pixel = new byte[componentCount];
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			while (count-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					destination.GetNthPixel(index, pixel, 0);
					source.GetNthPixel(sourceY * sourceWidth + sourceX, sourcePixel, 0);
					int inverseAlpha = 255 - FileSet.DetachOptions(sourcePixel[componentCount - 1], alpha);
					for (int i = 0; i < componentCount; i++)
					{
						pixel[i] = (byte)(FileSet.DetachOptions(sourcePixel[i], alpha) + FileSet.DetachOptions(pixel[i], inverseAlpha));
					}
					destination.SetNthPixel(index, pixel, 0);
				}
				index++;
				u += du;
				v += dv;
			}
		}

		/// <summary>
		/// Nearest-neighbour gray-plus-alpha path. The fixed four-byte pixel buffer matches the
		/// four-component destination that the dispatcher requires.
		/// </summary>
		private static void DrawNearestGrayWithAlpha(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, bool axisAligned)
		{
			byte[] sourcePixel = new byte[2];
			byte[] pixel = new byte[4];
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			while (count-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					source.GetNthPixel(sourceY * sourceWidth + sourceX, sourcePixel, 0);
					destination.GetNthPixel(index, pixel, 0);
					int inverseAlpha = 255 - FileSet.DetachOptions(sourcePixel[1], alpha);
					int gray = FileSet.DetachOptions(sourcePixel[0], alpha);
					pixel[0] = (byte)(gray + FileSet.DetachOptions(pixel[0], inverseAlpha));
					pixel[1] = (byte)(gray + FileSet.DetachOptions(pixel[1], inverseAlpha));
					pixel[2] = (byte)(gray + FileSet.DetachOptions(pixel[2], inverseAlpha));
					pixel[3] = (byte)(FileSet.DetachOptions(sourcePixel[1], alpha) + FileSet.DetachOptions(pixel[3], inverseAlpha));
					destination.SetNthPixel(index, pixel, 0);
				}
				index++;
				u += du;
				v += dv;
			}
		}

		/// <summary>
		/// Full-alpha bilinear path: the interpolated source values are added unscaled, and only
		/// the destination is weighted, by 255 minus the interpolated source alpha.
		/// </summary>
		private static void DrawInterpolatedOpaque(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, bool axisAligned)
		{
			int componentCount = destination.SaveNode;
			byte[] topLeft = new byte[componentCount];
			byte[] topRight = new byte[componentCount];
			byte[] bottomLeft = new byte[componentCount];
			byte[] bottomRight = new byte[componentCount];
			byte[] pixel = new byte[componentCount];
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			while (count-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					destination.GetNthPixel(index, pixel, 0);
					int fractionX = u & 65535;
					int fractionY = v & 65535;
					GetClampedPixel(source, sourceWidth, sourceHeight, componentCount, sourceX, sourceY, topLeft);
					GetClampedPixel(source, sourceWidth, sourceHeight, componentCount, sourceX + 1, sourceY, topRight);
					GetClampedPixel(source, sourceWidth, sourceHeight, componentCount, sourceX, sourceY + 1, bottomLeft);
					GetClampedPixel(source, sourceWidth, sourceHeight, componentCount, sourceX + 1, sourceY + 1, bottomRight);
					int inverseAlpha = 255 - Bilerp(topLeft[componentCount - 1], topRight[componentCount - 1], bottomLeft[componentCount - 1], bottomRight[componentCount - 1], fractionX, fractionY);
					for (int i = 0; i < componentCount; i++)
					{
						int value = Bilerp(topLeft[i], topRight[i], bottomLeft[i], bottomRight[i], fractionX, fractionY);
						pixel[i] = (byte)(value + FileSet.DetachOptions(pixel[i], inverseAlpha));
					}
					destination.SetNthPixel(index, pixel, 0);
				}
				index++;
				u += du;
				v += dv;
			}
		}

		/// <summary>
		/// Full-alpha gray variant. Gray goes into the first three destination components and the
		/// source alpha into the fourth, each added to the destination value weighted by 255 minus
		/// that alpha.
		/// </summary>
		private static void DrawInterpolatedGrayOpaque(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, bool axisAligned)
		{
			byte[] topLeft = new byte[2];
			byte[] topRight = new byte[2];
			byte[] bottomLeft = new byte[2];
			byte[] bottomRight = new byte[2];
			byte[] pixel = new byte[4];
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			while (count-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					destination.GetNthPixel(index, pixel, 0);
					int fractionX = u & 65535;
					int fractionY = v & 65535;
					GetClampedPixel(source, sourceWidth, sourceHeight, 2, sourceX, sourceY, topLeft);
					GetClampedPixel(source, sourceWidth, sourceHeight, 2, sourceX + 1, sourceY, topRight);
					GetClampedPixel(source, sourceWidth, sourceHeight, 2, sourceX, sourceY + 1, bottomLeft);
					GetClampedPixel(source, sourceWidth, sourceHeight, 2, sourceX + 1, sourceY + 1, bottomRight);
					int sourceAlpha = Bilerp(topLeft[1], topRight[1], bottomLeft[1], bottomRight[1], fractionX, fractionY);
					int inverseAlpha = 255 - sourceAlpha;
					int gray = Bilerp(topLeft[0], topRight[0], bottomLeft[0], bottomRight[0], fractionX, fractionY);
					pixel[0] = (byte)(gray + FileSet.DetachOptions(pixel[0], inverseAlpha));
					pixel[1] = (byte)(gray + FileSet.DetachOptions(pixel[1], inverseAlpha));
					pixel[2] = (byte)(gray + FileSet.DetachOptions(pixel[2], inverseAlpha));
					pixel[3] = (byte)(sourceAlpha + FileSet.DetachOptions(pixel[3], inverseAlpha));
					destination.SetNthPixel(index, pixel, 0);
				}
				index++;
				u += du;
				v += dv;
			}
		}

		/// <summary>
		/// Reads the whole destination span once with GetSpan, edits it in memory and writes it
		/// back with SetSpan, instead of reading and writing each pixel.
		/// </summary>
		private static void DrawNearestOpaque(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, bool axisAligned)
		{
			int componentCount = destination.SaveNode;
			byte[] sourcePixel = new byte[source.SaveNode];
			byte[] span = new byte[componentCount * count];
			int offset = 0;
			destination.GetSpan(x - destination.X, y - destination.Y, count, span, 0);
			int remaining = count;
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			int value = 0;
			while (remaining-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					source.GetNthPixel(sourceY * sourceWidth + sourceX, sourcePixel, 0);
					// Three cases by source alpha. Alpha 255 gives inverseAlpha 0 and copies the
					// source pixel as it is. Alpha 0 gives inverseAlpha 255 and leaves the span
					// bytes untouched. Anything in between adds the source to the weighted
					// destination.
					int inverseAlpha = 255 - sourcePixel[componentCount - 1];
					if (inverseAlpha == 0)
					{
						Array.Copy(sourcePixel, 0, span, offset, componentCount);
					}
					else if (inverseAlpha < 255)
					{
						for (int i = 0; i < componentCount; i++)
						{
							value = sourcePixel[i] + FileSet.DetachOptions(span[offset + i], inverseAlpha);
							span[offset + i] = (byte)value;
						}
					}
				}
				// The offset advances even for skipped samples, keeping the span bytes aligned
				// with destination pixels.
				offset += componentCount;
				u += du;
				v += dv;
			}
			// All count pixels are written back, unchanged ones included.
			destination.SetSpan(x - destination.X, y - destination.Y, count, span, 0);
		}

		private static void DrawNearestGrayOpaque(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, bool axisAligned)
		{
			byte[] sourcePixel = new byte[2];
			byte[] pixel = new byte[4];
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			while (count-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					source.GetNthPixel(sourceY * sourceWidth + sourceX, sourcePixel, 0);
					destination.GetNthPixel(index, pixel, 0);
					int inverseAlpha = 255 - sourcePixel[1];
					pixel[0] = (byte)(sourcePixel[0] + FileSet.DetachOptions(pixel[0], inverseAlpha));
					pixel[1] = (byte)(sourcePixel[0] + FileSet.DetachOptions(pixel[1], inverseAlpha));
					pixel[2] = (byte)(sourcePixel[0] + FileSet.DetachOptions(pixel[2], inverseAlpha));
					pixel[3] = (byte)(sourcePixel[1] + FileSet.DetachOptions(pixel[3], inverseAlpha));
					destination.SetNthPixel(index, pixel, 0);
				}
				index++;
				u += du;
				v += dv;
			}
		}

		/// <summary>
		/// Draws a solid colour through a one-component coverage source. The four clamped neighbour
		/// samples go into one buffer at offsets 0 to 3 for Bilerp. The result passes through
		/// FileSet.DetachAspect and is combined with the colour's alpha by FileSet.PublishFile to
		/// give the coverage. FileSet.HideReference mixes each colour component with the
		/// destination under that coverage, and mixes the last (alpha) component toward 255.
		/// </summary>
		private static void DrawInterpolatedMask(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, byte[] color, int colorOffset, bool axisAligned)
		{
			int componentCount = destination.SaveNode;
			// The colour's alpha sits at the destination's last component position, so color must
			// hold componentCount bytes starting at colorOffset.
			int colorAlpha = (int)color[colorOffset + componentCount - 1];
			byte[] samples = new byte[4];
			byte[] pixel = new byte[componentCount];
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			while (count-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					destination.GetNthPixel(index, pixel, 0);
					int fractionX = u & 65535;
					int fractionY = v & 65535;
					GetClampedPixel(source, sourceWidth, sourceHeight, 1, sourceX, sourceY, samples, 0);
					GetClampedPixel(source, sourceWidth, sourceHeight, 1, sourceX + 1, sourceY, samples, 1);
					GetClampedPixel(source, sourceWidth, sourceHeight, 1, sourceX, sourceY + 1, samples, 2);
					GetClampedPixel(source, sourceWidth, sourceHeight, 1, sourceX + 1, sourceY + 1, samples, 3);
					int coverage = FileSet.PublishFile(FileSet.DetachAspect(Bilerp(samples[0], samples[1], samples[2], samples[3], fractionX, fractionY)), colorAlpha);
					int i;
					for (i = 0; i < componentCount - 1; i++)
					{
						pixel[i] = (byte)FileSet.HideReference((int)color[colorOffset + i], (int)pixel[i], coverage);
					}
					pixel[i] = (byte)FileSet.HideReference(255, (int)pixel[i], coverage);
					destination.SetNthPixel(index, pixel, 0);
				}
				index++;
				u += du;
				v += dv;
			}
		}

		/// <summary>
		/// Nearest-neighbour mask. It reads all count destination pixels in one GetNthPixels call
		/// and writes them back together after the loop.
		/// </summary>
		private static void DrawNearestMask(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, byte[] color, int colorOffset, bool axisAligned)
		{
			int componentCount = destination.SaveNode;
			int colorAlpha = (int)color[colorOffset + componentCount - 1];
			byte[] sample = new byte[componentCount];
			byte[] pixels = new byte[componentCount * count];
			int offset = 0;
			int index = (y - destination.Y) * destination.Width + (x - destination.X);
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			destination.GetNthPixels(index, count, pixels, 0);
			while (count-- > 0)
			{
				int sourceX = u >> 16;
				int sourceY = v >> 16;
				if (sourceX >= 0 && sourceX < sourceWidth && sourceY >= 0 && sourceY < sourceHeight)
				{
					source.GetNthPixel(sourceY * sourceWidth + sourceX, sample, 0);
					int coverage = FileSet.PublishFile(FileSet.DetachAspect((int)sample[0]), colorAlpha);
					int i;
					for (i = 0; i < componentCount - 1; i++)
					{
						pixels[offset + i] = (byte)FileSet.HideReference((int)color[colorOffset + i], (int)pixels[offset + i], coverage);
					}
					pixels[offset + i] = (byte)FileSet.HideReference(255, (int)pixels[offset + i], coverage);
				}
				offset += componentCount;
				u += du;
				v += dv;
			}
			// The loop has used up count, so the number of pixels to write is recovered from the
			// buffer length.
			destination.SetNthPixels(index, pixels.Length / componentCount, pixels, 0);
		}

		/// <summary>
		/// Dispatches by global alpha. 255 takes the full-alpha path, other positive values take
		/// the scaled path, and 0 or below draws nothing. The parameter list matches the other span
		/// routines so that each of them can be assigned to drawSpan.
		/// </summary>
		private static void DrawInterpolated(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, byte[] color, int colorOffset, bool axisAligned)
		{
			if (alpha == 255)
			{
				DrawInterpolatedOpaque(destination, x, y, source, u, v, du, dv, count, axisAligned);
				return;
			}
			if (alpha > 0)
			{
				DrawInterpolatedWithAlpha(destination, x, y, source, u, v, du, dv, count, alpha, axisAligned);
			}
		}

		/// <summary>
		/// Same alpha dispatch as DrawInterpolated, here for the gray-plus-alpha routines.
		/// </summary>
		private static void DrawInterpolatedGray(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, byte[] color, int colorOffset, bool axisAligned)
		{
			if (alpha == 255)
			{
				DrawInterpolatedGrayOpaque(destination, x, y, source, u, v, du, dv, count, axisAligned);
				return;
			}
			if (alpha > 0)
			{
				DrawInterpolatedGrayWithAlpha(destination, x, y, source, u, v, du, dv, count, alpha, axisAligned);
			}
		}

		/// <summary>
		/// Same alpha dispatch, for the nearest-neighbour routines.
		/// </summary>
		private static void DrawNearest(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, byte[] color, int colorOffset, bool axisAligned)
		{
			if (alpha == 255)
			{
				DrawNearestOpaque(destination, x, y, source, u, v, du, dv, count, axisAligned);
				return;
			}
			if (alpha > 0)
			{
				DrawNearestWithAlpha(destination, x, y, source, u, v, du, dv, count, alpha, axisAligned);
			}
		}

		/// <summary>
		/// Same alpha dispatch, for the nearest-neighbour gray routines.
		/// </summary>
		private static void DrawNearestGray(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, byte[] color, int colorOffset, bool axisAligned)
		{
			if (alpha == 255)
			{
				DrawNearestGrayOpaque(destination, x, y, source, u, v, du, dv, count, axisAligned);
				return;
			}
			if (alpha > 0)
			{
				DrawNearestGrayWithAlpha(destination, x, y, source, u, v, du, dv, count, alpha, axisAligned);
			}
		}

		/// <summary>
		/// Adapts DrawInterpolatedMask to the shared span signature. The global alpha is not passed
		/// on, so only the colour's own alpha affects coverage.
		/// </summary>
		private static void DrawInterpolatedMaskSpan(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, byte[] color, int colorOffset, bool axisAligned)
		{
			DrawInterpolatedMask(destination, x, y, source, u, v, du, dv, count, color, colorOffset, axisAligned);
		}

		/// <summary>
		/// Nearest-neighbour counterpart of DrawInterpolatedMaskSpan, which likewise drops the
		/// global alpha.
		/// </summary>
		private static void DrawNearestMaskSpan(PdfRenderingSurface destination, int x, int y, PdfRenderingSurface source, int u, int v, int du, int dv, int count, int alpha, byte[] color, int colorOffset, bool axisAligned)
		{
			DrawNearestMask(destination, x, y, source, u, v, du, dv, count, color, colorOffset, axisAligned);
		}

		/// <summary>
		/// Draws image through matrix, which maps the unit square to device space, clipped to clip.
		/// A non-null color selects the mask routines, except in the gray-into-four-component case.
		/// alpha is the global opacity passed to every span.
		/// </summary>
		internal static void TestCommand(GraphicImage image, PdfRenderingSurface surface, BoundingBox clip, PdfMatrix matrix, byte[] color, int colorOffset, int alpha)
		{
			// When FormToken.PublishFile accepts the matrix, the linear terms are rounded away
			// from zero (2.3 becomes 3, -2.3 becomes -3) and the translation is floored, so the
			// image covers whole device pixels.
			if (FormToken.PublishFile(matrix))
			{
				matrix.M11 = ((!(matrix.M11 < 0.0)) ? Math.Ceiling(matrix.M11) : Math.Floor(matrix.M11));
				matrix.M12 = ((!(matrix.M12 < 0.0)) ? Math.Ceiling(matrix.M12) : Math.Floor(matrix.M12));
				matrix.M21 = ((!(matrix.M21 < 0.0)) ? Math.Ceiling(matrix.M21) : Math.Floor(matrix.M21));
				matrix.M22 = ((!(matrix.M22 < 0.0)) ? Math.Ceiling(matrix.M22) : Math.Floor(matrix.M22));
				matrix.TX = Math.Floor(matrix.TX);
				matrix.TY = Math.Floor(matrix.TY);
			}
			bool axisAligned = matrix.M11 != 0.0 && matrix.M12 == 0.0 && matrix.M21 == 0.0 && matrix.M22 != 0.0;
			bool interpolate = false;
			// A matrix that FormToken.PublishFile does not accept starts with interpolation on;
			// otherwise nearest sampling is the starting choice.
			if (!FormToken.PublishFile(matrix))
			{
				interpolate = true;
			}
			// The length of each transformed unit axis is the image's size on the device. A length
			// above the image's pixel size means upscaling, which turns interpolation on: for a
			// 100-pixel-wide image with M11 = 150 and M12 = 0, the length 150 exceeds 100.
			if (Math.Sqrt(matrix.M11 * matrix.M11 + matrix.M12 * matrix.M12) > (double)image.Image.Width)
			{
				interpolate = true;
			}
			if (Math.Sqrt(matrix.M21 * matrix.M21 + matrix.M22 * matrix.M22) > (double)image.Image.Height)
			{
				interpolate = true;
			}
			// Images that do not ask for interpolation switch it off again above 2x magnification.
			// With width 100, a length of 250 exceeds 200 and disables it, while 150 leaves it on.
			if (!image.Interpolate)
			{
				if (Math.Sqrt(matrix.M11 * matrix.M11 + matrix.M12 * matrix.M12) > (double)(image.Image.Width * 2))
				{
					interpolate = false;
				}
				if (Math.Sqrt(matrix.M21 * matrix.M21 + matrix.M22 * matrix.M22) > (double)(image.Image.Height * 2))
				{
					interpolate = false;
				}
			}
			// Device bounds of the transformed unit square, intersected with the clip. left, top,
			// width and height give the rows and spans to fill; a non-positive height draws
			// nothing.
			double[] corners = matrix.TransformRectangle(0.0, 0.0, 1.0, 1.0);
			BoundingBox bounds = new BoundingBox(corners[0], corners[1], corners[2], corners[3]);
			bounds = BoundingBox.Intersect(bounds, clip);
			int left = bounds.X1;
			int top = bounds.Y1;
			int width = bounds.X2 - bounds.X1;
			int height = bounds.Y2 - bounds.Y1;
			// Builds the image-pixel-to-device mapping: scale pixels down to the unit square with
			// y negated, shift by one in y so that row 0 sits at the top, then apply matrix.
			// Inverting it yields device-to-image-pixel coordinates.
			PdfMatrix inverse = new PdfMatrix();
			inverse.Scale(1.0 / (double)image.Image.Width, -1.0 / (double)image.Image.Height);
			inverse.Multiply(new PdfMatrix(1.0, 0.0, 0.0, 1.0, 0.0, 1.0), true);
			inverse.Multiply(matrix, true);
			inverse.Invert();
			// Per-pixel steps in 16.16 fixed point: dudx and dvdx move along a row, and dudy and
			// dvdy move from one row to the next.
			int dudx = (int)(inverse.M11 * 65536.0);
			int dvdx = (int)(inverse.M12 * 65536.0);
			int dudy = (int)(inverse.M21 * 65536.0);
			int dvdy = (int)(inverse.M22 * 65536.0);
			// Start coordinates for device pixel (left, top), plus half a step in each direction
			// so that sampling happens at the pixel centre. With dudx = 32768 (half a source pixel
			// per device pixel), dudy = 0, left = 0 and TX = 0, u = 16384, a quarter of a source
			// pixel.
			int u = (int)((double)(dudx * left) + (double)(dudy * top) + inverse.TX * 65536.0 + (double)(dudx + dudy >> 1));
			int v = (int)((double)(dvdx * left) + (double)(dvdy * top) + inverse.TY * 65536.0 + (double)(dvdx + dvdy >> 1));
			DriveLayout drawSpan = null;
			// A four-component destination with a two-component source takes the gray routines
			// whatever color is. Otherwise, interpolation and the presence of a mask colour choose
			// among the other four routines.
			if (surface.SaveNode == 4 && image.Image.SaveNode == 2)
			{
				if (interpolate)
				{
					drawSpan = DrawInterpolatedGray;
				}
				else
				{
					drawSpan = DrawNearestGray;
				}
			}
			else if (interpolate)
			{
				if (color != null)
				{
					drawSpan = DrawInterpolatedMaskSpan;
				}
				else
				{
					drawSpan = DrawInterpolated;
				}
			}
			else if (color != null)
			{
				drawSpan = DrawNearestMaskSpan;
			}
			else
			{
				drawSpan = DrawNearest;
			}
			PdfRenderingSurface source = image.Image;
			// Every row starts at the same left column. Only top and the row's starting
			// coordinates move, by dudy and dvdy.
			while (height-- > 0)
			{
				drawSpan(surface, left, top, source, u, v, dudx, dvdx, width, alpha, color, colorOffset, axisAligned);
				top++;
				u += dudy;
				v += dvdy;
			}
		}
	}
}

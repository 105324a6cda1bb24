/*
 * Composites one rendering surface onto another, working on bitmaps stored either as four bytes
 * per pixel in B, G, R, A order or as one packed ARGB int per pixel. The entry points (CloseStore,
 * QuoteDisk, ResolveDrive, AllocateDatabase, BatchBuild) first intersect the rectangles of the
 * surfaces involved, then walk the overlap one row at a time. Each row goes to a worker chosen by
 * the destination's concrete type, and any source or mask is cast to the matching type. Workers
 * take x and y in shared absolute coordinates and find their start index from each surface's own
 * X, Y and Width. Per-channel arithmetic goes through FileSet helpers, and a destination of any
 * other type raises NotSupportedException.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using System;

namespace Mivoza.Graphics.Win.Gdi
{
	/// <summary>
	/// Holds no fields; every member is static and works only on the surfaces, colors and buffers
	/// passed in.
	/// </summary>
	internal class IconLoader
	{
		/// <summary>
		/// Composites the source at full strength over a height-row block starting at (x, y), one
		/// worker call per row; y is advanced after each row and height is counted down to zero.
		/// </summary>
		internal static void DetachAspect(PdfRenderingSurface destination, PdfRenderingSurface source, int x, int y, int width, int height)
		{
			PdfBgraByteRenderingSurface pdfBitmapBgraSurface;
			PdfArgbIntRenderingSurface pdfBitmapArgbSurface;

			pdfBitmapBgraSurface = destination as PdfBgraByteRenderingSurface;
			if (pdfBitmapBgraSurface != null)
			{
				while (height-- > 0)
				{
					Resolve(pdfBitmapBgraSurface, source as PdfBgraByteRenderingSurface, x, y, width);
					y++;
				}

				return;
			}

			pdfBitmapArgbSurface = destination as PdfArgbIntRenderingSurface;
			if (pdfBitmapArgbSurface != null)
			{
				while (height-- > 0)
				{
					Disconnect(pdfBitmapArgbSurface, source as PdfArgbIntRenderingSurface, x, y, width);
					y++;
				}

				return;
			}

			// Reached only when the destination is neither the byte BGRA nor the int ARGB surface
			// type.
			throw new NotSupportedException(ResourceType.PublishFile(1));
		}

		/// <summary>
		/// Same row walk as DetachAspect, but each row worker also applies the constant alpha to
		/// every source pixel.
		/// </summary>
		internal static void PublishFile(PdfRenderingSurface destination, PdfRenderingSurface source, int x, int y, int width, int height, int alpha)
		{
			PdfBgraByteRenderingSurface pdfBitmapBgraSurface;
			PdfArgbIntRenderingSurface pdfBitmapArgbSurface;

			pdfBitmapBgraSurface = destination as PdfBgraByteRenderingSurface;
			if (pdfBitmapBgraSurface != null)
			{
				while (height-- > 0)
				{
					EnableBookmark(pdfBitmapBgraSurface, source as PdfBgraByteRenderingSurface, x, y, width, alpha);
					y++;
				}

				return;
			}

			pdfBitmapArgbSurface = destination as PdfArgbIntRenderingSurface;
			if (pdfBitmapArgbSurface != null)
			{
				while (height-- > 0)
				{
					DisposeServer(pdfBitmapArgbSurface, source as PdfArgbIntRenderingSurface, x, y, width, alpha);
					y++;
				}

				return;
			}

			throw new NotSupportedException(ResourceType.PublishFile(1));
		}

		/// <summary>
		/// Composites source onto destination over their overlap: alpha 255 takes the opaque path,
		/// 1 to 254 the constant-alpha path, and zero or a negative alpha draws nothing.
		/// </summary>
		internal static void CloseStore(PdfRenderingSurface destination, PdfRenderingSurface source, int alpha, byte[] buffer)
		{
			int originX;
			int originY;
			int width;
			int height;

			BoundingBox bounds = BoundingBox.Intersect(destination.Bounds, source.Bounds);
			originX = bounds.X1;
			originY = bounds.Y1;
			width = bounds.X2 - bounds.X1;
			height = bounds.Y2 - bounds.Y1;
			if ((width | height) == 0)
			{
				return;
			}

			if (alpha == 255)
			{
				DetachAspect(destination, source, originX, originY, width, height);
				return;
			}

			if (alpha > 0)
			{
				PublishFile(destination, source, originX, originY, width, height, alpha);
				return;
			}
		}

		/// <summary>
		/// Paints the solid color through a single-channel coverage mask placed at the given offset
		/// on the destination.
		/// </summary>
		internal static void ResolveDrive(PdfRenderingSurface destination, PdfRenderingSurface mask, int offsetX, int offsetY, byte[] color)
		{
			int originX;
			int originY;
			int width;
			int height;

			BoundingBox targetBounds = new BoundingBox(mask.Bounds);
			targetBounds.X1 += offsetX;
			targetBounds.Y1 += offsetY;
			targetBounds.X2 += offsetX;
			targetBounds.Y2 += offsetY;
			// With a 10x10 mask at (0,0), offset (5,5) and a destination spanning 0 to 12, this
			// gives X1 = Y1 = 5 and width = height = 7.
			targetBounds = BoundingBox.Intersect(targetBounds, destination.Bounds);
			originX = targetBounds.X1;
			originY = targetBounds.Y1;
			width = targetBounds.X2 - targetBounds.X1;
			height = targetBounds.Y2 - targetBounds.Y1;
			if (width == 0 || height == 0)
			{
				return;
			}

			// The row workers index the mask through mask.X and mask.Y, so the mask must sit at
			// its shifted position; the move stays in effect after this method returns.
			mask.SetLocation(mask.Bounds.X1 + offsetX, mask.Bounds.Y1 + offsetY);
			// When the destination has no color space nothing is drawn, although the mask has
			// already been moved.
			if (destination.ColorSpace != null)
			{
				PdfBgraByteRenderingSurface pdfBitmapBgraSurface = destination as PdfBgraByteRenderingSurface;
				if (pdfBitmapBgraSurface != null)
				{
					while (height-- > 0)
					{
						HideReference(pdfBitmapBgraSurface, mask as SingleChannelRenderingSurface, originX, originY, width, color);
						originY++;
					}

					return;
				}

				PdfArgbIntRenderingSurface pdfBitmapArgbSurface = destination as PdfArgbIntRenderingSurface;
				if (pdfBitmapArgbSurface != null)
				{
					while (height-- > 0)
					{
						DetachOptions(pdfBitmapArgbSurface, mask as SingleChannelRenderingSurface, originX, originY, width, color);
						originY++;
					}

					return;
				}

				throw new NotSupportedException(ResourceType.PublishFile(1));
			}
		}

		internal static void QuoteDisk(PdfRenderingSurface destination, PdfRenderingSurface source, int alpha, BoundingBox clip, byte[] buffer)
		{
			BoundingBox.Intersect(clip, destination.Bounds, ref clip);
			BoundingBox.Intersect(clip, source.Bounds, ref clip);
			int originX = clip.X1;
			int originY = clip.Y1;
			int width = clip.X2 - clip.X1;
			int height = clip.Y2 - clip.Y1;
			if ((width | height) == 0)
			{
				return;
			}

			if (alpha == 255)
			{
				DetachAspect(destination, source, originX, originY, width, height);
				return;
			}

			if (alpha > 0)
			{
				PublishFile(destination, source, originX, originY, width, height, alpha);
				return;
			}
		}

		/// <summary>
		/// Color holds R, G, B, A at indices 0 to 3, so index 2 goes to the first byte of the BGRA
		/// pixel and index 0 to the third.
		/// </summary>
		internal static void HideReference(PdfBgraByteRenderingSurface destination, SingleChannelRenderingSurface mask, int x, int y, int width, byte[] color)
		{
			// Maps the 0..255 color alpha onto 0..256 by adding 1 from 128 upwards, so a shift by
			// 8 can stand in for division by 255; 255 becomes 256 and 127 stays 127.
			int alphaScale = color[3] + (color[3] >> 7);
			int sb = color[2];
			int sg = color[1];
			int sr = color[0];
			int sa = 0;

			byte[] dstBitmap = destination.Bitmap;
			int dp = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
			byte[] maskBitmap = (byte[])mask.Bitmap;
			int mp = (y - mask.Y) * mask.Width + (x - mask.X);

			for (int i = 0; i < width; i++)
			{
				sa = maskBitmap[mp++];
				if (sa > 0)
				{
					if (sa < 255)
					{
						// Coverage is rescaled the same way and multiplied by the color alpha.
						// Each channel then moves toward the color by sa/256: mask 128 with color
						// alpha 255 gives sa = 129, and blending 200 over 100 gives (100*129 +
						// 25600) >> 8 = 150.
						sa = ((sa + (sa >> 7)) * alphaScale) >> 8;
						dstBitmap[dp] = (byte)(((sb - dstBitmap[dp]) * sa + (dstBitmap[dp] << 8)) >> 8);
						dstBitmap[dp + 1] = (byte)(((sg - dstBitmap[dp + 1]) * sa + (dstBitmap[dp + 1] << 8)) >> 8);
						dstBitmap[dp + 2] = (byte)(((sr - dstBitmap[dp + 2]) * sa + (dstBitmap[dp + 2] << 8)) >> 8);
						// The alpha byte is pulled toward 255 by the same weight.
						dstBitmap[dp + 3] = (byte)(((255 - dstBitmap[dp + 3]) * sa + (dstBitmap[dp + 3] << 8)) >> 8);
					}
					else
					{
						// Full coverage writes the color and alpha 255 directly, so color[3] plays
						// no part for these pixels.
						dstBitmap[dp] = color[2];
						dstBitmap[dp + 1] = color[1];
						dstBitmap[dp + 2] = color[0];
						dstBitmap[dp + 3] = 255;
					}
				}

				dp += 4;
			}
		}

		/// <summary>
		/// ARGB-int version of HideReference: each partly covered pixel is unpacked, blended toward
		/// the color and repacked. Here sb sits in bits 16 to 23 and sr in the low byte.
		/// </summary>
		internal static void DetachOptions(PdfArgbIntRenderingSurface destination, SingleChannelRenderingSurface mask, int x, int y, int width, byte[] color)
		{
			int alphaScale = color[3] + (color[3] >> 7);
			int sb = color[0];
			int sg = color[1];
			int sr = color[2];
			int sa = 255;
			int i, ms;

			int[] dstBitmap = destination.Bitmap;
			int dp = (y - destination.Y) * destination.Width + (x - destination.X);
			byte[] maskBitmap = (byte[])mask.Bitmap;
			int mp = (y - mask.Y) * mask.Width + (x - mask.X);

			for (i = 0; i < width; i++)
			{
				ms = maskBitmap[mp++];
				if (ms > 0)
				{
					if (ms < 255)
					{
						// Same 0..256 weighting as HideReference; the existing channel values are
						// pulled out of the packed int before blending.
						ms = ((ms + (ms >> 7)) * alphaScale) >> 8;
						sb = (dstBitmap[dp] >> 16) & 0xff;
						sb = (byte)(((color[0] - sb) * ms + (sb << 8)) >> 8);
						sg = (dstBitmap[dp] >> 8) & 0xff;
						sg = (byte)(((color[1] - sg) * ms + (sg << 8)) >> 8);
						sr = dstBitmap[dp] & 0xff;
						sr = (byte)(((color[2] - sr) * ms + (sr << 8)) >> 8);
						sa = (dstBitmap[dp] >> 24) & 0xff;
						sa = (byte)(((255 - sa) * ms + (sa << 8)) >> 8);
					}
					else
					{
						sa = 255;
						sb = color[0];
						sg = color[1];
						sr = color[2];
					}

					// The fields do not overlap, so adding them equals OR-ing them; alpha of 128
					// or more sets the sign bit, which still gives the correct bit pattern.
					dstBitmap[dp] = (sa << 24) + (sb << 16) + (sg << 8) + sr;
				}

				dp++;
			}
		}

		/// <summary>
		/// Composites one row of a BGRA source at full strength: each destination byte becomes the
		/// source byte plus the destination byte scaled through FileSet.PublishFile by a weight
		/// taken from 255 minus the source alpha.
		/// </summary>
		internal static void Resolve(PdfBgraByteRenderingSurface destination, PdfBgraByteRenderingSurface source, int x, int y, int width)
		{
			int sourceAlpha = 0;
			int index = 0;
			int sp = ((y - source.Y) * source.Width + (x - source.X)) * 4;
			byte[] srcBitmap = source.Bitmap;
			int dp = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
			byte[] dstBitmap = destination.Bitmap;

			while (index < width)
			{
				// The weight is derived once per pixel from the source alpha byte at offset 3 and
				// used for all four channels, alpha included.
				sourceAlpha = FileSet.DetachAspect(255 - srcBitmap[sp + 3]);

				// Each sp++ steps through the four source bytes of the pixel, while dp is moved on
				// only after all four are written.
				dstBitmap[dp] = (byte)(srcBitmap[sp++] + FileSet.PublishFile(dstBitmap[dp], sourceAlpha));
				dstBitmap[dp + 1] = (byte)(srcBitmap[sp++] + FileSet.PublishFile(dstBitmap[dp + 1], sourceAlpha));
				dstBitmap[dp + 2] = (byte)(srcBitmap[sp++] + FileSet.PublishFile(dstBitmap[dp + 2], sourceAlpha));
				dstBitmap[dp + 3] = (byte)(srcBitmap[sp++] + FileSet.PublishFile(dstBitmap[dp + 3], sourceAlpha));

				index++;
				dp += 4;
			}
		}

		/// <summary>
		/// ARGB-int version of Resolve; source alpha is read from bits 24 to 31. Here da holds the
		/// low byte and db the top (alpha) byte.
		/// </summary>
		internal static void Disconnect(PdfArgbIntRenderingSurface destination, PdfArgbIntRenderingSurface source, int x, int y, int width)
		{
			int index = 0, sourceAlpha = 0;
			byte db, dg, dr, da;

			int sp = (y - source.Y) * source.Width + (x - source.X);
			int[] srcBitmap = source.Bitmap;
			int dp = (y - destination.Y) * destination.Width + (x - destination.X);
			int[] dstBitmap = destination.Bitmap;
			while (index < width)
			{
				sourceAlpha = FileSet.DetachAspect(255 - ((srcBitmap[sp] >> 24) & 0xff));

				da = (byte)((srcBitmap[sp] & 0xff) + FileSet.PublishFile(dstBitmap[dp] & 0xff, sourceAlpha));
				dg = (byte)(((srcBitmap[sp] >> 8) & 0xff) + FileSet.PublishFile((dstBitmap[dp] >> 8) & 0xff, sourceAlpha));
				dr = (byte)(((srcBitmap[sp] >> 16) & 0xff) + FileSet.PublishFile((dstBitmap[dp] >> 16) & 0xff, sourceAlpha));
				db = (byte)(((srcBitmap[sp] >> 24) & 0xff) + FileSet.PublishFile((dstBitmap[dp] >> 24) & 0xff, sourceAlpha));

				// Repacks with db in the alpha position and da in the lowest byte, matching where
				// each was read from.
				dstBitmap[dp] = (db << 24) + (dr << 16) + (dg << 8) + da;

				index++;
				sp++;
				dp++;
			}
		}

		/// <summary>
		/// Blends one BGRA row with a constant alpha: the source alpha is combined with that alpha,
		/// and each channel then goes through FileSet.HideReference with the result.
		/// </summary>
		internal static void EnableBookmark(PdfBgraByteRenderingSurface destination, PdfBgraByteRenderingSurface source, int x, int y, int width, int alpha)
		{
			// alpha is a by-value parameter, so this reassignment is local and each row call
			// starts again from the caller's raw value.
			alpha = FileSet.DetachAspect(alpha);
			int sourceAlpha = 0;
			int sp = ((y - source.Y) * source.Width + (x - source.X)) * 4;
			byte[] srcBitmap = source.Bitmap;
			int dp = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
			byte[] dstBitmap = destination.Bitmap;

			while (width-- > 0)
			{
				// The per-pixel weight comes from the source's own alpha combined with the row
				// alpha, so transparent source pixels still contribute nothing.
				sourceAlpha = FileSet.PublishFile(srcBitmap[sp + 3], alpha);
				dstBitmap[dp] = (byte)FileSet.HideReference(srcBitmap[sp++], dstBitmap[dp], sourceAlpha);
				dstBitmap[dp + 1] = (byte)FileSet.HideReference(srcBitmap[sp++], dstBitmap[dp + 1], sourceAlpha);
				dstBitmap[dp + 2] = (byte)FileSet.HideReference(srcBitmap[sp++], dstBitmap[dp + 2], sourceAlpha);
				dstBitmap[dp + 3] = (byte)FileSet.HideReference(srcBitmap[sp++], dstBitmap[dp + 3], sourceAlpha);
				dp += 4;
			}
		}

		/// <summary>
		/// ARGB-int version of EnableBookmark, unpacking each channel from the packed source and
		/// destination ints and repacking the results.
		/// </summary>
		internal static void DisposeServer(PdfArgbIntRenderingSurface destination, PdfArgbIntRenderingSurface source, int x, int y, int width, int alpha)
		{
			alpha = FileSet.DetachAspect(alpha);
			int sourceAlpha = 0;
			byte db, dg, dr, da;
			int sp = (y - source.Y) * source.Width + (x - source.X);
			int[] srcBitmap = source.Bitmap;
			int dp = (y - destination.Y) * destination.Width + (x - destination.X);
			int[] dstBitmap = destination.Bitmap;
			while (width-- > 0)
			{
				sourceAlpha = FileSet.PublishFile((srcBitmap[sp] >> 24) & 0xff, alpha);
				da = (byte)FileSet.HideReference(srcBitmap[sp] & 0xff, dstBitmap[dp] & 0xff, sourceAlpha);
				dg = (byte)FileSet.HideReference((srcBitmap[sp] >> 8) & 0xff, (dstBitmap[dp] >> 8) & 0xff, sourceAlpha);
				dr = (byte)FileSet.HideReference((srcBitmap[sp] >> 16) & 0xff, (dstBitmap[dp] >> 16) & 0xff, sourceAlpha);
				db = (byte)FileSet.HideReference((srcBitmap[sp] >> 24) & 0xff, (dstBitmap[dp] >> 24) & 0xff, sourceAlpha);

				dstBitmap[dp] = (db << 24) + (dr << 16) + (dg << 8) + da;
				sp++;
				dp++;
			}
		}

		/// <summary>
		/// Composites source onto destination through a coverage mask, limited to the rectangle
		/// covered by all three surfaces.
		/// </summary>
		internal static void AllocateDatabase(PdfRenderingSurface destination, PdfRenderingSurface source, PdfRenderingSurface mask)
		{
			int originX;
			int originY;
			int width;
			int height;

			BoundingBox bounds = BoundingBox.Intersect(destination.Bounds, source.Bounds);
			bounds = BoundingBox.Intersect(bounds, mask.Bounds);

			originX = bounds.X1;
			originY = bounds.Y1;
			width = bounds.X2 - bounds.X1;
			height = bounds.Y2 - bounds.Y1;
			if (width == 0 || height == 0)
			{
				return;
			}

			PdfBgraByteRenderingSurface pdfBitmapBgraSurface = destination as PdfBgraByteRenderingSurface;
			if (pdfBitmapBgraSurface != null)
			{
				while (height-- > 0)
				{
					SaveConfig(pdfBitmapBgraSurface, source as PdfBgraByteRenderingSurface, mask as SingleChannelRenderingSurface, originX, originY, width);
					originY++;
				}

				return;
			}

			PdfArgbIntRenderingSurface pdfBitmapArgbSurface = destination as PdfArgbIntRenderingSurface;
			if (pdfBitmapArgbSurface != null)
			{
				while (height-- > 0)
				{
					CloneAction(pdfBitmapArgbSurface, source as PdfArgbIntRenderingSurface, mask as SingleChannelRenderingSurface, originX, originY, width);
					originY++;
				}

				return;
			}

			throw new NotSupportedException(ResourceType.PublishFile(1));
		}

		/// <summary>
		/// Masked composite of one BGRA row; mask, source and destination each use their own start
		/// index, and each moves on by one pixel per step.
		/// </summary>
		internal static void SaveConfig(PdfBgraByteRenderingSurface destination, PdfBgraByteRenderingSurface source, SingleChannelRenderingSurface mask, int x, int y, int width)
		{
			int srcAlpha, maskAlpha;

			int sp = ((y - source.Y) * source.Width + (x - source.X)) * 4;
			byte[] srcBitmap = (byte[])source.Bitmap;
			int dp = ((y - destination.Y) * destination.Width + (x - destination.X)) * 4;
			byte[] dstBitmap = (byte[])destination.Bitmap;
			int mp = (y - mask.Y) * mask.Width + (x - mask.X);
			byte[] ptBitmap = (byte[])mask.Bitmap;

			while (width-- > 0)
			{
				maskAlpha = ptBitmap[mp];
				// Zero coverage leaves the destination pixel untouched.
				if (maskAlpha > 0)
				{
					// Full coverage over an opaque source pixel is a plain copy of all four bytes,
					// skipping the arithmetic.
					if (maskAlpha == 255 && srcBitmap[sp + 3] == 255)
					{
						dstBitmap[dp + 3] = srcBitmap[sp + 3];
						dstBitmap[dp] = srcBitmap[sp];
						dstBitmap[dp + 1] = srcBitmap[sp + 1];
						dstBitmap[dp + 2] = srcBitmap[sp + 2];
					}
					else
					{
						// Otherwise the mask weight is combined with the source alpha, and the
						// inverse of that combined alpha weights the existing destination bytes in
						// FileSet.CloseStore.
						maskAlpha = FileSet.DetachAspect(maskAlpha);
						srcAlpha = FileSet.PublishFile(srcBitmap[sp + 3], maskAlpha);

						srcAlpha = 255 - srcAlpha;
						srcAlpha = FileSet.DetachAspect(srcAlpha);

						dstBitmap[dp + 3] = (byte)FileSet.CloseStore(srcBitmap[sp + 3], maskAlpha, dstBitmap[dp + 3], srcAlpha);
						dstBitmap[dp] = (byte)FileSet.CloseStore(srcBitmap[sp], maskAlpha, dstBitmap[dp], srcAlpha);
						dstBitmap[dp + 1] = (byte)FileSet.CloseStore(srcBitmap[sp + 1], maskAlpha, dstBitmap[dp + 1], srcAlpha);
						dstBitmap[dp + 2] = (byte)FileSet.CloseStore(srcBitmap[sp + 2], maskAlpha, dstBitmap[dp + 2], srcAlpha);
					}
				}

				sp += 4;
				dp += 4;
				mp++;
			}
		}

		/// <summary>
		/// ARGB-int version of SaveConfig; each blended pixel is worked out whole from the packed
		/// ints by FileSet.ResolveDrive.
		/// </summary>
		internal static void CloneAction(PdfArgbIntRenderingSurface destination, PdfArgbIntRenderingSurface source, SingleChannelRenderingSurface mask, int x, int y, int width)
		{
			int srcAlpha, maskAlpha;

			int sp = (y - source.Y) * source.Width + (x - source.X);
			int[] srcBitmap = source.Bitmap;
			int dp = (y - destination.Y) * destination.Width + (x - destination.X);
			int[] dstBitmap = destination.Bitmap;
			int mp = (y - mask.Y) * mask.Width + (x - mask.X);
			byte[] ptBitmap = (byte[])mask.Bitmap;

			while (width-- > 0)
			{
				maskAlpha = ptBitmap[mp];
				if (maskAlpha > 0)
				{
					// Source alpha comes from the top byte of the packed source pixel.
					srcAlpha = (srcBitmap[sp] >> 24) & 0xff;
					if (maskAlpha == 255 && srcAlpha == 255)
					{
						dstBitmap[dp] = srcBitmap[sp];
					}
					else
					{
						maskAlpha = FileSet.DetachAspect(maskAlpha);
						srcAlpha = FileSet.PublishFile(srcAlpha, maskAlpha);

						srcAlpha = 255 - srcAlpha;
						srcAlpha = FileSet.DetachAspect(srcAlpha);

						dstBitmap[dp] = FileSet.ResolveDrive(srcBitmap[sp], maskAlpha, dstBitmap[dp], srcAlpha);
					}
				}

				sp++;
				dp++;
				mp++;
			}
		}

		/// <summary>
		/// Composites source onto destination with a blend mode, reading each source row into a
		/// temporary span and blending it into the destination row.
		/// </summary>
		internal static void BatchBuild(PdfRenderingSurface destination, PdfRenderingSurface source, int alpha, byte[] buffer, PdfBlendMode mode)
		{
			int originX;
			int originY;
			int width;
			int height;

			BoundingBox bounds = BoundingBox.Intersect(destination.Bounds, source.Bounds);
			originX = bounds.X1;
			originY = bounds.Y1;
			width = bounds.X2 - bounds.X1;
			height = bounds.Y2 - bounds.Y1;
			if ((width | height) == 0)
			{
				return;
			}

			// SaveNode is used throughout as the sample count per pixel, so temp holds exactly one
			// row of source pixels.
			byte[] temp = new byte[width * source.SaveNode];

			// The modes from Hue onwards are treated as non-separable and go to FormatDrive only
			// when the source has four samples; every other case goes through the per-channel
			// CloseDevice. This depends on those modes having enum values not below Hue.
			if (source.SaveNode != 4 || mode < PdfBlendMode.Hue)
			{
				while (height-- > 0)
				{
					// GetSpan takes coordinates relative to the source's own origin, hence the
					// subtraction.
					source.GetSpan(originX - source.X, originY - source.Y, width, temp, 0);
					CloseDevice(destination, originX, originY, temp, 0, width, mode, buffer);
					originY++;
				}
			}
			else
			{
				while (height-- > 0)
				{
					source.GetSpan(originX - source.X, originY - source.Y, width, temp, 0);
					FormatDrive(destination, originX, originY, temp, 0, width, mode, buffer);
					originY++;
				}
			}
		}

		/// <summary>
		/// Blends one row with a separable mode: the destination row is read into buffer, mixed
		/// with source in place and written back. So buffer must hold at least width times the
		/// destination's sample count.
		/// </summary>
		internal static void CloseDevice(PdfRenderingSurface destination, int x, int y, byte[] source, int sourceOffset, int width, PdfBlendMode mode, byte[] buffer)
		{
			int samples = destination.SaveNode;
			destination.GetSpan(x - destination.X, y - destination.Y, width, buffer, 0);

			int index = 0, i;
			// The last sample of each pixel is alpha, and the samples before it are colour
			// channels.
			int alpha = samples - 1;

			for (i = width; i-- > 0; )
			{
				int srcAlpha = source[sourceOffset + alpha];
				int dstAlpha = buffer[index + alpha];
				int modAlpha = FileSet.DetachOptions(srcAlpha, dstAlpha);
				// Undoes the alpha weighting of the colour: factor = 255*256/alpha, so alpha 128
				// gives 510, and a stored 64 becomes (64*510) >> 8 = 127; zero alpha gives colour
				// 0.
				int srcFactor = (srcAlpha != 0 ? 255 * 256 / srcAlpha : 0);
				int dstFactor = (dstAlpha != 0 ? 255 * 256 / dstAlpha : 0);

				for (int j = 0; j < alpha; j++)
				{
					int srcColor = (source[sourceOffset + j] * srcFactor) >> 8;
					int dstColor = (buffer[index + j] * dstFactor) >> 8;
					// A mode with no case here leaves the blended colour at 255.
					int resultColor = 255;
					switch (mode)
					{
						case PdfBlendMode.Normal:
							resultColor = srcColor;
							break;
						case PdfBlendMode.Multiply:
							resultColor = FileSet.DetachOptions(dstColor, srcColor);
							break;
						case PdfBlendMode.Screen:
							resultColor = FileSet.Resolve(dstColor, srcColor);
							break;
						// Overlay and HardLight share FileSet.Disconnect with the arguments
						// swapped, the usual relation between the two modes.
						case PdfBlendMode.Overlay:
							resultColor = FileSet.Disconnect(srcColor, dstColor);
							break;
						case PdfBlendMode.Darken:
							resultColor = dstColor < srcColor ? dstColor : srcColor;
							break;
						case PdfBlendMode.Lighten:
							resultColor = dstColor > srcColor ? dstColor : srcColor;
							break;
						case PdfBlendMode.ColorDodge:
							resultColor = FileSet.EnableBookmark(dstColor, srcColor);
							break;
						case PdfBlendMode.ColorBurn:
							resultColor = FileSet.DisposeServer(dstColor, srcColor);
							break;
						case PdfBlendMode.HardLight:
							resultColor = FileSet.Disconnect(dstColor, srcColor);
							break;
						case PdfBlendMode.SoftLight:
							resultColor = FileSet.AllocateDatabase(dstColor, srcColor);
							break;
						case PdfBlendMode.Difference:
							resultColor = Math.Abs(dstColor - srcColor);
							break;
						case PdfBlendMode.Exclusion:
							resultColor = dstColor + srcColor - (FileSet.DetachOptions(dstColor, srcColor) << 1);
							break;
					}
					// The new channel adds three FileSet.DetachOptions terms: the old destination
					// weighted by 255 minus source alpha, the source weighted by 255 minus
					// destination alpha, and the blended colour weighted by modAlpha.
					buffer[index + j] = (byte)(FileSet.DetachOptions(255 - srcAlpha, buffer[index + j]) +
												FileSet.DetachOptions(255 - dstAlpha, source[sourceOffset + j]) +
												FileSet.DetachOptions(modAlpha, resultColor));
				}

				// Result alpha is dstAlpha + srcAlpha - modAlpha, derived from the original alphas
				// captured before the channel loop.
				buffer[index + alpha] = (byte)(dstAlpha + srcAlpha - modAlpha);

				sourceOffset += samples;
				index += samples;
			}

			destination.SetSpan(x - destination.X, y - destination.Y, width, buffer, 0);
		}

		/// <summary>
		/// Non-separable version of CloseDevice for four-sample pixels in B, G, R, A order, so red
		/// is read and written at offset 2 and blue at offset 0.
		/// </summary>
		internal static void FormatDrive(PdfRenderingSurface destination, int x, int y, byte[] source, int sourceOffset, int width, PdfBlendMode mode, byte[] buffer)
		{
			destination.GetSpan(x - destination.X, y - destination.Y, width, buffer, 0);

			int index = 0;
			int dr, dg, db;
			dr = 255;
			dg = 255;
			db = 255;

			for (int j = width; j-- > 0; )
			{
				int srcAlpha = source[sourceOffset + 3];
				int dstAlpha = buffer[index + 3];
				int modAlpha = FileSet.DetachOptions(srcAlpha, dstAlpha);
				int srcFactor = (srcAlpha != 0 ? 255 * 256 / srcAlpha : 0);
				int dstFactor = (dstAlpha != 0 ? 255 * 256 / dstAlpha : 0);

				int sr = (source[sourceOffset + 2] * srcFactor) >> 8;
				int sg = (source[sourceOffset + 1] * srcFactor) >> 8;
				int sb = (source[sourceOffset] * srcFactor) >> 8;

				int pr = (buffer[index + 2] * dstFactor) >> 8;
				int pg = (buffer[index + 1] * dstFactor) >> 8;
				int pb = (buffer[index] * dstFactor) >> 8;

				// Any mode not listed, Hue included, uses the Hue helper. Every case assigns all
				// three out values, so the initial 255s are always replaced.
				switch (mode)
				{
					case PdfBlendMode.Hue:
					default:
						FileSet.CloneAction(pr, pg, pb, sr, sg, sb, out dr, out dg, out db);
						break;
					case PdfBlendMode.Saturation:
						FileSet.CloseDevice(pr, pg, pb, sr, sg, sb, out dr, out dg, out db);
						break;
					case PdfBlendMode.Color:
						FileSet.SaveConfig(pr, pg, pb, sr, sg, sb, out dr, out dg, out db);
						break;
					case PdfBlendMode.Luminosity:
						FileSet.BatchBuild(pr, pg, pb, sr, sg, sb, out dr, out dg, out db);
						break;
				}

				// Same three-term weighting as CloseDevice, applied to each colour channel, and
				// the alpha byte is written last so the channel lines still see the original
				// alphas.
				buffer[index + 2] = (byte)(FileSet.DetachOptions(255 - srcAlpha, buffer[index + 2]) + FileSet.DetachOptions(255 - dstAlpha, source[sourceOffset + 2]) + FileSet.DetachOptions(modAlpha, dr));
				buffer[index + 1] = (byte)(FileSet.DetachOptions(255 - srcAlpha, buffer[index + 1]) + FileSet.DetachOptions(255 - dstAlpha, source[sourceOffset + 1]) + FileSet.DetachOptions(modAlpha, dg));
				buffer[index] = (byte)(FileSet.DetachOptions(255 - srcAlpha, buffer[index]) + FileSet.DetachOptions(255 - dstAlpha, source[sourceOffset]) + FileSet.DetachOptions(modAlpha, db));
				buffer[index + 3] = (byte)(dstAlpha + srcAlpha - modAlpha);

				sourceOffset += 4;
				index += 4;
			}

			destination.SetSpan(x - destination.X, y - destination.Y, width, buffer, 0);
		}
	}
}

/*
 * Resamples a rendering surface to a new size and position with a separable Hermite filter.
 * TransformSurface handles three cases: a matrix that only scales, a matrix that only swaps axes,
 * or an explicit width and height. It passes offsets and signed sizes to ScaleSurface, which turns
 * them into an integer target rectangle plus per-axis weight tables from
 * StubCollection.DisableAddin. A source one pixel wide or tall skips filtering on that axis, and
 * helpers replicate its single row or column. Otherwise each source row is filtered horizontally
 * into an int ring buffer by a FilterRow variant chosen by bytes per pixel, and FilterColumn
 * blends the buffered rows into each output row.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	sealed class IconList
	{
		/// <summary>
		/// Returns null when a weight table cannot be built. It also returns null when neither
		/// matrix case applies and width or height is not positive. If M22 is near zero, the first
		/// case falls through, and the second case is skipped too because it needs M11 near zero.
		/// </summary>
		internal static PdfRenderingSurface TransformSurface(PdfRenderingSurface source, PdfMatrix matrix, int x, int y, int width, int height, bool interpolate)
		{
			PdfRenderingSurface result = null;
			// Entries whose magnitude is below 1e-8 count as zero, so near-zero residue still
			// selects the axis-aligned cases.
			var zeroM11 = System.Math.Abs(matrix.M11) < 0.00000001;
			var zeroM12 = System.Math.Abs(matrix.M12) < 0.00000001;
			var zeroM21 = System.Math.Abs(matrix.M21) < 0.00000001;
			var zeroM22 = System.Math.Abs(matrix.M22) < 0.00000001;
			// Pure scale: M11 and M22 are the signed output width and height, and TX, TY the
			// position; a negative entry gives a mirrored result.
			if (!zeroM11 && zeroM12 && zeroM21)
			{
				if (!zeroM22)
				{
					result = IconList.ScaleSurface(source, matrix.TX, matrix.TY, matrix.M11, matrix.M22, interpolate);
					if (result == null)
						return null;

					// The matrix is rewritten with the integer rectangle of the result. For TX
					// 10.3 and M11 5, ScaleSurface asks for X 10 and width 6.
					matrix.M11 = result.Width;
					matrix.M22 = result.Height;
					matrix.TX = result.X;
					matrix.TY = result.Y;
					return result;
				}
			}

			// Axis swap: M12 and M21 carry the sizes and TY, TX are passed in swapped order. The
			// results are written back into the same swapped slots.
			if (zeroM11 && !zeroM12 && !zeroM21 && zeroM22)
			{
				result = IconList.ScaleSurface(source, matrix.TY, matrix.TX, matrix.M12, matrix.M21, interpolate);
				if (result == null)
					return null;

				matrix.M12 = result.Width;
				matrix.M21 = result.Height;
				matrix.TY = result.X;
				matrix.TX = result.Y;
				return result;
			}

			// Fallback for any other matrix: stretch to the caller's width and height at 0,0. If
			// either is zero or negative, null is returned.
			if (width > 0 && height > 0)
			{
				result = IconList.ScaleSurface(source, 0, 0, width, height, interpolate);
				return result;
			}

			return result;
		}

		/// <summary>
		/// A negative width or height mirrors along that axis. The result surface covers the whole
		/// fractional span, rounded outward to whole pixels. Returns null if either weight table
		/// cannot be built.
		/// </summary>
		internal static PdfRenderingSurface ScaleSurface(PdfRenderingSurface source, double x, double y, double width, double height, bool interpolate)
		{
			// Only the Hermite kernel is used here; no other MenuService kernel is reachable
			// through this method.
			var filter = MenuService.Hermite;

			StubCollection rowWeights = null;
			StubCollection columnWeights = null;
			PdfRenderingSurface result = null;
			int[] buffer = null;

			int rowStride;
			int windowRows;
			int line;
			int targetWidth;
			int targetHeight;
			int targetX;
			int targetY;
			int sourceRow;

			// Afterwards x holds the fractional offset of the span inside its first covering
			// pixel. Without a flip, x 10.3 and width 5 give targetX 10, x 0.3 and targetWidth
			// ceil(5.3) = 6. With width -5 the span is 5.3..10.3, so targetX is 5, x becomes 11 -
			// 10.3 = 0.7, and targetWidth is 11 - 5 = 6.
			bool flipX = width < 0;
			if (flipX)
			{
				width = -width;
				targetX = (int)System.Math.Floor(x - width);
				double right = System.Math.Ceiling(x);
				targetWidth = (int)right;
				x = right - x;
				targetWidth = targetWidth - targetX;
			}
			else
			{
				targetX = (int)System.Math.Floor(x);
				x = x - targetX;
				targetWidth = (int)System.Math.Ceiling(x + width);
			}
			// The vertical span is y..y+height, or y-height..y when flipped; both branches leave y
			// at the span's upper end. Example: y 2.4 and height 3 give targetY 2, y 5.4 and
			// targetHeight 6 - 2 = 4.
			bool flipY = height < 0;
			if (flipY)
			{
				height = -height;
				targetY = (int)System.Math.Floor(y - height);
				targetHeight = (int)System.Math.Ceiling(y) - targetY;
			}
			else
			{
				targetY = (int)System.Math.Floor(y);
				y = y + height;
				targetHeight = (int)System.Math.Ceiling(y) - targetY;
			}
			// y becomes the gap between that upper end and its ceiling (0.6 in the example), the
			// offset passed to the row weights.
			y = System.Math.Ceiling(y) - y;

			// A source one pixel wide needs no horizontal weights; the null table routes to a
			// replicating path below.
			if (source.Width == 1)
			{
				columnWeights = null;
			}
			else
			{
				// Axis 0 here and 1 for rows, with the target size and bytes per pixel; a null
				// table aborts the whole resize.
				columnWeights = StubCollection.DisableAddin(source.Width, x, width, filter, 0, targetWidth, source.CloseOptions, flipX);
				if (columnWeights == null)
					return null;
			}

			if (source.Height == 1)
			{
				rowWeights = null;
			}
			else
			{
				rowWeights = StubCollection.DisableAddin(source.Height, y, height, filter, 1, targetHeight, source.CloseOptions, flipY);
				if (rowWeights == null)
					return null;
			}

			// The surface is created before any pixel work. In the two-pass branch it is returned
			// as created if rowStride is zero or the size check fails.
			result = source.CreateCompatibleSurface(targetX, targetY, targetWidth, targetHeight);
			// A 1x1 source is flooded with its single pixel. A one-row source is filtered
			// horizontally and copied down. A one-column source is filtered vertically and copied
			// across.
			if (rowWeights == null)
			{
				if (columnWeights == null)
				{
					FillSurface(result, source, targetWidth, targetHeight);
				}
				else
				{
					ScaleHorizontally(result, source, columnWeights, source.Width, targetHeight);
				}
			}
			else if (columnWeights == null)
			{
				ScaleVertically(result, source, rowWeights, source.Height, targetWidth, flipY);
			}
			else
			{
				ReferenceScope filterRow = null;
				// rowStride is ints per buffered row (output columns times bytes per pixel);
				// windowRows is how many filtered rows the ring buffer holds.
				rowStride = columnWeights.RegisterResource * source.CloseOptions;
				windowRows = rowWeights.ReduceSymbol;
				if (rowStride > 0)
				{
					// Keeps rowStride * windowRows from overflowing int before allocating.
					if (windowRows < int.MaxValue / rowStride)
					{
						buffer = new int[rowStride * windowRows];
						// Bytes per pixel picks the horizontal filter: 1, 2 and 4 have dedicated
						// variants, and any other count uses the generic per-component loop.
						switch (source.CloseOptions)
						{
							case 1:
								filterRow = new ReferenceScope(FilterRowGray);
								break;
							case 2:
								filterRow = new ReferenceScope(FilterRowGrayAlpha);
								break;
							case 4:
								filterRow = new ReferenceScope(FilterRowRgba);
								break;
							default:
								filterRow = new ReferenceScope(FilterRowGeneric);
								break;
						}

						// sourceRow persists across output lines, so each source row is filtered
						// horizontally once, when the first line needing it is reached. It is
						// stored at slot sourceRow % windowRows.
						sourceRow = 0;
						for (line = 0; line < rowWeights.RegisterResource; ++line)
						{
							// RemoveStore[line] indexes this line's entry, which holds the first
							// source row, the contributing count, and then count weights.
							int entryIndex = rowWeights.RemoveStore[line];
							int first = rowWeights.RemoveStore[entryIndex++];
							int count = rowWeights.RemoveStore[entryIndex++];
							for (; sourceRow < first + count; sourceRow++)
							{
								// With flipY the source is read bottom-up; the fourth argument is
								// the flat pixel index where that source row begins.
								filterRow(buffer, rowStride * (sourceRow % windowRows), source, (flipY ? source.Height - 1 - sourceRow : sourceRow) * source.Width, columnWeights);
							}
							// Writes output row line, starting at flat pixel index line *
							// result.Width.
							FilterColumn(result, line * result.Width, buffer, rowWeights, rowStride, line, interpolate);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Used for a 1x1 source: reads pixel 0,0 into a buffer of one pixel's bytes and writes it
		/// to every pixel of the width by height area.
		/// </summary>
		private static void FillSurface(PdfRenderingSurface target, PdfRenderingSurface source, int width, int height)
		{
			byte[] temp = new byte[source.CloseOptions];
			source.GetPixel(0, 0, temp, 0);
			for (int row = 0; row < height; ++row)
			{
				for (int column = 0; column < width; ++column)
				{
					target.SetPixel(column, row, temp, 0);
				}
			}
		}

		/// <summary>
		/// Used when the source is one row tall: builds target row 0 from the column weights, then
		/// copies it to every other row. The table is read sequentially; for each output pixel it
		/// holds a first source pixel, a count, and then count weights.
		/// </summary>
		private static void ScaleHorizontally(PdfRenderingSurface target, PdfRenderingSurface source, StubCollection weights, int sourceWidth, int height)
		{
			int[] bmap = weights.RemoveStore;
			int bmap_index = weights.RemoveStore[0];
			int pixel, count, x, n, k;
			// Per-component accumulators; RebuildView, the number of components summed per pixel,
			// must not exceed 32.
			int[] sums = new int[32];
			int width = weights.RebuildView;
			byte[] row = new byte[width];
			int row_index = 0;

			// DisableDockingPane marks a mirrored table, and outputs are written from the last
			// column backward.
			if (weights.DisableDockingPane)
			{
				row_index += weights.RegisterResource - 1;
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					pixel = bmap[bmap_index];
					bmap_index++;
					count = bmap[bmap_index];
					bmap_index++;
					k = 0;
					for (; k < width; ++k)
						sums[k] = 0;

					while (count-- > 0)
					{
						// The source has one row, so the flat pixel index is the source column.
						source.GetNthPixel(pixel, row, 0);
						k = 0;
						for (; k < width; ++k)
						{
							sums[k] += row[k] * bmap[bmap_index];
						}
						pixel++;
						bmap_index++;
					}

					k = 0;
					for (; k < width; ++k)
					{
						// The sum carries an 8-bit fixed-point scale, so adding 0x80 and shifting
						// by 8 rounds to nearest; e.g. (32640 + 128) >> 8 = 128. The clamp keeps
						// results within a byte.
						x = (sums[k] + 0x80) >> 8;
						if (x < 0x00)
							x = 0x00;
						else if (x > 0xff)
							x = 0xff;
						row[k] = (byte)x;
					}

					// SetNthPixel uses a flat index, so row_index is the column within target row
					// 0.
					target.SetNthPixel(row_index, row, 0);
					row_index--;
				}
				row_index++;
			}
			else
			{
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					pixel = bmap[bmap_index];
					bmap_index++;
					count = bmap[bmap_index];
					bmap_index++;
					k = 0;
					for (; k < width; ++k)
						sums[k] = 0;

					while (count-- > 0)
					{
						source.GetNthPixel(pixel, row, 0);
						k = 0;
						for (; k < width; ++k)
						{
							sums[k] += row[k] * bmap[bmap_index];
						}
						pixel++;
						bmap_index++;
					}

					k = 0;
					for (; k < width; ++k)
					{
						x = (sums[k] + 0x80) >> 8;
						if (x < 0x00)
							x = 0x00;
						else if (x > 0xff)
							x = 0xff;
						row[k] = (byte)x;
					}

					target.SetNthPixel(row_index, row, 0);
					row_index++;
				}
			}

			// Copies row 0 into rows height-1 down to 1; a height of 1 copies nothing.
			byte[] temp = new byte[target.Width * target.CloseOptions];
			target.GetSpan(0, 0, target.Width, temp, 0);
			while (--height > 0)
				target.SetSpan(0, height, target.Width, temp, 0);
		}

		/// <summary>
		/// Used when the source is one pixel wide, so a source pixel's flat index equals its row.
		/// Each output row's first pixel is filtered, then copied across the rest of the row.
		/// row_index runs through the target as a flat pixel index, so every row must be exactly
		/// width pixels long.
		/// </summary>
		private static void ScaleVertically(PdfRenderingSurface target, PdfRenderingSurface source, StubCollection weights, int sourceHeight, int width, bool flip)
		{
			int[] bmap = weights.RemoveStore;
			int bmap_index = weights.RemoveStore[0];
			int pixel, count, x, n, k;
			int[] sums = new int[32];
			int pixelSize = source.CloseOptions;
			byte[] row = new byte[pixelSize];
			int row_index = 0;

			if (flip)
			{
				// sourceHeight becomes the last row index for mirroring, and width becomes the
				// number of copies after the filtered pixel.
				sourceHeight--;
				width--;
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					pixel = bmap[bmap_index];
					bmap_index++;
					count = bmap[bmap_index];
					bmap_index++;
					// With the flip, the source index is mirrored once at this line and then walks
					// downward inside the read loop.
					pixel = sourceHeight - pixel;
					k = 0;
					for (; k < pixelSize; ++k)
						sums[k] = 0;

					while (count-- > 0)
					{
						source.GetNthPixel(pixel, row, 0);
						k = 0;
						for (; k < pixelSize; ++k)
						{
							sums[k] += row[k] * bmap[bmap_index];
						}
						pixel--;
						bmap_index++;
					}

					k = 0;
					for (; k < pixelSize; ++k)
					{
						x = (sums[k] + 0x80) >> 8;
						if (x < 0x00)
							x = 0x00;
						else if (x > 0xff)
							x = 0xff;
						row[k] = (byte)x;
					}

					target.SetNthPixel(row_index, row, 0);
					row_index++;
					// Each copy reads the pixel just written, carrying the filtered value along
					// the row.
					k = width;
					for (; k > 0; --k)
					{
						target.GetNthPixel(row_index - 1, row, 0);
						target.SetNthPixel(row_index, row, 0);
						row_index++;
					}
				}
				return;
			}

			// Reduced here too, because each row's first pixel comes from filtering rather than
			// copying.
			width--;
			n = weights.RegisterResource;
			for (; n > 0; n--)
			{
				pixel = bmap[bmap_index];
				bmap_index++;
				count = bmap[bmap_index];
				bmap_index++;
				k = 0;
				for (; k < pixelSize; ++k)
					sums[k] = 0;

				while (count-- > 0)
				{
					source.GetNthPixel(pixel, row, 0);
					k = 0;
					for (; k < pixelSize; ++k)
					{
						sums[k] += row[k] * bmap[bmap_index];
					}
					pixel++;
					bmap_index++;
				}

				k = 0;
				for (; k < pixelSize; ++k)
				{
					x = (sums[k] + 0x80) >> 8;
					if (x < 0x00)
						x = 0x00;
					else if (x > 0xff)
						x = 0xff;
					row[k] = (byte)x;
				}

				target.SetNthPixel(row_index, row, 0);
				row_index++;
				k = width;
				for (; k > 0; --k)
				{
					target.GetNthPixel(row_index - 1, row, 0);
					target.SetNthPixel(row_index, row, 0);
					row_index++;
				}
			}
		}

		/// <summary>
		/// Filters one source row horizontally into buffer from offset, using RebuildView ints per
		/// output. Sums stay at weight scale for FilterColumn to round. Each output's slots are
		/// zeroed, then every contributing pixel adds its components times its weight.
		/// </summary>
		private static void FilterRowGeneric(int[] buffer, int offset, PdfRenderingSurface source, int rowStart, StubCollection weights)
		{
			int[] bmap = weights.RemoveStore;
			int bmap_index = weights.RemoveStore[0];
			int x, n, k;
			int width = weights.RebuildView;
			int pixel;
			byte[] buf = new byte[width];

			if (weights.DisableDockingPane)
			{
				// Mirrored table: start at the last output's slots and step back one output at a
				// time.
				offset += (weights.RegisterResource - 1) * width;
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					pixel = bmap[bmap_index++];
					x = bmap[bmap_index++];
					k = 0;
					for (; k < width; ++k)
						buffer[offset + k] = 0;
					while (x-- > 0)
					{
						source.GetNthPixel(rowStart + pixel, buf, 0);
						k = width;
						for (; k > 0; k--)
						{
							buffer[offset++] += buf[width - k] * bmap[bmap_index];
						}
						pixel++;
						// The inner loop advanced offset by width, so stepping back keeps it on
						// the same output for the next contributing pixel.
						offset -= width;
						bmap_index++;
					}
					offset -= width;
				}
			}
			else
			{
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					pixel = bmap[bmap_index++];
					x = bmap[bmap_index++];
					k = 0;
					for (; k < width; ++k)
						buffer[offset + k] = 0;
					while (x-- > 0)
					{
						source.GetNthPixel(rowStart + pixel, buf, 0);
						k = width;
						for (; k > 0; k--)
						{
							buffer[offset++] += buf[width - k] * bmap[bmap_index];
						}
						pixel++;
						offset -= width;
						bmap_index++;
					}
					offset += width;
				}
			}
		}

		/// <summary>
		/// One byte per pixel: fetches each output's contributing pixels with one GetNthPixels call
		/// and stores the weighted sum in a single int.
		/// </summary>
		private static void FilterRowGray(int[] buffer, int offset, PdfRenderingSurface source, int rowStart, StubCollection weights)
		{
			int[] bmap = weights.RemoveStore;
			int bmap_index = weights.RemoveStore[0];
			int sum, n, k, count;
			int first;
			byte[] row = new byte[source.CloseOptions * source.Width];

			if (weights.DisableDockingPane)
			{
				// Start one past the end so the pre-decrement puts the first output in the last
				// slot.
				offset += weights.RegisterResource;
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					sum = 0;
					k = 0;
					first = bmap[bmap_index++];
					count = bmap[bmap_index++];
					source.GetNthPixels(rowStart + first, count, row, 0);
					for (; k < count; ++k)
					{
						sum += row[k] * bmap[bmap_index++];
					}
					offset--;
					buffer[offset] = sum;
				}
			}
			else
			{
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					sum = 0;
					k = 0;
					first = bmap[bmap_index++];
					count = bmap[bmap_index++];
					source.GetNthPixels(rowStart + first, count, row, 0);
					while (count-- > 0)
					{
						sum += row[k] * bmap[bmap_index++];
						k++;
					}
					buffer[offset++] = sum;
				}
			}
		}

		/// <summary>
		/// Two bytes per pixel: both interleaved components share each weight and are stored as a
		/// pair.
		/// </summary>
		private static void FilterRowGrayAlpha(int[] buffer, int offset, PdfRenderingSurface source, int rowStart, StubCollection weights)
		{
			int[] bmap = weights.RemoveStore;
			int bmap_index = weights.RemoveStore[0];
			int k, first, n, count;
			byte[] row = new byte[source.CloseOptions * source.Width];

			if (weights.DisableDockingPane)
			{
				offset += 2 * weights.RegisterResource;
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					int sum1 = 0, sum2 = 0;
					k = 0;
					first = bmap[bmap_index++];
					count = bmap[bmap_index++];
					source.GetNthPixels(rowStart + first, count, row, 0);
					for (; k < count; ++k)
					{
						sum1 += row[2 * k] * bmap[bmap_index];
						sum2 += row[2 * k + 1] * bmap[bmap_index];
						bmap_index++;
					}
					// Writing sum2 before sum1 while moving backward keeps each pair in forward
					// component order.
					offset--;
					buffer[offset] = sum2;
					offset--;
					buffer[offset] = sum1;
				}
			}
			else
			{
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					int sum1 = 0, sum2 = 0;
					k = 0;
					first = bmap[bmap_index++];
					count = bmap[bmap_index++];
					source.GetNthPixels(rowStart + first, count, row, 0);
					while (count-- > 0)
					{
						sum1 += row[2 * k] * bmap[bmap_index];
						sum2 += row[2 * k + 1] * bmap[bmap_index];
						bmap_index++;
						k++;
					}
					buffer[offset++] = sum1;
					buffer[offset++] = sum2;
				}
			}
		}

		/// <summary>
		/// Four components per pixel, each with its own accumulator; RebuildView is the byte step
		/// between pixels in the fetched row.
		/// </summary>
		private static void FilterRowRgba(int[] buffer, int offset, PdfRenderingSurface source, int rowStart, StubCollection weights)
		{
			int[] src_bmap = weights.RemoveStore;
			int src_bmap_index = weights.RemoveStore[0];
			int k, first, n, count;
			int sum1, sum2, sum3, sum4;
			int x_width = weights.RebuildView;
			byte[] row = new byte[source.CloseOptions * source.Width];

			if (weights.DisableDockingPane)
			{
				// Mirrored: four slots per output, filled from the end, fourth component first, so
				// each pixel stays in forward order.
				offset += 4 * weights.RegisterResource;
				n = weights.RegisterResource;
				for (; n > 0; n--)
				{
					sum4 = sum3 = sum2 = sum1 = 0;
					k = 0;
					first = src_bmap[src_bmap_index++];
					count = src_bmap[src_bmap_index++];
					source.GetNthPixels(rowStart + first, count, row, 0);
					for (; k < count; ++k)
					{
						sum1 += row[k * x_width] * src_bmap[src_bmap_index];
						sum2 += row[k * x_width + 1] * src_bmap[src_bmap_index];
						sum3 += row[k * x_width + 2] * src_bmap[src_bmap_index];
						sum4 += row[k * x_width + 3] * src_bmap[src_bmap_index];
						src_bmap_index++;
					}
					offset--;
					buffer[offset] = sum4;
					offset--;
					buffer[offset] = sum3;
					offset--;
					buffer[offset] = sum2;
					offset--;
					buffer[offset] = sum1;
				}
				return;
			}

			n = weights.RegisterResource;
			for (; n > 0; n--)
			{
				sum4 = sum3 = sum2 = sum1 = 0;
				k = 0;
				first = src_bmap[src_bmap_index++];
				count = src_bmap[src_bmap_index++];
				source.GetNthPixels(rowStart + first, count, row, 0);
				for (; k < count; ++k)
				{
					sum1 += row[k * x_width] * src_bmap[src_bmap_index];
					sum2 += row[k * x_width + 1] * src_bmap[src_bmap_index];
					sum3 += row[k * x_width + 2] * src_bmap[src_bmap_index];
					sum4 += row[k * x_width + 3] * src_bmap[src_bmap_index];
					src_bmap_index++;
				}
				buffer[offset++] = sum1;
				buffer[offset++] = sum2;
				buffer[offset++] = sum3;
				buffer[offset++] = sum4;
			}
		}

		/// <summary>
		/// Produces one output row. For each of stride columns, it multiplies count buffered
		/// values, spaced stride apart from buffer row 0, by this line's row weights and sums them.
		/// </summary>
		private static void FilterColumn(PdfRenderingSurface target, int pixelIndex, int[] buffer, StubCollection weights, int stride, int line, bool interpolate)
		{
			int[] bmap = weights.RemoveStore;
			int bmap_index = weights.RemoveStore[line];
			int column = 0;
			int count;
			byte[] pixels = new byte[stride];
			int pixels_index = 0;

			// Skips the entry's first-row field; only the count and weights are needed here.
			bmap_index++;
			count = bmap[bmap_index];
			bmap_index++;
			for (int n = stride; n > 0; --n)
			{
				int index = column;
				int sum = 0;
				int k = count;
				int weight_index = bmap_index;
				while (k-- > 0)
				{
					sum += buffer[index] * bmap[weight_index];
					weight_index++;
					index += stride;
				}
				// Both passes carry an 8-bit weight scale, so the product is shifted by 16 with
				// 0x8000 for rounding; e.g. 0x7F8000 becomes 128.
				sum = (sum + 0x8000) >> 16;
				if (sum < 0x00)
					sum = 0x00;
				else if (sum > 0xff)
					sum = 0xff;
				pixels[pixels_index] = (byte)sum;
				pixels_index++;
				column++;
			}

			// stride / CloseOptions turns the row's byte count back into a pixel count.
			target.SetNthPixels(pixelIndex, stride / target.CloseOptions, pixels, 0);
		}
	}
}

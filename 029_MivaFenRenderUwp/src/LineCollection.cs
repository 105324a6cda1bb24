/*
 * Turns glyph outline data in a seekable stream into segments on an ExtensibleGraphicPath;
 * offsets[i] is where glyph i starts and offsets[i + 1] where it ends. ReadSimpleGlyph decodes end
 * points, flags and delta-coded coordinates, transforms them and passes them to BuildContours,
 * which emits moves, lines and curves. ReadCompositeGlyph reads component records and recurses
 * into each referenced glyph with a combined matrix. A successful build adds one published path to
 * the glyph's Disable list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Services;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Render.Uwp
{
	internal class LineCollection
	{
		private byte[] buffer;
		private AddinDesigner owner;

		internal LineCollection(AddinDesigner font)
		{
			owner = font;

			this.buffer = new byte[32];
		}

		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			// The glyph's end comes from the next entry, so that entry must exist too.
			if (glyphIndex < 0 || glyphIndex + 1 >= offsets.Length)
			{
				return;
			}

			int delta, coordinate;
			byte flag;

			uint offset = offsets[glyphIndex];

			// Ten bytes or fewer cannot hold the count plus the four header shorts skipped below.
			if ((offsets[glyphIndex + 1] - offset) <= 10)
			{
				return;
			}

			stream.Seek(offsets[glyphIndex], System.IO.SeekOrigin.Begin);

			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);

			// Non-positive counts are not simple outlines; counts over 128 are refused before
			// arrays are sized from them.
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}

			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);

			PdfPoint[] phantomPoints = { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			int n = 0;
			ushort[] endPoints = new ushort[contourCount];

			n = 0;

			while (n < contourCount)
			{
				endPoints[n] = PdfNumberReader.ReadUShort(stream, this.buffer);

				if (n > 0 && endPoints[n] < endPoints[n - 1])
				{
					return;
				}

				n++;
			}

			int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);

			stream.Seek(instructionLength, System.IO.SeekOrigin.Current);

			// e.g. end points {3, 7} give 8 points.
			int pointCount = endPoints[endPoints.Length - 1] + 1;

			// Each point needs at least one flag byte.
			if ((stream.Length - stream.Position) < pointCount)
			{
				return;
			}

			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];

			n = 0;

			while (n < pointCount)
			{
				flag = (byte)PdfNumberReader.ReadByte(stream);

				flags[n] = flag;

				points[n] = new PdfPoint();

				// Bit 8: the next byte repeats this flag into that many following slots; repeats
				// past the last point are read but dropped.
				if ((flags[n] & 8) == 8)
				{
					byte repeatCount;

					repeatCount = (byte)PdfNumberReader.ReadByte(stream);

					while (repeatCount > 0)
					{
						n++;

						if (n < pointCount)
						{
							flags[n] = flag;
							points[n] = new PdfPoint();
						}

						repeatCount--;
					}
				}
				n++;
			}

			delta = 0;
			coordinate = 0;

			n = 0;

			while (n < pointCount)
			{
				delta = 0;

				// Bit 0x02 reads an unsigned byte, positive only if 0x10 is set; otherwise 0x10
				// set repeats the previous X and clear reads a signed short. Deltas accumulate,
				// e.g. 100 then -20 give 100 and 80.
				if ((flags[n] & 0x02) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);

					if ((flags[n] & 0x10) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[n] & 0x10) == 0)
				{
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}

				coordinate += delta;
				points[n].X = coordinate;
				// Leaves only the on-curve bit 0x01 of the low two bits, which BuildContours
				// tests.
				flags[n] = (byte)(flags[n] & ~0x12);

				n++;
			}

			delta = 0;
			coordinate = 0;

			n = 0;

			while (n < pointCount)
			{
				delta = 0;

				if ((flags[n] & 0x04) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);

					if ((flags[n] & 0x20) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[n] & 0x20) == 0)
				{
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}

				coordinate += delta;

				points[n].Y = coordinate;
				flags[n] = (byte)(flags[n] & ~0x12);

				n++;
			}

			// The four appended points sit past every end point, so BuildContours never reaches
			// them.
			Array.Copy(phantomPoints, 0, points, pointCount, 4);

			pointCount += 4;

			if (phantomPoints[0].X != 0)
			{
				double shift = phantomPoints[0].X;

				n = 0;

				while (n < pointCount)
				{
					points[n].X = points[n].X - shift;
					n++;
				}
			}

			if (matrix != null)
			{
				// Transforming here positions components of composites before their contours are
				// built.
				matrix.TransformPoints(points);
			}

			try
			{
				if (BuildContours(endPoints, points, flags, path))
				{
					glyph.Disable.Add(path.PublishTemplate());
				}
			}
			catch
			{
				// malformed outline data, the glyph is skipped.
			}
		}

		/// <summary>
		/// Expects the stream just past the contour count, as the recursive call below leaves it.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
		{
			OtfCompositeGlyph component = null;

			ushort flags = 0;

			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);

			do
			{
				component = new OtfCompositeGlyph();

				components.Add(component);

				// Arguments are signed shorts with bit 1, else signed bytes; bit 8 reads one
				// F2Dot14 scale, 64 separate X and Y, 128 or flags 4367 a 2x2; bit 32 means
				// another record follows.
				flags = PdfNumberReader.ReadUShort(stream, this.buffer);

				component.Flags = flags;

				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1;
				component.YScale = 1;

				if ((flags & 1) == 1)
				{

					component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				else
				{

					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}

				if ((flags & 8) == 8)
				{

					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = component.XScale;
				}
				else if ((flags & 64) == 64)
				{

					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((flags & 128) == 128 || flags == 4367)
				{

					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			} while ((flags & 32) != 0);

			// These values are reset for each component.
			double xx = 1, xy = 0, yx = 0, yy = 1, dx = 0, dy = 0;
			int componentIndex;

			for (int i = 0; i < components.Count; i++)
			{
				component = components[i];

				componentIndex = component.GlyphIndex;
				xx = 1; xy = 0; yx = 0; yy = 1; dx = 0; dy = 0;

				// Arguments become offsets only with bit 2 or in the 2x2 case.
				if ((component.Flags & 2) == 2)
				{
					dx = component.Argument1;
					dy = component.Argument2;
				}

				if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
				{
					xx = component.XScale;
					yy = component.YScale;
				}

				if ((component.Flags & 128) == 128 || component.Flags == 4367)
				{
					dx = component.Argument1;
					dy = component.Argument2;
					xx = component.XScale;
					xy = component.Scale01;
					yx = component.Scale10;
					yy = component.YScale;
				}

				PdfMatrix componentMatrix = new PdfMatrix(xx, xy, yx, yy, dx, dy);

				if (matrix != null)
				{
					componentMatrix.Multiply(matrix);
				}

				if (componentIndex >= 0 && componentIndex + 1 < offsets.Length)
				{
					// visited holds glyphs on the current recursion path: added before descending,
					// removed after, so a component referring back to an ancestor is skipped while
					// a glyph reused by siblings is still drawn.
					if (!visited.Contains(componentIndex))
					{
						visited.Add(componentIndex);

						uint componentOffset = offsets[componentIndex];

						if (offsets[componentIndex + 1] > componentOffset + 10 && (long)componentOffset < stream.Length)
						{
							stream.Seek(offsets[componentIndex], SeekOrigin.Begin);

							// Positive count: simple glyph; zero or negative: composite, recursed
							// with the stream left after the count.
							if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
							{
								stream.Seek(-2, SeekOrigin.Current);

								path.EditOptions();
								ReadSimpleGlyph(stream, offsets, componentIndex, glyph, componentMatrix, path);
							}
							else
							{
								ReadCompositeGlyph(stream, offsets, glyph, componentMatrix, path, visited);
							}
						}

						visited.Remove(componentIndex);
					}
				}
			}
		}

		/// <summary>
		/// On-curve points (flag 1) give lines, off-curve points (flag 0) quadratic curves, and any
		/// other point followed by a flag-2 point starts a cubic. Other combinations, or a contour
		/// starting on flag 2, return false, and segments already emitted stay on the path.
		/// </summary>
		private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			double startX, startY, endX, endY, controlX, controlY;
			int point = 0;
			int endPoint, type;
			bool closeContour;

			for (int contour = 0; contour < endPoints.Length; contour++)
			{
				closeContour = true;
				endPoint = endPoints[contour];

				startX = points[point].X;
				startY = points[point].Y;

				endX = points[endPoint].X;
				endY = points[endPoint].Y;

				controlX = startX;
				controlY = startY;

				type = (byte)(flags[point] & 0x03);

				if (type == 0x02)
				{
					return false;
				}
				else if (type == 0x00)
				{
					// An off-curve first point needs an on-curve start: the last point if
					// on-curve, with endPoint reduced so it is not revisited, else the midpoint of
					// first and last, e.g. (0,0) and (100,0) give (50,0).
					if ((flags[endPoint] & 0x03) == 0x01)
					{
						startX = endX;
						startY = endY;

						endPoint--;
					}
					else
					{
						startX = (startX + endX) / 2;
						startY = (startY + endY) / 2;

						endX = startX;
						endY = startY;
					}

					// The loop's first increment then revisits the first point as a control.
					point--;
				}

				path.CopyDevice(startX, startY);

				while (point < endPoint)
				{
					point++;

					type = (byte)(flags[point] & 0x03);

					if (type == 0x01)
					{
						path.ResolveControl(points[point].X, points[point].Y);
					}
					else if (type == 0x00)
					{
						bool joined;
						double nextX, nextY, midX, midY;

						joined = false;

						controlX = points[point].X;
						controlY = points[point].Y;

						while (point < endPoint)
						{
							point++;
							type = (byte)(flags[point] & 0x03);

							nextX = points[point].X;
							nextY = points[point].Y;

							if (type == 0x01)
							{
								path.CopyPane(controlX, controlY, nextX, nextY);
								joined = true;
								break;
							}
							else if (type == 0x00)
							{
								// Two off-curve points in a row imply an on-curve midpoint, e.g.
								// controls (0,0) and (100,100) curve to (50,50).
								midX = (controlX + nextX) / 2;
								midY = (controlY + nextY) / 2;

								path.CopyPane(controlX, controlY, midX, midY);

								controlX = nextX;
								controlY = nextY;
							}
							else
							{
								return false;
							}
						}

						if (joined)
						{
							continue;
						}
						else
						{
							// Ending off-curve closes with a curve back to the start, so no
							// closing line is added.
							path.CopyPane(controlX, controlY, startX, startY);
							closeContour = false;
							break;
						}
					}
					else if ((point + 1) <= endPoint && (flags[point + 1] & 0x03) == 0x02)
					{
						point += 2;

						double x1 = points[point - 2].X;
						double y1 = points[point - 2].Y;

						double x2 = points[point - 1].X;
						double y2 = points[point - 1].Y;

						if (point <= endPoint)
						{
							double x3 = points[point].X;
							double y3 = points[point].Y;
							path.QuoteMemory(x1, y1, x2, y2, x3, y3);
						}
						else
						{
							path.QuoteMemory(x1, y1, x2, y2, startX, startY);
							closeContour = false;
							break;
						}

					}
					else
					{
						return false;
					}
				}

				if (closeContour)
				{
					path.ResolveControl(startX, startY);
				}

				// Uses the stored end point because endPoint may have been reduced.
				point = endPoints[contour] + 1;
			}

			path.PublishFile();
			path.RegisterOutline();

			return true;
		}
	}
}

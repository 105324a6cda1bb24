/*
 * Reads TrueType-style glyph records from a stream, locating each one through the loca offsets,
 * and adds their outlines as GraphicPath objects to a GlyphDefinition. LoadBitmap decodes a simple
 * glyph's end points, flags and delta-coded coordinates and hands them to BuildTemplate.
 * CleanControl reads a composite's component list and loads each component through LoadBitmap or
 * itself under a combined matrix. All reads share the stream position and the 32-byte scratch
 * buffer, so one instance must serve one reader at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Builds glyph outlines from OpenType font data.
	/// </summary>
	internal class DeploymentDictionary
	{
		/// <summary>
		/// The working buffer
		/// </summary>
		private byte[] lineInstance;

		/// <summary>
		/// The parent
		/// </summary>
		private NetworkResolver sessionMap;

		/// <summary>
		/// The stream positions of the compound glyphs currently being read
		/// </summary>
		private HashSet<long> openCompounds;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeploymentDictionary"/> class.
		/// </summary>
		/// <param name="otf">The otf.</param>
		internal DeploymentDictionary(NetworkResolver otf)
		{
			this.sessionMap = otf;
			this.lineInstance = new byte[32];
			this.openCompounds = new HashSet<long>();
		}

		/// <summary>
		/// Reads the glyph.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="locaOffsets">The loca offsets.</param>
		/// <param name="glyphIndex">The index.</param>
		/// <param name="glyph">The glyph.</param>
		/// <param name="matrix">The matrix.</param>
		private void LoadBitmap(Stream stream, uint[] locaOffsets, int glyphIndex,
			GlyphDefinition glyph, PdfMatrix matrix)
		{
			// A glyph's data spans locaOffsets[glyphIndex] to locaOffsets[glyphIndex + 1]. A span
			// of 10 bytes or less holds no more than the header, so such glyphs produce no path.
			if (glyphIndex < 0 || glyphIndex >= locaOffsets.Length)
			{
				return;
			}

			uint index = locaOffsets[glyphIndex];
			if (locaOffsets[glyphIndex + 1] - index <= 10)
			{
				return;
			}

			stream.Seek(locaOffsets[glyphIndex], SeekOrigin.Begin);

			// contours;!= 0
			short numberOfContours = PdfNumberReader.ReadShort(stream, this.lineInstance);
			// Only simple glyphs with 1 to 128 contours are decoded here. A negative count marks a
			// composite, which CleanControl handles; zero and larger counts are skipped.
			if (numberOfContours <= 0 || numberOfContours > 128)
			{
				return;
			}

			// xmin
			short xMin = PdfNumberReader.ReadShort(stream, this.lineInstance);

			// ymin
			short yMin = PdfNumberReader.ReadShort(stream, this.lineInstance);

			// xmax
			PdfNumberReader.ReadShort(stream, this.lineInstance);

			// ymax
			short yMax = PdfNumberReader.ReadShort(stream, this.lineInstance);

			PdfPoint[] pos = new PdfPoint[]
			{new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()};

			int i = 0;
			ushort[] endPtsOfContours = new ushort[numberOfContours];
			for (i = 0; i < numberOfContours; i++)
			{
				endPtsOfContours[i] = PdfNumberReader.ReadUShort(stream, this.lineInstance);
			}

			// instructions
			int insLen = PdfNumberReader.ReadUShort(stream, this.lineInstance);
			stream.Seek(insLen, SeekOrigin.Current);

			// structure size
			int npts = endPtsOfContours[endPtsOfContours.Length - 1] + 1;
			// Each point has at least one flag byte, so fewer remaining bytes than points means
			// the record is cut short.
			if (stream.Length - stream.Position < npts)
			{
				return;
			}

			PdfPoint[] pts = new PdfPoint[npts + 4];
			byte[] flag = new byte[npts + 4];
			i = 0;
			for (; i < npts; i++)
			{

				// Flag.
				byte b = (byte)PdfNumberReader.ReadByte(stream);
				flag[i] = b;
				pts[i] = new PdfPoint();
				// Bit 0x8 means the next byte repeats this flag for that many following points;
				// for example, flag 0x09 followed by 3 fills four slots. The i < npts check stops
				// a bad count from writing past the array.
				if ((flag[i] & 0x8) == 0x8)
				{
					for (byte c = (byte)PdfNumberReader.ReadByte(stream); c > 0; c--)
					{
						i++;
						if (i < npts)
						{
							flag[i] = b;
							pts[i] = new PdfPoint();
						}
					}
				}
			}

			int j, curX;

			j = 0;
			curX = 0;
			i = 0;
			for (; i < npts; i++)
			{
				// Bit 0x2 selects a one-byte delta whose sign comes from bit 0x10, where set means
				// positive. Without 0x2, bit 0x10 means the coordinate repeats; otherwise a signed
				// 16-bit delta follows. Deltas accumulate, so deltas 100, -30 and 0 give x = 100,
				// 70, 70.
				j = 0;

				// x_short
				if ((flag[i] & 0x2) != 0)
				{
					j = PdfNumberReader.ReadByte(stream);
					if ((flag[i] & 0x10) == 0)
					{
						j = -j;
					}
				}
				else if ((flag[i] & 0x10) == 0)
				{
					j = PdfNumberReader.ReadShort(stream, this.lineInstance);
				}

				curX += j;
				pts[i].X = curX;
				// Clearing bits 0x2 and 0x10 leaves only the on-curve bit in flags & 3, which
				// BuildTemplate reads as 1 for on-curve and 0 for off-curve.
				flag[i] = (byte)(flag[i] & ~0x12);
			}

			j = 0;
			int curY = 0;
			i = 0;
			for (; i < npts; i++)
			{
				j = 0;

				// y_short
				if ((flag[i] & 0x4) != 0)
				{
					j = PdfNumberReader.ReadByte(stream);
					if ((flag[i] & 0x20) == 0)
					{
						j = -j;
					}
				}
				else if ((flag[i] & 0x20) == 0)
				{
					j = PdfNumberReader.ReadShort(stream, this.lineInstance);
				}

				curY += j;
				pts[i].Y = curY;
				flag[i] = (byte)(flag[i] & ~0x12);
			}

			System.Array.Copy(pos, 0, pts, npts, 4);
			npts += 4;
			if (pos[0].X != 0)
			{
				double dx2 = pos[0].X;
				i = 0;
				for (; i < npts; i++)
				{
					pts[i].X = (double) (pts[i].X - dx2);
				}
			}

			if (matrix != null)
			{
				matrix.TransformPoints(pts);
			}

			// Any exception while building is swallowed, so a malformed outline simply adds no
			// path for this glyph.
			try
			{
				var glyphPath = this.BuildTemplate(endPtsOfContours, pts, flag);
				glyph.SaveOptions.Add(glyphPath);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the compound.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="locaOffsets">The loca offsets.</param>
		/// <param name="glyph">The glyph.</param>
		/// <param name="matrix">The matrix.</param>
		private void CleanControl(Stream stream, uint[] locaOffsets, GlyphDefinition glyph, PdfMatrix matrix)
		{
			// The stream must be positioned just past the composite's contour count. The four
			// bounding-box shorts are read and ignored before the component records.
			OtfCompositeGlyph composComponent = null;
			ushort flags = 0;

			var points = new List<OtfCompositeGlyph>();

			// xmin
			PdfNumberReader.ReadShort(stream, this.lineInstance);

			// ymin
			PdfNumberReader.ReadShort(stream, this.lineInstance);

			// xmax
			PdfNumberReader.ReadShort(stream, this.lineInstance);

			// ymax
			PdfNumberReader.ReadShort(stream, this.lineInstance);

			// The first pass reads every component record while bit 0x20 says another follows. The
			// records are all collected before any component is loaded, because loading seeks the
			// stream elsewhere.
			do
			{
				composComponent = new OtfCompositeGlyph();
				points.Add(composComponent);
				flags = PdfNumberReader.ReadUShort(stream, this.lineInstance);
				composComponent.Flags = flags;

				composComponent.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.lineInstance);
				composComponent.XScale = 1.0;
				composComponent.YScale = 1.0;

				if ((flags & 0x1) == 0x1)
				{
					// The arguments are words
					composComponent.Argument1 = PdfNumberReader.ReadShort(stream, this.lineInstance);
					composComponent.Argument2 = PdfNumberReader.ReadShort(stream, this.lineInstance);
				}
				else
				{
					// The arguments are signed bytes
					composComponent.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					composComponent.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}

				// The transform variants are read as F2Dot14 numbers. Bit 0x8 gives one uniform
				// scale and bit 0x40 gives separate x and y scales. Bit 0x80, or flags exactly
				// equal to 4367, gives a 2x2 matrix in the order XScale, Scale01, Scale10, YScale.
				if ((flags & 0x8) == 0x8)
				{
					// We have a scale.
					composComponent.XScale = PdfNumberReader.ReadF2Dot14(stream, this.lineInstance);
					composComponent.YScale = composComponent.XScale;
				}
				else if ((flags & 0x40) == 0x40)
				{
					// We have an X / Y scale.
					composComponent.XScale = PdfNumberReader.ReadF2Dot14(stream, this.lineInstance);
					composComponent.YScale = PdfNumberReader.ReadF2Dot14(stream, this.lineInstance);
				}
				else if ((flags & 0x80) == 0x80 || flags == 4367)
				{
					// We have a 2x2 matrix.
					composComponent.XScale = PdfNumberReader.ReadF2Dot14(stream, this.lineInstance);
					composComponent.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.lineInstance);
					composComponent.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.lineInstance);
					composComponent.YScale = PdfNumberReader.ReadF2Dot14(stream, this.lineInstance);
				}
			}
			while ((flags & 0x20) != 0);

			int contourNumber;
			int i = 0;
			for (; i < points.Count; i++)
			{
				composComponent = points[i];
				contourNumber = composComponent.GlyphIndex;
				double xScale1 = 1.0;
				double xScale01 = 0.0;
				double xScale10 = 0.0;
				double xScale2 = 1.0;
				double arg1 = 0.0;
				double arg2 = 0.0;

				// Arguments become offsets only with bit 0x2; otherwise the offset stays 0 unless
				// the 2x2 branch below sets it.
				if ((composComponent.Flags & 0x2) == 0x2)
				{
					// ARGS_ARE_XY_VALUES
					// The arguments are values.

					arg1 = composComponent.Argument1;
					arg2 = composComponent.Argument2;
				}

				// We have a scale.
				if ((composComponent.Flags & 0x8) == 0x8 || (composComponent.Flags & 0x40) == 0x40
				    )
				{
					xScale1 = composComponent.XScale;
					xScale2 = composComponent.YScale;
				}

				// We have a 2x2 matrix.
				if ((composComponent.Flags & 0x80) == 0x80 || composComponent.Flags == 4367)
				{
					arg1 = composComponent.Argument1;
					arg2 = composComponent.Argument2;
					xScale1 = composComponent.XScale;
					xScale01 = composComponent.Scale01;
					xScale10 = composComponent.Scale10;
					xScale2 = composComponent.YScale;
				}

				// The component matrix is built as (XScale, Scale01, Scale10, YScale, arg1, arg2)
				// and combined with the parent's matrix, so nested components carry every outer
				// transform.
				var compoMatrix = new PdfMatrix(xScale1, xScale01, xScale10, xScale2, arg1, arg2);
				if (matrix != null)
				{
					compoMatrix.Multiply(matrix);
				}

				if (contourNumber >= 0 && contourNumber < locaOffsets.Length)
				{
					uint index = locaOffsets[contourNumber];
					if (locaOffsets[contourNumber + 1] > index + 10)
					{
						stream.Seek(locaOffsets[contourNumber], SeekOrigin.Begin);
						// Reading the contour count decides the kind. A positive count means a
						// simple glyph, so the stream steps back two bytes and LoadBitmap reads
						// from the glyph start. Otherwise the stream is left just past the count,
						// where CleanControl expects it.
						if (PdfNumberReader.ReadShort(stream, this.lineInstance) > 0)
						{
							stream.Seek(-2, SeekOrigin.Current);
							this.LoadBitmap(stream, locaOffsets, contourNumber, glyph, compoMatrix);
						}
						else
						{
							long position = stream.Position;
							// Positions of compounds already being read are tracked, so a compound
							// that refers to itself, directly or through others, is skipped
							// instead of recursing without end. The finally block removes the
							// position so the same compound can still appear again as a sibling.
							if (this.openCompounds.Add(position))
							{
								try
								{
									this.CleanControl(stream, locaOffsets, glyph, compoMatrix);
								}
								finally
								{
									this.openCompounds.Remove(position);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the glyph path.
		/// </summary>
		/// <param name="endPoints">The end points.</param>
		/// <param name="points">The points.</param>
		/// <param name="flags">The point flags.</param>
		/// <returns>GraphicPath.</returns>
		private GraphicPath BuildTemplate(ushort[] endPoints, PdfPoint[] points,
			byte[] flags)
		{
			var pathItem = new GraphicPathItem();
			pathItem.ItemCommand = 0xFF;
			pathItem.Points = new double[0];
			var glyphPath = new GraphicPath(pathItem);

			double cx, cy, i, k, xcxt, ycxt;

			int pointFlag1;

			int offset = 0;
			int cur, limit;
			bool isOk = true;

			int i0 = 0;
			for (; i0 < endPoints.Length; i0++)
			{
				isOk = true;
				limit = endPoints[i0];
				cx = points[offset].X;
				cy = points[offset].Y;
				k = points[limit].X;
				xcxt = points[limit].Y;

				i = cx;
				ycxt = cy;

				// A flag value of 2 at the contour start makes the method return null. If the
				// first point is off-curve, the contour starts at the last point when that point
				// is on-curve, and limit shrinks so it is not drawn twice. Otherwise the contour
				// starts at the midpoint of the first and last points. offset is decremented so
				// the loop still visits the first point.
				pointFlag1 = ((flags[offset] & 3));
				if (pointFlag1 == 2)
				{
					return null;
				}
				else

					// Check for an on point first.
				if (pointFlag1 == 0)
				{
					if ((flags[limit] & 3) == 1)
					{
						cx = k;
						cy = xcxt;
						limit--;
					}
					else
					{
						cx = (cx + k) / 2;
						cy = (cy + xcxt) / 2;
						k = cx;
						xcxt = cy;
					}

					offset--;
				}

				glyphPath.ConnectWindow(cx, cy);

				while (offset < limit)
				{
					offset++;

					// On-curve point: line to it.
					pointFlag1 = (flags[offset] & 3);
					if (pointFlag1 == 1)
					{
						glyphPath.ReduceView(points[offset].X, points[offset].Y);
					}
					else if (pointFlag1 == 0)
					{
						// A run of off-curve points becomes CheckStream segments, each using the
						// off-curve point as control and the midpoint to the next off-curve point
						// as end. For example, off (0,0), off (10,0), on (10,10) gives control
						// (0,0) to (5,0), then control (10,0) to (10,10).
						bool done = false;
						i = points[offset].X;
						ycxt = points[offset].Y;
						while (offset < limit)
						{
							offset++;
							pointFlag1 = (flags[offset] & 3);
							cur = flags[offset] & 3;
							var x1 = points[offset].X;
							var y1 = points[offset].Y;
							if (pointFlag1 == 1)
							{
								glyphPath.CheckStream(i, ycxt, x1, y1);
								done = true;
								break;
							}
							else if (cur == 0)
							{
								double nx = (i + x1) / 2;
								double ny = (ycxt + y1) / 2;
								glyphPath.CheckStream(i, ycxt, nx, ny);
								i = x1;
								ycxt = y1;
							}
							else
							{
								return null;
							}
						}

						// If the contour ends inside an off-curve run, the last segment curves
						// back to the start point and the closing line is skipped.
						if (!done)
						{
							glyphPath.CheckStream(i, ycxt, cx, cy);
							isOk = false;
							break;
						}
					}
					else
					{
						// A point with flag value 2 must be followed by another such point. The
						// pair is passed with the next point to FindImage; when the contour ends
						// first, the segment ends at the start point.
						if (offset + 1 > limit || (flags[offset + 1] & 3) != 2)
						{
							return null;
						}

						offset += 2;

						double p2X = points[offset - 2].X;
						double p2Y = points[offset - 2].Y;
						double p3X = points[offset - 1].X;
						double p3Y = points[offset - 1].Y;
						if (offset <= limit)
						{
							double p4X = points[offset].X;
							double p4Y = points[offset].Y;
							glyphPath.FindImage(p2X, p2Y, p3X, p3Y, p4X, p4Y);
						}
						else
						{
							glyphPath.FindImage(p2X, p2Y, p3X, p3Y, cx, cy);
							isOk = false;
							break;
						}
					}
				}

				if (isOk)
				{
					glyphPath.ReduceView(cx, cy);
				}

				offset = endPoints[i0] + 1;
			}

			glyphPath.EnableAspect();
			glyphPath.FindForm();

			return glyphPath;
		}
	}
}

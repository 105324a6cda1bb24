/*
 * Reads glyph outlines from a font stream and turns them into GraphicPath objects added to a
 * GlyphDefinition, using an offset array that gives each glyph's byte range. AttachNode decodes a
 * simple glyph's contour ends, flags and delta-coded coordinates. QuoteSelection reads a composite
 * glyph's component records and, for each component, calls AttachNode or itself again with a
 * combined PdfMatrix. EnableClient turns the decoded points and their on/off-curve flags into path
 * calls. All numeric reads share one 32-byte scratch buffer, and compositeDepth bounds how deep
 * composites may nest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
	internal class XmlFileCollection
	{
		/// <summary>
		/// Scratch buffer handed to every multi-byte PdfNumberReader call.
		/// </summary>
		private byte[] namesToken;

		private StoreResolver idDisposed;

		private const int MaxCompositeDepth = 32;

		/// <summary>
		/// Current composite nesting depth. QuoteSelection raises it around each nested call and
		/// restores it in a finally block, so an exception does not leave it raised.
		/// </summary>
		private int compositeDepth;

		internal XmlFileCollection(StoreResolver namesToken)
		{
			idDisposed = namesToken;
			this.namesToken = new byte[32];
		}

		/// <summary>
		/// Decodes the simple glyph at index firstCategory from the byte range idDisposed[i] to
		/// idDisposed[i+1], applies nextVariable if one is given, and appends the path to
		/// idList.CheckCondition. It adds nothing when the index has no following offset, when the
		/// range is 10 bytes or less, or when the contour count is outside 1..128.
		/// </summary>
		private void AttachNode(Stream namesToken, uint[] idDisposed, int firstCategory, GlyphDefinition idList, PdfMatrix nextVariable)
		{
			if (firstCategory < 0 || firstCategory >= idDisposed.Length - 1)
			{
				return;
			}
			uint glyphOffset = idDisposed[firstCategory];
			// Ten bytes hold only the contour count and the four bounding-box values, so a range
			// that small has no outline.
			if (idDisposed[firstCategory + 1] - glyphOffset <= 10)
			{
				return;
			}
			namesToken.Seek(idDisposed[firstCategory], SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(namesToken, this.namesToken);
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}
			// The four bounding-box values are skipped; the outline is rebuilt from the points
			// alone.
			PdfNumberReader.ReadShort(namesToken, this.namesToken);
			PdfNumberReader.ReadShort(namesToken, this.namesToken);
			PdfNumberReader.ReadShort(namesToken, this.namesToken);
			PdfNumberReader.ReadShort(namesToken, this.namesToken);
			// Four zero points are appended after the outline points and transformed along with
			// them.
			PdfPoint[] phantomPoints = new PdfPoint[4]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			ushort[] contourEnds = new ushort[contourCount];
			for (int i = 0; i < contourCount; i++)
			{
				contourEnds[i] = PdfNumberReader.ReadUShort(namesToken, this.namesToken);
			}
			int instructionLength = PdfNumberReader.ReadUShort(namesToken, this.namesToken);
			namesToken.Seek(instructionLength, SeekOrigin.Current);
			// Contour ends are last-point indices, so ends {3, 9} give 10 points: 0–3 and 4–9.
			int pointCount = contourEnds[contourEnds.Length - 1] + 1;
			// Each point needs at least one flag byte, so fewer remaining bytes than points cannot
			// hold the glyph.
			if (namesToken.Length - namesToken.Position < pointCount)
			{
				return;
			}
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			for (int i = 0; i < pointCount; i++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(namesToken);
				flags[i] = flag;
				points[i] = new PdfPoint();
				// Bit 3 means the next byte is a repeat count for this flag. Example: flag 0x09
				// followed by 2 gives points i, i+1 and i+2 the flag 0x09. Repeats past pointCount
				// are read but dropped.
				if ((flags[i] & 8) != 8)
				{
					continue;
				}
				for (byte repeatCount = (byte)PdfNumberReader.ReadByte(namesToken); repeatCount > 0; repeatCount--)
				{
					i++;
					if (i < pointCount)
					{
						flags[i] = flag;
						points[i] = new PdfPoint();
					}
				}
			}
			int delta = 0;
			int coordinate = 0;
			for (int i = 0; i < pointCount; i++)
			{
				delta = 0;
				// For X, bit 1 means a one-byte magnitude whose sign comes from bit 4 (set means
				// positive). With bit 1 clear, bit 4 set means no change, and bit 4 clear means a
				// signed 16-bit delta. Deltas accumulate: 100 then -20 gives X values 100 and 80.
				if ((flags[i] & 2) != 0)
				{
					delta = PdfNumberReader.ReadByte(namesToken);
					if ((flags[i] & 0x10) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 0x10) == 0)
				{
					delta = PdfNumberReader.ReadShort(namesToken, this.namesToken);
				}
				coordinate += delta;
				points[i].X = coordinate;
				// Clearing bits 1 and 4 leaves flags & 3 as 0 or 1, the on/off-curve value that
				// EnableClient tests.
				flags[i] = (byte)(flags[i] & ~0x12);
			}
			delta = 0;
			coordinate = 0;
			for (int i = 0; i < pointCount; i++)
			{
				delta = 0;
				// Y uses bits 2 and 5 the same way X uses bits 1 and 4.
				if ((flags[i] & 4) != 0)
				{
					delta = PdfNumberReader.ReadByte(namesToken);
					if ((flags[i] & 0x20) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 0x20) == 0)
				{
					delta = PdfNumberReader.ReadShort(namesToken, this.namesToken);
				}
				coordinate += delta;
				points[i].Y = coordinate;
				flags[i] = (byte)(flags[i] & ~0x12);
			}
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double offsetX = phantomPoints[0].X;
				for (int i = 0; i < pointCount; i++)
				{
					points[i].X -= offsetX;
				}
			}
			if (nextVariable != null)
			{
				// The transform covers every point, including the four appended ones.
				nextVariable.TransformPoints(points);
			}
			// If EnableClient throws, the exception is swallowed and no path is added for this
			// glyph.
			try
			{
				GraphicPath graphicPath = EnableClient(contourEnds, points, flags);
				idList.CheckCondition.Add(graphicPath);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads a composite glyph's component records, then draws each component under its own
		/// matrix combined with idList. The stream must sit just past the contour count, because
		/// the four bounding-box reads come first.
		/// </summary>
		private void QuoteSelection(Stream namesToken, uint[] idDisposed, GlyphDefinition firstCategory, PdfMatrix idList)
		{
			OtfCompositeGlyph otfCompositeGlyph = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
			PdfNumberReader.ReadShort(namesToken, this.namesToken);
			PdfNumberReader.ReadShort(namesToken, this.namesToken);
			PdfNumberReader.ReadShort(namesToken, this.namesToken);
			PdfNumberReader.ReadShort(namesToken, this.namesToken);
			// All records are read before any component is drawn, because drawing seeks the shared
			// stream to other glyphs. Bit 5 (0x20) on a record means another record follows.
			do
			{
				otfCompositeGlyph = new OtfCompositeGlyph();
				components.Add(otfCompositeGlyph);
				flags = (otfCompositeGlyph.Flags = PdfNumberReader.ReadUShort(namesToken, this.namesToken));
				otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(namesToken, this.namesToken);
				otfCompositeGlyph.XScale = 1.0;
				otfCompositeGlyph.YScale = 1.0;
				// Bit 0 selects 16-bit arguments; otherwise each argument is one byte cast to
				// sbyte, so 0xFF reads as -1.
				if ((flags & 1) == 1)
				{
					otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(namesToken, this.namesToken);
					otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(namesToken, this.namesToken);
				}
				else
				{
					otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(namesToken);
					otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(namesToken);
				}
				// The scale forms are checked in this order, and the first match wins: bit 3 gives
				// one F2Dot14 for both axes, bit 6 gives separate X and Y values, and bit 7 (or
				// flags equal to 4367) gives a full 2x2 matrix.
				if ((flags & 8) == 8)
				{
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(namesToken, this.namesToken);
					otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
				}
				else if ((flags & 0x40) == 64)
				{
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(namesToken, this.namesToken);
					otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(namesToken, this.namesToken);
				}
				else if ((flags & 0x80u) == 128 || flags == 4367)
				{
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(namesToken, this.namesToken);
					otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(namesToken, this.namesToken);
					otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(namesToken, this.namesToken);
					otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(namesToken, this.namesToken);
				}
			}
			while ((flags & 0x20) != 0);
			double scaleX = 1.0;
			double scale01 = 0.0;
			double scale10 = 0.0;
			double scaleY = 1.0;
			double offsetX = 0.0;
			double offsetY = 0.0;
			for (int i = 0; i < components.Count; i++)
			{
				otfCompositeGlyph = components[i];
				int glyphIndex = otfCompositeGlyph.GlyphIndex;
				// Each component starts from the identity transform and sets only the values its
				// flags give. Bit 1 marks the arguments as x/y offsets.
				scaleX = 1.0;
				scale01 = 0.0;
				scale10 = 0.0;
				scaleY = 1.0;
				offsetX = 0.0;
				offsetY = 0.0;
				if ((otfCompositeGlyph.Flags & 2) == 2)
				{
					offsetX = otfCompositeGlyph.Argument1;
					offsetY = otfCompositeGlyph.Argument2;
				}
				if ((otfCompositeGlyph.Flags & 8) == 8 || (otfCompositeGlyph.Flags & 0x40) == 64)
				{
					scaleX = otfCompositeGlyph.XScale;
					scaleY = otfCompositeGlyph.YScale;
				}
				if ((otfCompositeGlyph.Flags & 0x80u) == 128 || otfCompositeGlyph.Flags == 4367)
				{
					offsetX = otfCompositeGlyph.Argument1;
					offsetY = otfCompositeGlyph.Argument2;
					scaleX = otfCompositeGlyph.XScale;
					scale01 = otfCompositeGlyph.Scale01;
					scale10 = otfCompositeGlyph.Scale10;
					scaleY = otfCompositeGlyph.YScale;
				}
				// The component matrix is combined with the enclosing matrix idList through
				// Multiply before use, so deeper components carry every enclosing transform.
				PdfMatrix pdfMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
				if (idList != null)
				{
					pdfMatrix.Multiply(idList);
				}
				// A component is skipped when its index has no following offset, when its range is
				// 10 bytes or less, or when its offset lies past the end of the stream.
				if (glyphIndex >= 0 && glyphIndex < idDisposed.Length - 1)
				{
					uint glyphOffset = idDisposed[glyphIndex];
					if (idDisposed[glyphIndex + 1] > glyphOffset + 10 && glyphOffset < namesToken.Length)
					{
						namesToken.Seek(idDisposed[glyphIndex], SeekOrigin.Begin);
						// A positive contour count marks a simple glyph, and the stream is moved
						// back over the count. Otherwise the component is itself composite and is
						// recursed into while the depth is below 32; deeper components are
						// dropped.
						if (PdfNumberReader.ReadShort(namesToken, this.namesToken) > 0)
						{
							namesToken.Seek(-2L, SeekOrigin.Current);
							AttachNode(namesToken, idDisposed, glyphIndex, firstCategory, pdfMatrix);
						}
						else if (compositeDepth < MaxCompositeDepth)
						{
							compositeDepth++;
							try
							{
								QuoteSelection(namesToken, idDisposed, firstCategory, pdfMatrix);
							}
							finally
							{
								compositeDepth--;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one path from the contour end indices (namesToken), the points and the flags
		/// (firstCategory &amp; 3). A value of 1 goes to HideComponent, 0 is an off-curve point,
		/// and 2 starts a three-point segment for RemoveClient. Returns null on flag layouts it
		/// cannot use.
		/// </summary>
		private GraphicPath EnableClient(ushort[] namesToken, PdfPoint[] idDisposed, byte[] firstCategory)
		{
			GraphicPath graphicPath = new GraphicPath(new GraphicPathItem
			{
				ItemCommand = byte.MaxValue,
				Points = new double[0]
			});
			double x;
			double y;
			double x2;
			double y2;
			double x3;
			double y3;
			int i = 0;
			for (int j = 0; j < namesToken.Length; j++)
			{
				bool closeContour = true;
				// i indexes the contour's first point and contourEnd its last.
				int contourEnd = namesToken[j];
				x = idDisposed[i].X;
				y = idDisposed[i].Y;
				x2 = idDisposed[contourEnd].X;
				y2 = idDisposed[contourEnd].Y;
				x3 = x;
				y3 = y;
				byte pointType = (byte)(firstCategory[i] & 3);
				if (pointType == 2)
				{
					return null;
				}
				// An off-curve first point cannot serve as the start. If the last point is
				// on-curve, it becomes the start and is removed from the loop range; otherwise the
				// midpoint of the first and last points is used. Example: (0,0) and (10,0), both
				// off-curve, start at (5,0). The i-- makes the loop revisit the first point as a
				// control point.
				if (pointType == 0)
				{
					if ((firstCategory[contourEnd] & 3) == 1)
					{
						x = x2;
						y = y2;
						contourEnd--;
					}
					else
					{
						x = (x + x2) / 2.0;
						y = (y + y2) / 2.0;
						x2 = x;
						y2 = y;
					}
					i--;
				}
				graphicPath.CloneDevice(x, y);
				while (i < contourEnd)
				{
					i++;
					pointType = (byte)(firstCategory[i] & 3);
					if (pointType == 1)
					{
						graphicPath.HideComponent(idDisposed[i].X, idDisposed[i].Y);
						continue;
					}
					if (pointType == 0)
					{
						// A run of off-curve points goes to RebuildDevice, with the midpoint of
						// each adjacent pair as the end point. Example: off (0,10), off (10,10),
						// on (10,0) gives RebuildDevice(0,10, 5,10), then RebuildDevice(10,10,
						// 10,0).
						bool reachedOnCurve = false;
						x3 = idDisposed[i].X;
						y3 = idDisposed[i].Y;
						while (i < contourEnd)
						{
							i++;
							pointType = (byte)(firstCategory[i] & 3);
							double x4 = idDisposed[i].X;
							double y4 = idDisposed[i].Y;
							if (pointType == 1)
							{
								graphicPath.RebuildDevice(x3, y3, x4, y4);
								reachedOnCurve = true;
								break;
							}
							if (pointType != 0)
							{
								return null;
							}
							double x5 = (x3 + x4) / 2.0;
							double y5 = (y3 + y4) / 2.0;
							graphicPath.RebuildDevice(x3, y3, x5, y5);
							x3 = x4;
							y3 = y4;
						}
						// The run reached the contour end without an on-curve point, so it ends at
						// the start point and the closing call below is skipped.
						if (!reachedOnCurve)
						{
							graphicPath.RebuildDevice(x3, y3, x, y);
							closeContour = false;
							break;
						}
						continue;
					}
					// Type 2 requires the next point to be type 2 as well. The third point ends
					// the segment, or the start point does if the contour has run out.
					if (i + 1 > contourEnd || (firstCategory[i + 1] & 3) != 2)
					{
						return null;
					}
					i += 2;
					double x6 = idDisposed[i - 2].X;
					double y6 = idDisposed[i - 2].Y;
					double x7 = idDisposed[i - 1].X;
					double y7 = idDisposed[i - 1].Y;
					if (i <= contourEnd)
					{
						double x8 = idDisposed[i].X;
						double y8 = idDisposed[i].Y;
						graphicPath.RemoveClient(x6, y6, x7, y7, x8, y8);
						continue;
					}
					graphicPath.RemoveClient(x6, y6, x7, y7, x, y);
					closeContour = false;
					break;
				}
				// Returns to the start point unless a segment already ended there.
				if (closeContour)
				{
					graphicPath.HideComponent(x, y);
				}
				// Resets from namesToken[j], not contourEnd, because contourEnd may have been
				// reduced above.
				i = namesToken[j] + 1;
			}
			graphicPath.RebuildDisk();
			graphicPath.CopyToolbox();
			return graphicPath;
		}
	}
}

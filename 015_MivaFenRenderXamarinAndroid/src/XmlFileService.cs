/*
 * Builds vector outlines for one glyph from TrueType-style font data. Offsets from a location
 * table mark each glyph's bytes in the glyph table, and those bytes are parsed either as a simple
 * glyph (contour end points, flags and delta-coded coordinates) or as a composite that places
 * other glyphs. ClearAction is the entry point: it dispatches to ReadSimpleGlyph or
 * ReadCompositeGlyph, and composites recurse through the same two methods with combined matrices.
 * Simple glyphs are turned into line, quadratic and cubic segments on the shared
 * ExtensibleGraphicPath by BuildContours. Each finished outline is added to the GlyphDefinition,
 * and all outlines are then scaled by 1 / ShowServer.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Services;

    internal class XmlFileService
    {
        /// <summary>
        /// Scratch buffer handed to every PdfNumberReader call; it is shared by all methods and by
        /// every level of recursion.
        /// </summary>
        private byte[] buffer;

		private XmlFileSet font;

		internal XmlFileService(XmlFileSet font)
        {
			this.font = font;
			this.buffer = new byte[32];
        }

		/// <summary>
		/// Returns a GlyphDefinition whose IncreaseView holds one path per simple outline drawn.
		/// Any exception is swallowed, so a bad glyph yields an empty or partial result instead of
		/// throwing.
		/// </summary>
		internal GlyphDefinition ClearAction(int glyphIndex, bool ignoreWidth, double width, ExtensibleGraphicPath path)
        {
			GlyphDefinition result = new GlyphDefinition();
			try
			{
				OtfFont locaFont = this.font.SearchStore;
				// The table is fetched by a numeric tag and cast. Glyph i spans offsets[i] up to
				// offsets[i + 1], so a valid index needs the next entry too.
				OtfTable locaFontTable = locaFont.GetFontTable(1819239265);
				OtfLocaTable locaTable = locaFontTable as OtfLocaTable;
				uint[] offsets = locaTable.Offsets;

				OtfFont glyfFont = this.font.SearchStore;
				OtfTable glyfFontTable = glyfFont.GetFontTable(1735162214);
				OtfGlyfTable glyfTable = glyfFontTable as OtfGlyfTable;
				byte[] tableData = glyfTable.TableData;
				MemoryStream memoryStream = new MemoryStream(tableData);
				if (glyphIndex >= 0 && offsets != null && glyphIndex < offsets.Length - 1)
				{
					uint start = offsets[glyphIndex];
					uint end = offsets[glyphIndex + 1];
					// A glyph of 10 bytes or fewer produces no paths.
					if (end - start > 10u && start < memoryStream.Length)
					{
						memoryStream.Seek((long)((ulong)offsets[glyphIndex]), SeekOrigin.Begin);
						short contourCount = PdfNumberReader.ReadShort(memoryStream, this.buffer);
						// Both axes start at 1 / ShowServer with no skew or offset; width fitting
						// below may then change TX or M11.
						double scaleX = 1.0 / (double)((int)this.font.ShowServer);
						double skewY = 0.0;
						double skewX = 0.0;
						double scaleY = 1.0 / (double)((int)this.font.ShowServer);
						PdfMatrix matrix = new PdfMatrix(scaleX, skewY, skewX, scaleY, 0.0, 0.0);
						if (!ignoreWidth && width > 0.0)
						{
							OtfHmtxTable hmtxTable = this.font.SearchStore.HmtxTable;
							if (hmtxTable != null && glyphIndex < hmtxTable.Widths.Length)
							{
								ushort[] widths = hmtxTable.Widths;
								int glyphWidth = (int)widths[glyphIndex];
								if (glyphWidth > 0)
								{
									// For a glyph width of 500, a requested width of 600 shifts
									// the glyph right by 100 / ShowServer. A requested width of
									// 400 narrows it instead, because M11 is multiplied by 400 /
									// 500 = 0.8.
									if ((double)glyphWidth < width)
									{
										double widthDifference = width - (double)glyphWidth;
										matrix.TX = widthDifference / (double)((int)this.font.ShowServer);
									}
									else
									{
										double m11 = matrix.M11;
										matrix.M11 = m11 * width / (double)glyphWidth;
									}
								}
							}
						}
						if (contourCount > 0)
						{
							// Rewinds over the contour count. ReadSimpleGlyph seeks to the glyph
							// start itself anyway.
							memoryStream.Seek(-2L, SeekOrigin.Current);
							path.CloneAddin();
							this.ReadSimpleGlyph(memoryStream, offsets, glyphIndex, result, null, path);
						}
						else
						{
							// A count of zero or less is read as a composite. The stream is left
							// just past the count, which is where ReadCompositeGlyph starts
							// reading.
							HashSet<int> visitedGlyphs = new HashSet<int>();
							this.ReadCompositeGlyph(memoryStream, offsets, result, null, path, visitedGlyphs);
						}
						// The matrix is applied to every outline after parsing, including
						// composite parts that were already placed by their own component
						// matrices.
						int pathIndex = 0;
						while (pathIndex < result.IncreaseView.Count)
						{
							GraphicPath glyphPath = result.IncreaseView[pathIndex];
							glyphPath.ReduceVector(matrix);
							pathIndex++;
						}
					}
				}
			}
			catch
			{
			}
			return result;
        }

		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath path)
		{
			if (glyphIndex < 0 || glyphIndex >= offsets.Length)
			{
				return;
			}
			uint start = offsets[glyphIndex];
			uint end = offsets[glyphIndex + 1];
			if (end - start <= 10u)
			{
				return;
			}
			stream.Seek((long)((ulong)offsets[glyphIndex]), SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
			// Contour counts above 128 are rejected along with empty or negative ones.
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}
			// Skips the four-short bounding box that follows the contour count.
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			// Four zero points are appended after the real points; they are never read from the
			// stream.
			PdfPoint[] phantomPoints = new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			int i = 0;
			ushort[] endPoints = new ushort[(int)contourCount];
			for (i = 0; i < (int)contourCount; i++)
			{
				endPoints[i] = PdfNumberReader.ReadUShort(stream, this.buffer);
			}
			int instructionLength = (int)PdfNumberReader.ReadUShort(stream, this.buffer);
			stream.Seek((long)instructionLength, SeekOrigin.Current);
			// The point count is the last end point plus one, so end points {3, 7} give 8 points.
			int pointCount = (int)endPoints[endPoints.Length - 1] + 1;
			// Rough size check: at least one byte must remain for each point's flag.
			if (stream.Length - stream.Position < (long)pointCount)
			{
				return;
			}
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			for (i = 0; i < pointCount; i++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[i] = flag;
				points[i] = new PdfPoint();
				// Bit 8 means a count byte follows, and the same flag is copied to that many
				// following points. Repeats past pointCount are consumed but dropped.
				if ((flags[i] & 8) == 8)
				{
					byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);
					while (repeatCount > 0)
					{
						i++;
						if (i < pointCount)
						{
							flags[i] = flag;
							points[i] = new PdfPoint();
						}
						repeatCount -= 1;
					}
				}
			}
			int delta = 0;
			int coordinate = 0;
			for (i = 0; i < pointCount; i++)
			{
				delta = 0;
				// With bit 2, the X delta is one unsigned byte, made negative unless bit 16 is
				// set. Without bit 2, bit 16 means a delta of 0; otherwise the delta is a signed
				// short. Deltas accumulate, so 10 then -3 give X values 10 and 7.
				if ((flags[i] & 2) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 16) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 16) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[i].X = (double)coordinate;
				// Masking with 237 clears bits 2 and 16 and leaves bits 4 and 32 for the Y pass.
				// It also leaves flags & 3 equal to the on-curve bit alone, which BuildContours
				// reads as the point type.
				flags[i] = (byte)(flags[i] & 237);
			}
			delta = 0;
			coordinate = 0;
			for (i = 0; i < pointCount; i++)
			{
				delta = 0;
				// The Y pass mirrors the X pass, using bits 4 and 32 instead.
				if ((flags[i] & 4) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 32) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 32) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[i].Y = (double)coordinate;
				flags[i] = (byte)(flags[i] & 237);
			}
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double offsetX = phantomPoints[0].X;
				for (i = 0; i < pointCount; i++)
				{
					points[i].X -= offsetX;
				}
			}
			// The transform is set only when called from a composite; it places the component
			// before contours are built.
			if (transform != null)
			{
				transform.TransformPoints(points);
			}
			try
			{
				// The outline is added only when BuildContours succeeds. Failures and exceptions
				// drop this glyph silently.
				if (this.BuildContours(endPoints, points, flags, path))
				{
					glyph.IncreaseView.Add(path.DeleteDomain());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Expects the stream positioned just after the composite's contour count. Each component's
		/// matrix is multiplied with the inherited transform before the referenced glyph is parsed.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
		{
			OtfCompositeGlyph component = null;
			ushort componentFlags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			// Component records are read while flag bit 32 is set on the record just read.
			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				componentFlags = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.Flags = componentFlags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1.0;
				component.YScale = 1.0;
				// Bit 1 selects signed-short arguments; otherwise the arguments are signed bytes.
				if ((componentFlags & 1) == 1)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				else
				{
					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}
				// Bit 8 reads one uniform scale, bit 64 reads separate X and Y scales, and bit 128
				// reads a full 2x2 matrix. These are checked in that order, so only the first
				// match is read.
				if ((componentFlags & 8) == 8)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = component.XScale;
				}
				else if ((componentFlags & 64) == 64)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((componentFlags & 128) == 128 || (int)componentFlags == 4367)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			}
			while ((32 & (int)componentFlags) != 0);
			double scaleX = 1.0;
			double scale01 = 0.0;
			double scale10 = 0.0;
			double scaleY = 1.0;
			double offsetX = 0.0;
			double offsetY = 0.0;
			for (int i = 0; i < components.Count; i++)
			{
				component = components[i];
				scaleX = 1.0;
				scale01 = 0.0;
				scale10 = 0.0;
				scaleY = 1.0;
				offsetX = 0.0;
				offsetY = 0.0;
				int componentIndex = component.GlyphIndex;
				// Arguments become offsets only under bit 2 or bit 128; otherwise the component is
				// placed at zero offset.
				if ((component.Flags & 2) == 2)
				{
					offsetX = (double)component.Argument1;
					offsetY = (double)component.Argument2;
				}
				if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
				{
					scaleX = component.XScale;
					scaleY = component.YScale;
				}
				if ((component.Flags & 128) == 128 || component.Flags == 4367u)
				{
					offsetX = (double)component.Argument1;
					offsetY = (double)component.Argument2;
					scaleX = component.XScale;
					scale01 = component.Scale01;
					scale10 = component.Scale10;
					scaleY = component.YScale;
				}
				// Scale and offset values start from identity for each component and are set
				// only by this component's flags.
				PdfMatrix pdfMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
				if (transform != null)
				{
					// Folds in the parent's transform so nested components inherit their
					// placement.
					pdfMatrix.Multiply(transform);
				}
				// visitedGlyphs holds only the indices on the current recursion chain. An index is
				// removed after its subtree is done, so sibling components may reuse a glyph while
				// cycles are skipped.
				if (componentIndex >= 0 && componentIndex < offsets.Length && !visitedGlyphs.Contains(componentIndex))
				{
					visitedGlyphs.Add(componentIndex);
					uint start = offsets[componentIndex];
					uint end = offsets[componentIndex + 1];
					// The same 10-byte minimum size as ClearAction applies to each component.
					if (end > start + 10u && start < (ulong)stream.Length)
					{
						stream.Seek((long)((ulong)offsets[componentIndex]), SeekOrigin.Begin);
						short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
						if (contourCount > 0)
						{
							stream.Seek(-2L, SeekOrigin.Current);
							path.CloneAddin();
							this.ReadSimpleGlyph(stream, offsets, componentIndex, glyph, pdfMatrix, path);
						}
						else
						{
							this.ReadCompositeGlyph(stream, offsets, glyph, pdfMatrix, path, visitedGlyphs);
						}
					}
					visitedGlyphs.Remove(componentIndex);
				}
			}
		}

		/// <summary>
		/// Walks each contour from its first point to its end point. On-curve points (type 1) give
		/// lines, runs of off-curve points (type 0) give quadratics, and a type-2 pair gives a
		/// cubic. Returns false on any invalid sequence, and the caller then discards the outline.
		/// </summary>
		private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			double startX = 0.0;
			double startY = 0.0;
			double endX = 0.0;
			double endY = 0.0;
			double controlX = 0.0;
			double controlY = 0.0;
			int pointIndex = 0;
			for (int i = 0; i < endPoints.Length; i++)
			{
				bool closeContour = true;
				int lastIndex = (int)endPoints[i];
				startX = points[pointIndex].X;
				startY = points[pointIndex].Y;
				endX = points[lastIndex].X;
				endY = points[lastIndex].Y;
				controlX = startX;
				controlY = startY;
				byte pointType = (byte)(flags[pointIndex] & 3);
				if (pointType == 2)
				{
					return false;
				}
				// A contour that starts off-curve begins at its last point if that point is
				// on-curve, and that point is then excluded from the walk. Otherwise it begins at
				// the midpoint of its first and last points: (0,0) and (10,20) give (5,10).
				// Decrementing pointIndex makes the loop revisit the first point as a control
				// point.
				if (pointType == 0)
				{
					if ((flags[lastIndex] & 3) == 1)
					{
						startX = endX;
						startY = endY;
						lastIndex--;
					}
					else
					{
						startX = (startX + endX) / 2.0;
						startY = (startY + endY) / 2.0;
						endX = startX;
						endY = startY;
					}
					pointIndex--;
				}
				path.NavigateTemplate(startX, startY);
				while (pointIndex < lastIndex)
				{
					pointIndex++;
					pointType = (byte)(flags[pointIndex] & 3);
					if (pointType == 1)
					{
						path.ListView(points[pointIndex].X, points[pointIndex].Y);
					}
					else
					{
						if (pointType == 0)
						{
							bool reachedOnCurve = false;
							controlX = points[pointIndex].X;
							controlY = points[pointIndex].Y;
							while (pointIndex < lastIndex)
							{
								pointIndex++;
								pointType = (byte)(flags[pointIndex] & 3);
								double nextX = points[pointIndex].X;
								double nextY = points[pointIndex].Y;
								if (pointType == 1)
								{
									path.OrderAssistant(controlX, controlY, nextX, nextY);
									reachedOnCurve = true;
									break;
								}
								if (pointType != 0)
								{
									return false;
								}
								// Two off-curve points in a row imply an on-curve midpoint between
								// them: controls (0,0) and (10,0) give a segment ending at (5,0).
								double middleX = (controlX + nextX) / 2.0;
								double middleY = (controlY + nextY) / 2.0;
								path.OrderAssistant(controlX, controlY, middleX, middleY);
								controlX = nextX;
								controlY = nextY;
							}
							if (reachedOnCurve)
							{
								continue;
							}
							// The contour ended on an off-curve point, so the curve returns to the
							// start point and the closing line is skipped.
							path.OrderAssistant(controlX, controlY, startX, startY);
							closeContour = false;
							break;
						}
						// A cubic needs a type-2 point right after the current one. The third
						// point falls back to the start point when the contour ends first.
						if (pointIndex + 1 > lastIndex || (flags[pointIndex + 1] & 3) != 2)
						{
							return false;
						}
						pointIndex += 2;
						double x1 = points[pointIndex - 2].X;
						double y1 = points[pointIndex - 2].Y;
						double x2 = points[pointIndex - 1].X;
						double y2 = points[pointIndex - 1].Y;
						if (pointIndex <= lastIndex)
						{
							double x3 = points[pointIndex].X;
							double y3 = points[pointIndex].Y;
							path.RegisterBitmap(x1, y1, x2, y2, x3, y3);
						}
						else
						{
							path.RegisterBitmap(x1, y1, x2, y2, startX, startY);
							closeContour = false;
							break;
						}
					}
				}
				if (closeContour)
				{
					path.ListView(startX, startY);
				}
				// The next contour always begins right after this contour's recorded end point,
				// whatever adjustments were made to pointIndex above.
				pointIndex = (int)(endPoints[i] + 1);
			}
			// Runs once, after all contours of the glyph have been added to the path.
			path.ResolveClient();
			path.DisconnectControl();
			return true;
        }
    }
}

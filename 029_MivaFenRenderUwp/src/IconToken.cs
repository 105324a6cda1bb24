/*
 * Reads glyph outlines laid out in the TrueType glyf format from a stream, where glyph n spans
 * cgOffsets[n] to cgOffsets[n+1]. InterpretSimpleGlyph decodes contour ends, flags and delta-coded
 * coordinates, applies an optional matrix, and hands the points to ProcessGlyphPoints.
 * ProcessGlyphPoints emits move, line, quadratic and cubic segments to the path, after which the
 * finished figure is added to the GlyphDefinition. InterpretCompositeGlyph reads component
 * records, combines each component's matrix with the caller's, and recurses into simple or
 * composite components. Every number read goes through the shared dataBuffer scratch array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
	internal class IconToken
	{
		internal IconToken(MemoryTable memoryTable)
		{
			this.memoryTable = memoryTable;
			this.dataBuffer = new byte[32];
		}

		private void InterpretSimpleGlyph(Stream stream, uint[] cgOffsets, int glyphCode, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			// The last offset entry only marks the end of the previous glyph, so a glyph needs a
			// following entry.
			if (glyphCode < 0 || glyphCode >= cgOffsets.Length - 1) {
				return;
			}
			uint start = cgOffsets[glyphCode];
			uint end = cgOffsets[glyphCode + 1];
			// Ten bytes is just the header (a contour count and four bounding-box shorts), so a
			// glyph of that size or smaller has no outline.
			if (end - start <= 10u) {
				return;
			}
			stream.Seek((long)((ulong)cgOffsets[glyphCode]), SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(stream, dataBuffer);
			// Zero or negative counts, which mark composite or empty glyphs, are rejected here,
			// and so is any count above 128.
			if (contourCount <= 0 || contourCount > 128) {
				return;
			}
			// Skips the four bounding-box values.
			PdfNumberReader.ReadShort(stream, dataBuffer);
			PdfNumberReader.ReadShort(stream, dataBuffer);
			PdfNumberReader.ReadShort(stream, dataBuffer);
			PdfNumberReader.ReadShort(stream, dataBuffer);
			PdfPoint[] phantomPoints = new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			int i = 0;
			// Each entry is the index of the last point of one contour.
			ushort[] contourEnds = new ushort[(int)contourCount];
		    i = 0;
			for (; i < contourCount; i++) {
				contourEnds[i] = PdfNumberReader.ReadUShort(stream, dataBuffer);
			}
			int instructionLength = (int)PdfNumberReader.ReadUShort(stream, dataBuffer);
			stream.Seek((long)instructionLength, SeekOrigin.Current);
			// The point count comes from the final contour end. For example, ends {3, 7} give 8
			// points.
			int pointCount = contourEnds[contourEnds.Length - 1] + 1;
			long remaining = stream.Length - stream.Position;
			// A coarse guard: every point needs at least one flag byte.
			if (remaining < (long)pointCount) {
				return;
			}
			// Four extra slots are reserved for the phantom points appended after decoding.
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
		    i = 0;
			// When bit 3 is set, the next byte repeats the flag for that many following points.
			// For example, flag 0x09 with repeat 3 covers four points.
			for (; i < pointCount; i++) {
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[i] = flag;
				points[i] = new PdfPoint();
				if ((flags[i] & 8) == 8) {
					byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);
					while (repeatCount > 0) {
						i++;
						// Repeats that run past pointCount are consumed but dropped.
						if (i < pointCount) {
							flags[i] = flag;
							points[i] = new PdfPoint();
						}
						repeatCount -= 1;
					}
				}
			}
			int delta = 0;
			int coordinate = 0;
		    i = 0;
			// For X, bit 1 means a one-byte delta whose sign comes from bit 4 (set means
			// positive). With bit 1 clear, bit 4 set means delta 0; otherwise a signed short
			// follows. The running sum gives absolute values, so deltas +10 and -3 give X values
			// 10 and 7.
			for (; i < pointCount; i++) {
				delta = 0;
				if ((flags[i] & 2) != 0) {
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 16) == 0) {
						delta = -delta;
					}
				} else if ((flags[i] & 16) == 0) {
					delta = (int)PdfNumberReader.ReadShort(stream, dataBuffer);
				}
				coordinate += delta;
				points[i].X = (double)coordinate;
				// Clearing bits 1 and 4 leaves only the on-curve bit in the low two bits that
				// ProcessGlyphPoints tests. The Y pass reads bits 2 and 5, which this mask keeps.
				flags[i] &= 237;
			}
			delta = 0;
			coordinate = 0;
		    i = 0;
			for (; i < pointCount; i++) {
				delta = 0;
				if ((flags[i] & 4) != 0) {
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 32) == 0) {
						delta = -delta;
					}
				} else if ((flags[i] & 32) == 0) {
					delta = (int)PdfNumberReader.ReadShort(stream, dataBuffer);
				}
				coordinate += delta;
				points[i].Y = (double)coordinate;
				flags[i] &= 237;
			}
			// The phantom points go after the real points, so the contour ends still index only
			// the real ones.
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0) {
				double offsetX = phantomPoints[0].X;
			    i = 0;
				for (; i < pointCount; i++) {
					points[i].X = points[i].X - offsetX;
				}
			}
			// The matrix is applied to every point, phantom points included.
			if (matrix != null) {
				matrix.TransformPoints(points);
			}
			// Any exception while building the path is swallowed, and the glyph then adds no
			// figure.
			try {
				if (ProcessGlyphPoints(contourEnds, points, flags, path)) {
					glyphDefinition.DisconnectActivity.Add(path.PrintIcon());
				}
			} catch {
			}
		}

		/// <summary>
		/// Expects the stream to be positioned just past the contour count, which is how the
		/// recursive call below leaves it.
		/// </summary>
		private void InterpretCompositeGlyph(Stream stream, uint[] cgOffsets, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
		{
			OtfCompositeGlyph otfCompositeGlyph = null;
			ushort componentFlags = 0;
			List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();
			// Skips the composite's bounding box.
			PdfNumberReader.ReadShort(stream, dataBuffer);
			PdfNumberReader.ReadShort(stream, dataBuffer);
			PdfNumberReader.ReadShort(stream, dataBuffer);
			PdfNumberReader.ReadShort(stream, dataBuffer);
			// Reads component records until one lacks bit 5. Bit 0 selects short or signed-byte
			// arguments; bit 3 means one scale, bit 6 separate X and Y scales, and bit 7 a 2x2
			// matrix.
			do {
				otfCompositeGlyph = new OtfCompositeGlyph();
				list.Add(otfCompositeGlyph);
				componentFlags = PdfNumberReader.ReadUShort(stream, dataBuffer);
				otfCompositeGlyph.Flags = componentFlags;
				otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, dataBuffer);
				otfCompositeGlyph.XScale = 1.0;
				otfCompositeGlyph.YScale = 1.0;
				if ((componentFlags & 1) == 1) {
					otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(stream, dataBuffer);
					otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(stream, dataBuffer);
				} else {
					otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}
				if ((componentFlags & 8) == 8) {
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, dataBuffer);
					otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
				} else if ((componentFlags & 64) == 64) {
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, dataBuffer);
					otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, dataBuffer);
				} else if ((componentFlags & 128) == 128 || componentFlags == 4367) {
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, dataBuffer);
					otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, dataBuffer);
					otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, dataBuffer);
					otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, dataBuffer);
				}
			}
			while ((componentFlags & 32) != 0);
			// These values are reset for each component.
			double scaleX = 1.0;
			double scale01 = 0.0;
			double scale10 = 0.0;
			double scaleY = 1.0;
			double offsetX = 0.0;
			double offsetY = 0.0;
		    int glyphIndex;
			int i = 0;
			// All records are read before any component is drawn, because the recursion below
			// seeks the stream elsewhere.
			while (i < list.Count) {
				otfCompositeGlyph = list[i];
				glyphIndex = otfCompositeGlyph.GlyphIndex;
				scaleX = 1.0; scale01 = 0.0; scale10 = 0.0; scaleY = 1.0; offsetX = 0.0; offsetY = 0.0;
				// With bit 1 set, the arguments are offsets; otherwise the offsets stay zero.
				if ((otfCompositeGlyph.Flags & 2) == 2) {
					offsetX = (double)otfCompositeGlyph.Argument1;
					offsetY = (double)otfCompositeGlyph.Argument2;
				}
				if ((otfCompositeGlyph.Flags & 8) == 8 || (otfCompositeGlyph.Flags & 64) == 64) {
					scaleX = otfCompositeGlyph.XScale;
					scaleY = otfCompositeGlyph.YScale;
				}
				// The 2x2 case always takes the arguments as offsets, whether or not bit 1 is set.
				if ((otfCompositeGlyph.Flags & 128) == 128 || otfCompositeGlyph.Flags == 4367) {
					offsetX = (double)otfCompositeGlyph.Argument1;
					offsetY = (double)otfCompositeGlyph.Argument2;
					scaleX = otfCompositeGlyph.XScale;
					scale01 = otfCompositeGlyph.Scale01;
					scale10 = otfCompositeGlyph.Scale10;
					scaleY = otfCompositeGlyph.YScale;
				}
				PdfMatrix pdfMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
				if (matrix != null) {
					// Combines with the parent's matrix so that nested components pick up every
					// enclosing transform.
					pdfMatrix.Multiply(matrix);
				}
				// An index is marked visited only while its own subtree is being drawn. A glyph
				// may therefore repeat across sibling components, but one that refers back to an
				// ancestor is skipped.
				if (glyphIndex >= 0 && glyphIndex < cgOffsets.Length - 1 && !visited.Contains(glyphIndex)) {
					visited.Add(glyphIndex);
					uint start = cgOffsets[glyphIndex];
					uint end = cgOffsets[glyphIndex + 1];
					// The span must be larger than a bare header, and the start must lie inside
					// the stream.
					if (end > start + 10u && (ulong)start < (ulong)stream.Length) {
						stream.Seek((long)((ulong)cgOffsets[glyphIndex]), SeekOrigin.Begin);
						short contourCount = PdfNumberReader.ReadShort(stream, dataBuffer);
						if (contourCount > 0) {
							stream.Seek(-2L, SeekOrigin.Current);
							// Each simple component is built as its own figure on a path that has
							// just had Unregister called on it.
							path.Unregister();
							InterpretSimpleGlyph(stream, cgOffsets, glyphIndex, glyphDefinition, pdfMatrix, path);
						} else {
							InterpretCompositeGlyph(stream, cgOffsets, glyphDefinition, pdfMatrix, path, visited);
						}
					}
					visited.Remove(glyphIndex);
				}
				i++;
			}
		}

		/// <summary>
		/// Walks each contour using the low two flag bits: 1 is an on-curve point, 0 a quadratic
		/// control point, and 2 a cubic control point. It returns false on a layout it cannot
		/// handle, and segments already emitted stay on the path.
		/// </summary>
		private bool ProcessGlyphPoints(ushort[] contourEnds, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			int current = 0;
			int last;
			for (int j = 0; j < contourEnds.Length; j++) {
				bool closeWithLine = true;
				last = (int)contourEnds[j];
				double startX = points[current].X;
				double startY = points[current].Y;
				double endX = points[last].X;
				double endY = points[last].Y;
				double controlX = startX;
				double controlY = startY;
				byte pointType = (byte)(flags[current] & 3);
				// A contour may not start on a cubic control point.
				if (pointType == 2) {
					return false;
				}
				// For an off-curve start, if the last point is on-curve the contour starts there
				// and the last point is left out of the walk. Otherwise the start is the midpoint:
				// first (0,0) and last (10,0) start at (5,0). current-- makes the loop revisit the
				// first point as a control point.
				if (pointType == 0) {
					if ((flags[last] & 3) == 1) {
						startX = endX;
						startY = endY;
						last--;
					} else {
						startX = (startX + endX) / 2.0;
						startY = (startY + endY) / 2.0;
						endX = startX;
						endY = startY;
					}
					current--;
				}
				path.BatchBuildComponent(startX, startY);
				while (current < last) {
					current++;
					pointType = (byte)(flags[current] & 3);
					if (pointType == 1) {
						path.ShowStub(points[current].X, points[current].Y);
						continue;
					}
					// Two off-curve points in a row imply an on-curve midpoint between them.
					// Controls (0,0) then (10,10) give a curve ending at (5,5).
					if (pointType == 0) {
						bool reachedOnCurve = false;
						controlX = points[current].X;
						controlY = points[current].Y;
						while (current < last) {
							current++;
							pointType = (byte)(flags[current] & 3);
							double x = points[current].X;
							double y = points[current].Y;
							if (pointType == 1) {
								path.OpenProcess(controlX, controlY, x, y);
								reachedOnCurve = true;
								break;
							}
							if (pointType != 0) {
								return false;
							}
							double x2 = (controlX + x) / 2.0;
							double y2 = (controlY + y) / 2.0;
							path.OpenProcess(controlX, controlY, x2, y2);
							controlX = x;
							controlY = y;
						}
						// If the contour ends on a pending control point, the curve returns to the
						// start and no closing line is needed.
						if (!reachedOnCurve) {
							path.OpenProcess(controlX, controlY, startX, startY);
							closeWithLine = false;
							break;
						}
					} else {
						// A cubic needs two control points marked 2, followed by an endpoint or,
						// at the contour's end, the start point.
						if (current + 1 > last || (flags[current + 1] & 3) != 2) {
							return false;
						}
						current += 2;
						double x3 = points[current - 2].X;
						double y3 = points[current - 2].Y;
						double x4 = points[current - 1].X;
						double y4 = points[current - 1].Y;
						if (current <= last) {
							double x5 = points[current].X;
							double y5 = points[current].Y;
							path.CleanSolution(x3, y3, x4, y4, x5, y5);
							continue;
						}
						path.CleanSolution(x3, y3, x4, y4, startX, startY);
						closeWithLine = false;
						break;
					}
				}
				if (closeWithLine) {
					path.ShowStub(startX, startY);
				}
				// Resets to the next contour's first index, undoing the adjustments made for an
				// off-curve start.
				current = (int)contourEnds[j] + 1;
			}
			// Runs only once every contour has been emitted.
			path.RebuildResource();
			path.PrintDrive();
			return true;
		}

		private MemoryTable memoryTable;

		private byte[] dataBuffer;
	}
}

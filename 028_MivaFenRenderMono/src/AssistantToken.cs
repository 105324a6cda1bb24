/*
 * Turns TrueType glyf outlines read from a stream into segments on an ExtensibleGraphicPath. A
 * table of glyph offsets locates each glyph. Simple glyphs are decoded into points and flags,
 * transformed by an optional matrix and passed to BuildOutline, which emits move, line, quadratic
 * and cubic segments; a successful path is then added to the glyph definition. Composite glyphs
 * first read all their component records, then recurse into each component with a combined matrix.
 * The recursion shares one path, one scratch buffer and a set of the glyph indices on the current
 * chain.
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
	internal class AssistantToken
	{
		private byte[] buffer;

		private StubContext font;

		internal AssistantToken(StubContext font)
		{
			this.font = font;
			this.buffer = new byte[32];
		}

		/// <summary>
		/// Decodes one simple glyph and adds its outline to glyph. It returns without error for an
		/// index out of range, a glyph of 10 bytes or fewer, or a contour count outside 1 to 128,
		/// so bad data simply draws nothing.
		/// </summary>
		private void ReadSimpleGlyph(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			// The index must leave room for the next offset, because a glyph's length is the gap
			// between neighbouring entries: with 5 offsets, the valid indices are 0 to 3.
			if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
			{
				return;
			}
			uint offset = glyphOffsets[glyphIndex];
			// Ten bytes is the header alone (the contour count plus four bounding-box shorts), so
			// a glyph this short has no points to draw.
			if (glyphOffsets[glyphIndex + 1] - offset <= 10U)
			{
				return;
			}
			stream.Seek((long)((ulong)glyphOffsets[glyphIndex]), SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			// Four zero phantom points are appended after the real points so that the matrix moves
			// them as well. Contour ends never reach them, so BuildOutline ignores them.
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
			int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
			stream.Seek((long)instructionLength, SeekOrigin.Current);
			// The point count is the last contour end plus one: ends {3, 7} give 8 points.
			int pointCount = (int)(endPoints[endPoints.Length - 1] + 1);
			if (stream.Length - stream.Position < (long)pointCount)
			{
				return;
			}
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			i = 0;
			while (i < pointCount)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[i] = flag;
				points[i] = new PdfPoint();
				// Flag bit 8 means the next byte is a repeat count, so flag F with count 3 fills
				// four entries. The inner bound check keeps a count that runs past the last point
				// from writing out of range.
				if ((flags[i] & 8) == 8)
				{
					for (byte repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > 0; repeat -= 1)
					{
						i++;
						if (i < pointCount)
						{
							flags[i] = flag;
							points[i] = new PdfPoint();
						}
					}
				}
				i++;
			}
			int delta = 0;
			int coordinate = 0;
			i = 0;
			while (i < pointCount)
			{
				delta = 0;
				// For x, bit 2 means one unsigned byte, which is positive when bit 16 is set.
				// Without bit 2, bit 16 repeats the previous x, and otherwise a signed 16-bit
				// delta follows. Deltas accumulate, so 100 then -20 gives x values 100 and 80.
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
				// Clears bits 2 and 16 after use so they cannot leak into the low two bits that
				// BuildOutline reads as the point type.
				flags[i] = (byte)(flags[i] & -19);
				i++;
			}
			delta = 0;
			coordinate = 0;
			i = 0;
			while (i < pointCount)
			{
				delta = 0;
				// Y uses the same rules with bits 4 and 32. It is read in a second pass because
				// the format stores every x before any y.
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
				flags[i] = (byte)(flags[i] & -19);
				i++;
			}
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double shiftX = phantomPoints[0].X;
				i = 0;
				while (i < pointCount)
				{
					points[i].X = points[i].X - shiftX;
					i++;
				}
			}
			if (matrix != null)
			{
				// Transforms the points in place, phantom points included; components of a
				// composite arrive here with their combined matrix.
				matrix.TransformPoints(points);
			}
			// Any exception during building is swallowed, which leaves the glyph with whatever
			// outlines were added earlier.
			try
			{
				if (this.BuildOutline(endPoints, points, flags, path))
				{
					glyph.FindBuilder.Add(path.UpdateDirectory());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Expects the stream just past the contour count, at the bounding box. Every component
		/// record is read before any recursion, because descending into a component seeks the
		/// stream elsewhere.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
		{
			OtfCompositeGlyph component = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			// Component records repeat while bit 32 is set. Bit 1 selects 16-bit arguments over
			// signed bytes, and bits 8, 64 and 128 select one F2Dot14 scale, separate x and y
			// scales, or a full 2x2 matrix.
			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				flags = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.Flags = flags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1.0;
				component.YScale = 1.0;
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
			}
			while ((flags & 32) != 0);
			// Matrix values are declared outside the loop and reset for each component, so a
			// component with no transform flags uses the identity.
			double m11 = 1.0;
			double m12 = 0.0;
			double m21 = 0.0;
			double m22 = 1.0;
			double dx = 0.0;
			double dy = 0.0;
			int i = 0;
			while (i < components.Count)
			{
				component = components[i];
				int glyphIndex = component.GlyphIndex;
				m11 = 1.0;
				m12 = 0.0;
				m21 = 0.0;
				m22 = 1.0;
				dx = 0.0;
				dy = 0.0;
				// The arguments become offsets only with bit 2; otherwise dx and dy stay zero.
				if ((component.Flags & 2) == 2)
				{
					dx = (double)component.Argument1;
					dy = (double)component.Argument2;
				}
				if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
				{
					m11 = component.XScale;
					m22 = component.YScale;
				}
				// The 2x2 branch always takes the arguments as offsets, whatever bit 2 says, and
				// it overrides the scales set above.
				if ((component.Flags & 128) == 128 || component.Flags == 4367)
				{
					dx = (double)component.Argument1;
					dy = (double)component.Argument2;
					m11 = component.XScale;
					m12 = component.Scale01;
					m21 = component.Scale10;
					m22 = component.YScale;
				}
				PdfMatrix componentMatrix = new PdfMatrix(m11, m12, m21, m22, dx, dy);
				if (matrix != null)
				{
					componentMatrix.Multiply(matrix);
				}
				// visitedGlyphs holds the indices on the current descent: each is added before
				// recursing and removed after. A glyph may therefore appear in several sibling
				// components, but a reference back to an ancestor, as in A to B to A, is skipped.
				if (glyphIndex >= 0 && glyphIndex < glyphOffsets.Length - 1 && !visitedGlyphs.Contains(glyphIndex))
				{
					visitedGlyphs.Add(glyphIndex);
					uint offset = glyphOffsets[glyphIndex];
					if (glyphOffsets[glyphIndex + 1] > offset + 10U && (ulong)offset < (ulong)stream.Length)
					{
						stream.Seek((long)((ulong)glyphOffsets[glyphIndex]), SeekOrigin.Begin);
						// A positive contour count marks a simple glyph: the stream steps back
						// over the count and the shared path starts a new directory. A zero or
						// negative count is parsed as another composite from the current position.
						if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
						{
							stream.Seek(-2L, SeekOrigin.Current);
							path.EnableDirectory();
							this.ReadSimpleGlyph(stream, glyphOffsets, glyphIndex, glyph, componentMatrix, path);
						}
						else
						{
							this.ReadCompositeGlyph(stream, glyphOffsets, glyph, componentMatrix, path, visitedGlyphs);
						}
					}
					visitedGlyphs.Remove(glyphIndex);
				}
				i++;
			}
		}

		/// <summary>
		/// Emits one subpath per contour. The low two flag bits give the point type: 1 is on-curve,
		/// 0 is a quadratic control, and any other value is a cubic control that must be followed
		/// by a type-2 point. Returns false on a sequence it cannot draw, leaving the segments
		/// already emitted; indices past the arrays throw, and ReadSimpleGlyph's catch absorbs
		/// that.
		/// </summary>
		private bool BuildOutline(ushort[] contourEnds, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			int pointIndex = 0;
			int i = 0;
			while (i < contourEnds.Length)
			{
				bool closeContour = true;
				int lastIndex = (int)contourEnds[i];
				double startX = points[pointIndex].X;
				double startY = points[pointIndex].Y;
				double endX = points[lastIndex].X;
				double endY = points[lastIndex].Y;
				double controlX = startX;
				double controlY = startY;
				byte pointType = (byte)(flags[pointIndex] & 3);
				if (pointType == 2)
				{
					return false;
				}
				// When the contour starts off-curve and the last point is on-curve, it starts at
				// the last point and drops that point from the walk. Otherwise it starts midway
				// between the first and last points: (0,0) and (10,0) give (5,0). Stepping
				// pointIndex back makes the first increment revisit the first point as a control.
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
				path.UpdateNetwork(startX, startY);
				while (pointIndex < lastIndex)
				{
					pointIndex++;
					pointType = (byte)(flags[pointIndex] & 3);
					if (pointType == 1)
					{
						path.FormatSymbol(points[pointIndex].X, points[pointIndex].Y);
					}
					else
					{
						// A cubic takes this point and the next as controls and the following
						// point as its end. If the end runs past the contour, the curve returns to
						// the start and the closing line is skipped.
						if (pointType != 0)
						{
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
								path.CleanIcon(x1, y1, x2, y2, x3, y3);
								continue;
							}
							path.CleanIcon(x1, y1, x2, y2, startX, startY);
							closeContour = false;
							break;
						}
						else
						{
							// Two off-curve points in a row imply an on-curve midpoint between
							// them. Controls (0,0) then (10,10) give a curve ending at (5,5), and
							// (10,10) becomes the next control. A run that reaches the contour end
							// curves back to the start.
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
									path.DisconnectPartition(controlX, controlY, nextX, nextY);
									reachedOnCurve = true;
									break;
								}
								if (pointType != 0)
								{
									return false;
								}
								double midX = (controlX + nextX) / 2.0;
								double midY = (controlY + nextY) / 2.0;
								path.DisconnectPartition(controlX, controlY, midX, midY);
								controlX = nextX;
								controlY = nextY;
							}
							if (reachedOnCurve)
							{
								continue;
							}
							path.DisconnectPartition(controlX, controlY, startX, startY);
							closeContour = false;
							break;
						}
					}
				}
				if (closeContour)
				{
					path.FormatSymbol(startX, startY);
				}
				// Resets from the contour end itself, since the walk may have stopped early or
				// shortened lastIndex.
				pointIndex = (int)(contourEnds[i] + 1);
				i++;
			}
			path.CloneView();
			path.DeleteActivator();
			return true;
		}
	}
}

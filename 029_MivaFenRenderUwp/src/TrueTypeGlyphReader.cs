/*
 * Turns one TrueType glyph into vector paths. ReadGlyph finds the glyph's byte range from the
 * 'loca' offsets and the 'glyf' data, then sends it to ReadSimpleGlyph or ReadCompositeGlyph
 * according to its contour count. Simple outlines are decoded into points and on/off-curve flags,
 * scaled by 1 / unitsPerEm, and turned into path operators by BuildGlyphPath. Each outline that
 * builds adds one path to the GlyphDefinition. Composite glyphs read their component records,
 * combine each component's transform with the parent's and recurse, while a set of glyph indices
 * on the current chain stops cycles. The caller's ExtensibleGraphicPath and a 32-byte buffer are
 * scratch space shared by all these calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
	internal class TrueTypeGlyphReader
	{
		/// <summary>
		/// Scratch bytes passed to each PdfNumberReader call that takes a buffer, so one reader
		/// instance shares it across all its reads.
		/// </summary>
		private byte[] buffer;

		private TrueTypeFontProgram fontProgram;

		internal TrueTypeGlyphReader(TrueTypeFontProgram fontProgram)
		{
			this.fontProgram = fontProgram;
			this.buffer = new byte[32];
		}

		/// <summary>
		/// Builds the outline of one glyph from the font's 'glyf' table, scaled from font units to
		/// text space (1 / unitsPerEm). A missing glyph gives a definition without paths.
		/// </summary>
		internal GlyphDefinition ReadGlyph(int glyphIndex, bool embedded, double width, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			OtfFont font = fontProgram.Font;
			OtfTable head = font.GetFontTable(0x68656164); // head
			OtfTable loca = font.GetFontTable(0x6C6F6361); // loca
			OtfTable glyf = font.GetFontTable(0x676C7966); // glyf
			if (glyphIndex < 0 || head == null || loca == null || glyf == null)
			{
				return glyph;
			}

			// indexToLocFormat is the int16 at byte 50 of 'head': 0 stores offsets / 2 in 16 bits,
			// 1 stores them in 32 bits.
			byte[] headData = head.TableData;
			byte[] locaData = loca.TableData;
			// A 'head' shorter than 52 bytes is treated as the short format.
			bool longOffsets = headData.Length > 51 && ((headData[50] << 8) | headData[51]) != 0;
			// 'loca' has one entry more than there are glyphs, so glyph i spans offsets[i] up to
			// offsets[i + 1].
			uint[] glyphOffsets = new uint[longOffsets ? locaData.Length / 4 : locaData.Length / 2];
			for (int i = 0; i < glyphOffsets.Length; i++)
			{
				// Values are big-endian. In the short format, bytes 00 0A give 10 * 2 = 20.
				glyphOffsets[i] = longOffsets
					? (uint)((locaData[4 * i] << 24) | (locaData[4 * i + 1] << 16) | (locaData[4 * i + 2] << 8) | locaData[4 * i + 3])
					: (uint)(((locaData[2 * i] << 8) | locaData[2 * i + 1]) * 2);
			}
			// A glyph must be longer than its 10-byte header (contour count and bounding box) to
			// hold any outline. Equal neighbouring offsets mark an empty glyph.
			if (glyphIndex >= glyphOffsets.Length - 1 || glyphOffsets[glyphIndex + 1] <= glyphOffsets[glyphIndex] + 10)
			{
				return glyph;
			}

			// For example, with unitsPerEm 2048 a point at x = 1024 font units ends up at 0.5.
			PdfMatrix matrix = new PdfMatrix(1d / fontProgram.UnitsPerEm, 0, 0, 1d / fontProgram.UnitsPerEm, 0, 0);
			using (MemoryStream stream = new MemoryStream(glyf.TableData))
			{
				// Same dispatch as for the components in ReadCompositeGlyph.
				stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
				path.Clear();
				// A positive contour count means a simple outline. Zero or a negative count goes
				// to the composite reader, which continues right after the count just read.
				// ReadSimpleGlyph seeks back to the glyph start itself.
				if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
				{
					ReadSimpleGlyph(stream, glyphOffsets, glyphIndex, glyph, matrix, path);
				}
				else
				{
					ReadCompositeGlyph(stream, glyphOffsets, glyph, matrix, path, new HashSet<int> { glyphIndex });
				}
			}
			return glyph;
		}

		/// <summary>
		/// It returns without adding anything on malformed data: a contour count outside 1..128,
		/// decreasing end points, or fewer remaining bytes than points.
		/// </summary>
		private void ReadSimpleGlyph(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
			{
				return;
			}
			uint offset = glyphOffsets[glyphIndex];
			if (glyphOffsets[glyphIndex + 1] - offset <= 10)
			{
				return;
			}
			stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}
			short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
			// yMax is read only to step past it.
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfPoint[] phantomPoints = new PdfPoint[4]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			int index = 0;
			ushort[] endPoints = new ushort[contourCount];
			for (index = 0; index < contourCount; index++)
			{
				endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
				if (index > 0 && endPoints[index] < endPoints[index - 1])
				{
					return;
				}
			}
			int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
			stream.Seek(instructionLength, SeekOrigin.Current);
			// The last end point is the highest point index. For example, end points 3 and 9 give
			// 10 points in two contours.
			int pointCount = endPoints[endPoints.Length - 1] + 1;
			if (stream.Length - stream.Position < pointCount)
			{
				return;
			}
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			for (index = 0; index < pointCount; index++)
			{
				byte flag = (flags[index] = (byte)PdfNumberReader.ReadByte(stream));
				points[index] = new PdfPoint();
				// Bit 8 means the next byte says how many following points reuse this flag, so
				// flag 0x09 with count 2 covers three points. The index < pointCount guard keeps a
				// count that is too large from writing past the points.
				if ((flags[index] & 8) != 8)
				{
					continue;
				}
				byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);
				while (repeatCount > 0)
				{
					index++;
					if (index < pointCount)
					{
						flags[index] = flag;
						points[index] = new PdfPoint();
					}
					repeatCount = (byte)(repeatCount - 1);
				}
			}
			int delta = 0;
			int coordinate = 0;
			for (index = 0; index < pointCount; index++)
			{
				delta = 0;
				// With bit 2 set, one unsigned byte follows and bit 0x10 gives its sign: 0x12 with
				// byte 5 is +5, and 0x02 with byte 5 is -5. Without bit 2, a set bit 0x10 means no
				// change; otherwise a signed 16-bit delta follows. Coordinates accumulate from 0.
				if ((flags[index] & 2) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[index] & 0x10) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[index] & 0x10) == 0)
				{
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[index].X = coordinate;
				// Masking with 0xED clears bits 0x02 and 0x10. After this, flags & 3 is only 0
				// (off-curve) or 1 (on-curve), which BuildGlyphPath treats as quadratic point
				// types.
				flags[index] = (byte)(flags[index] & 0xFFFFFFED);
			}
			delta = 0;
			coordinate = 0;
			for (index = 0; index < pointCount; index++)
			{
				delta = 0;
				// Y uses the same scheme with bits 4 and 0x20.
				if ((flags[index] & 4) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[index] & 0x20) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[index] & 0x20) == 0)
				{
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[index].Y = coordinate;
				flags[index] = (byte)(flags[index] & 0xFFFFFFED);
			}
			// Four extra points follow the outline points and are transformed with them.
			// BuildGlyphPath only reaches indices up to the last end point, so they never enter
			// the path.
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double shift = phantomPoints[0].X;
				for (index = 0; index < pointCount; index++)
				{
					points[index].X -= shift;
				}
			}
			if (matrix != null)
			{
				matrix.TransformPoints(points);
			}
			// An exception while building drops only this outline, and the glyph keeps the paths
			// it already has.
			try
			{
				if (this.BuildGlyphPath(endPoints, points, flags, path))
				{
					glyph.Paths.Add(path.ToGraphicPath());
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Expects the stream just past the contour count. All component records are read before
		/// any child is rendered, because rendering a child seeks the stream elsewhere.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
		{
			OtfCompositeGlyph component = null;
			ushort componentFlags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
			short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				componentFlags = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.Flags = componentFlags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1.0;
				component.YScale = 1.0;
				// Bit 1 selects 16-bit arguments over signed bytes.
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
				// Bit 8 gives one F2Dot14 scale for both axes, 0x40 gives separate x and y scales,
				// and 0x80 gives a full 2x2 matrix.
				if ((componentFlags & 8) == 8)
				{
					component.XScale = (component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer));
				}
				else if ((componentFlags & 0x40) == 64)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((componentFlags & 0x80) == 128 || componentFlags == 4367)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			}
			while ((componentFlags & 0x20) != 0);
			for (int i = 0; i < components.Count; i++)
			{
				component = components[i];
				int childIndex = component.GlyphIndex;
				double scaleX = 1.0;
				double scale01 = 0.0;
				double scale10 = 0.0;
				double scaleY = 1.0;
				double offsetX = 0.0;
				double offsetY = 0.0;
				// The arguments count as an x/y offset only when bit 2 is set; otherwise the
				// offset stays 0.
				if ((component.Flags & 2) == 2)
				{
					offsetX = component.Argument1;
					offsetY = component.Argument2;
				}
				if ((component.Flags & 8) == 8 || (component.Flags & 0x40) == 64)
				{
					scaleX = component.XScale;
					scaleY = component.YScale;
				}
				if ((component.Flags & 0x80) == 128 || component.Flags == 4367)
				{
					offsetX = component.Argument1;
					offsetY = component.Argument2;
					scaleX = component.XScale;
					scale01 = component.Scale01;
					scale10 = component.Scale10;
					scaleY = component.YScale;
				}
				PdfMatrix componentMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
				// Combining with the parent matrix passes every enclosing transform and the 1 /
				// unitsPerEm scale down to nested children.
				if (matrix != null)
				{
					componentMatrix.Multiply(matrix);
				}
				if (childIndex >= 0 && childIndex < glyphOffsets.Length - 1)
				{
					// An index is added before recursing and removed afterwards. A glyph may
					// therefore repeat among siblings, but a cycle such as A -> B -> A stops at
					// the second A.
					if (!visitedGlyphs.Contains(childIndex))
					{
						visitedGlyphs.Add(childIndex);
						uint childOffset = glyphOffsets[childIndex];
						if (glyphOffsets[childIndex + 1] > childOffset + 10)
						{
							if (childOffset < stream.Length)
							{
								stream.Seek(glyphOffsets[childIndex], SeekOrigin.Begin);
								// Each simple child starts from a cleared path and adds its own
								// path to the glyph.
								if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
								{
									stream.Seek(-2L, SeekOrigin.Current);
									path.Clear();
									ReadSimpleGlyph(stream, glyphOffsets, childIndex, glyph, componentMatrix, path);
								}
								else
								{
									ReadCompositeGlyph(stream, glyphOffsets, glyph, componentMatrix, path, visitedGlyphs);
								}
							}
						}
						visitedGlyphs.Remove(childIndex);
					}
				}
			}
		}

		/// <summary>
		/// flags &amp; 3 marks a point as on-curve (1), quadratic control (0) or cubic control (2).
		/// It returns false, leaving the path partly built, when a contour starts on a cubic
		/// control or the point types don't form a valid sequence.
		/// </summary>
		private bool BuildGlyphPath(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			int index = 0;
			for (int contour = 0; contour < endPoints.Length; contour++)
			{
				bool closeToStart = true;
				int last = endPoints[contour];
				double startX = points[index].X;
				double startY = points[index].Y;
				double endX = points[last].X;
				double endY = points[last].Y;
				byte pointType = (byte)(flags[index] & 3);
				if (pointType == 2)
				{
					return false;
				}
				// A contour that starts off-curve begins at its last point if that point is
				// on-curve, and then that point is not visited again. Otherwise it begins at the
				// midpoint of the first and last points, so (0,0) and (10,0) give (5,0). Stepping
				// index back makes the loop read the first point as a control.
				if (pointType == 0)
				{
					if ((flags[last] & 3) == 1)
					{
						startX = endX;
						startY = endY;
						last--;
					}
					else
					{
						startX = (startX + endX) / 2.0;
						startY = (startY + endY) / 2.0;
					}
					index--;
				}
				path.MoveTo(startX, startY);
				while (index < last)
				{
					index++;
					pointType = (byte)(flags[index] & 3);
					if (pointType == 1)
					{
						path.LineTo(points[index].X, points[index].Y);
						continue;
					}
					// Consecutive off-curve points imply an on-curve midpoint between them.
					// Controls (0,10) and (10,10) followed by on-curve (10,0) give curves to
					// (5,10) and then to (10,0).
					if (pointType == 0)
					{
						bool reachedOnCurve = false;
						double controlX = points[index].X;
						double controlY = points[index].Y;
						while (index < last)
						{
							index++;
							pointType = (byte)(flags[index] & 3);
							double nextX = points[index].X;
							double nextY = points[index].Y;
							if (pointType == 1)
							{
								path.QuadraticCurveTo(controlX, controlY, nextX, nextY);
								reachedOnCurve = true;
								break;
							}
							if (pointType != 0)
							{
								return false;
							}
							double middleX = (controlX + nextX) / 2.0;
							double middleY = (controlY + nextY) / 2.0;
							path.QuadraticCurveTo(controlX, controlY, middleX, middleY);
							controlX = nextX;
							controlY = nextY;
						}
						if (reachedOnCurve)
						{
							continue;
						}
						// Off-curve points that run to the end of the contour close with a curve
						// back to the start, so the straight closing line is skipped.
						path.QuadraticCurveTo(controlX, controlY, startX, startY);
						closeToStart = false;
						break;
					}
					// A cubic segment needs two control points in a row. Its target is the next
					// point, or the start when the contour ends.
					if (index + 1 > last || (flags[index + 1] & 3) != 2)
					{
						return false;
					}
					index += 2;
					double control1X = points[index - 2].X;
					double control1Y = points[index - 2].Y;
					double control2X = points[index - 1].X;
					double control2Y = points[index - 1].Y;
					if (index <= last)
					{
						double targetX = points[index].X;
						double targetY = points[index].Y;
						path.CurveTo(control1X, control1Y, control2X, control2Y, targetX, targetY);
					}
					else
					{
						path.CurveTo(control1X, control1Y, control2X, control2Y, startX, startY);
						closeToStart = false;
						break;
					}
				}
				if (closeToStart)
				{
					path.LineTo(startX, startY);
				}
				// The next contour begins after this contour's real last point, even if last was
				// lowered above.
				index = endPoints[contour] + 1;
			}
			// ClosePath is issued once, after all contours.
			path.ClosePath();
			path.RemoveFirstOperator();
			return true;
		}
	}
}

/*
 * Converts TrueType-style outline records, located through a table of byte offsets into a glyph
 * data stream, into GraphicPath objects appended to a GlyphDefinition's ToggleOptions.
 * ReadCompositeGlyph reads every component record, builds each component's matrix on top of the
 * caller's, then seeks to that component and either hands it to ReadSimpleGlyph or recurses.
 * ReadSimpleGlyph decodes flags and delta-encoded coordinates, applies the matrix and passes
 * contours, points and flags to BuildGlyphPath. ReadCompositeGlyph expects the stream to sit just
 * past the contour count, while ReadSimpleGlyph seeks on its own. Every numeric read shares one
 * scratch buffer, and a set of glyph indexes guards the composite recursion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Services;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PathConverter
	{
		/// <summary>
		/// Scratch bytes handed to every PdfNumberReader call on this instance, so reads share one
		/// buffer instead of allocating.
		/// </summary>
		private byte[] numberBuffer;
		private StreamResolver imageResolver; 
		/// <summary>
		/// Glyph indexes whose composite expansion is still on the call stack; a glyph that refers
		/// back to one of them is skipped instead of recursing forever.
		/// </summary>
		private HashSet<int> activeComponents;

		internal PathConverter(StreamResolver imageResolver)
		{
			this.imageResolver = imageResolver; 
			numberBuffer = new byte[32];
			activeComponents = new HashSet<int>();
		}

		private void ReadSimpleGlyph(Stream glyfStream, uint[] locaTable, int glyphIndex, GlyphDefinition glyphDef, PdfMatrix transformMatrix)
		{
			// Index + 1 must also be valid, because the glyph's length is the gap to the next
			// offset.
			if (glyphIndex < 0 || glyphIndex >= locaTable.Length - 1)
				return;

			uint glyphOffset = locaTable[glyphIndex]; 
			uint nextGlyphOffset = locaTable[glyphIndex + 1];

			// Ten bytes is the header alone (contour count plus four bound shorts), so a gap of 10
			// or less holds no outline and nothing is added.
			if ((nextGlyphOffset - glyphOffset) <= 10)
				return;

			glyfStream.Seek(locaTable[glyphIndex], SeekOrigin.Begin);

			Int16 numberOfContours = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
			// Zero or negative counts are not simple outlines, and counts above 128 are treated as
			// bad data.
			if (numberOfContours <= 0 || numberOfContours > 128)
				return;

			Int16 xMin = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
			Int16 yMin = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
			Int16 xMax = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
			Int16 yMax = PdfNumberReader.ReadShort(glyfStream, numberBuffer);

			PdfPoint[] boundingBoxPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			int index = 0;
			UInt16[] endPtsOfContours = new UInt16[numberOfContours];
			for (index = 0; index < numberOfContours; index++)
			{
				endPtsOfContours[index] = PdfNumberReader.ReadUShort(glyfStream, numberBuffer);
				// Contour end indexes must not decrease; otherwise the point count derived from
				// the last one would be wrong.
				if (index > 0 && endPtsOfContours[index] < endPtsOfContours[index - 1])
					return;
			}

			UInt16 instructionLength = PdfNumberReader.ReadUShort(glyfStream, numberBuffer);
			// Hinting instructions are skipped by seeking past their length.
			Int64 instructions = glyfStream.Seek(instructionLength, SeekOrigin.Current);

			//Calculate number of coordinates (points) 
			int pointCount = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

			//Make sure there is still enough to read 
			if (glyfStream.Length - glyfStream.Position < pointCount)
				return;

			// Four extra slots hold boundingBoxPoints after the outline, so the shift and the
			// transform apply to them as well.
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			for (index = 0; index < pointCount; index++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(glyfStream);
				flags[index] = flag;
				points[index] = new PdfPoint();
				// Flag bit 8 means the next byte is a repeat count: e.g. flag 0x09 followed by 3
				// fills this and the next three points with 0x09. Repeats past pointCount are
				// dropped.
				if ((flags[index] & 8) == 8)
				{
					for (byte repeatCount = (byte)PdfNumberReader.ReadByte(glyfStream); repeatCount > 0; repeatCount--)
					{
						index++;
						if (index < pointCount)
						{
							flags[index] = flag;
							points[index] = new PdfPoint();
						}
					}
				}
			}


			int dx = 0;
			int cumulativeX = 0;
			// Bit 2 means a one-byte delta whose sign comes from bit 16 (set is positive); without
			// bit 2, bit 16 means the delta is 0, and neither bit means a signed 16-bit delta.
			// E.g. flags 0x12 with byte 5 gives +5, 0x02 with byte 5 gives -5.
			for (index = 0; index < pointCount; index++)
			{
				dx = 0;
				if ((flags[index] & 2) != 0)
				{
					dx = PdfNumberReader.ReadByte(glyfStream);
					if ((flags[index] & 16) == 0)
					{
						dx = -dx;
					}
				}
				else if ((flags[index] & 16) == 0)
				{
					dx = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
				}
				cumulativeX += dx;
				points[index].X = cumulativeX;
				// Clearing bits 2 and 16 leaves bit 1 as the only low-two-bit flag BuildGlyphPath
				// reads; bits 4 and 32 stay for the Y pass.
				flags[index] = (byte)(flags[index] & (~18));
			}

			int dy = 0;
			int cumulativeY = 0;
			// Same decoding as X, using bit 4 for the short form and bit 32 for sign or repeat.
			for (index = 0; index < pointCount; index++)
			{
				dy = 0;
				if ((flags[index] & 4) != 0)
				{
					dy = PdfNumberReader.ReadByte(glyfStream);
					if ((flags[index] & 32) == 0)
					{
						dy = -dy;
					}
				}
				else if ((flags[index] & 32) == 0)
				{
					dy = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
				}
				cumulativeY += dy;
				points[index].Y = cumulativeY;
				flags[index] = (byte)(flags[index] & (~18));
			}

			Array.Copy(boundingBoxPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (boundingBoxPoints[0].X != 0)
			{
				double xShift = boundingBoxPoints[0].X;
				index = 0;
				for (; index < pointCount; index++)
				{
					points[index].X = points[index].X - xShift;
				}
			}

			if (transformMatrix != null)
				transformMatrix.TransformPoints(points);

			// Any exception from building or adding the path is swallowed, leaving the glyph
			// without that outline.
			try
			{
				GraphicPath path = BuildGlyphPath(endPtsOfContours, points, flags);
				glyphDef.ToggleOptions.Add(path);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the four bound shorts first, so the stream must already be past the contour count.
		/// </summary>
		private void ReadCompositeGlyph(Stream glyfStream, uint[] locaTable, GlyphDefinition glyphDef, PdfMatrix transformMatrix)
		{
			OtfCompositeGlyph compglyph = null;
			UInt16 flags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

			short xMin = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
			short yMin = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
			PdfNumberReader.ReadShort(glyfStream, numberBuffer);
			PdfNumberReader.ReadShort(glyfStream, numberBuffer);

			// All component records are read before any is drawn, because drawing a component
			// seeks the stream elsewhere.
			do
			{
				compglyph = new OtfCompositeGlyph();
				components.Add(compglyph);
				flags = PdfNumberReader.ReadUShort(glyfStream, numberBuffer);
				compglyph.Flags = flags;
				compglyph.GlyphIndex = PdfNumberReader.ReadUShort(glyfStream, numberBuffer);
				compglyph.XScale = 1.0;
				compglyph.YScale = 1.0;
				// Bit 1 selects 16-bit arguments; otherwise each argument is one signed byte.
				if ((flags & 1) == 1)
				{
					compglyph.Argument1 = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
					compglyph.Argument2 = PdfNumberReader.ReadShort(glyfStream, numberBuffer);
				}
				else
				{
					compglyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(glyfStream);
					compglyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(glyfStream);
				}
				// Bit 8 gives one uniform scale, bit 64 separate X and Y scales, bit 128 a full
				// 2x2 matrix.
				if ((flags & 8) == 8)
				{
					compglyph.XScale = PdfNumberReader.ReadF2Dot14(glyfStream, numberBuffer);
					compglyph.YScale = compglyph.XScale;
				}
				else if ((flags & 64) == 64)
				{
					compglyph.XScale = PdfNumberReader.ReadF2Dot14(glyfStream, numberBuffer);
					compglyph.YScale = PdfNumberReader.ReadF2Dot14(glyfStream, numberBuffer);
				}
				else if ((flags & 128) == 128 || flags == 0x110F)
				{
					compglyph.XScale = PdfNumberReader.ReadF2Dot14(glyfStream, numberBuffer);
					compglyph.Scale01 = PdfNumberReader.ReadF2Dot14(glyfStream, numberBuffer);
					compglyph.Scale10 = PdfNumberReader.ReadF2Dot14(glyfStream, numberBuffer);
					compglyph.YScale = PdfNumberReader.ReadF2Dot14(glyfStream, numberBuffer);
				}
			} while ((flags & 0x20) != 0);

			// These values are reset for each component.
			double a = 1.0, aBottom = 0, bTop = 0, bottom = 1.0;
			double xOffset = 0.0, yOffset = 0.0;
			int index;
			for (int c = 0; c < components.Count; c++)
			{
				compglyph = components[c];
				index = compglyph.GlyphIndex;
				a = 1.0; aBottom = 0; bTop = 0; bottom = 1.0; xOffset = 0.0; yOffset = 0.0;

				// Bit 2 means the arguments are X/Y offsets. Without it, the offsets stay 0.
				if ((compglyph.Flags & 2) == 2)
				{
					xOffset = compglyph.Argument1;
					yOffset = compglyph.Argument2;
				}
				if ((compglyph.Flags & 8) == 8 || (compglyph.Flags & 64) == 64)
				{
					a = compglyph.XScale;
					bottom = compglyph.YScale;
				}
				// For a 2x2 matrix the arguments are taken as offsets even without bit 2.
				if ((compglyph.Flags & 128) == 128 || compglyph.Flags == 0x110F)
				{
					xOffset = compglyph.Argument1;
					yOffset = compglyph.Argument2;
					a = compglyph.XScale;
					aBottom = compglyph.Scale01;
					bTop = compglyph.Scale10;
					bottom = compglyph.YScale;
				}
				// E.g. flags 0x0003 with arguments 100 and -20 yield the matrix (1, 0, 0, 1, 100,
				// -20), which Multiply then combines with the parent's transform so nested
				// components inherit it.
				PdfMatrix newMatrix = new PdfMatrix(a, aBottom, bTop, bottom, xOffset, yOffset);
				if (transformMatrix != null)
				{
					newMatrix.Multiply(transformMatrix);
				}
				if (index >= 0 && index < locaTable.Length - 1)
				{
					uint offset = locaTable[index];
					if (locaTable[index + 1] > offset + 10)
					{
						glyfStream.Seek(locaTable[index], SeekOrigin.Begin);
						// A positive contour count marks a simple outline; the seek back returns
						// to its start.
						if (PdfNumberReader.ReadShort(glyfStream, numberBuffer) > 0)
						{
							Int64 bg = glyfStream.Seek(-2, SeekOrigin.Current);
							ReadSimpleGlyph(glyfStream, locaTable, index, glyphDef, newMatrix);
						}
						else if (activeComponents.Add(index))
						{
							try
							{
								ReadCompositeGlyph(glyfStream, locaTable, glyphDef, newMatrix);
							}
							finally
							{
								activeComponents.Remove(index);
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Walks each contour's points in order, using bit 1 of each flag as on-curve, and returns
		/// null on a flag pattern it cannot place.
		/// </summary>
		private GraphicPath BuildGlyphPath(UInt16[] spoints, PdfPoint[] sourcePoints, byte[] flags)
		{
			GraphicPath path = new GraphicPath(new GraphicPathItem() { ItemCommand = 255, Points = new double[0] });
			double lastXValue, lastYValue;
			double currentXValue, currentYValue;
			double lastOnCurveX, lastOnCurveY;
			double newOnCurveX, newOnCurveY;
			int ci = 0;
			for (int c = 0; c < spoints.Length; c++)
			{
				bool closeContour = true;
				// ci starts at the contour's first point and toPoint is its last; the first and
				// last points seed the start and close values.
				int toPoint = spoints[c];
				lastXValue = sourcePoints[ci].X;
				lastYValue = sourcePoints[ci].Y;
				currentXValue = sourcePoints[toPoint].X;
				currentYValue = sourcePoints[toPoint].Y;
				lastOnCurveX = lastXValue;
				lastOnCurveY = lastYValue;
				byte flagState = (byte)(flags[ci] & 0x03);
				if (flagState == 2)
					return null;
				// An off-curve first point starts the contour at the last point when that one is
				// on-curve (and toPoint drops so it is not drawn twice), else at the midpoint of
				// first and last.
				if (flagState == 0)
				{
					if ((flags[toPoint] & 0x03) == 1)
					{
						lastXValue = currentXValue;
						lastYValue = currentYValue;
						toPoint--;
					}
					else
					{
						lastXValue = (lastXValue + currentXValue) / 2;
						lastYValue = (lastYValue + currentYValue) / 2;
						currentXValue = lastXValue;
						currentYValue = lastYValue;
					}
					// Stepping back one lets the loop's ci++ revisit the first point as an
					// ordinary point.
					ci--;
				}
				path.SaveAssistant(lastXValue, lastYValue);
				while (ci < toPoint)
				{
					ci++;
					flagState = (byte)(flags[ci] & 0x03);
					if (flagState == 0x1)
					{
						path.RegisterConnection(sourcePoints[ci].X, sourcePoints[ci].Y);
					}
					else if (flagState == 0)
					{
						// Despite its name, lastOnCurve here holds the pending control point of an
						// off-curve run.
						bool breakAll = false;

						lastOnCurveX = sourcePoints[ci].X;
						lastOnCurveY = sourcePoints[ci].Y;
						while (ci < toPoint)
						{
							ci++;
							flagState = (byte)(flags[ci] & 0x03);
							currentXValue = sourcePoints[ci].X;
							currentYValue = sourcePoints[ci].Y;
							if (flagState == 0x1)
							{
								path.RemoveEditor(lastOnCurveX, lastOnCurveY, currentXValue, currentYValue);
								breakAll = true;
								break;
							}
							if (flagState != 0)
								return null;
							// Two off-curve points in a row imply an on-curve point halfway:
							// controls (0,0) and (10,0) give (5,0) as the segment end.
							newOnCurveX = (lastOnCurveX + currentXValue) / 2;
							newOnCurveY = (lastOnCurveY + currentYValue) / 2;

							path.RemoveEditor(lastOnCurveX, lastOnCurveY, newOnCurveX, newOnCurveY);
							lastOnCurveX = currentXValue;
							lastOnCurveY = currentYValue;
						}
						// Close the nested loop 
						if (breakAll)
							continue;
						// A run reaching the contour end curves back to the start point, so no
						// closing connection is added.
						path.RemoveEditor(lastOnCurveX, lastOnCurveY, lastXValue, lastYValue);
						closeContour = false;
						break;
					}
					else
					{
						// A point with state 2 must be followed by another and uses three points:
						// itself and the next as controls and the third as the end, or the start
						// point if the contour runs out.
						if (ci + 1 > toPoint || (flags[ci + 1] & 0x03) != 0x02)
							return null;
						ci += 2;
						double nextX = sourcePoints[ci - 2].X;
						double nextY = sourcePoints[ci - 2].Y;
						double cp = sourcePoints[ci - 1].X;
						double cpY = sourcePoints[ci - 1].Y;
						if (ci <= toPoint)
						{
							double controlpointX = sourcePoints[ci].X;
							double controlpointY = sourcePoints[ci].Y;
							path.RegisterFile(nextX, nextY, cp, cpY, controlpointX, controlpointY);
						}
						else
						{
							path.RegisterFile(nextX, nextY, cp, cpY, lastXValue, lastYValue);
							closeContour = false;
							break;
						}
					}
				}
				if (closeContour)
					path.RegisterConnection(lastXValue, lastYValue);
				// The next contour begins right after this contour's end index, whether or not
				// toPoint was lowered above.
				ci = spoints[c] + 1;
			}
			path.DisposeProject();
			path.ListRegistry();
			return path;
		}

	}
}

/*
 * Decodes TrueType glyf outline records from a stream into commands on an ExtensibleGraphicPath.
 * ReduceSelection reads a simple glyph's contours, flags and delta-coded points, applies an
 * optional matrix and passes them to GenerateMenuItem, which emits segments and reports whether
 * the outline was accepted. UnregisterIcon reads a composite glyph's components, combines each
 * component's matrix with the parent one and recurses by glyph index. Each glyph spans from its
 * own offsets entry to the next, so an index needs a following entry.
 */
namespace MivaFen.Render.Mono
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Services;

	internal class ToolbarTable
	{
		private byte[] buffer;
		private DeploymentQueue queue;

		internal ToolbarTable(DeploymentQueue childPath)
		{
			this.queue = childPath;
			// Scratch space reused by every numeric read this instance makes.
			this.buffer = new byte[32];
		}

		private void ReduceSelection(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath path)
		{
			if (glyphIndex < 0 || glyphIndex + 1 >= offsets.Length)
			{
				return;
			}

			uint offset = offsets[glyphIndex];

			// Ten bytes hold only the contour count and four bounding-box shorts, so a glyph of
			// ten bytes or fewer has no outline.
			if (offsets[glyphIndex + 1] - offset <= 10)
			{
				return;
			}

			long positionBefore = stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);

			// Negative counts mark composite glyphs, which UnregisterIcon handles; zero and counts
			// above 128 are rejected too.
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}

			PdfNumberReader.ReadShort(stream, this.buffer); // x min
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer); // x max
			PdfNumberReader.ReadShort(stream, this.buffer); // y max

			PdfPoint[] endPt = new PdfPoint[]
			{
				new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()
			};

			int index = 0;
			ushort[] endPoints = new ushort[contourCount];

			for (index = 0; index < contourCount; index++)
			{
				endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
			}

			int insLength = PdfNumberReader.ReadUShort(stream, this.buffer);
			long positionAfter = stream.Seek(insLength, SeekOrigin.Current); // skip instructions bytecode

			// The point count comes from the last contour's end index, e.g. end points 3 and 9
			// give 10 points.
			int ptLen = endPoints[endPoints.Length - 1] + 1; // 1 + last point

			// Every point needs at least one flag byte, so fewer remaining bytes than points means
			// the record is cut short.
			if (stream.Length - stream.Position < ptLen)
			{
				return;
			}

			// Only earlier end points can exceed the count, and any that did would index past the
			// point arrays in GenerateMenuItem.
			for (index = 0; index < contourCount; index++)
			{
				if (endPoints[index] >= ptLen)
				{
					return;
				}
			}

			PdfPoint[] points = new PdfPoint[ptLen + 4];
			byte[] flags = new byte[ptLen + 4];

			index = 0;

			for (index = 0; index < ptLen; index++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[index] = flag;
				points[index] = new PdfPoint();

				// The next byte repeats this flag for that many following points: flag 0x09 at
				// index 5 with count 3 fills indices 6 to 8, and the outer loop resumes at 9.
				// Indices past ptLen are not written.
				if ((flags[index] & 0x08) == 0x08)
				{
					// repeat flag
					for (byte repeatCount = (byte)PdfNumberReader.ReadByte(stream); repeatCount > 0; repeatCount--)
					{
						index++;
						if (index < ptLen)
						{
							flags[index] = flag;
							points[index] = new PdfPoint();
						}
					}
				}
			}

			// x coordinates
			int delta = 0;
			int px = 0;
			index = 0;

			for (; index < ptLen; index++)
			{
				delta = 0;

				// Each coordinate is a delta added to a running total: 0x02 reads one unsigned
				// byte, negated unless 0x10 is set; 0x02 clear with 0x10 set keeps the previous
				// value; both clear read a signed short. E.g. x 100, flag 0x02 alone, byte 30
				// gives 70.
				if ((flags[index] & 0x02) != 0)
				{
					// x short vector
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

				px += delta;
				points[index].X = px;
				// Clearing 0x02 and 0x10 leaves 0x01 as the only bit under mask 0x03 that
				// GenerateMenuItem reads.
				flags[index] = (byte)(flags[index] & ~0x12);
			}

			// y coordinates
			delta = 0;
			px = 0;
			index = 0;

			for (; index < ptLen; index++)
			{
				delta = 0;

				// Y uses the same scheme with bits 0x04 and 0x20, its running total starting again
				// from zero.
				if ((flags[index] & 0x04) != 0)
				{
					// y short vector
					delta = (PdfNumberReader.ReadByte(stream));

					if ((flags[index] & 0x20) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[index] & 0x20) == 0)
				{
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}

				px += delta;
				points[index].Y = px;
				flags[index] = (byte)(flags[index] & ~0x12);
			}

			// Appending the four endPt entries lets the shift and transform below apply to them as
			// well.
			Array.Copy(endPt, 0, points, ptLen, 4);
			ptLen += 4;

			if (endPt[0].X != 0)
			{
				// = leftSideBearing
				double offsetX = endPt[0].X;

				index = 0;
				for (; index < ptLen; index++)
				{
					points[index].X = points[index].X - offsetX;
				}
			}

			if (transform != null)
			{
				transform.TransformPoints(points);
			}

			// An exception while building the path is swallowed and nothing is added for this
			// outline; only a true result adds path.ListCondition() to glyph.ExitXmlFile.
			try
			{
				if (this.GenerateMenuItem(endPoints, points, flags, path))
				{
					glyph.ExitXmlFile.Add(path.ListCondition());
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Expects the stream just past the glyph's contour count, as the recursive call below
		/// leaves it.
		/// </summary>
		private void UnregisterIcon(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix parentTransform, ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
		{
			OtfCompositeGlyph compositeGlyph = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> compositeGlyphs = new List<OtfCompositeGlyph>();

			PdfNumberReader.ReadShort(stream, this.buffer); // x min
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer); // x max
			PdfNumberReader.ReadShort(stream, this.buffer); // y max

			// Reads component records until one lacks 0x0020; 0x0001 selects 16-bit arguments over
			// signed bytes, and 0x0008, 0x0040 or 0x0080 select one, two or four F2Dot14 values.
			do
			{
				compositeGlyph = new OtfCompositeGlyph();
				compositeGlyphs.Add(compositeGlyph);
				flags = compositeGlyph.Flags = PdfNumberReader.ReadUShort(stream, this.buffer);
				compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				compositeGlyph.XScale = compositeGlyph.YScale = 1;

				if ((flags & 0x0001) == 0x0001)
				{
					compositeGlyph.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
					compositeGlyph.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				else
				{
					compositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					compositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}

				if ((flags & 0x0008) == 0x0008) // scale by same value
				{
					compositeGlyph.YScale = compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((flags & 0x0040) == 0x0040) // scale by different value
				{
					compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((flags & 0x0080) == 0x0080 || flags == 0x110F) // 2x2 matrix values
				{
					compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			}
			while ((flags & 0x0020) != 0);

			double scaleX = 1;
			double scale01 = 0;
			double scale10 = 0;
			double scaleY = 1;
			double translateX = 0;
			double translateY = 0;

			for (int i = 0; i < compositeGlyphs.Count; i++)
			{
				compositeGlyph = compositeGlyphs[i];
				int glyphIndex = compositeGlyph.GlyphIndex;
				scaleX = 1; scale01 = 0; scale10 = 0; scaleY = 1; translateX = 0; translateY = 0;

				// Scale and translation are reset for each component, so a component whose flags
				// set none of them uses the identity.
				if ((compositeGlyph.Flags & 0x0002) == 0x0002)
				{
					// Arguments become the offset only under 0x0002, except in the 2x2 branch
					// below, which always uses them.
					translateX = compositeGlyph.Argument1;
					translateY = compositeGlyph.Argument2;
				}

				if ((compositeGlyph.Flags & 0x0008) == 0x0008 || (compositeGlyph.Flags & 0x0040) == 0x0040)
				{
					scaleX = compositeGlyph.XScale;
					scaleY = compositeGlyph.YScale;
				}

				if ((compositeGlyph.Flags & 0x0080) == 0x0080 || compositeGlyph.Flags == 0x110F)
				{
					translateX = compositeGlyph.Argument1;
					translateY = compositeGlyph.Argument2;

					scaleX = compositeGlyph.XScale;
					scale01 = compositeGlyph.Scale01;
					scale10 = compositeGlyph.Scale10;
					scaleY = compositeGlyph.YScale;
				}

				var transform = new PdfMatrix(scaleX, scale01, scale10, scaleY,
					translateX, translateY);

				// Combining with the parent matrix lets nested components accumulate every
				// enclosing transform.
				if (parentTransform != null)
				{
					transform.Multiply(parentTransform);
				}

				if (glyphIndex < 0 || glyphIndex + 1 >= offsets.Length)
				{
					continue;
				}

				// The set holds only the indices on the current recursion path: each is added
				// before descending and removed after, so a component referring back to an
				// ancestor is skipped while siblings may repeat a glyph.
				bool contains = visitedGlyphs.Contains(glyphIndex);

				if (contains == false)
				{
					visitedGlyphs.Add(glyphIndex);

					uint compOffset = offsets[glyphIndex];

					// The same ten-byte rule as ReduceSelection, plus a check that the start lies
					// inside the stream.
					if (offsets[glyphIndex + 1] > compOffset + 10)
					{
						if (compOffset < (ulong)stream.Length)
						{
							long position = stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
							short compPrimitive = PdfNumberReader.ReadShort(stream, this.buffer);

							// A positive count means a simple component, decoded after
							// path.CopyEmulator(); otherwise the component is decoded recursively
							// as composite with the combined matrix.
							if (compPrimitive > 0)
							{
								stream.Seek(-2, SeekOrigin.Current);
								path.CopyEmulator();
								this.ReduceSelection(stream, offsets, glyphIndex, glyph, transform, path);
							}
							else
							{
								this.UnregisterIcon(stream, offsets, glyph, transform, path, visitedGlyphs);
							}
						}
					}

					bool removed = visitedGlyphs.Remove(glyphIndex);
				}
			}
		}

		/// <summary>
		/// Walks each contour from its first point to its eGon end index, choosing segments by flag
		/// bit 0x01; returns false when it meets a flag pattern it does not handle.
		/// </summary>
		private bool GenerateMenuItem(ushort[] eGon, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			double pX, pY, iX, iY, onCurveX, onCurveY;
			int eGonI = 0;

			for (int l = 0; l < eGon.Length; l++)
			{
				bool move = true;
				int i = eGon[l];

				pX = points[eGonI].X;
				pY = points[eGonI].Y;

				iX = points[i].X;
				iY = points[i].Y;

				onCurveX = pX;
				onCurveY = pY;

				byte ptState = (byte)(flags[eGonI] & 0x0003);

				if (ptState == 0x0002)
				{
					return false;
				}

				// When the first point's bit 0x01 is clear, the contour starts at the last point
				// if that has the bit set, shortening the walk by one, or else at their midpoint,
				// e.g. (0,0) and (10,20) give (5,10). Stepping eGonI back makes the loop revisit
				// the first point.
				if (ptState == 0x0000)
				{
					if ((flags[i] & 0x0003) == 0x0001)
					{
						pX = iX;
						pY = iY;

						i--;
					}
					else
					{
						pX = (pX + iX) / 2;
						pY = (pY + iY) / 2;

						iX = pX;
						iY = pY;
					}

					eGonI--;
				}

				path.ToggleDomain(pX, pY);

				while (eGonI < i)
				{
					eGonI++;
					ptState = (byte)(flags[eGonI] & 0x0003);

					if (ptState == 0x0001)
					{
						path.NavigateStub(points[eGonI].X, points[eGonI].Y);
						continue;
					}

					// A run of points with the bit clear becomes FindConnection calls; between two
					// such neighbours the end is their midpoint, e.g. (0,0) then (10,0) end at
					// (5,0), and the run stops at the next point with the bit set.
					if (ptState == 0x0000)
					{
						// on curve
						bool lineAdded = false;

						onCurveX = points[eGonI].X;
						onCurveY = points[eGonI].Y;

						while (eGonI < i)
						{
							eGonI++;
							ptState = (byte)(flags[eGonI] & 0x0003);

							iX = points[eGonI].X;
							iY = points[eGonI].Y;

							if (ptState == 0x0001)
							{
								path.FindConnection(onCurveX, onCurveY, iX, iY);
								lineAdded = true;
								break;
							}
							else if (ptState == 0x0000)
							{
								double lineToX = (onCurveX + iX) / 2;
								double lineToY = (onCurveY + iY) / 2;

								path.FindConnection(onCurveX, onCurveY, lineToX, lineToY);
								onCurveX = iX;
								onCurveY = iY;
							}
							else
							{
								return false;
							}
						}

						if (lineAdded)
						{
							continue;
						}

						// A run reaching the contour's end closes back to the start, so the
						// closing NavigateStub is skipped.
						path.FindConnection(onCurveX, onCurveY, pX, pY);
						move = false;

						break;
					}

					// curve
					if (eGonI + 1 > i || (flags[eGonI + 1] & 0x0003) != 0x0002)
					{
						return false;
					}

					eGonI += 2;

					double ctrl0X = points[eGonI - 2].X;
					double ctrl0Y = points[eGonI - 2].Y;

					double ctrl1X = points[eGonI - 1].X;
					double ctrl1Y = points[eGonI - 1].Y;

					if (eGonI <= i)
					{
						double endX = points[eGonI].X;
						double endY = points[eGonI].Y;

						path.AddClient(ctrl0X, ctrl0Y, ctrl1X, ctrl1Y, endX, endY);
					}
					else
					{
						path.AddClient(ctrl0X, ctrl0Y, ctrl1X, ctrl1Y, pX, pY);
						move = false;
						break;
					}
				}

				if (move)
				{
					path.NavigateStub(pX, pY);
				}

				// Restarting from eGon keeps the next contour aligned after a start shift or an
				// early break.
				eGonI = eGon[l] + 1;
			}

			path.FindDevice();
			path.RegisterFile();

			return true;
		}
	}
}

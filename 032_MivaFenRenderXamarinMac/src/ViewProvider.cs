/*
 * Reads TrueType glyf outlines from a stream and turns them into path figures for a
 * GlyphDefinition. The offset array gives each glyph's byte range. ProcessSimpleGlyph decodes
 * contour end points, flags and delta-coded coordinates, transforms the points and hands them to
 * RebuildGlyph, which walks each contour and drives the ExtensibleGraphicPath calls.
 * ProcessCompositeGlyph reads component records, builds a matrix for each one and recurses into
 * simple or composite components. A set of glyph indices on the current recursion path stops a
 * glyph from being expanded inside itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ViewProvider
	{
		/// <summary>
		/// Scratch space for every multi-byte read through PdfNumberReader, shared by all methods
		/// of the instance.
		/// </summary>
		byte[] buffer;

		AssemblyLayout layout;
		internal ViewProvider(AssemblyLayout layout)
		{
			this.layout = layout;
			this.buffer = new byte[32];
		}

		/// <summary>
		/// Decodes one simple glyph and, if its contours rebuild, adds the path's ChangeForm()
		/// result to glyph.CloneDialog. Any exception from path building is discarded, so a
		/// malformed glyph adds nothing.
		/// </summary>
		void ProcessSimpleGlyph(Stream m_stream, uint[] glyfOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix transformMatrix, ExtensibleGraphicPath graphicsPath)
		{
			// The glyph's end is the next entry in the offset array, so the last index has no
			// range and is rejected.
			if (glyphIndex < 0 || glyphIndex >= glyfOffsets.Length - 1)
				return;

			uint currGlyph = glyfOffsets[glyphIndex];
			uint nextGlyph = glyfOffsets[glyphIndex + 1];

			// Ten bytes is the header alone (contour count plus four bounding-box shorts), so a
			// range of 10 bytes or less has no outline to draw.
			if (nextGlyph - currGlyph <= 10)
				return;

			m_stream.Seek(glyfOffsets[glyphIndex], SeekOrigin.Begin);

			//Read glyph header
			short num_contours = PdfNumberReader.ReadShort(m_stream, buffer);

			// A zero or negative count marks an empty or composite glyph, which this method does
			// not handle; counts above 128 are also refused.
			if (num_contours <= 0 || num_contours > 128)
				return;

			short xMin = PdfNumberReader.ReadShort(m_stream, buffer);
			short yMin = PdfNumberReader.ReadShort(m_stream, buffer);
			short xMax = PdfNumberReader.ReadShort(m_stream, buffer);
			short yMax = PdfNumberReader.ReadShort(m_stream, buffer);


			//read end contours and instructions
			PdfPoint[] serializedpoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			int i = 0;

			ushort[] endPoints = new ushort[num_contours];

			for (i = 0; i < num_contours; i++)
				endPoints[i] = PdfNumberReader.ReadUShort(m_stream, buffer);

			// The hinting instructions are not used, so their bytes are skipped.
			int instructionLen = PdfNumberReader.ReadUShort(m_stream, buffer);
			long iorder = m_stream.Seek(instructionLen, SeekOrigin.Current);

			//read all points - flags, and coordinatinates
			int noOfPoints = endPoints[endPoints.Length - 1] + 1;

			// Every point needs at least one flag byte, so fewer remaining bytes than points means
			// the data is cut short.
			if (m_stream.Length - m_stream.Position < noOfPoints)
				return;

			PdfPoint[] points = new PdfPoint[noOfPoints + 4];
			byte[] flagsMap = new byte[noOfPoints + 4];

			for (i = 0; i < noOfPoints; i++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(m_stream);
				flagsMap[i] = flag;
				points[i] = new PdfPoint();

				// With flag bit 3 (repeat), the next byte says how many following points reuse
				// this flag; i advances over them. Repeats running past the last point are
				// dropped.
				if ((flagsMap[i] & 8) == 8)
				{
					byte repeatCount = (byte)PdfNumberReader.ReadByte(m_stream);

					while (repeatCount > 0)
					{
						i++;

						if (i < noOfPoints)
						{
							flagsMap[i] = flag;
							points[i] = new PdfPoint();
						}

						--repeatCount;
					}
				}
			}

			int val = 0;
			int ss = 0;

			for (i = 0; i < noOfPoints; i++)
			{
				val = 0;

				// Bit 0x02 means a one-byte delta whose sign comes from bit 0x10 (set means
				// positive). Without 0x02, bit 0x10 means the coordinate repeats (delta 0);
				// otherwise a signed short delta follows. Example: flag 0x12 with byte 5 gives +5,
				// flag 0x02 with byte 5 gives -5.
				if ((flagsMap[i] & 0x02) != 0)
				{
					val = PdfNumberReader.ReadByte(m_stream);

					if ((flagsMap[i] & 0x10) == 0)
						val = -val;
				}
				else if ((flagsMap[i] & 0x10) == 0)
					val = PdfNumberReader.ReadShort(m_stream, buffer);

				// Deltas accumulate into absolute coordinates: deltas 10 then -3 give X values 10
				// and 7.
				ss += val;

				points[i].X = ss;

				// Clearing 0x02 and 0x10 leaves bit 0 and the Y bits, so later (flag & 3) tests
				// see only the on-curve bit from the X encoding.
				flagsMap[i] = (byte)(flagsMap[i] & (~0x0012));
			}

			val = 0;
			ss = 0;

			for (i = 0; i < noOfPoints; i++)
			{
				val = 0;

				// Same scheme as X, using 0x04 for the short delta and 0x20 for the sign or
				// repeat.
				if ((flagsMap[i] & 0x04) != 0)
				{
					val = PdfNumberReader.ReadByte(m_stream);

					if ((flagsMap[i] & 0x20) == 0)
						val = -val;
				}
				else if ((flagsMap[i] & 32) == 0)
					val = PdfNumberReader.ReadShort(m_stream, buffer);

				ss += val;

				points[i].Y = ss;

				flagsMap[i] = (byte)(flagsMap[i] & (~0x0012));
			}

			// Four extra points from serializedpoints are placed after the outline and go through
			// the same shift and transform.
			Array.Copy(serializedpoints, 0, points, noOfPoints, 4);
			noOfPoints += 4;

			// When the first extra point has a non-zero X, every point is shifted left by that
			// amount.
			if (serializedpoints[0].X != 0)
			{
				double xshoft = serializedpoints[0].X;
				i = 0;

				while (i < noOfPoints)
				{
					points[i].X = points[i].X - (xshoft);
					++i;
				}
			}

			if (transformMatrix != null)
				transformMatrix.TransformPoints(points);

			try
			{
				if (RebuildGlyph(endPoints, points, flagsMap, graphicsPath))
				{
					glyph.CloneDialog.Add(graphicsPath.ChangeForm());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The stream must already sit just past the composite glyph's contour count, since reading
		/// starts at the bounding box. The result goes through the same ProcessSimpleGlyph calls
		/// for each simple leaf.
		/// </summary>
		void ProcessCompositeGlyph(Stream m_stream, uint[] glyfOffsets, GlyphDefinition glyph, PdfMatrix transformMatrix, ExtensibleGraphicPath graphicsPath, HashSet<int> glyphMap)
		{
			OtfCompositeGlyph compositeGlyph = null;
			ushort flags = 0;

			List<OtfCompositeGlyph> compositeGlyphs = new List<OtfCompositeGlyph>();

			short xMin = PdfNumberReader.ReadShort(m_stream, buffer);
			short yMin = PdfNumberReader.ReadShort(m_stream, buffer);
			short xMax = PdfNumberReader.ReadShort(m_stream, buffer);
			short yMax = PdfNumberReader.ReadShort(m_stream, buffer);

			// All component records are read before any is drawn, because drawing a component
			// seeks the stream elsewhere. Flag 0x0020 marks that another record follows.
			do
			{
				compositeGlyph = new OtfCompositeGlyph();
				compositeGlyphs.Add(compositeGlyph);

				flags = PdfNumberReader.ReadUShort(m_stream, buffer);

				compositeGlyph.Flags = flags;
				compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(m_stream, buffer);

				compositeGlyph.XScale = 1;
				compositeGlyph.YScale = 1;

				// Flag 0x0001 selects 16-bit arguments; otherwise each argument is a signed byte.
				if ((flags & 0x0001) == 0x0001)
				{
					compositeGlyph.Argument1 = PdfNumberReader.ReadShort(m_stream, buffer);
					compositeGlyph.Argument2 = PdfNumberReader.ReadShort(m_stream, buffer);
				}
				else
				{
					compositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(m_stream);
					compositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(m_stream);
				}

				// Flag 0x0008 gives one uniform scale, 0x0040 separate X and Y scales, and 0x0080
				// a full 2x2 matrix, each stored as F2Dot14.
				if ((flags & 0x0008) == 0x0008)
				{
					compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(m_stream, buffer);
					compositeGlyph.YScale = compositeGlyph.XScale;
				}
				else if ((flags & 0x0040) == 0x0040)
				{
					compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(m_stream, buffer);
					compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(m_stream, buffer);
				}
				else if ((flags & 0x0080) == 0x0080 || (flags == 0x110F))
				{
					compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(m_stream, buffer);
					compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(m_stream, buffer);
					compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(m_stream, buffer);
					compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(m_stream, buffer);
				}
			}
			while ((flags & 0x0020) != 0);

			// These values are reset for each component, so a component without its own scale or
			// offset flags uses the identity transform.
			double xScale = 1;
			double scale01 = 0;
			double scale10 = 0;
			double yScale = 1;
			double xOffset = 0;
			double yOffset = 0;

			for (int i = 0; i < compositeGlyphs.Count; i++)
			{
				compositeGlyph = compositeGlyphs[i];
				int glyphIndex = compositeGlyph.GlyphIndex;

				xScale = 1;
				scale01 = 0;
				scale10 = 0;
				yScale = 1;
				xOffset = 0;
				yOffset = 0;

				// Offsets are taken from the arguments only with flag 0x0002; otherwise they stay
				// zero.
				if ((compositeGlyph.Flags & 0x0002) == 0x0002)
				{
					xOffset = compositeGlyph.Argument1;
					yOffset = compositeGlyph.Argument2;
				}
				
				if ((compositeGlyph.Flags & 0x0008) == 0x0008 || (compositeGlyph.Flags & 0x0040) == 0x0040)
				{
					xScale = compositeGlyph.XScale;
					yScale = compositeGlyph.YScale;
				}

				if ((compositeGlyph.Flags & 0x0080) == 0x0080 || compositeGlyph.Flags == 0x110F)
				{
					xOffset = compositeGlyph.Argument1;
					yOffset = compositeGlyph.Argument2;
					xScale = compositeGlyph.XScale;
					scale01 = compositeGlyph.Scale01;
					scale10 = compositeGlyph.Scale10;
					yScale = compositeGlyph.YScale;
				}

				// Each component's own matrix is combined with the parent's transform, so nested
				// composites build up their transforms level by level.
				PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, xOffset, yOffset);

				if (transformMatrix != null)
					matrix.Multiply(transformMatrix);

				// glyphMap holds the indices on the current path. An index is added before
				// descending and removed after, so a glyph that refers back to itself is skipped,
				// while the same component may still appear in sibling records.
				if (glyphIndex >= 0 && glyphIndex < glyfOffsets.Length - 1 && !glyphMap.Contains(glyphIndex))
				{
					glyphMap.Add(glyphIndex);

					uint currGlyph = glyfOffsets[glyphIndex];

					if (glyfOffsets[glyphIndex + 1] > currGlyph + 10) // Exclude glyph without any path information
					{
						if (currGlyph < m_stream.Length)
						{
							m_stream.Seek(glyfOffsets[glyphIndex], SeekOrigin.Begin);

							short num_contours = PdfNumberReader.ReadShort(m_stream, buffer);

							if (num_contours > 0)
							{
								// Steps back over the contour count so the stream sits at the
								// glyph start again before ProcessSimpleGlyph reads it.
								m_stream.Seek(-2, SeekOrigin.Current);
								graphicsPath.JoinTextFile();
								ProcessSimpleGlyph(m_stream, glyfOffsets, glyphIndex, glyph, matrix, graphicsPath);
							}
							else
							{
								ProcessCompositeGlyph(m_stream, glyfOffsets, glyph, matrix, graphicsPath, glyphMap);
							}
						}
					}

					glyphMap.Remove(glyphIndex);
				}

			}
		}

		/// <summary>
		/// Walks each contour from its first to its end point and turns on-curve and off-curve
		/// points into path calls. Returns false on a pattern it cannot follow, leaving the figures
		/// added so far in the path.
		/// </summary>
		bool RebuildGlyph(ushort[] endPtsOfContours, PdfPoint[] points, byte[] flagsMap, ExtensibleGraphicPath graphicsPath)
		{
			double spointX, spointY, cpointX, cpointY, lpointX, lpointY;

			int firstPoint = 0;

			{
				int n;
				byte flag;
				bool closeFigure;

				for (int i = 0; i < endPtsOfContours.Length; i++)
				{
					closeFigure = true;

					n = endPtsOfContours[i];

					spointX = points[firstPoint].X;
					spointY = points[firstPoint].Y;

					cpointX = points[n].X;
					cpointY = points[n].Y;

					lpointX = spointX;
					lpointY = spointY;

					flag = (byte)(flagsMap[firstPoint] & 3);

					// When the first point is off-curve, the contour starts at the last point if
					// that one is on-curve, and that point is then left out of the walk (n--).
					// Otherwise it starts at the midpoint of the first and last points. firstPoint
					// is decremented so the loop's pre-increment visits the first point again.
					if (flag == 2)
					{
						return false;
					}
					else if (flag == 0)
					{
						if ((flagsMap[n] & 3) == 1)
						{
							spointX = cpointX;
							spointY = cpointY;
							--n;
						}
						else
						{
							spointX = ((spointX + cpointX) / 2);
							spointY = ((spointY + cpointY) / 2);

							cpointX = spointX;
							cpointY = spointY;
						}

						--firstPoint;
					}

					// Each contour begins with OrderFile at the start point; DisableDisk receives
					// each on-curve point.
					graphicsPath.OrderFile(spointX, spointY);

					while (firstPoint < n)
					{
						firstPoint++;
						flag = (byte)(flagsMap[firstPoint] & 3);

						if (flag == 1)
						{
							graphicsPath.DisableDisk(points[firstPoint].X, points[firstPoint].Y);
							continue;
						}
						else if (flag == 0)
						{
							bool controlcreated = false;

							lpointX = points[firstPoint].X;
							lpointY = points[firstPoint].Y;

							// Consecutive off-curve points imply an on-curve midpoint. For
							// example, off points (0,0) then (10,0) produce RebuildSymbol with
							// control (0,0) and end (5,0), and (10,0) becomes the next control.
							while (firstPoint < n)
							{
								firstPoint++;
								flag = (byte)(flagsMap[firstPoint] & 3);

								cpointX = points[firstPoint].X;
								cpointY = points[firstPoint].Y;

								if (flag == 1)
								{
									graphicsPath.RebuildSymbol(lpointX, lpointY, cpointX, cpointY);
									controlcreated = true;
									break;
								}
								else if (flag == 0)
								{
									double tempX = (lpointX + cpointX) / 2;
									double tempY = (lpointY + cpointY) / 2;
									graphicsPath.RebuildSymbol(lpointX, lpointY, tempX, tempY);
									lpointX = cpointX;
									lpointY = cpointY;
								}
								else
								{
									return false;
								}
							}

							// If the contour runs out while still off-curve, the last control
							// curves back to the start point and no closing point is added.
							if (controlcreated)
								continue;

							graphicsPath.RebuildSymbol(lpointX, lpointY, spointX, spointY);
							closeFigure = false;
							break;
						}
						else
						{
							// Expects two points of this kind in a row. They become the two
							// controls, and the end point is the next point, or the start point if
							// the contour ends.
							if (firstPoint + 1 > n || (flagsMap[firstPoint + 1] & 3) != 2)
								return false;

							firstPoint += 2;

							double control1X = points[firstPoint - 2].X;
							double control1Y = points[firstPoint - 2].Y;
							double control2X = points[firstPoint - 1].X;
							double control2Y = points[firstPoint - 1].Y;

							if (firstPoint <= n)
							{
								graphicsPath.FormatToolbar(control1X, control1Y, control2X, control2Y, points[firstPoint].X, points[firstPoint].Y);
							}
							else
							{
								graphicsPath.FormatToolbar(control1X, control1Y, control2X, control2Y, spointX, spointY);
								closeFigure = false;
								break;
							}
						}
					}

					// A contour that ended on a point, not a curve back to the start, is closed
					// with a final DisableDisk to the start point.
					if (closeFigure)
					{
						graphicsPath.DisableDisk(spointX, spointY);
					}

					// Resets from the stored end index, not n, because n may have been decremented
					// for this contour.
					firstPoint = endPtsOfContours[i] + 1;
				}
			}

			graphicsPath.NavigateBitmap();
			graphicsPath.InsertProject();

			return true;
		}
	}
}

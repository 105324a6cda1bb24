/*
 * Turns TrueType glyph outlines into GraphicPath objects added to a GlyphDefinition. A loca array
 * gives the offsets: entries i and i+1 bound glyph i's bytes. ViewGroup decodes a simple glyph's
 * flags and coordinates, and ResolveBitmap walks those points to emit lines and curves.
 * ConnectPath reads every component of a composite, combines each component's matrix with its
 * parent's, and recurses into simple or nested components, so all parts land in one
 * GlyphDefinition. nestedGlyphs stops a composite from expanding itself.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;

namespace SeldaZo
{
	class GroupLayout
	{

		byte[] buffer;

		/// <summary>
		/// Holds the composites currently being expanded. An index is added before recursing and
		/// removed afterwards, so the same component may still appear in sibling branches.
		/// </summary>
		private readonly HashSet<int> nestedGlyphs = new HashSet<int>();

		private CommandOptions profileOptions;
		internal GroupLayout(CommandOptions profileOptions)
		{
			this.profileOptions = profileOptions;
			buffer = new byte[32];
		}

		/// <summary>
		/// Decodes one simple glyph and appends its path; it seeks to the glyph itself. Nothing is
		/// added when the index has no following loca entry, the glyph spans 10 bytes or fewer, or
		/// the contour count is outside 1 to 128.
		/// </summary>
		private void ViewGroup(Stream fontStream, uint[] locaDictionaryFirstEntry, int glyphIndex, GlyphDefinition ftGlyphPath, PdfMatrix baseTransformMatrix)
		{
			if (glyphIndex < 0 || glyphIndex + 1 >= locaDictionaryFirstEntry.Length)
				return;

			uint dataOffsetLoc = locaDictionaryFirstEntry[glyphIndex];
			if (locaDictionaryFirstEntry[glyphIndex + 1u] - dataOffsetLoc <= 10)
				return;//this is an empty glyph

			fontStream.Seek((uint)locaDictionaryFirstEntry[glyphIndex], SeekOrigin.Begin);

			short numberOfContours = PdfNumberReader.ReadShort(fontStream, buffer);

			if (numberOfContours <= 0 || numberOfContours > 128)
				return;//wrong number of contours

			short xMin = PdfNumberReader.ReadShort(fontStream, buffer);
			short yMin = PdfNumberReader.ReadShort(fontStream, buffer);
			short xMax = PdfNumberReader.ReadShort(fontStream, buffer);
			short yMax = PdfNumberReader.ReadShort(fontStream, buffer);



			PdfPoint[] rect = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			int i = 0;

			ushort[] endContoursPoints = new ushort[numberOfContours];
			for (i = 0; i < numberOfContours; i++)
			{
				endContoursPoints[i] = PdfNumberReader.ReadUShort(fontStream, buffer);
			}



			int length = PdfNumberReader.ReadUShort(fontStream, buffer);

			fontStream.Seek(length, SeekOrigin.Current);

			int totalpoints = endContoursPoints[endContoursPoints.Length - 1] + 1;

			if (fontStream.Length - fontStream.Position < totalpoints)
				return;


			PdfPoint[] points = new PdfPoint[totalpoints + 4];
			byte[] flags = new byte[totalpoints + 4];

			i = 0;
			for (i = 0; i < totalpoints; i++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(fontStream);
				flags[i] = flag;
				points[i] = new PdfPoint();
				// Bit 8 means a repeat count follows: 0x09 then 3 fills four entries with 0x09. A
				// count that runs past the total is cut off.
				if ((flags[i] & 8) == 8)
				{
					byte repeat = (byte)PdfNumberReader.ReadByte(fontStream);

					while (repeat > 0)
					{
						i++;
						if (i < totalpoints)
						{
							flags[i] = flag;
							points[i] = new PdfPoint();
						}
						repeat--;
					}
				}
			}

			int argument = 0;
			int prev = 0;

			i = 0;
			for (i = 0; i < totalpoints; i++)
			{
				argument = 0;
				// Bit 2 means a one-byte magnitude, positive when bit 16 is set. With bit 2 clear,
				// bit 16 set means no change and clear means a signed 16-bit delta. Deltas add up
				// in prev, so 5, -2, 4 give x = 5, 3, 7.
				if ((flags[i] & 2) != 0)
				{
					argument = PdfNumberReader.ReadByte(fontStream);
					if ((flags[i] & 16) == 0)
						argument = -argument;
				}
				else
				{
					if ((flags[i] & 16) == 0)
					{
						argument = (int)PdfNumberReader.ReadShort(fontStream, buffer);
					}
				}
				prev += argument;
				points[i].X = prev;
				// Clearing 0x02 and 0x10 leaves flags & 3 at 0 or 1 for ResolveBitmap, where a
				// stray 0x02 would read as a cubic marker. Bits 4 and 0x20 survive for the y pass.
				flags[i] = (byte)(flags[i] & ~0x12);
			}




			argument = 0;
			prev = 0;

			i = 0;
			for (i = 0; i < totalpoints; i++)
			{
				argument = 0;
				if ((flags[i] & 4) != 0)
				{
					argument = PdfNumberReader.ReadByte(fontStream);
					if ((flags[i] & 0x20) == 0)
						argument = -argument;
				}
				else
				{
					if ((flags[i] & 0x20) == 0)
					{
						argument = (int)PdfNumberReader.ReadShort(fontStream, buffer);

					}
				}
				prev += argument;
				points[i].Y = prev;
				flags[i] = (byte)(flags[i] & ~0x12);
			}

			// Four extra points follow the contour points. No contour range reaches them, so they
			// are transformed but never drawn.
			Array.Copy(rect, 0, points, totalpoints, 4);
			totalpoints += 4;


			{
				if (rect[0].X != 0)
				{
					double borderDelta = rect[0].X;
					i = 0;
					for (; i < totalpoints; i++)
						points[i].X -= borderDelta;
				}
			}

			if (baseTransformMatrix != null)
			{
				baseTransformMatrix.TransformPoints(points);
			}

			// An exception while building or adding the path is swallowed, so one bad glyph does
			// not stop the components after it.
			try
			{
				GraphicPath ourPath = ResolveBitmap(endContoursPoints, points, flags);
				ftGlyphPath.ResolveFile.Add(ourPath);
			}
			catch { }
		}

		/// <summary>
		/// The stream must sit just after the composite's contour count, since only the four
		/// bounding-box shorts are read before the first component record.
		/// </summary>
		private void ConnectPath(Stream fontStream, uint[] locaDictionaryFirstEntry, GlyphDefinition currFTLib, PdfMatrix baseTransformMatrix)
		{
			ushort flags = 0;

			List<OtfCompositeGlyph> partList = new List<OtfCompositeGlyph>();
			OtfCompositeGlyph part;
			PdfNumberReader.ReadShort(fontStream, buffer);
			short yMin = PdfNumberReader.ReadShort(fontStream, buffer);
			short xMax = PdfNumberReader.ReadShort(fontStream, buffer);
			short yMax = PdfNumberReader.ReadShort(fontStream, buffer);
			// Records continue while 0x20 is set. Bit 1 makes the arguments 16-bit instead of
			// signed bytes. Bit 8 reads one scale for both axes, 0x40 reads separate x and y
			// scales, and 0x80, or flags of exactly 0x110F, reads a full two-by-two matrix, each
			// as F2Dot14.
			do
			{
				part = new OtfCompositeGlyph();
				partList.Add(part);
				flags = PdfNumberReader.ReadUShort(fontStream, buffer);
				part.Flags = flags;
				part.GlyphIndex = PdfNumberReader.ReadUShort(fontStream, buffer);
				part.XScale = 1d;
				part.YScale = 1d;

				if ((flags & 1) == 1)
				{
					part.Argument1 = PdfNumberReader.ReadShort(fontStream, buffer);
					part.Argument2 = PdfNumberReader.ReadShort(fontStream, buffer);
				}
				else
				{
					part.Argument1 = (int)((sbyte)PdfNumberReader.ReadByte(fontStream));
					part.Argument2 = (int)((sbyte)PdfNumberReader.ReadByte(fontStream));
				}
				if ((flags & 8) == 8)
				{
					part.XScale = PdfNumberReader.ReadF2Dot14(fontStream, buffer);
					part.YScale = part.XScale;
				}
				else if ((flags & 0x40) == 0x40)
				{
					part.XScale = PdfNumberReader.ReadF2Dot14(fontStream, buffer);
					part.YScale = PdfNumberReader.ReadF2Dot14(fontStream, buffer);
				}
				else if ((flags & 0x80) == 0x80 || flags == 0x110F)
				{
					part.XScale = PdfNumberReader.ReadF2Dot14(fontStream, buffer);
					part.Scale01 = PdfNumberReader.ReadF2Dot14(fontStream, buffer);
					part.Scale10 = PdfNumberReader.ReadF2Dot14(fontStream, buffer);
					part.YScale = PdfNumberReader.ReadF2Dot14(fontStream, buffer);
				}
			} while ((flags & 0x20) != 0);


			double xScale = 1;
			double scale10 = 0;
			double scale01 = 0;
			double yScale = 1;
			double arg1 = 0;
			double arg2 = 0;



			for (int j = 0; j < partList.Count; j++)
			{

				part = partList[j];

				xScale = 1;
				scale10 = 0;
				scale01 = 0;
				yScale = 1;
				arg1 = 0;
				arg2 = 0;

				int glyphIndex = part.GlyphIndex;

				// Arguments are offsets only with bit 2; otherwise the translation stays zero,
				// unless the two-by-two case below applies, which always uses them.
				if ((part.Flags & 2) == 2)
				{//args are x and y offsets
					arg1 = part.Argument1;
					arg2 = part.Argument2;
				}

				if ((part.Flags & 8) == 8 || (part.Flags & 0x40) == 0x40)
				{
					xScale = part.XScale;
					yScale = part.YScale;
				}

				if ((part.Flags & 0x80) == 0x80 || part.Flags == 0x110F)
				{
					arg1 = part.Argument1;
					arg2 = part.Argument2;

					xScale = part.XScale;
					scale01 = part.Scale01;
					scale10 = part.Scale10;
					yScale = part.YScale;
				}

				PdfMatrix local = new PdfMatrix(xScale, scale01, scale10, yScale, arg1, arg2);

				if (baseTransformMatrix != null)
				{
					local.Multiply(baseTransformMatrix);
				}

				if (glyphIndex >= 0 && glyphIndex + 1 < locaDictionaryFirstEntry.Length)
				{
					uint dataOffsetLoc = locaDictionaryFirstEntry[glyphIndex];
					// A positive contour count marks a simple glyph; zero or negative is treated
					// as another composite.
					if (locaDictionaryFirstEntry[glyphIndex + 1u] > dataOffsetLoc + 10 && dataOffsetLoc < fontStream.Length)
					{
						fontStream.Seek((uint)locaDictionaryFirstEntry[glyphIndex], SeekOrigin.Begin);
						if (PdfNumberReader.ReadShort(fontStream, buffer) > 0)
						{
							//  we are in simple glyph
							fontStream.Seek(-2, SeekOrigin.Current);
							ViewGroup(fontStream, locaDictionaryFirstEntry, glyphIndex, currFTLib, local);
						}
						else if (nestedGlyphs.Add(glyphIndex))
						{//we are in nested glyph
							// Reached only when this index was not already being expanded, so a
							// cycle is skipped. The finally block removes the index again even if
							// the recursion throws.
							try
							{
								ConnectPath(fontStream, locaDictionaryFirstEntry, currFTLib, local);
							}
							finally
							{
								nestedGlyphs.Remove(glyphIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// points holds each contour's inclusive end index, and flags &amp; 3 gives each point's
		/// kind: 1 on-curve, 0 quadratic control, 2 or 3 part of a cubic. Returns null when a
		/// contour starts with kind 2 or the kinds form a sequence the walk cannot follow.
		/// </summary>
		private GraphicPath ResolveBitmap(ushort[] points, PdfPoint[] xPoints, byte[] flags)
		{
			GraphicPath truePath = new GraphicPath(new GraphicPathItem() { ItemCommand = 255, Points = new double[] { } });

			double x, y, x2, y2, x3, y3;
			int startPointIndex = 0;
			int endPointIndex;
			bool on_scele = true;
			byte flag = 0;

			for (int i = 0; i < points.Length; i++)
			{
				on_scele = true;
				endPointIndex = points[i];

				x = xPoints[startPointIndex].X;
				y = xPoints[startPointIndex].Y;
				x2 = xPoints[endPointIndex].X;
				y2 = xPoints[endPointIndex].Y;

				x3 = x;
				y3 = y;

				flag = (byte)(flags[startPointIndex] & 3);
				if (flag == 2)
					return null;

				// An off-curve first point cannot start the contour. The last point is used when
				// it is on-curve and is then left out of the walk; otherwise the midpoint of first
				// and last is used, so (0,0) and (10,20) start at (5,10).
				if (flag == 0)
				{//current point is a control point
					if ((flags[endPointIndex] & 3) == 1)
					{ //last point is on scele
						x = x2;
						y = y2;
						endPointIndex--;
					}
					else
					{  //last point is also control point, so we create middle point
						x = (x + x2) / 2;
						y = (y + y2) / 2;
						x2 = x;
						y2 = y;
					}
					startPointIndex--;//due to startPointIndex++ at the bottom
				}

				truePath.CleanReference(x, y);
				while (startPointIndex < endPointIndex)
				{
					startPointIndex++;
					flag = (byte)(flags[startPointIndex] & 3);
					if (flag == 1)                  //lineTo
						truePath.PrintTeltanex(xPoints[startPointIndex].X, xPoints[startPointIndex].Y);
					else if (flag == 0)
					{  //control
						bool inner = false;
						x3 = xPoints[startPointIndex].X;
						y3 = xPoints[startPointIndex].Y;
						// Consecutive control points get an implied on-curve point halfway between
						// them. A run that reaches the contour's end curves back to the start, and
						// on_scele is cleared so no closing PrintTeltanex follows.
						while (startPointIndex < endPointIndex)
						{
							startPointIndex++;
							flag = (byte)(flags[startPointIndex] & 3);
							double x4 = xPoints[startPointIndex].X;
							double y4 = xPoints[startPointIndex].Y;
							if (flag == 1)
							{
								truePath.UnregisterMemory(x3, y3, x4, y4);//bezier
								inner = true;
								break;
							}
							else if (flag == 0)
							{
								double xc = (x3 + x4) / 2.0;
								double yc = (y3 + y4) / 2.0;
								truePath.UnregisterMemory(x3, y3, xc, yc); //bezier to control point
								x3 = x4;
								y3 = y4;
							}
							else
							{
								return null;
							}
						}
						if (inner)
							continue;
						else
						{
							truePath.UnregisterMemory(x3, y3, x, y);//bezier to start point
							on_scele = false;
							break;
						}
					}
					else
					{ //curve to
						// A cubic needs a following kind-2 point. The point after that ends the
						// curve, or the contour start does when the contour runs out.
						if (!(startPointIndex + 1 <= endPointIndex && (flags[startPointIndex + 1] & 3) == 2))
							return null;

						startPointIndex += 2;
						double xc = xPoints[startPointIndex - 2].X;//the control point
						double yc = xPoints[startPointIndex - 2].Y;
						double x1 = xPoints[startPointIndex - 1].X; //end point
						double y1 = xPoints[startPointIndex - 1].Y;
						if (startPointIndex <= endPointIndex)
						{
							double x12 = xPoints[startPointIndex].X;
							double y12 = xPoints[startPointIndex].Y;
							truePath.DisconnectReference(xc, yc, x1, y1, x12, y12); // curveto
						}
						else
						{
							truePath.DisconnectReference(xc, yc, x1, y1, x, y); // curveto
							on_scele = false;
							break;
						}
					}
				}

				if (on_scele)
					truePath.PrintTeltanex(x, y);

				startPointIndex = (int)(points[i] + 1);
			}
			truePath.ShowTreeNode();

			truePath.PublishOutline();

			return truePath;
		}


	}
}

/*
 * Reads TrueType-style glyph outlines from the font's glyf table, locating each glyph through the
 * loca offsets, and feeds them as path commands to an ExtensibleGraphicPath whose finished paths
 * are collected into a GlyphDefinition. CleanDisk is the entry point: it builds a scaling matrix
 * from FormatToolbox and an optional width fit, then sends simple glyphs (positive contour count)
 * to TestSolution and composites to UpdateMenuItem. UpdateMenuItem reads the component records,
 * builds a matrix for each component combined with its parent's, and traces or recurses into each
 * one. TestSolution decodes point flags and delta-coded coordinates, and OpenBitmap turns them
 * into segments. Every number read goes through the shared shortArray scratch buffer and the one
 * stream.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Rendering.Core.Utils;
	using MivaFen.Services;

	/// <summary>
	/// Represents the glyph parser class.
	/// </summary>
	internal class SymbolSerializer
	{
		/// <summary>
		/// The 'loca' table tag.
		/// </summary>
		private const int LocaTableTag = 0x6C6F6361;

		/// <summary>
		/// The 'glyf' table tag.
		/// </summary>
		private const int GlyfTableTag = 0x676C7966;

		/// <summary>
		/// The 16 bit array.
		/// </summary>
		private byte[] shortArray;

		/// <summary>
		/// The font program parser.
		/// </summary>
		private SolutionEventArgs parser;

		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolSerializer"/> class.
		/// </summary>
		/// <param name="parser">The font program parser.</param>
		internal SymbolSerializer(SolutionEventArgs parser)
		{
			// Supplies the font tables through Clean and the FormatToolbox divisor used for
			// scaling.
			this.parser = parser;
			// Scratch buffer handed to every PdfNumberReader call, so all reads on one instance
			// share it.
			this.shortArray = new byte[32];
		}

		/// <summary>
		/// Parses the specified glyph.
		/// </summary>
		/// <param name="glyphIndex">The glyph index.</param>
		/// <param name="isNonsymbolic">Is nonsymbolic encoding flag.</param>
		/// <param name="requiredWidth">Width of the required.</param>
		/// <param name="brush">The brush.</param>
		/// <returns> Glyph definition description. </returns>
		internal GlyphDefinition CleanDisk(int glyphIndex, bool isNonsymbolic, double requiredWidth, ExtensibleGraphicPath brush)
		{
			// Returned even when nothing is traced, so callers get an empty definition instead of
			// null.
			GlyphDefinition glyph = new GlyphDefinition();
			// Any exception, such as a missing table that leaves loca or glyf null, or truncated
			// data, is swallowed. Paths added before the failure stay in glyph.
			try
			{
				OtfLocaTable loca = this.parser.Clean.GetFontTable(LocaTableTag) as OtfLocaTable;
				uint[] offsets = loca.Offsets;
				OtfGlyfTable glyf = this.parser.Clean.GetFontTable(GlyfTableTag) as OtfGlyfTable;
				MemoryStream inputStream = new MemoryStream(glyf.TableData);
				if (glyphIndex >= 0)
				{
					// Glyph i spans offsets[i] to offsets[i + 1], so the last glyph index allowed
					// is Length - 2.
					if (offsets != null && glyphIndex < offsets.Length - 1)
					{
						uint offset = offsets[glyphIndex];
						uint offset1 = offsets[glyphIndex + 1];
						// The glyph header is the contour count plus four bounding-box shorts,
						// which is 10 bytes. An entry of 10 bytes or fewer has no outline to read.
						if (offset1 - offset > 10 && offset < inputStream.Length)
						{
							long position = inputStream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
							// A positive count marks a simple glyph. Zero or negative is handled
							// as a composite.
							short numberOfContours = PdfNumberReader.ReadShort(inputStream, this.shortArray);
							// Divides font units by FormatToolbox. For example, with FormatToolbox
							// 1000, x = 500 becomes 0.5.
							PdfMatrix scalingMatrix = new PdfMatrix(1d / this.parser.FormatToolbox, 0, 0, 1d / this.parser.FormatToolbox, 0, 0);
							// The width fit applies only to symbolic encodings with a positive
							// required width and a positive hmtx advance.
							if (!isNonsymbolic && requiredWidth > 0)
							{
								OtfHmtxTable hmtx = this.parser.Clean.HmtxTable;
								if (hmtx != null && glyphIndex < hmtx.Widths.Length)
								{
									int width = hmtx.Widths[glyphIndex];
									if (width > 0)
									{
										if (width < requiredWidth)
										{
											// A narrower glyph is shifted right by the gap in
											// scaled units. For example, required 600, width 500
											// and FormatToolbox 1000 give TX = 0.1.
											scalingMatrix.TX = (requiredWidth - width) / this.parser.FormatToolbox;
										}
										else
										{
											// A wider or equal glyph is squeezed horizontally. For
											// example, required 500 and width 1000 halve M11.
											scalingMatrix.M11 = scalingMatrix.M11 * requiredWidth / width;
										}
									}
								}
							}

							if (numberOfContours > 0)
							{
								inputStream.Seek(-2, SeekOrigin.Current);
								// The brush gets CopyAction before each simple outline is traced,
								// the same as in UpdateMenuItem.
								brush.CopyAction();
								this.TestSolution(inputStream, offsets, glyphIndex, glyph, null, brush);
							}
							else
							{
								// The set starts with this glyph's index, so a component that
								// points back to it is not expanded again.
								this.UpdateMenuItem(inputStream, offsets, glyph, null, brush, new HashSet<int> { glyphIndex });
							}

							// The scaling matrix is applied last, to every collected path, after
							// any component matrices have been used in tracing.
							for (int i = 0; i < glyph.UpdateDisk.Count; i++)
							{
								glyph.UpdateDisk[i].QuotePath(scalingMatrix);
							}
						}
					}
				}
			}
			catch
			{
			}

			return glyph;
		}

		/// <summary>
		/// Parses the specified glyph description.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="offsets">Offsets array.</param>
		/// <param name="glyphIndex">The glyph index.</param>
		/// <param name="def">The glyph definition.</param>
		/// <param name="matrix">The matrix.</param>
		/// <param name="brush">The brush.</param>
		private void TestSolution(Stream content, uint[] offsets, int glyphIndex, GlyphDefinition def, PdfMatrix matrix, ExtensibleGraphicPath brush)
		{
			if (glyphIndex < 0 || glyphIndex >= offsets.Length)
			{
				return;
			}

			uint offset = offsets[glyphIndex];
			uint offset1 = offsets[glyphIndex + 1];
			// Same more-than-10-bytes rule as in CleanDisk. Returning leaves def unchanged.
			if (offset1 - offset <= 10)
			{
				return;
			}

			long position = content.Seek(offsets[glyphIndex], SeekOrigin.Begin);
			short numberOfContours = PdfNumberReader.ReadShort(content, this.shortArray);
			// Contour counts above 128 are rejected, which bounds the endPoints allocation.
			if (numberOfContours <= 0 || numberOfContours > 128)
			{
				return;
			}

			short xMin = PdfNumberReader.ReadShort(content, this.shortArray);
			short yMin = PdfNumberReader.ReadShort(content, this.shortArray);
			short xMax = PdfNumberReader.ReadShort(content, this.shortArray);
			short yMax = PdfNumberReader.ReadShort(content, this.shortArray);

			PdfPoint[] phantomPoints = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			int v = 0;
			// Holds the last point index of each contour. For example, {3, 7} gives 8 points:
			// contour 0 is points 0 to 3 and contour 1 is points 4 to 7.
			ushort[] endPoints = new ushort[numberOfContours];
			for (v = 0; v < numberOfContours; v++)
			{
				endPoints[v] = PdfNumberReader.ReadUShort(content, this.shortArray);
			}

			int instructionLength = PdfNumberReader.ReadUShort(content, this.shortArray);

			// Skips the hinting instructions, which are not used here.
			long position1 = content.Seek(instructionLength, SeekOrigin.Current);

			int pointsCount = endPoints[endPoints.Length - 1] + 1;
			// Each point needs at least one flag byte, so fewer remaining bytes than points means
			// the data is truncated.
			if (content.Length - content.Position < pointsCount)
			{
				return;
			}

			// Four extra slots hold the phantom points appended after the outline.
			PdfPoint[] points = new PdfPoint[pointsCount + 4];
			byte[] flags = new byte[pointsCount + 4];

			v = 0;
			for (; v < pointsCount; v++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(content);
				flags[v] = flag;
				points[v] = new PdfPoint();
				// With the repeat bit, the next byte counts extra points that share this flag. A
				// count of 3 fills four entries. Repeats past pointsCount still consume the count
				// but are not stored.
				if ((flags[v] & GlyphFlags.RepeatFlag) == GlyphFlags.RepeatFlag)
				{
					byte count;
					for (count = (byte)PdfNumberReader.ReadByte(content); count > 0; count--)
					{
						v++;
						if (v < pointsCount)
						{
							flags[v] = flag;
							points[v] = new PdfPoint();
						}
					}
				}
			}

			int value = 0;
			int value1 = 0;
			v = 0;
			for (; v < pointsCount; v++)
			{
				value = 0;
				// A short vector is one unsigned byte, made negative when the same-or-positive bit
				// is clear. Without the short vector bit, a set same bit means a delta of 0,
				// otherwise a signed 16-bit delta is read. Deltas accumulate: 10, -3, 0 give x =
				// 10, 7, 7.
				if ((flags[v] & GlyphFlags.XShortVector) != GlyphFlags.ZeroValue)
				{
					value = PdfNumberReader.ReadByte(content);
					if ((flags[v] & GlyphFlags.XIsSameOrPositiveShortVector) == GlyphFlags.ZeroValue)
					{
						value = -value;
					}
				}
				else if ((flags[v] & GlyphFlags.XIsSameOrPositiveShortVector) == GlyphFlags.ZeroValue)
				{
					value = PdfNumberReader.ReadShort(content, this.shortArray);
				}

				value1 += value;
				points[v].X = value1;

				// Bit value 2 overlaps TypeValueFlag, so clearing the X encoding bits leaves only
				// the on-curve bit in the type field OpenBitmap reads.
				flags[v] = (byte)(flags[v] & ~(GlyphFlags.XShortVector | GlyphFlags.XIsSameOrPositiveShortVector));
			}

			value = 0;
			value1 = 0;
			v = 0;
			for (; v < pointsCount; v++)
			{
				value = 0;
				if ((flags[v] & GlyphFlags.YShortVector) != GlyphFlags.ZeroValue)
				{
					value = PdfNumberReader.ReadByte(content);
					if ((flags[v] & GlyphFlags.YIsSameOrPositiveShortVector) == GlyphFlags.ZeroValue)
					{
						value = -value;
					}
				}
				else if ((flags[v] & GlyphFlags.YIsSameOrPositiveShortVector) == GlyphFlags.ZeroValue)
				{
					value = PdfNumberReader.ReadShort(content, this.shortArray);
				}

				value1 += value;
				points[v].Y = value1;

				flags[v] = (byte)(flags[v] & ~(GlyphFlags.XShortVector | GlyphFlags.XIsSameOrPositiveShortVector));
			}

			// Phantom points are appended after the outline points, so the transforms below move
			// them with the outline.
			Array.Copy(phantomPoints, 0, points, pointsCount, 4);
			pointsCount += 4;

			// A nonzero first phantom X shifts every point left by that amount.
			if (phantomPoints[0].X != 0)
			{
				double origLeftSideBearing = phantomPoints[0].X;
				v = 0;
				for (; v < pointsCount; v++)
				{
					points[v].X = points[v].X - origLeftSideBearing;
				}
			}

			if (matrix != null)
			{
				// Component transform from UpdateMenuItem. It is null for a top-level simple
				// glyph, which CleanDisk scales afterwards.
				matrix.TransformPoints(points);
			}

			// A tracing failure in one outline is swallowed, so the remaining components of a
			// composite are still processed.
			try
			{
				// The brush's path is added to def only when the contours were traced without a
				// rejected point type.
				if (this.OpenBitmap(endPoints, points, flags, brush))
				{
					def.UpdateDisk.Add(brush.CopyMenu());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Parses the specified glyph description.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="offsets">Offsets array.</param>
		/// <param name="def">The glyph definition.</param>
		/// <param name="matrix">The matrix.</param>
		/// <param name="brush">The brush.</param>
		private void UpdateMenuItem(Stream content, uint[] offsets, GlyphDefinition def, PdfMatrix matrix, ExtensibleGraphicPath brush)
		{
			this.UpdateMenuItem(content, offsets, def, matrix, brush, new HashSet<int>());
		}

		/// <summary>
		/// Parses the specified glyph description.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="offsets">Offsets array.</param>
		/// <param name="def">The glyph definition.</param>
		/// <param name="matrix">The matrix.</param>
		/// <param name="brush">The brush.</param>
		/// <param name="activeGlyphs">The composite glyphs being parsed on the current path.</param>
		private void UpdateMenuItem(Stream content, uint[] offsets, GlyphDefinition def, PdfMatrix matrix, ExtensibleGraphicPath brush, HashSet<int> activeGlyphs)
		{
			OtfCompositeGlyph sGlyph = null;
			ushort flags = 0;
			// All component records are read before any tracing, because tracing and recursion
			// seek the shared stream elsewhere.
			List<OtfCompositeGlyph> parts = new List<OtfCompositeGlyph>();

			// Callers have already read the contour count, so these four reads step over the
			// bounding box. The values are not used.
			short numberOfContours = PdfNumberReader.ReadShort(content, this.shortArray);
			short xMin = numberOfContours;
			short yMin = PdfNumberReader.ReadShort(content, this.shortArray);
			short xMax = yMin;
			short yMax = PdfNumberReader.ReadShort(content, this.shortArray);
			short xy = yMax;
			short yx = PdfNumberReader.ReadShort(content, this.shortArray);
			short unknown = yx;

			do
			{
				sGlyph = new OtfCompositeGlyph();
				parts.Add(sGlyph);
				// Each record holds flags, a glyph index, two arguments and an optional scale or
				// matrix.
				flags = PdfNumberReader.ReadUShort(content, this.shortArray);
				sGlyph.Flags = flags;
				sGlyph.GlyphIndex = PdfNumberReader.ReadUShort(content, this.shortArray);
				sGlyph.XScale = 1;
				sGlyph.YScale = 1;
				// Bit 1 selects 16-bit arguments. Otherwise each argument is a byte, sign-extended
				// through sbyte.
				if ((flags & 1) == 1)
				{
					sGlyph.Argument1 = PdfNumberReader.ReadShort(content, this.shortArray);
					sGlyph.Argument2 = PdfNumberReader.ReadShort(content, this.shortArray);
				}
				else
				{
					sGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(content);
					sGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(content);
				}

				// F2Dot14 values, checked in this order: a single scale first, then separate x and
				// y scales, then a full matrix.
				if ((flags & OtfCompositedScale.UseScale) == OtfCompositedScale.UseScale)
				{
					sGlyph.XScale = PdfNumberReader.ReadF2Dot14(content, this.shortArray);
					sGlyph.YScale = sGlyph.XScale;
				}
				else if ((flags & OtfCompositedScale.HaveScale) == OtfCompositedScale.HaveScale)
				{
					sGlyph.XScale = PdfNumberReader.ReadF2Dot14(content, this.shortArray);
					sGlyph.YScale = PdfNumberReader.ReadF2Dot14(content, this.shortArray);
				}
				else if ((flags & OtfCompositedScale.HaveMatrix) == OtfCompositedScale.HaveMatrix || flags == OtfCompositedScale.StandardModel)
				{
					// The exact flags value StandardModel is also read as a four-value matrix.
					sGlyph.XScale = PdfNumberReader.ReadF2Dot14(content, this.shortArray);
					sGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(content, this.shortArray);
					sGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(content, this.shortArray);
					sGlyph.YScale = PdfNumberReader.ReadF2Dot14(content, this.shortArray);
				}
			}
			while ((flags & OtfCompositedScale.MoreComposite) != 0);

			// The offsets, scale and skew start from no offset and identity for each component.
			double xScale = 1;
			double scale01 = 0;
			double scale10 = 0;
			double yScale = 1;

			double argument1 = 0;
			double argument2 = 0;

			int i = 0;
			for (; i < parts.Count; i++)
			{
				sGlyph = parts[i];
				int glyphIndex = sGlyph.GlyphIndex;
				xScale = 1;
				scale01 = 0;
				scale10 = 0;
				yScale = 1;
				argument1 = 0;
				argument2 = 0;

				// Arguments become offsets only when ArgsAreXy is set. Otherwise the component is
				// placed with zero offset.
				if ((sGlyph.Flags & OtfCompositedScale.ArgsAreXy) == 2)
				{
					argument1 = sGlyph.Argument1;
					argument2 = sGlyph.Argument2;
				}

				if ((sGlyph.Flags & OtfCompositedScale.UseScale) == OtfCompositedScale.UseScale ||
					(sGlyph.Flags & OtfCompositedScale.HaveScale) == OtfCompositedScale.HaveScale)
				{
					xScale = sGlyph.XScale;
					yScale = sGlyph.YScale;
				}

				if ((sGlyph.Flags & OtfCompositedScale.HaveMatrix) == OtfCompositedScale.HaveMatrix ||
					sGlyph.Flags == OtfCompositedScale.StandardModel)
				{
					// In the matrix case the arguments are taken as offsets whether or not
					// ArgsAreXy is set.
					argument1 = sGlyph.Argument1;
					argument2 = sGlyph.Argument2;
					xScale = sGlyph.XScale;
					scale01 = sGlyph.Scale01;
					scale10 = sGlyph.Scale10;
					yScale = sGlyph.YScale;
				}

				// The component's own transform, combined with the parent's matrix so that nested
				// composites stack their transforms.
				PdfMatrix subMatrix = new PdfMatrix(xScale, scale01, scale10, yScale, argument1, argument2);
				if (matrix != null)
				{
					subMatrix.Multiply(matrix);
				}

				if (glyphIndex >= 0 && glyphIndex < offsets.Length)
				{
					uint offset = offsets[glyphIndex];
					uint offset1 = offsets[glyphIndex + 1];
					// Same more-than-10-bytes rule as for top-level glyphs, and the start offset
					// must lie inside the glyf data.
					if (offset1 > offset + 10 && offset < content.Length)
					{
						long position = content.Seek(offsets[glyphIndex], SeekOrigin.Begin);
						short numberOfContours1 = PdfNumberReader.ReadShort(content, this.shortArray);
						// A simple component is traced with subMatrix. A composite component
						// recurses with subMatrix as its parent matrix.
						if (numberOfContours1 > 0)
						{
							content.Seek(-2, SeekOrigin.Current);
							brush.CopyAction();
							this.TestSolution(content, offsets, glyphIndex, def, subMatrix, brush);
						}
						else if (activeGlyphs.Add(glyphIndex))
						{
							// Add returns false for a glyph already on the current path, so a loop
							// such as A to B to A is skipped. Removing the index afterwards lets
							// the same glyph appear again in sibling branches.
							this.UpdateMenuItem(content, offsets, def, subMatrix, brush, activeGlyphs);
							activeGlyphs.Remove(glyphIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates cleans path.
		/// </summary>
		/// <param name="contoursEndPoints">The contours end points.</param>
		/// <param name="points">The points.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="brush">The brush.</param>
		/// <returns>True if the simple glyph path created successfully, otherwise false.</returns>
		private bool OpenBitmap(ushort[] contoursEndPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath brush)
		{
			// Walks each contour from startPoint to its end index. OrderQueue gets the start
			// point, ChangePlugin gets a single on-curve point, ChangeQueue gets a control point
			// and an end point, and DeployDevice gets two control points and an end point. A
			// rejected point type returns false before the final brush calls.
			double x1, y1, cx, cy, x2, y2;
			int startPoint = 0;
			{
				int endPoint;
				byte type;
				bool onCurve;
				int i = 0;
				for (; i < contoursEndPoints.Length; i++)
				{
					onCurve = true;
					endPoint = contoursEndPoints[i];

					x1 = points[startPoint].X;
					y1 = points[startPoint].Y;
					x2 = points[endPoint].X;
					y2 = points[endPoint].Y;

					cx = x1;
					cy = y1;

					type = (byte)(flags[startPoint] & GlyphFlags.TypeValueFlag);
					if (type == GlyphFlags.DirectValueFlag)
					{
						return false;
					}

					// A contour that starts off-curve begins at the last point if that point is
					// on-curve, dropping it from the walk. Otherwise it begins at the midpoint of
					// the first and last points: (0,0) and (10,20) give (5,10). Decrementing
					// startPoint makes the loop revisit the first point.
					if (type == GlyphFlags.ZeroValue)
					{
						if ((flags[endPoint] & GlyphFlags.TypeValueFlag) == GlyphFlags.OneValueFlag)
						{
							x1 = x2;
							y1 = y2;
							endPoint--;
						}
						else
						{
							x1 = (x1 + x2) / 2;
							y1 = (y1 + y2) / 2;

							x2 = x1;
							y2 = y1;
						}

						startPoint--;
					}

					brush.OrderQueue(x1, y1);

					while (startPoint < endPoint)
					{
						startPoint++;
						type = (byte)(flags[startPoint] & GlyphFlags.TypeValueFlag);
						if (type == GlyphFlags.OneValueFlag)
						{
							brush.ChangePlugin(points[startPoint].X, points[startPoint].Y);
						}
						else if (type == GlyphFlags.ZeroValue)
						{
							bool selectItem = false;
							cx = points[startPoint].X;
							cy = points[startPoint].Y;

							// Consecutive off-curve points imply an on-curve midpoint. Controls
							// (0,0) then (10,0) emit a segment ending at (5,0).
							while (startPoint < endPoint)
							{
								startPoint++;
								type = (byte)(flags[startPoint] & GlyphFlags.TypeValueFlag);
								x2 = points[startPoint].X;
								y2 = points[startPoint].Y;

								if (type == GlyphFlags.OneValueFlag)
								{
									brush.ChangeQueue(cx, cy, x2, y2);
									selectItem = true;
									break;
								}

								if (type != GlyphFlags.ZeroValue)
								{
									return false;
								}

								double midX = (cx + x2) / 2;
								double midY = (cy + y2) / 2;

								brush.ChangeQueue(cx, cy, midX, midY);

								cx = x2;
								cy = y2;
							}

							if (selectItem)
							{
								continue;
							}

							// A contour ending off-curve closes with a curve back to the start.
							// Setting onCurve to false skips the closing line.
							brush.ChangeQueue(cx, cy, x1, y1);

							onCurve = false;

							break;
						}
						else
						{
							// A type-2 or type-3 point must be followed by a type-2 point inside
							// the contour, or the trace is rejected.
							if (startPoint + 1 > endPoint || (flags[startPoint + 1] & GlyphFlags.TypeValueFlag) != GlyphFlags.TwoValueFlag)
							{
								return false;
							}

							startPoint += 2;
							double ax = points[startPoint - 2].X;
							double ay = points[startPoint - 2].Y;
							double cx1 = points[startPoint - 1].X;
							double cy1 = points[startPoint - 1].Y;

							if (startPoint <= endPoint)
							{
								double x3 = points[startPoint].X;
								double y3 = points[startPoint].Y;
								brush.DeployDevice(ax, ay, cx1, cy1, x3, y3);
							}
							else
							{
								// When the second control point is the contour's last point, the
								// segment ends at the contour start and closes the contour.
								brush.DeployDevice(ax, ay, cx1, cy1, x1, y1);
								onCurve = false;
								break;
							}
						}
					}

					// A contour that ended on-curve gets a closing line back to its start point.
					if (onCurve)
					{
						brush.ChangePlugin(x1, y1);
					}

					// The next contour starts after this contour's recorded end index, not the
					// endPoint that may have been decremented.
					startPoint = contoursEndPoints[i] + 1;
				}
			}

			// These run once, after all contours, before success is reported.
			brush.DeleteAction();
			brush.JoinStore();
			return true;
		}

		/// <summary>
		/// Simple glyph point flags.
		/// </summary>
		private static class GlyphFlags
		{
			/// <summary>
			/// Zero flag value.
			/// </summary>
			internal const byte ZeroValue = 0;

			/// <summary>
			/// On-curve point type.
			/// </summary>
			internal const byte OneValueFlag = 1;

			/// <summary>
			/// Cubic control point type.
			/// </summary>
			internal const byte TwoValueFlag = 2;

			/// <summary>
			/// Point type that cannot start a contour.
			/// </summary>
			internal const byte DirectValueFlag = 2;

			/// <summary>
			/// Point type mask.
			/// </summary>
			internal const byte TypeValueFlag = 3;

			/// <summary>
			/// X coordinate is a byte.
			/// </summary>
			internal const byte XShortVector = 2;

			/// <summary>
			/// Y coordinate is a byte.
			/// </summary>
			internal const byte YShortVector = 4;

			/// <summary>
			/// Flag is repeated.
			/// </summary>
			internal const byte RepeatFlag = 8;

			/// <summary>
			/// X coordinate is same or positive.
			/// </summary>
			internal const byte XIsSameOrPositiveShortVector = 16;

			/// <summary>
			/// Y coordinate is same or positive.
			/// </summary>
			internal const byte YIsSameOrPositiveShortVector = 32;
		}

		/// <summary>
		/// Composite glyph flags.
		/// </summary>
		private static class OtfCompositedScale
		{
			/// <summary>
			/// Arguments are x and y offsets.
			/// </summary>
			internal const int ArgsAreXy = 2;

			/// <summary>
			/// A single scale is present.
			/// </summary>
			internal const int UseScale = 8;

			/// <summary>
			/// More components follow.
			/// </summary>
			internal const int MoreComposite = 32;

			/// <summary>
			/// Separate x and y scales are present.
			/// </summary>
			internal const int HaveScale = 64;

			/// <summary>
			/// A 2 by 2 matrix is present.
			/// </summary>
			internal const int HaveMatrix = 128;

			/// <summary>
			/// Flags combination that is read as a 2 by 2 matrix.
			/// </summary>
			internal const int StandardModel = 4367;
		}
	}
}

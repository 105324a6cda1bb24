/*
 * Decodes TrueType-style glyph outlines from a glyph data stream into an ExtensibleGraphicPath.
 * For a simple glyph, the flags and delta-coded coordinates become absolute points, which are
 * transformed and passed to BuildContours; that method walks each contour and issues path calls
 * for on-curve and off-curve points. A composite glyph reads all its component records first, then
 * builds one matrix per component, composes it with the parent transform and recurses into the
 * referenced glyph. All reads share one scratch readBuffer and the stream position, so an instance
 * reads one glyph at a time.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ComponentAttribute
	{
		/// <summary>
		/// Bits of a simple-glyph point flag byte. XFlagsMask is XShortVector plus XSameOrPositive
		/// (2 + 16), and PointTypeMask keeps the two low bits that BuildContours reads as the point
		/// type.
		/// </summary>
		private const int OnCurvePoint = 1;
		private const int XShortVector = 2;
		private const int YShortVector = 4;
		private const int RepeatFlag = 8;
		private const int XSameOrPositive = 16;
		private const int YSameOrPositive = 32;
		private const int XFlagsMask = 18;
		private const int PointTypeMask = 3;
		private const int OffCurvePoint = 0;
		private const int CubicControlPoint = 2;

		/// <summary>
		/// Bits of a component record's flag word, tested in both passes of ReadCompositeGlyph.
		/// </summary>
		private const int ArgsAreWords = 1;
		private const int ArgsAreXYValues = 2;
		private const int HaveScale = 8;
		private const int MoreComponents = 32;
		private const int HaveXYScale = 64;
		private const int HaveTwoByTwo = 128;
		private const int AllComponentFlags = 4367;

		/// <summary>
		/// Scratch buffer handed to every multi-byte PdfNumberReader call; it is allocated once per
		/// instance in the constructor.
		/// </summary>
		byte[]
		readBuffer;
		ProjectDictionary
		fontTables;

		internal ComponentAttribute(ProjectDictionary tables)
		{
			fontTables = tables;
			this.
				readBuffer = new byte[32];
		}

		/// <summary>
		/// Seeks to the glyph's own offset, so the caller's stream position does not matter.
		/// Nothing is drawn if the index has no following offset, if the record is 10 bytes or
		/// shorter, if the contour count is outside 1..128, if contour end points decrease, or if
		/// fewer bytes remain than there are points.
		/// </summary>
		private void ReadSimpleGlyph(Stream glyphStream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph,
			PdfMatrix transform, ExtensibleGraphicPath
path)
		{
			if (glyphIndex < 0 || glyphIndex + 1 >= glyphOffsets.Length)
			{
				return;
			}

			uint
			index = glyphOffsets[glyphIndex];

			if (glyphOffsets[glyphIndex + 1] - index <= 10)
			{
				return;
			}

			glyphStream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

			short
			numberOfContours = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			if (numberOfContours <= 0 || numberOfContours > 128)
			{
				return;
			}

			short
			xMin = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			short
			yMin = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			short
			xMax = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			short
			yMax = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			PdfPoint
			[]pointPadding = new PdfPoint[]{new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()};

			int
			i = 0;

			ushort
			[]endPtsOfContours = new ushort[numberOfContours];

			for (i = 0; i < numberOfContours; i++)
			{
				endPtsOfContours[i] = PdfNumberReader.ReadUShort(glyphStream, this.readBuffer);

				if (i > 0 && endPtsOfContours[i] < endPtsOfContours[i - 1])
				{
					return;
				}
			}

			// Hinting instructions are skipped; only the outline data after them is used.
			int
			instructionLength =
				PdfNumberReader.ReadUShort(glyphStream, this.readBuffer);

			long
			s = glyphStream.Seek(instructionLength, SeekOrigin.Current);

			// End points are inclusive indices, so a last end point of 11 means 12 points.
			int
			numberOfPoints = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

			// A rough lower bound, since every point needs at least one flag byte.
			if (glyphStream.Length - glyphStream.Position < numberOfPoints)
			{
				return;
			}

			// Four extra slots follow the real points. They are filled from pointPadding and
			// transformed with the outline, but no contour includes them.
			PdfPoint
			[]points = new PdfPoint[numberOfPoints + 4];

			byte[]
			pointType = new byte[numberOfPoints + 4];

			i = 0;
			
			for (i = 0; i < numberOfPoints; i++)
			{
				byte
				flag = (byte)PdfNumberReader.ReadByte(glyphStream);

				pointType[i] = flag;

				points[i] = new PdfPoint();

				// A repeated flag is followed by a count byte. For example, flag 0x09 with count 3
				// gives this point and the next three the same flag, and i moves past them so the
				// outer loop resumes after the run. Copies that would run past numberOfPoints are
				// dropped.
				if ((pointType[i] & RepeatFlag) == RepeatFlag)
				{
					byte
					count = (byte)PdfNumberReader.ReadByte(glyphStream);

					while (count > 0)
					{
						i++;

						if (i < numberOfPoints)
						{
							pointType[i] = flag;

							points[i] = new PdfPoint();
						}

						count--;
					}
				}
			}

			int
			value = 0;

			int
			x = 0;

			i = 0;

			for (i = 0; i < numberOfPoints; i++)
			{
				value = 0;

				// Each x is a delta from the previous point. With XShortVector set, an unsigned
				// byte follows and XSameOrPositive gives its sign: flag 0x12 with byte 5 adds 5,
				// while flag 0x02 adds -5. Without XShortVector, a set XSameOrPositive repeats the
				// previous x (delta 0) and a clear one reads a signed 16-bit delta.
				if ((pointType[i] & XShortVector) != 0)
				{
					value = PdfNumberReader.ReadByte(glyphStream);

					if ((pointType[i] & XSameOrPositive) == 0)
					{
						value = -value;
					}
				}
				else if ((pointType[i] & XSameOrPositive) == 0)
				{
					value = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);
				}

				x += value;

				points[i].X = x;

				// Clearing the x coordinate-format bits leaves bit 0 as the on-curve marker that
				// BuildContours reads.
				pointType[i] =
					(byte)(pointType[i] & ~XFlagsMask);
			}

			value = 0;

			x = 0;

			i = 0;

			// Y deltas follow all x deltas in the stream and are decoded the same way using the y
			// bits, with the running total restarting at zero.
			for (i = 0; i < numberOfPoints; i++)
			{
				value = 0;

				if ((pointType[i] & YShortVector) != 0)
				{
					value = PdfNumberReader.ReadByte(glyphStream);

					if ((pointType[i] & YSameOrPositive) == 0)
					{
						value = -value;
					}
				}
				else if ((pointType[i] & YSameOrPositive) == 0)
				{
					value = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);
				}

				x+=value;

				points[i].Y = x;

				pointType[i] =
					(byte)(pointType[i] & ~XFlagsMask);
			}

			System.Array.Copy(pointPadding, 0,
				points, numberOfPoints, 4);

			numberOfPoints += 4;

			if (pointPadding[0].X != 0)
			{
				double
				xD = pointPadding[0].X;
				
				for (i = 0; i < numberOfPoints; i++)
				{
					points[i].X = points[i].X -
					xD;
				}
			}

			// The transform also moves the four padding points.
			if (transform != null)
			{
				transform.TransformPoints(points);
			}

			// Any exception while building is swallowed, so a malformed outline adds nothing to
			// the glyph instead of failing the caller; nothing is added either when BuildContours
			// returns false.
			try
			{
				if (BuildContours(endPtsOfContours, points,
					pointType, path))
				{
					glyph.EditConnection.Add(
						path.ClosePane());
				}
			}
			catch
			{}
		}

		/// <summary>
		/// The 10-byte bounding box must start at the current stream position, so the caller has
		/// already consumed the contour count. Every component record is read before anything is
		/// drawn, because drawing a component seeks the shared stream elsewhere.
		/// </summary>
		private void ReadCompositeGlyph(Stream glyphStream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix transform,
			ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
		{
			OtfCompositeGlyph
			s = null;

			ushort
			flags =
				0;

			List<OtfCompositeGlyph>
			compositeGlyphs = new List<OtfCompositeGlyph>();

			short
			xMin = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			short
			yMin = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			short
			xMax = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			short
			yMax = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

			do
			{
				s =
				new OtfCompositeGlyph();

				compositeGlyphs.Add(s);

				ushort
				f =
					 PdfNumberReader.ReadUShort(glyphStream, this.readBuffer);

				flags =
					f;

				s.Flags =
					flags;

				s.GlyphIndex =
					PdfNumberReader.ReadUShort(glyphStream, this.readBuffer);

				s.XScale = 1;

				s.YScale = 1;

				// The arguments are two signed 16-bit values when ArgsAreWords is set, otherwise
				// two signed bytes.
				if ((flags & ArgsAreWords) == ArgsAreWords)
				{
					s.Argument1 =
						PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

					s.Argument2 =
						PdfNumberReader.ReadShort(glyphStream, this.readBuffer);
				}
				else
				{
					s.Argument1 =
						(sbyte)PdfNumberReader.ReadByte(glyphStream);

					s.Argument2 =
						(sbyte)PdfNumberReader.ReadByte(glyphStream);
				}

				// At most one scale form is read: a single F2Dot14 for both axes, separate x and y
				// values, or a full 2x2 in the order xScale, Scale01, Scale10, yScale. Without any
				// of them, both scales stay 1.
				if ((flags & HaveScale) == HaveScale)
				{
					s.XScale =
						PdfNumberReader.ReadF2Dot14(glyphStream, this.readBuffer);

					s.YScale =
						s.XScale;
				}
				else if ((flags & HaveXYScale) == HaveXYScale)
				{
					s.XScale =
						PdfNumberReader.ReadF2Dot14(glyphStream, this.readBuffer);

					s.YScale =
						PdfNumberReader.ReadF2Dot14(glyphStream, this.readBuffer);
				}
				else if
					((flags & HaveTwoByTwo) == HaveTwoByTwo ||
					flags == AllComponentFlags)
				{
					s.XScale =
						PdfNumberReader.ReadF2Dot14(glyphStream, this.readBuffer);

					s.Scale01 =
						PdfNumberReader.ReadF2Dot14(glyphStream, this.readBuffer);

					s.Scale10 =
						PdfNumberReader.ReadF2Dot14(glyphStream, this.readBuffer);

					s.YScale =
						PdfNumberReader.ReadF2Dot14(glyphStream, this.readBuffer);
				}
			}
			while ((flags & MoreComponents) != 0);

			// These values are declared outside the loop. Each component starts again from the
			// identity before its own scale and offset are applied.
			double
			xScale = 1;
			
			double
			scale01 = 0;

			double
			scale10 = 0;

			double
			yScale = 1;

			double
			arg1 = 0;

			double
			arg2 = 0;

			int
			i = 0;

			for (i = 0; i < compositeGlyphs.Count; i++)
			{
				s = compositeGlyphs[i];

				xScale = 1;

				scale01 = 0;

				scale10 = 0;

				yScale = 1;

				arg1 = 0;

				arg2 = 0;

				int
				t = s.GlyphIndex;

				// The arguments act as an x,y offset only with ArgsAreXYValues; otherwise the
				// component is placed with no translation. The 2x2 branch below takes them as
				// offsets regardless of that flag.
				if ((s.Flags & ArgsAreXYValues) ==
					ArgsAreXYValues)
				{
					arg1 = s.Argument1;

					arg2 = s.Argument2;
				}

				if ((s.Flags & HaveScale) == HaveScale ||
					(s.Flags & HaveXYScale) == HaveXYScale)
				{
					xScale =
						s.XScale;

					yScale =
						s.YScale;
				}

				if ((s.Flags & HaveTwoByTwo) == HaveTwoByTwo ||
					s.Flags == AllComponentFlags)
				{
					arg1 =
						s.Argument1;

					arg2 =
						s.Argument2;

					xScale =
						s.XScale;

					scale01 =
						s.Scale01;

					scale10 =
						s.Scale10;

					yScale =
						s.YScale;
				}

				// For example, HaveScale 0.5 with offsets (100, 0) gives the matrix (0.5, 0, 0,
				// 0.5, 100, 0). Multiplying by the parent transform makes nested components
				// accumulate every ancestor's placement.
				PdfMatrix
				matrix = new PdfMatrix(xScale, scale01, scale10, yScale, arg1, arg2);

				if (transform != null)
				{
					matrix.Multiply(transform);
				}

				// Component indices without a following offset are skipped.
				if (t >= 0 && t + 1 < glyphOffsets.Length)
				{
					// visitedGlyphs holds the glyphs on the current recursion chain. An index is
					// added before descending and removed afterwards, so siblings may reuse a
					// glyph, but a glyph that refers back to an ancestor is skipped instead of
					// recursing forever.
					bool
					alreadyUsed = visitedGlyphs.Contains(t);

					if (!alreadyUsed)
					{
						bool
						b = visitedGlyphs.Add(t);

						uint
						index = glyphOffsets[t];

						// The same 10-byte minimum as ReadSimpleGlyph: a record no longer than its
						// header has no outline.
						if (glyphOffsets[t + 1] > index + 10)
						{
							if (index < glyphStream.Length)
							{
								glyphStream.Seek(glyphOffsets[t],
									SeekOrigin.Begin);

								short
								numberOfContours = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

								// A positive contour count means a simple glyph; zero or negative
								// is read as composite. The recursive call continues right after
								// the count already consumed here.
								if (numberOfContours > 0)
								{
									glyphStream.Seek(-2, SeekOrigin.Current);

									// AttachConfig is called on the path before each simple
									// component is drawn into it.
									path.AttachConfig();
									
									ReadSimpleGlyph(glyphStream, glyphOffsets, t, glyph,
										matrix, path);
								}
								else
								{
									ReadCompositeGlyph(glyphStream, glyphOffsets, glyph, matrix, path,
										visitedGlyphs);
								}
							}
						}

						visitedGlyphs.Remove(t);
					}
				}
			}
		}

		/// <summary>
		/// Walks one contour at a time, each spanning startPointIndex to its inclusive end point.
		/// LoadNetwork gets the start point, OrderTemplate gets on-curve points and the closing
		/// point, ReduceAddin gets control/end pairs, and RemoveBitmap gets two controls and an
		/// end. It returns false, keeping calls already made, when a contour starts on a type-2
		/// point, meets another type inside an off-curve run, or has an unpaired type-2 point.
		/// </summary>
		private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] pointTypes, ExtensibleGraphicPath
			path)
		{
			double
			x0 = 0;

			double
			y0 = 0;

			double
			x1 = 0;

			double
			y1 = 0;

			double
			x2 = 0;

			double
			y2 = 0;

			int
			startPointIndex = 0;

			int
			b, j;

			int
			k = 0;

			for (; k < endPoints.Length; k++)
			{
				bool
				IsSuccess = true;

				j = endPoints[k];

				x1 = points[startPointIndex].X;

				y1 = points[startPointIndex].Y;

				x2 = points[j].X;

				y2 = points[j].Y;

				x0 = x1;

				y0 = y1;

				b =
					(byte)(pointTypes[startPointIndex] &
					PointTypeMask);

				if (b == CubicControlPoint)
				{
					return
						false;
				}
				else if (b == OffCurvePoint)
				{
					// A contour that starts off-curve begins at its last point when that point is
					// on-curve, and j drops by one so it is not visited again. Otherwise it begins
					// halfway between first and last: (0,0) and (10,0) give (5,0). Either way,
					// startPointIndex steps back so the loop revisits the first point as a
					// control.
					if ((pointTypes[j] & PointTypeMask) ==
						OnCurvePoint)
					{
						x1 = x2;

						y1 = y2;

						j--;
					}
					else
					{
						x1 = (x1 + x2) / 2;

						y1 = (y1 + y2) / 2;

						x2 = x1;

						y2 = y1;
					}

					startPointIndex--;
				}

				path.LoadNetwork(x1, y1);

				while (startPointIndex < j)
				{
					startPointIndex++;

					b =
						(byte)(pointTypes[startPointIndex] & PointTypeMask);

					if (b == OnCurvePoint)
					{
						path.OrderTemplate(points[startPointIndex].X,
							points[startPointIndex].Y);
					}
					else if (b == OffCurvePoint)
					{
						// In a run of off-curve points, each consecutive pair implies an on-curve
						// midpoint. Off (0,10), off (10,10), on (10,0) give ReduceAddin(0,10,
						// 5,10) and then ReduceAddin(10,10, 10,0).
						bool
						l = false;

						x0 = points[startPointIndex].X;

						y0 = points[startPointIndex].Y;

						double
						midX = 0;

						double
						midY = 0;

						while (startPointIndex < j)
						{
							startPointIndex++;

							b = (byte)
								(pointTypes[startPointIndex] & PointTypeMask);

							double
							x3 =
								points[startPointIndex].X;

							double
							y3 =
								points[startPointIndex].Y;

							if (b == OnCurvePoint)
							{
								path.ReduceAddin(x0,
									y0, x3, y3);

								l =
									true;

								break;
							}
							else if
								(b != OffCurvePoint)
							{
								return
									false;
							}
							else
							{
								midX =
									(x0 + x3) / 2d;

								midY =
									(y0 + y3) / 2d;

								path.ReduceAddin(x0,
									y0, midX, midY);

								x0 = x3;

								y0 = y3;
							}
						}

						if (l)
						{
							continue;
						}

						// The run reached the contour's end with no on-curve point, so it curves
						// back to the start point and the closing OrderTemplate call is skipped.
						path.ReduceAddin(x0,
							y0, x1, y1);

						IsSuccess = false;

						break;
					}
					else
					{
						// A type-2 point must be followed by another. The pair are the two
						// controls, and the point after them is the end, or the start point if the
						// contour ends first.
						if (
							(startPointIndex + 1) > j ||
							(pointTypes[startPointIndex + 1] & PointTypeMask) !=
							CubicControlPoint)
						{
							return
								false;
						}

						startPointIndex += 2;

						double
						controlX0 =
							points[startPointIndex - 2].X;

						double
						controlY0 =
							points[startPointIndex - 2].Y;

						double
						controlX1 =
							points[startPointIndex - 1].X;

						double
						controlY1 =
							points[startPointIndex - 1].Y;

						if (startPointIndex <= j)
						{
							double
							endX =
								points[startPointIndex].
								X;

							double
							endY =
								points[startPointIndex].
								Y;

							path.
								RemoveBitmap(controlX0,
								controlY0,
									controlX1,
									controlY1, endX, endY);
						}
						else
						{
							path.
								RemoveBitmap(controlX0,
								controlY0,
									controlX1, controlY1, x1, y1);

							IsSuccess = false;

							break;
						}
					}
				}

				// Closes the contour back to its start point unless a curve has already ended
				// there.
				if (IsSuccess)
				{
					path.OrderTemplate(x1, y1);
				}

				// The next contour starts just after this contour's stored end point, regardless
				// of where the walk stopped.
				startPointIndex =
					endPoints[k] + 1;
			}

			path.ShowQueue();

			path.DisconnectImage();

			return
				true;
		}
	}
}

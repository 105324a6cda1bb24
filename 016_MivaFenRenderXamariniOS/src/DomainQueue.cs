/*
 * Turns TrueType-style glyph outline data into drawing paths. The reads take glyph records from a
 * stream through an offsets array, where entries i and i+1 bracket glyph i. For a simple glyph,
 * the flags and delta-encoded coordinates are decoded and transformed, then BuildOutline emits the
 * segments, and the finished assembly is added to the glyph definition. For a composite glyph,
 * each component is read with its own transform multiplied by the parent's. A set of indices in
 * progress stops a composite from expanding itself again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DomainQueue
	{
		byte[] buffer;
		VectorTable _convert;
		/// <summary>
		/// Composite glyph indices currently being expanded on this call stack.
		/// </summary>
		HashSet<int> _expandingComposites = new HashSet<int>();
		
		////////////////////////////////////////////
		internal DomainQueue(VectorTable convert)
		{
			_convert = convert;
			buffer = new byte[32];
		}

		////////////////////////////////////////////
		private void ReadSimpleGlyph(Stream glyfStream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			// Needs both glyphIndex and glyphIndex+1 in the offsets array, because the next offset
			// marks where this glyph ends.
			if(glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
			{
				return;
			}

			uint start = glyphOffsets[glyphIndex];

			// Ten bytes or fewer is at most the header (the contour count and four bounding-box
			// values), so there is no outline to read.
			if(glyphOffsets[glyphIndex + 1] - start <= 10)
			{
				return;
			}

			glyfStream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

			short numbersOfContours = PdfNumberReader.ReadShort(glyfStream, buffer);

			// Rejects zero or negative counts (empty or composite glyphs) and counts above 128.
			if(numbersOfContours <= 0 || numbersOfContours > 128)
			{
				return;
			}

			short xMin = PdfNumberReader.ReadShort(glyfStream, buffer);
			short yMin = PdfNumberReader.ReadShort(glyfStream, buffer);

			// xMax and yMax are read only to move the stream forward.
			PdfNumberReader.ReadShort(glyfStream, buffer);
			PdfNumberReader.ReadShort(glyfStream, buffer);

			// Four extra points are appended after the outline points, which is why points and
			// flags get four spare slots.
			PdfPoint[] lsb = new PdfPoint[4];
			lsb[0] = new PdfPoint();
			lsb[1] = new PdfPoint();
			lsb[2] = new PdfPoint();
			lsb[3] = new PdfPoint();

			int i = 0;

			ushort[] endPtsOfContours = new ushort[(int)numbersOfContours];
			for(i = 0; i < numbersOfContours; i++)
			{
				endPtsOfContours[i] = PdfNumberReader.ReadUShort(glyfStream, buffer);
			}

			int instructionLength = PdfNumberReader.ReadUShort(glyfStream, buffer);

			// Skips the hinting instructions without reading them.
			long curPos = glyfStream.Seek(instructionLength, SeekOrigin.Current);

			// endPtsOfContours holds last-point indices, so a final value of 11 gives 12 points.
			int numberOfPoints = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

			// Each point needs at least one flag byte, so fewer remaining bytes than points means
			// the data is cut short.
			if(glyfStream.Length - glyfStream.Position < numberOfPoints)
			{
				return;
			}

			PdfPoint[] points = new PdfPoint[numberOfPoints + 4];
			byte[] flags = new byte[numberOfPoints + 4];

			for(i = 0; i < numberOfPoints; i++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(glyfStream);
				flags[i] = flag;
				points[i] = new PdfPoint();

				// Bit 3 means the next byte repeats this flag that many more times; the i <
				// numberOfPoints check keeps too large a count from writing past the arrays.
				if((flags[i] & 0x8) == 0x8)
				{
					for(byte repeats = (byte)PdfNumberReader.ReadByte(glyfStream); repeats > 0; repeats--)
					{
						i++;

						if(i < numberOfPoints)
						{
							flags[i] = flag;
							points[i] = new PdfPoint();
						}
					}
				}
			}

			int value = 0;
			int coordinate = 0;

			for(i = 0; i < numberOfPoints; i++)
			{
				value = 0;
				// With bit 1 set, the delta is one byte, positive when bit 4 is set. With both
				// bits clear, it is a signed 16-bit delta. With only bit 4 set, the delta is 0.
				// For example, flags 0x13 with byte 5 and then 0x03 with byte 5 give X values 5
				// and then 0.
				if((flags[i] & 2) != 0)
				{
					value = PdfNumberReader.ReadByte(glyfStream);
					if((flags[i] & 0x10) == 0)
					{
						value = -value;
					}
				}
				else if((flags[i] & 0x10) == 0)
				{
					value = PdfNumberReader.ReadShort(glyfStream, buffer);
				}

				// Coordinates are deltas added to the previous point's value, starting from 0.
				coordinate += value;

				points[i].X = coordinate;
				// Clears bits 1 and 4 (mask 0xED), so flags & 0x03 later yields only the on-curve
				// bit, 0 or 1.
				flags[i] = (byte)(flags[i] & (0xff ^ ((1 << 1) | (1 << 4))));
			}

			value = 0;
			coordinate = 0;

			for(i = 0; i < numberOfPoints; i++)
			{
				value = 0;

				// Y uses the same scheme with bits 2 and 5.
				if((flags[i] & 4) != 0)
				{
					value = PdfNumberReader.ReadByte(glyfStream);
					 
					if((flags[i] & 0x20) == 0)
					{
						value = -value;
					}
				}
				else if((flags[i] & 0x20) == 0)
				{
					value = PdfNumberReader.ReadShort(glyfStream, buffer);
				}

				coordinate += value;

				points[i].Y = coordinate;
				flags[i] = (byte)(flags[i] & (0xff ^ ((1 << 1) | (1 << 4))));
			}

			// The extra points come after the outline, so contour end indices still address only
			// outline points.
			Array.Copy(lsb, 0, points, numberOfPoints, 4);
			numberOfPoints += 4;

			// When the first extra point has a non-zero X, every point is shifted so that point
			// sits at X = 0.
			if(lsb[0].X != 0.0)
			{
				double value2 = lsb[0].X;
				for(i = 0; i < numberOfPoints; i++)
				{
					points[i].X -= value2;
				}
			}

			// The transform is applied to all points, the extra ones included, before the outline
			// is built.
			if(matrix != null)
			{
				matrix.TransformPoints(points);
			}

			// An exception while building leaves this glyph with no added assembly and does not
			// reach the caller.
			try
			{
				if(BuildOutline(endPtsOfContours, points, flags, path))
				{
					glyphDefinition.ChangeDomain.Add(path.AllocateAssembly());
				}
			}
			catch
			{

			}
		}

		////////////////////////////////////////////
		private void ReadCompositeGlyph(Stream glyfStream, uint[] glyphOffsets, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			// Expects the stream to be just past the contour count; reads the bounding box and
			// then every component record before drawing any of them.
			OtfCompositeGlyph glyph = null;
			ushort flags = 0;

			List<OtfCompositeGlyph> glyphs = new List<OtfCompositeGlyph>();

			short xMin = PdfNumberReader.ReadShort(glyfStream, buffer);
			short yMin = PdfNumberReader.ReadShort(glyfStream, buffer);

			short xMax = PdfNumberReader.ReadShort(glyfStream, buffer);
			short yMax = PdfNumberReader.ReadShort(glyfStream, buffer);

			// Repeats while bit 5 of the component flags is set, so at least one record is always
			// read.
			do
			{
				glyph = new OtfCompositeGlyph();
				glyphs.Add(glyph);

				flags = glyph.Flags = PdfNumberReader.ReadUShort(glyfStream, buffer);
				glyph.GlyphIndex = PdfNumberReader.ReadUShort(glyfStream, buffer);

				glyph.XScale = glyph.YScale = 1.0;

				// Bit 0 selects 16-bit arguments; otherwise the arguments are signed bytes.
				if((flags & 0x1) == 0x1)
				{
					glyph.Argument1 = PdfNumberReader.ReadShort(glyfStream, buffer);
					glyph.Argument2 = PdfNumberReader.ReadShort(glyfStream, buffer);
				}
				else
				{
					glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(glyfStream);
					glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(glyfStream);
				}

				if((flags & (1 << 3)) == (1 << 3))
				{
					// F2Dot14 values are 2.14 fixed point, so 0x4000 reads as 1.0. Bit 3 gives one
					// uniform scale, bit 6 separate X and Y scales, and bit 7 a full 2x2
					// transform.
					glyph.XScale = glyph.YScale = PdfNumberReader.ReadF2Dot14(glyfStream, buffer);
				}
				else if((flags & (1 << 6)) == (1 << 6))
				{
					glyph.XScale = PdfNumberReader.ReadF2Dot14(glyfStream, buffer);
					glyph.YScale = PdfNumberReader.ReadF2Dot14(glyfStream, buffer);
				}
				else if((flags & (1 << 7)) == (1 << 7) || flags == (1 + (1 << 1) + (1 << 2) + (1 << 3) + (1 << 8) + (1 << 12)))
				{
					glyph.XScale = PdfNumberReader.ReadF2Dot14(glyfStream, buffer);
					glyph.Scale01 = PdfNumberReader.ReadF2Dot14(glyfStream, buffer);

					glyph.Scale10 = PdfNumberReader.ReadF2Dot14(glyfStream, buffer);
					glyph.YScale = PdfNumberReader.ReadF2Dot14(glyfStream, buffer);
				}

			} while((flags & (1 << 5)) != 0);

			// These values are reset for each component.
			double xScale = 1.0;
			double scale10 = 0.0;
			double scale01 = 0.0;
			double yScale = 1.0;
			double xOffset = 0.0;
			double yOffset = 0.0;

			for(int i = 0; i < glyphs.Count; i++)
			{
				glyph = glyphs[i];

				int tableIndex = glyph.GlyphIndex;
				xScale = 1.0; scale10 = 0.0; scale01 = 0.0; yScale = 1.0; xOffset = 0.0; yOffset = 0.0;

				// Bit 1 means the arguments are X and Y offsets; point-matching arguments are not
				// supported and leave the offset at 0.
				if((glyph.Flags & (1 << 1)) == (1 << 1))
				{
					xOffset = (double)glyph.Argument1;
					yOffset = (double)glyph.Argument2;
				}

				// Bit 3 or 6 supplies the diagonal scale. Bit 7, or the exact flag combination
				// below, overrides this with the full 2x2 matrix and offsets.
				if((glyph.Flags & (1 << 3)) == (1 << 3) || (glyph.Flags & (1 << 6)) == (1 << 6))
				{
					xScale = glyph.XScale;
					yScale = glyph.YScale;
				}

				if((glyph.Flags & (1 << 7)) == (1 << 7) || glyph.Flags == (1 + (1 << 1) + (1 << 2) + (1 << 3) + (1 << 8) + (1 << 12)))
				{
					xOffset = (double)glyph.Argument1;

					yOffset = (double)glyph.Argument2;

					xScale = glyph.XScale;
					scale01 = glyph.Scale01;

					scale10 = glyph.Scale10;
					yScale = glyph.YScale;
				}

				// Multiplying by the parent matrix lets nested components inherit every enclosing
				// transform.
				PdfMatrix glypMatrix = new PdfMatrix(xScale, scale01, scale10, yScale, 
												xOffset, 
												yOffset);
				
				if(matrix != null)
				{
					glypMatrix.Multiply(matrix);
				}

				if(tableIndex >= 0 && tableIndex < glyphOffsets.Length - 1)
				{
					uint start = glyphOffsets[tableIndex];

					// The same 10-byte header test as in ReadSimpleGlyph.
					if(glyphOffsets[tableIndex + 1] > start + 10)
					{
						if(start < glyfStream.Length)
						{
							glyfStream.Seek(glyphOffsets[tableIndex], SeekOrigin.Begin);
							short numberOfContours = PdfNumberReader.ReadShort(glyfStream, buffer);

							// A positive count means a simple glyph. The stream steps back two
							// bytes so ReadSimpleGlyph sees the record from its start, and
							// ExitDatabase is called on the path first.
							if(numberOfContours > 0)
							{
								glyfStream.Seek(-2, SeekOrigin.Current);
								path.ExitDatabase();
								ReadSimpleGlyph(glyfStream, glyphOffsets, tableIndex, glyphDefinition, glypMatrix, path);
							}
							else if(_expandingComposites.Add(tableIndex))
							{
								// A zero or negative count is read as a nested composite. Add
								// fails when the index is already being expanded higher up, which
								// stops a self-referencing composite from recursing without end.
								// The finally block removes the index so that a later sibling can
								// use the same glyph.
								try
								{
									ReadCompositeGlyph(glyfStream, glyphOffsets, glyphDefinition, glypMatrix, path);
								}
								finally
								{
									_expandingComposites.Remove(tableIndex);
								}
							}
						}
					}
				}
			}
		}

		////////////////////////////////////////////
		private bool BuildOutline(ushort[] endPtsOfContours, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			// Index of the current contour's first point; it is reset from endPtsOfContours after
			// each contour.
			int count = 0;

			for(int i = 0; i < endPtsOfContours.Length; i++)
			{
				bool nooutline = true;
				double xStart;
				double yStart;
				double xPrevStart;
				double yPrevStart;
				double xCurrent;
				double yCurrent;

				int limit = endPtsOfContours[i];

				xStart = points[count].X;
				yStart = points[count].Y;

				xPrevStart = points[limit].X;
				yPrevStart = points[limit].Y;

				int first = limit;
				int last = count;

				xCurrent = xStart;
				yCurrent = yStart;

				// Low flag bits: 1 is on-curve, 0 is off-curve, and 2 marks a point of a
				// three-point segment drawn with CloseSolution.
				byte nextNodeType = (byte)(flags[last] & 0x03);

				// A contour that starts with a type-2 point makes the whole build fail.
				if(nextNodeType == 0x2)
				{
					return false;
				}
				else if(nextNodeType == 0x0)
				{
					// For an off-curve first point, an on-curve last point becomes the start, and
					// limit drops by one so it is not drawn twice. Otherwise the start is the
					// midpoint of the two: off-curve (0,0) and (10,0) give (5,0).
					nextNodeType = (byte)(flags[first] & 0x03);

					if(nextNodeType == 0x1)
					{
						xStart = xPrevStart;
						yStart = yPrevStart;
						limit -= 1;
					}
					else
					{
						xPrevStart = (xStart + xPrevStart) / 2.0;
						yPrevStart = (yStart + yPrevStart) / 2.0;

						xStart = xPrevStart;
						yStart = yPrevStart;
					}

					// Steps back one so that the loop's pre-increment revisits the first point.
					count -= 1;
				}

				// Begins the contour at the start point.
				path.UnregisterDatabase(xStart, yStart);

				while(count < limit)
				{
					count = count + 1;

					double xCurrentControlPoint;
					double yCurrentControlPoint;
					double xPrevCurrentControlPoint;
					double yPrevCurrentControlPoint;
					bool onCurve;
					double xNext;
					double yNext;
					double xNextControlPoint;
					double yNextControlPoint;
					double x3;
					double y3;

					nextNodeType = (byte)(flags[count] & 0x03);

					// on linear line
					if(nextNodeType == 0x01)
					{
						xCurrent = points[count].X;
						yCurrent = points[count].Y;

						path.ReplaceTreeNode(xCurrent, yCurrent);
					}
					else if(nextNodeType == 0x0)
					{
						// Consecutive off-curve points are quadratic controls with an implied
						// on-curve point halfway between each pair; controls (0,0) and (10,20)
						// imply (5,10).
						onCurve = false;

						xPrevCurrentControlPoint = points[count].X;
						yPrevCurrentControlPoint = points[count].Y;

						while(count < limit)
						{
							count = count + 1;

							nextNodeType = (byte)(flags[count] & 0x03);

							xNextControlPoint = points[count].X;
							yNextControlPoint = points[count].Y;

							if(nextNodeType == 0x01)
							{
								path.CloseVector(xPrevCurrentControlPoint, yPrevCurrentControlPoint, xNextControlPoint, yNextControlPoint);
								onCurve = true;
								break;
							}
							// add middle point
							else if(nextNodeType == 0x0)
							{
								x3 = (xPrevCurrentControlPoint + xNextControlPoint) / 2.0;
								y3 = (yPrevCurrentControlPoint + yNextControlPoint) / 2.0;

								path.CloseVector(xPrevCurrentControlPoint, yPrevCurrentControlPoint, x3, y3);

								xPrevCurrentControlPoint = xNextControlPoint;
								yPrevCurrentControlPoint = yNextControlPoint;
							}
							else
							{
								return false;
							}
						}

						if(onCurve)
						{
							continue;
						}

						// The contour ran out while off-curve, so it curves back to the start,
						// which closes it; the closing line below is then skipped.
						path.CloseVector(xPrevCurrentControlPoint, yPrevCurrentControlPoint, xStart, yStart);

						nooutline = false;

						break;
					}
					else
					{
						// A type-2 point must be followed by another type-2 point, or the build
						// fails.
						if(count + 1 > limit || (flags[count + 1] & 0x03) != 0x2)
						{
							return false;
						}

						count += 2;

						xCurrentControlPoint = points[count - 2].X;
						yCurrentControlPoint = points[count - 2].Y;

						xCurrent = points[count - 1].X;
						yCurrent = points[count - 1].Y;

						// The segment's third point is the next point, or the start when the
						// contour has ended.
						if(count <= limit)
						{
							double x1 = points[count].X;
							double y1 = points[count].Y;

							path.CloseSolution(xCurrentControlPoint, yCurrentControlPoint, xCurrent, yCurrent, x1, y1);
						}
						else
						{
							path.CloseSolution(xCurrentControlPoint, yCurrentControlPoint, xCurrent, yCurrent, xStart, yStart);

							nooutline = false;
							break;
						}
					}
				}

				// Closes with a straight line to the start unless a final curve already did.
				if(nooutline)
				{
					path.ReplaceTreeNode(xStart, yStart);
				}

				count = endPtsOfContours[i] + 1;
			}

			// Runs once after all contours, before the caller takes the assembly.
			path.DeleteDisk();
			path.BatchBuildBitmap();

			return true;
		}
	}
}

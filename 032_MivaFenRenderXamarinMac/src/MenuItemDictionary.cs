/*
 * Turns TrueType-style glyph outlines read from a stream into path vectors on a GlyphDefinition.
 * ReadSimpleGlyph decodes one glyph's contour end points, flags and delta-coded coordinates,
 * applies an optional matrix, and has BuildContours emit start points, lines, and curves with one
 * or two control points onto the shared path. ReadCompositeGlyph reads component records and
 * recurses into each component with its combined matrix. It tracks the glyph indices on the
 * current chain to stop cycles. The 32-byte buffer is scratch space reused by every number read.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Colors;
using MivaFen.Services;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuItemDictionary
	{
		byte[] buffer;
		AssemblyService font;

		internal MenuItemDictionary(AssemblyService font)
		{
			this.font = font;

			this.buffer = new byte[32];
		}

		/// <summary>
		/// Glyph i spans glyphOffsets[i] up to glyphOffsets[i+1], so the index needs a following
		/// entry. Invalid indices, glyphs of 10 bytes or less, contour counts outside 1..128 and
		/// decreasing end points all leave the glyph untouched.
		/// </summary>
		private void ReadSimpleGlyph(System.IO.Stream stream, uint[] glyphOffsets, int glyphIndex,
			GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			if (glyphIndex >= 0 && glyphIndex + 1 < glyphOffsets.Length)
			{
				uint glyphStart = glyphOffsets[glyphIndex];

				if (glyphOffsets[glyphIndex + 1] - glyphStart > 10) // 10 is minimum description size.
				{
					long seekPosition = stream.Seek(glyphOffsets[glyphIndex], System.IO.SeekOrigin.Begin);
					short contourCount = PdfNumberReader.ReadShort(stream, buffer);

					if (contourCount > 0 && contourCount <= 128)
					{
						// Skips xMin; the remaining bounding-box values are read only to move past
						// them.
						PdfNumberReader.ReadShort(stream, buffer);
						short yMin = PdfNumberReader.ReadShort(stream, buffer);
						short xMax = PdfNumberReader.ReadShort(stream, buffer);
						short yMax = PdfNumberReader.ReadShort(stream, buffer);

						PdfPoint[] phantomPoints = new PdfPoint[4] {new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

						int index;
						index = 0;

						ushort[] endPoints = new ushort[contourCount];

						for (index = 0; index < contourCount; index++)
						{
							endPoints[index] = PdfNumberReader.ReadUShort(stream, buffer);
						}

						// End points must not decrease, since pointCount and each contour's range
						// in BuildContours come from them; otherwise the glyph is dropped.
						for (index = 1; index < contourCount; index++)
						{
							if (endPoints[index] < endPoints[index - 1])
							{
								return;
							}
						}

						int instructionLength = PdfNumberReader.ReadUShort(stream, buffer);

						long position = stream.Seek(instructionLength, System.IO.SeekOrigin.Current);

						// The last end point fixes the point count: end points 3 and 7 mean 8
						// points.
						int pointCount = endPoints[endPoints.Length - 1] + 1;

						// Each point needs at least one flag byte, so a stream too short for that
						// is skipped.
						if (stream.Length - stream.Position >= pointCount)
						{
							PdfPoint[] points = new PdfPoint[pointCount + 4];
							byte[] flags = new byte[pointCount + 4];

							for (index = 0; index < pointCount; index++)
							{
								byte flag = (byte)PdfNumberReader.ReadByte(stream);
								flags[index] = flag;
								points[index] = new PdfPoint();

								// Flag bit 8 means the next byte repeats this flag: flag 9
								// followed by 2 fills three points. The inner loop advances index
								// itself, and the outer increment then moves past the last
								// repeated point. Repeats beyond pointCount are ignored.
								if ((flags[index] & 8) == 8)
								{
									byte repeat;

									for (repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > 0; repeat--)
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

							int delta, coordinate;
							delta = 0;
							coordinate = 0;

							for (index = 0; index < pointCount; index++)
							{
								delta = 0;

								// For X, bit 2 means a one-byte magnitude, positive only when bit
								// 16 is set. Without bit 2, a set bit 16 means an unchanged
								// coordinate and a clear bit 16 means a signed 16-bit delta.
								// Deltas 100, then a one-byte 20 with bit 16 clear, give X values
								// 100 and 80.
								if ((flags[index] & 2) != 0)
								{
									delta = PdfNumberReader.ReadByte(stream);

									if ((flags[index] & 16) == 0)
									{
										delta = -delta;
									}
								}
								else if ((flags[index] & 16) == 0)
								{
									delta = PdfNumberReader.ReadShort(stream, buffer);
								}

								coordinate += delta;
								points[index].X = coordinate;
								// Clearing bits 2 and 16 leaves the on-curve bit as the only value
								// BuildContours sees through flags & 3.
								flags[index] = (byte)(flags[index] & ~18);
							}

							delta = 0;
							coordinate = 0;

							for (index = 0; index < pointCount; index++)
							{
								delta = 0;

								// Y deltas follow the same scheme, using bits 4 and 32.
								if ((flags[index] & 4) != 0)
								{
									delta = PdfNumberReader.ReadByte(stream);

									if ((flags[index] & 32) == 0)
									{
										delta = -delta;
									}
								}
								else if ((flags[index] & 32) == 0)
								{
									delta = PdfNumberReader.ReadShort(stream, buffer);
								}

								coordinate += delta;
								points[index].Y = coordinate;
								flags[index] = (byte)(flags[index] & ~18);
							}

							// Appends the four zero phantom points after the outline points;
							// BuildContours never reaches them, because the end points stop before
							// the original pointCount.
							Array.Copy(phantomPoints, 0, points, pointCount, 4);
							pointCount += 4;

							if (phantomPoints[0].X != 0)
							{
								double offsetX = phantomPoints[0].X;

								for (index = 0; index < pointCount; index++)
								{
									points[index].X = points[index].X - offsetX;
								}
							}

							// The matrix is applied in place before contours are built, so
							// composite offsets and scales reach every point.
							if (matrix != null)
							{
								matrix.TransformPoints(points);
							}

							// A failure while building contours drops this glyph's outline
							// silently; only a successful build adds the path's vector to the
							// glyph.
							try
							{
								if (BuildContours(endPoints, points, flags, path))
								{
									glyph.AttachToolbar.Add(path.AllocateVector());
								}
							}
							catch
							{
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Expects the stream just past a composite glyph's contour count, reads four header
		/// values, then reads component records while flag 0x20 is set. Flag 1 selects 16-bit
		/// arguments over signed bytes. Flag 8 gives one scale for both axes, 64 gives separate x
		/// and y scales, and 128 (or the exact flag value 4367) gives a full 2x2 matrix; all are
		/// read as F2Dot14.
		/// </summary>
		private void ReadCompositeGlyph(System.IO.Stream stream, uint[] glyphOffsets, GlyphDefinition glyph,
			PdfMatrix matrix, ExtensibleGraphicPath path, System.Collections.Generic.HashSet<int> visitedGlyphs)
		{
			OtfCompositeGlyph component = null;
			ushort componentFlags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			short xMax = PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);

			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				componentFlags = PdfNumberReader.ReadUShort(stream, buffer);
				component.Flags = componentFlags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, buffer);
				component.XScale = 1;
				component.YScale = 1;

				if ((componentFlags & 1) == 1)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
				}
				else
				{
					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}

				if ((componentFlags & 8) == 8)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
					component.YScale = component.XScale;
				}
				else if ((componentFlags & 64) == 64)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
				}
				else if ((componentFlags & 128) == 128 || componentFlags == 4367)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
				}
			}
			while ((componentFlags & 0x20) != 0);

			for(int index = 0; index < components.Count; ++index)
			{
				component = components[index];
				int componentIndex = component.GlyphIndex;
				double scaleX = 1.0;
				double scale01 = 0;
				double scale10 = 0;
				double scaleY = 1.0;
				double offsetX = 0;
				double offsetY = 0;

				// Offsets are applied only when the arguments are x/y values; matched-point
				// arguments are ignored. A component that sets no scale or offset uses the
				// identity.
				if ((component.Flags & 0x02) == 0x02)
				{
					offsetX = component.Argument1;
					offsetY = component.Argument2;
				}

				if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
				{
					scaleX = component.XScale;
					scaleY = component.YScale;
				}

				// The 2x2 form also takes the arguments as offsets, whatever flag 2 says.
				if ((component.Flags & 128) == 128 || component.Flags == 4367)
				{
					offsetX = component.Argument1;
					offsetY = component.Argument2;
					scaleX = component.XScale;
					scale01 = component.Scale01;
					scale10 = component.Scale10;
					scaleY = component.YScale;
				}

				// Combined with the parent matrix, so nested components carry every transform
				// above them.
				PdfMatrix componentMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
				if (matrix != null)
				{
					componentMatrix.Multiply(matrix);
				}

				if (componentIndex >= 0 && componentIndex + 1 < glyphOffsets.Length)
				{
					// visitedGlyphs holds the indices on the current recursion chain, and a
					// component that refers back to one of them is skipped. Removing the index
					// afterwards lets the same glyph appear again in a sibling component.
					bool contains = visitedGlyphs.Contains(componentIndex);
					if (!contains)
					{
						bool added = visitedGlyphs.Add(componentIndex);
						uint componentOffset = glyphOffsets[componentIndex];

						// As with simple glyphs, a component needs more than 10 bytes and must
						// start inside the stream.
						if (glyphOffsets[componentIndex + 1] > componentOffset + 10)
						{
							if (componentOffset < stream.Length)
							{
								long seek = stream.Seek(glyphOffsets[componentIndex], System.IO.SeekOrigin.Begin);

								short contourCount = PdfNumberReader.ReadShort(stream, buffer);
								// A positive contour count means a simple component. Zero or
								// negative is read as another composite, continuing from just
								// after the count.
								if (contourCount > 0)
								{
									stream.Seek(-2, System.IO.SeekOrigin.Current);
									path.PublishIcon();
									ReadSimpleGlyph(stream, glyphOffsets, componentIndex, glyph, componentMatrix, path);
								}
								else
								{
									ReadCompositeGlyph(stream, glyphOffsets, glyph, componentMatrix, path, visitedGlyphs);
								}
							}
						}

						bool removed = visitedGlyphs.Remove(componentIndex);
					}
				}
			}
		}

		/// <summary>
		/// Walks each contour's points by their flags &amp; 3 value: 1 is on the curve, 0 is the
		/// control of a one-control curve, and 2 is a control of a two-control curve. Returns false
		/// on an order it cannot draw, which ReadSimpleGlyph treats as no outline.
		/// </summary>
		private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			double startX, startY, endX, endY, controlX, controlY;

			int pointIndex = 0;

			for (int contour = 0; contour < endPoints.Length; contour++)
			{
				int lastPoint = endPoints[contour];
				startX = points[pointIndex].X;
				startY = points[pointIndex].Y;
				endX = points[lastPoint].X;
				endY = points[lastPoint].Y;
				controlX = startX;
				controlY = startY;

				byte pointType = (byte)(flags[pointIndex] & 3);

				// A contour may not start on a type 2 point.
				if (pointType == 2)
				{
					return false;
				}
				else
				{
					bool closeContour = true;

					// An off-curve first point needs an on-curve start: the last point if that is
					// on-curve (it is then dropped from the walk), else the midpoint of first and
					// last, so (0,0) and (100,0) give (50,0). pointIndex steps back so the loop
					// revisits the first point as a control.
					if (pointType == 0)
					{
						if ((flags[lastPoint] & 3) == 1)
						{
							startX = endX;
							startY = endY;
							lastPoint--;
						}
						else
						{
							startX = (startX + endX) / 2;
							startY = (startY + endY) / 2;
							endX = startX;
							endY = startY;
						}

						pointIndex--;
					}

					path.ResolveConnection(startX, startY);

					while (pointIndex < lastPoint)
					{
						pointIndex++;
						pointType = (byte)(flags[pointIndex] & 3);

						if (pointType == 1)
						{
							path.ResolveMenu(points[pointIndex].X, points[pointIndex].Y);
						}
						else
						{
							bool segmentEnded;
							double nextX, nextY, midX, midY;

							if (pointType == 0)
							{
								segmentEnded = false;
								controlX = points[pointIndex].X;
								controlY = points[pointIndex].Y;

								// Consecutive off-curve points imply an on-curve point midway
								// between them: controls (0,100) and (100,100) give a curve ending
								// at (50,100), and (100,100) becomes the next control.
								while (pointIndex < lastPoint)
								{
									pointIndex++;
									pointType = (byte)(flags[pointIndex] & 3);
									nextX = points[pointIndex].X;
									nextY = points[pointIndex].Y;

									if (pointType == 1)
									{
										path.PrintForm(controlX, controlY, nextX, nextY);
										segmentEnded = true;
										break;
									}
									else if (pointType == 0)
									{
										midX = (controlX + nextX) / 2;
										midY = (controlY + nextY) / 2;
										path.PrintForm(controlX, controlY, midX, midY);
										controlX = nextX;
										controlY = nextY;
									}
									else
									{
										return false;
									}
								}

								// A run that reaches the contour's end curves back to the start,
								// which closes the contour, so no closing line is drawn.
								if (!segmentEnded)
								{
									path.PrintForm(controlX, controlY, startX, startY);
									closeContour = false;
									break;
								}
							}
							else
							{
								// A type 2 point must be followed by another. The point after the
								// pair is the curve's end, or the start when the pair ends the
								// contour.
								if (pointIndex + 1 > lastPoint || (flags[pointIndex + 1] & 3) != 2)
								{
									return false;
								}

								pointIndex += 2;

								double control1X = points[pointIndex - 2].X;
								double control1Y = points[pointIndex - 2].Y;
								double control2X = points[pointIndex - 1].X;
								double control2Y = points[pointIndex - 1].Y;

								if (pointIndex <= lastPoint)
								{
									double targetX = points[pointIndex].X;
									double targetY = points[pointIndex].Y;
									path.GeneratePlugin(control1X, control1Y, control2X, control2Y, targetX, targetY);
								}
								else
								{
									path.GeneratePlugin(control1X, control1Y, control2X, control2Y, startX, startY);
									closeContour = false;
									break;
								}
							}
						}
					}

					if (closeContour)
					{
						path.ResolveMenu(startX, startY);
					}

					// Resets from the stored end point, since lastPoint may have been decremented
					// above.
					pointIndex = endPoints[contour] + 1;

					continue;
				}
			}

			path.ToggleBuilder();
			path.SplitVector();

			return true;
		}
	}
}

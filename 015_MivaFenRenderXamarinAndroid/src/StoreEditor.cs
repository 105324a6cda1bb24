/*
 * Turns one TrueType-style glyph, taken from the font's 'loca' and 'glyf' tables, into outline
 * paths. ClearMenu finds the glyph's bytes and passes them to ReadSimpleGlyph for contour data or
 * to ReadCompositeGlyph for component references, and ReadCompositeGlyph recurses back into both.
 * ReadSimpleGlyph decodes flags and delta coordinates, and BuildOutline feeds each contour into
 * the shared ExtensibleGraphicPath; every finished outline from path.AddMemory() is appended to
 * the GlyphDefinition's DetachAction list. The readBuffer and openComposites fields are reused by
 * every call, so calls on one instance must not overlap. ClearMenu then applies a scaling and
 * width-fitting matrix to every collected path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
		internal class StoreEditor
		{
			/// <summary>
			/// Scratch buffer handed to every PdfNumberReader multi-byte read.
			/// </summary>
			private readonly byte[] readBuffer;
			private readonly LineEditor font;
			/// <summary>
			/// Glyph indices of the composites currently being expanded. A component that is
			/// already in this set is skipped, which stops cyclic composite references from
			/// recursing forever.
			/// </summary>
			private readonly HashSet<int> openComposites = new HashSet<int>();
			
			internal StoreEditor(LineEditor font)
			{
				this.font = font;
				this.readBuffer = new byte[32];
			}
			
			/// <summary>
			/// Returns an empty GlyphDefinition when the index is out of range or the glyph has 10
			/// bytes or fewer. Any exception is swallowed, so a malformed glyph yields whatever
			/// paths were collected before the failure.
			/// </summary>
			internal GlyphDefinition ClearMenu(int glyphIndex, bool ignoreWidth, double targetWidth, ExtensibleGraphicPath path)
			{
				var glyph = new GlyphDefinition();
				
				try
				{
				
				// 'loca' table
				var offsets = ((OtfLocaTable)this.font.DisposeMemory.GetFontTable(0x6C6F6361)).Offsets;
				var glyphOffsets = offsets;
				// 'glyf' table
				var glyfTable = (OtfGlyfTable)this.font.DisposeMemory.GetFontTable(0x676C7966);
				var glyfStream = new MemoryStream(glyfTable.TableData);
				// The loca array has one more entry than there are glyphs, so the glyph's end is
				// the next entry; this is why the index must be below Length - 1.
				if ((glyphIndex >= 0) && (glyphOffsets != null) && (glyphIndex < (glyphOffsets.Length - 1)))
				{
					var glyphStart = glyphOffsets[glyphIndex];
					var glyphEnd = glyphOffsets[glyphIndex + 1];

					if (glyphEnd - glyphStart > 10 && glyphStart < glyfStream.Length)
					{
						glyfStream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
						var numberOfContours = PdfNumberReader.ReadShort(glyfStream, this.readBuffer);

						// Divides font units by ShowWindow. Width fitting below adjusts this
						// matrix: with ShowWindow 1000, a width of 500 and a target of 600 give TX
						// = 100/1000 = 0.1, while a width of 800 and a target of 600 give M11 =
						// 0.001 * 0.75.
						var matrix = new PdfMatrix(1.0 / this.font.ShowWindow, 0.0, 0.0, 1.0 / this.font.ShowWindow, 0.0, 0.0);

						if (!ignoreWidth && targetWidth > 0)
						{
							var hmtxTable = this.font.DisposeMemory.HmtxTable;
							if (hmtxTable != null && glyphIndex < hmtxTable.Widths.Length)
							{
								var glyphWidth = hmtxTable.Widths[glyphIndex];
								if (glyphWidth > 0)
								{
									if (glyphWidth < targetWidth)
									{
										matrix.TX = (targetWidth - glyphWidth) / this.font.ShowWindow;

									}
									else
									{
										matrix.M11 = matrix.M11 * targetWidth / glyphWidth;
									}
								}
							}
						}

						if (numberOfContours > 0)
						{
							// Rewinds over numberOfContours. The composite branch keeps the
							// position, because ReadCompositeGlyph expects to start right after
							// that field.
							glyfStream.Seek(-2L, SeekOrigin.Current);
							path.EnableActivator();
							ReadSimpleGlyph(glyfStream, glyphOffsets, glyphIndex, glyph, null, path);
						}
						else
						{
							// The root index is seeded so that a component pointing back at this
							// glyph is not expanded.
							this.openComposites.Clear();
							this.openComposites.Add(glyphIndex);
							try
							{
								ReadCompositeGlyph(glyfStream, glyphOffsets, glyph, null, path);
							}
							finally
							{
								this.openComposites.Clear();
							}
						}

						// The matrix is applied only after all paths exist, so the scaling reaches
						// simple outlines and composite parts alike.
						for (var i = 0; i < glyph.DetachAction.Count; i++)
						{
							var gp = glyph.DetachAction[i];
							gp.TestToolbar(matrix);
						}
					}
				}
				}
				catch
				{
				}
				
				return glyph;
			}
			
			private void ReadSimpleGlyph(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath path)
			{
				double lineWidth;

				// Stops on a bad index, on data of 10 bytes or fewer, or on a contour count
				// outside 1..128. In each case nothing is added to the glyph.
				if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length)
				{
					return;
				}

				var glyphStart = glyphOffsets[glyphIndex];
				var glyphEnd = glyphOffsets[glyphIndex + 1];
				if (glyphEnd - glyphStart <= 10)
				{
					return;
				}

				var offset = stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

				//Read the number of countours

				var numberOfContours = PdfNumberReader.ReadShort(stream, this.readBuffer);
				if (numberOfContours <= 0 || numberOfContours > 128)
				{
					return;
				}

				var xmin = PdfNumberReader.ReadShort(stream, this.readBuffer);
				var ymin = PdfNumberReader.ReadShort(stream, this.readBuffer);
				var xmax = PdfNumberReader.ReadShort(stream, this.readBuffer);
				var ymax = PdfNumberReader.ReadShort(stream, this.readBuffer);

				// Four zero-initialised points are appended after the real points.
				var padPoints = new[] {new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()};

				var i = 0;

				var endPoints = new ushort[numberOfContours];

				for (i = 0; i < numberOfContours; i++)
				{
					endPoints[i] = PdfNumberReader.ReadUShort(stream, this.readBuffer);
				}

				// Length of the instruction bytes, which are skipped to reach the flag array.
				var tableLength = PdfNumberReader.ReadUShort(stream, this.readBuffer);
				
				var offset1 = stream.Seek(tableLength, SeekOrigin.Current);

				// The last contour's end index gives the point count; for example, endPoints {3,
				// 7} gives 8 points.
				var pointCount = endPoints[endPoints.Length - 1] + 1;

				// Gives up when fewer bytes remain than there are points. Each point needs at
				// least one flag byte unless the repeat flag is used.
				if (stream.Length - stream.Position < pointCount)
				{
					return;
				}

				var points = new PdfPoint[pointCount + 4];

				var flags = new byte[pointCount + 4];

				i = 0;

				while (i < pointCount)
				{
					flags[i] = (byte)PdfNumberReader.ReadByte(stream);
					points[i] = new PdfPoint();

					// With flag 0x8 set, the next byte is a repeat count and the same flag is
					// copied to that many following points. The outer i++ then moves past the last
					// copied point.
					if ((flags[i] & 0x8) == 0x8)
					{
						for (byte repeatCount = (byte)PdfNumberReader.ReadByte(stream); repeatCount > 0; repeatCount--)
						{
							i++;
							if (i < pointCount)
							{
								flags[i] = flags[i - 1];
								points[i] = new PdfPoint();
							}
						}
					}
					i++;
				}


				var xcoord = 0;

				var prevVal = 0;


				for (i = 0; i < pointCount; i++)
				{
					xcoord = 0;

					// X values are deltas. With 0x02 set, one unsigned byte is read and 0x10 gives
					// its sign: a byte of 5 gives +5 with 0x10 and -5 without it. With 0x02 clear,
					// 0x10 means a delta of 0; otherwise a signed short is read.
					if ((flags[i] & 0x2) != 0)
					{
						xcoord = PdfNumberReader.ReadByte(stream);
						if ((flags[i] & 0x10) == 0)
						{
							xcoord = -xcoord;
						}
					}
					else
					{
						if ((flags[i] & 0x10) == 0)
						{
							xcoord = PdfNumberReader.ReadShort(stream, this.readBuffer);
						}
					}

					prevVal = prevVal + xcoord;
					points[i].X = prevVal;
					// Clears bits 0x02 and 0x10 once the x value has been consumed. The y pass
					// tests only 0x04 and 0x20, and BuildOutline looks at the low two bits.
					flags[i] = (byte)(flags[i] & ~0x12);
				}

				var ycoord = 0;
				prevVal = 0;
				for (i = 0; i < pointCount; i++)
				{
					ycoord = 0;
					// Same delta scheme as x, using bit 0x04 for a byte value and 0x20 for its
					// sign or for a repeated value.
					if ((flags[i] & 0x4) != 0)
					{
						ycoord = PdfNumberReader.ReadByte(stream);
						if ((flags[i] & 0x20) == 0)
						{
							ycoord = -ycoord;
						}
					}
					else
					{
						if ((flags[i] & 0x20) == 0)
						{
							ycoord = PdfNumberReader.ReadShort(stream, this.readBuffer);
						}
					}

					prevVal = prevVal + ycoord;
					points[i].Y = prevVal;

					flags[i] = (byte)(flags[i] & ~0x12);
				}

				Array.Copy(padPoints, 0, points, pointCount, 4);
				pointCount = pointCount + 4;

				lineWidth = padPoints[0].X;

				if (lineWidth != 0)
				{
					for (i = 0; i < pointCount; i++)
					{
						points[i].X = points[i].X - lineWidth;
					}
				}

				if (transform != null)
				{
					// For composite components, the component's matrix is applied to the points
					// here, before the outline is built.
					transform.TransformPoints(points);
				}

				try
				{
					// The path is collected only when BuildOutline completes; a false result or an
					// exception leaves the glyph unchanged.
					if (BuildOutline(endPoints, points, flags, path))
					{
						glyph.DetachAction.Add(path.AddMemory());
					}
				}
				catch
				{
				}
			}
			
			/// <summary>
			/// The stream must be positioned just after numberOfContours. All components are read
			/// before any are drawn, because drawing a component seeks the stream elsewhere.
			/// </summary>
			private void ReadCompositeGlyph(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath path)
			{
				OtfCompositeGlyph cg = null;
				ushort flags = 0;

				var compositeGlyphs = new List<OtfCompositeGlyph>();

				// Skips the four bounding-box shorts.
				PdfNumberReader.ReadShort(stream, this.readBuffer);
				PdfNumberReader.ReadShort(stream, this.readBuffer);
				PdfNumberReader.ReadShort(stream, this.readBuffer);
				PdfNumberReader.ReadShort(stream, this.readBuffer);

				do
				{
					cg = new OtfCompositeGlyph();
					compositeGlyphs.Add(cg);

					flags = PdfNumberReader.ReadUShort(stream, this.readBuffer);

					cg.Flags = flags;
					cg.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.readBuffer);

					cg.XScale = cg.YScale = 1.0;

					// Flag 0x1 selects 16-bit arguments; otherwise the two arguments are signed
					// bytes.
					if ((flags & 0x1) == 0x1)
					{
						cg.Argument1 = PdfNumberReader.ReadShort(stream, this.readBuffer);
						cg.Argument2 = PdfNumberReader.ReadShort(stream, this.readBuffer);
					}
					else
					{
						cg.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
						cg.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
					}

					// Scale data comes in one of three forms: flag 0x08 gives one value for both
					// axes, 0x40 gives separate x and y values, and 0x80 (or flags exactly 4367)
					// gives a full 2x2 matrix. All values are in F2Dot14 format.
					if ((flags & 0x08) == 0x08)
					{
						cg.XScale = cg.YScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
					}
					else if ((flags & 0x40) == 0x40)
					{
						cg.XScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
						cg.YScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
					}
					else if ((flags & 0x80) == 0x80 || flags == 4367)
					{
						cg.XScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
						cg.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
						cg.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
						cg.YScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
					}
				} while ((flags & 0x20) != 0);

				var xscale = 1.0;
				var scale01 = 0.0;
				var scale10 = 0.0;
				var yscale = 1.0;
				double argument1 = 0;
				double argument2 = 0;

				for (var i = 0; i < compositeGlyphs.Count; i++)
				{
					cg = compositeGlyphs[i];
					xscale = 1.0; scale01 = 0.0; scale10 = 0.0; yscale = 1.0; argument1 = 0; argument2 = 0;

					var ind = cg.GlyphIndex;

					// The arguments become a translation only when bit 0x2 is set, or through the
					// 2x2 branch below, which copies them unconditionally.
					if ((cg.Flags & 0x2) == 0x2)
					{
						argument1 = cg.Argument1;
						argument2 = cg.Argument2;
					}

					if ((cg.Flags & 0x8) == 0x8 || (cg.Flags & 0x40) == 0x40)
					{
						xscale = cg.XScale;
						yscale = cg.YScale;
					}

					if ((cg.Flags & 0x80) == 0x80 || cg.Flags == 4367)
					{
						argument1 = cg.Argument1;
						argument2 = cg.Argument2;
						xscale = cg.XScale;
						scale01 = cg.Scale01;
						scale10 = cg.Scale10;
						yscale = cg.YScale;
					}

					var cm = new PdfMatrix(xscale, scale01, scale10, yscale, argument1, argument2);
					if (transform != null)
					{
						// Combines the component matrix with the parent's transform, so nested
						// components inherit every enclosing placement.
						cm.Multiply(transform);
					}

					if (ind >= 0 && ind < glyphOffsets.Length)
					{
						var glyphStart = glyphOffsets[ind];
						var glyphEnd = glyphOffsets[ind + 1];

						if (glyphEnd > glyphStart + 10 && glyphStart < stream.Length)
						{
							stream.Seek(glyphOffsets[ind], SeekOrigin.Begin);

							short numberOfContours = PdfNumberReader.ReadShort(stream, this.readBuffer);
							if (numberOfContours > 0)
							{
								stream.Seek(-2L, SeekOrigin.Current);
								path.EnableActivator();
								ReadSimpleGlyph(stream, glyphOffsets, ind, glyph, cm, path);
							}
							else if (this.openComposites.Add(ind))
							{
								try
								{
									ReadCompositeGlyph(stream, glyphOffsets, glyph, cm, path);
								}
								finally
								{
									this.openComposites.Remove(ind);
								}
							}
						}
					}
				}
			}
			
			/// <summary>
			/// Returns false on a point pattern it cannot handle, before ResolveDialog or
			/// LoadStream is reached.
			/// </summary>
			private bool BuildOutline(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
			{			
				double x, y, cx, cy, sx, sy;

				var i = 0;
				
				for (var ci = 0; ci < endPoints.Length; ci++)
				{
					// Becomes false when a contour is closed by a curve back to its start, so the
					// final RegisterDisk back to the start is skipped.
					var starPointInControourSet = true;
					int last = endPoints[ci];

					x = points[i].X;
					y = points[i].Y;

					cx = points[last].X;
					cy = points[last].Y;

					sx = x;
					sy = y;

					var flag = (byte)(flags[i] & (byte)0x03);

					if (flag == 0x02)
					{
						return false;
					}

					// For an off-curve first point: if the last point is on-curve, it becomes the
					// start and is dropped from the loop. Otherwise the start is the midpoint; for
					// example, (0,0) and (10,20) give (5,10). Then i-- lets the loop revisit the
					// first point as a control point.
					if (flag == 0x00)
					{
						if ((flags[last] & (byte)0x03) == 0x01)
						{
							x = cx;
							y = cy;
							last--;
						}
						else
						{
							x = (x + cx)/2;
							y = (y + cy)/2;
							cx = x;
							cy = y;
						}
						i--;
					}

					path.SearchTreeNode(x, y);

					while (i < last)
					{
						i++;

						flag = (byte)(flags[i] & (byte)0x03);

						if (flag == 0x01)
						{
							path.RegisterDisk(points[i].X, points[i].Y);
						}
						else
						{
							if (flag == 0x00)
							{
							
							bool cp = false;
							sx = points[i].X;
							sy = points[i].Y;

							while (i < last)
							{
								i++;
								flag = (byte)(flags[i] & (byte)0x03);

								cx = points[i].X;
								cy = points[i].Y;

								if (flag == 0x01)
								{
									path.ToggleControl(sx, sy, cx, cy);
									cp = true;
									break;
								}

								if (flag != 0x00)
								{
									return false;
								}

								// Two off-curve points in a row imply an on-curve midpoint that
								// ends the current curve; the later point becomes the next
								// control.
								var tx = (sx + cx) / 2;
								var ty = (sy + cy) / 2;

								path.ToggleControl(sx, sy, tx, ty);
								sx = cx;
								sy = cy;
							}
							// The contour ran out while still off-curve, so the curve ends at the
							// contour's start point.
							if (!cp) // control point for closing contour not found
							{
								path.ToggleControl(sx, sy, x, y);
								starPointInControourSet = false;
								break;
							}
						}
							else
						{							
							// This branch needs the next point to carry flag 2 as well. It passes
							// those two points and the following point to SortAddin, or the start
							// point when the contour ends first.
							if (i + 1 > last || (flags[i + 1] & (byte)0x03) != 0x02)
							{
								return false;
							}
							i += 2;

							var p0 = points[i - 2].X;
							var p2 = points[i - 2].Y;
							var p1 = points[i - 1].X;
							var p3 = points[i - 1].Y;
							if (i <= last)
							{
								var p5 = points[i].X;
								var p6 = points[i].Y;
								path.SortAddin(p0, p2, p1, p3, p5, p6);
							}
							else
							{
								path.SortAddin(p0, p2, p1, p3, x, y);
								starPointInControourSet = false;
								break;
							}
						}
						}
					}
					if (starPointInControourSet)
					{
						path.RegisterDisk(x, y);
					}
					
					// Resets i to the next contour's first point, because the start adjustments
					// and breaks above can leave i elsewhere.
					i = endPoints[ci] + 1;
					
				}
				
				path.ResolveDialog();
				path.LoadStream();

				return true;
			}
		}
}

/*
 * Turns TrueType-style glyph outline data into path commands on an ExtensibleGraphicPath. The
 * stream holds the glyph data, and the uint array holds each glyph's start offset, so glyph g
 * spans from entry g to entry g+1. BuildProcess decodes a simple glyph's points and flags, moves
 * them through an optional PdfMatrix, and passes them to SaveNetwork, which emits the contours.
 * ExitGroup decodes a composite glyph, builds a matrix for each component, and recurses into
 * BuildProcess or into itself. Every multi-byte read goes through PdfNumberReader with one shared
 * 32-byte scratch buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
	internal class ProjectType
	{
		/// <summary>
		/// Scratch buffer handed to every multi-byte PdfNumberReader call in this class.
		/// </summary>
		private byte[] nodeDisposed;

		private TextFileProvider rootVariable;

		/// <summary>
		/// Keeps the font provider and allocates the scratch buffer; the parameter shadows the
		/// buffer field, so that assignment has to go through this.
		/// </summary>
		internal ProjectType(TextFileProvider nodeDisposed)
		{
			rootVariable = nodeDisposed;
			this.nodeDisposed = new byte[32];
		}

		/// <summary>
		/// Decodes simple glyph number lockEnabled and adds the finished path to
		/// nextLog.SplitSolution when SaveNetwork returns true; malformed data makes it return
		/// without adding anything.
		/// </summary>
		private void BuildProcess(Stream nodeDisposed, uint[] rootVariable, int lockEnabled, GlyphDefinition nextLog, PdfMatrix childGenerator, ExtensibleGraphicPath variableCount)
		{
			// The index must leave room for the following offset, because the glyph's length is
			// the difference of the two entries.
			if (lockEnabled >= 0 && lockEnabled + 1 < rootVariable.Length)
			{
				uint num = rootVariable[lockEnabled];
				// Glyphs of ten bytes or fewer are skipped: ten bytes cover only the header of a
				// contour count and four bounding-box shorts, with no points.
				if (rootVariable[lockEnabled + 1] - num > 10)
				{
					long num2 = nodeDisposed.Seek(rootVariable[lockEnabled], SeekOrigin.Begin);
					short num3 = PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
					// Only one to 128 contours are accepted; zero, negative or larger counts leave
					// nothing drawn.
					if (num3 > 0 && num3 <= 128)
					{
						// The four bounding-box values are read only to move past them.
						PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
						PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
						PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
						PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
						PdfPoint[] array = new PdfPoint[4]
						{
							new PdfPoint(),
							new PdfPoint(),
							new PdfPoint(),
							new PdfPoint()
						};
						int i = 0;
						// Last point index of each contour; they must not decrease, or the glyph
						// is rejected. For example, [3, 7] means contour 0 is points 0 to 3 and
						// contour 1 is points 4 to 7.
						ushort[] array2 = new ushort[(int)num3];
						for (i = 0; i < num3; i++)
						{
							array2[i] = PdfNumberReader.ReadUShort(nodeDisposed, this.nodeDisposed);
							if (i > 0 && array2[i] < array2[i - 1])
							{
								return;
							}
						}
						// Instruction byte count; the instructions are skipped without being read.
						int num4 = PdfNumberReader.ReadUShort(nodeDisposed, this.nodeDisposed);
						long num5 = nodeDisposed.Seek(num4, SeekOrigin.Current);
						// Point count is the last contour's end index plus one; with [3, 7] that
						// is 8.
						int num6 = array2[array2.Length - 1] + 1;
						// Every point needs at least one flag byte, so fewer remaining bytes than
						// points means the data is truncated.
						if ((long)nodeDisposed.Length - nodeDisposed.Position < num6)
						{
							return;
						}
						// Four slots more than the point count, for the four points appended after
						// decoding.
						PdfPoint[] array3 = new PdfPoint[num6 + 4];
						byte[] array4 = new byte[num6 + 4];
						for (i = 0; i < num6; i++)
						{
							byte b2 = (array4[i] = (byte)PdfNumberReader.ReadByte(nodeDisposed));
							array3[i] = new PdfPoint();
							// Bit 8 marks a repeated flag: the next byte says how many following
							// points take the same flag, and the loop index jumps past them.
							// Repeats beyond the point count are dropped by the bounds check.
							if ((array4[i] & 8) != 8)
							{
								continue;
							}
							for (byte b3 = (byte)PdfNumberReader.ReadByte(nodeDisposed); b3 > 0; b3 = (byte)(b3 - 1))
							{
								i++;
								if (i < num6)
								{
									array4[i] = b2;
									array3[i] = new PdfPoint();
								}
							}
						}
						int num7 = 0;
						int num8 = 0;
						// X coordinates are stored as deltas. Bit 2 means a one-byte magnitude
						// whose sign comes from bit 0x10 (set means positive). Without bit 2, bit
						// 0x10 means a delta of 0; otherwise a signed short follows. For example,
						// flag 0x12 with byte 5 adds +5, and flag 0x02 with byte 5 adds -5.
						for (i = 0; i < num6; i++)
						{
							num7 = 0;
							if ((array4[i] & 2) != 0)
							{
								num7 = PdfNumberReader.ReadByte(nodeDisposed);
								if ((array4[i] & 0x10) == 0)
								{
									num7 = -num7;
								}
							}
							else if ((array4[i] & 0x10) == 0)
							{
								num7 = PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
							}
							num8 += num7;
							array3[i].X = num8;
							// Clearing bits 0x02 and 0x10 after X is read leaves bit 0 as the
							// on-curve marker that SaveNetwork tests with & 3.
							array4[i] &= 0xED;
						}
						num7 = 0;
						num8 = 0;
						// Y uses the same scheme with bits 4 and 0x20, accumulating from zero
						// again.
						for (i = 0; i < num6; i++)
						{
							num7 = 0;
							if ((array4[i] & 4) != 0)
							{
								num7 = PdfNumberReader.ReadByte(nodeDisposed);
								if ((array4[i] & 0x20) == 0)
								{
									num7 = -num7;
								}
							}
							else if ((array4[i] & 0x20) == 0)
							{
								num7 = PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
							}
							num8 += num7;
							array3[i].Y = num8;
							array4[i] &= 0xED;
						}
						// The four points from array are placed after the real points, and the
						// count grows to include them before the shift and the transform.
						Array.Copy(array, 0, array3, num6, 4);
						num6 += 4;
						// When the first appended point has a nonzero X, every point is shifted
						// left by that amount.
						if (array[0].X != 0.0)
						{
							double x = array[0].X;
							for (i = 0; i < num6; i++)
							{
								array3[i].X -= x;
							}
						}
						// The transform also covers the appended points, since they are part of
						// the same array.
						if (childGenerator != null)
						{
							childGenerator.TransformPoints(array3);
						}
						// Exceptions thrown while building the path are swallowed, so a bad glyph
						// simply contributes nothing.
						try
						{
							if (SaveNetwork(array2, array3, array4, variableCount))
							{
								nextLog.SplitSolution.Add(variableCount.OrderDirectory());
							}
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Decodes a composite glyph at the stream's current position. Each component's offset and
		/// scale form a PdfMatrix, which is combined with the parent matrix nextLog, and the
		/// referenced glyph is drawn into childGenerator with it. variableCount holds the glyph
		/// indexes on the current recursion path.
		/// </summary>
		private void ExitGroup(Stream nodeDisposed, uint[] rootVariable, GlyphDefinition lockEnabled, PdfMatrix nextLog, ExtensibleGraphicPath childGenerator, HashSet<int> variableCount)
		{
			OtfCompositeGlyph otfCompositeGlyph = null;
			ushort num = 0;
			List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();
			// The contour count and bounding box are read to move past the header; their values
			// aren't used.
			short num2 = PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
			PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
			PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
			PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
			// Components are read until one lacks bit 0x20. Bit 1 selects two signed shorts for
			// the arguments instead of two signed bytes. Bit 8 gives one F2Dot14 scale for both
			// axes, bit 0x40 separate X and Y scales, and bit 0x80 a full 2x2 matrix.
			do
			{
				otfCompositeGlyph = new OtfCompositeGlyph();
				list.Add(otfCompositeGlyph);
				num = PdfNumberReader.ReadUShort(nodeDisposed, this.nodeDisposed);
				otfCompositeGlyph.Flags = num;
				otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(nodeDisposed, this.nodeDisposed);
				otfCompositeGlyph.XScale = 1.0;
				otfCompositeGlyph.YScale = 1.0;
				if ((num & 1) == 1)
				{
					otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
					otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
				}
				else
				{
					otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(nodeDisposed);
					otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(nodeDisposed);
				}
				if ((num & 8) == 8)
				{
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodeDisposed, this.nodeDisposed);
					otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
				}
				else if ((num & 0x40) == 64)
				{
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodeDisposed, this.nodeDisposed);
					otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodeDisposed, this.nodeDisposed);
				}
				else if ((num & 0x80) == 128 || num == 4367)
				{
					otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodeDisposed, this.nodeDisposed);
					otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(nodeDisposed, this.nodeDisposed);
					otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(nodeDisposed, this.nodeDisposed);
					otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodeDisposed, this.nodeDisposed);
				}
			}
			while ((num & 0x20) != 0);
			double xScale = 1.0;
			double scale = 0.0;
			double scale2 = 0.0;
			double yScale = 1.0;
			double argument = 0.0;
			double argument2 = 0.0;
			for (int i = 0; i < list.Count; i++)
			{
				otfCompositeGlyph = list[i];
				int glyphIndex = otfCompositeGlyph.GlyphIndex;
				// The offset, scale and matrix values start from the identity for each component
				// and change only where that component's flags set them.
				xScale = 1.0;
				scale = 0.0;
				scale2 = 0.0;
				yScale = 1.0;
				argument = 0.0;
				argument2 = 0.0;
				// The arguments count as an X/Y offset only when bit 2 is set; otherwise the
				// offset stays zero.
				if ((otfCompositeGlyph.Flags & 2) == 2)
				{
					argument = otfCompositeGlyph.Argument1;
					argument2 = otfCompositeGlyph.Argument2;
				}
				if ((otfCompositeGlyph.Flags & 8) == 8 || (otfCompositeGlyph.Flags & 0x40) == 64)
				{
					xScale = otfCompositeGlyph.XScale;
					yScale = otfCompositeGlyph.YScale;
				}
				if ((otfCompositeGlyph.Flags & 0x80) == 128 || otfCompositeGlyph.Flags == 4367)
				{
					argument = otfCompositeGlyph.Argument1;
					argument2 = otfCompositeGlyph.Argument2;
					xScale = otfCompositeGlyph.XScale;
					scale = otfCompositeGlyph.Scale01;
					scale2 = otfCompositeGlyph.Scale10;
					yScale = otfCompositeGlyph.YScale;
				}
				// The matrix takes the X scale, the two cross terms, the Y scale, then the offset.
				// Multiplying by nextLog carries the outer composite transforms down to nested
				// components.
				PdfMatrix pdfMatrix = new PdfMatrix(xScale, scale, scale2, yScale, argument, argument2);
				if (nextLog != null)
				{
					pdfMatrix.Multiply(nextLog);
				}
				// A component index without a following offset entry, or one already on the
				// recursion path, is skipped; this stops a glyph that includes itself from
				// recursing forever.
				if (glyphIndex < 0 || glyphIndex + 1 >= rootVariable.Length || variableCount.Contains(glyphIndex))
				{
					continue;
				}
				// The index is added before descending and removed afterwards, so the same glyph
				// used by two sibling components is still drawn both times.
				bool flag = variableCount.Add(glyphIndex);
				uint num3 = rootVariable[glyphIndex];
				// The referenced glyph must be longer than its ten-byte header and must start
				// inside the stream.
				if (rootVariable[glyphIndex + 1] > num3 + 10 && num3 < nodeDisposed.Length)
				{
					nodeDisposed.Seek(rootVariable[glyphIndex], SeekOrigin.Begin);
					short num4 = PdfNumberReader.ReadShort(nodeDisposed, this.nodeDisposed);
					// A positive contour count means a simple glyph, which BuildProcess decodes
					// from its own offset; otherwise the component is decoded as another composite
					// at the current position.
					if (num4 > 0)
					{
						long num5 = nodeDisposed.Seek(-2L, SeekOrigin.Current);
						childGenerator.NavigateToolbox();
						BuildProcess(nodeDisposed, rootVariable, glyphIndex, lockEnabled, pdfMatrix, childGenerator);
					}
					else
					{
						ExitGroup(nodeDisposed, rootVariable, lockEnabled, pdfMatrix, childGenerator, variableCount);
					}
				}
				bool flag2 = variableCount.Remove(glyphIndex);
			}
		}

		/// <summary>
		/// Converts decoded contours into path calls. SavePage starts each contour, DetachCondition
		/// adds an on-curve point, and ClearAspect takes an off-curve control point and an end
		/// point. nodeDisposed holds the contour end indexes, and lockEnabled holds the flags,
		/// where bit 0 marks on-curve points.
		/// </summary>
		private bool SaveNetwork(ushort[] nodeDisposed, PdfPoint[] rootVariable, byte[] lockEnabled, ExtensibleGraphicPath nextLog)
		{
			int num = 0;
			for (int i = 0; i < nodeDisposed.Length; i++)
			{
				bool flag = true;
				// num is the contour's first point and num2 its last.
				int num2 = nodeDisposed[i];
				double num3 = rootVariable[num].X;
				double num4 = rootVariable[num].Y;
				double num5 = rootVariable[num2].X;
				double num6 = rootVariable[num2].Y;
				double x = num3;
				double num7 = num4;
				byte b2 = (byte)(lockEnabled[num] & 3);
				if (b2 == 2)
				{
					return false;
				}
				// When the first point is off-curve, the contour starts at the last point if that
				// one is on-curve, and that point then drops from the end of the run. Otherwise it
				// starts at the midpoint of the first and last points. num is stepped back so the
				// loop below revisits the first point.
				if (b2 == 0)
				{
					if ((lockEnabled[num2] & 3) == 1)
					{
						num3 = num5;
						num4 = num6;
						num2--;
					}
					else
					{
						// For example, off-curve first point (0,0) and last point (10,20) give the
						// start (5,10).
						num3 = (num3 + num5) / 2.0;
						num4 = (num4 + num6) / 2.0;
						num5 = num3;
						num6 = num4;
					}
					num--;
				}
				// num3 and num4 now hold the contour's start, which is used again when closing it.
				nextLog.SavePage(num3, num4);
				while (num < num2)
				{
					num++;
					b2 = (byte)(lockEnabled[num] & 3);
					if (b2 == 1)
					{
						nextLog.DetachCondition(rootVariable[num].X, rootVariable[num].Y);
						continue;
					}
					// A run of off-curve points: between two consecutive ones, the implied end
					// point is their midpoint, and the run ends at the next on-curve point.
					// Control points (0,0) and (10,20) followed by on-curve (20,0) give segments
					// ending at (5,10) and then at (20,0).
					if (b2 == 0)
					{
						bool flag2 = false;
						x = rootVariable[num].X;
						num7 = rootVariable[num].Y;
						while (num < num2)
						{
							num++;
							b2 = (byte)(lockEnabled[num] & 3);
							double x2 = rootVariable[num].X;
							double num8 = rootVariable[num].Y;
							if (b2 == 1)
							{
								nextLog.ClearAspect(x, num7, x2, num8);
								flag2 = true;
								break;
							}
							if (b2 != 0)
							{
								return false;
							}
							double x3 = (x + x2) / 2.0;
							double y = (num7 + num8) / 2.0;
							nextLog.ClearAspect(x, num7, x3, y);
							x = x2;
							num7 = num8;
						}
						if (flag2)
						{
							continue;
						}
						// When the run reaches the contour's end, the last curve returns to the
						// start point and the closing DetachCondition is skipped.
						nextLog.ClearAspect(x, num7, num3, num4);
						flag = false;
						break;
					}
					if (num + 1 > num2 || (lockEnabled[num + 1] & 3) != 2)
					{
						return false;
					}
					num += 2;
					double x4 = rootVariable[num - 2].X;
					double num9 = rootVariable[num - 2].Y;
					double x5 = rootVariable[num - 1].X;
					double num10 = rootVariable[num - 1].Y;
					if (num <= num2)
					{
						double x6 = rootVariable[num].X;
						double y2 = rootVariable[num].Y;
						nextLog.ShowTextFile(x4, num9, x5, num10, x6, y2);
					}
					else
					{
						nextLog.ShowTextFile(x4, num9, x5, num10, num3, num4);
						flag = false;
						break;
					}
				}
				// A contour that ended on an on-curve point is closed by passing its start point
				// to DetachCondition again.
				if (flag)
				{
					nextLog.DetachCondition(num3, num4);
				}
				// The next contour begins just after this one's last point; the stored end index
				// is used because num2 may have been decreased.
				num = nodeDisposed[i] + 1;
			}
			// After all contours, two finishing calls are made on the path and success is
			// reported.
			nextLog.HideTreeNode();
			nextLog.RemoveComponent();
			return true;
		}
	}
}

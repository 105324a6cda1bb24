/*
 * Reads glyph outlines from a TrueType-style glyph table stream and replays them as calls on an
 * ExtensibleGraphicPath. Glyph i's bytes run from offsets[i] to offsets[i+1]. ReadCompositeGlyph
 * parses component records, builds a matrix for each one, and recurses into ReadSimpleGlyph or
 * into itself, using a visited set to stop cycles. ReadSimpleGlyph decodes flags and delta-encoded
 * coordinates, transforms the points and passes them to BuildOutline, which turns each contour
 * into line and curve calls. Every read uses the one scratch buffer held by the instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
namespace MivaFen.Render.Uwp{
	internal class DeviceDictionary
	{
		/// <summary>
		/// Scratch array passed to every multi-byte PdfNumberReader read; all methods here reuse
		/// this one array.
		/// </summary>
		byte[] buffer;
		BitmapDesigner designer;

		internal DeviceDictionary(BitmapDesigner owner)
		{
			designer = owner; 
			buffer = new byte[32];
		}

		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			// Each glyph needs a following offset to bound it, so the last entry has no glyph and
			// indexes up to Length-2 are accepted.
			if(glyphIndex < 0 || glyphIndex >= offsets.Length - 1)
			{
				return ;
			}
			uint loc = offsets[glyphIndex];
			// Data of 10 bytes or less holds nothing beyond the header (a count and four 16-bit
			// values). For example, offsets 100 and 110 give an empty glyph, and nothing is drawn.
			if((long) offsets[glyphIndex + 1] <= (long) loc + 10)
			{
				return ;
			}
			stream.Seek((long) offsets[glyphIndex], SeekOrigin.Begin);
			short c = PdfNumberReader.ReadShort(stream, buffer);
			// Only contour counts from 1 to 128 are read here; composite glyphs go through
			// ReadCompositeGlyph.
			if(c <= 0 || c > 128)
			{
				return ;
			}
			// Skips the four 16-bit header values that follow the count.
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfPoint[] phantoms = new [] {new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()};
			int i = 0;
			ushort[] endPts = new ushort[c];
			for(i = 0;i < c;i++)
			{
				endPts[i] = PdfNumberReader.ReadUShort(stream, buffer);
				// End indexes must not decrease, because each one ends the contour that starts
				// right after the previous one.
				if(i > 0 && endPts[i] < endPts[i - 1])
				{
					return ;
				}
			}
			int instSize = PdfNumberReader.ReadUShort(stream, buffer);
			stream.Seek((long) instSize, SeekOrigin.Current);
			// The point count is the last end index plus one; for example, ends {3, 7} give 8
			// points.
			int n = endPts[endPts.Length - 1] + 1;
			// Each point needs at least one flag byte, so fewer remaining bytes than points cannot
			// hold the glyph.
			if(stream.Length - stream.Position < n)
			{
				return ;
			}
			// The four extra slots take the phantom points after decoding.
			PdfPoint[] points = new PdfPoint[n + 4];
			byte[] flags = new byte[n + 4];
			for(i = 0;i < n;i++)
			{
				byte flag = (byte) PdfNumberReader.ReadByte(stream);
				flags[i] = flag;
				points[i] = new PdfPoint();
				// Bit 8 means the next byte is a repeat count: that many following points reuse
				// this flag and i skips past them. Repeats beyond n are dropped.
				if((flags[i] & 8) == 8)
				{
					for(byte repeat = (byte) PdfNumberReader.ReadByte(stream);repeat > 0;repeat--)
					{
						i++;
						if(i < n)
						{
							flags[i] = flag;
							points[i] = new PdfPoint();
						}
					}
				}
			}
			int v = 0;
			int coord = 0;
			// X values are deltas summed from zero. With bit 2 set, one byte is read and is
			// positive only when bit 16 is set. With bit 2 clear, bit 16 set means no change and
			// bit 16 clear means a signed 16-bit delta. For example, byte 10 with bits 2 and 16,
			// then byte 3 with bit 2 only, give X values 10 and 7.
			for(i = 0;i < n;i++)
			{
				v = 0;
				if((flags[i] & 2) != 0)
				{
					v = PdfNumberReader.ReadByte(stream);
					if((flags[i] & 16) == 0)
					{
						v =  - v;
					}
				}
				else
				{
					if((flags[i] & 16) == 0)
					{
						v = PdfNumberReader.ReadShort(stream, buffer);
					}
				}
				coord += v;
				points[i].X = coord;
				// Clearing bits 2 and 16 leaves bit 1, the on-curve bit, as the only low bit that
				// BuildOutline reads; bits 4 and 32 stay set for the Y pass.
				flags[i] = (byte) (flags[i] & ~0x12);
			}
			v = 0;
			coord = 0;
			// Y uses the same scheme, with bit 4 for the one-byte form and bit 32 for the sign or
			// no change.
			for(i = 0;i < n;i++)
			{
				v = 0;
				if((flags[i] & 4) != 0)
				{
					v = PdfNumberReader.ReadByte(stream);
					if((flags[i] & 32) == 0)
					{
						v =  - v;
					}
				}
				else
				{
					if((flags[i] & 32) == 0)
					{
						v = PdfNumberReader.ReadShort(stream, buffer);
					}
				}
				coord += v;
				points[i].Y = coord;
				flags[i] = (byte) (flags[i] & ~0x12);
			}
			// The phantom points are appended after the outline so that the shift and the matrix
			// below move them with it.
			Array.Copy(phantoms, 0, points, n, 4);
			n += 4;
			if(phantoms[0].X != 0)
			{
				double xShift = phantoms[0].X;
				for(i = 0;i < n;i++)
				{
					points[i].X = points[i].X - xShift;
				}
			}
			// With a null matrix the decoded coordinates are used untransformed.
			if(matrix != null)
			{
				matrix.TransformPoints(points);
			}
			// Any exception while building is swallowed. A bookmark is added to JoinDeployment
			// only when BuildOutline returns true.
			try
			{
				if(BuildOutline(endPts, points, flags, path))
				{
					glyph.JoinDeployment.Add(path.AllocateBookmark());
				}
			}catch
			{
			}
		}

		/// <summary>
		/// Expects the stream just past the composite glyph's contour count; the recursive call
		/// below also relies on this. Collects every component record first, then reads each
		/// referenced glyph with its own matrix.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
		{
			MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph cg = null;
			ushort fl = 0;
			IList<MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph> cgs = new List<MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph>();
			// Skips the four 16-bit header values.
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			// Bit 1 selects 16-bit rather than signed-byte arguments. Bit 8 gives one scale for
			// both axes, bit 64 separate X and Y scales, and bit 128 four matrix values. Bit 32
			// means another record follows.
			do
			{
				cg = new MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph();
				cgs.Add(cg);
				fl = PdfNumberReader.ReadUShort(stream, buffer);
				cg.Flags = fl;
				cg.GlyphIndex = PdfNumberReader.ReadUShort(stream, buffer);
				cg.XScale = 1;
				cg.YScale = 1;
				if((fl & 1) == 1)
				{
					cg.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
					cg.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
				}
				else
				{
					cg.Argument1 = (sbyte) PdfNumberReader.ReadByte(stream);
					cg.Argument2 = (sbyte) PdfNumberReader.ReadByte(stream);
				}
				if((fl & 8) == 8)
				{
					cg.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
					cg.YScale = cg.XScale;
				}
				else
				{
					if((fl & 64) == 64)
					{
						cg.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
						cg.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
					}
					else
					{
						if((fl & 128) == 128 || fl == 4367)
						{
							cg.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
							cg.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
							cg.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
							cg.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
						}
					}
				}
			}
			while((fl & 32) != 0);
			double a = 1,b = 0,c = 0,d = 1,xTrans = 0,yTrans = 0;
			int gl;
			int i = 0;
			while(i < cgs.Count)
			{
				cg = cgs[i];
				gl = cg.GlyphIndex;
				a = 1; b = 0; c = 0; d = 1; xTrans = 0; yTrans = 0;
				// With bit 2 set, the arguments become the X and Y offsets; without it they are
				// unused unless the four-value branch below applies.
				if((cg.Flags & 2) == 2)
				{
					xTrans = cg.Argument1;
					yTrans = cg.Argument2;
				}
				if((cg.Flags & 8) == 8 || (cg.Flags & 64) == 64)
				{
					a = cg.XScale;
					d = cg.YScale;
				}
				if((cg.Flags & 128) == 128 || cg.Flags == 4367)
				{
					xTrans = cg.Argument1;
					yTrans = cg.Argument2;
					a = cg.XScale;
					b = cg.Scale01;
					c = cg.Scale10;
					d = cg.YScale;
				}
				// a, b, c, d and the offsets keep their defaults when this one's flags do not set them.
				var cm = new PdfMatrix(a, b, c, d, xTrans, yTrans);
				// Each component matrix is combined with the caller's matrix, so nested components
				// inherit the outer transform.
				if(matrix != null)
				{
					cm.Multiply(matrix);
				}
				// visited holds the glyphs on the current recursion chain, so a component that
				// refers to an ancestor is skipped. Removing gl afterwards still lets sibling
				// components reuse the same glyph.
				if(gl >= 0 && gl < offsets.Length - 1 && !visited.Contains(gl))
				{
					visited.Add(gl);
					uint loc = offsets[gl];
					if((long) offsets[gl + 1] > (long) loc + 10)
					{
						if((long) loc < stream.Length)
						{
							stream.Seek((long) offsets[gl], SeekOrigin.Begin);
							short contourCount = PdfNumberReader.ReadShort(stream, buffer);
							// A positive count means a simple glyph. Otherwise the component is
							// read recursively from just past its count.
							if(contourCount > 0)
							{
								stream.Seek(-2, SeekOrigin.Current);
								path.FindXmlFile();
								ReadSimpleGlyph(stream, offsets, gl, glyph, cm, path);
							}
							else
							{
								ReadCompositeGlyph(stream, offsets, glyph, cm, path, visited);
							}
						}
					}
					visited.Remove(gl);
				}
				i++;
			}
		}

		/// <summary>
		/// Walks each contour from its first point to endPoints[j]: one start call, lines for
		/// on-curve points, and curves for off-curve runs. Returns false at the first flag pattern
		/// it cannot place, before the two final path calls.
		/// </summary>
		private bool BuildOutline(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			double startX,startY,endX,endY,ctrlX,ctrlY;
			int i = 0;
			int j, endPoint;
			byte flag;
			bool closeContour;
			for(j = 0;j < endPoints.Length;j++)
			{
				closeContour = true;
				endPoint = endPoints[j];
				startX = points[i].X;
				startY = points[i].Y;
				endX = points[endPoint].X;
				endY = points[endPoint].Y;
				ctrlX = startX;
				ctrlY = startY;
				flag = (byte) (flags[i] & 0x3);
				if(flag == 2)
				{
					return false;
				}
				// If the first point is off-curve, the contour starts at the last point when that
				// one is on-curve, and that point is dropped from the walk. Otherwise it starts at
				// the midpoint of the first and last points. For example, off-curve (0,0) and
				// (10,0) start at (5,0). i steps back so the first point is revisited as a
				// control.
				if(flag == 0)
				{
					if((flags[endPoint] & 0x3) == 1)
					{
						startX = endX;
						startY = endY;
						endPoint--;
					}
					else
					{
						startX = (startX + endX) / 2;
						startY = (startY + endY) / 2;
						endX = startX;
						endY = startY;
					}
					i--;
				}
				path.ViewActivator(startX, startY);
				while(i < endPoint)
				{
					i++;
					flag = (byte) (flags[i] & 0x3);
					if(flag == 1)
					{
						path.ResolveIcon(points[i].X, points[i].Y);
					}
					else
					{
						if(flag == 0)
						{
							bool reachedOnCurve =  false;
							ctrlX = points[i].X;
							ctrlY = points[i].Y;
							// Two off-curve points in a row imply an on-curve midpoint. Controls
							// (0,0) and (10,0) give a curve ending at (5,0), and (10,0) becomes
							// the next control.
							while(i < endPoint)
							{
								i++;
								flag = (byte) (flags[i] & 0x3);
								double px = points[i].X;
								double py = points[i].Y;
								if(flag == 1)
								{
									path.SelectAddin(ctrlX, ctrlY, px, py);
									reachedOnCurve = true;
									break;
								}
								else
								{
									if(flag != 0)
									{
										return false;
									}
								}
								double cx = (ctrlX + px) / 2;
								double cy = (ctrlY + py) / 2;
								path.SelectAddin(ctrlX, ctrlY, cx, cy);
								ctrlX = px;
								ctrlY = py;
							}
							// If the contour ends while off-curve, the last control curves back to
							// the start and the closing line is skipped.
							if(reachedOnCurve)
							{
								continue;
							}
							path.SelectAddin(ctrlX, ctrlY, startX, startY);
							closeContour = false;
							break;
						}
						else
						{
							// A point flagged 2 needs a second one right after it. The pair are
							// passed first, and the end is the following point, or the contour
							// start when none remains.
							if(i + 1 > endPoint || (flags[i + 1] & 0x3) != 2)
							{
								return false;
							}
							i += 2;
							double p1x = points[i - 2].X;
							double p1y = points[i - 2].Y;
							double p2x = points[i - 1].X;
							double p2y = points[i - 1].Y;
							if(i <= endPoint)
							{
								double p3x = points[i].X;
								double p3y = points[i].Y;
								path.ConnectWindow(p1x, p1y, p2x, p2y, p3x, p3y);
							}
							else
							{
								path.ConnectWindow(p1x, p1y, p2x, p2y, startX, startY);
								closeContour = false;
								break;
							}
						}
					}
				}
				if(closeContour)
				{
					path.ResolveIcon(startX, startY);
				}
				// i is reset from the stored end index because the off-curve start case shifted
				// both i and endPoint.
				i = endPoints[j] + 1;
			}
			path.UnregisterNetwork();
			path.CloneFunction();
			return true;
		}
	}
}

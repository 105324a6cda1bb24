/*
 * Builds glyph outlines from TrueType glyf data. ReadSimpleGlyph decodes contour end points, flags
 * and delta-encoded coordinates, applies an optional matrix, and passes the points to
 * BuildContours, which writes lines and curves into the shared path. Each finished outline is
 * added to the GlyphDefinition. ReadCompositeGlyph reads component records, combines each
 * component's transform with its parent's, and recurses. The 32-byte buffer is scratch space for
 * all numeric reads.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;

namespace SeldaZo
{
	internal class DeviceInfo
	{
		private byte[] buffer;

		private ClientLoader font;

		internal DeviceInfo(ClientLoader font)
		{
			this.font = font;
			this.buffer = new byte[32];
		}

		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			uint start;
			if (glyphIndex < 0 || glyphIndex >= offsets.Length)
			{
				return;
			}
			start = offsets[glyphIndex];
			// A glyph of 10 bytes or fewer holds at most its header, so no outline is added.
			if (offsets[glyphIndex + 1] - start <= 10)
			{
				return;
			}
			stream.Seek((long)offsets[glyphIndex], SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
			// Zero contours means an empty glyph. A negative count marks a composite, which this
			// method does not decode. More than 128 contours is rejected.
			if (contourCount <= 0)
			{
				return;
			}
			if (contourCount > 128)
			{
				return;
			}
			short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
			PdfPoint[] phantomPoints = (new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
			});
			int index = 0;
			ushort[] endPoints = new ushort[(int)contourCount];
			for (index = 0; index < contourCount; index++)
			{
				endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
			}
			int instructionLength = (int)PdfNumberReader.ReadUShort(stream, this.buffer);
			stream.Seek((long)instructionLength, SeekOrigin.Current);
			int pointCount = endPoints[endPoints.Length - 1] + 1;
			// Every point needs at least one flag byte, so a stream too short for that ends the
			// glyph early.
			if (stream.Length - stream.Position < pointCount)
			{
				return;
			}
			PdfPoint[] points = (new PdfPoint[pointCount + 4]);
			byte[] flags = new byte[pointCount + 4];
			for (index = 0; index < pointCount; index++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[index] = flag;
				points[index] = (new PdfPoint());
				// Bit 8 means the next byte repeats this flag that many more times. The inner loop
				// moves index past the copies, and copies beyond pointCount are dropped. For
				// example, flag then count 3 fills four entries.
				if ((flags[index] & 8) == 8)
				{
					byte repeat = (byte)PdfNumberReader.ReadByte(stream);
					while (repeat > 0)
					{
						index++;
						if (index < pointCount)
						{
							flags[index] = flag;
							points[index] = (new PdfPoint());
						}
						repeat--;
					}
				}
			}
			int delta = 0;
			int coordinate = 0;
			for (index = 0; index < pointCount; index++)
			{
				delta = 0;
				// Bit 2 reads an unsigned byte delta, which is positive only when bit 16 is set.
				// Without bit 2, bit 16 means delta 0; otherwise a signed 16-bit delta follows.
				// For example, flag 0x12 with byte 5 turns X 100 into 105, and flag 0x02 turns it
				// into 95.
				if ((flags[index] & 2) != 0)
				{
					delta = (int)PdfNumberReader.ReadByte(stream);
					if ((flags[index] & 16) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[index] & 16) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate = coordinate + delta;
				points[index].X = (double)coordinate;
				// After bits 2 and 16 are cleared, flags & 3 yields 1 for an on-curve point and 0
				// for a control point. The Y pass still reads bits 4 and 32.
				flags[index] = (byte)(flags[index] & ~18);
			}
			delta = 0;
			coordinate = 0;
			for (index = 0; index < pointCount; index++)
			{
				delta = 0;
				if ((flags[index] & 4) != 0)
				{
					delta = (int)PdfNumberReader.ReadByte(stream);
					if ((flags[index] & 32) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[index] & 32) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate = coordinate + delta;
				points[index].Y = (double)coordinate;
				flags[index] = (byte)(flags[index] & ~18);
			}
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount = pointCount + 4;
			if (phantomPoints[0].X != 0)
			{
				double shift = phantomPoints[0].X;
				for (index = 0; index < pointCount; index++)
				{
					points[index].X = points[index].X - shift;
				}
			}
			if (matrix != null)
			{
				matrix.TransformPoints(points);
			}
			// If BuildContours returns false or throws, no outline is added for this glyph, and
			// the exception is swallowed.
			try
			{
				if (BuildContours(endPoints, points, flags, path))
				{
					glyph.CloseTeltanex.Add(path.SaveLine());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Expects the stream to be positioned just past the contour count. It reads records until
		/// one lacks bit 32. Bit 1 chooses 16-bit or signed 8-bit arguments. Bit 8, 64 or 128
		/// chooses a single scale, separate X and Y scales, or a 2x2 matrix in F2Dot14 form, and
		/// the exact value 0x110F is also read as a 2x2 matrix. visited holds the indices on the
		/// current recursion path, which stops component cycles while sibling components may still
		/// repeat a glyph.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
		{
			OtfCompositeGlyph component = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> components = (new List<OtfCompositeGlyph>());
			short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
			do
			{
				component = (new OtfCompositeGlyph());
				components.Add(component);
				flags = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.Flags = flags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1;
				component.YScale = 1;
				if ((flags & 1) == 1)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				else
				{
					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}
				if ((flags & 8) == 8)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = component.XScale;
				}
				else if ((flags & 64) == 64)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((flags & 128) == 128 || flags == 0x110F)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			}
			while ((flags & 32) != 0);
			double scaleX = 1;
			double scale01 = 0;
			double scale10 = 0;
			double scaleY = 1;
			double offsetX = 0;
			double offsetY = 0;
			int componentIndex;
			int index = 0;
			while (index < components.Count)
			{
				component = components[index];
				componentIndex = component.GlyphIndex;
				scaleX = 1;
				scale01 = 0;
				scale10 = 0;
				scaleY = 1;
				offsetX = 0;
				offsetY = 0;
				// The arguments become offsets only when bit 2 is set. The 2x2 case below uses
				// them as offsets regardless of bit 2.
				if ((component.Flags & 2) == 2)
				{
					offsetX = component.Argument1;
					offsetY = component.Argument2;
				}
				if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
				{
					scaleX = component.XScale;
					scaleY = component.YScale;
				}
				if ((component.Flags & 128) == 128 || component.Flags == 0x110F)
				{
					offsetX = component.Argument1;
					offsetY = component.Argument2;
					scaleX = component.XScale;
					scale01 = component.Scale01;
					scale10 = component.Scale10;
					scaleY = component.YScale;
				}
				// Multiply folds in the parent's matrix, so nested components build up the scale
				// and offset of every level.
				PdfMatrix transform = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
				if (matrix != null)
				{
					transform.Multiply(matrix);
				}
				if (componentIndex >= 0 && componentIndex < offsets.Length)
				{
					if (!visited.Contains(componentIndex))
					{
						visited.Add(componentIndex);
						uint start = offsets[componentIndex];
						if (offsets[componentIndex + 1] > start + 10)
						{
							if (start < stream.Length)
							{
								stream.Seek((long)offsets[componentIndex], SeekOrigin.Begin);
								// A positive count means a simple glyph, so the stream steps back
								// 2 bytes because ReadSimpleGlyph reads the count itself.
								if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
								{
									stream.Seek(-2, SeekOrigin.Current);
									path.LoadMemory();
									ReadSimpleGlyph(stream, offsets, componentIndex, glyph, transform, path);
								}
								else
								{
									ReadCompositeGlyph(stream, offsets, glyph, transform, path, visited);
								}
							}
						}
						visited.Remove(componentIndex);
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Each point is classified by flags &amp; 3: 1 is on-curve, 0 is a quadratic control, and
		/// 2 is a cubic control that must come in a pair. Between two consecutive quadratic
		/// controls there is an implied on-curve midpoint. For example, controls (0,0) and (10,0)
		/// emit a curve that ends at (5,0). The method returns false on a sequence it cannot
		/// follow.
		/// </summary>
		private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			int current = 0;
			int last;
			double startX;
			double startY;
			double lastX;
			double lastY;
			double controlX;
			double controlY;
			byte kind;
			bool closeWithLine;
			int contour = 0;
			for (contour = 0; contour < endPoints.Length; contour++)
			{
				closeWithLine = true;
				last = endPoints[contour];
				startX = points[current].X;
				startY = points[current].Y;
				lastX = points[last].X;
				lastY = points[last].Y;
				controlX = startX;
				controlY = startY;
				kind = (byte)(flags[current] & 3);
				if (kind == 2)
				{
					return false;
				}
				// A contour that starts off-curve begins at its last point when that point is
				// on-curve, and that point is then dropped from the loop. Otherwise it begins at
				// the midpoint of its first and last points. current steps back one so the first
				// point is visited again as a control.
				if (kind == 0)
				{
					if ((flags[last] & 3) == 1)
					{
						startX = lastX;
						startY = lastY;
						last = last - 1;
					}
					else
					{
						startX = (startX + lastX) / 2;
						startY = (startY + lastY) / 2;
						lastX = startX;
						lastY = startY;
					}
					current = current - 1;
				}
				path.DisposeTextFile(startX, startY);
				while (current < last)
				{
					current = current + 1;
					kind = (byte)(flags[current] & 3);
					if (kind == 1)
					{
						path.AttachFunction(points[current].X, points[current].Y);
					}
					else if (kind == 0)
					{
						bool closed = false;
						controlX = points[current].X;
						controlY = points[current].Y;
						double nextX, nextY, midX, midY;
						while (current < last)
						{
							current = current + 1;
							kind = (byte)(flags[current] & 3);
							nextX = points[current].X;
							nextY = points[current].Y;
							if (kind == 1)
							{
								path.DisposeTreeNode(controlX, controlY, nextX, nextY);
								closed = true;
								break;
							}
							if (kind != 0)
							{
								return false;
							}
							midX = (controlX + nextX) / 2;
							midY = (controlY + nextY) / 2;
							path.DisposeTreeNode(controlX, controlY, midX, midY);
							controlX = nextX;
							controlY = nextY;
						}
						if (closed)
						{
							continue;
						}
						// The control chain ran to the contour's end, so a final curve returns to
						// the start point and no closing line is drawn.
						path.DisposeTreeNode(controlX, controlY, startX, startY);
						closeWithLine = false;
						break;
					}
					else
					{
						// A cubic needs a second control right after the first. If the end point
						// would fall past the contour's last point, the curve ends at the start
						// point instead.
						if (current + 1 > last || (flags[current + 1] & 3) != 2)
						{
							return false;
						}
						current = current + 2;
						double control1X = points[current - 2].X;
						double control1Y = points[current - 2].Y;
						double control2X = points[current - 1].X;
						double control2Y = points[current - 1].Y;
						if (current <= last)
						{
							double endX = points[current].X;
							double endY = points[current].Y;
							path.ShowBuilder(control1X, control1Y, control2X, control2Y, endX, endY);
						}
						else
						{
							path.ShowBuilder(control1X, control1Y, control2X, control2Y, startX, startY);
							closeWithLine = false;
							break;
						}
					}
				}
				if (closeWithLine)
				{
					path.AttachFunction(startX, startY);
				}
				// Resets current from endPoints, which undoes any earlier step back, so the next
				// contour starts right after this one.
				current = endPoints[contour] + 1;
			}
			path.UnregisterBuilder();
			path.AddPackage();
			return true;
		}
	}
}

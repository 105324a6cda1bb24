/*
 * Turns TrueType-style glyph outline data from a seekable stream into path segments, using a
 * per-glyph offset array to find each glyph's bytes. ReadSimpleGlyph decodes contour end indices,
 * flags and delta-encoded coordinates, transforms the points and hands them to BuildContours.
 * BuildContours walks each contour and emits line and curve calls on an ExtensibleGraphicPath.
 * ReadCompositeGlyph reads component records, builds one matrix per component and recurses into
 * simple or composite components. A HashSet of glyph indices breaks reference cycles, and the
 * 32-byte buffer is shared scratch space for every numeric read.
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
	internal class MenuToken
	{
		private byte[] buffer;

		private DriveManager manager;

		internal MenuToken(DriveManager manager)
		{
			this.manager = manager;
			this.buffer = new byte[32];
		}

		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			if (glyphIndex < 0 || glyphIndex >= offsets.Length - 1)
			{
				return;
			}
			uint start = offsets[glyphIndex];
			// The next glyph's offset bounds this glyph's data, so 10 bytes or fewer cannot hold
			// even the contour count and bounding box.
			if (offsets[glyphIndex + 1] - start <= 10U)
			{
				return;
			}
			stream.Seek((long)((ulong)offsets[glyphIndex]), SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
			// Only 1 to 128 contours are decoded here; a zero or negative count returns with
			// nothing added to the path.
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}
			// The first bounding-box value is read only to advance the stream.
			PdfNumberReader.ReadShort(stream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
			PdfPoint[] phantomPoints = new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			int i = 0;
			ushort[] endPoints = new ushort[(int)contourCount];
			i = 0;
			while (i < (int)contourCount)
			{
				endPoints[i] = PdfNumberReader.ReadUShort(stream, this.buffer);
				// End indices must not decrease, because each contour's points run from the
				// previous end plus one up to its own end.
				if (i > 0 && endPoints[i] < endPoints[i - 1])
				{
					return;
				}
				i++;
			}
			int instructionLength = (int)PdfNumberReader.ReadUShort(stream, this.buffer);
			// Skips the hinting instructions without reading them.
			long position = (long)stream.Seek((long)instructionLength, SeekOrigin.Current);
			// The last contour's end index plus one gives the total point count, for example end
			// points {3, 7} give 8 points.
			int pointCount = (int)(endPoints[endPoints.Length - 1] + 1);
			// Each point needs at least one flag byte, so fewer remaining bytes than points aborts
			// the glyph.
			if (stream.Length - stream.Position < (long)pointCount)
			{
				return;
			}
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			i = 0;
			while (i < pointCount)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[i] = flag;
				points[i] = new PdfPoint();
				// With bit 8 set, the next byte counts extra points that reuse this flag; flag
				// 0x09 followed by 3 fills four entries. The i < pointCount check stops an
				// oversized count from writing past the array.
				if ((flags[i] & 8) == 8)
				{
					byte repeat = (byte)PdfNumberReader.ReadByte(stream);
					while (repeat > 0)
					{
						i++;
						if (i < pointCount)
						{
							flags[i] = flag;
							points[i] = new PdfPoint();
						}
						repeat -= 1;
					}
				}
				i++;
			}
			int delta = 0;
			int coordinate = 0;
			i = 0;
			while (i < pointCount)
			{
				delta = 0;
				// Bit 2 means a one-byte magnitude, and bit 16 then gives its sign. Without bit 2,
				// bit 16 means "same as previous" (delta 0), and otherwise a signed 16-bit delta
				// follows.
				if ((flags[i] & 2) != 0)
				{
					delta = (int)((short)PdfNumberReader.ReadByte(stream));
					if ((flags[i] & 16) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 16) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, this.buffer);
				}
				// Coordinates are cumulative; deltas 10 then -3 give X values 10 and 7.
				coordinate += delta;
				points[i].X = (double)coordinate;
				// Masking with 237 clears the bits worth 2 and 16, so flags & 3 later holds only
				// the on-curve bit.
				flags[i] &= 237;
				i++;
			}
			delta = 0;
			coordinate = 0;
			i = 0;
			while (i < pointCount)
			{
				delta = 0;
				if ((flags[i] & 4) != 0)
				{
					delta = (int)((short)PdfNumberReader.ReadByte(stream));
					if ((flags[i] & 32) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 32) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[i].Y = (double)coordinate;
				flags[i] &= 237;
				i++;
			}
			// Four extra points are appended after the outline points and go through the same
			// shift and transform, but BuildContours only reads indices up to the last end point.
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double shift = phantomPoints[0].X;
				i = 0;
				while (i < pointCount)
				{
					points[i].X -= shift;
					i++;
				}
			}
			// Points are transformed before contours are built, so composite placement and scaling
			// are already applied.
			if (matrix != null)
			{
				matrix.TransformPoints(points);
			}
			// Any exception while building contours is swallowed, and the path is added to
			// glyph.ConnectActivity only when BuildContours reports success.
			try
			{
				if (this.BuildContours(endPoints, points, flags, path))
				{
					glyph.ConnectActivity.Add(path.SortControl());
				}
			}
			catch
			{
			}
		}

		private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
		{
			OtfCompositeGlyph component = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
			// The caller has already consumed the contour count, so reading starts at the bounding
			// box.
			short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				flags = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.Flags = (ushort)((int)flags);
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1.0;
				component.YScale = 1.0;
				// Flag bit 1 selects 16-bit arguments; otherwise each argument is a signed byte.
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
				// Bit 8 gives one uniform scale, bit 64 gives separate X and Y scales, and bit 128
				// gives a full 2x2 matrix. Only the first matching branch is read.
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
				else if ((flags & 128) == 128 || flags == 4367)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			}
			while ((flags & 32) != 0);
			// These values are reset for each component, so a component without scale or offset
			// flags uses the identity.
			double scaleX = 1.0;
			double scale01 = 0.0;
			double scale10 = 0.0;
			double scaleY = 1.0;
			double offsetX = 0.0;
			double offsetY = 0.0;
			for (int i = 0; i < components.Count; i++)
			{
				component = components[i];
				int glyphIndex = component.GlyphIndex;
				scaleX = 1.0; scale01 = 0.0; scale10 = 0.0; scaleY = 1.0; offsetX = 0.0; offsetY = 0.0;
				// Bit 2 makes the two arguments an X/Y offset.
				if ((component.Flags & 2) == 2)
				{
					offsetX = (double)component.Argument1;
					offsetY = (double)component.Argument2;
				}
				if ((component.Flags & 8) == 8 || (component.Flags & 64) == 64)
				{
					scaleX = component.XScale;
					scaleY = component.YScale;
				}
				if ((component.Flags & 128) == 128 || component.Flags == 4367)
				{
					offsetX = (double)component.Argument1;
					offsetY = (double)component.Argument2;
					scaleX = component.XScale;
					scale01 = component.Scale01;
					scale10 = component.Scale10;
					scaleY = component.YScale;
				}
				PdfMatrix componentMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
				if (matrix != null)
				{
					// The parent matrix is combined into each component's matrix, so nested
					// composites accumulate their transforms.
					componentMatrix.Multiply(matrix);
				}
				if (glyphIndex >= 0 && glyphIndex < offsets.Length - 1)
				{
					// A glyph already on the current recursion chain is skipped, which stops
					// self-referencing composites from looping forever.
					bool isVisited = visited.Contains(glyphIndex);
					if (!isVisited)
					{
						visited.Add(glyphIndex);
						uint start = offsets[glyphIndex];
						if (offsets[glyphIndex + 1] > start + 10U && (ulong)start < (ulong)stream.Length)
						{
							stream.Seek((long)((ulong)offsets[glyphIndex]), SeekOrigin.Begin);
							// A positive contour count means a simple glyph; any other count
							// recurses as a composite with the stream just past the count.
							if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
							{
								stream.Seek(-2L, SeekOrigin.Current);
								path.DisconnectFile();
								this.ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, componentMatrix, path);
							}
							else
							{
								this.ReadCompositeGlyph(stream, offsets, glyph, componentMatrix, path, visited);
							}
						}
						// Removing the index after the component lets later sibling components
						// reuse the same glyph.
						bool removed = visited.Remove(glyphIndex);
					}
				}
			}
		}

		private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			int index = 0;
			for (int i = 0; i < endPoints.Length; i++)
			{
				bool closePath = true;
				int end = (int)endPoints[i];
				double startX = points[index].X;
				double startY = points[index].Y;
				double endX = points[end].X;
				double endY = points[end].Y;
				double controlX = startX;
				double controlY = startY;
				// A point type of 1 means on-curve and 0 means off-curve control; a contour
				// starting with type 2 makes the whole glyph fail.
				byte pointType = (byte)(flags[index] & 3);
				if (pointType == 2)
				{
					return false;
				}
				// For an off-curve first point, the contour starts at the last point when that
				// point is on-curve, and end is reduced so it is not emitted twice. Otherwise it
				// starts at the midpoint of the first and last points, for example (0,0) and
				// (10,0) give (5,0). Decrementing index lets the loop revisit the first point.
				if (pointType == 0)
				{
					if ((flags[end] & 3) == 1)
					{
						startX = endX;
						startY = endY;
						end--;
					}
					else
					{
						startX = (startX + endX) / 2.0;
						startY = (startY + endY) / 2.0;
						endX = startX;
						endY = startY;
					}
					index--;
				}
				path.ChangePlugin(startX, startY);
				while (index < end)
				{
					index++;
					pointType = (byte)(flags[index] & 3);
					if (pointType == 1)
					{
						path.UpdateTemplate(points[index].X, points[index].Y);
					}
					else if (pointType == 0)
					{
						// Consecutive off-curve points get an implied on-curve midpoint between
						// each pair. The run ends at the next on-curve point, or at the contour
						// start if none follows.
						bool reachedOnCurve = false;
						controlX = points[index].X;
						controlY = points[index].Y;
						while (index < end)
						{
							index++;
							pointType = (byte)(flags[index] & 3);
							double x = points[index].X;
							double y = points[index].Y;
							if (pointType == 1)
							{
								path.AttachStream(controlX, controlY, x, y);
								reachedOnCurve = true;
								break;
							}
							if (pointType != 0)
							{
								return false;
							}
							double midX = (controlX + x) / 2.0;
							double midY = (controlY + y) / 2.0;
							path.AttachStream(controlX, controlY, midX, midY);
							controlX = x;
							controlY = y;
						}
						if (reachedOnCurve)
						{
							continue;
						}
						path.AttachStream(controlX, controlY, startX, startY);
						// The curve back to the start has already closed the contour, so no
						// closing segment is added.
						closePath = false;
						break;
					}
					else
					{
						// A type-2 point must be followed by another type-2 point. The pair is
						// used as two control points, and the endpoint is the next point or the
						// contour start.
						if (index + 1 > end || (flags[index + 1] & 3) != 2)
						{
							return false;
						}
						index += 2;
						double x1 = points[index - 2].X;
						double y1 = points[index - 2].Y;
						double x2 = points[index - 1].X;
						double y2 = points[index - 1].Y;
						if (index <= end)
						{
							double x3 = points[index].X;
							double y3 = points[index].Y;
							path.RemoveAssistant(x1, y1, x2, y2, x3, y3);
						}
						else
						{
							path.RemoveAssistant(x1, y1, x2, y2, startX, startY);
							closePath = false;
							break;
						}
					}
				}
				if (closePath)
				{
					path.UpdateTemplate(startX, startY);
				}
				// Restarts from the stored end index because the off-curve start handling may have
				// shifted index and end.
				index = (int)(endPoints[i] + 1);
			}
			// These two calls run once after all contours, and only when no contour failed.
			path.GenerateToolbar();
			path.OrderEditor();
			return true;
		}
	}
}

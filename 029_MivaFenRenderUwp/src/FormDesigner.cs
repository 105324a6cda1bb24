/*
 * Turns TrueType-style outline data from a glyph table stream into contours on an
 * ExtensibleGraphicPath, and appends each finished outline to a GlyphDefinition. Glyph boundaries
 * come from an offsets array in which glyph i spans offsets i to i+1. ReadSimpleGlyph decodes
 * contour ends, flags and delta-coded coordinates, applies the matrix and hands the points to
 * BuildGlyphPath. ReadCompositeGlyph reads component records, builds a combined matrix for each,
 * and recurses into simple or composite glyphs. The byte buffer and the set of composites being
 * expanded are shared by every call on one instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
	internal class FormDesigner
	{

		private PartitionInfo partitionInfo;

		private byte[] buffer;

		/// <summary>
		/// Glyph indices of the composites being expanded on the current recursion chain. A
		/// component that names one of them is skipped, so a composite that refers to itself,
		/// directly or through a cycle, cannot recurse without end.
		/// </summary>
		private HashSet<int> activeComposites = new HashSet<int>();

		internal FormDesigner(PartitionInfo partitionInfo)
		{
			this.partitionInfo = partitionInfo;
			this.buffer = new byte[32];
		}

		/// <summary>
		/// glyphOffsets must hold one more entry than there are glyphs. A glyph is skipped without
		/// output if its data is 10 bytes or fewer, if its contour count is not positive or is
		/// above 128, or if any contour end exceeds the last one.
		/// </summary>
		private void ReadSimpleGlyph(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
			{
				return;
			}
			uint offset = glyphOffsets[glyphIndex];
			if (glyphOffsets[glyphIndex + 1] - offset <= 10u)
			{
				return;
			}
			stream.Seek((long)((ulong)glyphOffsets[glyphIndex]), SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}
			// The four bounding-box shorts are read and discarded.
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfPoint[] phantomPoints = new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			int index = 0;
			ushort[] contourEnds = new ushort[(int)contourCount];
			index = 0;
			for (; index < (int)contourCount; index++)
			{
				contourEnds[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
			}
			// The hinting instructions are skipped by seeking past their length.
			int instructionLength = (int)PdfNumberReader.ReadUShort(stream, this.buffer);
			long position = stream.Seek(instructionLength, SeekOrigin.Current);
			int pointCount = (int)(contourEnds[contourEnds.Length - 1] + 1);
			// This is a coarse check: every point needs at least one flag byte, so fewer remaining
			// bytes than points means the data is truncated.
			if (stream.Length - stream.Position < (long)pointCount)
			{
				return;
			}
			// pointCount comes from the last contour end, so any earlier end beyond it rejects the
			// glyph. For example, ends 5 and 3 give a pointCount of 4, and 5 >= 4.
			for (index = 0; index < contourEnds.Length; index++)
			{
				if ((int)contourEnds[index] >= pointCount)
				{
					return;
				}
			}
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			for (index = 0; index < pointCount; index++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[index] = flag;
				points[index] = new PdfPoint();
				// Bit 8 means the next byte is a repeat count. Flag 9 followed by 3 gives the same
				// flag to four points. Repeats that would go past pointCount are dropped.
				if ((flags[index] & 8) == 8)
				{
					for (byte repeatCount = (byte)PdfNumberReader.ReadByte(stream); repeatCount > 0; repeatCount -= 1)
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
			int delta = 0;
			int coordinate = 0;
			for (index = 0; index < pointCount; index++)
			{
				delta = 0;
				// Bit 2 selects a one-byte magnitude, whose sign comes from bit 16 (clear means
				// negative). When bit 2 is clear, a set bit 16 keeps the coordinate (delta 0) and
				// a clear bit 16 means a signed short follows. Coordinates are running sums, so
				// deltas 10 and -3 give X values 10 and 7.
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
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[index].X = (double)coordinate;
				// Clearing bits 2 and 16 leaves flag & 3 holding only the on-curve bit, which
				// BuildGlyphPath reads as point type 1 or 0.
				flags[index] &= 237;
			}
			delta = 0;
			coordinate = 0;
			for (index = 0; index < pointCount; index++)
			{
				delta = 0;
				// Y uses the same scheme, with bits 4 and 32.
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
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[index].Y = (double)coordinate;
				flags[index] &= 237;
			}
			// Four extra points follow the outline points so the matrix transforms them together.
			// BuildGlyphPath never reads past the last contour end, so these points never enter
			// the path.
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double shiftX = phantomPoints[0].X;
				index = 0;
				for (; index < pointCount; index++)
				{
					points[index].X -= shiftX;
				}
			}
			if (matrix != null)
			{
				matrix.TransformPoints(points);
			}
			// The finished path is appended to glyph.ShowSymbol only when BuildGlyphPath returns
			// true. If an exception is thrown, nothing is appended.
			try
			{
				if (this.BuildGlyphPath(contourEnds, points, flags, path))
				{
					glyph.ShowSymbol.Add(path.PrintLine());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The stream must sit just after the glyph's contour-count short, so the next four shorts
		/// are the bounding box and the component records follow. Records are read until one
		/// arrives without bit 32.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			OtfCompositeGlyph component = null;
			ushort componentFlags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			PdfNumberReader.ReadShort(stream, this.buffer);
			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				ushort readFlags;
				componentFlags = (readFlags = PdfNumberReader.ReadUShort(stream, this.buffer));
				component.Flags = readFlags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1.0;
				component.YScale = 1.0;
				// Bit 1 makes both arguments 16-bit. Otherwise they are signed bytes, so a byte of
				// 255 becomes -1.
				if ((componentFlags & 1) == 1)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
					short argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
					component.Argument2 = argument2;
				}
				else
				{
					int argument1 = PdfNumberReader.ReadByte(stream);
					component.Argument1 = (sbyte)argument1;
					int argument2 = PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)argument2;
				}
				// Bit 8 gives one F2Dot14 scale for both axes, and bit 64 gives separate X and Y
				// scales. Bit 128, or flags equal to 4367, gives a full 2x2 matrix in the order
				// XScale, Scale01, Scale10, YScale. Without any of these, both scales stay at 1.
				if ((componentFlags & 8) == 8)
				{
					double xScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.XScale = xScale;
					component.YScale = component.XScale;
				}
				else if ((componentFlags & 64) == 64)
				{
					double xScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.XScale = xScale;
					double yScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = yScale;
				}
				else if ((componentFlags & 128) == 128 || componentFlags == 4367)
				{
					double xScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.XScale = xScale;
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					double scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = scale10;
					double yScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = yScale;
				}
			}
			while (((int)componentFlags & 32) != 0);
			double scaleX = 1.0;
			double scale01 = 0.0;
			double scale10Value = 0.0;
			double scaleY = 1.0;
			double offsetX = 0.0;
			double offsetY = 0.0;
			int componentIndex = 0;
			for (; componentIndex < components.Count; componentIndex++)
			{
				component = components[componentIndex];
				int glyphIndex = component.GlyphIndex;
				// Each component starts from the identity, so values from the previous component
				// do not carry over.
				scaleX = 1.0; scale01 = 0.0; scale10Value = 0.0; scaleY = 1.0; offsetX = 0.0; offsetY = 0.0;
				// Arguments become offsets only when bit 2 is set; otherwise the component is
				// placed with no translation.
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
				// The 2x2 case also takes the arguments as offsets, whether or not bit 2 is set.
				if ((component.Flags & 128) == 128 || component.Flags == 4367)
				{
					offsetX = (double)component.Argument1;
					offsetY = (double)component.Argument2;
					scaleX = component.XScale;
					scale01 = component.Scale01;
					scale10Value = component.Scale10;
					scaleY = component.YScale;
				}
				PdfMatrix componentMatrix = new PdfMatrix(scaleX, scale01, scale10Value, scaleY, offsetX, offsetY);
				// Combining with the caller's matrix lets nested components inherit every
				// enclosing transform.
				if (matrix != null)
				{
					componentMatrix.Multiply(matrix);
				}
				// A component is skipped if its index is out of range, if it has 10 bytes of data
				// or fewer, or if its offset lies past the end of the stream.
				if (glyphIndex >= 0 && glyphIndex < glyphOffsets.Length - 1)
				{
					uint componentOffset = glyphOffsets[glyphIndex];
					if (glyphOffsets[glyphIndex + 1] > componentOffset + 10u && (ulong)componentOffset < (ulong)stream.Length)
					{
						stream.Seek((long)((ulong)glyphOffsets[glyphIndex]), SeekOrigin.Begin);
						// A positive contour count means a simple glyph. Zero or a negative count
						// continues as a composite, with the stream left just after the count, as
						// the recursive call expects.
						if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
						{
							stream.Seek(-2L, SeekOrigin.Current);
							path.EnableStub();
							this.ReadSimpleGlyph(stream, glyphOffsets, glyphIndex, glyph, componentMatrix, path);
						}
						else if (this.activeComposites.Add(glyphIndex))
						{
							try
							{
								this.ReadCompositeGlyph(stream, glyphOffsets, glyph, componentMatrix, path);
							}
							finally
							{
								// Removing the index in finally lets the same glyph appear again
								// as a later sibling component, while still blocking recursion
								// into itself.
								this.activeComposites.Remove(glyphIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The point type is flags &amp; 3: 1 is an on-curve point, 0 is a quadratic control, and 2
		/// is a cubic control that must come in pairs. The method returns false when a contour
		/// starts with a cubic control, when a cubic control is unpaired, or when a cubic control
		/// follows quadratic ones.
		/// </summary>
		private bool BuildGlyphPath(ushort[] contourEnds, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			int pointIndex = 0;
			for (int contour = 0; contour < contourEnds.Length; contour++)
			{
				bool closeContour = true;
				int lastPoint = (int)contourEnds[contour];
				double startX = points[pointIndex].X;
				double startY = points[pointIndex].Y;
				double endX = points[lastPoint].X;
				double endY = points[lastPoint].Y;
				double controlX = startX;
				double controlY = startY;
				byte pointType = (byte)(flags[pointIndex] & 3);
				if (pointType == 2)
				{
					return false;
				}
				// A contour that starts off-curve starts at its last point if that point is
				// on-curve, and that point is then dropped from the loop. Otherwise it starts at
				// the midpoint of the first and last points; for example, (0,0) and (10,0) give
				// (5,0). Stepping pointIndex back makes the loop revisit the first point as a
				// control.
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
						startX = (startX + endX) / 2.0;
						startY = (startY + endY) / 2.0;
						endX = startX;
						endY = startY;
					}
					pointIndex--;
				}
				path.SelectFile(startX, startY);
				while (pointIndex < lastPoint)
				{
					pointIndex++;
					pointType = (byte)(flags[pointIndex] & 3);
					if (pointType == 1)
					{
						path.RegisterClient(points[pointIndex].X, points[pointIndex].Y);
					}
					else
					{
						if (pointType == 0)
						{
							bool onCurveReached = false;
							controlX = points[pointIndex].X;
							controlY = points[pointIndex].Y;
							while (pointIndex < lastPoint)
							{
								pointIndex++;
								pointType = (byte)(flags[pointIndex] & 3);
								double nextX = points[pointIndex].X;
								double nextY = points[pointIndex].Y;
								if (pointType == 1)
								{
									path.FindPartition(controlX, controlY, nextX, nextY);
									onCurveReached = true;
									break;
								}
								if (pointType != 0)
								{
									return false;
								}
								// Two off-curve points in a row imply an on-curve point midway
								// between them. Controls (0,0) and then (10,10) give a curve to
								// (5,5), and (10,10) becomes the next control.
								double midX = (controlX + nextX) / 2.0;
								double midY = (controlY + nextY) / 2.0;
								path.FindPartition(controlX, controlY, midX, midY);
								controlX = nextX;
								controlY = nextY;
							}
							if (onCurveReached)
							{
								continue;
							}
							// Running out of points while off-curve curves back to the start. That
							// already closes the contour, so no final RegisterClient call is made.
							path.FindPartition(controlX, controlY, startX, startY);
							closeContour = false;
							break;
						}
						if (pointIndex + 1 > lastPoint || (flags[pointIndex + 1] & 3) != 2)
						{
							return false;
						}
						// A cubic segment uses two controls and the point after them. If the
						// contour ends first, the segment targets the start point instead.
						pointIndex += 2;
						double control1X = points[pointIndex - 2].X;
						double control1Y = points[pointIndex - 2].Y;
						double control2X = points[pointIndex - 1].X;
						double control2Y = points[pointIndex - 1].Y;
						if (pointIndex <= lastPoint)
						{
							double targetX = points[pointIndex].X;
							double targetY = points[pointIndex].Y;
							path.PrintPage(control1X, control1Y, control2X, control2Y, targetX, targetY);
						}
						else
						{
							path.PrintPage(control1X, control1Y, control2X, control2Y, startX, startY);
							closeContour = false;
						}
					}
				}
				if (closeContour)
				{
					path.RegisterClient(startX, startY);
				}
				// Resetting from contourEnds instead of continuing from pointIndex realigns the
				// index after a start that borrowed the last point or stepped back.
				pointIndex = (int)(contourEnds[contour] + 1);
			}
			path.JoinDomain();
			path.RemoveDockingPane();
			return true;
		}
	}
}

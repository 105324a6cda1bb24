/*
 * Decodes TrueType-style glyph outlines from a stream, locating each glyph through an offset
 * table, and draws them onto an ExtensibleGraphicPath. ReadSimpleGlyph parses contour end points,
 * run-length flags and delta-coded coordinates, applies an optional matrix, and hands the points
 * to BuildContours. BuildContours emits moves, lines, quadratic and cubic curves.
 * ReadCompositeGlyph reads component records, builds a matrix for each one combined with the
 * parent's, and reads each component as simple or composite. Every read uses the same 32-byte
 * scratch buffer held by the instance.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ViewEditor
	{
		private byte[] buffer;
		private OptionsProvider options;

		internal ViewEditor(OptionsProvider options)
		{
			this.options = options;
			buffer = new byte[32];
		}

		/// <summary>
		/// offsets has one entry per glyph plus an end entry, so glyph i spans offsets[i] to
		/// offsets[i+1]. Out-of-range indices and glyphs of 10 bytes or fewer are skipped.
		/// </summary>
		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			if (glyphIndex < 0 || glyphIndex >= offsets.Length - 1)
				return;
			uint offset = offsets[glyphIndex];
			if (offsets[glyphIndex + 1] - offset <= 10u)
				return;
			stream.Seek((long)offsets[glyphIndex], SeekOrigin.Begin);
			// Zero or a negative count is not handled as a simple glyph here, and counts above 128
			// are rejected.
			int contourCount = (int)PdfNumberReader.ReadShort(stream, buffer);
			if (contourCount <= 0 || contourCount > 128)
				return;
			// Skips the four bounding-box values.
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfPoint[] phantomPoints = new PdfPoint[4]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			int index = 0;
			ushort[] endPoints = new ushort[contourCount];
			index = 0;
			while (index < contourCount)
			{
				endPoints[index] = PdfNumberReader.ReadUShort(stream, buffer);
				index++;
			}
			// Hinting instructions are skipped unread.
			int instructionLength = (int)PdfNumberReader.ReadUShort(stream, buffer);
			stream.Seek((long)instructionLength, SeekOrigin.Current);
			// The last end point gives the total: end points {3, 7} mean 8 points.
			int pointCount = endPoints[endPoints.Length - 1] + 1;
			// Every point needs at least one flag byte, so fewer remaining bytes than points
			// aborts the glyph.
			if ((long)stream.Length - stream.Position < (long)pointCount)
				return;
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			index = 0;
			while (index < pointCount)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);
				flags[index] = flag;
				points[index] = new PdfPoint();
				// Bit 8 means the next byte is a repeat count: flag 0x09 followed by 2 gives three
				// points flagged 0x09. Repeats past pointCount are consumed but not stored.
				if ((flags[index] & 8) == 8)
				{
					byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);
					while (repeatCount > 0)
					{
						index++;
						if (index < pointCount)
						{
							flags[index] = flag;
							points[index] = new PdfPoint();
						}
						repeatCount--;
					}
				}
				index++;
			}
			int delta = 0;
			int coordinate = 0;
			index = 0;
			while (index < pointCount)
			{
				delta = 0;
				// Bit 2 selects a one-byte delta, which is positive only when bit 16 is set. With
				// bit 2 clear, bit 16 keeps the previous X and otherwise a signed 16-bit delta
				// follows. Deltas 100 then -30 give X values 100 and 70.
				if ((flags[index] & 2) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[index] & 16) == 0)
						delta = -delta;
				}
				else if ((flags[index] & 16) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, buffer);
				}
				coordinate += delta;
				points[index].X = (double)coordinate;
				// Masking with -19 clears bits 2 and 16, so flags & 3 later holds only the
				// on-curve bit, 0 or 1.
				flags[index] = (byte)(flags[index] & -19);
				index++;
			}
			delta = 0;
			coordinate = 0;
			index = 0;
			while (index < pointCount)
			{
				delta = 0;
				// Y uses the same scheme with bits 4 and 32.
				if ((flags[index] & 4) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[index] & 32) == 0)
						delta = -delta;
				}
				else if ((flags[index] & 32) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, buffer);
				}
				coordinate += delta;
				points[index].Y = (double)coordinate;
				flags[index] = (byte)(flags[index] & -19);
				index++;
			}
			// The four extra points go after the outline. BuildContours indexes only up to the
			// last end point, so they are transformed but never drawn.
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double shift = phantomPoints[0].X;
				index = 0;
				while (index < pointCount)
				{
					points[index].X = points[index].X - shift;
					index++;
				}
			}
			if (matrix != null)
			{
				matrix.TransformPoints(points);
			}
			// Any exception while building contours is swallowed, and the glyph then gets no
			// outline from this call.
			try
			{
				if (BuildContours(endPoints, points, flags, path))
				{
					glyph.UpdateCommand.Add(path.AddToolbox());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Expects the stream just past a composite glyph's contour count. visitedGlyphs holds the
		/// glyphs on the current recursion chain, so a component that refers back to an ancestor is
		/// skipped instead of recursing forever. Entries are removed on return, so sibling
		/// components may repeat a glyph.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
		{
			OtfCompositeGlyph component = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			PdfNumberReader.ReadShort(stream, buffer);
			// Records are read until one lacks bit 32, which marks that another component follows.
			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				flags = PdfNumberReader.ReadUShort(stream, buffer);
				component.Flags = flags;
				component.GlyphIndex = (int)PdfNumberReader.ReadUShort(stream, buffer);
				component.XScale = 1.0;
				component.YScale = 1.0;
				// Bit 1 selects 16-bit arguments; otherwise they are signed bytes.
				if ((flags & 1) == 1)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
				}
				else
				{
					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}
				// Bit 8 gives one uniform scale, bit 64 separate X and Y scales, and bit 128 or
				// the exact value 4367 a full 2x2 matrix, all in F2Dot14.
				if ((flags & 8) == 8)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
					component.YScale = component.XScale;
				}
				else
				{
					if ((flags & 64) == 64)
					{
						component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
						component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
					}
					else
					{
						if ((flags & 128) == 128 || flags == 4367)
						{
							component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
							component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
							component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
							component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
						}
					}
				}
			}
			while ((flags & 32) != 0);
			// These values are reset for each component.
			double scaleX = 1.0;
			double scale01 = 0.0;
			double scale10 = 0.0;
			double scaleY = 1.0;
			double offsetX = 0.0;
			double offsetY = 0.0;
			int componentIndex;
			for (int k = 0; k < components.Count; k++)
			{
				component = components[k];
				componentIndex = component.GlyphIndex;
				scaleX = 1.0; scale01 = 0.0; scale10 = 0.0; scaleY = 1.0; offsetX = 0.0; offsetY = 0.0;
				// Arguments become offsets only when bit 2 is set; otherwise the component is not
				// shifted.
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
				// The 2x2 case uses the arguments as offsets even without bit 2.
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
					// Combines the component's own placement with the transform inherited from its
					// parent.
					componentMatrix.Multiply(matrix);
				}
				if (componentIndex >= 0 && componentIndex < offsets.Length - 1 && !visitedGlyphs.Contains(componentIndex))
				{
					visitedGlyphs.Add(componentIndex);
					uint offset = offsets[componentIndex];
					if (offsets[componentIndex + 1] > offset + 10u && (long)offset < stream.Length)
					{
						stream.Seek((long)offsets[componentIndex], SeekOrigin.Begin);
						// A positive contour count means a simple glyph, which gets a freshly
						// reset path and adds its own entry to glyph. Otherwise the component is
						// read as another composite from just after the count.
						if (PdfNumberReader.ReadShort(stream, buffer) > 0)
						{
							stream.Seek(-2L, SeekOrigin.Current);
							path.SearchDialog();
							ReadSimpleGlyph(stream, offsets, componentIndex, glyph, componentMatrix, path);
						}
						else
						{
							ReadCompositeGlyph(stream, offsets, glyph, componentMatrix, path, visitedGlyphs);
						}
					}
					visitedGlyphs.Remove(componentIndex);
				}
			}
		}

		/// <summary>
		/// Walks each contour from its first point to endPoints[k]. In flags &amp; 3, 1 means
		/// on-curve, 0 a quadratic control point and 2 a cubic control point. Returns false on a
		/// malformed sequence, leaving the path partly built.
		/// </summary>
		private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			int pointIndex = 0;
			for (int k = 0; k < endPoints.Length; k++)
			{
				bool closeContour = true;
				int endIndex = (int)endPoints[k];
				double startX = points[pointIndex].X;
				double startY = points[pointIndex].Y;
				double endX = points[endIndex].X;
				double endY = points[endIndex].Y;
				double controlX = startX;
				double controlY = startY;
				byte type = (byte)(flags[pointIndex] & 3);
				if (type == 2)
				{
					return false;
				}
				// If the first point is off-curve, the start becomes the last point when that one
				// is on-curve, and the walk then stops before it. Otherwise the start is the
				// midpoint: first (0,0) and last (10,20) start at (5,10). pointIndex steps back so
				// the first point is reprocessed as a control point.
				if (type == 0)
				{
					if ((flags[endIndex] & 3) == 1)
					{
						startX = endX;
						startY = endY;
						endIndex--;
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
				path.RemovePane(startX, startY);
				while (pointIndex < endIndex)
				{
					pointIndex++;
					type = (byte)(flags[pointIndex] & 3);
					if (type == 1)
					{
						path.CleanDialog(points[pointIndex].X, points[pointIndex].Y);
						continue;
					}
					if (type == 0)
					{
						bool reachedOnCurve = false;
						controlX = points[pointIndex].X;
						controlY = points[pointIndex].Y;
						while (pointIndex < endIndex)
						{
							pointIndex++;
							type = (byte)(flags[pointIndex] & 3);
							double nextX = points[pointIndex].X;
							double nextY = points[pointIndex].Y;
							if (type == 1)
							{
								path.EditComponent(controlX, controlY, nextX, nextY);
								reachedOnCurve = true;
								break;
							}
							if (type != 0)
							{
								return false;
							}
							// Between consecutive controls an on-curve point is implied at their
							// midpoint: controls (0,0) and (10,0) end a curve at (5,0).
							double middleX = (controlX + nextX) / 2.0;
							double middleY = (controlY + nextY) / 2.0;
							path.EditComponent(controlX, controlY, middleX, middleY);
							controlX = nextX;
							controlY = nextY;
						}
						// A contour ending on a control point curves back to the start and gets no
						// closing line.
						if (!reachedOnCurve)
						{
							path.EditComponent(controlX, controlY, startX, startY);
							closeContour = false;
							break;
						}
					}
					else
					{
						// A cubic needs two consecutive type-2 points. If its end point would fall
						// past the contour, the curve finishes at the start.
						if (pointIndex + 1 > endIndex || (flags[pointIndex + 1] & 3) != 2)
						{
							return false;
						}
						pointIndex += 2;
						double x1 = points[pointIndex - 2].X;
						double y1 = points[pointIndex - 2].Y;
						double x2 = points[pointIndex - 1].X;
						double y2 = points[pointIndex - 1].Y;
						if (pointIndex <= endIndex)
						{
							double x3 = points[pointIndex].X;
							double y3 = points[pointIndex].Y;
							path.SaveTeltanex(x1, y1, x2, y2, x3, y3);
							continue;
						}
						path.SaveTeltanex(x1, y1, x2, y2, startX, startY);
						closeContour = false;
						break;
					}
				}
				if (closeContour)
				{
					path.CleanDialog(startX, startY);
				}
				// Resets from endPoints rather than from the walk position, which may have stopped
				// one point short.
				pointIndex = endPoints[k] + 1;
			}
			// Called once after all contours, not per contour.
			path.FormatEditor();
			path.DisconnectComponent();
			return true;
		}
	}
}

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
    internal class AssemblyInfo
    {
        private readonly byte[] buffer;
        private readonly MethodSerializer font;

        internal AssemblyInfo(MethodSerializer font)
        {
            this.font = font;
            buffer = new byte[32];
        }

        /// <summary>
        /// Decodes one simple glyph outline at offsets[glyphIndex], transforms it by matrix and
        /// adds it to glyph; malformed data is skipped silently.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph,
            PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            if ((glyphIndex < 0) || (glyphIndex >= offsets.Length - 1)) return;
            var start = offsets[glyphIndex];
            // Ten bytes is the fixed glyph header alone, so anything no longer than that holds no
            // outline.
            if (offsets[glyphIndex + 1] - start <= 10) return; // do not have data
            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
            var contourCount = PdfNumberReader.ReadShort(stream, buffer);
            // Zero or negative counts mark composite or empty glyphs; more than 128 contours is
            // rejected as implausible.
            if ((contourCount <= 0) || (contourCount > 128)) return;
            // Skips the four bounding box shorts.
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            var phantomPoints = new[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            var index = 0;
            var endPoints = new ushort[contourCount];
            index = 0;
            for (; index < contourCount; index++) endPoints[index] = PdfNumberReader.ReadUShort(stream, buffer);
            // End points must not decrease, since each contour ends at or after the previous one.
            for (index = 1; index < contourCount; index++)
                if (endPoints[index] < endPoints[index - 1]) return;
            var instructionLength = PdfNumberReader.ReadUShort(stream, buffer);
            stream.Seek(instructionLength, SeekOrigin.Current);

            var pointCount = endPoints[endPoints.Length - 1] + 1;
            // Each point needs at least one flag byte, so a shorter remainder cannot hold the
            // glyph.
            if (stream.Length - stream.Position < pointCount) return;

            // Four extra slots hold the phantom points appended after the real ones.
            var points = new PdfPoint[pointCount + 4];
            var pointFlags = new byte[pointCount + 4];
            index = 0;
            int delta, value;
            for (; index < pointCount; index++)
            {
                var flag = (byte) PdfNumberReader.ReadByte(stream);
                pointFlags[index] = flag;
                points[index] = new PdfPoint();
                // Flag bit 8 means the next byte repeats this flag that many more times; repeats
                // past pointCount are read but dropped.
                if ((pointFlags[index] & 8) == 8)
                    for (var repeat = (byte) PdfNumberReader.ReadByte(stream); repeat > 0; repeat--)
                    {
                        index++;
                        if (index >= pointCount) continue;
                        pointFlags[index] = flag;
                        points[index] = new PdfPoint();
                    }
            }

            delta = 0;
            value = 0;
            index = 0;
            for (; index < pointCount; index++)
            {
                delta = 0;
                // Bit 2 means a one-byte magnitude whose sign comes from bit 16; without bit 2,
                // bit 16 means the same coordinate as before.
                if ((pointFlags[index] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((pointFlags[index] & 16) == 0) delta = -delta;
                }
                else if ((pointFlags[index] & 16) == 0)
                    delta = PdfNumberReader.ReadShort(stream, buffer);

                value += delta;
                points[index].X = value;
                // Clears bits 2 and 16, leaving bit 1 for on-curve tests in BuildContours.
                pointFlags[index] = (byte) (pointFlags[index] & 0xED);
            }

            delta = 0;
            value = 0;
            index = 0;
            // Same scheme for Y, using bits 4 and 32; coordinates are cumulative, e.g. deltas 10,
            // -3 give 10, 7.
            for (; index < pointCount; index++)
            {
                delta = 0;
                if ((pointFlags[index] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((pointFlags[index] & 32) == 0) delta = -delta;
                }
                else if ((pointFlags[index] & 32) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, buffer);
                }

                value += delta;
                points[index].Y = value;
                pointFlags[index] = (byte) (pointFlags[index] & 0xED);
            }

            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;
            // The phantom points are created at the origin here, so this shift does not run.
            if (phantomPoints[0].X != 0)
            {
                var shift = phantomPoints[0].X;
                index = 0;
                for (; index < pointCount; index++) points[index].X = points[index].X - shift;
            }

            if (matrix != null) matrix.TransformPoints(points);
            // Any exception while building contours is swallowed and the glyph simply gets no
            // outline from this part.
            try
            {
                if (BuildContours(endPoints, points, pointFlags, path))
                {
                    var outline = path.RemoveVector();
                    glyph.ResolveControl.Add(outline);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads all component records, then draws each referenced glyph with its own matrix
        /// combined with the parent matrix.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph,
            PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
        {
            OtfCompositeGlyph component = null;
            ushort flags = 0;
            var components = new List<OtfCompositeGlyph>();
            // Skips the contour count is already consumed by the caller; these four shorts are the
            // bounding box.
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);
                flags = component.Flags = PdfNumberReader.ReadUShort(stream, buffer);
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, buffer);
                component.XScale = 1;
                component.YScale = 1;
                if ((flags & 1) == 1) // Words
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
                }
                else // Bytes
                {
                    // Byte arguments are signed, so 0xFF reads as -1.
                    component.Argument1 = (sbyte) PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte) PdfNumberReader.ReadByte(stream);
                }

                if ((flags & 8) == 8) // We have a scale
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & 64) == 64) // We have an X / Y scale
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
                else if (((flags & 128) == 128) || (flags == 0x110F)) // We have a 2X2
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
            } while ((flags & 0x0020) != 0); // flag.moreComponents

            // These values are reset for each component.
            double xScale = 1;
            double scale01 = 0;
            double scale10 = 0;
            double yScale = 1;
            double offsetX = 0;
            double offsetY = 0;

            int glyphIndex;
            for (var componentIndex = 0; componentIndex < components.Count; componentIndex++)
            {
                component = components[componentIndex];
                glyphIndex = component.GlyphIndex;
                xScale = 1; scale01 = 0; scale10 = 0; yScale = 1; offsetX = 0; offsetY = 0;
                if ((component.Flags & 0x0002) == 0x0002) // XY values
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                }

                if (((component.Flags & 0x08) == 0x08) || ((component.Flags & 0x40) == 0x40)) // haveScale or haveXYScale
                {
                    xScale = component.XScale;
                    yScale = component.YScale;
                }

                if (((component.Flags & 0x80) == 0x80) || (component.Flags == 0x110F))
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                    xScale = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    yScale = component.YScale;
                }

                var componentMatrix = new PdfMatrix(xScale, scale01, scale10, yScale, offsetX, offsetY);

                if (matrix != null) componentMatrix.Multiply(matrix);
                // visited holds the glyphs on the current nesting path, so a glyph that refers
                // back to itself is skipped instead of recursing forever.
                if ((glyphIndex >= 0) && (glyphIndex < offsets.Length - 1))
                {
                    var isVisited = visited.Contains(glyphIndex);
                    if (!isVisited)
                    {
                        visited.Add(glyphIndex);
                        var start = offsets[glyphIndex];
                        if (offsets[glyphIndex + 1] > start + 10)
                            if ((ulong) start < (ulong) stream.Length)
                            {
                                stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
                                var contourCount = PdfNumberReader.ReadShort(stream, buffer);
                                if (contourCount > 0)
                                {
                                    // Steps back over the contour count so ReadSimpleGlyph can
                                    // read it again.
                                    stream.Seek(-2, SeekOrigin.Current);
                                    path.SaveConnection();
                                    ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, componentMatrix, path);
                                }
                                else
                                {
                                    ReadCompositeGlyph(stream, offsets, glyph, componentMatrix, path, visited);
                                }
                            }

                        // Removed after drawing, so the same glyph may still appear as a sibling
                        // component.
                        visited.Remove(glyphIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the points into path commands per contour; returns false on flag patterns it
        /// cannot handle, leaving the path partly built.
        /// </summary>
        private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags,
            ExtensibleGraphicPath path)
        {
            var current = 0;
            double startX;
            double startY;
            double endX;
            double endY;
            double controlX;
            double controlY;
            for (var contour = 0; contour < endPoints.Length; contour++)
            {
                bool closeWithLine;
                int last;
                byte flag;
                closeWithLine = true;
                last = endPoints[contour];
                startX = points[current].X;
                startY = points[current].Y;
                endX = points[last].X;
                endY = points[last].Y;
                controlX = startX;
                controlY = startY;
                // Flag value 1 is on-curve, 0 an off-curve quadratic control, and 2 is treated as
                // a cubic control.
                flag = (byte) (flags[current] & 3);
                if (flag == 2) return false;
                // A contour starting off-curve begins at the last point if that is on-curve, else
                // at the midpoint of first and last.
                if (flag == 0)
                {
                    if ((flags[last] & 3) == 1)
                    {
                        startX = endX;
                        startY = endY;
                        last--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;
                        endX = startX;
                        endY = startY;
                    }

                    // Steps back one so the loop below revisits the first point as a control.
                    current--;
                }

                path.AttachNode(startX, startY);

                while (current < last)
                {
                    current++;
                    flag = (byte) (flags[current] & 3);
                    if (flag == 1) // Line
                        path.FindBuilder(points[current].X, points[current].Y);
                    else
                    {
                        double x, y, midX, midY;
                        if (flag == 0) // Arc
                        {
                            var lineReached = false;
                            controlX = points[current].X;
                            controlY = points[current].Y;
                            while (current < last)
                            {
                                current++;
                                flag = (byte) (flags[current] & 3);
                                x = points[current].X;
                                y = points[current].Y;
                                if (flag == 1)
                                {
                                    path.FormatMemory(controlX, controlY, x, y);
                                    lineReached = true;
                                    break;
                                }

                                if (flag != 0) return false;
                                // Two controls in a row imply an on-curve point midway between
                                // them, e.g. (0,0) and (10,4) give (5,2).
                                midX = (controlX + x) / 2;
                                midY = (controlY + y) / 2;
                                path.FormatMemory(controlX, controlY, midX, midY);
                                controlX = x;
                                controlY = y;
                            }

                            if (lineReached) continue;
                            // Running off the contour end closes the curve back to the start, so
                            // no closing line is added.
                            path.FormatMemory(controlX, controlY, startX, startY);
                            closeWithLine = false;
                            break;
                        }

                        // A cubic needs two controls in a row; the next point must also carry flag
                        // 2.
                        if ((current + 1 > last) || ((flags[current + 1] & 3) != 2)) return false; // not conic
                        current += 2;
                        var x1 = points[current - 2].X;
                        var y1 = points[current - 2].Y;
                        var x2 = points[current - 1].X;
                        var y2 = points[current - 1].Y;
                        if (current <= last)
                        {
                            var x3 = points[current].X;
                            var y3 = points[current].Y;
                            path.ConnectDirectory(x1, y1, x2, y2, x3, y3);
                        }
                        else // last point
                        {
                            path.ConnectDirectory(x1, y1, x2, y2, startX, startY);
                            closeWithLine = false;
                            break;
                        }
                    }
                }

                if (closeWithLine) path.FindBuilder(startX, startY);
                // Resets from the end point array, because current may have stopped before the
                // contour end.
                current = endPoints[contour] + 1;
            }

            path.AllocateTreeNode();
            path.SelectSymbol();
            return true;
        }
    }
}

/*
 * Decodes glyph outlines from a stream of TrueType-style glyph records, located by an offsets
 * table in which glyph i spans offsets[i] to offsets[i+1]. ReadSimpleGlyph reads one outline's
 * contour end points, flags and delta-coded coordinates, optionally transforms them, and lets
 * BuildContours turn the on- and off-curve points into path segments. ReadCompositeGlyph reads a
 * list of component references with their offsets and scales and draws each referenced glyph with
 * a matrix combined from its parent. A visited set stops components that refer back to an
 * ancestor. Each finished outline is appended to the GlyphDefinition's CheckConnection list, and a
 * 32-byte scratch buffer is shared by all multi-byte reads.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using System.IO;
using MivaFen.Services;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    class EmulatorStack
    {
        /// <summary>
        /// Scratch space reused by every PdfNumberReader call on this instance, so two glyph reads
        /// on the same instance must not overlap.
        /// </summary>
        byte[] buffer;
        TextFileConverter converter;

        internal EmulatorStack(TextFileConverter converter)
        {
            this.converter = converter;
            this.buffer = new byte[32];
        }

        #region Methods

        void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            // The record length needs the next offset too. For example, an offsets array of length
            // 5 allows glyph indices 0 to 3 only.
            if (glyphIndex < 0 || glyphIndex + 1 >= offsets.Length)
                return;
            var glyphStart = offsets[glyphIndex];
            // A record of 10 bytes or fewer holds at most the contour count and four bounding-box
            // shorts, with no points. For example, offsets 100 and 110 are skipped.
            if ((offsets[glyphIndex + 1] - glyphStart) <= 10)
                return;
            var position = stream.Seek((Int64)offsets[glyphIndex], SeekOrigin.Begin);
            var contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
            // A count of zero or less is not a simple outline and is not drawn here. Counts above
            // 128 are also rejected.
            if (contourCount <= 0 || contourCount > 128)
                return;
            var xMin = PdfNumberReader.ReadShort(stream, this.buffer);
            var yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            var xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            var yMax = PdfNumberReader.ReadShort(stream, this.buffer);
            var phantomPoints = new PdfPoint[] {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };
            int index = 0;
            // Each entry is the index of the last point of one contour. For example, {3, 7} means
            // points 0 to 3 form one contour and 4 to 7 the next.
            ushort[] endPoints = new ushort[contourCount];
            for (index = 0; index < contourCount; index++)
            {
                endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
            }
            var instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
            // The hinting instructions are not used, so they are skipped by seeking past them.
            stream.Seek(instructionLength, SeekOrigin.Current);
            // The point total comes from the last contour's end index. For example, a last end
            // point of 7 gives 8 points.
            var pointCount = endPoints[endPoints.Length - 1] + 1;
            // At least one flag byte per point must remain in the stream before the arrays are
            // allocated.
            if ((stream.Length - stream.Position) < pointCount)
                return;
            // Four extra slots hold the phantom points appended after the outline points.
            var points = new PdfPoint[pointCount + 4];
            var flags = new byte[pointCount + 4];
            for (index = 0; index < pointCount; index++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[index] = flag;
                points[index] = new PdfPoint();
                // Flag bit 8 means the next byte is a repeat count. The same flag is copied to
                // that many following points, and the outer loop's increment then moves past the
                // last copy. For example, a repeat of 2 at index 5 fills indices 5, 6 and 7, and
                // the next flag byte is read for index 8. Repeats that run past pointCount are
                // dropped.
                if ((flags[index] & 8) == 8)
                {
                    for (byte repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > 0; repeat--)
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
                // For X, bit 2 selects a one-byte delta whose sign comes from bit 16 (set means
                // positive). Without bit 2, a set bit 16 means the same X as before, and a clear
                // one means a signed two-byte delta. For example, flag 2 with byte 5 gives -5, and
                // flag 18 with byte 5 gives +5.
                if ((flags[index] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[index] & 16) == 0)
                        delta = (-delta);
                }
                else
                    if ((flags[index] & 16) == 0)
                        delta = PdfNumberReader.ReadShort(stream, this.buffer);
                // Deltas accumulate from zero. For example, deltas 10 and -5 give X values 10 and
                // 5.
                coordinate = coordinate + delta;
                points[index].X = coordinate;
                // Clearing bits 2 and 16 leaves flags & 3 equal to just the on-curve bit, so
                // BuildContours sees each point as 0 (off-curve) or 1 (on-curve).
                flags[index] = (byte)(flags[index] & (~(2 | 16)));
            }
            delta = 0;
            coordinate = 0;
            for (index = 0; index < pointCount; index++)
            {
                delta = 0;
                // Y uses the same scheme as X, with bit 4 for a one-byte delta and bit 32 for its
                // sign or for repeating the previous Y.
                if ((flags[index] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[index] & 32) == 0)
                        delta = (-delta);
                }
                else
                    if ((flags[index] & 32) == 0)
                        delta = PdfNumberReader.ReadShort(stream, this.buffer);
                coordinate = coordinate + delta;
                points[index].Y = coordinate;
                flags[index] = (byte)(flags[index] & (~(2 | 16)));
            }
            // The phantom points go after the outline points. No contour end index reaches them,
            // so BuildContours never draws them.
            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount = pointCount + 4;
            if (phantomPoints[0].X != 0)
            {
                double offset = phantomPoints[0].X;
                for (index = 0; index < pointCount; index++)
                {
                    points[index].X = points[index].X - offset;
                }
            }
            // Casting to object makes this a plain reference null test that no operator overload
            // on PdfMatrix can change. The transform is applied to the points in place.
            if ((object)matrix != null)
                matrix.TransformPoints(points);
            // Any exception while building the contours is caught, and the glyph then gets no
            // outline from this record.
            try
            {
                if (BuildContours(endPoints, points, flags, path))
                    glyph.CheckConnection.Add(path.Connect());
            }
            catch
            {
            }
        }
        /// <summary>
        /// Expects the stream to sit inside a composite record. In the recursive call below, the
        /// contour count has already been read, so these first four shorts are the record's
        /// bounding box.
        /// </summary>
        void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
        {
            OtfCompositeGlyph component = null;
            ushort componentFlags = 0;
            var components = new List<OtfCompositeGlyph>();
            var contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
            PdfNumberReader.ReadShort(stream, this.buffer);
            PdfNumberReader.ReadShort(stream, this.buffer);
            PdfNumberReader.ReadShort(stream, this.buffer);
            // Reads component records until one lacks flag bit 32. Each record has flags, a glyph
            // index and two arguments: signed shorts if bit 1 is set, otherwise signed bytes. An
            // optional scale follows: one value for bit 8, separate X and Y for bit 64, or a 2x2
            // matrix for bit 128.
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);
                componentFlags = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.Flags = componentFlags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.XScale = 1;
                component.YScale = 1;
                if ((componentFlags & 1) == 1)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }
                if ((componentFlags & 8) == 8)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = component.XScale;
                }
                else
                    if ((componentFlags & 64) == 64)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else
                        if ((componentFlags & 128) == 128 || componentFlags == 4367)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            }
            while ((componentFlags & 32) != 0);
            double scaleX = 1.0;
            double scale01 = 0;
            double scale10 = 0;
            double scaleY = 1.0;
            double offsetX = 0;
            double offsetY = 0;
            int glyphIndex;
            for (int componentIndex = 0; componentIndex < components.Count; componentIndex = componentIndex + 1)
            {
                component = components[componentIndex];
                glyphIndex = component.GlyphIndex;
                scaleX = 1.0;
                scale01 = 0;
                scale10 = 0;
                scaleY = 1.0;
                offsetX = 0;
                offsetY = 0;
                // Flag bit 2 marks the arguments as an X/Y offset. Without it, the offset stays
                // zero.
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

                // The 2x2 form takes its offset from the arguments whether or not bit 2 is set,
                // and it replaces any scale set above.
                if ((component.Flags & 128) == 128 || component.Flags == 4367)
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                    scaleX = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    scaleY = component.YScale;
                }
                // The component matrix is combined with the parent matrix, so nested components
                // build up every transform above them.
                var componentMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
                if ((object)matrix != null)
                    componentMatrix.Multiply(matrix);

                if (glyphIndex >= 0 && glyphIndex + 1 < offsets.Length)
                {
                    // visited holds the glyph indices on the current recursion path, so a
                    // component that refers to one of its ancestors is skipped instead of
                    // recursing forever. Removing the index afterwards lets sibling components
                    // reuse the same glyph, for example two copies of one mark.
                    if (!visited.Contains(glyphIndex))
                    {
                        visited.Add(glyphIndex);
                        var glyphOffset = offsets[glyphIndex];
                        if (offsets[glyphIndex + 1] > glyphOffset + 10)
                        {
                            if ((long)glyphOffset < stream.Length)
                            {
                                stream.Seek((Int64)offsets[glyphIndex], SeekOrigin.Begin);
                                // The contour count chooses the reader. A positive count is drawn
                                // as a simple outline with this component's matrix, and anything
                                // else is read as a nested composite continuing just after the
                                // count.
                                var contours = PdfNumberReader.ReadShort(stream, this.buffer);
                                if (contours > 0)
                                {
                                    stream.Seek(-2, SeekOrigin.Current);
                                    // The path is cleared before each simple component because
                                    // every ReadSimpleGlyph call appends its own finished outline
                                    // to the glyph.
                                    path.RemoveReference();
                                    ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, componentMatrix, path);
                                }
                                else
                                    ReadCompositeGlyph(stream, offsets, glyph, componentMatrix, path, visited);
                            }
                        }

                        visited.Remove(glyphIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Converts decoded points into path segments, one contour at a time. flags &amp; 3 gives
        /// the point type: 1 means on-curve, 0 means a quadratic control point, and 2 means one of
        /// a pair of cubic control points. It returns false on a sequence it cannot draw, and any
        /// segments already added stay in the path. On success it closes and finalises the path.
        /// </summary>
        bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            double startX;
            double startY;
            double endX;
            double endY;
            double controlX;
            double controlY;
            int pointIndex = 0;
            for (int contour = 0; contour < endPoints.Length; contour++)
            {
                var closeContour = true;
                int lastPoint = endPoints[contour];
                startX = points[pointIndex].X;
                startY = points[pointIndex].Y;
                endX = points[lastPoint].X;
                endY = points[lastPoint].Y;
                controlX = startX;
                controlY = startY;
                var pointType = (byte)(flags[pointIndex] & 3);
                // A contour cannot start with a cubic control point.
                if (pointType == 2)
                    return false;
                // When the first point is off-curve, the contour starts at the last point if that
                // point is on-curve, and that point is then excluded from the loop. Otherwise it
                // starts at the midpoint of the first and last points; for example, (0,0) and
                // (10,10) give (5,5). Stepping pointIndex back one makes the loop revisit the
                // first point as a control.
                if (pointType == 0)
                {
                    if ((flags[lastPoint] & 3) == 1)
                    {
                        startX = endX;
                        startY = endY;
                        lastPoint = lastPoint - 1;
                    }
                    else
                    {
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;
                        endX = startX;
                        endY = startY;
                    }

                    pointIndex = pointIndex - 1;
                }

                path.DisposeStub(startX, startY);
                while (pointIndex < lastPoint)
                {
                    pointIndex = pointIndex + 1;
                    pointType = (byte)(flags[pointIndex] & 3);
                    if (pointType == 1)
                        path.OpenContext(points[pointIndex].X, points[pointIndex].Y);
                    else
                        if (pointType == 0)
                    {
                        // Two off-curve points in a row imply an on-curve point halfway between
                        // them. For example, controls (0,0) then (10,0) give a curve ending at
                        // (5,0), and (10,0) becomes the next control.
                        var curveEnded = false;
                        controlX = points[pointIndex].X;
                        controlY = points[pointIndex].Y;
                        while (pointIndex < lastPoint)
                        {
                            pointIndex = pointIndex + 1;
                            pointType = (byte)(flags[pointIndex] & 3);
                            var nextX = points[pointIndex].X;
                            var nextY = points[pointIndex].Y;
                            if (pointType == 1)
                            {
                                path.SaveProject(controlX, controlY, nextX, nextY);
                                curveEnded = true;
                                break;
                            }
                            else
                                if (pointType != 0)
                            {
                                return false;
                            }

                            var midX = (controlX + nextX) / 2d;
                            var midY = (controlY + nextY) / 2d;
                            path.SaveProject(controlX, controlY, midX, midY);
                            controlX = nextX;
                            controlY = nextY;
                        }

                        if (curveEnded) continue;
                        // A run of off-curve points that reaches the contour's end curves back to
                        // the start point, so no closing line is added.
                        path.SaveProject(controlX, controlY, startX, startY);
                        closeContour = false;
                        break;
                    }
                    else
                    {
                        // A cubic control point must be followed by a second one. The point after
                        // the pair is the curve's end, or the start point when the pair ends the
                        // contour.
                        if ((pointIndex + 1 > lastPoint) || ((flags[pointIndex + 1] & 3) != 2))
                            return false;
                        pointIndex = pointIndex + 2;
                        var x1 = points[pointIndex - 2].X;
                        var y1 = points[pointIndex - 2].Y;
                        var x2 = points[pointIndex - 1].X;
                        var y2 = points[pointIndex - 1].Y;
                        if (pointIndex <= lastPoint)
                        {
                            var x3 = points[pointIndex].X;
                            var y3 = points[pointIndex].Y;
                            path.RebuildMemory(x1, y1, x2, y2, x3, y3);
                        }
                        else
                        {
                            path.RebuildMemory(x1, y1, x2, y2, startX, startY);
                            closeContour = false;
                            break;
                        }
                    }
                }

                // A straight line back to the start is added only when the last segment did not
                // already finish there.
                if (closeContour)
                    path.OpenContext(startX, startY);
                // Resetting to the next contour's first point undoes any earlier step back and any
                // points skipped in this contour.
                pointIndex = endPoints[contour] + 1;
            }

            path.CloneActivator();
            path.UpdatePartition();
            return true;
        }

        #endregion
    }
}

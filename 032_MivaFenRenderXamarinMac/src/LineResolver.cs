/*
 * Turns TrueType glyf data into path drawing calls. ReadCompositeGlyph reads a composite's
 * component records and builds a placement matrix for each one, combined with the parent's. It
 * then hands a simple glyph to ReadSimpleGlyph or recurses for a nested composite. ReadSimpleGlyph
 * decodes flags and delta-encoded coordinates, transforms the points and passes them to
 * BuildContours, which emits moves, lines and curves on the shared path. offsets holds loca values
 * used as absolute stream positions: glyph i occupies offsets[i] up to offsets[i + 1].
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    // Helper class for parsing loca, glyf tables.
    internal class LineResolver
    {
        /// <summary>
        /// Scratch space passed to every multi-byte PdfNumberReader read; recursive calls share it,
        /// which works because each value is consumed before the next read overwrites it.
        /// </summary>
        private byte[] buffer;
        private DialogCollection font;
        
        internal LineResolver(DialogCollection font)
        {
            this.font = font;
            this.buffer = new byte[32];
        }

        /// <summary>
        /// Needs glyphIndex + 1 to index offsets, because the glyph's length is the next offset
        /// minus its own. Glyphs of 10 bytes or fewer and contour counts outside 1 to 128 return
        /// without drawing. One outline is appended to glyph.RegisterOutline only when
        /// BuildContours returns true without throwing.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            if ((glyphIndex >= 0 && glyphIndex + 1 < offsets.Length))
            {
                var offset = offsets[glyphIndex];

                //// Minimal glyf table length.
                if (offsets[glyphIndex + 1] - offset > 10)
                {
                    // Seeks from offsets itself, so the stream position the caller leaves behind
                    // does not matter.
                    long position = stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
                    short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
                    // A negative count marks a composite glyph in TrueType; zero and negative
                    // counts are not handled here.
                    if (contourCount > 0 && contourCount <= 128)
                    {
                        //// Glyf data.
                        short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
                        // The remaining bounding-box values are read only to advance the stream
                        // past them.
                        PdfNumberReader.ReadShort(stream, this.buffer);
                        PdfNumberReader.ReadShort(stream, this.buffer);
                        PdfNumberReader.ReadShort(stream, this.buffer);

                        // Glyph points.
                        PdfPoint[] phantomPoints = new PdfPoint[4]
                        {
                            new PdfPoint(),
                            new PdfPoint(),
                            new PdfPoint(),
                            new PdfPoint()
                        };

                        int index = 0;
                        // Each entry is the index of a contour's last point; {3, 7} means points 0
                        // to 3 form the first contour and 4 to 7 the second.
                        ushort[] endPoints = new ushort[(int)contourCount];

                        for (index = 0; index < contourCount; ++index)
                        {
                            endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
                        }

                        // Hinting instructions are skipped by seeking past them and are never
                        // executed.
                        int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
                        long instructionsEnd = stream.Seek(instructionLength, SeekOrigin.Current);

                        // The total point count follows from the last contour's end: endPoints {3,
                        // 7} gives 8 points.
                        int pointCount = endPoints[endPoints.Length - 1] + 1;
                        // At least one flag byte per point must remain in the stream, otherwise
                        // nothing is drawn.
                        if (stream.Length - stream.Position >= pointCount)
                        {
                            // The four extra slots receive the phantom points after decoding.
                            PdfPoint[] points = new PdfPoint[pointCount + 4];
                            byte[] pointFlags = new byte[pointCount + 4];

                            for (index = 0; index < pointCount; ++index)
                            {
                                // TrueType flag bits: 0x01 on-curve, 0x02 short X, 0x04 short Y,
                                // 0x08 repeat, 0x10 and 0x20 sign or same-as-previous for X and Y.
                                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                                pointFlags[index] = flag;
                                points[index] = new PdfPoint();

                                // Repeat.
                                if ((pointFlags[index] & 0x08) == 8)
                                {
                                    // The next byte says how many following points reuse this
                                    // flag. For flag 0x09 followed by 2, points index, index + 1
                                    // and index + 2 all get 0x09, and the for loop resumes after
                                    // them. Repeats that would pass pointCount are read from the
                                    // stream but dropped.
                                    byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);

                                    while (repeatCount > 0)
                                    {
                                        ++index;
                                        if (index < pointCount)
                                        {
                                            pointFlags[index] = flag;
                                            points[index] = new PdfPoint();
                                        }

                                        repeatCount--;
                                    }
                                }
                            }

                            // Coordinates are deltas from the previous point, so coordinate
                            // accumulates across the whole glyph, not per contour.
                            int delta = 0;
                            int coordinate = 0;

                            // X.
                            for (index = 0; index < pointCount; ++index)
                            {
                                // Short form (0x02) is one unsigned byte, made negative unless
                                // 0x10 is set. Without 0x02, a set 0x10 means a zero delta and a
                                // clear 0x10 means a signed 16-bit delta. A word delta of 100
                                // followed by a byte 20 with 0x10 clear gives X values 100, then
                                // 80.
                                delta = 0;
                                if ((pointFlags[index] & 0x02) != 0)
                                {
                                    delta = PdfNumberReader.ReadByte(stream);
                                    if ((pointFlags[index] & 0x10) == 0)
                                    {
                                        delta = -delta;
                                    }
                                }
                                else if ((pointFlags[index] & 0x10) == 0)
                                {
                                    delta = PdfNumberReader.ReadShort(stream, this.buffer);
                                }

                                coordinate += delta;
                                points[index].X = coordinate;
                                // Clearing 0x02 and 0x10 leaves the Y bits 0x04 and 0x20 intact
                                // for the next pass.
                                pointFlags[index] = (byte)(pointFlags[index] & ~0x12);
                            }

                            // Y.
                            delta = 0;
                            // Y restarts at zero and is decoded separately by the same rules,
                            // using bits 0x04 and 0x20.
                            coordinate = 0;
                            for (index = 0; index < pointCount; ++index)
                            {
                                delta = 0;
                                if ((pointFlags[index] & 0x04) != 0)
                                {
                                    delta = PdfNumberReader.ReadByte(stream);
                                    if ((pointFlags[index] & 0x20) == 0)
                                    {
                                        delta = -delta;
                                    }
                                }
                                else if ((pointFlags[index] & 0x20) == 0)
                                {
                                    delta = PdfNumberReader.ReadShort(stream, this.buffer);
                                }

                                coordinate += delta;
                                points[index].Y = coordinate;
                                // After both passes bit 0x02 is always clear, so BuildContours
                                // sees flags & 0x3 equal to only 0 (off-curve) or 1 (on-curve) for
                                // points from this method.
                                pointFlags[index] = (byte)(pointFlags[index] & ~0x12);
                            }

                            // The phantom points follow all real points, so the indices in
                            // endPoints still address only real points.
                            Array.Copy(phantomPoints, 0, points, pointCount, 4);
                            pointCount += 4;

                            // Left-align.
                            if (phantomPoints[0].X != 0)
                            {
                                double shift = phantomPoints[0].X;
                                for (index = 0; index < pointCount; ++index)
                                {
                                    points[index].X = points[index].X - shift;
                                }
                            }

                            // Matrix transform.
                            if (matrix != null)
                            {
                                // The transform covers the phantom points too; for a component of
                                // a composite it already includes that component's offset and
                                // scale.
                                matrix.TransformPoints(points);
                            }

                            // Any exception while building contours is discarded, so a malformed
                            // glyph contributes no outline instead of failing the caller.
                            try
                            {
                                if (BuildContours(endPoints, points, pointFlags, path))
                                {
                                    // Only a fully built contour set is registered; when
                                    // BuildContours returns false partway, whatever it already put
                                    // on the path is not added here.
                                    glyph.RegisterOutline.Add(path.AddDockingPane());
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
        /// Expects the stream just past a composite glyph's contour count, at its bounding box. The
        /// first pass reads every component record while flag 0x0020 is set, keeping file order,
        /// and the second pass draws them. visitedGlyphs holds the glyph indices on the current
        /// recursion chain.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
        {
            OtfCompositeGlyph component = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
            // The bounding box is read only to reach the first component record.
            short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            PdfNumberReader.ReadShort(stream, this.buffer);

            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);
                flags = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.XScale = 1.0f;
                component.YScale = 1.0f;

                // Arg.
                if ((flags & 0x0001) == 1)
                {
                    // Flag 0x0001 makes both arguments signed 16-bit words; otherwise each is a
                    // signed byte, so 0xF6 gives -10.
                    component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Arg has scale.
                if ((flags & 0x8) == 8)
                {
                    // Scale forms are checked in order and only one is read: 0x0008 is one uniform
                    // F2Dot14 scale, 0x0040 gives separate X and Y scales, and 0x0080 gives a full
                    // 2x2 matrix. The 2x2 form is also read when the whole flag word equals
                    // 0x110F.
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = component.XScale;
                }
                // Scale.
                else if ((flags & 0x0040) == 0x0040)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                // Matrix.
                else if ((flags & 0x0080) == 0x0080 || flags == 0x110F)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            } while ((flags & 0x0020) != 0);

            // Each component gets its own matrix, starting from identity, so a component with no
            // scale or offset flags is drawn untransformed.
            for (var componentIndex = 0; componentIndex < components.Count; componentIndex += 1)
            {
                OtfCompositeGlyph current = components[componentIndex];
                component = current;
                int glyphIndex = component.GlyphIndex;

                double xScale = 1;
                double scale01 = 0;
                double scale10 = 0;
                double yScale = 1;
                double argument1 = 0;
                double argument2 = 0;

                // Arguments become an X/Y offset only when 0x0002 is set; otherwise the component
                // sits at 0,0 unless the 2x2 branch below sets them. Flags 0x0023 with arguments
                // 50 and -10 give the matrix (1, 0, 0, 1, 50, -10).
                if ((component.Flags & 0x0002) == 0x0002)
                {
                    argument1 = component.Argument1;
                    argument2 = component.Argument2;
                }

                if ((component.Flags & 0x8) == 8 || ((component.Flags & 0x0040) == 0x0040))
                {
                    xScale = component.XScale;
                    yScale = component.YScale;
                }

                // Scaling factor
                if ((component.Flags & 0x0080) == 0x0080 || component.Flags == 0x110F)
                {
                    // The 2x2 branch copies the arguments regardless of 0x0002 and overrides any
                    // scale chosen above.
                    argument1 = component.Argument1;
                    argument2 = component.Argument2;
                    xScale = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    yScale = component.YScale;
                }

                PdfMatrix componentMatrix = new PdfMatrix(xScale, scale01, scale10, yScale, argument1, argument2);

                if (matrix != null)
                {
                    // Combining with the parent's matrix lets nested composites accumulate the
                    // placement of every ancestor.
                    componentMatrix.Multiply(matrix);
                }

                // A glyph already on the recursion chain is skipped, so a glyph that refers back
                // to itself, directly or through other composites, cannot recurse forever.
                if (glyphIndex >= 0 && glyphIndex + 1 < offsets.Length && !visitedGlyphs.Contains(glyphIndex))
                {
                    visitedGlyphs.Add(glyphIndex);

                    var offset = offsets[glyphIndex];

                    //// Minimal glyf table length.
                    if (offsets[glyphIndex + 1] > offset + 10)
                    {
                        // An offset past the end of the stream is skipped rather than seeked to.
                        if ((ulong)offset < (ulong)stream.Length)
                        {
                            long position = stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
                            short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
                            // A positive contour count goes to ReadSimpleGlyph, which seeks to the
                            // glyph start again. Zero or negative counts are read as another
                            // composite, with the stream just after the count, where the recursive
                            // call expects its bounding box.
                            if (contourCount > 0)
                            {
                                // Simple glyph.
                                long glyphStart = stream.Seek(-2, SeekOrigin.Current);
                                path.LoadDevice();
                                this.ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, componentMatrix, path);
                            }
                            else
                            {
                                // Composite glyph.
                                this.ReadCompositeGlyph(stream, offsets, glyph, componentMatrix, path, visitedGlyphs);
                            }
                        }
                    }

                    // Removing the index after drawing keeps only ancestors in the set, so sibling
                    // components may still reuse the same glyph.
                    bool removed = visitedGlyphs.Remove(glyphIndex);
                }
            }
        }

        // Helper. Builds the path from the glyph contours.
        private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            // Walks each contour from its first point to its endPoints entry, emitting a move,
            // then lines and curves, and closing back to the start. flags & 0x3 selects the point
            // kind: 1 is on-curve, 0 is a quadratic control, and 2 is a cubic control that needs a
            // second 2 and then an end point. Returns false at the first malformed contour,
            // leaving earlier contours on the path and skipping the two final calls.
            double x;
            double y;
            double cx;
            double cy;
            double mx;
            double my;

            int pointIndex = 0;

            // Process glyph contours.
            for (int contour = 0; contour < endPoints.Length; ++contour)
            {
                // Stays true unless a curve already closed the contour to its start; it decides
                // whether a closing line is drawn.
                bool beginFigure = true;
                int lastPoint = endPoints[contour];

                // An end index past the point or flag arrays fails the whole glyph.
                if (pointIndex >= points.Length || lastPoint >= points.Length || pointIndex >= flags.Length || lastPoint >= flags.Length)
                {
                    return false;
                }

                x = points[pointIndex].X;
                y = points[pointIndex].Y;
                // The contour's last point is kept in case the contour begins off-curve.
                mx = points[lastPoint].X;
                my = points[lastPoint].Y;

                // Process current curve.
                switch (flags[pointIndex] & 0x3)
                {
                    // A contour may not begin with a cubic control point. Kinds 1 and 3 match no
                    // case and start at the first point.
                    case 2:
                        return false;
                    case 0:
                        if ((flags[lastPoint] & 0x3) == 1)
                        {
                            // Take wrapping point.
                            x = mx;
                            // First point off-curve and last on-curve: start from the last point
                            // and shorten the contour by one, so that point is not drawn twice.
                            y = my;
                            --lastPoint;
                        }
                        else
                        {
                            // Take middle point.
                            x = (x + mx) / 2.0f;
                            // Both ends off-curve: start at their midpoint, so (0, 0) and (10, 20)
                            // give (5, 10).
                            y = (y + my) / 2.0f;
                        }

                        // Stepping back one lets the loop's increment revisit the first point as a
                        // control point.
                        --pointIndex;
                        break;
                }

                // BeginFigure.
                path.PublishVector(x, y);

                while (pointIndex < lastPoint)
                {
                    ++pointIndex;

                    var pointType = flags[pointIndex] & 0x3;

                    if (pointType == 1)
                    {
                        // LineTo
                        path.BatchBuildDatabase(points[pointIndex].X, points[pointIndex].Y);
                    }
                    else if (pointType == 0)
                    {
                        // Quadratic curve. Between two off-curve points
                        // the on-curve point lies in their middle.
                        bool reachedOnCurve = false;
                        // Consecutive off-curve points imply an on-curve point at their midpoint.
                        // Controls (0, 0) then (10, 0) emit a curve ending at (5, 0) and continue
                        // with (10, 0) as the next control.
                        cx = points[pointIndex].X;
                        cy = points[pointIndex].Y;

                        while (pointIndex < lastPoint)
                        {
                            ++pointIndex;
                            var nextType = flags[pointIndex] & 0x3;

                            var nextX = points[pointIndex].X;
                            var nextY = points[pointIndex].Y;

                            // On-curve point.
                            if (nextType == 1)
                            {
                                // An on-curve point ends the run, and the outer loop resumes from
                                // it.
                                path.SplitToolbar(cx, cy, nextX, nextY);
                                reachedOnCurve = true;
                                break;
                            }

                            if (nextType != 0)
                            {
                                // Any kind other than 0 or 1 inside a quadratic run fails the
                                // glyph.
                                return false;
                            }

                            double midX = (cx + nextX) / 2.0f;
                            double midY = (cy + nextY) / 2.0f;

                            path.SplitToolbar(cx, cy, midX, midY);

                            cx = nextX;
                            cy = nextY;
                        }

                        if (reachedOnCurve)
                        {
                            continue;
                        }

                        // Need wrap to start point.
                        path.SplitToolbar(cx, cy, x, y);

                        // The run reached the contour's end off-curve, so the curve back to the
                        // start closed the figure and no closing line is needed.
                        beginFigure = false;
                        break;
                    }
                    else
                    {
                        // BezierTo
                        if (pointIndex + 1 > lastPoint || ((flags[pointIndex + 1] & 0x3) != 2))
                        {
                            // Kinds 2 and 3 both land here; the next point must be a second cubic
                            // control (kind 2), or the glyph fails.
                            return false;
                        }

                        // pointIndex now sits on the curve's end point, two past the first
                        // control.
                        pointIndex += 2;

                        double xControl1 = points[pointIndex - 2].X;
                        double yControl1 = points[pointIndex - 2].Y;
                        double xControl2 = points[pointIndex - 1].X;
                        double yControl2 = points[pointIndex - 1].Y;

                        if (pointIndex <= lastPoint)
                        {
                            // Need next point.
                            double xEndPoint = points[pointIndex].X;
                            double yEndPoint = points[pointIndex].Y;
                            path.PrintMemory(xControl1, yControl1, xControl2, yControl2, xEndPoint, yEndPoint);
                        }
                        else
                        {
                            // Need wrap to start point.
                            path.PrintMemory(xControl1, yControl1, xControl2, yControl2, x, y);
                            // Controls that end the contour curve back to the start point, which
                            // also closes the figure.
                            beginFigure = false;
                            break;
                        }
                    }
                }

                if (beginFigure)
                {
                    // LineTo
                    path.BatchBuildDatabase(x, y);
                }

                // Restarting from the stored end index undoes the adjustments made for an
                // off-curve start, so the next contour begins at its true first point.
                pointIndex = endPoints[contour] + 1;
            }

            // Both calls run once, after every contour has been emitted.
            path.ReplaceDockingPane();
            path.DeleteFile();

            return true;
        }
    }
}

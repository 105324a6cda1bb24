/*
 * Decodes simple and composite glyph outlines from a TrueType glyf-style font stream into an
 * ExtensibleGraphicPath. ConnectStub reads one simple glyph: its contour end points, its flags
 * with their repeat counts, and its delta-encoded X then Y coordinates. It then shifts and
 * transforms the points and hands them to TestCondition, which emits move, line, quadratic and
 * cubic segments contour by contour; on success the finished path is added to the glyph. ViewIcon
 * reads a composite glyph's component records, builds a placement matrix for each component and
 * dispatches to ConnectStub or back into itself. A set of active glyph indices stops cycles in
 * that recursion. Every read uses one shared scratch buffer and depends on the stream being
 * positioned as each method expects.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace SeldaZo
{
    internal partial class BitmapSettings
    {
        /// <summary>
        /// Scratch buffer passed to every multi-byte PdfNumberReader read in this class. It is
        /// allocated once at 32 bytes in the constructor and shared by all reads, including
        /// recursive composite parsing.
        /// </summary>
        private byte[] previousName;
        /// <summary>
        /// The ConnectionEventArgs this instance was built for; FreeTeltanex constructs a new
        /// BitmapSettings with itself for each glyph request.
        /// </summary>
        private ConnectionEventArgs nextLog;

        internal BitmapSettings(ConnectionEventArgs font)
        {
            this.nextLog = font;
            this.previousName = new byte[32];
        }

        /// <summary>
        /// Decodes one simple glyph at glyphOffsets[glyphIndex] and, if its contours convert, adds
        /// the finished path to glyph.CopyFunction. It seeks to the glyph itself, so the incoming
        /// stream position does not matter. Any rejected input returns without touching glyph.
        /// </summary>
        private void ConnectStub(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {

            // A glyph's byte length is the gap between consecutive offsets, so this entry and the
            // next are both needed; a negative index or the last entry returns without drawing.
            if (glyphIndex < 0 || glyphIndex + 1 >= glyphOffsets.Length) return;

            var glyphOffset = glyphOffsets[glyphIndex];
            // Example: offsets 100 and 160 give a length of 60 bytes; equal offsets give 0 and
            // return just below.
            var length = glyphOffsets[glyphIndex + 1] - glyphOffset;

            // too short to hold a glyph description
            if (length <= 10) return;

            // Glyph description

            var streamPosition = stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

            var contourCount = PdfNumberReader.ReadShort(stream, this.previousName);

            // Only glyphs with 1 to 128 contours are drawn here; zero or negative counts go
            // through ViewIcon instead, and larger counts are rejected.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            // The four bounding values are read only to advance the stream to the contour
            // end-point array.
            var xMin = PdfNumberReader.ReadShort(stream, this.previousName);
            var yMin = PdfNumberReader.ReadShort(stream, this.previousName);
            var xMax = PdfNumberReader.ReadShort(stream, this.previousName);
            var yMax = PdfNumberReader.ReadShort(stream, this.previousName);

            // Four zeroed points that are later appended after the outline points, so the
            // side-bearing shift and matrix transform below apply to them along with the outline.
            var bounds = new PdfPoint[4]
                {
                    new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()
                };

            var contour = 0;

            // One end-point index per contour, in order; the last one plus one is the total point
            // count.
            var contourEndPoints = new ushort[contourCount];

            contour = 0;

            while (contour < contourCount)
            {
                contourEndPoints[contour] = PdfNumberReader.ReadUShort(stream, this.previousName);
                contour++;
            }

            var instructionLength = PdfNumberReader.ReadUShort(stream, this.previousName);

            // Hinting instructions are skipped by their length; only outline geometry is decoded.
            stream.Seek(instructionLength, SeekOrigin.Current);

            // Example: end points {3, 9} mean contour 0 uses points 0 to 3, contour 1 uses 4 to 9,
            // and there are 10 points in total.
            var numberOfPoints = contourEndPoints[contourEndPoints.Length - 1] + 1;

            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // the glyph is truncated and it is dropped.
            if (stream.Length - stream.Position < numberOfPoints)
            {
                return;
            }

            // Four spare slots hold the appended bounds points; the flags array matches so indices
            // line up.
            var points = new PdfPoint[numberOfPoints + 4];
            var flags = new byte[numberOfPoints + 4];

            contour = 0;
            while (contour < numberOfPoints)
            {
                // One flag per point; a set 0x08 bit means the next byte is a repeat count for
                // this flag.
                var flag = (byte)PdfNumberReader.ReadByte(stream);

                flags[contour] = flag;

                points[contour] = new PdfPoint();

                // repeat flag
                if ((flags[contour] & 0x08) == 0x08)
                {
                    var repeatFlag = (byte)PdfNumberReader.ReadByte(stream);

                    while (repeatFlag > 0)
                    {
                        // Example: flag F at index 0 with repeat count 2 copies F into indices 1
                        // and 2 and leaves contour at 2; the outer increment then moves to 3.
                        // Copies that would land past the last point are counted but not stored.
                        contour++;

                        if (contour < numberOfPoints)
                        {
                            flags[contour] = flag;

                            points[contour] = new PdfPoint();
                        }

                        repeatFlag--;
                    }
                }

                contour++;
            }
            var offsetX = 0;
            var offsetY = 0;
            var currentGlyphX = 0;
            var currentGlyphY = 0;
            // X values come first for every point, then Y values; each is a delta from the
            // previous point, summed into an absolute coordinate.
            for (contour = 0; contour < numberOfPoints; contour++)
            {
                offsetX = 0;

                // x short vector
                if ((flags[contour] & 0x02) != 0)
                {
                    // Short form: one unsigned byte, with 0x10 giving the sign (set means
                    // positive). Example: byte 5 with 0x10 clear gives -5.
                    offsetX = PdfNumberReader.ReadByte(stream);

                    // x sign or same
                    if ((flags[contour] & 0x10) == 0)
                    {
                        offsetX = -offsetX;
                    }
                }
                else if ((flags[contour] & 0x10) == 0)
                {
                    // Long form: a signed 16-bit delta. If 0x02 is clear but 0x10 is set, neither
                    // branch runs and the delta stays 0, repeating the previous X.
                    offsetX = PdfNumberReader.ReadShort(stream, this.previousName);
                }

                // Example: deltas 10 then -3 give X values 10 and 7.
                currentGlyphX += offsetX;

                points[contour].X = currentGlyphX;

                // Clearing 0x02 and 0x10 leaves bit 0 (on-curve) as the only low bit TestCondition
                // reads through its & 0x03 mask. The Y bits 0x04 and 0x20 survive for the next
                // loop.
                flags[contour] = (byte)(flags[contour] & (~0x12));

            }

            offsetY = 0;
            currentGlyphY = 0;
            // Same decoding for Y, using 0x04 for the short form and 0x20 for sign or repeat; the
            // running total starts again from 0.
            for (contour = 0; contour < numberOfPoints; contour++)
            {
                offsetY = 0;

                // y short vector
                if ((flags[contour] & 0x04) != 0)
                {
                    offsetY = PdfNumberReader.ReadByte(stream);

                    // y sign or same
                    if ((flags[contour] & 0x20) == 0)
                    {
                        offsetY = -offsetY;
                    }
                }
                else if ((flags[contour] & 0x20) == 0)
                {
                    offsetY = PdfNumberReader.ReadShort(stream, this.previousName);
                }

                currentGlyphY += offsetY;

                points[contour].Y = currentGlyphY;

                flags[contour] = (byte)(flags[contour] & (~0x12));

            }

            // The bounds points go after the outline points, so indices taken from
            // contourEndPoints still address only real outline points.
            Array.Copy(bounds, 0, points, numberOfPoints, 4);

            numberOfPoints += 4;

            // move glyph description points based of xmin to allow for side bearing shifting
            if (bounds[0].X != 0)
            {
                // Subtracts the first bounds point's X from every point, including the four
                // appended ones.
                var xStart = bounds[0].X;

                for (int contourPointIndex = 0; contourPointIndex < numberOfPoints; contourPointIndex++)
                {
                    points[contourPointIndex].X = points[contourPointIndex].X - xStart;
                }
            }

            // With no matrix the points stay in font units.
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }

            // TestCondition returns false for flag sequences it cannot turn into segments, and any
            // exception thrown while building is discarded. In both cases glyph receives nothing
            // and the method returns normally.
            try
            {
                if (this.TestCondition(contourEndPoints, points, flags, path))
                {
                    // The same path object is passed for every component of a composite, and
                    // RemoveRegistry's result is what gets stored on the glyph.
                    glyph.CopyFunction.Add(path.RemoveRegistry());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Entry point for composite glyphs: starts the recursion with an empty set of glyph
        /// indices being expanded.
        /// </summary>
        private void ViewIcon(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            this.ViewIcon(stream, glyphOffsets, glyph, matrix, path, new HashSet<int>());
        }

        /// <summary>
        /// Reads a composite glyph's component records, then draws each component with its own
        /// placement matrix combined with matrix. The stream must already sit just past the
        /// composite's contour count, because the bounds are read immediately. activeGlyphs holds
        /// the composite indices on the current recursion path.
        /// </summary>
        private void ViewIcon(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> activeGlyphs)
        {

            OtfCompositeGlyph description = null;
            var flag = (ushort)0;

            var componentGlyphs = new List<OtfCompositeGlyph>();

            var xMin = PdfNumberReader.ReadShort(stream, this.previousName);
            var yMin = PdfNumberReader.ReadShort(stream, this.previousName);
            var xMax = PdfNumberReader.ReadShort(stream, this.previousName);
            var yMax = PdfNumberReader.ReadShort(stream, this.previousName);

            // compound glyph
            do
            {
                // Records are read back to back until one lacks the 0x0020 bit; every record,
                // including the last, is kept in componentGlyphs.
                description = new OtfCompositeGlyph();
                componentGlyphs.Add(description);

                var currentFlag = PdfNumberReader.ReadUShort(stream, this.previousName);

                flag = currentFlag;

                description.Flags = flag;

                description.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.previousName);
                description.XScale = 1d;
                description.YScale = 1d;

                // arguments are words
                if ((flag & 0x0001) == 0x0001)
                {
                    description.Argument1 = PdfNumberReader.ReadShort(stream, this.previousName);
                    description.Argument2 = PdfNumberReader.ReadShort(stream, this.previousName);
                }
                else
                {
                    // Byte arguments are cast to sbyte, so 0xFF becomes -1.
                    description.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    description.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // scale
                if ((flag & 0x0008) == 0x0008)
                {
                    // F2Dot14 values are signed 2.14 fixed-point, so 0x4000 is 1.0; this single
                    // scale applies to both axes.
                    description.XScale = PdfNumberReader.ReadF2Dot14(stream, this.previousName);

                    description.YScale = description.XScale;
                }
                // x and y scale
                else if ((flag & 0x0040) == 0x0040)
                {
                    description.XScale = PdfNumberReader.ReadF2Dot14(stream, this.previousName);
                    description.YScale = PdfNumberReader.ReadF2Dot14(stream, this.previousName);
                }
                // two by two
                else if ((flag & 0x0080) == 0x0080 || flag == 0x110F)
                {
                    // Read in the order XScale, Scale01, Scale10, YScale; a record whose flags
                    // equal 0x110F exactly is also read this way.
                    description.XScale = PdfNumberReader.ReadF2Dot14(stream, this.previousName);
                    description.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.previousName);
                    description.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.previousName);
                    description.YScale = PdfNumberReader.ReadF2Dot14(stream, this.previousName);
                }
            }
            // more components
            while ((flag & 0x0020) != 0);

            // Reset for each component below, so one component's placement never carries into the
            // next.
            var xScale = 1d;
            var scale01 = 0d;
            var scale23 = 0d;
            var yScale = 1d;
            var dx = 0d;
            var dy = 0d;

            for (var componentGlyphIndex = 0; componentGlyphIndex < componentGlyphs.Count; componentGlyphIndex++)
            {
                description = componentGlyphs[componentGlyphIndex];

                xScale = 1d;
                scale01 = 0d;
                scale23 = 0d;
                yScale = 1d;
                dx = 0d;
                dy = 0d;

                var glyphIndex = description.GlyphIndex;

                // arguments are x and y values
                if ((description.Flags & 0x0002) == 0x0002)
                {
                    // Offsets apply only when 0x0002 marks the arguments as x and y values;
                    // otherwise dx and dy stay 0.
                    dx = description.Argument1;
                    dy = description.Argument2;
                }

                if ((description.Flags & 0x0008) == 0x0008 ||
                    (description.Flags & 0x0040) == 0x0040)
                {
                    xScale = description.XScale;
                    yScale = description.YScale;
                }

                if ((description.Flags & 0x0080) == 0x0080 ||
                    description.Flags == 0x110F)
                {
                    // The two-by-two case takes the arguments as offsets regardless of 0x0002 and
                    // overrides any scale set just above.
                    dx = description.Argument1;
                    dy = description.Argument2;
                    xScale = description.XScale;
                    scale01 = description.Scale01;
                    scale23 = description.Scale10;
                    yScale = description.YScale;
                }

                // Example: a record with 0x0002, arguments 50 and -20 and no scale gives (1, 0, 0,
                // 1, 50, -20), a pure translation.
                var compoundMatrix = new PdfMatrix(xScale, scale01, scale23, yScale, dx, dy);

                if (matrix != null)
                {
                    // Folding in the parent matrix lets components of nested composites inherit
                    // the outer placement.
                    compoundMatrix.Multiply(matrix);
                }

                // These are the same offset checks as ConnectStub: skip a component whose index
                // has no following offset, whose data is 10 bytes or less, or whose offset lies
                // past the stream end.
                if (glyphIndex < 0 || glyphIndex + 1 >= glyphOffsets.Length) continue;

                var glyphOffset = glyphOffsets[glyphIndex];

                if (glyphOffsets[glyphIndex + 1] <= glyphOffset + 10) continue;

                if (glyphOffset >= stream.Length)
                {
                    continue;
                }

                var streamPosition = stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

                // The component's contour count decides the route: a positive count goes to
                // ConnectStub, anything else is parsed as a nested composite starting right after
                // this field.
                var numberOfContours = PdfNumberReader.ReadShort(stream, this.previousName);

                if (numberOfContours > 0)
                {
                    stream.Seek(-2, SeekOrigin.Current);

                    // Opens the same ShowConnection/ShowOptions pairing MethodResolver uses;
                    // TestCondition supplies the closing ShowOptions.
                    path.ShowConnection();

                    this.ConnectStub(stream, glyphOffsets, glyphIndex, glyph, compoundMatrix, path);
                }
                else if (activeGlyphs.Add(glyphIndex))
                {
                    // Add returns false for an index already being expanded higher up, so a
                    // composite that refers to itself directly or indirectly is skipped instead of
                    // recursing forever. Removing it afterwards lets the same component appear
                    // again in a sibling position.
                    this.ViewIcon(stream, glyphOffsets, glyph, compoundMatrix, path, activeGlyphs);

                    activeGlyphs.Remove(glyphIndex);
                }


            }
        }

        /// <summary>
        /// Turns decoded points into path segments contour by contour. On-curve points become
        /// lines, off-curve points become quadratic curves with implied midpoints between
        /// consecutive controls, and a value-3 point followed by a value-2 point becomes a cubic.
        /// Returns false on a flag sequence it cannot interpret, possibly after some segments were
        /// already added.
        /// </summary>
        private bool TestCondition(ushort[] contourEndPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {

            // First point index of the current contour; it is reset from contourEndPoints after
            // each contour because the loops below move it.
            var fromPoint = 0;

            for (int contourEndPointIndex = 0; contourEndPointIndex < contourEndPoints.Length; contourEndPointIndex++)
            {
                bool contourClosed = true;

                var toPoint = contourEndPoints[contourEndPointIndex];

                double fromRealXPixel = points[fromPoint].X;
                double fromRealYPixel = points[fromPoint].Y;

                double toRealXPixel = points[toPoint].X;
                double toRealYPixel = points[toPoint].Y;

                double plotXPixel = fromRealXPixel;
                double plotYPixel = fromRealYPixel;

                var fromPointFlag = (byte)(flags[fromPoint] & 0x03);

                // Only the low two bits matter: 1 is on-curve, 0 off-curve, 3 starts a cubic pair,
                // and 2 may only follow a 3, so a contour starting with 2 fails.
                if (fromPointFlag == 2)
                {
                    return false;
                }

                if (fromPointFlag == 0) // off curve
                {
                    // An off-curve first point needs an on-curve start: the contour's last point
                    // if it is on-curve (it is then excluded from the walk), otherwise the
                    // midpoint of the first and last points, which also becomes the end. Example:
                    // with point 0 off and point 3 on, the contour starts at point 3, walks points
                    // 0 to 2, and the closing line returns to point 3.
                    if ((flags[toPoint] & 0x03) == 1)
                    {
                        plotXPixel = toRealXPixel;
                        plotYPixel = toRealYPixel;

                        toPoint--;
                    }
                    else
                    {
                        plotXPixel = (plotXPixel + toRealXPixel) / 2d;
                        plotYPixel = (plotYPixel + toRealYPixel) / 2d;

                        toRealXPixel = plotXPixel;
                        toRealYPixel = plotYPixel;
                    }

                    // Stepping back one lets the pre-increment in the loop below visit the first
                    // point as a control point.
                    fromPoint--;
                }

                // Starts the contour at the chosen start point; MethodResolver's moveto opcode
                // calls the same method.
                path.SaveSolution(plotXPixel, plotYPixel);

                // upto but excluding toPoint
                while (fromPoint < toPoint)
                {
                    fromPoint++;

                    Byte currentFlag = (byte)(flags[fromPoint] & 0x03);

                    if (currentFlag == 1)  // on curve
                    {
                        // On-curve point: a straight line to it.
                        path.AllocateBitmap(points[fromPoint].X, points[fromPoint].Y);
                    }
                    else if (currentFlag == 0) // off curve
                    {
                        // Set once a curve ends on an on-curve point, so the outer walk continues
                        // from there.
                        var quadraticFlag = false;

                        fromRealXPixel = points[fromPoint].X;
                        fromRealYPixel = points[fromPoint].Y;

                        // upto but excluding toPoint
                        while (fromPoint < toPoint)
                        {
                            fromPoint++;

                            currentFlag = (byte)(flags[fromPoint] & 0x03);

                            var pt3x = points[fromPoint].X;
                            var pt3y = points[fromPoint].Y;

                            // if end point is an on point
                            if (currentFlag == 1)
                            {
                                // A control point followed by an on-curve point gives one
                                // quadratic segment ending at that point.
                                path.BuildProject(fromRealXPixel, fromRealYPixel, pt3x, pt3y);
                                quadraticFlag = true;

                                break;
                            }
                            else if (currentFlag == 0) // off curve
                            {
                                // Two off-curve points in a row imply an on-curve point halfway
                                // between them. Example: controls at (0,0) and (10,20) give a
                                // curve ending at (5,10), and (10,20) becomes the next control.
                                var midX = (fromRealXPixel + pt3x) / 2d;
                                var midY = (fromRealYPixel + pt3y) / 2d;

                                path.BuildProject(fromRealXPixel, fromRealYPixel, midX, midY);
                                // next segment start
                                fromRealXPixel = pt3x;
                                fromRealYPixel = pt3y;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (quadraticFlag) continue;

                        // The contour ended on a control point, so the last curve returns to the
                        // start point and the closing line is skipped.
                        path.BuildProject(fromRealXPixel, fromRealYPixel, plotXPixel, plotYPixel);

                        contourClosed = false;

                        break;
                    }
                    else
                    {
                        // on or off bit set to 0 and 1 respectively
                        if ((fromPoint + 1) > toPoint || (flags[fromPoint + 1] & 0x03) != 2)
                        {
                            // bad sequence of curve points
                            return false;
                        }

                        // Consumes the value-3 point and its value-2 partner; fromPoint then
                        // indexes the cubic's end point.
                        fromPoint += 2;

                        var pt2X = points[fromPoint - 2].X;
                        var pt2Y = points[fromPoint - 2].Y;
                        var pt3X = points[fromPoint - 1].X;
                        var pt3Y = points[fromPoint - 1].Y;

                        if (fromPoint <= toPoint)
                        {
                            var pt4X = points[fromPoint].X;
                            var pt4Y = points[fromPoint].Y;

                            path.ResolveTemplate(pt2X, pt2Y, pt3X, pt3Y, pt4X, pt4Y);
                        }
                        else
                        {
                            // When the pair ends the contour, the cubic ends at the start point
                            // and no closing line is needed.
                            path.ResolveTemplate(pt2X, pt2Y, pt3X, pt3Y, plotXPixel, plotYPixel);
                            contourClosed = false;
                            break;
                        }
                    }
                }

                // Closing line back to the start, for contours whose walk ended on an on-curve
                // point.
                if (contourClosed)
                {
                    path.AllocateBitmap(plotXPixel, plotYPixel);
                }

                // Reset from the stored end point because the start handling may have moved both
                // fromPoint and toPoint.
                fromPoint = contourEndPoints[contourEndPointIndex] + 1;

            }

            // FindStub runs once after all contours (MethodResolver's close opcode calls it too);
            // ShowOptions then ends the bracket opened by ShowConnection in the caller.
            path.FindStub();

            path.ShowOptions();
            return true;
        }
    }
}

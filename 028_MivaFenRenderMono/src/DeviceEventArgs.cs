/*
 * Decodes TrueType glyph outlines from a font stream into GraphicPath objects that are added to a
 * GlyphDefinition. Each glyph record is located through the indexesToLocations offset table, where
 * entry n+1 minus entry n is the length of glyph n. ReadCompositeGlyph reads all of its component
 * records, builds a transform for each one, combines it with the parent transform, and then either
 * calls ReadSimpleGlyph or recurses for nested composites. While it recurses, expandingComponents
 * holds the chain of glyphs being expanded so that cycles stop. ReadSimpleGlyph decodes the flags
 * and the delta-encoded coordinates, transforms the points and passes them to BuildGlyphPath,
 * which turns each contour into path commands. All reads share the controlId buffer and depend on
 * the current stream position.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Services;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class DeviceEventArgs
    {
        /// <summary>
        /// Buffer handed to every multi-byte PdfNumberReader call; it is allocated once in the
        /// constructor and shared by all methods of the instance.
        /// </summary>
        private byte[] controlId;

        private FileAttribute _controlId;

        /// <summary>
        /// Glyph indexes of the composites currently being expanded down the ReadCompositeGlyph
        /// recursion. An index is added before recursing and removed in a finally block, so the set
        /// only holds the current chain, and a component that points back into that chain is
        /// skipped instead of recursing forever.
        /// </summary>
        private HashSet<int> expandingComponents = new HashSet<int>();

        /// <summary>
        /// Stores the given FileAttribute and allocates the 32-byte read buffer; the component set
        /// starts empty from its initializer.
        /// </summary>
        internal DeviceEventArgs(FileAttribute controlId)
        {
            this._controlId = controlId;
            this.controlId = new byte[32];
        }

        /// <summary>
        /// Appends the outline of one simple glyph to parent, with its points transformed by matrix
        /// when matrix is not null. Glyph n spans from entry n to entry n+1, so the last valid
        /// index is Length - 2. An index out of range, a record of 10 bytes or less (only the
        /// contour count and bounding box), or a contour count outside 1..128 adds nothing.
        /// </summary>
        private void ReadSimpleGlyph(Stream fontData, uint[] indexesToLocations, int glyphIndex, GlyphDefinition parent, PdfMatrix matrix)
        {
            if(glyphIndex < 0 || glyphIndex >= indexesToLocations.Length - 1) return;
            uint glyphDataOffset = indexesToLocations[glyphIndex];
            uint glyphDataLength = indexesToLocations[glyphIndex + 1] - glyphDataOffset;
            if (glyphDataLength <= 10) return;
            // The seek is absolute, so the stream position on entry does not matter.
            long lastPosition = fontData.Seek(indexesToLocations[glyphIndex], SeekOrigin.Begin);
            short numberOfContours = PdfNumberReader.ReadShort(fontData, controlId);
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }
            // The bounding box is read only to move the stream past it; the outline is built from
            // the points alone.
            short xMin = PdfNumberReader.ReadShort(fontData, controlId);
            short yMin = PdfNumberReader.ReadShort(fontData, controlId);
            short xMax = PdfNumberReader.ReadShort(fontData, controlId);
            short yMax = PdfNumberReader.ReadShort(fontData, controlId);


            PdfPoint[] extraPoints = new PdfPoint[] 
                {
                    new PdfPoint(),
                    new PdfPoint(),
                    new PdfPoint(),
                    new PdfPoint()
                };

            int i = 0;

            //find contours (end points)
            ushort[] contourEnds = new ushort[numberOfContours];
            // Contour ends are cumulative point indexes; for example, {3, 7} means the first
            // contour is points 0-3 and the second is points 4-7.
            for (i = 0; i < numberOfContours; i++)
            {
                contourEnds[i] = PdfNumberReader.ReadUShort(fontData, controlId);
            }

            // The instructions form a length-prefixed block, skipped with a relative seek.
            int instructionLength = PdfNumberReader.ReadUShort(fontData, controlId);
            //skip the instructions
            long tmp3 = fontData.Seek(instructionLength, SeekOrigin.Current);

            // The point count comes from the last contour end, so {3, 7} gives 8 points.
            int numberOfPoints = contourEnds[contourEnds.Length - 1] + 1;

            //read flags
            PdfPoint[] points = new PdfPoint[numberOfPoints + 4];
            // The four slots past the outline are reserved for the extra points appended after
            // decoding.
            byte[] flags = new byte[numberOfPoints + 4];
            for (i = 0; i < numberOfPoints; i++)
            {
                // Flag bits follow the TrueType glyph format: 1 marks an on-curve point, 2 and 4
                // mark one-byte x and y deltas, 8 marks a repeat count, and 16 and 32 give the
                // sign or "same as before" for x and y.
                byte flag = (byte)PdfNumberReader.ReadByte(fontData);
                flags[i] = flag;
                points[i] = new PdfPoint();
                // With the repeat bit set, the next byte says how many following points copy this
                // flag. The inner loop advances i, and the for loop advances it once more, so the
                // next read lands after the run; for example, a flag followed by a count of 2
                // fills flags[0..2] and the next flag goes to flags[3]. Repeats that run past the
                // point total are consumed but not stored.
                if ((flags[i] & 8) == 8)
                {
                    for (byte cnt = (byte) PdfNumberReader.ReadByte(fontData); cnt > 0; cnt--)
                    {
                        i++;
                        if(i < numberOfPoints)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            int pix = 0;
            int tmp = 0;
            // Coordinates are deltas summed in tmp. With bit 2 set, one unsigned byte is read, and
            // bit 16 clear makes it negative. With bit 2 clear, bit 16 clear reads a signed 16-bit
            // delta, while bit 16 set repeats the previous x. For example, +10, then byte 3 with
            // bit 16 clear, then "same" give x = 10, 7, 7.
            for (i = 0; i < numberOfPoints; i++)
            {
                pix = 0;
                if ((flags[i] & 2) != 0)
                {
                    //1 byte coord
                    pix = PdfNumberReader.ReadByte(fontData);
                    if ((flags[i] & 16) == 0)
                    {
                        pix = -pix;
                    }
                }
                else if ((flags[i] & 16) == 0)
                {
                    //2 byte coord
                    pix = PdfNumberReader.ReadShort(fontData, controlId);
                }
                tmp += pix;
                points[i].X = tmp;
                // Masks out bits 0x02 and 0x10 once x is read; BuildGlyphPath later tests only the
                // two low bits of each flag.
                flags[i] = (byte)(flags[i] & 0xED);
            }

            pix = 0;
            tmp = 0;
            // The y pass runs after all x values are read, uses bits 4 and 32 in the same way, and
            // restarts its running sum at zero.
            for (i = 0; i < numberOfPoints; i++)
            {
                pix = 0;
                if ((flags[i] & 4) != 0)
                {
                    //1 byte coord
                    pix = PdfNumberReader.ReadByte(fontData);
                    if ((flags[i] & 32) == 0)
                    {
                        pix = -pix;
                    }
                }
                else if ((flags[i] & 32) == 0)
                {
                    //2 byte coord
                    pix = PdfNumberReader.ReadShort(fontData, controlId);
                }
                tmp += pix;
                points[i].Y = tmp;
                flags[i] = (byte)(flags[i] & 0xED);
            }
            // Appends the four default extra points and counts them, so the matrix below
            // transforms them along with the outline. BuildGlyphPath never walks past the last
            // contour end, so these points never enter the path.
            Array.Copy(extraPoints, 0, points, numberOfPoints, 4);
            numberOfPoints += 4;

            if(extraPoints[0].X != 0)
            {
                double dx = extraPoints[0].X;
                for (i = 0; i < numberOfPoints; i++)
                {
                    points[i].X = (points[i].X - dx);
                }
            }

            if(matrix != null)
            {
                // Transforming before path building means the path holds final coordinates, with
                // component offsets and parent transforms already applied.
                matrix.TransformPoints(points);
            }

            // Any exception while building the path drops only this glyph's outline; the exception
            // does not propagate to the caller.
            try
            {
                var path = BuildGlyphPath(contourEnds, points, flags);
                parent.FindDirectory.Add(path);
            }
            catch { }
        }

        /// <summary>
        /// Expands a composite glyph, starting with the stream positioned just after its contour
        /// count, and adds each resolvable component to glyphDefinition under parentMatrix. All
        /// component records are read first because expanding a component seeks the stream
        /// elsewhere, after which the remaining records could not be read.
        /// </summary>
        private void ReadCompositeGlyph(Stream fontData, uint[] indexesToLocations, GlyphDefinition glyphDefinition, PdfMatrix parentMatrix)
        {

            OtfCompositeGlyph compositeGlyph = null;
            ushort controlMsg = 0;
            List<OtfCompositeGlyph> compositeGlyphs = new List<OtfCompositeGlyph>();

            //skip xMin, yMin, xMax, yMax  
            short xMin = PdfNumberReader.ReadShort(fontData, controlId);
            short yMin = PdfNumberReader.ReadShort(fontData, controlId);
            short xMax = PdfNumberReader.ReadShort(fontData, controlId);
            short yMax = PdfNumberReader.ReadShort(fontData, controlId);

            //read composite glyphs
            do
            {
                // Each record holds a flags word, a glyph index, two arguments and optional scale
                // values; the scales default to 1.
                compositeGlyph = new OtfCompositeGlyph();
                compositeGlyphs.Add(compositeGlyph);
                // Flag 0x20 on this word means another component record follows, so the loop ends
                // at the first record without it.
                controlMsg = PdfNumberReader.ReadUShort(fontData, controlId);
                compositeGlyph.Flags = controlMsg;
                compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(fontData, controlId);
                compositeGlyph.XScale = 1;
                compositeGlyph.YScale = 1;

                if ((controlMsg & 0x01) == 0x01)
                {
                    // Flag 0x01 selects two signed 16-bit arguments; otherwise two bytes are read
                    // and cast to signed, so byte 0xFF becomes -1.
                    compositeGlyph.Argument1 = PdfNumberReader.ReadShort(fontData, controlId);
                    compositeGlyph.Argument2 = PdfNumberReader.ReadShort(fontData, controlId);
                }
                else
                {
                    compositeGlyph.Argument1 = (sbyte) PdfNumberReader.ReadByte(fontData);
                    compositeGlyph.Argument2 = (sbyte) PdfNumberReader.ReadByte(fontData);
                }

                //uniform scale
                if((controlMsg & 0x08) == 0x08)
                {
                    // Scales are 2.14 fixed-point values. Flag 0x08 gives one value for both axes,
                    // 0x40 gives separate x and y values, and 0x80 (or flags exactly equal to
                    // 0x110F) gives a full 2x2 matrix. Only the first matching branch, in that
                    // order, reads anything.
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(fontData, controlId);
                    compositeGlyph.YScale = compositeGlyph.XScale;
                }
                //xy scale
                else if ((controlMsg & 0x40) == 0x40)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(fontData, controlId);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(fontData, controlId);
                }
                else if ((controlMsg & 0x80) == 0x80 || controlMsg == 0x110F)
                {
                    //transformation matrix
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(fontData, controlId);
                    compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(fontData, controlId);
                    compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(fontData, controlId);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(fontData, controlId);
                }
            }
            while ((controlMsg & 0x20) != 0);

            // These values are declared outside the loop and reset for each component, so a
            // component that sets no scale or offset is drawn at identity.
            double xScale = 1;
            double scale10 = 0;
            double scale01 = 0;
            double yScale = 1;

            double dx = 0;
            double dy = 0;

            int glyphIndex;
            // The second pass turns each stored record into a matrix and draws the glyph that
            // record refers to.
            for (int i = 0; i < compositeGlyphs.Count; i++)
            {
                compositeGlyph = compositeGlyphs[i];

                xScale = 1;
                scale10 = 0;
                scale01 = 0;
                yScale = 1;
                dx = 0;
                dy = 0;

                glyphIndex = compositeGlyph.GlyphIndex;

                //get reinterpreted dx and dy
                if ((compositeGlyph.Flags & 0x2) == 0x2)
                {
                    // Only with flag 0x02 are the arguments taken as x and y offsets here.
                    dx = compositeGlyph.Argument1;
                    dy = compositeGlyph.Argument2;
                }

                //get scale factors
                if ((compositeGlyph.Flags & 0x8) == 0x8 || (compositeGlyph.Flags & 0x40) == 0x40)
                {
                    // Scales from 0x08 or 0x40 records go on the diagonal, leaving both cross
                    // terms at 0.
                    xScale = compositeGlyph.XScale;
                    yScale = compositeGlyph.YScale;
                }

                // The 2x2 branch takes the arguments as offsets whether or not 0x02 is set, and it
                // fills all four matrix terms.
                if ((compositeGlyph.Flags & 0x80) == 0x80 || compositeGlyph.Flags == 0x110F)
                {
                    dx = compositeGlyph.Argument1;
                    dy = compositeGlyph.Argument2;
                    xScale = compositeGlyph.XScale;
                    scale01 = compositeGlyph.Scale01;
                    scale10 = compositeGlyph.Scale10;
                    yScale = compositeGlyph.YScale;
                }

                // Offsets are only taken from the arguments when bit 1 is set. Otherwise dx and dy
                // stay at zero.
                PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, dx, dy);

                //multiply with parent matrix
                if (parentMatrix != null)
                {
                    // Combining with the parent matrix lets nested composites accumulate offsets
                    // and scales down the recursion.
                    matrix.Multiply(parentMatrix);
                }

                //read glyph from font data stream
                if (glyphIndex < 0 || glyphIndex >= indexesToLocations.Length - 1) continue;
                uint glyphDataOffset = indexesToLocations[glyphIndex];
                uint glyphDataLength = indexesToLocations[glyphIndex + 1] - glyphDataOffset;
                if (glyphDataLength <= 10) continue;

                long lastPosition = fontData.Seek(indexesToLocations[glyphIndex], SeekOrigin.Begin);
                short numOfContours = PdfNumberReader.ReadShort(fontData, controlId);
                // A positive contour count means a simple glyph, and its reader expects the count
                // still unread, hence the seek back two bytes. A zero or negative count is
                // expanded as a composite with the stream left just after the count, which is
                // where ReadCompositeGlyph starts reading.
                if (numOfContours > 0)
                {
                    long tmpPosition = fontData.Seek(-2, SeekOrigin.Current);
                    ReadSimpleGlyph(fontData, indexesToLocations, glyphIndex, glyphDefinition, matrix);
                }
                else
                {
                    // A glyph already being expanded higher up the chain is skipped, which breaks
                    // cycles. Removing it in finally keeps the set correct if the nested call
                    // throws, and lets the same glyph appear again in a sibling component.
                    if (!expandingComponents.Add(glyphIndex)) continue;
                    try
                    {
                        ReadCompositeGlyph(fontData, indexesToLocations, glyphDefinition, matrix);
                    }
                    finally
                    {
                        expandingComponents.Remove(glyphIndex);
                    }
                }

            }
        }

        /// <summary>
        /// Builds one closed contour per entry of contourEnds, using the two low flag bits: 1 for
        /// an on-curve point, 0 for an off-curve control point. If any contour holds a combination
        /// it cannot draw, the whole glyph yields null rather than a partial path.
        /// </summary>
        private GraphicPath BuildGlyphPath(ushort[] contourEnds, PdfPoint[] points, byte[] flags)
        {
            GraphicPath tmpPath = new GraphicPath(new GraphicPathItem() { ItemCommand = 0xff, Points = new double[0] });

            double x1 = 0, y1 = 0, x2 = 0, y2 = 0, firstX = 0, firstY = 0;

            int firstPointIndex = 0;
            int lastPointIndex = 0;
            int lastPointFlags = 0;
            int currentPointFlags = 0;
            bool renderNextPoint = false;

            //for all contours
            for (int contourIndex = 0; contourIndex < contourEnds.Length; contourIndex++)
            {
                renderNextPoint = true; //for contour segment
                // firstPointIndex already points at the first point after the previous contour,
                // and lastPointIndex is the end of this contour.
                lastPointIndex = contourEnds[contourIndex];

                x1 = points[firstPointIndex].X;
                y1 = points[firstPointIndex].Y;
                x2 = points[lastPointIndex].X;
                y2 = points[lastPointIndex].Y;
                firstX = x1;
                firstY = y1;

                // If the contour starts off-curve, its start is taken from the last point when
                // that point is on-curve (lastPointIndex then shrinks by one so it is not drawn
                // twice); otherwise the start is the midpoint of the first and last points, so
                // first (0,0) and last (10,4) give (5,2). firstPointIndex then steps back one so
                // the loop reprocesses the first point as a control point.
                currentPointFlags = flags[firstPointIndex] & 0x03;

                // Check first point type
                if (currentPointFlags == 0x02)
                {
                    //means this point is virtual and we must return null
                    return null;
                }
                else if (currentPointFlags == 0x00)
                {
                    //this is a quadratic control point and next point is on the curve and curve exists
                    if ((flags[lastPointIndex] & 0x03) == 0x01)
                    {
                        //get next point coordinates as first point
                        x1 = x2; // next point
                        y1 = y2;
                        lastPointIndex -= 1;
                    }
                    else
                    {
                        //interpolate virtual point that is not neighbour of the control points
                        x1 = (x1 + x2) / 2;
                        y1 = (y1 + y2) / 2;
                        //update second point coordinate
                        x2 = x1; // virtual point
                        y2 = y1;
                    }

                    //decrease point index because we are using already first contour point coordinates and next point is rendered
                    firstPointIndex -= 1;
                }

                //begin contour segment
                tmpPath.InsertBuilder(x1, y1);

                //draw contour segment path until last contour index is reached
                while (firstPointIndex < lastPointIndex)
                {
                    // Each pass pre-increments, so the first point, already used as the start, is
                    // not emitted again unless the index was stepped back.
                    firstPointIndex += 1;

                    currentPointFlags = flags[firstPointIndex] & 0x03;

                    //line segment
                    if (currentPointFlags == 0x01)
                    {
                        // An on-curve point goes straight to ClearEditor, the line-segment call
                        // used in this method.
                        tmpPath.ClearEditor(points[firstPointIndex].X, points[firstPointIndex].Y);
                    }
                    //quadratic segment with control point
                    else if (currentPointFlags == 0x00)
                    {
                        bool controlPointInterpolationFinished = false;

                        // firstX and firstY now hold the pending control point rather than the
                        // contour start, which stays in x1 and y1.
                        firstX = points[firstPointIndex].X;
                        firstY = points[firstPointIndex].Y;

                        //draw virtual control points
                        while (firstPointIndex < lastPointIndex)
                        {
                            firstPointIndex += 1;
                            currentPointFlags = flags[firstPointIndex] & 0x03;

                            x2 = points[firstPointIndex].X;
                            y2 = points[firstPointIndex].Y;

                            // A following on-curve point completes the curve, and CheckPane
                            // receives the control point, then the end point.
                            if (currentPointFlags == 0x01)
                            {
                                tmpPath.CheckPane(firstX, firstY, x2, y2);
                                controlPointInterpolationFinished = true;
                                break;
                            }
                            else if (currentPointFlags != 0x00)
                            {
                                //shouldn't happed so we must return null
                                return null;
                            }
                            else
                            {
                                //interpolate virtual point
                                double xi = (firstX + x2) / 2;
                                double yi = (firstY + y2) / 2;
                                // Two control points in a row imply an on-curve point halfway
                                // between them; for example, controls (0,0) and (10,0) give a
                                // curve ending at (5,0), and (10,0) becomes the pending control.
                                tmpPath.CheckPane(firstX, firstY, xi, yi);
                            }
                            //move to next control point
                            firstX = x2;
                            firstY = y2;
                        }
                        //if controlPointInterpolation is finished is finished move to next while cycle
                        if (controlPointInterpolationFinished)
                        {
                            continue;
                        }
                        //if controlPoint is not finished the last point must be end point of the contour segment
                        else
                        {
                            // If the contour ends during a control run, the last curve ends at the
                            // contour start and closes the contour, so the closing line below is
                            // suppressed.
                            tmpPath.CheckPane(firstX, firstY, x1, y1);
                            renderNextPoint = false;
                            break;
                        }
                    }
                    //quadratic segment with double control point
                    else
                    {
                        //quadratic segment with virtual curve point in the middle requires 2 points plus one more
                        // for that segment - if next contour segment point is not first contour point we must return null
                        // because it is not compatible with this render behavior - if it is end point the render ends this contour segment
                        if((firstPointIndex + 1) <= lastPointIndex && (flags[firstPointIndex + 1] & 0x03) == 0x02)
                        {
                            // This branch consumes three points at once for RegisterIcon. When the
                            // contour has already ended, the contour start takes the place of the
                            // third point, which also closes the contour.
                            firstPointIndex += 2;

                            double x3 = points[firstPointIndex - 2].X; //control
                            double y3 = points[firstPointIndex - 2].Y;
                            double x4 = points[firstPointIndex - 1].X; //end
                            double y4 = points[firstPointIndex - 1].Y;

                            if (firstPointIndex <= lastPointIndex)
                            {
                                double cX = points[firstPointIndex].X; //new control point
                                double cY = points[firstPointIndex].Y;

                                tmpPath.RegisterIcon(x3, y3, x4, y4, cX, cY);
                            }
                            else
                            {
                                tmpPath.RegisterIcon(x3, y3, x4, y4, x1, y1);

                                renderNextPoint = false;
                                break;
                            }

                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                //finish contour segment - line to starting contour segment access point
                if (renderNextPoint)
                {
                    // Closes the contour with a segment back to its start at x1, y1, unless the
                    // last curve already ended there.
                    tmpPath.ClearEditor(x1, y1);
                }

                //move to next contour
                firstPointIndex = contourEnds[contourIndex] + 1;
            }

            // Reached only when every contour was built; these two calls finish the path after the
            // last contour.
            tmpPath.DisableTextFile();
            tmpPath.HideDevice();

            return tmpPath;
        }
    }
}

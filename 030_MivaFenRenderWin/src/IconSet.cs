using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Provides set of icons.
    /// </summary>
    internal class IconSet
    {
        /// <summary>
        /// A shared scratch buffer for number reads. Every read on this instance uses it, so one
        /// instance must not read on two threads at once.
        /// </summary>
        byte[] workBuffer;
        DatabaseSet source;

        /// <summary>
        /// Initializes a new instance of the <see cref="IconSet"/> class.
        /// </summary>
        /// <param name="source">The font file.</param>
        internal IconSet(DatabaseSet source)
        {
            this.source = source;

            this.workBuffer = new byte[32];
        }

        private void CheckPath(Stream streamData, uint[] locations, int gid, 
            GlyphDefinition glyphDefinition, PdfMatrix adjustMatrix, ExtensibleGraphicPath part)
        {
            uint glyphOffset;
            uint glyphLength;

            int numberOfContours;

            // How many points this glyph definition will contain.
            int pointCount;

            byte[] flags;

            // The locations table has one more entry than there are glyphs, so the gid + 1 entry
            // must also exist before the length is taken.
            if (gid < 0 || gid >= locations.Length - 1)
            {

                return;
            }

            glyphOffset = locations[gid];
            glyphLength = locations[gid + 1] - glyphOffset;

            if (glyphLength <= 10)
            {
                // This is definetly a space glyph, ignore.
                return;
            }
            
            streamData.Seek(glyphOffset, System.IO.SeekOrigin.Begin);

            // A negative count marks a composite glyph. This method only draws simple outlines, so
            // composites and glyphs with more than 128 contours leave the path unchanged.
            numberOfContours = PdfNumberReader.ReadShort(streamData, this.workBuffer);

            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                //do not process all composite glyphs; do not process glyphs that contains more that allowed number of contours.

                return;              // --> exit
            }

            // The bounding box (xMin, yMin, xMax, yMax) is ignored.
            PdfNumberReader.ReadShort(streamData, this.workBuffer);
            PdfNumberReader.ReadShort(streamData, this.workBuffer);
            PdfNumberReader.ReadShort(streamData, this.workBuffer);
            PdfNumberReader.ReadShort(streamData, this.workBuffer);

            PdfPoint[] advancedXY = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };  

            ushort[] endPtsOfContours;

            int i = 0;
            endPtsOfContours = new ushort[numberOfContours];
            for (i = 0; i < numberOfContours; i++)
            {
                endPtsOfContours[i] = PdfNumberReader.ReadUShort(streamData, this.workBuffer);

                if (i > 0 && endPtsOfContours[i] < endPtsOfContours[i - 1])
                {
                    // contour end points must not go backwards
                    return;
                }
            }

            // Get number of bytes in instructions.
            int instructionLength = PdfNumberReader.ReadUShort(streamData, this.workBuffer);

            long newPos = streamData.Seek(instructionLength, SeekOrigin.Current);

            // The last end point is the highest point index, e.g. end points {3, 9} give 10 points
            // in two contours.
            pointCount = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

            // Each point needs at least one flag byte, so fewer remaining bytes than points cannot
            // hold this glyph.
            if (streamData.Length - streamData.Position < pointCount)
            {
                // overflow
                return;
            }

            PdfPoint[] points;

            // Four extra slots hold the points appended after the outline points, so they are
            // shifted and transformed together with them.
            points = new PdfPoint[pointCount + 4];
            flags = new byte[pointCount + 4];

            #region read flags

            i = 0;
            while (i < pointCount)
            {
                // Get next glyf byte.
                byte flag = (byte)PdfNumberReader.ReadByte(streamData);

                flags[i] = flag;
                points[i] = new PdfPoint();

                // Check if the flag says to repeat (0x08). If so calculate how many times.
                if ((flags[i] & 0x08) == 0x08)
                {
                    // The byte after a repeating flag says how many more points share it, e.g. a
                    // count of 3 fills four points in total. Repeats past pointCount are counted
                    // but not stored.
                    for (byte repeatTimes = (byte)PdfNumberReader.ReadByte(streamData); repeatTimes > 0; repeatTimes--)
                    {
                        i++;

                        if (i < pointCount)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
                i++;
            }          

            #endregion read flags

            #region read x

            int f = 0;   // The coordinate delta

            int x = 0;
            for (i = 0; i < pointCount; i++)
            {
                f = 0;
                // Check if x is one byte (x short flag 0x02).
                if ((flags[i] & 0x02) != 0)
                {
                    // Read x coordinate as ubyte.
                    f = PdfNumberReader.ReadByte(streamData);

                    // Flip sign if the flag says so (x same flag 0x10).
                    if ((flags[i] & 0x10) == 0)
                    {
                        // In the one-byte form, bit 0x10 gives the sign: set means positive and
                        // clear means negative.
                        f = -f;
                    }
                }
                else
                {
                    // In the two-byte form, bit 0x10 set means no bytes are read and the delta
                    // stays 0.
                    if ((flags[i] & 0x10) == 0)
                    {
                        // read signed short, two bytes
                        f = PdfNumberReader.ReadShort(streamData, this.workBuffer);
                    }
                }
                // Otherwise the x coordinate is the same as the last.

                // Save the new coordinate.
                x = x + f;
                // Coordinates are stored as deltas from the previous point, e.g. deltas 5, -2, 7
                // give x = 5, 3, 10.
                points[i].X = x;

                // we processed the x coordinate. Clear x SHORT and SAME bits.
                flags[i] = (byte)(flags[i] & ~0x12);
            }

            #endregion read x

            #region read y

            int y = 0;

            for (i = 0; i < pointCount; i++)
            {
                f = 0;

                // Check if y is one byte (y short flag 0x04).
                if ((flags[i] & 0x04) != 0)
                {
                    // Read y coordinate as ubyte.
                    f = PdfNumberReader.ReadByte(streamData);

                    // Flip sign if the flag says so (y same flag 0x20).
                    if ((flags[i] & 0x20) == 0)
                    {
                        f = -f;
                    }
                }
                else if ((flags[i] & 0x20) == 0)
                {
                    // read signed short, two bytes
                    f = PdfNumberReader.ReadShort(streamData, this.workBuffer);
                }

                // Otherwise the y coordinate is the same as the last.

                // Save the new coordinate.
                y = y + f;

                points[i].Y = y;

                // Clear x SHORT and SAME bits.
                flags[i] = (byte)(flags[i] & ~0x12);
            }

            #endregion read y

            // The appended points go through the same shift and transform as the outline, which
            // keeps them aligned with it.
            System.Array.Copy(advancedXY, 0, points, pointCount, 4);
            pointCount += 4;

            // Every point, including the appended ones, moves left by the first appended point's
            // X, and only when that X is non-zero.
            if (advancedXY[0].X != 0)
            {
                double xAdvance = advancedXY[0].X;

                for (i = 0; i < pointCount; i++)
                {
                    points[i].X = points[i].X - xAdvance;
                }
            }

            if (adjustMatrix != null)
            {
                // The transform is applied in place, after the shift.
                adjustMatrix.TransformPoints(points);
            }

            // Any exception while building discards this glyph part silently, so one malformed
            // glyph does not stop the others. The part may still hold segments added before the
            // failure.
            try
            {
                if (this.RemoveFunction(endPtsOfContours, points, flags, part))
                {
                    glyphDefinition.HideConnection.Add(part.BatchBuildAction());
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The stream must be positioned just after the composite glyph's contour count, since
        /// reading starts at its bounding box.
        /// </summary>
        private void GeneratePane(Stream streamData, uint[] locations, GlyphDefinition glyphDefinition, PdfMatrix adjustMatrix, ExtensibleGraphicPath part, HashSet<int> hashSet)
        {
            OtfCompositeGlyph glyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> ordinaryList = new List<OtfCompositeGlyph>();

            // Read glyph table. The x, y min, max is not used.
            PdfNumberReader.ReadShort(streamData, this.workBuffer);
            PdfNumberReader.ReadShort(streamData, this.workBuffer);
            PdfNumberReader.ReadShort(streamData, this.workBuffer);
            PdfNumberReader.ReadShort(streamData, this.workBuffer);

            // Component records are read until one has the more-components bit 0x0020 clear. At
            // least one record is always read.
            do
            {
                glyph = new OtfCompositeGlyph();
                ordinaryList.Add(glyph);

                flags = PdfNumberReader.ReadUShort(streamData, this.workBuffer);

                glyph.Flags = flags;
                glyph.GlyphIndex = PdfNumberReader.ReadUShort(streamData, this.workBuffer);

                // Default scale is 1.
                glyph.XScale = 1.0;
                glyph.YScale = 1.0;

                // Bit 0x0001 selects 16-bit arguments. Otherwise they are signed bytes, e.g. 0xFF
                // reads as -1.
                if ((flags & 0x0001) == 0x0001)
                {
                    // as shorts.
                    glyph.Argument1 = PdfNumberReader.ReadShort(streamData, this.workBuffer);
                    glyph.Argument2 = PdfNumberReader.ReadShort(streamData, this.workBuffer);
                }
                else
                {
                    // as signed bytes
                    glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(streamData);
                    glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(streamData);
                }

                // Scale forms: 0x0008 is one uniform scale, 0x0040 separate x and y scales, and
                // 0x0080 a full 2x2 matrix, each stored as F2Dot14.
                if ((flags & 0x0008) == 0x0008)
                {
                    // as F2DOT14
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(streamData, this.workBuffer);
                    glyph.YScale = glyph.XScale;
                }
                else if ((flags & 0x0040) == 0x0040)
                {
                    // as F2DOT14

                    glyph.XScale = PdfNumberReader.ReadF2Dot14(streamData, this.workBuffer);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(streamData, this.workBuffer);
                }
                else if ((flags & 0x0080) == 0x0080 || flags == 4367)
                {
                    // 4367 = 0x110F.

                    // as F2DOT14
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(streamData, this.workBuffer);
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(streamData, this.workBuffer);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(streamData, this.workBuffer);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(streamData, this.workBuffer);
                }
            }
            while ((flags & 0x0020) != 0);

            // Now start to process.
            double xScale = 1.0;
            double scale01 = 0.0;
            double scale10 = 0.0;
            double yScale = 1.0;

            double x = 0.0;
            double y = 0.0;

            int glyphIndex;

            // Each component starts from identity scale and zero offset; only its own flags set
            // them.
            for (int i = 0; i < ordinaryList.Count; i++)
            {
                #region read glyph data

                glyph = ordinaryList[i];

                glyphIndex = glyph.GlyphIndex;

                xScale = 1.0;
                scale01 = 0.0;
                scale10 = 0.0;
                yScale = 1.0;
                x = 0.0;
                y = 0.0;

                // With bit 0x0002 the arguments are an x, y offset. Without it, x and y stay 0.
                if ((glyph.Flags & 0x0002) == 0x0002)
                {
                    x = glyph.Argument1;
                    y = glyph.Argument2;
                }

                if ((glyph.Flags & 0x0008) == 0x0008 || (glyph.Flags & 0x0040) == 0x0040)
                {
                    xScale = glyph.XScale;
                    yScale = glyph.YScale;
                }

                if ((glyph.Flags & 0x0080) == 0x0080 || glyph.Flags == 4367)
                {
                    // 4367 = 0x110F.

                    x = glyph.Argument1;
                    y = glyph.Argument2;
                    xScale = glyph.XScale;
                    scale01 = glyph.Scale01;
                    scale10 = glyph.Scale10;
                    yScale = glyph.YScale;
                }

                #endregion read glyph data

                // Component matrix (xScale, scale01, scale10, yScale, x, y). The component
                // transform comes first, then the parent's adjustMatrix.
                PdfMatrix childAdjustMatrix = new PdfMatrix(xScale, scale01, scale10, yScale, x, y);

                if (adjustMatrix != null)
                {
                    childAdjustMatrix.Multiply(adjustMatrix);
                }

                //load the component glyph at once
                if (glyphIndex >= 0 && glyphIndex < locations.Length - 1 && !hashSet.Contains(glyphIndex))
                {
                    hashSet.Add(glyphIndex);

                    uint elementLocation = locations[glyphIndex];

                    // Components of 10 bytes or fewer are skipped, using the same limit as
                    // CheckPath.
                    if (locations[glyphIndex + 1] > elementLocation + 10)
                    {

                        if (elementLocation < streamData.Length)
                        {
                            streamData.Seek(locations[glyphIndex], System.IO.SeekOrigin.Begin);

                            short numberOfContours = PdfNumberReader.ReadShort(streamData, this.workBuffer);

                            if (numberOfContours > 0)
                            {
                                //we have simple icon

                                streamData.Seek(-2, SeekOrigin.Current);

                                part.ProcessTeltanex();
                                this.CheckPath(streamData, locations, glyphIndex, glyphDefinition, childAdjustMatrix, part);
                            }
                            else
                            {
                                //we have composite icon

                                this.GeneratePane(streamData, locations, glyphDefinition, childAdjustMatrix, part, hashSet);
                            }
                        }
                    }

                    // Removing the index after its subtree lets the same glyph be used again by a
                    // later sibling component.
                    hashSet.Remove(glyphIndex);
                    
                }
            }
        }

        /// <summary>
        /// Turns each contour into path calls. On-curve points (bit 0x01) become lines, and
        /// off-curve points become quadratic segments through ChangeAddin. Returns false and stops
        /// mid-path on flag combinations it does not handle.
        /// </summary>
        private bool RemoveFunction(ushort[] endPtsOfContours, PdfPoint[] p, byte[] flags, ExtensibleGraphicPath part)
        {
            double pr1X;
            double pr1Y;

            double pr2X;
            double pr2Y;

            double pr1StX;
            double pr1StY;

            int firstPoint = 0;
            {
                int lastPoint;
                byte flag;

                // Whether the contour is closed with a line to its start point.
                bool atLeastOneNormalPointOnContour;

                for (int i = 0; i < endPtsOfContours.Length; i++)
                {
                    atLeastOneNormalPointOnContour = true;

                    // The last point of this contour in p array.
                    lastPoint = endPtsOfContours[i];

                    pr1X = p[firstPoint].X;
                    pr1Y = p[firstPoint].Y;

                    pr2X = p[lastPoint].X;
                    pr2Y = p[lastPoint].Y;

                    flag = (byte)(flags[firstPoint] & 0x03);

                    // Only the low two bits of the flag are tested.
                    if (flag == 0x02)
                    {
                        // does not draw a contour of a character, only define the character width
                        return false;
                    }
                    else if (flag == 0x00)
                    {
                        // the first point of the glyph drawing a contour of a character was control (curve) point

                        if ((flags[lastPoint] & 0x03) == 0x01)
                        {
                            // the last point of a character contour was normal (regular) point, but the first point was control
                            // we have to go to first normal (regular) point, the last point can be there
                            pr1X = pr2X;
                            pr1Y = pr2Y;

                            lastPoint--;
                        }
                        else
                        {
                            // the last point of a character contour also was control;
                            // we have to find "imaginary" normal point for this
                            pr1X = (pr1X + pr2X) / 2;
                            pr1Y = (pr1Y + pr2Y) / 2;

                            pr2X = pr1X;
                            pr2Y = pr1Y;
                        }

                        // Stepping back one lets the loop's pre-increment revisit the real first
                        // point as a control point.
                        firstPoint--;
                    }

                    // the start point of the contour
                    pr1StX = pr1X;
                    pr1StY = pr1Y;

                    // move to "imaginary" point or to first normal (regular) point
                    part.DisposeAddin(pr1StX, pr1StY);

                    // go to next point, it is some point after "imaginary" or first normal (regular) point of last point
                    while (firstPoint < lastPoint)
                    {
                        firstPoint++;
                        flag = (byte)(flags[firstPoint] & 0x03);

                        if (flag == 0x01)
                        {
                            part.ListMethod(p[firstPoint].X, p[firstPoint].Y);
                        }
                        else
                        {
                            if (flag == 0x00)
                            {
                                // Between two consecutive off-curve points lies an implied
                                // on-curve midpoint. Each pair is drawn as a curve to that
                                // midpoint, and the next one starts from the later control point.
                                bool foundRegularpoint = false;

                                pr1X = p[firstPoint].X;
                                pr1Y = p[firstPoint].Y;

                                // find all control points and draw mathematical curve func
                                while (firstPoint < lastPoint)
                                {
                                    firstPoint++;

                                    flag = (byte)(flags[firstPoint] & 0x03);

                                    pr2X = p[firstPoint].X;
                                    pr2Y = p[firstPoint].Y;

                                    if (flag == 0x01)
                                    {
                                        part.ChangeAddin(pr1X, pr1Y, pr2X, pr2Y);

                                        foundRegularpoint = true;
                                        break;
                                    }

                                    if (flag != 0x00)
                                    {
                                        // icon contains invalid flags
                                        return false;
                                    }

                                    // find "imaginary" middle point between control points and draw line between this
                                    // and last control point
                                    double pvMidX = (pr1X + pr2X) / 2;
                                    double pvMidY = (pr1Y + pr2Y) / 2;

                                    part.ChangeAddin(pr1X, pr1Y, pvMidX, pvMidY);

                                    pr1X = pr2X;
                                    pr1Y = pr2Y;
                                }

                                if (foundRegularpoint)
                                {
                                    // drawing curve is finished in while cycle some rows ago
                                    continue;
                                }

                                // there was not any normal point after control point(s), draw curve to first normal point
                                // which starts the contour of icon
                                part.ChangeAddin(pr1X, pr1Y, pr1StX, pr1StY);

                                // drawing curve to first point of icon contour is finished, all points are processed,
                                // cycle with all points is aborted
                                atLeastOneNormalPointOnContour = false;

                                break;
                            }
                            else
                            {
                                // This branch needs a following point whose low flag bits are
                                // 0x02.
                                if (firstPoint + 1 > lastPoint || (flags[firstPoint + 1] & 0x03) != 0x02)
                                {
                                    // char contais invalid flags
                                    return false;
                                }

                                firstPoint += 2;

                                double pbx0 = p[firstPoint - 2].X;
                                double pby0 = p[firstPoint - 2].Y;

                                double pbx1 = p[firstPoint - 1].X;
                                double pby1 = p[firstPoint - 1].Y;

                                if (firstPoint <= lastPoint)
                                {
                                    double pbx2 = p[firstPoint].X;
                                    double pby2 = p[firstPoint].Y;

                                    part.SaveSolution(pbx0, pby0,
                                        pbx1, pby1,
                                        pbx2, pby2);
                                }
                                else
                                {
                                    // When the third point would run past the contour end, the
                                    // segment ends at the contour's start point instead.
                                    part.SaveSolution(pbx0, pby0,
                                        pbx1, pby1,
                                        pr1StX, pr1StY);

                                    atLeastOneNormalPointOnContour = false;

                                    break;
                                }
                            }
                        }
                    }

                    // A closing line is added only when the contour did not already close with a
                    // curve back to its start.
                    if (atLeastOneNormalPointOnContour)
                    {
                        part.ListMethod(pr1StX, pr1StY);
                    }

                    // Reset from the end points, which undoes any earlier stepping back or moving
                    // of the last point.
                    firstPoint = endPtsOfContours[i] + 1;
                }
            }

            // These two calls run once, after all contours have been added.
            part.FindFunction();
            part.PrintOutline();

            return true;
        }
    }
}

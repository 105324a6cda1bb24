/*
 * Decodes TrueType glyf outlines from a stream into calls on an ExtensibleGraphicPath. The offsets
 * array works like a loca table: glyph i spans offsets[i] up to offsets[i + 1], so the last entry
 * only ends the final glyph. A simple glyph's flags and delta-coded coordinates become absolute
 * points, which are shifted, transformed and walked contour by contour in BuildContours; each
 * finished path is added to the GlyphDefinition. Composite glyphs are read as component records,
 * each given its own matrix combined with the parent transform, and their parts are decoded
 * recursively. One 32-byte buffer is reused as scratch by every number read in an instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class NodeStack
    {
        private byte[] buffer;
        private DriveToken owner;

        internal NodeStack(DriveToken owner)
        {
            this.owner = owner;
            this.buffer = new byte[32];
        }

        // read each glyph path and push it to the path
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath path)
        {
            // Both offsets[glyphIndex] and offsets[glyphIndex + 1] must exist; a negative index or
            // one at the final entry returns with nothing drawn.
            if (glyphIndex < 0 || glyphIndex >= offsets.Length - 1)
            {
                return;
            }
            uint start = offsets[glyphIndex];
            // The header (contour count plus four bounding-box values) takes 10 bytes, so a glyph
            // of 10 bytes or fewer, including an empty one with equal offsets, has no points to
            // draw.
            if (offsets[glyphIndex + 1] - start <= 10)
            {
                return;
            }
            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
            // A count of zero or below is not read as a simple glyph here, and counts above 128
            // are rejected too.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }
            else
            {
                // "simple glyph" table, references
                // http://www.microsoft.com/typography/otspec/glyf.htm

                PdfPoint[] extraPoints;
                // The bounding box is read only to move the stream past it.
                short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
                short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
                short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
                short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
                // last element is a "blind" point used to make sure that the character starts at x = 0
                extraPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

                int index;
                ushort[] contourEnds = new ushort[contourCount];
                index = 0;
                while (index < contourCount)
                {
                    contourEnds[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
                    index++;
                }

                // skip hinting instructions
                int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
                long position = stream.Seek(instructionLength, SeekOrigin.Current);

                // The last contour end plus one is the point count: ends [3, 7] give 8 points in
                // two contours of 4. Every point needs at least one flag byte, so fewer bytes left
                // than points means the data is cut short and the glyph is skipped.
                int pointCount = contourEnds[contourEnds.Length - 1] + 1;

                // protection against a malformed font that has glyph where position X and Y data are missing

                if (stream.Length - stream.Position < pointCount)
                {
                    return;
                }

                // Four extra zero points follow the real ones, so points and flags are both sized
                // pointCount + 4.
                PdfPoint[] points = new PdfPoint[pointCount + 4];
                byte[] flags = new byte[pointCount + 4];

                index = 0;

                // Each point gets one flag, either read here or copied by a repeat.
                while (index < pointCount)
                {
                    // flags
                    byte flag = (byte)PdfNumberReader.ReadByte(stream);
                    flags[index] = flag;
                    points[index] = new PdfPoint();
                    // Bit 0x08 means the next byte is a repeat count: flag 0x09 followed by 3
                    // fills four entries. A count that would pass pointCount is consumed, but the
                    // excess entries are not stored.
                    if ((flags[index] & 0x08) == 0x08)
                    {
                        for (byte duplicate = (byte)PdfNumberReader.ReadByte(stream); duplicate > 0; duplicate--)
                        {
                            index++;
                            if (index < pointCount)
                            {
                                // copy flags to the following elements
                                flags[index] = flag;
                                points[index] = new PdfPoint();
                            }
                        }
                    }
                    index++;
                }
                
                // Coordinates are stored as deltas, so coordinate carries the running absolute
                // value from point to point.
                int delta = 0;
                int coordinate = 0;
                index = 0;
                while (index < pointCount)
                {
                    // x axis
                    delta = 0;
                    // Bit 0x02 marks a one-byte delta whose sign comes from 0x10, set meaning
                    // positive; without 0x02, a set 0x10 leaves X unchanged, otherwise a signed
                    // 16-bit delta follows. From X 100, flag 0x02 with byte 20 gives 80.
                    if ((flags[index] & 0x02) != 0)
                    {
                        delta = PdfNumberReader.ReadByte(stream);
                        if ((flags[index] & 0x10) == 0)
                        {
                            // is negative
                            delta = -delta;
                        }
                    }
                    else if ((flags[index] & 0x10) == 0)
                    {
                        delta = PdfNumberReader.ReadShort(stream, this.buffer);
                    }
                    coordinate += delta;

                    points[index].X = coordinate;

                    // clear to indicate that we read this data.
                    flags[index] = (byte)(flags[index] & ~0x12);
                    index++;
                }

                // now read y axis
                 delta = 0;
                 // The Y total starts again from zero, independent of the X total.
                 coordinate = 0;

                index = 0;
                while (index < pointCount)
                {
                    // y axis
                    delta = 0;
                    // Y uses bit 0x04 for a one-byte delta and 0x20 for its sign or, without 0x04,
                    // for an unchanged value.
                    if ((flags[index] & 0x04) != 0)
                    {
                        delta = PdfNumberReader.ReadByte(stream);
                        if ((flags[index] & 0x20) == 0)
                        {
                            // is negative
                            delta = -delta;
                        }
                    }
                    else if ((flags[index] & 0x20) == 0)
                    {
                        delta = PdfNumberReader.ReadShort(stream, this.buffer);
                    }
                    coordinate += delta;

                    points[index].Y = coordinate;

                    // clear to indicate that we read this data
                    flags[index] = (byte)(flags[index] & ~0x12);
                    index++;
                }

                // now copy extra elements
                Array.Copy(extraPoints, 0, points, pointCount, 4);
                // From here pointCount includes the four extra points, so the shift and the
                // transform reach them too.
                pointCount += 4;

                // When the first extra point has a nonzero X, every X is shifted by that amount so
                // that point lands at 0.
                if (extraPoints[0].X != 0)
                {
                    double shift = extraPoints[0].X;

                    index = 0;
                    while (index < pointCount)
                    {
                        points[index].X = (points[index].X - shift);
                        index++;
                    }
                }
                if (transform != null)
                {
                    transform.TransformPoints(points);
                }
                // An exception from BuildContours is swallowed and the glyph gets no path; a false
                // return also adds nothing, though the path may already hold the contours written
                // before it.
                try
                {
                    if (BuildContours(contourEnds, points, flags, path))
                    {
                        glyph.HideMenu.Add(path.RemoveCondition());
                    }
                }
                catch
                {
                    // glyph handling failed
                    // the font is not likely to be rendered correctly
                }
            }
        }

        // handling composite glyph
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath path, HashSet<int> visited)
        {
            // see http://www.microsoft.com/typography/otspec/glyf.htm

            OtfCompositeGlyph glyphElement = null;
            // Expects the stream just past the glyph's contour-count field, as the recursive call
            // below leaves it; the four shorts read next are the 8-byte bounding box, read only to
            // move past it. All component records are read first, then each is drawn in order.
            ushort glyphElementFlags = 0;
            List<OtfCompositeGlyph> glyphElements = new List<OtfCompositeGlyph>();

            // read the glyph
            PdfNumberReader.ReadShort(stream, this.buffer); 
            PdfNumberReader.ReadShort(stream, this.buffer); // unused
            short contourXMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short contourYMin = PdfNumberReader.ReadShort(stream, this.buffer);

            // Bit 0x20 in a record's flags says another record follows; the loop stops after the
            // first record without it.
            do
            {
                glyphElement = new OtfCompositeGlyph();
                glyphElements.Add(glyphElement);

                glyphElementFlags = PdfNumberReader.ReadUShort(stream, this.buffer);
                glyphElement.Flags = glyphElementFlags;
                glyphElement.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                glyphElement.XScale = 1;
                glyphElement.YScale = 1;

                // Flag 0x01 selects 16-bit arguments; otherwise each argument is one byte cast to
                // sbyte, so 0xF6 becomes -10.
                if ((glyphElementFlags & 0x01) == 0x01)
                {
                    // numbers are [int16 int16]
                    glyphElement.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
                    glyphElement.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    // numbers are [u/int8 u/int8]
                    glyphElement.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    glyphElement.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Scale formats are checked in this order: 0x08 one F2Dot14 value for both axes,
                // then 0x40 separate X and Y, then 0x80 a full 2x2 matrix; a record with 0x08 set
                // reads one value even if other scale bits are also set.
                if ((glyphElementFlags & 0x08) == 0x08)
                {
                    // have a scale
                    glyphElement.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyphElement.YScale = glyphElement.XScale;
                }
                else if ((glyphElementFlags & 0x40) == 0x40)
                {
                    glyphElement.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyphElement.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if (((glyphElementFlags & 0x80) == 0x80) || (glyphElementFlags == 0x110F))
                {
                    glyphElement.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyphElement.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyphElement.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyphElement.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                // More components
            } while ((glyphElementFlags & 0x20) != 0);

            // These values are reset for each component, so a component without its own offset or
            // scale uses the identity values.
            double xScale = 1;
            double scale01 = 0;
            double scale10 = 0;
            double yScale = 1;

            double xAdjust = 0;
            double yAdjust = 0;

            int k = 0;
            while (k < glyphElements.Count)
            {
                glyphElement = glyphElements[k];
                xScale = 1;
                scale01 = 0;
                scale10 = 0;
                yScale = 1;
                xAdjust = 0;
                yAdjust = 0;

                int glyphIndex = glyphElement.GlyphIndex;
                // Bit 0x02 makes the two arguments an X and Y offset; without it the offsets stay
                // 0.
                if ((glyphElement.Flags & 0x02) == 0x02)
                {
                    // have offsets
                    xAdjust = glyphElement.Argument1;
                    yAdjust = glyphElement.Argument2;
                }
                // With 0x08 or 0x40 the scales come from the record; with 0x80, or flags exactly
                // 0x110F, the arguments become offsets whatever bit 0x02 says, together with all
                // four matrix values.
                if ((glyphElement.Flags & 0x08) == 0x08 || (glyphElement.Flags & 0x40) == 0x40)
                {
                    xScale = glyphElement.XScale;
                    yScale = glyphElement.YScale;
                }
                if (((glyphElement.Flags & 0x80) == 0x80) || (glyphElement.Flags == 0x110F))
                {
                    xAdjust = glyphElement.Argument1;
                    yAdjust = glyphElement.Argument2;
                    xScale = glyphElement.XScale;
                    scale01 = glyphElement.Scale01;
                    scale10 = glyphElement.Scale10;
                    yScale = glyphElement.YScale;
                }
                // The matrix takes xScale, scale01, scale10, yScale and the two offsets in that
                // order; a given parent transform is folded in with Multiply, so nested components
                // build up every enclosing placement.
                PdfMatrix adjuster = new PdfMatrix(xScale, scale01, scale10, yScale, xAdjust, yAdjust);

                if (transform != null)
                {
                    adjuster.Multiply(transform);
                }

                // Components pointing at an index without a following offset entry are skipped.
                if (glyphIndex >= 0 && glyphIndex < offsets.Length - 1)
                {
                    // protect against recursive definitions
                    if (!visited.Contains(glyphIndex))
                    {
                        // visited holds only the current chain of glyphs: an index is added before
                        // descending and removed afterward, so A, then B, then A again stops at
                        // the second A, while two sibling components may still share a glyph.
                        bool added = visited.Add(glyphIndex);
                        uint compositeStart = offsets[glyphIndex];
                        // Same 10-byte minimum as in ReadSimpleGlyph, plus a check that the glyph
                        // starts inside the stream.
                        if (offsets[glyphIndex + 1] > compositeStart + 10)
                        {
                            if (compositeStart < stream.Length)
                            {
                                // A positive contour count marks a simple component; zero or a
                                // negative count takes the composite branch with the stream just
                                // past the count.
                                stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
                                // get number of contours
                                if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
                                {
                                    long position = stream.Seek(-2, SeekOrigin.Current);
                                    // RebuildDatabase is called on the path before each simple
                                    // component, and ReadSimpleGlyph adds each component's result
                                    // to the glyph as a separate path.
                                    path.RebuildDatabase();
                                    ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, adjuster, path);
                                }
                                else
                                {
                                    ReadCompositeGlyph(stream, offsets, glyph, adjuster, path, visited);
                                }
                            }
                        }
                        bool removed = visited.Remove(glyphIndex);
                    }
                }
                // next node in composite chain
                k++;
            }
        }

        /// <summary>
        /// Walks each contour's points, choosing the call by the low two flag bits: 1 is on-curve,
        /// 0 an off-curve quadratic control, 2 a cubic control. RebuildIcon gets each contour's
        /// start, UpdateStore a single point, ProcessControl a control and an end point,
        /// IncreaseBitmap two controls and an end point. Returns false when a contour starts on a
        /// type-2 point, a type-2 or type-3 point follows an off-curve one, or a type-2 point lacks
        /// its partner; contours already written stay in the path.
        /// </summary>
        private bool BuildContours(ushort[] contourEnds, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            double xa, ya, xb, yb, controlX, controlY, x, y;

            int idx = 0;
            int numContours = contourEnds.Length;
            for (int k = 0; k < numContours; k++)
            {
                bool allControl = true;
                // endIdx is this contour's last point; the contour runs from idx to endIdx
                // inclusive.
                int endIdx = contourEnds[k];

                xa = points[idx].X;
                ya = points[idx].Y;

                xb = points[endIdx].X;
                yb = points[endIdx].Y;

                controlX = xa;
                controlY = ya;

                // A contour may not start on a cubic control. If it starts off-curve, the start
                // moves to the last point when that one is on-curve, and the contour end drops by
                // one; otherwise it moves to the midpoint of first and last, so off-curve (0,0)
                // and (10,0) start at (5,0).
                byte adjustFlags = (byte)(flags[idx] & 0x03);
                if (adjustFlags == 0x02)
                {
                    // can't use a control point as an initial value.
                    return false;
                }
                else if (adjustFlags == 0x00)
                {
                    // get midpoint
                    if ((flags[endIdx] & 0x03) == 0x01)
                    {
                        // use last point instead
                        xa = xb;
                        ya = yb;
                        endIdx -= 1;
                    }
                    else
                    {
                        // use midpoint
                        xa = (xa + xb) / 2;
                        ya = (ya + yb) / 2;
                        xb = xa;
                        yb = ya;
                    }
                    // Stepping idx back one makes the loop's first increment revisit the first
                    // point, so it is used as a control point.
                    idx -= 1;
                }
                path.RebuildIcon(xa, ya);

                while (idx < endIdx)
                {
                    // next point
                    idx += 1;

                    adjustFlags = (byte)(flags[idx] & 0x03);

                    if (adjustFlags == 0x01)
                    {
                        // on curve
                        path.UpdateStore(points[idx].X, points[idx].Y);
                    }
                    else if (adjustFlags == 0x00)
                    {
                        // off curve
                        // we have to open a curve
                        bool isFlush = false;

                        // A run of off-curve points implies an on-curve midpoint between each
                        // pair: control (0,0) then off-curve (10,10) emits a segment ending at
                        // (5,5), and (10,10) becomes the next control.
                        controlX = points[idx].X;
                        controlY = points[idx].Y;

                        // we have to calculate out mid point we may have to 
                        // get way ahead of ourselves to do this
                        while (idx < endIdx)
                        {
                            idx += 1;

                            adjustFlags = (byte)(flags[idx] & 0x03);

                            x = points[idx].X;
                            y = points[idx].Y;

                            if (adjustFlags == 0x01)
                            {
                                // point is on curve
                                path.ProcessControl(controlX, controlY, x, y);
                                isFlush = true;
                                break;
                            }
                            else if (adjustFlags == 0x00)
                            {
                                // consecutive off curve points, use the midpoint
                                double cx = (controlX + x) / 2;
                                double cy = (controlY + y) / 2;
                                path.ProcessControl(controlX, controlY, cx, cy);
                                controlX = x;
                                controlY = y;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        // If the contour runs out while a control is pending, the segment ends
                        // back at the start point and allControl is cleared so no final closing
                        // call follows.
                        if (isFlush)
                        {
                            // next point
                            continue;
                        }
                        else
                        {
                            path.ProcessControl(controlX, controlY, xa, ya);
                            allControl = false;
                            // go to next contour
                            break;
                        }
                    }
                    else
                    {
                        // cubic control points
                        if ((idx + 1 > endIdx || ((flags[idx + 1] & 0x03) != 0x02)))
                        {
                            // error definition broken
                            return false;
                        }
                        // A cubic segment needs two consecutive type-2 points; the point after
                        // them is the end, or the start point when the contour ends first.
                        idx += 2;
                        double cx0 = points[idx - 2].X;
                        double cy0 = points[idx - 2].Y;
                        double cx1 = points[idx - 1].X;
                        double cy1 = points[idx - 1].Y;

                        if (idx <= endIdx)
                        {
                            double cx2 = points[idx].X;
                            double cy2 = points[idx].Y;
                            path.IncreaseBitmap(cx0, cy0, cx1, cy1, cx2, cy2);
                        }
                        else
                        {
                            // we are done
                            path.IncreaseBitmap(cx0, cy0, cx1, cy1, xa, ya);
                            allControl = false;
                            // go to next contour
                            break;
                        }
                    }
                }
                // Unless a segment has already returned to the start, one more UpdateStore call to
                // (xa, ya) closes the contour.
                if (allControl)
                {
                    path.UpdateStore(xa, ya);
                }

                // idx is reset from contourEnds instead of being kept, since endIdx may have been
                // shortened and the inner loop may have left early.
                idx = contourEnds[k] + 1;
            }
            // BatchBuildOutline and ExtractAssistant run once, after every contour has been
            // written.
            path.BatchBuildOutline();

            path.ExtractAssistant();

            return true;
        }
    }
}

/*
 * Turns TrueType 'glyf' records read from a stream into outlines on an ExtensibleGraphicPath,
 * appending a path clone to a GlyphDefinition for each glyph traced. Glyph records are located
 * through an array of offsets where glyph n spans from entry n to entry n + 1. ObtainGlyphData
 * decodes a simple glyph's end points, flags and delta-coded coordinates, applies a matrix and
 * hands the points to GetGlyphPath. ObtainCompositeGlyphData reads component records and recurses
 * into each referenced glyph with a combined matrix. It tracks the glyph indices already on the
 * recursion chain in a shared set. All multi-byte reads share one scratch buffer.
 */
using System;
using System.IO;
using MivaFen.Services;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    class OtfOutlineFontCacheWithInternalFormat
    {
        /// <summary>
        /// Scratch space handed to PdfNumberReader for every short, ushort and F2Dot14 read. It is
        /// reused across reads and recursive calls.
        /// </summary>
        private byte[] TEMP_ENDPOINTS_BUFFER;
        private NetworkFactory renderer;

        /// <summary>
        /// Initializes a new instance of the <see cref="OtfOutlineFontCacheWithInternalFormat"/> class.
        /// </summary>
        internal OtfOutlineFontCacheWithInternalFormat(NetworkFactory renderer)
        {
            this.renderer = renderer;
            this.TEMP_ENDPOINTS_BUFFER = new byte[32];
        }

        /// <summary>
        /// Obtains the glyphs from the table 'glyf'.
        /// </summary>
        private void ObtainGlyphData(Stream data, uint[] glyphLocations, int index, GlyphDefinition definition, PdfMatrix matrix, ExtensibleGraphicPath graphicPath)
        {
            // The index + 1 entry must exist because a record's length is the next offset minus
            // this one.
            if (index < 0 || index + 1 >= glyphLocations.Length)
            {
                return;
            }

            // The header (contour count plus four bounding-box shorts) takes 10 bytes, so a record
            // of 10 bytes or fewer holds no outline. For example, offsets {0, 40, 40} make glyph 1
            // empty.
            uint ofs = glyphLocations[index];

            // check length to see if there is data describing the glyph
            if ((glyphLocations[index + 1] - ofs) <= 10)
            {
                return;
            }

            data.Seek(glyphLocations[index], SeekOrigin.Begin);

            // Read the number of contours of the glyph
            short numLines = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);

            // Two kinds of glyphs. Only handle the kind that builds a real shape, not the ones that combine existing shapes.
            if (numLines <= 0 || numLines > 128)
            {    // upper limit is arbitrary
                // A negative contour count marks a composite glyph and zero means no outline.
                // Counts above 128 are refused as well.
                return;
            }

            // Read the bounding box of the character
            short xmin = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
            // The box values are read so that the stream moves on to the end-point array.
            short ymin = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
            short xmax = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
            short ymax = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);

            // Four zero points are appended after the outline points. GetGlyphPath never reaches
            // them because it only walks up to each contour's end point.
            PdfPoint[] extraPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int k = 0;

            // Read the index of the polygon points
            var endPoints = new ushort[numLines];

            // End-point indices must not decrease; a decrease such as {5, 3} abandons the glyph
            // without drawing anything.
            for (k = 0; k < numLines; k++)
            {
                endPoints[k] = PdfNumberReader.ReadUShort(data, TEMP_ENDPOINTS_BUFFER);

                if (k > 0 && endPoints[k] < endPoints[k - 1])
                {
                    return;
                }
            }

            // Skip the instructions
            int instructionsLength = PdfNumberReader.ReadUShort(data, TEMP_ENDPOINTS_BUFFER);
            // Instruction bytes are skipped unread, which leaves the stream at the flag array.
            long offset = data.Seek(instructionsLength, SeekOrigin.Current);

            // The last end point is the highest point index. For example, end points {3, 7}
            // describe two contours and 8 points.
            int pointCount = endPoints[endPoints.Length - 1] + 1;

            // The flags need at least one byte per point. This check is only a lower bound,
            // because coordinates follow the flags.
            if ((data.Length - data.Position < pointCount))
            {
                return;
            }

            // Both arrays carry 4 extra slots for the appended zero points.
            PdfPoint[] points = new PdfPoint[pointCount + 4];

            byte[] flags = new byte[pointCount + 4];

            // Read the points flags. Several points may be specified by one single flag if the
            // flag has a repeat meaning. In this case the bit 3 (8) is on of the flag. It has the
            // same structure as a normal flag but is followed by the repeat count that's why we
            // are incrementing outside the for loop, too
            for (k = 0; k < pointCount; k++)
            {
                // A flag with bit 8 set is followed by a repeat count. For example, flag 0x09
                // followed by 3 fills four entries. Repeats that run past pointCount are read but
                // dropped.
                var flag = (byte)PdfNumberReader.ReadByte(data);
                flags[k] = flag;
                points[k] = new PdfPoint();

                if ((flags[k] & 8) == 8)
                {
                    int count = (byte)PdfNumberReader.ReadByte(data);

                    for (; count > 0; count--)
                    {
                        ++k;

                        if (k < pointCount)
                        {
                            flags[k] = flag;
                            points[k] = new PdfPoint();
                        }
                    }
                }
            }

            // read x coordinates:
            int valueX = 0;
            int currentX = 0;

            // Each x value is a delta added to the running total. With bit 2 set, one unsigned
            // byte follows and bit 16 gives its sign: set means positive, clear means negative.
            // With bit 2 clear and bit 16 set, the delta is 0. With both bits clear, a signed
            // short follows. For example, flag 0x12 and byte 5 give +5, while flag 0x02 and byte 5
            // give -5.
            for (k = 0; k < pointCount; k++)
            {
                valueX = 0;
                if ((flags[k] & 2) != 0)
                { // byte value, signature is contained in the bit 5
                    valueX = PdfNumberReader.ReadByte(data);

                    if ((flags[k] & 16) == 0)
                    {
                        valueX = -valueX;
                    }
                }
                else if ((flags[k] & 16) == 0)
                {
                    valueX = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
                }

                currentX += valueX;
                points[k].X = currentX;
                // Clearing bits 2 and 16 leaves only the on-curve bit (value 1) among the two low
                // bits, so the kind that GetGlyphPath tests is then 0 or 1.
                flags[k] = (byte)(flags[k] & ~0x0012);
            }

            // read y coordinates:
            valueX = 0;
            currentX = 0;

            for (k = 0; k < pointCount; k++)
            {
                valueX = 0;
                // The y values follow the same scheme as x, using bit 4 for the byte form and bit
                // 32 for the sign or zero delta.
                if ((flags[k] & 4) != 0)
                { // byte value, signature is contained in the bit 6
                    valueX = PdfNumberReader.ReadByte(data);
                    if ((flags[k] & 32) == 0)
                    {
                        valueX = -valueX;
                    }
                }
                else if ((flags[k] & 32) == 0)
                {
                    valueX = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
                }

                currentX += valueX;
                points[k].Y = currentX;
                flags[k] = (byte)(flags[k] & ~0x0012);
            }

            // add extra points at end
            Array.Copy(extraPoints, 0, points, pointCount, 4);
            pointCount += 4;

            // translate x
            if (extraPoints[0].X != 0)
            {
                double translateX = extraPoints[0].X;

                for (k = 0; k < pointCount; k++)
                {
                    points[k].X = points[k].X - translateX;
                }
            }

            // apply transformation matrix
            if (matrix != null)
            {
                // The transform changes the points in place, including the four appended ones.
                matrix.TransformPoints(points);
            }

            try
            {
                // The path clone is added only when GetGlyphPath returns true. Any exception
                // thrown while building the path is swallowed and leaves the definition without
                // this glyph.
                if (GetGlyphPath(endPoints, points, flags, graphicPath))
                {
                    definition.FreeControl.Add(graphicPath.CloneStub());
                }
            }
            catch
            {
                // corrupt glyph ignore
            }
        }

        /// <summary>
        /// Obtains the glyphs from the table 'glyf'.
        /// </summary>
        private void ObtainCompositeGlyphData(Stream data, uint[] glyphLocations, GlyphDefinition definition, PdfMatrix matrix, ExtensibleGraphicPath graphicPath, HashSet<int> invalidIndices)
        {
            // The stream must be positioned just after the record's contour count, because the
            // first reads here are the four bounding-box shorts.
            OtfCompositeGlyph glyph = null;

            ushort flags = 0;

            // Read the bounding box of the character
            // short xmin
            // short ymin
            // short xmax
            // short ymax

            PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
            PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
            PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
            PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);

            List<OtfCompositeGlyph> glyphContent = new List<OtfCompositeGlyph>();

            // Reads component records until one lacks bit 0x20. Each record holds flags, a glyph
            // index, and two arguments that are shorts when bit 1 is set and signed bytes
            // otherwise. An optional scale follows: one F2Dot14 value for 0x8, two for 0x40, and a
            // 2x2 block of four for 0x80.
            do
            {
                // start new part (could all be done elsewhere)
                glyph = new OtfCompositeGlyph();
                glyphContent.Add(glyph);

                flags = PdfNumberReader.ReadUShort(data, TEMP_ENDPOINTS_BUFFER);
                glyph.Flags = flags;

                glyph.GlyphIndex = PdfNumberReader.ReadUShort(data, TEMP_ENDPOINTS_BUFFER);

                glyph.XScale = 1; // 1.0
                glyph.YScale = 1; // 1.0

                // For example, flags 0x0023 mean word arguments that are offsets, followed by
                // another component.
                if ((flags & 1) == 1) // A mask that determines if the arguments are bytes or words
                {
                    glyph.Argument1 = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
                    glyph.Argument2 = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);
                }
                else
                {
                    glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(data);
                    glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(data);
                }

                if ((flags & 0x8) == 0x8) // A mask indicating that the scale is specified as a single F2DOT4 value
                {
                    glyph.XScale = glyph.YScale = PdfNumberReader.ReadF2Dot14(data, TEMP_ENDPOINTS_BUFFER);
                }
                else if ((flags & 0x40) == 0x40) // A mask indicating that separate horizontal and vertical scale are specified
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(data, TEMP_ENDPOINTS_BUFFER);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(data, TEMP_ENDPOINTS_BUFFER);
                }
                else if ((flags & 0x80) == 0x80 || flags == 4367)
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(data, TEMP_ENDPOINTS_BUFFER);
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(data, TEMP_ENDPOINTS_BUFFER);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(data, TEMP_ENDPOINTS_BUFFER);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(data, TEMP_ENDPOINTS_BUFFER);
                }
            } while ((flags & 0x20) != 0);      // More components have a non zero value at this bit.

            // These values are reset for each component.
            double m0 = 1, m1 = 0, m2 = 0, m3 = 1, m4 = 0, m5 = 0;

            int currentGlyph;

            for (int k = 0; k < glyphContent.Count; ++k)
            {
                OtfCompositeGlyph g = glyphContent[k];
                glyph = g;

                currentGlyph = glyph.GlyphIndex;
                m0 = 1; m1 = 0; m2 = 0; m3 = 1; m4 = 0; m5 = 0;

                // When bit 2 is clear the arguments supply no offset and the translation stays at
                // 0.
                if ((glyph.Flags & 0x2) == 0x2)
                {
                    // arguments are xy values
                    m4 = glyph.Argument1;
                    m5 = glyph.Argument2;
                }

                if ((glyph.Flags & 0x8) == 0x8 || (glyph.Flags & 0x40) == 0x40)
                {
                    m0 = glyph.XScale;
                    m3 = glyph.YScale;
                }
                if ((glyph.Flags & 0x80) == 0x80 || glyph.Flags == 4367)
                {
                    m4 = glyph.Argument1;
                    m5 = glyph.Argument2;
                    m0 = glyph.XScale;
                    m1 = glyph.Scale01;
                    m2 = glyph.Scale10;
                    m3 = glyph.YScale;
                }

                // merge transformation matrix
                PdfMatrix tr = new PdfMatrix(m0, m1, m2, m3, m4, m5);
                if (matrix != null)
                    tr.Multiply(matrix);

                if (currentGlyph >= 0 && currentGlyph + 1 < glyphLocations.Length)
                {
                    // The set holds the glyph indices on the current recursion chain, so a
                    // component that names one of its own ancestors is skipped. For example, glyph
                    // 7 listing glyph 7 is not descended into. The index is removed afterwards so
                    // that sibling components may reuse the same glyph.
                    if (!invalidIndices.Contains(currentGlyph))
                    {
                        invalidIndices.Add(currentGlyph);

                        uint ofs = glyphLocations[currentGlyph];

                        // Components are subject to the same 10-byte rule as simple glyphs, and
                        // their offset must also lie inside the stream.
                        if (glyphLocations[currentGlyph + 1] > (ofs + 10))
                        {
                            if (ofs < data.Length)
                            {
                                long x = data.Seek(glyphLocations[currentGlyph], SeekOrigin.Begin);
                                short numLines = PdfNumberReader.ReadShort(data, TEMP_ENDPOINTS_BUFFER);

                                // simple glyph
                                if (numLines > 0)
                                {
                                    // move back 2 bytes
                                    long y = data.Seek(-2, SeekOrigin.Current);
                                    // SortDevice runs before each simple component is traced, just
                                    // as the Type 1 extractor calls it before replaying a buffer.
                                    graphicPath.SortDevice();

                                    ObtainGlyphData(data, glyphLocations, currentGlyph, definition, tr, graphicPath);
                                }
                                else    // composite
                                {
                                    // The stream now sits just past the negative count, which is
                                    // the position this method expects on entry.
                                    ObtainCompositeGlyphData(data, glyphLocations, definition, tr, graphicPath, invalidIndices);
                                }
                            }
                        }

                        invalidIndices.Remove(currentGlyph);
                    }
                }
            }

        }

        /// <summary>
        /// Obtains the path defined by the pdf table 'glyf' (TrueType).
        /// </summary>
        private bool GetGlyphPath(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath graphicPath)
        {
            // Traces each contour from its first point to its end point. In the flags, kind 1
            // marks an on-curve point and kind 0 a control point of a two-argument LoadDevice
            // curve. Kinds 2 and 3 form pairs for a three-point HideReference curve. Each contour
            // starts with FindQueue and is closed back to its start. The method returns false when
            // the kinds are invalid.
            double x0 = 0.0, y0 = 0.0, x1 = 0.0, y1 = 0.0, x2 = 0.0, y2 = 0.0;
            int currentIndex = 0;

            for (int k = 0; k < endPoints.Length; k++)
            {
                bool hasValues = true;

                // get next end point. The point is the last valid point (inital contour point)
                int endLine = endPoints[k];

                // the line start (initial point) is the PdfPoint
                x0 = points[currentIndex].X;
                y0 = points[currentIndex].Y;

                // the next point
                x1 = points[endLine].X;
                y1 = points[endLine].Y;

                byte kind = (byte)(flags[currentIndex] & 3);

                // A contour may not begin with kind 2.
                if (kind == 2)
                {
                    return (false);
                }
                else if (kind == 0)
                {   // start with a curve
                    // When the first point is a control point, drawing starts from the last point
                    // if that is on-curve, and that point is then dropped from the walk. Otherwise
                    // it starts at the midpoint. For example, controls (0,0) and (10,0) give a
                    // start of (5,0).
                    if ((flags[endLine] & 3) == 1)
                    {
                        x0 = x1;
                        y0 = y1;
                        --endLine;
                    }
                    else
                    {
                        x0 = (x0 + x1) / 2;
                        y0 = (y0 + y1) / 2;
                        x1 = x0;
                        y1 = y0;
                    }
                    // Stepping back one place makes the loop visit the first point again, this
                    // time as a control point.
                    --currentIndex;
                }
                graphicPath.FindQueue(x0, y0);

                while (currentIndex < endLine)
                {
                    ++currentIndex;
                    kind = (byte)(flags[currentIndex] & 3);
                    if (kind == 1)
                    {
                        graphicPath.UpdateIcon(points[currentIndex].X, points[currentIndex].Y);
                    }
                    else if (kind == 0)
                    {
                        // Curve command
                        bool onCurveReached = false;
                        x1 = points[currentIndex].X;
                        y1 = points[currentIndex].Y;

                        while (currentIndex < endLine)
                        {
                            currentIndex++;
                            kind = (byte)(flags[currentIndex] & 3);
                            x2 = points[currentIndex].X;
                            y2 = points[currentIndex].Y;

                            if (kind == 1)
                            {
                                graphicPath.LoadDevice(x1, y1, x2, y2);
                                onCurveReached = true;
                                break;
                            }

                            if (kind != 0)
                            {
                                return (false);
                            }

                            // Two controls in a row imply an on-curve point midway between them.
                            // For example, (0,10) and (10,10) make the segment end at (5,10).
                            graphicPath.LoadDevice(x1, y1, (x1 + x2) / 2, (y1 + y2) / 2);
                            x1 = x2;
                            y1 = y2;
                        }

                        if (onCurveReached)
                        {
                            continue;
                        }

                        // The contour ended on a control point, so a curve closes it back to the
                        // start. hasValues is cleared so that no extra closing line is added.
                        graphicPath.LoadDevice(x1, y1, x0, y0);
                        hasValues = false;
                        break;
                    }
                    else
                    {
                        // Kind 2 or 3 must be followed by kind 2, and the pair of points is used
                        // as two controls.
                        if (currentIndex + 1 > endLine || (flags[currentIndex + 1] & 3) != 2)
                        {
                            //  invalid shape
                            return (false);
                        }

                        // next 2 points
                        currentIndex += 2;
                        double[] mp = new double[]{
                            points[currentIndex - 2].X, points[currentIndex - 2].Y,
                            points[currentIndex - 1].X, points[currentIndex - 1].Y
                        };

                        if (currentIndex <= endLine) // use next point
                        {
                            double[] array = new double[] { points[currentIndex].X, points[currentIndex].Y };

                            graphicPath.HideReference(mp[0], mp[1], mp[2], mp[3], array[0], array[1]);
                        }
                        else
                        {   // first point

                            // When the pair consumes the contour's last points, the curve ends at
                            // the contour's start point.
                            graphicPath.HideReference(mp[0], mp[1], mp[2], mp[3], x0, y0);
                            hasValues = false;
                            break;
                        }
                    }
                }
                if (hasValues)
                {
                    // The contour is closed with a straight line back to its start.
                    graphicPath.UpdateIcon(x0, y0);
                }

                // The next contour begins right after this one's end point, which also undoes the
                // earlier step back.
                currentIndex = endPoints[k] + 1;
            }
            // AddIcon and ClearTextFile run once, after all contours have been traced.
            graphicPath.AddIcon();
            graphicPath.ClearTextFile();

            return (true);
        }
    }
}

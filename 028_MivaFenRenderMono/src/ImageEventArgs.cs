/*
 * Decodes TrueType-style glyph outlines from a data stream and a table of glyph offsets, emitting
 * path segments and collecting the resulting streams into a GlyphDefinition. ReadSimpleGlyph reads
 * the contour end indices, skips the instructions, expands the run-length flags, accumulates X and
 * Y deltas, transforms the points and hands them to BuildContours. ReadCompositeGlyph reads
 * component records, builds one placement matrix per component and then reads each component as a
 * simple or nested composite glyph. The 32-byte scratch buffer and the set of composite ancestors
 * live on the instance, so both persist across calls on the same object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
    internal class ImageEventArgs
    {
        /// <summary>
        /// Scratch space passed to every multi-byte PdfNumberReader call; every read overwrites it.
        /// </summary>
        private byte[] buffer;
        private SymbolManager manager;
        /// <summary>
        /// Indices of the composite glyphs currently being expanded further up the recursion; a
        /// component that is already present is not expanded again, so a composite that refers to
        /// itself or forms a cycle ends instead of recursing forever.
        /// </summary>
        private HashSet<int> compositeAncestors = new HashSet<int>();

        internal ImageEventArgs(SymbolManager manager)
        {
            this.manager = manager;
            buffer = new byte[32];
        }

        /// <summary>
        /// Glyph i occupies the bytes from locations[i] up to locations[i+1]; indices outside the
        /// table, glyphs of 10 bytes or less, and contour counts outside 1..128 all produce no
        /// output.
        /// </summary>
        private void ReadSimpleGlyph(Stream dataStream, uint[] locations, int glyphIndex, GlyphDefinition glyphDefinition, PdfMatrix resolutionMatrix, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex + 1 >= locations.Length)
            {
                return;
            }

            uint locaOffset = locations[glyphIndex];

            // For example, offsets 200 and 210 give only 10 bytes, which holds just the header and
            // no outline, so the method returns.
            if (locations[glyphIndex + 1] - locaOffset <= 10u)
            {
                return;
            }

            long seekResult = dataStream.Seek(locations[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(dataStream, buffer);

            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            // Reading these four values moves the stream past the bounding box to the contour end
            // indices.
            short xMin = PdfNumberReader.ReadShort(dataStream, buffer);
            short yMin = PdfNumberReader.ReadShort(dataStream, buffer);
            short xMax = PdfNumberReader.ReadShort(dataStream, buffer);
            short yMax = PdfNumberReader.ReadShort(dataStream, buffer);
            // Four zero points that are appended after the outline points, so that they pass
            // through the same shift and transform.
            PdfPoint[] midPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int index = 0;
            ushort[] endPointIndices = new ushort[contourCount];

            for (index = 0; index < contourCount; ++index)
            {
                endPointIndices[index] = PdfNumberReader.ReadUShort(dataStream, buffer);
            }

            int instructionLength = PdfNumberReader.ReadUShort(dataStream, buffer);
            long firstSeekResult = dataStream.Seek(instructionLength, SeekOrigin.Current);
            // The point count is the last end index plus one; for example, end indices {3, 7} give
            // 8 points, with contours made of points 0..3 and 4..7.
            int totalPoints = endPointIndices[endPointIndices.Length - 1] + 1;

            // This is a rough length guard that requires at least one remaining byte per point
            // before the flags are read.
            if (dataStream.Length - dataStream.Position < totalPoints)
                return;

            PdfPoint[] points = new PdfPoint[totalPoints + 4];
            byte[] flags = new byte[totalPoints + 4];

            for (index = 0; index < totalPoints; ++index)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(dataStream);

                flags[index] = flag;
                points[index] = new PdfPoint();

                // Flag bit 8 means the next byte is a repeat count, and the same flag is copied to
                // that many following points; for example, a flag followed by 3 covers four
                // points. Repeats that run past totalPoints are dropped.
                if ((flags[index] & 8) == 8)
                {
                    for (byte repeatCount = (byte)PdfNumberReader.ReadByte(dataStream); repeatCount > 0; repeatCount--)
                    {
                        ++index;

                        if (index < totalPoints)
                        {
                            flags[index] = flag;
                            points[index] = new PdfPoint();
                        }
                    }
                }
            }

            int xRelative = 0;
            int xAbsolute = 0;

            for (index = 0; index < totalPoints; ++index)
            {
                xRelative = 0;

                // If bit 2 is set, the X delta is one unsigned byte, and bit 16 set means it is
                // positive. If bit 2 is clear, bit 16 set means a zero delta and bit 16 clear
                // means a signed 16-bit delta. The deltas accumulate, so 10 then -3 gives X values
                // 10 and 7.
                if ((flags[index] & 2) != 0)
                {
                    xRelative = PdfNumberReader.ReadByte(dataStream);

                    if ((flags[index] & 16) == 0)
                        xRelative = -xRelative;
                }
                else if ((flags[index] & 16) == 0)
                {
                    xRelative = PdfNumberReader.ReadShort(dataStream, buffer);
                }

                xAbsolute += xRelative;
                points[index].X = xAbsolute;
                // Masking with -19 clears bits 2 and 16 once the X deltas are read, while bit 1
                // and the Y bits (4 and 32) are kept.
                flags[index] = (byte)(flags[index] & -19);
            }

            xRelative = 0;
            xAbsolute = 0;
            index = 0;
            for (index = 0; index < totalPoints; ++index)
            {
                xRelative = 0;

                // The Y decoding mirrors the X decoding, using bits 4 and 32; the xRelative and
                // xAbsolute variables are reused here to hold Y values.
                if ((flags[index] & 4) != 0)
                {
                    xRelative = PdfNumberReader.ReadByte(dataStream);

                    if ((flags[index] & 32) == 0)
                    {
                        xRelative = -xRelative;
                    }
                }
                else if ((flags[index] & 32) == 0)
                {
                    xRelative = PdfNumberReader.ReadShort(dataStream, buffer);
                }

                xAbsolute += xRelative;
                points[index].Y = xAbsolute;
                flags[index] = (byte)(flags[index] & -19);
            }

            // The appended points extend the arrays, and totalPoints grows by 4 so the shift and
            // the transform below cover them too.
            Array.Copy(midPoints, 0, points, totalPoints, 4);
            totalPoints += 4;

            if (midPoints[0].X != 0.0)
            {
                double shift = midPoints[0].X;

                index = 0;
                for (index = 0; index < totalPoints; ++index)
                {
                    points[index].X = points[index].X - shift;
                }
            }

            if (resolutionMatrix != null)
            {
                // The points are transformed in place; for composite components this matrix
                // carries the component's scale and offset.
                resolutionMatrix.TransformPoints(points);
            }

            // BuildContours returns false when a point sequence is malformed, and then no stream
            // is added, although segments it had already emitted stay in the path. Any exception
            // thrown while building is swallowed, so a bad glyph contributes nothing instead of
            // failing the caller.
            try
            {
                if (BuildContours(endPointIndices, points, flags, path))
                {
                    glyphDefinition.ReduceCondition.Add(path.ResolveStream());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The stream must be positioned just after a composite glyph's contour count, because
        /// reading starts at the bounding box. Component records are read while flag bit 32 is set,
        /// and after that each component is drawn into the same path and glyph.
        /// </summary>
        private void ReadCompositeGlyph(Stream dataStream, uint[] locations, GlyphDefinition glyphDefinition, PdfMatrix resolutionMatrix, ExtensibleGraphicPath path)
        {
            OtfCompositeGlyph glyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> glyphList = new List<OtfCompositeGlyph>();
            short xMin = PdfNumberReader.ReadShort(dataStream, buffer);
            short yMin = PdfNumberReader.ReadShort(dataStream, buffer);
            short xMax = PdfNumberReader.ReadShort(dataStream, buffer);
            short yMax = PdfNumberReader.ReadShort(dataStream, buffer);

            do
            {
                glyph = new OtfCompositeGlyph();
                glyphList.Add(glyph);
                flags = PdfNumberReader.ReadUShort(dataStream, buffer);
                glyph.Flags = flags;
                glyph.GlyphIndex = PdfNumberReader.ReadUShort(dataStream, buffer);
                glyph.XScale = 1.0;
                glyph.YScale = 1.0;

                // Bit 1 selects 16-bit arguments; otherwise each argument is a signed byte.
                if ((flags & 1) == 1)
                {
                    glyph.Argument1 = PdfNumberReader.ReadShort(dataStream, buffer);
                    glyph.Argument2 = PdfNumberReader.ReadShort(dataStream, buffer);
                }
                else
                {
                    glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(dataStream);
                    glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(dataStream);
                }

                // Bit 8 gives one uniform F2Dot14 scale, bit 64 gives separate X and Y scales, and
                // bit 128 gives a full 2x2 matrix. The exact flag value 4367 is also read in the
                // 2x2 form.
                if ((flags & 8) == 8)
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(dataStream, buffer);
                    glyph.YScale = glyph.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(dataStream, buffer);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(dataStream, buffer);
                }
                else if ((flags & 128) == 128 || flags == 4367)
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(dataStream, buffer);
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(dataStream, buffer);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(dataStream, buffer);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(dataStream, buffer);
                }

            } while ((flags & 32) != 0);

            for (int i = 0; i < glyphList.Count; i++)
            {
                double xScale = 1.0;
                double scale01 = 0.0;
                double scale10 = 0.0;
                double yScale = 1.0;
                double xMatrix = 0.0;
                double yMatrix = 0.0;

                glyph = glyphList[i];
                int componentIndex = glyph.GlyphIndex;

                // Only when bit 2 is set are the arguments used as the X and Y translation;
                // otherwise the translation stays 0.
                if ((glyph.Flags & 2) == 2)
                {
                    xMatrix = glyph.Argument1;
                    yMatrix = glyph.Argument2;
                }

                if ((glyph.Flags & 8) == 8 || (glyph.Flags & 64) == 64)
                {
                    xScale = glyph.XScale;
                    yScale = glyph.YScale;
                }

                // The 2x2 form takes the arguments as the translation whether or not bit 2 is set,
                // and it overrides the values chosen above.
                if ((glyph.Flags & 128) == 128 || glyph.Flags == 4367)
                {
                    xMatrix = glyph.Argument1;
                    yMatrix = glyph.Argument2;
                    xScale = glyph.XScale;
                    scale01 = glyph.Scale01;
                    scale10 = glyph.Scale10;
                    yScale = glyph.YScale;
                }

                // The component matrix is combined with the incoming resolutionMatrix, so nested
                // components accumulate the placement of every enclosing composite.
                PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, xMatrix, yMatrix);

                if (resolutionMatrix != null)
                    matrix.Multiply(resolutionMatrix);

                if (componentIndex >= 0 && componentIndex + 1 < locations.Length)
                {
                    uint componentOffset = locations[componentIndex];

                    // A component is skipped when its index falls outside the table, when its data
                    // is 10 bytes or less, or when its offset lies past the end of the stream.
                    if (locations[componentIndex + 1] > componentOffset + 10u && componentOffset < dataStream.Length)
                    {
                        long seekResult = dataStream.Seek(componentOffset, SeekOrigin.Begin);

                        // This peeks at the component's contour count. A positive count means a
                        // simple glyph: the stream seeks back 2 bytes so ReadSimpleGlyph can
                        // re-read the count, and HideDomain starts a fresh path for it. Any other
                        // count recurses as a composite, unless that index is already an ancestor.
                        if (PdfNumberReader.ReadShort(dataStream, buffer) > 0)
                        {
                            long backResult = dataStream.Seek(-2, SeekOrigin.Current);

                            path.HideDomain();
                            ReadSimpleGlyph(dataStream, locations, componentIndex, glyphDefinition, matrix, path);
                        }
                        else if (compositeAncestors.Add(componentIndex))
                        {
                            try
                            {
                                ReadCompositeGlyph(dataStream, locations, glyphDefinition, matrix, path);
                            }
                            finally
                            {
                                // The index is removed again so the same component may appear in
                                // sibling positions; only true ancestors are blocked.
                                compositeAncestors.Remove(componentIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses flags &amp; 3 as the point type: 1 is an on-curve point, 0 is a quadratic control
        /// point drawn with CheckMenuItem, and any other value must be followed by a type-2 point
        /// to form a cubic drawn with RegisterProject. Each contour is closed back to its start,
        /// and the whole path ends with SplitOutline and SaveMenu. The method returns false on a
        /// malformed sequence.
        /// </summary>
        private bool BuildContours(ushort[] endPointIndices, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            int pointIndex = 0;

            for (int contour = 0; contour < endPointIndices.Length; ++contour)
            {
                bool flag = true;
                int endIndex = endPointIndices[contour];
                double startX = points[pointIndex].X;
                double startY = points[pointIndex].Y;
                double endX = points[endIndex].X;
                double endY = points[endIndex].Y;
                double controlX = startX;
                double controlY = startY;
                int pointType = flags[pointIndex] & 3;

                // A contour whose first point has type 2 cannot start a contour, so the whole
                // glyph is rejected.
                if (pointType == 2)
                    return false;

                // If the contour starts off-curve and its last point is on-curve, the contour
                // starts at that last point and the point is excluded from the walk. Otherwise it
                // starts at the midpoint of the first and last points; for example, (0,0) and
                // (10,0) give (5,0). Decrementing pointIndex makes the loop revisit the first
                // point as a control point.
                if (pointType == 0)
                {
                    if ((flags[endIndex] & 3) == 1)
                    {
                        startX = endX;
                        startY = endY;
                        --endIndex;
                    }
                    else
                    {
                        startX = (startX + endX) / 2.0;
                        startY = (startY + endY) / 2.0;
                        endX = startX;
                        endY = startY;
                    }

                    --pointIndex;
                }

                path.EditOutline(startX, startY);

                while (pointIndex < endIndex)
                {
                    ++pointIndex;
                    pointType = flags[pointIndex] & 3;

                    if (pointType == 1)
                    {
                        path.DetachPage(points[pointIndex].X, points[pointIndex].Y);
                    }
                    else
                    {
                        if (pointType == 0)
                        {
                            bool lineTocalled = false;

                            controlX = points[pointIndex].X;
                            controlY = points[pointIndex].Y;

                            // Two consecutive off-curve points imply an on-curve midpoint between
                            // them; for example, controls (0,10) and (10,10) give a curve ending
                            // at (5,10), and (10,10) becomes the next control point.
                            while (pointIndex < endIndex)
                            {
                                ++pointIndex;
                                pointType = flags[pointIndex] & 3;

                                double nextX = points[pointIndex].X;
                                double nextY = points[pointIndex].Y;

                                if (pointType == 1)
                                {
                                    path.CheckMenuItem(controlX, controlY, nextX, nextY);
                                    lineTocalled = true;
                                    break;
                                }

                                if (pointType == 0)
                                {
                                    double midX = (controlX + nextX) / 2.0;
                                    double midY = (controlY + nextY) / 2.0;

                                    path.CheckMenuItem(controlX, controlY, midX, midY);
                                    controlX = nextX;
                                    controlY = nextY;
                                }
                                else
                                {
                                    return false;
                                }
                            }

                            // If the contour ran out while still off-curve, the last curve ends at
                            // the start point; this closes the contour, so the closing line is
                            // skipped.
                            if (!lineTocalled)
                            {
                                path.CheckMenuItem(controlX, controlY, startX, startY);
                                flag = false;
                                break;
                            }
                        }
                        else
                        {
                            // A cubic needs a type-2 point right after this one inside the
                            // contour; otherwise the glyph is rejected.
                            if (pointIndex + 1 > endIndex || (flags[pointIndex + 1] & 3) != 2)
                            {
                                return false;
                            }

                            pointIndex += 2;

                            double firstX = points[pointIndex - 2].X;
                            double firstY = points[pointIndex - 2].Y;
                            double secondX = points[pointIndex - 1].X;
                            double secondY = points[pointIndex - 1].Y;

                            // When the cubic's end point would lie past the contour end, the curve
                            // ends at the start point instead, which closes the contour.
                            if (pointIndex <= endIndex)
                            {
                                double thirdX = points[pointIndex].X;
                                double thirdY = points[pointIndex].Y;

                                path.RegisterProject(firstX, firstY, secondX, secondY, thirdX, thirdY);
                            }
                            else
                            {
                                path.RegisterProject(firstX, firstY, secondX, secondY, startX, startY);
                                flag = false;
                                break;
                            }
                        }
                    }
                }

                if (flag)
                {
                    path.DetachPage(startX, startY);
                }

                // The index is reset to the first point of the next contour, whichever point the
                // walk stopped on, including after a break.
                pointIndex = endPointIndices[contour] + 1;
            }

            path.SplitOutline();
            path.SaveMenu();

            return true;
        }
    }
}

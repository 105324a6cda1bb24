/*
 * Reads TrueType glyph records from a stream and draws their contours into an
 * ExtensibleGraphicPath, adding each finished path to the glyph's CleanServer list. Glyph i spans
 * offsets[i] to offsets[i+1]. ReadSimpleGlyph decodes flags and delta-coded coordinates, applies
 * the matrix and passes the points to AddContours. ReadCompositeGlyph reads component records and
 * calls back into either reader with a combined matrix per component. Multi-byte reads share the
 * one 32-byte buffer field.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Services;

    internal class WindowSerializer
    {
        private byte[] buffer;
        private ActivatorProvider provider;

        internal WindowSerializer(ActivatorProvider provider)
        {
            this.provider = provider;
            this.buffer = new byte[32];
        }

        private void ReadSimpleGlyph(
            Stream stream, 
            uint[] offsets, 
            int glyphIndex, 
            GlyphDefinition glyph, 
            PdfMatrix matrix, 
            ExtensibleGraphicPath path)
        {
            // offsets has one entry more than there are glyphs, so the last usable index is
            // offsets.Length - 2.
            if (glyphIndex < 0 || glyphIndex >= offsets.Length - 1)
            {
                return;
            }

            uint start = offsets[glyphIndex];
            // A record of 10 bytes or fewer holds at most the contour count and four bounding-box
            // shorts, so it has no outline; an empty or reversed span also returns here.
            if (offsets[glyphIndex + 1] <= start || offsets[glyphIndex + 1] - start <= 10)
            {
                return;
            }

            if (start >= stream.Length)
            {
                return;
            }

            stream.Seek((long)offsets[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
            // Zero or negative counts mark composite or empty glyphs, which this method does not
            // draw; counts above 128 are refused.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMax = PdfNumberReader.ReadShort(stream, this.buffer);
            // Four zero points appended after the outline points; the X of the first is the shift
            // applied to every point below.
            PdfPoint[] phantomPoints = new PdfPoint[4]
            {
                new PdfPoint(), 
                new PdfPoint(), 
                new PdfPoint(), 
                new PdfPoint()
            };
            int index = 0;
            // Each entry is the index of the last point of its contour.
            ushort[] endPoints = new ushort[contourCount];
            index = 0;
            while (index < contourCount)
            {
                endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
                index++;
            }

            int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
            long position = stream.Seek(instructionLength, SeekOrigin.Current);
            // For example, end points 3 and 9 give 10 points, in contours 0 to 3 and 4 to 9.
            int pointCount = endPoints[endPoints.Length - 1] + 1;
            // Every point needs at least one flag byte, so fewer bytes left than points means the
            // record is cut short.
            if (stream.Length - stream.Position < pointCount)
            {
                return;
            }

            // An earlier end point past the last one would index outside the arrays in
            // AddContours.
            index = 0;
            while (index < contourCount)
            {
                if (endPoints[index] >= pointCount)
                {
                    return;
                }

                index++;
            }

            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];
            index = 0;
            while (index < pointCount)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[index] = flag;
                points[index] = new PdfPoint();
                // Flag bit 8 means the next byte is a repeat count: a flag with bit 8 followed by
                // 3 gives this point and the next three the same flag. Copies that would fall past
                // pointCount are dropped.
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

                index++;
            }

            int delta = 0;
            int coordinate = 0;
            index = 0;
            // X deltas: bit 2 means a one-byte magnitude that bit 16 makes positive; without bit
            // 2, bit 16 means no change and its absence means a signed 16-bit delta. The running
            // sum gives absolute positions, so deltas 100 then -30 place points at 100 and 70.
            while (index < pointCount)
            {
                delta = 0;
                if ((flags[index] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[index] & 16) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[index] & 16) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, this.buffer);
                }

                coordinate += delta;
                points[index].X = coordinate;
                // The mask -19 clears bits 2 and 16, so after both passes flags & 3 carries only
                // the on-curve bit that AddContours reads.
                flags[index] = (byte)(flags[index] & -19);
                index++;
            }

            delta = 0;
            coordinate = 0;
            index = 0;
            while (index < pointCount)
            {
                delta = 0;
                // Y deltas follow the same rules, with bit 4 for size and bit 32 for sign or no
                // change.
                if ((flags[index] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[index] & 32) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[index] & 32) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, this.buffer);
                }

                coordinate += delta;
                points[index].Y = coordinate;
                flags[index] = (byte)(flags[index] & -19);
                index++;
            }

            // endPoints is left unchanged, so the appended points belong to no contour and are
            // only shifted and transformed.
            System.Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;
            if (phantomPoints[0].X != 0)
            {
                double offsetX = phantomPoints[0].X;
                index = 0;
                while (index < pointCount)
                {
                    points[index].X = points[index].X - offsetX;
                    index++;
                }
            }

            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }

            // A false result from AddContours adds nothing, and any exception while building the
            // path is dropped, so the glyph gains no path from this call.
            try
            {
                if (this.AddContours(endPoints, points, flags, path))
                {
                    glyph.CleanServer.Add(path.DisposeBuilder());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The stream must sit just past the contour count of a composite record. All component
        /// records are read first, then each component is drawn in order with its own matrix;
        /// visited holds the glyph indices on the current descent.
        /// </summary>
        private void ReadCompositeGlyph(
            Stream stream, 
            uint[] offsets, 
            GlyphDefinition glyph, 
            PdfMatrix matrix, 
            ExtensibleGraphicPath path, 
            HashSet<int> visited)
        {
            OtfCompositeGlyph component = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
            // Moves past the four bounding-box shorts.
            PdfNumberReader.ReadShort(stream, this.buffer);
            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            PdfNumberReader.ReadShort(stream, this.buffer);
            // Each record holds flags, a glyph index and two arguments, 16-bit when flag bit 1 is
            // set and signed bytes otherwise. Bit 8 adds one scale for both axes, bit 64 separate
            // X and Y scales, and bit 128 or the exact flags 4367 a 2x2 matrix. Bit 32 means
            // another record follows.
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);
                flags = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                component.XScale = 1;
                component.YScale = 1;
                if ((flags & 1) == 1)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                if ((flags & 8) == 8)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 128) == 128 || flags == 4367)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            }
            while ((flags & 32) != 0);
            // Scale and offset are reset for each component, so a component without its own
            // values uses the identity transform.
            double scaleX = 1;
            double scale01 = 0;
            double scale10 = 0;
            double scaleY = 1;
            double offsetX = 0;
            double offsetY = 0;
            int componentIndex;
            int index = 0;
            for ( ;
                index < components.Count;
                index++)
            {
                component = components[index];
                componentIndex = component.GlyphIndex;
                scaleX = 1;
                scale01 = 0;
                scale10 = 0;
                scaleY = 1;
                offsetX = 0;
                offsetY = 0;
                // Bit 2 means the arguments are X and Y offsets; without it the offsets stay zero.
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

                // In the 2x2 case the arguments become offsets whether or not bit 2 is set.
                if ((component.Flags & 128) == 128 || component.Flags == 4367)
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                    scaleX = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    scaleY = component.YScale;
                }

                // Multiplying by the caller's matrix lets nested components build up their
                // transforms down the recursion.
                PdfMatrix componentMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
                if (matrix != null)
                {
                    componentMatrix.Multiply(matrix);
                }

                // An index stays in visited only while its subtree is drawn: it is added before
                // descending and removed after. A glyph may therefore recur among siblings, but a
                // component pointing back to an ancestor, such as A to B to A, is skipped.
                if (componentIndex >= 0 && componentIndex < offsets.Length - 1 && !visited.Contains(componentIndex))
                {
                    visited.Add(componentIndex);
                    uint start = offsets[componentIndex];
                    if (offsets[componentIndex + 1] > start + 10)
                    {
                        if (start < stream.Length)
                        {
                            stream.Seek((long)offsets[componentIndex], SeekOrigin.Begin);
                            short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);
                            if (contourCount > 0)
                            {
                                stream.Seek(-2, SeekOrigin.Current);
                                path.UnregisterPackage();
                                this.ReadSimpleGlyph(stream, offsets, componentIndex, glyph, componentMatrix, path);
                            }
                            else
                            {
                                // A count of zero or less recurses with the stream just past that
                                // count, which meets this method's starting condition.
                                this.ReadCompositeGlyph(stream, offsets, glyph, componentMatrix, path, visited);
                            }
                        }
                    }

                    visited.Remove(componentIndex);
                }
            }
        }

        /// <summary>
        /// Walks each contour from its first point to its end point, emitting QuoteMethod at the
        /// start, HideResource for on-curve points, TestFile for off-curve runs and DeleteContext
        /// for a pair of flag-2 controls. It returns false as soon as a flag sequence fits none of
        /// these. Otherwise it returns true after EnableXmlFile and DetachActivator.
        /// </summary>
        private bool AddContours(
            ushort[] endPoints, 
            PdfPoint[] points, 
            byte[] flags, 
            ExtensibleGraphicPath path)
        {
            double startX, startY, endX, endY, controlX, controlY;
            int pointIndex = 0;
            int lastIndex;
            byte flag;
            bool closeContour;
            int contour = 0;
            while (contour < endPoints.Length)
            {
                closeContour = true;
                lastIndex = endPoints[contour];
                startX = points[pointIndex].X;
                startY = points[pointIndex].Y;
                endX = points[lastIndex].X;
                endY = points[lastIndex].Y;
                controlX = startX;
                controlY = startY;
                // Only the two low flag bits count: 1 marks an on-curve point, 0 an off-curve
                // control and 2 a control in a pair; a contour may not start on 2.
                flag = (byte)(flags[pointIndex] & 3);
                if (flag == 2)
                {
                    return false;
                }

                // An off-curve first point needs an on-curve start. The end point is used if it is
                // on-curve, and it is dropped from the walk. Otherwise the midpoint of first and
                // last is used, e.g. (0,0) and (10,4) give (5,2). pointIndex steps back so the
                // first point is revisited as a control.
                if (flag == 0)
                {
                    if ((flags[lastIndex] & 3) == 1)
                    {
                        startX = endX;
                        startY = endY;
                        lastIndex--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;
                        endX = startX;
                        endY = startY;
                    }

                    pointIndex--;
                }

                path.QuoteMethod(startX, startY);
                while (pointIndex < lastIndex)
                {
                    pointIndex++;
                    flag = (byte)(flags[pointIndex] & 3);
                    if (flag == 1)
                    {
                        path.HideResource(points[pointIndex].X, points[pointIndex].Y);
                    }
                    else
                    {
                        bool reachedOnCurve;
                        double x, y, midX, midY;
                        if (flag == 0)
                        {
                            reachedOnCurve = false;
                            controlX = points[pointIndex].X;
                            controlY = points[pointIndex].Y;
                            // An on-curve midpoint is implied between two off-curve points:
                            // controls (0,0) then (10,10) give a curve ending at (5,5), and the
                            // next control continues from there.
                            while (pointIndex < lastIndex)
                            {
                                pointIndex++;
                                flag = (byte)(flags[pointIndex] & 3);
                                x = points[pointIndex].X;
                                y = points[pointIndex].Y;
                                if (flag == 1)
                                {
                                    path.TestFile(controlX, controlY, x, y);
                                    reachedOnCurve = true;
                                    break;
                                }

                                if (flag != 0)
                                {
                                    return false;
                                }

                                midX = (controlX + x) / 2;
                                midY = (controlY + y) / 2;
                                path.TestFile(controlX, controlY, midX, midY);
                                controlX = x;
                                controlY = y;
                            }

                            if (reachedOnCurve)
                            {
                                continue;
                            }

                            // The run reached the contour's end, so the last control curves back
                            // to the start and the closing line is skipped.
                            path.TestFile(controlX, controlY, startX, startY);
                            closeContour = false;
                            break;
                        }

                        // A point with flag 2 or 3 here needs a following flag-2 point; otherwise
                        // the outline is rejected.
                        if (pointIndex + 1 > lastIndex || (flags[pointIndex + 1] & 3) != 2)
                        {
                            return false;
                        }

                        pointIndex += 2;
                        double x1 = points[pointIndex - 2].X;
                        double y1 = points[pointIndex - 2].Y;
                        double x2 = points[pointIndex - 1].X;
                        double y2 = points[pointIndex - 1].Y;
                        if (pointIndex <= lastIndex)
                        {
                            double x3 = points[pointIndex].X;
                            double y3 = points[pointIndex].Y;
                            path.DeleteContext(x1, y1, x2, y2, x3, y3);
                        }
                        else
                        {
                            // When the second control is the contour's last point, the curve ends
                            // at the start point instead.
                            path.DeleteContext(x1, y1, x2, y2, startX, startY);
                            closeContour = false;
                            break;
                        }
                    }
                }

                if (closeContour)
                {
                    path.HideResource(startX, startY);
                }

                // Restarts from the stored end point, because the walk may have stopped early or,
                // after dropping an on-curve end, one short.
                pointIndex = endPoints[contour] + 1;
                contour++;
            }

            path.EnableXmlFile();
            path.DetachActivator();
            return true;
        }
    }
}

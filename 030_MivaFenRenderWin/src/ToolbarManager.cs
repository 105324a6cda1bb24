/*
 * Converts TrueType glyf outlines, read from a font-table stream at positions taken from an offset
 * array in which glyph i spans offsets[i] to offsets[i+1], into paths on an ExtensibleGraphicPath
 * and adds the results to a GlyphDefinition. CopyEmulator decodes one simple glyph's contours,
 * flags and delta-coded coordinates, applies an optional matrix, and passes the result to
 * UnregisterPartition, which walks each contour and emits moves, lines and curves. FormatReference
 * handles composite glyphs: it reads their component records, builds a matrix for each, and sends
 * each component to CopyEmulator or back into itself, while visitedGlyphs cuts cycles. Each
 * instance reuses one 32-byte scratch buffer, so calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    internal partial class ToolbarManager
    {
        /// <summary>
        /// Scratch buffer passed to every multi-byte read.
        /// </summary>
        private byte[] previousMessage;

        private Assembly wrapperInitialized;

        internal ToolbarManager(Assembly font)
        {
            wrapperInitialized = font;
            this.previousMessage = new byte[32];
        }

        /// <summary>
        /// Draws one simple glyph. It returns without adding anything when the index, the data
        /// length, the contour count, an end point or the remaining stream length fails its check.
        /// </summary>
        private void CopyEmulator(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            // glyphIndex + 1 must also be valid, because a glyph's length is the difference
            // between two adjacent offsets.
            if (glyphIndex < 0 || glyphIndex + 1 >= glyphOffsets.Length)
            {
                return;
            }

            uint glyphOffset = glyphOffsets[glyphIndex];

            // Ten bytes hold only the contour count and bounding box, so a glyph of that size or
            // smaller has no outline, as for a space.
            if (glyphOffsets[glyphIndex + 1] - glyphOffset <= 10)
            {
                return; // There is no glyph data here!!!
            }

            stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

            short contourCount = PdfNumberReader.ReadShort(stream, this.previousMessage);
            // Zero or negative counts are rejected here; composite glyphs are handled by
            // FormatReference.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            // BOUNDING BOX
            short XMin = PdfNumberReader.ReadShort(stream, this.previousMessage);
            short YMin = PdfNumberReader.ReadShort(stream, this.previousMessage);
            short XMax = PdfNumberReader.ReadShort(stream, this.previousMessage);
            short YMax = PdfNumberReader.ReadShort(stream, this.previousMessage);

            PdfPoint[] phantomPoints = new PdfPoint[4]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };

            int i = 0;

            ushort[] endPoints = new ushort[contourCount];
            for (i = 0; i < contourCount; i++)
            {
                endPoints[i] = PdfNumberReader.ReadUShort(stream, this.previousMessage);
            }

            int instructionLength = PdfNumberReader.ReadUShort(stream, this.previousMessage);

            // Hinting instructions are skipped, not run.
            stream.Seek(instructionLength, SeekOrigin.Current);

            // The last contour's end point gives the point count, for example end points [3, 7]
            // give 8 points.
            int pointCount = endPoints[endPoints.Length - 1] + 1;

            for (i = 0; i < contourCount; i++)
            {
                // Rejects any end point beyond the last one, which would otherwise index past the
                // points array in UnregisterPartition.
                if (endPoints[i] >= pointCount)
                {
                    return;
                }
            }

            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // the data is truncated.
            if (stream.Length - stream.Position < pointCount)
            {
                return;
            }

            // Four extra slots receive the phantom points appended after the coordinates.
            PdfPoint[] points = new PdfPoint[pointCount + 4];

            byte[] flags = new byte[pointCount + 4];

            for (i = 0; i < pointCount; i++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);

                flags[i] = flag;

                points[i] = new PdfPoint();

                // With the repeat bit (8) set, the next byte says how many more points reuse this
                // flag; a flag 0x09 followed by 2 fills three entries. Repeats past the end of the
                // array are dropped.
                if ((flags[i] & 8) == 8)
                {
                    byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);
                    for (; repeatCount > 0; repeatCount--)
                    {
                        i++;
                        if (i < pointCount)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            int delta = 0;
            int coordinate = 0;

            for (i = 0; i < pointCount; i++)
            {
                delta = 0;
                // Coordinates are deltas: with the short bit set, one byte is read and the
                // same/positive bit gives its sign (5 becomes +5 or -5); with neither bit set, a
                // signed 16-bit delta is read; with only the same bit set, the delta is 0 and the
                // previous coordinate is repeated.
                if ((flags[i] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & 16) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 16) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, this.previousMessage);
                }
                coordinate += delta;

                points[i].X = coordinate;

                // Clearing the x-short and x-same bits leaves the on-curve bit as the only bit of
                // the low two that UnregisterPartition tests.
                flags[i] = (byte)(flags[i] & ~0x12);
            }

            delta = 0;
            coordinate = 0;

            // read Y
            for (i = 0; i < pointCount; i++)
            {
                delta = 0;
                if ((flags[i] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & 32) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 32) == 0)
                {
                    delta = PdfNumberReader.ReadShort(stream, this.previousMessage);
                }
                coordinate += delta;

                points[i].Y = coordinate;

                flags[i] = (byte)(flags[i] & ~0x12);
            }

            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount = pointCount + 4;

            if (phantomPoints[0].X != 0)
            {
                double offset = phantomPoints[0].X;

                for (i = 0; i < pointCount; i++)
                {
                    points[i].X -= offset;
                }
            }

            // The matrix is applied in place to every point, phantom points included, after the
            // coordinates have been decoded.
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }

            // A geometry error thrown while the path is built is swallowed, and that glyph simply
            // adds no path.
            try
            {
                if (UnregisterPartition(endPoints, points, flags, path))
                {
                    glyph.RebuildEmulator.Add(path.DisposeMethod());
                }
            }
            catch
            {
                // The exceptions are not specific
                // Means errors inside geometry construction in ExtensibleGraphicsPath
                // We just do not add such path to the path collection
            }
        }

        /// <summary>
        /// Draws a composite glyph from a stream positioned just after its contour count.
        /// visitedGlyphs holds the glyph indices on the current recursion path.
        /// </summary>
        private void FormatReference(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path,
            HashSet<int> visitedGlyphs)
        {
            OtfCompositeGlyph component = null;

            ushort flags;

            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

            // Skips the four bounding-box values; the contour count has already been read by the
            // caller.
            PdfNumberReader.ReadShort(stream, this.previousMessage);
            PdfNumberReader.ReadShort(stream, this.previousMessage);
            PdfNumberReader.ReadShort(stream, this.previousMessage);
            PdfNumberReader.ReadShort(stream, this.previousMessage);

            // Reads component records until one has the more-components flag (32) cleared; each
            // record is read completely before any component is drawn, because drawing moves the
            // stream.
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);

                flags = PdfNumberReader.ReadUShort(stream, this.previousMessage);
                component.Flags = flags;

                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.previousMessage);

                component.XScale = 1.0;
                component.YScale = 1.0;

                // Flag 1 selects 16-bit arguments; otherwise the two arguments are signed bytes.
                if ((flags & 1) == 1)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, this.previousMessage);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, this.previousMessage);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Scale formats are checked in order: one uniform F2Dot14 scale (8), separate x
                // and y scales (64), or a full 2x2 matrix (128).
                if ((flags & 8) == 8)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.previousMessage);
                    component.YScale = component.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.previousMessage);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.previousMessage);
                }
                else if ((flags & 128) == 128 || flags == 0x110F)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.previousMessage);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.previousMessage);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.previousMessage);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.previousMessage);
                }
            } while ((flags & 32) != 0);


            // These values are reset for each component, so a component without its own scale or
            // offset uses the identity transform.
            double scaleX = 1.0, scale01 = 0.0, scale10 = 0.0, scaleY = 1.0, offsetX = 0.0, offsetY = 0.0;
            int componentGlyph;

            for (int index = 0; index < components.Count; index++)
            {
                component = components[index];

                scaleX = 1.0; scale01 = 0.0; scale10 = 0.0; scaleY = 1.0; offsetX = 0.0; offsetY = 0.0;

                componentGlyph = component.GlyphIndex;

                // The arguments become an offset only when flag 2 is set; otherwise they are not
                // applied.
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

                // The 2x2 case assigns the offset and all four matrix values, overwriting the two
                // steps above.
                if ((component.Flags & 128) == 128 || (component.Flags) == 0x110F)
                {
                    offsetX = component.Argument1;
                    offsetY = component.Argument2;
                    scaleX = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    scaleY = component.YScale;
                }

                PdfMatrix componentMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);

                // Combining with the parent matrix lets nested composites accumulate their
                // transforms.
                if (matrix != null)
                {
                    componentMatrix.Multiply(matrix);
                }

                // Indices outside the offset array are skipped silently.
                if (componentGlyph >= 0 && componentGlyph + 1 < glyphOffsets.Length)
                {
                    // Prevent recursion
                    if (!visitedGlyphs.Contains(componentGlyph))
                    {
                        // The index is removed again after drawing, so the same glyph can still
                        // appear as a sibling component; only a cycle through itself is blocked.
                        visitedGlyphs.Add(componentGlyph);

                        uint glyphOffset = glyphOffsets[componentGlyph];

                        if (glyphOffsets[componentGlyph + 1] > glyphOffset + 10)
                        {
                            if (glyphOffset < stream.Length)
                            {
                                stream.Seek(glyphOffsets[componentGlyph], SeekOrigin.Begin);
                                // A positive contour count marks a simple glyph; a zero or
                                // negative count is treated as another composite.
                                if (PdfNumberReader.ReadShort(stream, this.previousMessage)
                                    > 0)
                                {
                                    // Steps back over the count, because CopyEmulator reads the
                                    // count itself.
                                    stream.Seek(-2, SeekOrigin.Current);

                                    path.ClearStub();

                                    CopyEmulator(stream, glyphOffsets, componentGlyph, glyph, componentMatrix, path);
                                }
                                else
                                {
                                    FormatReference(stream, glyphOffsets, glyph, componentMatrix, path, visitedGlyphs);
                                }
                            }
                        }

                        visitedGlyphs.Remove(componentGlyph);
                    }
                }
            }
        }
        /// <summary>
        /// Turns decoded points into path segments, one contour at a time. It returns false and
        /// stops at the first point type it cannot place, leaving earlier segments on the path and
        /// skipping the final path calls.
        /// </summary>
        private bool UnregisterPartition(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            int pointIndex = 0;
            double startX, startY, endX, endY, controlX, controlY;
            for (int i = 0; i < endPoints.Length; i++)
            {
                bool closeContour = true;
                int lastPoint = endPoints[i];

                startX = points[pointIndex].X;
                startY = points[pointIndex].Y;
                endX = points[lastPoint].X;
                endY = points[lastPoint].Y;
                controlX = startX;
                controlY = startY;

                // Only the low two flag bits are tested: 1 marks an on-curve point, 0 an off-curve
                // control point, and 2 a point that may only follow a type-3 point.
                byte pointType = (byte)(flags[pointIndex] & 0x03); // mask

                if (pointType == 2)
                {
                    return false;
                }

                // A contour that starts off-curve begins at its last point if that point is
                // on-curve, which is then not drawn again; otherwise it begins at the midpoint of
                // the first and last points, for example (0,0) and (10,20) give (5,10).
                if (pointType == 0)
                {
                    if ((flags[lastPoint] & 0x03) == 1)
                    {
                        startX = endX;
                        startY = endY;

                        lastPoint--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;
                        endX = startX;
                        endY = startY;
                    }

                    // Stepping back one place makes the loop's first increment revisit the first
                    // point as a control point.
                    pointIndex--;
                }

                path.IncreaseSymbol(startX, startY);

                while (pointIndex < lastPoint)
                {
                    pointIndex = pointIndex + 1;

                    pointType = (byte)(flags[pointIndex] & 0x03);

                    if (pointType == 1)
                    {
                        path.ToggleRegistry(points[pointIndex].X, points[pointIndex].Y);
                    }
                    else if (pointType == 0)
                    {
                        // Runs of off-curve points imply on-curve midpoints: control (0,0)
                        // followed by off-curve (10,0) draws a curve to (5,0), then (10,0) becomes
                        // the next control point.
                        bool reachedOnCurve = false;

                        controlX = points[pointIndex].X;
                        controlY = points[pointIndex].Y;

                        while (pointIndex < lastPoint)
                        {
                            pointIndex = pointIndex + 1;

                            pointType = (byte)(flags[pointIndex] & 0x03);

                            double nextX = points[pointIndex].X;
                            double nextY = points[pointIndex].Y;

                            if (pointType == 1)
                            {
                                path.TestPage(controlX, controlY, nextX, nextY);
                                reachedOnCurve = true;
                                break;
                            }
                            else if (pointType == 0)
                            {
                                double midX = (controlX + nextX) / 2;
                                double midY = (controlY + nextY) / 2;

                                path.TestPage(controlX, controlY, midX, midY);

                                controlX = nextX;
                                controlY = nextY;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (reachedOnCurve)
                        {
                            continue;
                        }

                        // A contour ending on a control point closes with a curve back to the
                        // start, so the closing line below is skipped.
                        path.TestPage(controlX, controlY, startX, startY);
                        closeContour = false;

                        break;
                    }
                    else
                    {
                        // A point of type other than 0 or 1 must be followed by a type-2 point;
                        // the two become control points for a segment ending at the next point, or
                        // at the contour start when the contour ends first.
                        if (pointIndex + 1 > lastPoint || (flags[pointIndex + 1] & 0x03) != 2)
                        {
                            return false;
                        }
                        pointIndex = pointIndex + 2;

                        double x1 = points[pointIndex - 2].X;
                        double y1 = points[pointIndex - 2].Y;
                        double x2 = points[pointIndex - 1].X;
                        double y2 = points[pointIndex - 1].Y;

                        if (pointIndex <= lastPoint)
                        {
                            double x3 = points[pointIndex].X;
                            double y3 = points[pointIndex].Y;

                            path.CloseMemory(x1, y1, x2, y2, x3, y3);
                        }
                        else
                        {
                            path.CloseMemory(x1, y1, x2, y2, startX, startY);

                            closeContour = false;

                            break;
                        }
                    }
                }

                // Contours that end on an on-curve point are closed with a straight line back to
                // their start.
                if (closeContour)
                {
                    path.ToggleRegistry(startX, startY);
                }

                // Resets from the end-point array because the start adjustments and early breaks
                // can leave pointIndex elsewhere within the contour.
                pointIndex = endPoints[i] + 1;
            }

            path.RebuildXmlFile();
            path.ListMethod();

            return true;
        }
    }
}

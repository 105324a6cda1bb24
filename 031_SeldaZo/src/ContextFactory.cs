/*
 * Turns TrueType-style glyph outline records read from a font stream into path commands on a
 * shared ExtensibleGraphicPath, and records the results on a GlyphDefinition. ReadSimpleGlyph
 * decodes contour end points, packed flags and delta-encoded coordinates, applies an optional
 * matrix and hands the points to BuildGlyphPath, which emits the move, line, quadratic and cubic
 * segments. ReadCompositeGlyph reads a list of component references, builds a matrix for each one
 * and recurses into simple or composite components, using a visited set to cut cycles. The 32-byte
 * buffer is passed to every multi-byte number read.
 */
using System;
using System.Runtime;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace SeldaZo
{
    class ContextFactory
    {
        /// <summary>
        /// Scratch array handed to every PdfNumberReader call that takes a buffer; it is allocated
        /// once in the constructor.
        /// </summary>
        private byte[] buffer;
        private ViewContext font;

        internal ContextFactory(ViewContext font)
        {
            this.font = font;
            this.buffer = new byte[32];
        }

        /// <summary>
        /// Reads the simple glyph at glyphIndex and, if its outline builds, appends the path's
        /// DisconnectProcess result to glyph.RebuildConfig. Entry glyphIndex+1 of glyphOffsets
        /// marks where the record ends, so a valid index needs a following entry. Each failed check
        /// returns without adding anything.
        /// </summary>
        void ReadSimpleGlyph(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath glyphPath)
        {
            if (glyphIndex < 0 || glyphIndex + 1 >= glyphOffsets.Length)
            {
                return;
            }

            uint glyphOffset = glyphOffsets[glyphIndex];

            // A record of 10 bytes or fewer holds at most the contour count and the four
            // bounding-box shorts, so it has no outline; e.g. offsets 100 and 110 give a length of
            // 10 and are skipped.
            if (glyphOffsets[glyphIndex + 1] - glyphOffset <= 10)
            {
                return;
            }

            stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
            // A positive count marks a simple glyph; zero, negative (composite) and counts above
            // 128 are rejected here.
            short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);

            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            // These reads move the stream past the bounding box.
            short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMax = PdfNumberReader.ReadShort(stream, this.buffer);

            PdfPoint[] phantomPoints = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int i = 0;

            ushort[] contourEndPoints = new ushort[contourCount];
            for (i = 0; i < contourCount; i++)
            {
                contourEndPoints[i] = PdfNumberReader.ReadUShort(stream, this.buffer);
            }

            // The hinting instructions are skipped by seeking past their length; they are not
            // executed.
            int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
            long fileOffset = stream.Seek(instructionLength, SeekOrigin.Current);

            // The last contour's end index is the highest point index, so e.g. end points {3, 7}
            // give 8 points.
            int pointCount = contourEndPoints[contourEndPoints.Length - 1] + 1;

            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // a truncated record.
            if (stream.Length - stream.Position < pointCount)
            {
                return;
            }

            // The four extra slots hold the phantom points that are appended after the coordinate
            // passes.
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] pointFlags = new byte[pointCount + 4];
            for (i = 0; i < pointCount; i++)
            {
                byte flags = (byte)PdfNumberReader.ReadByte(stream);
                pointFlags[i] = flags;
                points[i] = new PdfPoint();

                // Flag 0x08 means the next byte is a repeat count, and the same flag applies to
                // that many following points; e.g. flag 0x09 with count 2 fills points i, i+1 and
                // i+2. Repeats past pointCount still use up the count but are not stored.
                if ((pointFlags[i] & 0x08) == 8)
                {
                    byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);

                    while (repeatCount > 0)
                    {
                        i++;

                        if (i < pointCount)
                        {
                            pointFlags[i] = flags;
                            points[i] = new PdfPoint();
                        }

                        repeatCount--;
                    }
                }
            }

            int delta = 0;
            int coordinate = 0;
            // X pass: 0x02 means a one-byte magnitude whose sign comes from 0x10 (set means
            // positive); without 0x02, a set 0x10 repeats the previous X and a clear one means a
            // signed two-byte delta. Deltas accumulate, e.g. 10, -3, 0 give X values 10, 7, 7.
            for (i = 0; i < pointCount; i++)
            {
                delta = 0;
                if ((pointFlags[i] & 0x02) != 0)
                {

                    delta = PdfNumberReader.ReadByte(stream);
                    if ((pointFlags[i] & 0x10) == 0)
                    {
                        delta = -delta;
                    }
                }
                else
                {
                    if ((pointFlags[i] & 0x10) == 0)
                    {
                        delta = PdfNumberReader.ReadShort(stream, this.buffer);
                    }
                }

                coordinate += delta;
                points[i].X = coordinate;
                // Clearing 0x02 and 0x10 keeps bit 0 (on-curve) but removes bit 0x02, which
                // BuildGlyphPath would otherwise read from flags & 0x03 as a cubic control point.
                pointFlags[i] = (byte)(pointFlags[i] & ~0x12);
            }

            delta = 0;
            coordinate = 0;
            // The Y pass mirrors the X pass, with 0x04 as the one-byte bit and 0x20 as the
            // sign-or-same bit. It runs after all X values because the record stores every X delta
            // before any Y delta.
            for (i = 0; i < pointCount; i++)
            {
                delta = 0;
                if ((pointFlags[i] & 0x04) != 0)
                {

                    delta = PdfNumberReader.ReadByte(stream);
                    if ((pointFlags[i] & 0x20) == 0)
                    {
                        delta = -delta;
                    }
                }
                else
                {
                    if ((pointFlags[i] & 0x20) == 0)
                    {
                        delta = PdfNumberReader.ReadShort(stream, this.buffer);
                    }
                }

                coordinate += delta;
                points[i].Y = coordinate;
                // The same mask is applied again, so after both passes flags & 0x03 is 0 or 1 for
                // every point read here.
                pointFlags[i] = (byte)(pointFlags[i] & ~0x12);
            }

            // The phantom points are counted with the real ones so that the shift and the matrix
            // reach them too. BuildGlyphPath walks only up to the last contour end, so they never
            // become segments.
            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;

            if (phantomPoints[0].X != 0)
            {
                double offsetX = phantomPoints[0].X;
                i = 0;
                for (; i < pointCount; i++)
                {
                    points[i].X = points[i].X - offsetX;
                }
            }

            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }

            // Any exception while building or disconnecting the path is caught, and nothing is
            // added for this record.
            try
            {
                if (BuildGlyphPath(contourEndPoints, points, pointFlags, glyphPath))
                {
                    glyph.RebuildConfig.Add(glyphPath.DisconnectProcess());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects the stream to sit just after a composite record's contour count: it reads the
        /// bounding box, then reads components until flag 0x20 is clear. Each referenced glyph is
        /// drawn under its own matrix combined with matrix, and visitedGlyphs holds the chain of
        /// glyphs currently being expanded.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath glyphPath, HashSet<int> visitedGlyphs)
        {
            OtfCompositeGlyph compositeGlyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> compositeGlyphs = new List<OtfCompositeGlyph>();

            short xMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMax = PdfNumberReader.ReadShort(stream, this.buffer);

            do
            {
                compositeGlyph = new OtfCompositeGlyph();
                compositeGlyphs.Add(compositeGlyph);

                flags = PdfNumberReader.ReadUShort(stream, this.buffer);

                compositeGlyph.Flags = flags;
                compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                compositeGlyph.XScale = 1;
                compositeGlyph.YScale = 1;

                // With flag 0x01 the arguments are signed 16-bit words; otherwise they are single
                // bytes cast to sbyte, so 0xFF becomes -1.
                if ((flags & 1) == 1)
                {
                    compositeGlyph.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
                    compositeGlyph.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    compositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    compositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // The scale forms are tested in order and only one is read: 0x08 gives one uniform
                // scale, 0x40 separate X and Y scales, and 0x80 a 2x2 matrix. Values are 2.14
                // fixed point, e.g. 0x4000 is 1.0.
                if ((flags & 0x08) == 8)
                {
                    compositeGlyph.XScale = compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 0x40) == 64)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 0x80) == 128 || flags == 0x110F)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            } while ((flags & 32) != 0);

            // Each component starts from an identity matrix unless it supplies its own values.
            double m11 = 1;
            double m12 = 0;
            double m21 = 0;
            double m22 = 1;
            double dx = 0;
            double dy = 0;

            int glyphIndex;
            for (int i = 0; i < compositeGlyphs.Count; ++i)
            {
                compositeGlyph = compositeGlyphs[i];
                glyphIndex = compositeGlyph.GlyphIndex;
                m11 = 1;
                m12 = 0;
                m21 = 0;
                m22 = 1;
                dx = 0;
                dy = 0;

                // Flag 0x02 means the arguments are X/Y offsets; without it dx and dy stay 0.
                if ((compositeGlyph.Flags & 0x2) == 0x2)
                {
                    dx = compositeGlyph.Argument1;
                    dy = compositeGlyph.Argument2;
                }

                if ((compositeGlyph.Flags & 0x8) == 0x8 || (compositeGlyph.Flags & 0x40) == 0x40)
                {
                    m11 = compositeGlyph.XScale;
                    m22 = compositeGlyph.YScale;
                }

                // For a 2x2 transform the offsets come from the arguments whether or not 0x02 is
                // set.
                if ((compositeGlyph.Flags & 0x80) == 0x80 || compositeGlyph.Flags == 0x110F)
                {
                    dx = compositeGlyph.Argument1;
                    dy = compositeGlyph.Argument2;
                    m11 = compositeGlyph.XScale;
                    m12 = compositeGlyph.Scale01;
                    m21 = compositeGlyph.Scale10;
                    m22 = compositeGlyph.YScale;
                }

                var compositeGlyphMatrix = new PdfMatrix(m11, m12, m21, m22, dx, dy);
                // Multiplying by the parent matrix lets nested components inherit every enclosing
                // transform.
                if (matrix != null)
                {
                    compositeGlyphMatrix.Multiply(matrix);
                }

                // An index already on the current chain is skipped, which stops a component that
                // refers back to an ancestor. Removing the index after the call lets the same
                // glyph appear again as a sibling, e.g. two components that use the same mark.
                if (glyphIndex >= 0 && glyphIndex + 1 < glyphOffsets.Length && !visitedGlyphs.Contains(glyphIndex))
                {
                    bool result = visitedGlyphs.Add(glyphIndex);

                    var glyphOffset = glyphOffsets[glyphIndex];

                    if (glyphOffsets[glyphIndex + 1] > glyphOffset + 10 && glyphOffset < stream.Length)
                    {
                        var streamPos = stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
                        // The first short is the contour count. A positive count picks the simple
                        // reader; anything else recurses as a composite, with the stream just past
                        // that short, where ReadCompositeGlyph starts reading.
                        var diffPos = PdfNumberReader.ReadShort(stream, this.buffer);

                        if (diffPos > 0)
                        {
                            var streamPos2 = stream.Seek(-2, SeekOrigin.Current);

                            // UnregisterProcess is called on the shared path before each simple
                            // component, and ReadSimpleGlyph appends its own DisconnectProcess
                            // result, so a composite collects one RebuildConfig entry per simple
                            // component that builds.
                            glyphPath.UnregisterProcess();

                            ReadSimpleGlyph(stream, glyphOffsets, glyphIndex, glyph, compositeGlyphMatrix, glyphPath);
                        }
                        else
                        {
                            ReadCompositeGlyph(stream, glyphOffsets, glyph, compositeGlyphMatrix, glyphPath, visitedGlyphs);
                        }
                    }

                    visitedGlyphs.Remove(glyphIndex);
                }
            }
        }

        /// <summary>
        /// Walks each contour, emitting OpenStore for its start, IncreaseDomain for lines,
        /// SavePartition for quadratic segments and TestDialog for cubic ones, then calls
        /// PrintResource and DeleteFile once at the end. flags &amp; 0x03 gives the point kind: 1
        /// on-curve, 0 quadratic control, 2 cubic control. It returns false, with the path partly
        /// built, when a contour starts on a cubic control, when an off-curve run meets a kind
        /// other than 0 or 1, or when a cubic control lacks its partner.
        /// </summary>
        private bool BuildGlyphPath(ushort[] contourEndPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath glyphPath)
        {
            double px, py;
            double nx, ny;

            double onCurveX, onCurveY;
            double lastX, lastY;
            double midX;
            double midY;

            int pointIndex = 0;

            int contourIndex = 0;
            byte pointFlags;
            int contourEnd = 0;

            for (; contourIndex < contourEndPoints.Length; contourIndex++)
            {
                bool firstPoint = true;

                contourEnd = contourEndPoints[contourIndex];

                //
                //  Get contour first point.
                px = points[pointIndex].X;
                py = points[pointIndex].Y;

                nx = points[contourEnd].X;
                ny = points[contourEnd].Y;

                lastX = px;
                lastY = py;

                // An off-curve first point needs another start. If the last point is on-curve, the
                // contour starts there and that point is dropped from the end so it is not drawn
                // twice. Otherwise it starts at the midpoint of first and last, e.g. (0,0) and
                // (10,20) give (5,10).
                pointFlags = (byte)(flags[pointIndex] & 0x03);
                if (pointFlags == 2)
                {
                    return false;
                }
                else if (pointFlags == 0)
                {

                    if ((flags[contourEnd] & 0x03) == 1)
                    {
                        px = nx;
                        py = ny;
                        contourEnd--;
                    }
                    else
                    {
                        px = (px + nx) / 2;
                        py = (py + ny) / 2;
                        nx = px;
                        ny = py;
                    }
                    // Stepping back one index makes the loop revisit the first point, because it
                    // was not used as the start.
                    pointIndex--;
                }

                glyphPath.OpenStore(px, py);

                while (pointIndex < contourEnd)
                {
                    pointIndex++;

                    pointFlags = (byte)(flags[pointIndex] & 0x03);
                    if (pointFlags == 1)
                    {
                        glyphPath.IncreaseDomain(points[pointIndex].X, points[pointIndex].Y);

                    }
                    else if (pointFlags == 0)
                    {
                        // In an off-curve run, each pair of consecutive controls implies an
                        // on-curve midpoint. E.g. controls at X 0 and 10 give a quadratic ending
                        // at 5, and the next segment uses 10 as its control.
                        bool pendingClose = false;
                        //
                        //  Get mid on curve point
                        lastX = points[pointIndex].X;
                        lastY = points[pointIndex].Y;

                        while (pointIndex < contourEnd)
                        {
                            pointIndex++;

                            pointFlags = (byte)(flags[pointIndex] & 0x03);
                            onCurveX = points[pointIndex].X;
                            onCurveY = points[pointIndex].Y;

                            if (pointFlags == 1)
                            {
                                glyphPath.SavePartition(lastX, lastY, onCurveX, onCurveY);
                                // pendingClose means an on-curve point ended the run, so the outer
                                // loop goes on from that point instead of closing the contour.
                                pendingClose = true;
                                break;
                            }
                            else if (pointFlags == 0)
                            {
                                midX = (lastX + onCurveX) / 2;
                                midY = (lastY + onCurveY) / 2;
                                glyphPath.SavePartition(lastX, lastY, midX, midY);
                                lastX = onCurveX;
                                lastY = onCurveY;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (pendingClose)
                        {
                            continue;
                        }

                        // The run reached the contour end without an on-curve point, so the last
                        // control curves back to the start, and firstPoint stays false so that no
                        // closing line is added.
                        glyphPath.SavePartition(lastX, lastY, px, py);
                        firstPoint = false;
                        break;

                    }
                    else
                    {
                        // A cubic segment needs two kind-2 controls followed by an endpoint. When
                        // the endpoint index passes contourEnd, the start point serves as the
                        // endpoint and closes the contour.
                        if (pointIndex + 1 > contourEnd)
                        {
                            return false;
                        }

                        if ((flags[pointIndex + 1] & 0x03) != 2)
                        {
                            return false;
                        }

                        pointIndex += 2;

                        double x1 = points[pointIndex - 2].X;
                        double y1 = points[pointIndex - 2].Y;
                        double x2 = points[pointIndex - 1].X;
                        double y2 = points[pointIndex - 1].Y;

                        if (pointIndex <= contourEnd)
                        {
                            double x3 = points[pointIndex].X;
                            double y3 = points[pointIndex].Y;
                            glyphPath.TestDialog(x1, y1, x2, y2, x3, y3);
                        }
                        else
                        {
                            glyphPath.TestDialog(x1, y1, x2, y2, px, py);
                            firstPoint = false;
                            break;
                        }
                    }
                }

                // A contour that no curve brought back to its start gets a straight line there.
                if (firstPoint)
                {
                    glyphPath.IncreaseDomain(px, py);
                }

                // Resetting from the stored end point undoes the contourEnd and pointIndex
                // adjustments made for an off-curve start, so the next contour begins at its true
                // first index.
                pointIndex = contourEndPoints[contourIndex] + 1;
            }

            glyphPath.PrintResource();
            glyphPath.DeleteFile();
            return true;
        }
    }
}

/*
 * Turns TrueType glyph outlines into GraphicPath objects attached to a GlyphDefinition. Glyph n
 * occupies the stream from glyphOffsets[n] up to glyphOffsets[n + 1], so the offset array needs
 * one more entry than there are glyphs. AddOutline decodes a simple glyph's contours, flags and
 * delta-coded coordinates, applies an optional matrix and passes the points to CreatePath.
 * ReadCompositeGlyph reads a list of component records, builds a matrix for each, and sends each
 * component either to AddOutline or, if it is itself composite, back into ReadCompositeGlyph. The
 * scratch buffer and the nesting counter are instance fields shared by every call, including
 * recursive ones.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using Support = MivaFen.Services.PdfNumberReader;

namespace SeldaZo
{
    internal class MethodQueue
    {
        #region Members

        /// <summary>
        /// Caps how deeply composite glyphs may nest, so a component that refers back to its own
        /// glyph cannot recurse without end.
        /// </summary>
        private const int MaxCompositeDepth = 32;

        private TeltanexProvider provider;
        /// <summary>
        /// Scratch bytes handed to every Support read call. One array serves the whole instance,
        /// recursive reads included.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Current composite nesting level. It is raised before each recursive ReadCompositeGlyph
        /// call and lowered in a finally block, so it returns to its earlier value even when a
        /// nested read throws.
        /// </summary>
        private int compositeDepth;
        #endregion

        #region .ctor

        internal MethodQueue(TeltanexProvider provider)
        {
            this.provider = provider;
            this.buffer = new byte[32];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Decodes one simple glyph and appends its path to glyph.ListVector. On any bounds or size
        /// check that fails, it returns without adding anything.
        /// </summary>
        private void AddOutline(
            Stream stream,
            uint[] glyphOffsets,
            int glyphIndex,
            GlyphDefinition glyph,
            PdfMatrix matrix)
        {
            if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
            {
                return;
            }

            uint glyphOffset = glyphOffsets[glyphIndex];
            // The header alone is five 16-bit values (10 bytes), so a glyph must span more than 10
            // bytes to hold any outline data.
            if (glyphOffsets[glyphIndex + 1] - glyphOffset <= 10)
            {
                return;
            }

            stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

            short contourCount = Support.ReadShort(stream, this.buffer);
            // A contour count of zero or less leaves the glyph without a simple outline (TrueType
            // uses negative counts for composites). Counts above 128 are also rejected here.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            // Consumes the four 16-bit header values after the contour count, so the stream
            // reaches the contour end-point array.
            Support.ReadShort(stream, this.buffer);
            short xMin = Support.ReadShort(stream, this.buffer);
            short yMin = Support.ReadShort(stream, this.buffer);
            short xMax = Support.ReadShort(stream, this.buffer);

            PdfPoint[] phantomPoints = new[]
                                       {
                                           new PdfPoint(),
                                           new PdfPoint(),
                                           new PdfPoint(),
                                           new PdfPoint()
                                       };

            int i = 0;
            ushort[] contourEndPoints = new ushort[contourCount];
            for (i = 0; i < contourCount; i++)
            {
                contourEndPoints[i] = Support.ReadUShort(stream, this.buffer);
            }

            int instructionLength = Support.ReadUShort(stream, this.buffer);
            // Skips the hinting instructions, which are not interpreted.
            long position = stream.Seek(instructionLength, SeekOrigin.Current);

            // End points are zero-based and the last one is the highest index, so ends {3, 7} give
            // 8 points.
            int pointCount = contourEndPoints[contourEndPoints.Length - 1] + 1;
            // Each point needs at least one flag byte, so fewer remaining bytes than points cannot
            // hold a valid glyph.
            if (stream.Length - stream.Position < pointCount)
            {
                return;
            }

            // Four extra slots are reserved for the points appended after decoding.
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];

            for (i = 0; i < pointCount; i++)
            {
                byte flag = (byte)Support.ReadByte(stream);
                flags[i] = flag;
                points[i] = new PdfPoint();
                // Bit 0x08 means the next byte is a repeat count. The same flag is copied into
                // that many following slots, and any slots past pointCount are ignored. Because i
                // advances inside the inner loop, a repeat of 3 at i = 0 fills slots 1 to 3, and
                // the outer loop resumes at 4.
                if ((flags[i] & 8) == 8)
                {
                    for (byte repeatCount = (byte)Support.ReadByte(stream); repeatCount > 0; repeatCount = (byte)(repeatCount - 1))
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
                // X deltas: with bit 0x02 a single unsigned byte follows, and bit 0x10 gives its
                // sign (set means positive). Without 0x02, a clear 0x10 means a signed 16-bit
                // delta, while a set 0x10 means a delta of 0, repeating the previous X.
                if ((flags[i] & 2) != 0)
                {
                    delta = Support.ReadByte(stream);
                    if ((flags[i] & 16) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 16) == 0)
                {
                    delta = Support.ReadShort(stream, this.buffer);
                }

                // Coordinates are cumulative, so deltas +10 then -3 give X values 10 and 7.
                coordinate += delta;
                points[i].X = coordinate;
                // 237 clears bits 0x02 and 0x10. Once both coordinate passes have run, flags & 3
                // in CreatePath reduces to the on-curve bit 0x01.
                flags[i] = (byte)(flags[i] & 237);
            }

            delta = 0;
            coordinate = 0;
            for (i = 0; i < pointCount; i++)
            {
                delta = 0;
                // Y deltas follow the same scheme as X, using bit 0x04 for the byte form and 0x20
                // for the sign or repeat.
                if ((flags[i] & 4) != 0)
                {
                    delta = Support.ReadByte(stream);
                    if ((flags[i] & 32) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[i] & 32) == 0)
                {
                    delta = Support.ReadShort(stream, this.buffer);
                }

                coordinate += delta;
                points[i].Y = coordinate;
                flags[i] = (byte)(flags[i] & 237);
            }

            // Appends the four extra points after the outline points and counts them in
            // pointCount, so the offset and matrix steps below cover them too.
            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;

            if (phantomPoints[0].X != 0d)
            {
                double offsetX = phantomPoints[0].X;
                for (i = 0; i < pointCount; i++)
                {
                    points[i].X -= offsetX;
                }
            }

            if (matrix != null)
            {
                // Points are transformed before path building, so the path is created already in
                // the target space.
                matrix.TransformPoints(points);
            }

            // Any exception from path construction or from adding it leaves the glyph without this
            // outline instead of propagating.
            try
            {
                GraphicPath item = CreatePath(contourEndPoints, points, flags);
                glyph.ListVector.Add(item);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Reads the component records of a composite glyph from the current stream position, then
        /// draws each component with its own transform combined with the incoming matrix.
        /// </summary>
        private void ReadCompositeGlyph(
            Stream stream,
            uint[] glyphOffsets,
            GlyphDefinition glyph,
            PdfMatrix matrix)
        {
            OtfCompositeGlyph otfCompositeGlyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();
            short contourCount = Support.ReadShort(stream, this.buffer);
            Support.ReadShort(stream, this.buffer);
            short xMin = Support.ReadShort(stream, this.buffer);
            short yMin = Support.ReadShort(stream, this.buffer);

            // All component records are read before any component is drawn. Drawing seeks the
            // stream to other glyphs, so reading and drawing cannot be interleaved.
            do
            {
                otfCompositeGlyph = new OtfCompositeGlyph();
                list.Add(otfCompositeGlyph);

                flags = Support.ReadUShort(stream, this.buffer);
                otfCompositeGlyph.Flags = flags;
                otfCompositeGlyph.GlyphIndex = Support.ReadUShort(stream, this.buffer);
                otfCompositeGlyph.XScale = 1d;
                otfCompositeGlyph.YScale = 1d;

                // Bit 0x01 selects 16-bit arguments; otherwise each argument is a signed byte, and
                // the sbyte cast keeps negative offsets.
                if ((flags & 0x01) == 0x01)
                {
                    otfCompositeGlyph.Argument1 = Support.ReadShort(stream, this.buffer);
                    otfCompositeGlyph.Argument2 = Support.ReadShort(stream, this.buffer);
                }
                else
                {
                    otfCompositeGlyph.Argument1 = (sbyte)Support.ReadByte(stream);
                    otfCompositeGlyph.Argument2 = (sbyte)Support.ReadByte(stream);
                }

                // Only one transform form is read: a uniform scale (0x08), separate X and Y scales
                // (0x40), or a full 2x2 matrix (0x80). Values are F2Dot14 fixed point.
                if ((flags & 0x08) == 0x08)
                {
                    otfCompositeGlyph.XScale = Support.ReadF2Dot14(stream, this.buffer);
                    otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
                }
                else if ((flags & 0x40) == 0x40)
                {
                    otfCompositeGlyph.XScale = Support.ReadF2Dot14(stream, this.buffer);
                    otfCompositeGlyph.YScale = Support.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 0x80) == 0x80 || flags == 4367)
                {
                    otfCompositeGlyph.XScale = Support.ReadF2Dot14(stream, this.buffer);
                    otfCompositeGlyph.Scale01 = Support.ReadF2Dot14(stream, this.buffer);
                    otfCompositeGlyph.Scale10 = Support.ReadF2Dot14(stream, this.buffer);
                    otfCompositeGlyph.YScale = Support.ReadF2Dot14(stream, this.buffer);
                }
            }
            while ((flags & 0x20) != 0);

            // These values are reset for each component, so a component whose flags set none of
            // them uses the identity.
            double xScale = 1;
            double scale = 0;
            double scale2 = 0;
            double yScale = 1;
            double argument = 0;
            double argument2 = 0;

            for (int i = 0; i < list.Count; i++)
            {
                otfCompositeGlyph = list[i];
                int glyphIndex = otfCompositeGlyph.GlyphIndex;
                xScale = 1; scale = 0; scale2 = 0; yScale = 1; argument = 0; argument2 = 0;
                // Arguments become the translation only when bit 0x02 is set. Otherwise the
                // offsets stay 0.
                if ((otfCompositeGlyph.Flags & 0x02) == 0x02)
                {
                    argument = otfCompositeGlyph.Argument1;
                    argument2 = otfCompositeGlyph.Argument2;
                }

                if ((otfCompositeGlyph.Flags & 0x08) == 0x08 || (otfCompositeGlyph.Flags & 0x40) == 0x40)
                {
                    xScale = otfCompositeGlyph.XScale;
                    yScale = otfCompositeGlyph.YScale;
                }

                if ((otfCompositeGlyph.Flags & 0x80) == 0x80 || otfCompositeGlyph.Flags == 4367)
                {
                    argument = otfCompositeGlyph.Argument1;
                    argument2 = otfCompositeGlyph.Argument2;
                    xScale = otfCompositeGlyph.XScale;
                    scale = otfCompositeGlyph.Scale01;
                    scale2 = otfCompositeGlyph.Scale10;
                    yScale = otfCompositeGlyph.YScale;
                }

                // The component matrix is built from its own scales and offsets, then combined
                // with the parent matrix, so transforms accumulate through nested composites.
                PdfMatrix pdfMatrix = new PdfMatrix(xScale, scale, scale2, yScale, argument, argument2);
                if (matrix != null)
                {
                    pdfMatrix.Multiply(matrix);
                }

                // Applies the same index and minimum-size checks as AddOutline. A component that
                // fails them is skipped silently.
                if (glyphIndex >= 0 && glyphIndex < glyphOffsets.Length - 1)
                {
                    uint glyphOffset = glyphOffsets[glyphIndex];
                    if (glyphOffsets[glyphIndex + 1] > glyphOffset + 10)
                    {
                        stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
                        
                        short componentContourCount = Support.ReadShort(stream, this.buffer);
                        if (componentContourCount > 0)
                        {
                            stream.Seek(-2L, SeekOrigin.Current);
                            AddOutline(stream, glyphOffsets, glyphIndex, glyph, pdfMatrix);
                        }
                        else if (this.compositeDepth < MaxCompositeDepth)
                        {
                            this.compositeDepth++;
                            try
                            {
                                ReadCompositeGlyph(stream, glyphOffsets, glyph, pdfMatrix);
                            }
                            finally
                            {
                                this.compositeDepth--;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one path from all contours. It returns null when a contour starts with a type-2
        /// point or when type-2 points are not paired as a cubic segment needs. Indices beyond the
        /// points array throw, and AddOutline's try block catches this.
        /// </summary>
        private GraphicPath CreatePath(ushort[] contourEndPoints, PdfPoint[] points, byte[] flags)
        {
            GraphicPath graphicPath = new GraphicPath(new GraphicPathItem
                                                          {
                                                              ItemCommand = 255,
                                                              Points = new double[0]
                                                          });

            double startX;
            double startY;
            double endX;
            double endY;
            double controlX;
            double controlY;

            int pointIndex = 0;
            for (int i = 0; i < contourEndPoints.Length; i++)
            {
                // Cleared when the last segment already ends at the start point, so no extra
                // closing AddIcon is issued.
                bool closeContour = true;

                int lastIndex = contourEndPoints[i];
                startX = points[pointIndex].X;
                startY = points[pointIndex].Y;
                endX = points[lastIndex].X;
                endY = points[lastIndex].Y;
                controlX = startX;
                controlY = startY;

                byte pointType = (byte)(flags[pointIndex] & 3);
                if (pointType == 2)
                {
                    return null;
                }

                // An off-curve first point cannot start the contour. If the last point is on-curve
                // it becomes the start, and lastIndex shrinks so that point is not visited twice.
                // Otherwise the start is the midpoint of the first and last points. Lowering
                // pointIndex makes the loop's pre-increment revisit the first point as a control
                // point. For points 0 to 3 with only point 3 on-curve, the start is point 3,
                // lastIndex becomes 2, and the loop visits 0, 1, 2.
                if (pointType == 0)
                {
                    if ((flags[lastIndex] & 3) == 1)
                    {
                        startX = endX;
                        startY = endY;
                        lastIndex--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2.0;
                        startY = (startY + endY) / 2.0;
                        endX = startX;
                        endY = startY;
                    }

                    pointIndex--;
                }

                graphicPath.ProcessForm(startX, startY);
                while (pointIndex < lastIndex)
                {
                    pointIndex++;
                    pointType = (byte)(flags[pointIndex] & 3);
                    // On-curve points are passed straight to AddIcon.
                    if (pointType == 1)
                    {
                        graphicPath.AddIcon(points[pointIndex].X, points[pointIndex].Y);
                        continue;
                    }

                    // Consecutive off-curve points imply an on-curve point midway between them
                    // (the TrueType rule). Each control is passed with that midpoint, or with the
                    // next on-curve point when one follows.
                    if (pointType == 0)
                    {
                        bool joined = false;
                        controlX = points[pointIndex].X;
                        controlY = points[pointIndex].Y;
                        while (pointIndex < lastIndex)
                        {
                            pointIndex++;
                            pointType = (byte)(flags[pointIndex] & 3);
                            double nextX = points[pointIndex].X;
                            double nextY = points[pointIndex].Y;
                            if (pointType == 1)
                            {
                                graphicPath.JoinDevice(controlX, controlY, nextX, nextY);
                                joined = true;
                                break;
                            }

                            if (pointType != 0)
                            {
                                return null;
                            }

                            double midX = (controlX + nextX) / 2.0;
                            double midY = (controlY + nextY) / 2.0;
                            graphicPath.JoinDevice(controlX, controlY, midX, midY);

                            controlX = nextX;
                            controlY = nextY;
                        }

                        if (joined)
                        {
                            continue;
                        }

                        // The contour ended on off-curve points, so the last control is joined
                        // back to the start point.
                        graphicPath.JoinDevice(controlX, controlY, startX, startY);
                        closeContour = false;
                        break;
                    }

                    // A type-2 point must be followed by another type-2 point. The two are the
                    // controls, and the third point is the end, or the contour's start if the
                    // contour runs out.
                    if (pointIndex + 1 > lastIndex || (flags[pointIndex + 1] & 3) != 2)
                    {
                        return null;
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
                        graphicPath.SaveRegistry(x1, y1, x2, y2, x3, y3);
                        continue;
                    }

                    graphicPath.SaveRegistry(x1, y1, x2, y2, startX, startY);
                    closeContour = false;
                    break;
                }

                if (closeContour)
                {
                    graphicPath.AddIcon(startX, startY);
                }

                // Restarts from the stored end index rather than from pointIndex, because the
                // adjustments above may have moved it. This guarantees the next contour begins
                // right after this one.
                pointIndex = contourEndPoints[i] + 1;
            }
            graphicPath.DetachProcess();
            graphicPath.DisableAddin();
            return graphicPath;
        }
        #endregion
    }
}

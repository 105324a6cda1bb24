/*
 * Decodes TrueType glyph outlines from the parent font's byte stream into GraphicPath objects
 * gathered in a GlyphDefinition. BatchBuildContext finds a glyph through the parent's offset array
 * and reads its contour count. It sends simple glyphs to CopyContext and composite ones to
 * InsertMenu. InsertMenu parses every component record first, then calls CopyContext for each
 * component with that component's transform matrix. CopyContext decodes flags and delta
 * coordinates, and LoadTextFile turns the points into line and curve segments for each contour.
 * Every step seeks and reads the parent's one stream and shares one scratch buffer, so each read
 * depends on the position the previous one left.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    internal class ConditionToken
    {
        /// <summary>
        /// Scratch bytes passed to each PdfNumberReader call and reused by every read in this
        /// class.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Parent font that supplies the stream, the glyph offset array and the divisor for the
        /// scale matrix.
        /// </summary>
        private XmlFileStack font;

        internal ConditionToken(XmlFileStack parent)
        {
            font = parent;
            buffer = new byte[32];

        }


        /// <summary>
        /// Returns an empty GlyphDefinition for a negative or out-of-range index, for glyph data of
        /// 10 bytes or less, or when a read throws; paths decoded before an exception stay in the
        /// result.
        /// </summary>
        internal GlyphDefinition BatchBuildContext(int glyphIndex)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();

            try
            {
                if (glyphIndex >= 0)
                    if (font.OrderComponent != null && glyphIndex < font.OrderComponent.Length - 1)
                    {
                        int offset = this.font.OrderComponent[glyphIndex];
                        // Ten bytes hold only the contour count and the four bounding-box shorts,
                        // so a glyph needs more than that to have any outline.
                        if ((font.OrderComponent[glyphIndex + 1] - offset > 10))
                        {
                            long position = font.UncheckEditor.Seek((long)font.OrderComponent[glyphIndex], SeekOrigin.Begin);
                            short contourCount = PdfNumberReader.ReadShort(font.UncheckEditor, this.buffer);

                            // Divides font units by font.AllocateWindow on both axes; this is
                            // applied to every path after decoding.
                            PdfMatrix scaleMatrix = new PdfMatrix(1.0 / font.AllocateWindow, 0.0, 0.0, 1.0 / font.AllocateWindow, 0.0, 0.0);

                            // A positive contour count marks a simple glyph. Zero or negative goes
                            // to the component parser, which keeps reading right after the count.
                            if (contourCount > 0)
                            {
                                long rewound = font.UncheckEditor.Seek(-2L, SeekOrigin.Current);
                                this.CopyContext(glyphIndex, glyphDefinition, null);
                            }
                            else
                            {
                                this.InsertMenu(glyphDefinition);
                            }

                            // Composite components were already transformed by their own matrices,
                            // so this scale comes on top of those.
                            for (int pathIndex = 0; pathIndex < glyphDefinition.InsertSolution.Count; pathIndex++)
                            {
                                glyphDefinition.InsertSolution[pathIndex].ReplaceDevice(scaleMatrix);
                            }
                        }
                    }
            }
            catch { }

            return glyphDefinition;
        }

        /// <summary>
        /// Decodes one simple glyph at glyphIndex and appends one path to glyph. matrix is null for
        /// a top-level glyph and is a component transform when called from InsertMenu.
        /// </summary>
        private void CopyContext(int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix)
        {
            MemoryStream stream = this.font.UncheckEditor;

            if (glyphIndex < 0 || glyphIndex >= this.font.OrderComponent.Length)
                return;

            long position = this.font.UncheckEditor.Seek((long)this.font.OrderComponent[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(this.font.UncheckEditor, this.buffer);

            // Counts outside 1..128 add nothing, so a component that is itself composite
            // contributes no path.
            if (contourCount <= 0 || contourCount > 128)
                return;

            // The bounding box is read only to move the stream forward.
            short xMin = PdfNumberReader.ReadShort(this.font.UncheckEditor, this.buffer);
            short yMin = PdfNumberReader.ReadShort(this.font.UncheckEditor, this.buffer);
            short xMax = PdfNumberReader.ReadShort(this.font.UncheckEditor, this.buffer);
            short yMax = PdfNumberReader.ReadShort(this.font.UncheckEditor, this.buffer);
            PdfPoint[] phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int index = 0;
            ushort[] endPoints = new ushort[contourCount];

            for (; index < contourCount; ++index)
                endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);

            // Hinting instructions are skipped by seeking past their length.
            int instructionLength = (int)PdfNumberReader.ReadUShort(stream, this.buffer);
            long afterInstructions = stream.Seek((long)instructionLength, SeekOrigin.Current);
            // The last contour end point gives the point count: end points 3 and 7 mean 8 points.
            int pointCount = (int)endPoints[endPoints.Length - 1] + 1;
            // Four extra slots hold the phantom points appended after the outline.
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];

            for (index = 0; index < pointCount; ++index)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[index] = flag;
                points[index] = new PdfPoint();
                // Flag bit 8 means the next byte repeats this flag for that many following points.
                // Flag 9 with repeat 2 covers points 0 to 2, and the outer ++index then moves to
                // 3. Repeats past pointCount are read but dropped.
                if ((flags[index] & 8) == 8)
                {
                    for (byte repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > (byte)0; --repeat)
                    {
                        ++index;
                        if (index < pointCount)
                        {
                            flags[index] = flag;
                            points[index] = new PdfPoint();
                        }
                    }
                }
            }

            int deltaX = 0;
            int x = 0;
            index = 0;
            for (; index < pointCount; ++index)
            {
                deltaX = 0;
                // Bit 2 means a one-byte magnitude whose sign comes from bit 16 (set is positive).
                // Without bit 2, bit 16 set keeps the previous x and bit 16 clear reads a signed
                // 16-bit delta.
                if ((flags[index] & 2) != 0)
                {
                    deltaX = PdfNumberReader.ReadByte(stream);
                    if ((flags[index] & 16) == 0)
                        deltaX = -deltaX;
                }
                else if ((flags[index] & 16) == 0)
                    deltaX = (int)PdfNumberReader.ReadShort(stream, this.buffer);
                // Deltas add up to absolute coordinates: deltas 100 then -20 give x values 100 and
                // 80.
                x += deltaX;
                points[index].X = (double)x;
                // Clears bits 2 and 16 so later tests of the low two bits see only the on-curve
                // bit.
                flags[index] = (byte)((uint)flags[index] & 4294967277U);
            }

            int deltaY = 0;
            int y = 0;
            index = 0;
            for (; index < pointCount; ++index)
            {
                deltaY = 0;
                // Same scheme as for x, with bit 4 for the one-byte form and bit 32 for its sign
                // or for keeping the previous y.
                if ((flags[index] & 4) != 0)
                {
                    deltaY = PdfNumberReader.ReadByte(stream);
                    if ((flags[index] & 32) == 0)
                        deltaY = -deltaY;
                }
                else if ((flags[index] & 32) == 0)
                    deltaY = (int)PdfNumberReader.ReadShort(stream, this.buffer);
                y += deltaY;
                points[index].Y = (double)y;
                flags[index] = (byte)((uint)flags[index] & 4294967277U);
            }

            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;
            // When the first phantom point has a nonzero X, every point, phantoms included, shifts
            // left by that amount.
            if (phantomPoints[0].X != 0.0)
            {
                double leftSideBearing = phantomPoints[0].X;
                index = 0;
                for (; index < pointCount; ++index)
                    points[index].X = points[index].X - leftSideBearing;
            }

            // The component transform is applied before path building, so the component's segments
            // come out already placed.
            if (matrix != null)
                matrix.TransformPoints(points);
            try
            {
                GraphicPath graphicPath = this.LoadTextFile(endPoints, points, flags);
                glyph.InsertSolution.Add(graphicPath);
            }
            catch { }
        }

        /// <summary>
        /// Parses every component record before decoding any component, because CopyContext seeks
        /// the shared stream away from this table.
        /// </summary>
        private void InsertMenu(GlyphDefinition glyph)
        {
            MemoryStream memoryStream = font.UncheckEditor;
            CompositeGlyph compositeGlyph = null;
            ushort flags = 0;
            List<CompositeGlyph> compositeGlyphList = new List<CompositeGlyph>();
            // Bounding-box values are read only to move past them.
            short xMin = PdfNumberReader.ReadShort(font.UncheckEditor, this.buffer);

            short yMin = PdfNumberReader.ReadShort(font.UncheckEditor, this.buffer);
            short xMax = PdfNumberReader.ReadShort(font.UncheckEditor, this.buffer);
            short yMax = PdfNumberReader.ReadShort(font.UncheckEditor, this.buffer);
            // Bit 32 in a component's flags means another component record follows.
            do
            {
                compositeGlyph = new CompositeGlyph();
                compositeGlyphList.Add(compositeGlyph);
                flags = PdfNumberReader.ReadUShort(memoryStream, this.buffer);
                compositeGlyph.Flags = (int)flags;
                compositeGlyph.GlyphIndex = (int)PdfNumberReader.ReadUShort(memoryStream, this.buffer);
                compositeGlyph.XScale = 1.0;
                compositeGlyph.YScale = 1.0;

                // Bit 1 selects 16-bit arguments; otherwise each argument is a signed byte, so
                // byte 255 reads as -1.
                if ((flags & 1) == 1)
                {
                    compositeGlyph.Argument1 = (int)PdfNumberReader.ReadShort(memoryStream, this.buffer);
                    compositeGlyph.Argument2 = (int)PdfNumberReader.ReadShort(memoryStream, this.buffer);
                }
                else
                {
                    compositeGlyph.Argument1 = (int)(sbyte)PdfNumberReader.ReadByte(memoryStream);
                    compositeGlyph.Argument2 = (int)(sbyte)PdfNumberReader.ReadByte(memoryStream);
                }

                // Bit 8 gives one scale for both axes, bit 64 gives separate x and y scales, and
                // bit 128 or a flags value of exactly 4367 gives a full 2x2 matrix; with none of
                // these the scales stay 1.
                if ((flags & 8) == 8)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(memoryStream, this.buffer);
                    compositeGlyph.YScale = compositeGlyph.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(memoryStream, this.buffer);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(memoryStream, this.buffer);
                }
                else
                {
                    if ((flags & 128) == 128 || flags == 4367)
                    {
                        compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(memoryStream, this.buffer);
                        compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(memoryStream, this.buffer);
                        compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(memoryStream, this.buffer);
                        compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(memoryStream, this.buffer);
                    }
                }
            }
            while ((flags & 32) != 0);

            // These values are reset for each component, so a component that sets no offset or
            // scale uses the identity.
            double scaleX = 1.0;
            double scale01 = 0.0;
            double scale10 = 0.0;
            double scaleY = 1.0;
            double offsetX = 0.0;
            double offsetY = 0.0;
            for (int index = 0; index < compositeGlyphList.Count; ++index)
            {
                compositeGlyph = compositeGlyphList[index];
                scaleX = 1.0; scale01 = 0.0; scale10 = 0.0; scaleY = 1.0; offsetX = 0.0; offsetY = 0.0;
                // The arguments become the x and y offset only when bit 2 is set; otherwise the
                // component is placed with no offset.
                if ((compositeGlyph.Flags & 2) == 2)
                {
                    offsetX = (double)compositeGlyph.Argument1;
                    offsetY = (double)compositeGlyph.Argument2;
                }

                if ((compositeGlyph.Flags & 8) == 8 || (compositeGlyph.Flags & 64) == 64)
                {
                    scaleX = compositeGlyph.XScale;
                    scaleY = compositeGlyph.YScale;
                }

                // The 2x2 form uses the arguments as offsets whether or not bit 2 is set.
                if ((compositeGlyph.Flags & 128) == 128 || compositeGlyph.Flags == 4367)
                {
                    offsetX = (double)compositeGlyph.Argument1;
                    offsetY = (double)compositeGlyph.Argument2;
                    scaleX = compositeGlyph.XScale;
                    scale01 = compositeGlyph.Scale01;
                    scale10 = compositeGlyph.Scale10;
                    scaleY = compositeGlyph.YScale;
                }

                // Each component is decoded with its own matrix and appended as a separate path.
                PdfMatrix matrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);
                this.CopyContext(compositeGlyph.GlyphIndex, glyph, matrix);
            }
        }

        /// <summary>
        /// Walks each contour from its first point to endPoints[contour], sending on-curve points
        /// to TestDialog and off-curve runs to DetachSelection. Returns null for point-type
        /// sequences it cannot map.
        /// </summary>
        private GraphicPath LoadTextFile(ushort[] endPoints, PdfPoint[] points, byte[] flags)
        {
            // Before any contour is added, the path holds one item with command 255 and no points.
            GraphicPath graphicPath = new GraphicPath(new GraphicPathItem() { ItemCommand = 255, Points = new double[0] });

            int pointIndex = 0;
            double controlX = 0.0;
            double controlY = 0.0;
            for (int contour = 0; contour < endPoints.Length; ++contour)
            {
                bool closeWithLine = true;
                int lastIndex = (int)endPoints[contour];
                double x1 = points[pointIndex].X;
                double y1 = points[pointIndex].Y;
                double x2 = points[lastIndex].X;
                double y2 = points[lastIndex].Y;
                // The low two flag bits give the point type: 1 is on-curve and 0 is off-curve.
                int pointType = flags[pointIndex] & 3;
                if (pointType == 2)
                    return null;
                // When the first point is off-curve, the start moves to the last point if that one
                // is on-curve, and the last point is then left out. Otherwise the start is the
                // midpoint of first and last: (0,0) and (10,20) give (5,10).
                if (pointType == 0)
                {
                    if ((flags[lastIndex] & 3) == 1)
                    {
                        x1 = x2;
                        y1 = y2;
                        --lastIndex;
                    }
                    else
                    {
                        x1 = (x1 + x2) / 2.0;
                        y1 = (y1 + y2) / 2.0;
                        x2 = x1;
                        y2 = y1;
                    }

                    // Stepping back one makes the loop's first increment revisit the first point
                    // as a control point.
                    --pointIndex;
                }

                graphicPath.PublishPath(x1, y1);

                while (pointIndex < lastIndex)
                {
                    ++pointIndex;
                    pointType = flags[pointIndex] & 3;
                    if (pointType == 1)
                    {
                        graphicPath.TestDialog(points[pointIndex].X, points[pointIndex].Y);
                    }
                    else
                    {
                        // A run of off-curve points implies an on-curve point halfway between each
                        // pair of controls: controls (0,0) and (10,10) give a DetachSelection
                        // ending at (5,5).
                        if (pointType == 0)
                        {
                            bool segmentEnded = false;
                            controlX = points[pointIndex].X;
                            controlY = points[pointIndex].Y;

                            while (pointIndex < lastIndex)
                            {
                                ++pointIndex;
                                pointType = flags[pointIndex] & 3;
                                double x3 = points[pointIndex].X;
                                double y3 = points[pointIndex].Y;
                                if (pointType == 1)
                                {
                                    graphicPath.DetachSelection(controlX, controlY, x3, y3);
                                    segmentEnded = true;
                                    break;
                                }

                                if (pointType != 0)
                                    return null;

                                double x4 = (controlX + x3) / 2.0;
                                double y4 = (controlY + y3) / 2.0;
                                graphicPath.DetachSelection(controlX, controlY, x4, y4);
                                controlX = x3;
                                controlY = y3;
                            }
                            // Reaching an on-curve point resumes the outer walk. Running out of
                            // points closes the curve back to the start, so no closing line is
                            // added.
                            if (segmentEnded)
                                continue;
                            graphicPath.DetachSelection(controlX, controlY, x1, y1);
                            closeWithLine = false;
                            break;
                        }

                        // Type 2 needs another type-2 point next. The two points plus the
                        // following one feed FindMethod, or the start point is used when the
                        // contour ends.
                        if (pointIndex + 1 > lastIndex || (flags[pointIndex + 1] & 3) != 2)
                            return null;

                        pointIndex += 2;
                        double x5 = points[pointIndex - 2].X;
                        double y5 = points[pointIndex - 2].Y;
                        double x6 = points[pointIndex - 1].X;
                        double y6 = points[pointIndex - 1].Y;
                        if (pointIndex <= lastIndex)
                        {
                            double x3 = points[pointIndex].X;
                            double y3 = points[pointIndex].Y;
                            graphicPath.FindMethod(x5, y5, x6, y6, x3, y3);
                        }
                        else
                        {
                            graphicPath.FindMethod(x5, y5, x6, y6, x1, y1);
                            closeWithLine = false;
                            break;
                        }
                    }
                }

                // Contours that did not close on a curve get a final TestDialog back to the start
                // point.
                if (closeWithLine)
                {
                    graphicPath.TestDialog(x1, y1);
                }

                // Reset from endPoints rather than pointIndex, because the walk may stop early or
                // lastIndex may have been shortened.
                pointIndex = (int)endPoints[contour] + 1;
            }

            graphicPath.DeployProject();
            graphicPath.RebuildVector();

            return graphicPath;
        }
    }
}

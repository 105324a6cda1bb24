/*
 * Draws one TrueType glyph from the glyf and loca tables of a CommandTable's parsed font.
 * NavigateMenuItem checks the loca range and reads the contour count. It sends simple glyphs to
 * OrderMenuItem and composite glyphs to QuoteSolution, which reads every component record and then
 * recurses back into either method for each component. OrderMenuItem decodes flags, coordinates
 * and contour endpoints, and ExtractDisk turns them into SplitTeltanex, EditFunction, SplitXmlFile
 * and NavigateDrive calls on the shared ExtensibleGraphicPath. Each finished path is added to the
 * GlyphDefinition, and NavigateMenuItem finally scales every path by 1/ResolveStream. One
 * MemoryStream over the glyf bytes is shared throughout, so every read depends on the position
 * left by the previous seek.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// CommandTable creates one instance per drawn glyph, so the scratch buffer below is never
    /// shared between glyphs.
    /// </summary>
    class GroupLayout
    {
        #region Fields

        /// <summary>
        /// Scratch buffer of 32 bytes (16 Int16 slots) passed to every PdfNumberReader call that
        /// needs one. The recursive calls reuse it in turn.
        /// </summary>
        private byte[] valueAsIpThread;
        private CommandTable rootContainer;

        #endregion
        #region Constructors

        internal GroupLayout(CommandTable otfFontService)
        {
            rootContainer = otfFontService;
            valueAsIpThread = new byte[sizeof(Int16) * 16];
        }

        #endregion


        #region Methods

        /// <summary>
        /// Returns a GlyphDefinition holding one path per simple glyph reached. An out-of-range
        /// index, a glyph with no outline data, or any exception leaves it empty or partly filled.
        /// </summary>
        internal GlyphDefinition NavigateMenuItem(Int32 glyphIndex, Boolean forceGlyphRendering, double glyphWidth, ExtensibleGraphicPath glyphPath)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            try
            {
                OtfFont font = rootContainer.SaveIcon;

                OtfTable locaTable = font.GetFontTable(0x6C6F6361); // loca
                OtfLocaTable locaTableReader = locaTable as OtfLocaTable;

                UInt32[] locaOffsets = locaTableReader.Offsets;
                UInt32[] gllocationOffsets = locaOffsets;

                OtfGlyfTable glyfTable = rootContainer.SaveIcon.GetFontTable(0x676C7966) as OtfGlyfTable; // glyf
                Byte[] glyfTableData = glyfTable.TableData;

                MemoryStream glyfTableDataStream = new MemoryStream(glyfTableData);

                // Index -1 from CommandTable.PrintDevice and any index without a following loca
                // entry fail this test, and nothing is drawn.
                if (glyphIndex >= 0 && gllocationOffsets != null && glyphIndex < (gllocationOffsets.Length - 1))
                {
                    UInt32 glyphOffset = gllocationOffsets[glyphIndex];
                    UInt32 nextGlyphOffset = gllocationOffsets[glyphIndex + 1];

                    // A glyph whose data is no longer than the 10-byte header (contour count plus
                    // four bounding-box shorts) has no outline to draw.
                    if ((nextGlyphOffset - glyphOffset) > sizeof(short) * 5)
                    {
                        if ((UInt64)gllocationOffsets[glyphIndex] < (UInt64)(glyfTableDataStream.Length))
                        {
                            glyfTableDataStream.Seek(gllocationOffsets[glyphIndex], SeekOrigin.Begin);
                            // The stream now sits just after the contour count. QuoteSolution
                            // relies on that position when the glyph is composite.
                            Int16 contershipCount = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);

                            Int16 contourCount = contershipCount;

                            // Every path in the glyph is scaled by 1/ResolveStream, the same scale
                            // AssistantLoader uses.
                            PdfMatrix flipMatrix = new PdfMatrix(1.0d / rootContainer.ResolveStream, 0, 0, 1.0d / rootContainer.ResolveStream, 0, 0);

                            // Fits the glyph to the requested width only when forceGlyphRendering
                            // is false and a positive width was given. A narrower font advance
                            // shifts the glyph right, and a wider one squeezes it horizontally.
                            if (forceGlyphRendering == false && glyphWidth > 0)
                            {
                                OtfHmtxTable hmtx = rootContainer.SaveIcon.HmtxTable;

                                if (hmtx != null && glyphIndex >= 0)
                                {
                                    if (glyphIndex < hmtx.Widths.Length)
                                    {
                                        UInt16 horizontalAdvanceWidth = hmtx.Widths[glyphIndex];

                                        if (horizontalAdvanceWidth > 0)
                                        {
                                            if (horizontalAdvanceWidth < glyphWidth)
                                            {
                                                // Centres nothing and stretches nothing; it only
                                                // offsets by the full difference. For example, a
                                                // requested width of 600 and an advance of 500 with
                                                // ResolveStream 1000 give TX = 100 / 1000 = 0.1.
                                                flipMatrix.TX = (glyphWidth - horizontalAdvanceWidth) / rootContainer.ResolveStream;
                                            }
                                            else
                                            {
                                                // For example, with ResolveStream 1000, a requested
                                                // width of 600 and an advance of 700, M11 becomes
                                                // 0.001 * 600 / 700, about 0.000857, while M22 stays
                                                // 0.001.
                                                flipMatrix.M11 = (flipMatrix.M11 * glyphWidth) / horizontalAdvanceWidth;
                                            }
                                        }
                                    }
                                }
                            }

                            // A positive contour count marks a simple glyph. Zero or negative
                            // counts are handled as composite.
                            if (contourCount > 0)
                            {
                                // Rewinds over the contour count just read. OrderMenuItem then
                                // seeks to the glyph's loca offset itself and reads the full
                                // header.
                                glyfTableDataStream.Seek(-sizeof(Int16), SeekOrigin.Current);
                                glyphPath.OpenTreeNode();

                                OrderMenuItem(glyfTableDataStream, gllocationOffsets, glyphIndex, glyph, null, glyphPath);
                            }
                            else
                            {
                                // A fresh set per top-level glyph tracks which component indexes
                                // are on the current recursion path.
                                HashSet<Int32> processedGlyphIndexes = new HashSet<Int32>();

                                QuoteSolution(glyfTableDataStream, gllocationOffsets, glyph, null, glyphPath, processedGlyphIndexes);
                            }

                            // The final scale is applied after all paths exist. Component matrices
                            // used during building therefore work in font units.
                            foreach (GraphicPath graphicPath in glyph.OpenNode)
                            {
                                graphicPath.NavigateRegistry(flipMatrix);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return glyph;
        }

        /// <summary>
        /// Decodes one simple glyph and, when ExtractDisk succeeds, adds the resulting path to the
        /// glyph. A non-null matrix comes only from a composite parent and is applied to the points
        /// before the path is built.
        /// </summary>
        private void OrderMenuItem(Stream glyfTableDataStream, UInt32[] loca, Int32 glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath graphicPath)
        {
            if (glyphIndex < 0 || glyphIndex >= loca.Length)
            {
                return;
            }

            UInt32 glyphDataOffset = loca[glyphIndex];
            UInt32 nextGlyphOffset = loca[glyphIndex + 1];

            if ((nextGlyphOffset - glyphDataOffset) <= sizeof(short) * 5) return;

            glyfTableDataStream.Seek(loca[glyphIndex], SeekOrigin.Begin);

            Int16 contourCount = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);

            // Zero or negative counts (composite data) and counts above 128 are rejected here
            // without drawing anything.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }
            else
            {

                Int16 xMin = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);
                Int16 yMin = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);
                Int16 xMax = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);
                Int16 yMax = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);

                PdfPoint[] boundingBoxPoints = { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

                int i = 0;

                UInt16[] endPointsOfContours = new UInt16[contourCount];

                for (i = 0; i < contourCount; i++)
                {
                    // Each entry is the index of the last point of that contour, in increasing
                    // order.
                    endPointsOfContours[i] = PdfNumberReader.ReadUShort(glyfTableDataStream, valueAsIpThread);
                }

                // skip instruction bytes
                UInt16 instructionLength = PdfNumberReader.ReadUShort(glyfTableDataStream, valueAsIpThread);
                // The hinting instructions are skipped by a relative seek of their byte length.
                // The flag array starts right after them.
                glyfTableDataStream.Seek(instructionLength, SeekOrigin.Current);

                // The point count follows from the last contour's end index. For example,
                // endpoints [3, 9] mean 10 points in two contours, 0-3 and 4-9.
                int totalPoints = endPointsOfContours[endPointsOfContours.Length - 1] + 1;

                // Stops when fewer bytes remain than there are points. At this stage a valid glyph
                // still holds at least its flag run and coordinates.
                if (glyfTableDataStream.Length - glyfTableDataStream.Position < totalPoints)
                {
                    return;
                }


                // Four extra slots are reserved for the bounding-box points appended after the
                // coordinates.
                PdfPoint[] glyphPoints = new PdfPoint[totalPoints + 4];
                Byte[] pointTypeIds = new Byte[totalPoints + 4];

                i = 0;

                while (i < totalPoints)
                {
                    Byte flag = (Byte)PdfNumberReader.ReadByte(glyfTableDataStream);
                    pointTypeIds[i] = flag;
                    glyphPoints[i] = new PdfPoint();

                    // Bit 0x08 means the next byte is a repeat count for the same flag. For
                    // example, flag 0x09 followed by 3 gives four points with flag 0x09, and the
                    // outer increment steps past the last of them.
                    if ((pointTypeIds[i] & 0x08) == 0x08)
                    {
                        Byte repeat = (Byte)PdfNumberReader.ReadByte(glyfTableDataStream);

                        while (repeat > 0)
                        {
                            i++;
                            if (i < totalPoints)
                            {
                                pointTypeIds[i] = flag;
                                glyphPoints[i] = new PdfPoint();
                            }

                            repeat--;
                        }
                    }

                    i++;
                }

                /* point coords */
                Int32 vx = 0;
                Int32 vy = 0;
                Int32 x = 0;
                Int32 y = 0;

                i = 0;

                // X deltas are read for every point before any Y delta, because the glyf data
                // stores all X values as one run and then all Y values.
                while (i < totalPoints)
                {
                    vx = 0;

                    // With bit 0x02 set, the delta is one unsigned byte, and bit 0x10 gives its
                    // sign. For example, byte 5 without 0x10 becomes -5.
                    if ((pointTypeIds[i] & 0x02) != 0)
                    {
                        vx = PdfNumberReader.ReadByte(glyfTableDataStream);

                        if ((pointTypeIds[i] & 0x10) == 0)
                        {
                            vx = -vx;
                        }
                    }
                    else
                    {
                        // With both bits clear a signed 16-bit delta follows. With only 0x10 set,
                        // no bytes are read and the delta stays 0, so the point repeats the
                        // previous X.
                        if ((pointTypeIds[i] & 0x10) == 0)
                        {
                            vx = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);
                        }
                    }

                    // Coordinates are cumulative. Deltas 10, -5 and 0 give X values 10, 5 and 5.
                    x = x + vx;
                    glyphPoints[i].X = x;
                    // Clearing 0x02 and 0x10 leaves bit 0x01 (on-curve) as the only value
                    // ExtractDisk's & 0x03 test can see from these bits.
                    pointTypeIds[i] = (Byte)(pointTypeIds[i] & ~0x12);

                    i++;
                }

                vx = 0;

                i = 0;

                while (i < totalPoints)
                {
                    vy = 0;

                    // Same scheme as X, using bit 0x04 for a one-byte delta and bit 0x20 for its
                    // sign or for repeat-previous.
                    if ((pointTypeIds[i] & 0x04) != 0)
                    {
                        vy = PdfNumberReader.ReadByte(glyfTableDataStream);

                        if ((pointTypeIds[i] & 0x20) == 0)
                        {
                            vy = -vy;
                        }
                    }
                    else
                    {
                        if ((pointTypeIds[i] & 0x20) == 0)
                        {
                            vy = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);
                        }
                    }

                    y = y + vy;
                    glyphPoints[i].Y = y;
                    pointTypeIds[i] = (Byte)(pointTypeIds[i] & ~0x12);

                    i++;
                }

                // The appended points lie past the last contour end index, so ExtractDisk never
                // draws them. They are still moved by the matrix below.
                Array.Copy(boundingBoxPoints, 0, glyphPoints, totalPoints, 4);
                totalPoints = totalPoints + 4;

                if (boundingBoxPoints[0].X != 0)
                {
                    Double horizontalBearingX = boundingBoxPoints[0].X;

                    i = 0;

                    while (i < totalPoints)
                    {
                        glyphPoints[i].X = glyphPoints[i].X - horizontalBearingX;
                        i++;
                    }
                }

                // Only composite components pass a matrix. A top-level simple glyph keeps raw font
                // units here.
                if (matrix != null)
                {
                    matrix.TransformPoints(glyphPoints);
                }

                // If ExtractDisk throws or returns false, this glyph adds no path, but the caller
                // carries on with later components.
                try
                {
                    if (ExtractDisk(endPointsOfContours, glyphPoints, pointTypeIds, graphicPath))
                    {
                        glyph.OpenNode.Add(graphicPath.TestOptions());
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reads a composite glyph's component records and draws each component with its own
        /// transform. Precondition: the stream is positioned just after the composite glyph's
        /// contour count.
        /// </summary>
        private void QuoteSolution(Stream glyfTableDataStream, UInt32[] loca, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath outputList, HashSet<Int32> processedGlyphIndexes)
        {
            OtfCompositeGlyph component = null;
            UInt16 componentFlags = 0x0000;

            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

            // The composite bounding box is read only to move past it, so the stream reaches the
            // first component record.
            Int16 xMin = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread); // xMin
            Int16 yMin = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread); // yMin
            Int16 xMax = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread); // xMax
            Int16 yMax = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread); // yMax

            // All records are read before any component is drawn. Drawing seeks the shared stream
            // elsewhere, and reading the next record afterwards would start at the wrong position.
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);

                componentFlags = PdfNumberReader.ReadUShort(glyfTableDataStream, valueAsIpThread);

                component.Flags = componentFlags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(glyfTableDataStream, valueAsIpThread);

                component.XScale = 1.0d;
                component.YScale = 1.0d;

                // Arguments are signed 16-bit words when bit 0x01 is set, and otherwise two single
                // bytes.
                if ((componentFlags & 0x01) == 0x01) // ARG_1_AND_2_ARE_WORDS
                {
                    component.Argument1 = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);
                    component.Argument2 = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);
                }
                else
                {
                    // The sbyte cast makes single-byte arguments signed. For example, 0xFB becomes
                    // -5.
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(glyfTableDataStream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(glyfTableDataStream);
                }

                if ((componentFlags & 0x08) == 0x08) // WE_HAVE_A_SCALE
                {
                    // Scale values are 2.14 fixed point, where 0x4000 means 1.0. One value sets
                    // both axes.
                    component.XScale = PdfNumberReader.ReadF2Dot14(glyfTableDataStream, valueAsIpThread);
                    component.YScale = component.XScale;
                }
                else if ((componentFlags & 0x40) == 0x40) // WE_HAVE_AN_X_AND_Y_SCALE
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(glyfTableDataStream, valueAsIpThread);
                    component.YScale = PdfNumberReader.ReadF2Dot14(glyfTableDataStream, valueAsIpThread);
                }
                else if ((componentFlags & 0x80) == 0x80 || componentFlags == 0x110F) // WE_HAVE_A_TWO_BY_TWO
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(glyfTableDataStream, valueAsIpThread);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(glyfTableDataStream, valueAsIpThread);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(glyfTableDataStream, valueAsIpThread);
                    component.YScale = PdfNumberReader.ReadF2Dot14(glyfTableDataStream, valueAsIpThread);
                }
            }
            while ((componentFlags & 0x20) != 0); // MORE_COMPONENTS


            double m11 = 1;
            double m12 = 0;

            double m21 = 0;
            double m22 = 1;

            double odx = 0;
            double ody = 0;

            int component_glyph_index = 0;

            foreach (OtfCompositeGlyph subComponent in components)
            {
                component = subComponent;
                m11 = 1; m12 = 0; m21 = 0; m22 = 1; odx = 0; ody = 0;

                component_glyph_index = component.GlyphIndex;

                // m11, m12, m21, m22 and the offsets are reset for each component, so a component
                // whose flags set none of them uses the identity.
                if ((component.Flags & 0x02) == 0x02) // ARGS_ARE_XY_VALUES
                {
                    odx = component.Argument1;
                    ody = component.Argument2;
                }

                if ((component.Flags & 0x08) == 0x08 ||  // WE_HAVE_A_SCALE
                    (component.Flags & 0x40) == 0x40) // WE_HAVE_AN_X_AND_Y_SCALE
                {
                    m11 = component.XScale;
                    m22 = component.YScale;
                }

                // A two-by-two record takes Argument1 and Argument2 as offsets whether or not bit
                // 0x02 is set, and fills all four matrix entries.
                if ((component.Flags & 0x80) == 0x80 || component.Flags == 0x110F) // WE_HAVE_A_TWO_BY_TWO
                {
                    odx = component.Argument1; // dx
                    ody = component.Argument2; // dy

                    m11 = component.XScale;
                    m12 = component.Scale01;
                    m21 = component.Scale10;
                    m22 = component.YScale;
                }


                // For example, a component with scale 0.5 and offsets (100, 0) gets the matrix
                // (0.5, 0, 0, 0.5, 100, 0).
                PdfMatrix subGlyphMatrix = new PdfMatrix(m11, m12, m21, m22, odx, ody);

                if (matrix != null)
                {
                    // Combining with the parent's matrix makes transforms accumulate through
                    // nested composites.
                    subGlyphMatrix.Multiply(matrix);
                }

                if (component_glyph_index >= 0 && component_glyph_index < loca.Length)
                {
                    // A component index already on the current recursion path is skipped, so a
                    // composite that refers back to an ancestor component cannot recurse
                    // endlessly. The top-level glyph itself is not in the set.
                    if (!processedGlyphIndexes.Contains(component_glyph_index))
                    {
                        processedGlyphIndexes.Add(component_glyph_index);

                        UInt32 glyphDataOffset = loca[component_glyph_index];
                        UInt32 nextGlyphOffset = loca[component_glyph_index + 1];

                        // Same 10-byte header test as in NavigateMenuItem, written as an addition.
                        if (nextGlyphOffset > (glyphDataOffset + sizeof(short) * 5))
                        {
                            if ((UInt64)loca[component_glyph_index] < (UInt64)(glyfTableDataStream.Length))
                            {
                                glyfTableDataStream.Seek(loca[component_glyph_index], SeekOrigin.Begin);
                                Int16 number_of_contours = PdfNumberReader.ReadShort(glyfTableDataStream, valueAsIpThread);

                                if (number_of_contours > 0)
                                {
                                    glyfTableDataStream.Seek(-sizeof(Int16), SeekOrigin.Current);
                                    outputList.OpenTreeNode();

                                    OrderMenuItem(glyfTableDataStream, loca, component_glyph_index, glyph, subGlyphMatrix, outputList);
                                }
                                else
                                {
                                    // The stream is right after this component's contour count,
                                    // which is the position QuoteSolution expects.
                                    QuoteSolution(glyfTableDataStream, loca, glyph, subGlyphMatrix, outputList, processedGlyphIndexes);
                                }
                            }
                        }

                        // Removing the index after the call lets the same component appear again
                        // in a sibling branch, for example an accent used twice.
                        processedGlyphIndexes.Remove(component_glyph_index);
                    }
                }
            }
        }

        /// <summary>
        /// Converts decoded TrueType contours into path calls. On-curve points become EditFunction
        /// lines, runs of off-curve points become SplitXmlFile segments with implied midpoints, and
        /// flag pairs of type 0x02 become NavigateDrive curves. A false return leaves the calls
        /// already made on the path, and callers then do not add it.
        /// </summary>
        private Boolean ExtractDisk(UInt16[] endPointsOfContours, PdfPoint[] glyphPoints, Byte[] pointTypeIds, ExtensibleGraphicPath path)
        {
            Int32 beginPointIndex = 0;
            Int32 controlPointIndex = 0;

            Int32 pointIndex;

            Double x, y, vx1 = 0, vy1 = 0, vx2, vy2, c_x = 0, c_y = 0;
            Byte type;
            Boolean added;

            for (Int32 cp = 0; cp < endPointsOfContours.Length; cp++)
            {
                added = true;
                pointIndex = endPointsOfContours[cp];
                // beginPointIndex is the first point and pointIndex the last point of contour cp.
                // The contour closes from last back to first.
                vx1 = glyphPoints[beginPointIndex].X;
                vy1 = glyphPoints[beginPointIndex].Y;

                vx2 = glyphPoints[pointIndex].X;
                vy2 = glyphPoints[pointIndex].Y;

                x = vx1;
                y = vy1;

                type = (Byte)(pointTypeIds[beginPointIndex] & 0x03);

                // A contour may not start on a type 0x02 point, so the whole glyph is rejected.
                if (type == 0x02)
                {
                    return false;
                }
                else if (type == 0x00)
                {
                    // For an off-curve first point and an on-curve last point, drawing starts at
                    // the last point, and that point is dropped from the walk.
                    if ((pointTypeIds[pointIndex] & 0x03) == 0x01)
                    {
                        x = vx2;
                        y = vy2;

                        pointIndex = pointIndex - 1;
                    }
                    else
                    {
                        // When both ends are off-curve, drawing starts at their midpoint. For
                        // example, (10, 0) and (0, 10) give a start of (5, 5).
                        x = ((vx1 + vx2) / 2);
                        y = ((vy1 + vy2) / 2);

                        vx2 = x;
                        vy2 = y;
                    }

                    // Stepping back one lets the loop's pre-increment revisit the off-curve first
                    // point as a control point.
                    beginPointIndex = beginPointIndex - 1;

                }

                // x and y keep the contour's start point, which the closing segments below return
                // to.
                path.SplitTeltanex(x, y);

                while (beginPointIndex < pointIndex)
                {
                    beginPointIndex = beginPointIndex + 1;

                    type = (byte)(pointTypeIds[beginPointIndex] & 0x03);

                    if (type == 0x01)
                    {
                        path.EditFunction(glyphPoints[beginPointIndex].X, glyphPoints[beginPointIndex].Y);
                    }
                    else if (type == 0x00)
                    {
                        // Walks consecutive off-curve points. Each pair is joined through the
                        // midpoint between them, and the run ends at the next on-curve point.
                        Boolean added2 = false;

                        vx1 = glyphPoints[beginPointIndex].X;
                        vy1 = glyphPoints[beginPointIndex].Y;

                        while (beginPointIndex < pointIndex)
                        {
                            beginPointIndex = beginPointIndex + 1;

                            type = (byte)(pointTypeIds[beginPointIndex] & 0x03);

                            vx2 = glyphPoints[beginPointIndex].X;
                            vy2 = glyphPoints[beginPointIndex].Y;

                            if (type == 0x01)  // is 1
                            {
                                path.SplitXmlFile(vx1, vy1, vx2, vy2);

                                added2 = true;
                                break;
                            }
                            else if (type == 0x00)
                            {
                                // For example, controls (0, 0) and (10, 20) give the implied
                                // on-curve point (5, 10). The curve goes to it, and (10, 20)
                                // becomes the next control.
                                c_x = (vx1 + vx2) / 2;
                                c_y = (vy1 + vy2) / 2;

                                path.SplitXmlFile(vx1, vy1, c_x, c_y);

                                vx1 = vx2;
                                vy1 = vy2;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // An off-curve run that reaches the contour end closes with a curve back
                        // to the start point. added is cleared so no extra closing line is drawn.
                        if (!added2)
                        {
                            path.SplitXmlFile(vx1, vy1, x, y);

                            added = false;
                            break;
                        }

                        continue;
                    }
                    else
                    {
                        // A type 0x02 point must be followed by a second one inside the contour,
                        // because the two give the control points of a NavigateDrive curve.
                        if (beginPointIndex + 1 > pointIndex || (pointTypeIds[beginPointIndex + 1] & 0x03) != 0x02)
                        {
                            return false;
                        }

                        beginPointIndex = beginPointIndex + 2;

                        vx1 = glyphPoints[beginPointIndex - 2].X;
                        vy1 = glyphPoints[beginPointIndex - 2].Y;

                        vx2 = glyphPoints[beginPointIndex - 1].X;
                        vy2 = glyphPoints[beginPointIndex - 1].Y;

                        if (beginPointIndex <= pointIndex)
                        {
                            double vx = glyphPoints[beginPointIndex].X;
                            double vy = glyphPoints[beginPointIndex].Y;

                            path.NavigateDrive(vx1, vy1, vx2, vy2, vx, vy);
                        }
                        else
                        {
                            // If the curve's end point would fall past the contour end, the curve
                            // ends at the contour start instead and closes the contour.
                            path.NavigateDrive(vx1, vy1, vx2, vy2, x, y);

                            added = false;
                            break;
                        }
                    }
                }

                // Contours that ended on a line or on an interior curve close with a straight line
                // back to the start point.
                if (added)
                {
                    path.EditFunction(x, y);
                }

                // Resetting from the endpoint array is needed because pointIndex may have been
                // decremented, and beginPointIndex may have stopped before the end.
                beginPointIndex = endPointsOfContours[cp] + 1;
            }

            // EnableMenu and SortContext are called once, after all contours have been drawn.
            path.EnableMenu();
            path.SortContext();

            return true;
        }

        #endregion
    }
}

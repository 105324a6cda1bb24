/*
 * Decodes TrueType-style glyph outline data from a font stream into path commands on an
 * ExtensibleGraphicPath. The DWord array holds per-glyph offsets, and a glyph's data length is the
 * difference between its offset and the next one. FindVector reads composite glyphs: it collects
 * every component record, then builds each component's transform, combined with the parent matrix,
 * and either hands simple components to SortImage or recurses into nested composites. SortImage
 * decodes flags and delta-coded coordinates into absolute points and transforms them;
 * OpenAssistant then traces the contours, and each successful outline is added to the
 * GlyphDefinition.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

using DWord = System.UInt32;

namespace SeldaZo
{
    internal class FormService
    {
        /// <summary>
        /// 32-byte scratch buffer handed to PdfNumberReader for multi-byte reads; every read in
        /// this class reuses it instead of allocating.
        /// </summary>
        private byte[] generator;
        private PartitionStack currentManager;

        internal FormService(PartitionStack generator)
        {
            this.currentManager = generator;
            this.generator = new byte[32];
        }

        private void SortImage(Stream generator, DWord[] currentManager, int parentAddress, GlyphDefinition syncObjectLength, PdfMatrix childName, ExtensibleGraphicPath keywordsHandle)
        {
            // An index outside the offset array adds no outline.
            if ((parentAddress < 0) || (parentAddress >= currentManager.Length))
            {
                return;
            }

            DWord offset = currentManager[parentAddress];
            // Entries of ten bytes or fewer are skipped, since that only covers the two-byte
            // contour count and the four two-byte bounding-box values.
            if (currentManager[parentAddress + 1] - offset <= 10)
            {
                return;
            }

            var returnValue = generator.Seek(currentManager[parentAddress], SeekOrigin.Begin);
            short nContours = PdfNumberReader.ReadShort(generator, this.generator);

            // Only 1 to 128 contours are decoded here; non-positive counts are handled by
            // FindVector instead.
            if ((nContours <= 0) || (nContours > 128))
            {
                return;
            }

            // The bounding box is read only to move the stream on to the contour end-point array.
            var xMin = PdfNumberReader.ReadShort(generator, this.generator);
            var yMin = PdfNumberReader.ReadShort(generator, this.generator);
            var xMax = PdfNumberReader.ReadShort(generator, this.generator);
            var yMax = PdfNumberReader.ReadShort(generator, this.generator);

            PdfPoint[] plotHandle = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int returnFndA = 0;
            var generatorPath = new ushort[nContours];
            for (returnFndA = 0; returnFndA < nContours; returnFndA++)
            {
                generatorPath[returnFndA] = PdfNumberReader.ReadUShort(generator, this.generator);
            }

            // Instructions are skipped by seeking past their length. The point count is the last
            // contour's end index plus one: end indices 3 and 9 give 10 points.
            int nInstructions = PdfNumberReader.ReadUShort(generator, this.generator);
            generator.Seek(nInstructions, SeekOrigin.Current);
            int count = generatorPath[generatorPath.Length - 1] + 1;

            // This only rejects a stream with less than one byte left per point, because the full
            // size of the flags and coordinates is not known yet.
            if (generator.Length - generator.Position < count)
            {
                return;
            }

            // Both arrays have four spare slots for the points appended after decoding.
            var reserveController = new PdfPoint[count + 4];
            var vectorTree = new byte[count + 4];

            for (returnFndA = 0; returnFndA < count; returnFndA++)
            {
                byte currImage = (byte)PdfNumberReader.ReadByte(generator);
                vectorTree[returnFndA] = currImage;
                reserveController[returnFndA] = new PdfPoint();
                // Flag bit 0x08 means the next byte is a repeat count: flag 0x09 followed by 2
                // gives this point and the next two the flag 0x09. Repeats that run past count are
                // read but dropped.
                if ((vectorTree[returnFndA] & 0x08) == 0x08)
                {
                    for (byte repeat = (byte)PdfNumberReader.ReadByte(generator); repeat > 0; repeat--)
                    {
                        returnFndA++;
                        if (returnFndA < count)
                        {
                            vectorTree[returnFndA] = currImage;
                            reserveController[returnFndA] = new PdfPoint();
                        }
                    }
                }
            }

            int currentX = 0;
            int xPlot = 0;

            for (returnFndA = 0; returnFndA < count; returnFndA++)
            {
                currentX = 0;
                // Bit 0x02 selects a one-byte delta whose sign comes from bit 0x10 (set means
                // positive). Without 0x02, a set 0x10 means a zero delta and a clear one means a
                // signed 16-bit delta follows. Deltas +10, then byte 3 with 0x10 clear, then a
                // zero delta give x values 10, 7, 7.
                if ((vectorTree[returnFndA] & 0x02) != 0)
                {
                    currentX = PdfNumberReader.ReadByte(generator);
                    if ((vectorTree[returnFndA] & 0x10) == 0)
                    {
                        currentX = -currentX;
                    }
                }
                else if ((vectorTree[returnFndA] & 0x10) == 0)
                {
                    currentX = PdfNumberReader.ReadShort(generator, this.generator);
                }

                xPlot += currentX;
                reserveController[returnFndA].X = xPlot;

                // Clearing bits 0x02 and 0x10 leaves only bit 0x01 in the low two bits, so
                // OpenAssistant's flags & 0x03 test sees 0 or 1 for these points.
                vectorTree[returnFndA] = (byte)(vectorTree[returnFndA] & ~0x12);
            }

            currentX = 0;
            xPlot = 0;
            // Y deltas follow all the X data and use bits 0x04 (one-byte delta) and 0x20 (sign, or
            // zero delta) in the same way.
            for (returnFndA = 0; returnFndA < count; returnFndA++)
            {
                currentX = 0;
                if ((vectorTree[returnFndA] & 0x04) != 0)
                {
                    currentX = PdfNumberReader.ReadByte(generator);
                    if ((vectorTree[returnFndA] & 0x20) == 0)
                    {
                        currentX = -currentX;
                    }
                }
                else if ((vectorTree[returnFndA] & 0x20) == 0)
                {
                    currentX = PdfNumberReader.ReadShort(generator, this.generator);
                }

                xPlot += currentX;
                reserveController[returnFndA].Y = xPlot;

                vectorTree[returnFndA] = (byte)(vectorTree[returnFndA] & ~0x12);
            }

            // The four extra points are appended after the outline points, so they go through the
            // same offset and transform.
            System.Array.Copy(plotHandle, 0, reserveController, count, 4);
            count += 4;

            if (plotHandle[0].X != 0)
            {
                double dx = plotHandle[0].X;
                for (returnFndA = 0; returnFndA < count; returnFndA++)
                {
                    reserveController[returnFndA].X = reserveController[returnFndA].X - dx;
                }
            }

            // With a null matrix the points stay in font units.
            if (childName != null)
            {
                childName.TransformPoints(reserveController);
            }

            try
            {
                // The path is added only when OpenAssistant finishes every contour. Any exception
                // while tracing is discarded, and this outline is then left out.
                if (this.OpenAssistant(generatorPath, reserveController, vectorTree, keywordsHandle))
                {
                    syncObjectLength.ShowStub.Add(keywordsHandle.CleanPath());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects the stream to sit just after a composite glyph's contour count, which is why it
        /// starts with the bounding box. keywordsHandle holds the glyph indices on the current
        /// recursion path. An index is added before descending and removed afterwards, so one glyph
        /// can appear in several components, but a glyph that refers back to itself or to an
        /// ancestor is not followed.
        /// </summary>
        private void FindVector(Stream generator, DWord[] currentManager, GlyphDefinition parentAddress, PdfMatrix syncObjectLength, ExtensibleGraphicPath childName, HashSet<int> keywordsHandle)
        {
            const ushort ARG_1_AND_2_ARE_WORDS = 0x0001;
            const ushort WE_HAVE_A_SCALE = 0x0008;
            const ushort MORE_COMPONENTS = 0x0020;
            const ushort WE_HAVE_AN_X_AND_Y_SCALE = 0x0040;
            const ushort WE_HAVE_A_TWO_BY_TWO = 0x0080;

            var currChars = new List<OtfCompositeGlyph>();
            short xMin = PdfNumberReader.ReadShort(generator, this.generator);
            short yMin = PdfNumberReader.ReadShort(generator, this.generator);
            short xMax = PdfNumberReader.ReadShort(generator, this.generator);
            short yMax = PdfNumberReader.ReadShort(generator, this.generator);

            OtfCompositeGlyph currGlyph = null;

            ushort currGlyphFlags;

            // Component records are read until one lacks MORE_COMPONENTS; each record starts with
            // its flags and a glyph index.
            do
            {
                currGlyph = new OtfCompositeGlyph();
                currChars.Add(currGlyph);
                currGlyphFlags = PdfNumberReader.ReadUShort(generator, this.generator);
                currGlyph.Flags = currGlyphFlags;
                currGlyph.GlyphIndex = PdfNumberReader.ReadUShort(generator, this.generator);

                currGlyph.XScale = 1.0;
                currGlyph.YScale = 1.0;

                // Bit 0x0001 selects two signed 16-bit arguments; otherwise each argument is one
                // signed byte, so byte 0xF6 gives -10.
                if ((currGlyphFlags & ARG_1_AND_2_ARE_WORDS) == 1)
                {
                    currGlyph.Argument1 = PdfNumberReader.ReadShort(generator, this.generator);
                    currGlyph.Argument2 = PdfNumberReader.ReadShort(generator, this.generator);
                }
                else
                {
                    currGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(generator);
                    currGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(generator);
                }

                // Scales are 2.14 fixed-point values: one value for both axes, two for separate
                // axes, or four for a full 2x2 matrix. The exact flag value 0x110F is also read as
                // a 2x2 matrix.
                if ((currGlyphFlags & WE_HAVE_A_SCALE) == 8)
                {
                    currGlyph.XScale = PdfNumberReader.ReadF2Dot14(generator, this.generator);
                    currGlyph.YScale = currGlyph.XScale;
                }
                else if ((currGlyphFlags & WE_HAVE_AN_X_AND_Y_SCALE) == 0x0040)
                {
                    currGlyph.XScale = PdfNumberReader.ReadF2Dot14(generator, this.generator);
                    currGlyph.YScale = PdfNumberReader.ReadF2Dot14(generator, this.generator);
                }
                else if ((currGlyphFlags & WE_HAVE_A_TWO_BY_TWO) == WE_HAVE_A_TWO_BY_TWO || currGlyphFlags == 0x110F)
                {
                    currGlyph.XScale = PdfNumberReader.ReadF2Dot14(generator, this.generator);
                    currGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(generator, this.generator);
                    currGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(generator, this.generator);
                    currGlyph.YScale = PdfNumberReader.ReadF2Dot14(generator, this.generator);
                }
            }
            while ((currGlyphFlags & MORE_COMPONENTS) != 0);

            // The transform values are reset for each component, so a component without its own
            // scale or offset uses the identity scale and a zero offset.
            double xScale = 1.0;
            double scale01 = 0;
            double scale10 = 0;
            double yScale = 1.0;
            double tx = 0;
            double ty = 0;
            int i;
            int glyphIndex;

            for (i = 0;
                i < currChars.Count;
                i++)
            {
                var item = currChars[i];
                currGlyph = item;
                glyphIndex = currGlyph.GlyphIndex;

                xScale = 1.0;
                scale01 = 0;
                scale10 = 0;
                yScale = 1.0;
                tx = 0;
                ty = 0;

                // Flag 0x0002 means the arguments are x/y offsets, not point numbers. Without it,
                // the offset stays zero.
                if ((currGlyph.Flags & 0x0002) == 0x0002)
                {
                    tx = currGlyph.Argument1;
                    ty = currGlyph.Argument2;
                }

                // A component with one scale or separate axis scales keeps zero shear terms.
                if ((currGlyph.Flags & 0x0008) == 0x0008 || (currGlyph.Flags & 0x0040) == 0x0040)
                {
                    xScale = currGlyph.XScale;
                    yScale = currGlyph.YScale;
                }

                // A 2x2 component takes all four matrix terms, and its arguments become the
                // offsets even without flag 0x0002.
                if ((currGlyph.Flags & 0x0080) == 0x0080 || currGlyph.Flags == 0x110F)
                {
                    tx = currGlyph.Argument1;
                    ty = currGlyph.Argument2;
                    xScale = currGlyph.XScale;
                    scale01 = currGlyph.Scale01;
                    scale10 = currGlyph.Scale10;
                    yScale = currGlyph.YScale;
                }

                // The component's matrix is combined with the matrix passed in, so nested
                // composites build up their transforms level by level.
                PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, tx, ty);
                if (syncObjectLength != null)
                {
                    matrix.Multiply(syncObjectLength);
                }

                if (glyphIndex >= 0 && glyphIndex < currentManager.Length && !keywordsHandle.Contains(glyphIndex))
                {
                    keywordsHandle.Add(glyphIndex);

                    var offsetToLocaTableEntry = currentManager[glyphIndex];

                    // This uses the same more-than-ten-byte length test as SortImage, plus a check
                    // that the offset lies inside the stream.
                    if (currentManager[glyphIndex + 1] > (offsetToLocaTableEntry + 10))
                    {
                        ulong sOff = offsetToLocaTableEntry;
                        if (sOff < (ulong)generator.Length)
                        {
                            var seekResult = generator.Seek(currentManager[glyphIndex], SeekOrigin.Begin);
                            short numberOfContours = PdfNumberReader.ReadShort(generator, this.generator);

                            if (numberOfContours > 0)
                            {
                                var seekResult2 = generator.Seek(-2, SeekOrigin.Current);
                                // ResolveProject is called on the path before each simple
                                // component. SortImage seeks to the glyph's offset itself.
                                childName.ResolveProject();

                                this.SortImage(generator, currentManager, glyphIndex, parentAddress, matrix, childName);
                            }
                            else
                            {
                                // A zero or negative contour count is treated as another
                                // composite. The stream is already past the contour count, as
                                // FindVector expects.
                                this.FindVector(generator, currentManager, parentAddress, matrix, childName, keywordsHandle);
                            }
                        }
                    }

                    keywordsHandle.Remove(glyphIndex);
                }
            }
        }

        /// <summary>
        /// Traces decoded points into path calls one contour at a time: generator holds each
        /// contour's last point index, and h walks from the contour's first point. In flags &amp;
        /// 0x03, 1 marks an on-curve point, 0 a point drawn through EditSolution, and 2 one of a
        /// pair drawn through RebuildActivity. Returns false at the first flag that breaks these
        /// rules, leaving the calls already made on the path.
        /// </summary>
        private bool OpenAssistant(ushort[] generator, PdfPoint[] currentManager, byte[] parentAddress, ExtensibleGraphicPath syncObjectLength)
        {
            int h = 0;
            for (int i = 0; i < generator.Length; ++i)
            {
                bool res = true;
                int nLastPointInCnt = generator[i];
                double x0 = currentManager[h].X;
                double y0 = currentManager[h].Y;
                double x1 = currentManager[nLastPointInCnt].X;
                double y1 = currentManager[nLastPointInCnt].Y;
                double x2 = x0;
                double y2 = y0;
                byte bOnCurveFlags = (byte)(parentAddress[h] & 0x03);
                if (bOnCurveFlags == 2)
                {
                    // error
                    return false;
                }

                // When the first point is not on-curve, the start becomes the last point if that
                // one is on-curve, and the contour shrinks by one. Otherwise the start is the
                // midpoint of the first and last points: first (0,0) and last (10,0) give (5,0). h
                // steps back so the loop below revisits the first point.
                if (bOnCurveFlags == 0)
                {
                    if ((parentAddress[nLastPointInCnt] & 0x03) == 1)
                    {
                        x0 = x1;
                        y0 = y1;
                        --nLastPointInCnt;
                    }
                    else
                    {
                        x0 = (x0 + x1) / 2;
                        y0 = (y0 + y1) / 2;
                        x1 = x0;
                        y1 = y0;
                    }

                    --h;
                }

                syncObjectLength.HideWindow(x0, y0);

                while (h < nLastPointInCnt)
                {
                    ++h;
                    bOnCurveFlags = (byte)(parentAddress[h] & 0x03);

                    if (bOnCurveFlags == 1)
                    {
                        syncObjectLength.ClosePage(currentManager[h].X, currentManager[h].Y);
                        continue;
                    }

                    // In a run of flag-0 points, the midpoint of each neighbouring pair becomes
                    // the end of a call. For example, (0,0) and (10,0) followed by on-curve
                    // (10,10) give one call ending at (5,0) and one ending at (10,10).
                    if (bOnCurveFlags == 0)
                    {
                        bool bFlag = false;
                        x2 = currentManager[h].X;
                        y2 = currentManager[h].Y;
                        while (h < nLastPointInCnt)
                        {
                            ++h;
                            bOnCurveFlags = (byte)(parentAddress[h] & 0x03);

                            double tx = currentManager[h].X;
                            double ty = currentManager[h].Y;

                            if (bOnCurveFlags == 1)
                            {
                                syncObjectLength.EditSolution(x2, y2, tx, ty);
                                bFlag = true;
                                break;
                            }

                            if (bOnCurveFlags != 0)
                            {
                                // error
                                return false;
                            }

                            double bcx = (x2 + tx) / 2;
                            double bcy = (y2 + ty) / 2;

                            syncObjectLength.EditSolution(x2, y2, bcx, bcy);

                            x2 = tx;
                            y2 = ty;
                        }

                        if (bFlag)
                        {
                            continue;
                        }

                        // A contour that ends inside a flag-0 run closes with a call back to the
                        // start point, and res false skips the closing line after the loop.
                        syncObjectLength.EditSolution(x2, y2, x0, y0);
                        res = false;

                        break;
                    }

                    // A point flagged 2 must be followed by another point flagged 2. The pair
                    // feeds RebuildActivity, with the next point as the end, or with the start
                    // point when the contour runs out.
                    if ((h + 1) > nLastPointInCnt || ((parentAddress[h + 1] & 0x03) != 2))
                    {
                        // error
                        return false;
                    }

                    h += 2;
                    double x3 = currentManager[h - 2].X;
                    double y3 = currentManager[h - 2].Y;
                    double x4 = currentManager[h - 1].X;
                    double y4 = currentManager[h - 1].Y;

                    if (h <= nLastPointInCnt)
                    {
                        double x = currentManager[h].X;
                        double y = currentManager[h].Y;
                        syncObjectLength.RebuildActivity(x3, y3, x4, y4, x, y);
                        continue;
                    }

                    syncObjectLength.RebuildActivity(x3, y3, x4, y4, x0, y0);
                    res = false;
                    break;
                }

                if (res)
                {
                    syncObjectLength.ClosePage(x0, y0);
                }

                // The next contour always starts right after this one's last point, whatever the
                // start adjustment did to h.
                h = generator[i] + 1;
            }

            // RegisterSymbol and HideSolution run once, after all contours.
            syncObjectLength.RegisterSymbol();
            syncObjectLength.HideSolution();
            return true;
        }
    }
}

/*
 * Turns TrueType glyph outline data into path commands for a GlyphDefinition. The stream holds the
 * glyph data, and the uint array holds each glyph's start offset, with entry i+1 marking where
 * glyph i ends. ChangeOutline reads a composite glyph's component records. For each component it
 * either hands a simple glyph to CleanFunction or recurses into itself, carrying an accumulated
 * PdfMatrix. CleanFunction decodes contour end points, flags and delta-coded coordinates and
 * transforms the points, and then QuoteXmlFile walks each contour, feeding start, on-curve and
 * control points to the ExtensibleGraphicPath. The scratch buffer and the composite depth counter
 * are instance state shared by all these calls.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace SeldaZo
{
    /// <summary>
    /// Created fresh for each outline request by RegistryEventArgs.InsertVector, so compositeDepth
    /// starts at zero for every glyph.
    /// </summary>
    internal class BuilderDictionary
    {
        /// <summary>
        /// Caps nested composite recursion in ChangeOutline; a component that would go deeper than
        /// 32 levels is skipped rather than read.
        /// </summary>
        private const int MaxCompositeDepth = 32;

        /// <summary>
        /// Scratch buffer handed to every PdfNumberReader multi-byte read in this class; the
        /// constructor allocates 32 bytes for it.
        /// </summary>
        private byte[] lastPropStore;
        private RegistryEventArgs userDataSet;
        /// <summary>
        /// Current nesting level of ChangeOutline; it is raised before each recursive call and
        /// restored in a finally block, so an exception inside a nested component cannot leave it
        /// raised.
        /// </summary>
        private int compositeDepth;

        /// <summary>
        /// Keeps the font object that created this builder and allocates the scratch buffer used by
        /// all reads below.
        /// </summary>
        internal BuilderDictionary(RegistryEventArgs lastPropStore)
        {
            userDataSet = lastPropStore;
            this.lastPropStore = new byte[32];
        }

        /// <summary>
        /// Decodes one simple glyph, where nextFilter is its index into the offset array, and
        /// appends its outline to generatorID when contour building succeeds. Every failing check
        /// returns silently and adds nothing. The optional matrix places the points for a composite
        /// component; null leaves them in font units.
        /// </summary>
        private void CleanFunction(Stream lastPropStore, uint[] userDataSet, int nextFilter, GlyphDefinition generatorID, PdfMatrix variableLength, ExtensibleGraphicPath previousLog)
        {
            // Needs both this glyph's entry and the next one, because the next offset marks where
            // this glyph ends.
            if (nextFilter < 0 || nextFilter + 1 >= userDataSet.Length)
            {
                return;
            }

            uint off = userDataSet[nextFilter];

            // Ten bytes are the contour count plus the four bounding-box shorts, so a span of 10
            // or less holds no contour data and produces no outline.
            if ((userDataSet[nextFilter + 1] - off) <= 10)
            {
                // empty
                return;
            }

            long seek_result = lastPropStore.Seek(userDataSet[nextFilter], SeekOrigin.Begin);
            // After the seek the stream sits at the glyph start, so the first short is the contour
            // count.
            short numberOfContours = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);

            // Zero or negative counts are not decoded here, since composites go through
            // ChangeOutline; counts above 128 are refused as well.
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }

            // These four reads only advance past the 8-byte bounding box; the values are not used
            // afterwards.
            short xMin = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
            PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
            PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
            short xMax = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);

            // Four extra points that are appended after the outline's own points and transformed
            // along with them.
            PdfPoint[] points = {new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()};

            int n = 0;
            // Each entry is the index of the last point of one contour, in increasing order.
            ushort[] end_pts_of_contours = new ushort[numberOfContours];

            for (n = 0; n < numberOfContours; n++)
            {
                end_pts_of_contours[n] = PdfNumberReader.ReadUShort(lastPropStore, this.lastPropStore);
            }

            // The hinting instructions are skipped using their length prefix and are never
            // interpreted.
            int instructionLength = PdfNumberReader.ReadUShort(lastPropStore, this.lastPropStore);
            lastPropStore.Seek(instructionLength, SeekOrigin.Current);
            // Example: end points {3, 7} mean two contours of 4 points each, 8 points in all.
            int numPoints = end_pts_of_contours[end_pts_of_contours.Length - 1] + 1;

            // Rough size check: at least one byte per point must remain, otherwise the glyph is
            // dropped before the arrays are allocated.
            if (lastPropStore.Length - lastPropStore.Position < numPoints)
            {
                return;
            }

            // Four slots more than the outline needs, to hold the appended points.
            PdfPoint[] vertices = new PdfPoint[numPoints + 4];
            byte[] flags = new byte[numPoints + 4];

            for (n = 0; n < numPoints; n++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(lastPropStore);
                flags[n] = flag;
                vertices[n] = new PdfPoint();

                // Bit 3 means the next byte is a repeat count: flag 0x09 followed by 3 gives this
                // point and the next three the flag 0x09. Copies past the last point are counted
                // but not stored.
                if ((flags[n] & (1 << 3)) == (1 << 3))
                {
                    byte repeat = (byte)PdfNumberReader.ReadByte(lastPropStore);

                    while (repeat > 0)
                    {
                        n++;

                        if (n < numPoints)
                        {
                            flags[n] = flag;
                            vertices[n] = new PdfPoint();
                        }

                        repeat--;
                    }
                }
            }

            int coordinate = 0;
            int prev_coordinate = 0;

            // All X coordinates come first, as deltas added to a running total: deltas 10 and -3
            // give X values 10 and 7.
            for (n = 0; n < numPoints; n++)
            {
                coordinate = 0;

                // Bit 1 means a one-byte magnitude whose sign comes from bit 4 (set is positive).
                // With bit 1 clear, bit 4 set means no change and bit 4 clear means a signed
                // 16-bit delta.
                if ((flags[n] & (1 << 1)) != 0)
                {
                    coordinate = PdfNumberReader.ReadByte(lastPropStore);

                    if ((flags[n] & (1 << 4)) == 0)
                    {
                        coordinate = -coordinate;
                    }
                }
                else if ((flags[n] & (1 << 4)) == 0)
                {
                    coordinate = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
                }

                prev_coordinate += coordinate;
                vertices[n].X = prev_coordinate;
                // Clearing bits 1 and 4 leaves only the on-curve bit in the low two bits, which
                // QuoteXmlFile masks with 0x3.
                flags[n] = (byte)(flags[n] & ~((1 << 1) | (1 << 4)));
            }

            coordinate = 0;
            prev_coordinate = 0;

            // Y coordinates follow all X coordinates and use bits 2 and 5 in the same way that
            // bits 1 and 4 are used for X.
            for (n = 0; n < numPoints; n++)
            {
                coordinate = 0;

                if ((flags[n] & (1 << 2)) != 0)
                {
                    coordinate = PdfNumberReader.ReadByte(lastPropStore);

                    if ((flags[n] & (1 << 5)) == 0)
                    {
                        coordinate = -coordinate;
                    }
                }
                else if ((flags[n] & (1 << 5)) == 0)
                {
                    coordinate = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
                }

                prev_coordinate += coordinate;
                vertices[n].Y = prev_coordinate;
                flags[n] = (byte)(flags[n] & ~((1 << 1) | (1 << 4)));
            }

            // The four extra points go after the real ones, and numPoints now counts them, so the
            // shift and transform below reach them too.
            System.Array.Copy(points, 0, vertices, numPoints, 4);
            numPoints += 4;

            // When the first extra point has a nonzero X, every point is moved left by that
            // amount, the extra points included.
            if (points[0].X != 0)
            {
                double shift = points[0].X;

                for (n = 0; n < numPoints; n++)
                {
                    vertices[n].X = vertices[n].X - shift;
                }
            }

            // A matrix is passed only for composite components; it scales and offsets all points
            // in place before contour building.
            if (variableLength != null)
            {
                variableLength.TransformPoints(vertices);
            }

            // Any exception while building contours is discarded, and the glyph then keeps no
            // outline from this call.
            try
            {
                // Only a true result adds the path's UncheckDisk value to the glyph's
                // ExtractEditor collection, so a glyph with a rejected flag pattern contributes
                // nothing.
                if (QuoteXmlFile(end_pts_of_contours, vertices, flags, previousLog))
                {
                    generatorID.ExtractEditor.Add(previousLog.UncheckDisk());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads one composite glyph, starting just after its contour count, so the caller must
        /// already have consumed those two bytes. All component records are read first. Then each
        /// component's transform is built and combined with the incoming matrix, and the referenced
        /// glyph is drawn or recursed into. Every simple component appends its own outline to the
        /// same GlyphDefinition.
        /// </summary>
        private void ChangeOutline(Stream lastPropStore, uint[] userDataSet, GlyphDefinition nextFilter, PdfMatrix generatorID, ExtensibleGraphicPath variableLength)
        {
            OtfCompositeGlyph otfCompositeGlyph = null;
            ushort flags = 0;

            List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();

            // The composite's bounding box is read only to reach the first component record.
            short xMin = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
            short yMin = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
            short xMax = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
            short yMax = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);

            // Each record is read in full before bit 5 is tested; that bit marks that another
            // component follows, and the loop ends at the first record without it.
            do
            {
                otfCompositeGlyph = new OtfCompositeGlyph();
                list.Add(otfCompositeGlyph);
                flags = PdfNumberReader.ReadUShort(lastPropStore, this.lastPropStore);
                otfCompositeGlyph.Flags = flags;
                otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(lastPropStore, this.lastPropStore);
                otfCompositeGlyph.XScale = 1;
                otfCompositeGlyph.YScale = 1;

                // Bit 0 selects two signed 16-bit arguments; otherwise each argument is a single
                // byte taken as signed.
                if ((flags & (1 << 0)) == (1 << 0))
                {
                    otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
                    otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);
                }
                else
                {
                    otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(lastPropStore);
                    otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(lastPropStore);
                }

                // Only one scale form is read: bit 3 gives a single uniform factor, bit 6 separate
                // X and Y factors, and bit 7 (or flags exactly 0x110F) a full 2x2 set, each as a
                // 2.14 fixed-point number. With none of them, both scales stay 1.
                if ((flags & (1 << 3)) == (1 << 3))
                {
                    otfCompositeGlyph.XScale = otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(lastPropStore, this.lastPropStore);
                }
                else if ((flags & (1 << 6)) == (1 << 6))
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(lastPropStore, this.lastPropStore);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(lastPropStore, this.lastPropStore);
                }
                else if ((flags & (1 << 7)) == (1 << 7) || flags == 0x110F)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(lastPropStore, this.lastPropStore);
                    otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(lastPropStore, this.lastPropStore);
                    otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(lastPropStore, this.lastPropStore);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(lastPropStore, this.lastPropStore);
                }
            }
            while((flags & (1 << 5)) != 0);

            double xScale = 1.0;
            double scale01 = 0;
            double scale10 = 0;
            double yScale = 1;
            double xOffset = 0;
            double yOffset = 0;

            // Offset and scale start from no offset and identity for each component.
            for(int n = 0; n < list.Count; n++)
            {
                otfCompositeGlyph = list[n];
                xScale = 1.0;
                scale01 = 0;
                scale10 = 0;
                yScale = 1;
                xOffset = 0;
                yOffset = 0;
                int glyphIndex = otfCompositeGlyph.GlyphIndex;

                // The arguments become an offset only when bit 1 is set; otherwise the offset
                // stays zero and the arguments are ignored.
                if((otfCompositeGlyph.Flags&(1<<1)) == (1<<1))
                {
                    xOffset = otfCompositeGlyph.Argument1;
                    yOffset = otfCompositeGlyph.Argument2;
                }

                if ((otfCompositeGlyph.Flags & (1 << 3)) == (1 << 3) ||
                    (otfCompositeGlyph.Flags & (1 << 6)) == (1 << 6))
                {
                    xScale = otfCompositeGlyph.XScale;
                    yScale = otfCompositeGlyph.YScale;
                }

                // This branch overrides the two above: the arguments are used as the offset
                // whether or not bit 1 is set, together with all four matrix entries.
                if ((otfCompositeGlyph.Flags & (1 << 7)) == (1 << 7) ||
                    otfCompositeGlyph.Flags == 0x110F)
                {
                    xOffset = otfCompositeGlyph.Argument1;
                    yOffset = otfCompositeGlyph.Argument2;
                    xScale = otfCompositeGlyph.XScale;
                    scale01 = otfCompositeGlyph.Scale01;
                    scale10 = otfCompositeGlyph.Scale10;
                    yScale = otfCompositeGlyph.YScale;
                }

                // Example: uniform scale 0.5 and arguments (100, -20) with bit 1 set give the
                // matrix (0.5, 0, 0, 0.5, 100, -20).
                PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, xOffset, yOffset);

                // Combining with the matrix passed in makes the transforms of nested composite
                // levels accumulate; null means this is the outermost level.
                if (generatorID != null)
                {
                    matrix.Multiply(generatorID);
                }

                // A component is skipped if its index falls outside the offset array, if its span
                // is 10 bytes or less, or if its offset lies past the end of the stream.
                if (glyphIndex >= 0 && glyphIndex + 1 < userDataSet.Length)
                {
                    uint off = userDataSet[glyphIndex];
                    
                    if (userDataSet[glyphIndex + 1] > off + 10)
                    {
                        if (off < lastPropStore.Length)
                        {
                            long seek_result = lastPropStore.Seek(userDataSet[glyphIndex], SeekOrigin.Begin);
                            short numberOfContours = PdfNumberReader.ReadShort(lastPropStore, this.lastPropStore);

                            // A positive count marks a simple glyph, and ChangeTreeNode is called
                            // on the path before each one is decoded. Zero or negative counts are
                            // treated as another composite.
                            if (numberOfContours > 0)
                            {
                                lastPropStore.Seek(-2, SeekOrigin.Current);
                                variableLength.ChangeTreeNode();
                                CleanFunction(lastPropStore, userDataSet, glyphIndex, nextFilter, matrix, variableLength);
                            }
                            else if (compositeDepth < MaxCompositeDepth)
                            {
                                compositeDepth++;

                                try
                                {
                                    // The stream now sits after the nested glyph's contour count,
                                    // which is the position this method expects on entry.
                                    ChangeOutline(lastPropStore, userDataSet, nextFilter, matrix, variableLength);
                                }
                                finally
                                {
                                    compositeDepth--;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks every contour of a decoded simple glyph and issues path calls on generatorID.
        /// lastPropStore holds the contour end indexes, userDataSet the points and nextFilter the
        /// flags, of which only the low two bits are read. Inside a contour, 1 is an on-curve
        /// point, 0 a single control point, and 2 or 3 starts a two-control segment. Returns false
        /// on a pattern it cannot place, leaving the path partly built, and true after
        /// SelectOptions and DisablePage finish it.
        /// </summary>
        private bool QuoteXmlFile(ushort[] lastPropStore, PdfPoint[] userDataSet, byte[] nextFilter, ExtensibleGraphicPath generatorID)
        {
            int n = 0;
            int last;
            byte flags, flags1;
            double x, y, next_x, next_y, x_mid, y_mid, first_x, first_y;
            bool open = true;

            // On entry to each pass, n holds the index of the contour's first point.
            for(int countour_no = 0; countour_no < lastPropStore.Length; countour_no++)
            {
                open = true;
                last = lastPropStore[countour_no];
                x = userDataSet[n].X;
                y = userDataSet[n].Y;
                next_x = userDataSet[last].X;
                next_y = userDataSet[last].Y;

                first_x = x;
                first_y = y;
                // The contour's start point (x, y) is chosen here, and an unclosed contour returns
                // to it at the end.
                flags = (byte)(nextFilter[n] & 0x3);

                // A start point flagged 2 cannot open a contour, so the whole glyph is rejected.
                if (flags == 2)
                {
                    return false;
                }

                // An off-curve first point needs an on-curve start. If the last point is on-curve,
                // that point is used and last is decremented so the loop does not revisit it.
                // Otherwise the start is the midpoint of the first and last points, e.g. (0,0) and
                // (10,0) give (5,0).
                if (flags == 0)
                {
                    flags1 = (byte)(nextFilter[last] & 0x3);

                    if (flags1 == 1)
                    {
                        x = next_x;
                        y = next_y;
                        last--;
                    }
                    else
                    {
                        x = (x + next_x) * 0.5;
                        y = (y + next_y) * 0.5;
                        next_x = x;
                        next_y = y;
                    }

                    // Stepping n back makes the loop's first increment land on the first point
                    // again, so that point is processed as a control point.
                    n--;
                }

                // The start point goes to ReduceBookmark before any segment of this contour.
                generatorID.ReduceBookmark(x, y);

                while (n < last)
                {
                    n++;
                    flags = (byte)(nextFilter[n] & 0x3);

                    // An on-curve point is passed on its own to ClearDirectory.
                    if (flags == 1)
                    {
                        generatorID.ClearDirectory(userDataSet[n].X, userDataSet[n].Y);
                    }
                    else if (flags == 0)
                    {
                        // A run of control points: each pair of consecutive controls has an
                        // implied on-curve point at their midpoint. Each control therefore goes to
                        // SplitNode together with either the next on-curve point or that midpoint.
                        bool not_off = false;

                        first_x = userDataSet[n].X;
                        first_y = userDataSet[n].Y;

                        while (n < last)
                        {
                            n++;
                            flags = (byte)(nextFilter[n] & 0x3);
                            x_mid = userDataSet[n].X;
                            y_mid = userDataSet[n].Y;

                            // An on-curve point ends the run, and not_off tells the outer loop to
                            // carry on from it.
                            if (flags == 1)
                            {
                                generatorID.SplitNode(first_x, first_y, x_mid, y_mid);
                                not_off = true;
                                break;
                            }
                            else if (flags == 0)
                            {
                                next_x = (first_x + x_mid) * 0.5;
                                next_y = (first_y + y_mid) * 0.5;
                                generatorID.SplitNode(first_x, first_y, next_x, next_y);
                                first_x = x_mid;
                                first_y = y_mid;
                                continue;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (not_off)
                        {
                            continue;
                        }

                        // The run reached the contour's last point without an on-curve point, so
                        // the final control is joined back to the start point and the contour
                        // counts as closed.
                        generatorID.SplitNode(first_x, first_y, x, y);
                        open = false;
                        break;
                    }
                    else
                    {
                        // A two-control segment needs the following point to carry low bits 2 as
                        // well; otherwise the glyph is rejected.
                        if (n + 1 > last || (nextFilter[n + 1] & 0x3) != 2)
                        {
                            return false;
                        }

                        n += 2;

                        double controlX = userDataSet[n - 2].X;
                        double controlY = userDataSet[n - 2].Y;
                        double next_cx = userDataSet[n - 1].X;
                        double nextCy = userDataSet[n - 1].Y;

                        // The point after the two controls is the end point while it is still
                        // inside the contour; past the end, the segment closes back to the start
                        // point.
                        if (n <= last)
                        {
                            double nextX = userDataSet[n].X;
                            double nextY = userDataSet[n].Y;
                            generatorID.DeleteCommand(controlX, controlY, next_cx, nextCy, nextX, nextY);
                        }
                        else
                        {
                            generatorID.DeleteCommand(controlX, controlY, next_cx, nextCy, x, y);
                            open = false;
                            break;
                        }
                    }
                }

                // A contour not closed by a curve gets a final ClearDirectory back to its start
                // point.
                if (open)
                {
                    generatorID.ClearDirectory(x, y);
                }

                // n is reset from the end-point table because both n and last may have been moved
                // while choosing the start point.
                n = lastPropStore[countour_no] + 1;
            }

            generatorID.SelectOptions();
            generatorID.DisablePage();
            return true;
        }
    }
}

/*
 * Turns one glyph's outline data from the font tables into path objects for rendering. ListMemory
 * looks up the glyph's byte range through the offsets table and reads its contour count, then
 * hands off to AddSimpleGlyph or AddCompositeGlyph. AddCompositeGlyph reads every component record
 * first and then calls back into the same two methods for each component, passing down an
 * accumulated matrix. AddSimpleGlyph decodes points and flags, and BuildContours feeds them to the
 * shared ExtensibleGraphicPath builder. Each finished simple outline is added to the
 * GlyphDefinition, and ListMemory then applies a final scaling matrix to every collected path.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Services;
using MivaFen;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Parses glyph outlines for one MethodStack font. Its scratch buffer and recursion set are
    /// reused across calls, so the parse methods share state through its fields.
    /// </summary>
    internal class EmulatorList
    {
        /// <summary>
        /// Identifier passed to GetFontTable; the returned table is used as OtfLocaTable, whose
        /// Offsets give each glyph's start in the glyph data.
        /// </summary>
        const int GLYPHS_TABLE_LOCA = 1819239265;
        /// <summary>
        /// Identifier passed to GetFontTable; the returned table is used as OtfGlyfTable, whose
        /// TableData holds the raw outlines.
        /// </summary>
        const int GLYPHS_TABLE_GLYF = 1735162214;
        /// <summary>
        /// Simple glyphs claiming more contours than this are skipped before any array is sized
        /// from the header.
        /// </summary>
        const int MAX_NUMBER_OF_CONTOURS = 128;

        /// <summary>
        /// Per-point flag bits: the short-vector bits select a one-byte delta, and the is-same bits
        /// give its sign or mean "no delta" when no short vector is present.
        /// </summary>
        const int X_SHORT_VECTOR_MASK = 2;
        const int Y_SHORT_VECTOR_MASK = 4;
        const int REPEAT_FLAGS_MASK = 8;
        const int X_IS_SAME_MASK = 16;
        const int Y_IS_SAME_MASK = 32;

        /// <summary>
        /// BuildContours reads only these low two bits of each point flag to classify a point.
        /// </summary>
        const int POINT_TYPE_MASK = 3;
        const int OFF_CURVE_POINT = 0;
        const int ON_CURVE_POINT = 1;
        const int CUBIC_CONTROL_POINT = 2;

        /// <summary>
        /// Component flag bits read from each composite record; they choose argument width, offset
        /// use and which scale fields follow.
        /// </summary>
        const int ARG_1_AND_2_ARE_WORDS_FLAG = 1;
        const int ARGS_ARE_XY_VALUES_FLAG = 2;
        const int WE_HAVE_A_SCALE_FLAG = 8;
        const int WE_HAVE_AN_X_AND_Y_SCALE_FLAG = 64;
        const int WE_HAVE_A_TWO_BY_TWO_FLAG = 128;
        /// <summary>
        /// A whole flags value that is compared for equality and, like the two-by-two bit, makes
        /// the parser read four scale values.
        /// </summary>
        const int FIXED_FLAGS = 4367;

        /// <summary>
        /// Scratch bytes handed to every PdfNumberReader call, so no buffer is allocated per
        /// number.
        /// </summary>
        byte[] shortBuffer;
        /// <summary>
        /// Supplies the font tables through ChangePane and the divisor CleanSymbol used to scale
        /// outline units.
        /// </summary>
        MethodStack pdfFont;
        /// <summary>
        /// Glyph indices on the current composite nesting chain; it is used to skip a component
        /// that refers back to one of its own ancestors.
        /// </summary>
        HashSet<int> compositePath;

        internal EmulatorList(MethodStack font)
        {
            this.pdfFont = font;
            this.shortBuffer = new byte[32];
            this.compositePath = new HashSet<int>();
        }

        /// <summary>
        /// Returns the paths for glyph index. On a bad index, an empty entry or any exception, it
        /// returns whatever paths were built so far, possibly none. When renderWithMetrics is false
        /// and width is positive, the glyph is fitted to width using its horizontal advance.
        /// </summary>
        internal GlyphDefinition ListMemory(int index, bool renderWithMetrics, double width, ExtensibleGraphicPath cache)
        {
            var glyphDefinition = new GlyphDefinition();

            try
            {
                var font = this.pdfFont.ChangePane;
                var locaTable = font.GetFontTable(GLYPHS_TABLE_LOCA);
                var loca = locaTable as OtfLocaTable;
                var loca_offsets = loca.Offsets;

                var glyfTable = font.GetFontTable(GLYPHS_TABLE_GLYF);
                var glyf = glyfTable as OtfGlyfTable;
                var glyphs_stream = new MemoryStream(glyf.TableData);

                // The upper bound is Length - 1 because each glyph's length is the difference to
                // the next offset.
                if (index >= 0 && loca_offsets != null && index < (loca_offsets.Length - 1))
                {
                    uint offset = loca_offsets[index];
                    uint nextOffset = loca_offsets[index + 1];

                    // Ten bytes or fewer means only the contour count and bounding box, so there
                    // is no outline to draw.
                    if (nextOffset - offset > 10 && offset < (ulong)glyphs_stream.Length)
                    {
                        long seekResult = glyphs_stream.Seek(loca_offsets[index], SeekOrigin.Begin);
                        short numberOfContours = PdfNumberReader.ReadShort(glyphs_stream, this.shortBuffer);

                        // Outline units are divided by CleanSymbol; for example, with 1000, a
                        // coordinate of 500 becomes 0.5.
                        var scale = 1.0 / this.pdfFont.CleanSymbol;
                        var matrix = new PdfMatrix(scale, 0, 0, 1.0 / this.pdfFont.CleanSymbol, 0, 0);
                        if (renderWithMetrics == false)
                        {
                            if (width > 0)
                            {
                                var hmtx = font.HmtxTable;
                                if (hmtx != null && index < hmtx.Widths.Length)
                                {
                                    int glyphWidth = hmtx.Widths[index];
                                    if (glyphWidth > 0)
                                    {
                                        // A narrower glyph is shifted right by the unused width,
                                        // for example (600 - 500) / 1000 = 0.1. A wider glyph is
                                        // squeezed horizontally instead, for example M11 = 0.001 *
                                        // 400 / 500 = 0.0008.
                                        if (glyphWidth < width)
                                        {
                                            matrix.TX = (width - glyphWidth) / this.pdfFont.CleanSymbol;
                                        }
                                        else
                                        {
                                            matrix.M11 = matrix.M11 * width / glyphWidth;
                                        }
                                    }
                                }
                            }
                        }

                        if (numberOfContours > 0)
                        {
                            // AddSimpleGlyph seeks to the offset itself and rereads the count; the
                            // step back keeps the stream at the glyph start.
                            glyphs_stream.Seek(-2, SeekOrigin.Current);
                            cache.QuoteDrive();

                            this.AddSimpleGlyph(glyphs_stream, loca_offsets, index, glyphDefinition, null, cache);
                        }
                        else
                        {
                            // The recursion set is reset for each top-level glyph and seeded with
                            // it, so a component naming this glyph is not expanded. The stream is
                            // left just after the contour count, which is where AddCompositeGlyph
                            // expects to start reading.
                            this.compositePath.Clear();
                            this.compositePath.Add(index);
                            this.AddCompositeGlyph(glyphs_stream, loca_offsets, glyphDefinition, null, cache);
                        }

                        // The scale and fit matrix is applied last, after any component matrices
                        // were applied while parsing.
                        for (int i = 0; i < glyphDefinition.ListMemory.Count; ++i)
                        {
                            var graphicPath = glyphDefinition.ListMemory[i];
                            graphicPath.ProcessCommand(matrix);
                        }
                    }
                }

            }
            catch
            {
            }
            return glyphDefinition;
        }

        /// <summary>
        /// Decodes one simple glyph from its offset and appends one finished path to
        /// glyphDefinition. Any rejected header leaves glyphDefinition unchanged. The matrix may be
        /// null, meaning no extra transform.
        /// </summary>
        void AddSimpleGlyph(Stream stream, uint[] offsets, int index, GlyphDefinition glyphDefinition, PdfMatrix matrix, ExtensibleGraphicPath builder)
        {
            if (index < 0 || index >= offsets.Length)
            {
                return;
            }

            uint offset = offsets[index];
            uint nextOffset = offsets[index + 1];

            if (nextOffset - offset <= 10)
            {
                return;
            }

            // Reads in table order: contour count, bounding box, contour end indices, instruction
            // length and bytes, flags, X deltas, then Y deltas.
            stream.Seek(offsets[index], SeekOrigin.Begin);
            short numberOfContours = PdfNumberReader.ReadShort(stream, this.shortBuffer);

            if (numberOfContours <= 0 || numberOfContours > MAX_NUMBER_OF_CONTOURS)
            {
                return;
            }

            var minX = PdfNumberReader.ReadShort(stream, this.shortBuffer);
            var minY = PdfNumberReader.ReadShort(stream, this.shortBuffer);
            var maxX = PdfNumberReader.ReadShort(stream, this.shortBuffer);
            var maxY = PdfNumberReader.ReadShort(stream, this.shortBuffer);

            // Four extra points are appended after the real ones; only the first is consulted, as
            // a horizontal shift.
            var constraints = new PdfPoint[]
            {
                new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()
            };

            int i = 0;
            var endPoints = new ushort[numberOfContours];
            for (i = 0; i < numberOfContours; ++i)
            {
                endPoints[i] = PdfNumberReader.ReadUShort(stream, this.shortBuffer);
            }

            int instructionsLength = PdfNumberReader.ReadUShort(stream, this.shortBuffer);
            var newPosition = stream.Seek(instructionsLength, SeekOrigin.Current); //skip intructions

            // The last contour's end index is the highest point index, so adding 1 gives the point
            // count. For example, ends {3, 7} give 8 points.
            var numberOfPoints = endPoints[endPoints.Length - 1] + 1;

            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // truncated data and the glyph is dropped.
            if ((stream.Length - stream.Position) < numberOfPoints)
            {
                return;
            }

            var points = new PdfPoint[numberOfPoints + 4];
            var flags = new byte[numberOfPoints + 4];

            for (i = 0; i < numberOfPoints; ++i)
            {
                var flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[i] = flag;
                points[i] = new PdfPoint();

                // A repeat count copies this flag to the following points. The inner ++i together
                // with the loop's own ++i skips past them; for example, a count of 2 fills i, i+1
                // and i+2. Repeats running past the last point are consumed but not stored.
                if ((flags[i] & REPEAT_FLAGS_MASK) == REPEAT_FLAGS_MASK)
                {
                    var repeats = (byte)PdfNumberReader.ReadByte(stream);
                    while (repeats > 0)
                    {
                        ++i;
                        if (i < numberOfPoints)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }

                        --repeats;
                    }
                }
            }

            int nextXvalue = 0;
            int xvalue = 0;

            for (i = 0; i < numberOfPoints; ++i)
            {
                nextXvalue = 0;
                // A short vector is an unsigned byte that is positive only when the is-same bit is
                // set. Without a short vector, the is-same bit means a delta of 0; otherwise a
                // signed 16-bit delta follows. Coordinates are running sums; for example, deltas
                // 10 and -3 give X values 10 and 7.
                if ((flags[i] & X_SHORT_VECTOR_MASK) != 0)
                {
                    nextXvalue = PdfNumberReader.ReadByte(stream);

                    if ((flags[i] & X_IS_SAME_MASK) == 0)
                    {
                        nextXvalue = 0 - nextXvalue;
                    }
                }
                else if ((flags[i] & X_IS_SAME_MASK) == 0)
                {
                    nextXvalue = PdfNumberReader.ReadShort(stream, this.shortBuffer);
                }

                xvalue += nextXvalue;
                points[i].X = xvalue;

                // The X short-vector bit has the value 2, which lies inside POINT_TYPE_MASK.
                // Clearing it keeps BuildContours from reading it as the cubic type.
                flags[i] = (byte)(flags[i] & ~(X_SHORT_VECTOR_MASK | X_IS_SAME_MASK));
            }

            int nextYvalue = 0;
            int yvalue = 0;

            for (i = 0; i < numberOfPoints; ++i)
            {
                nextYvalue = 0;

                if ((flags[i] & Y_SHORT_VECTOR_MASK) != 0)
                {
                    nextYvalue = PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & Y_IS_SAME_MASK) == 0)
                    {
                        nextYvalue = 0 - nextYvalue;
                    }
                }
                else if ((flags[i] & Y_IS_SAME_MASK) == 0)
                {
                    nextYvalue = PdfNumberReader.ReadShort(stream, this.shortBuffer);
                }

                yvalue += nextYvalue;
                points[i].Y = yvalue;

                flags[i] = (byte)(flags[i] & ~(X_SHORT_VECTOR_MASK | X_IS_SAME_MASK));
            }

            // Appends the four extra points so the shift and the matrix treat them like outline
            // points.
            Array.Copy(constraints, 0, points, numberOfPoints, 4);
            numberOfPoints += 4;

            if (constraints[0].X != 0)
            {
                double dx = constraints[0].X;
                for (i = 0; i < numberOfPoints; ++i)
                {
                    points[i].X -= dx;
                }
            }

            // transform
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }

            try
            {
                // A false result, or an exception while building, means nothing from this glyph is
                // added.
                if (this.BuildContours(endPoints, points, flags, builder))
                {
                    glyphDefinition.ListMemory.Add(builder.ViewDomain());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads every component record of a composite glyph before expanding any of them. This
        /// order matters because expanding a component seeks the shared stream elsewhere. The
        /// stream must be positioned just after the contour count.
        /// </summary>
        void AddCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyphDefinition, PdfMatrix parentMatrix, ExtensibleGraphicPath builder)
        {
            OtfCompositeGlyph cg = null;
            ushort flags = 0;
            var ranges = new List<OtfCompositeGlyph>();

            // The bounding box is read only to advance past it.
            var xMin = PdfNumberReader.ReadShort(stream, this.shortBuffer);
            var yMin = PdfNumberReader.ReadShort(stream, this.shortBuffer);
            var xMax = PdfNumberReader.ReadShort(stream, this.shortBuffer);
            var yMax = PdfNumberReader.ReadShort(stream, this.shortBuffer);

            do
            {
                cg = new OtfCompositeGlyph();
                ranges.Add(cg);
                // Records are read while bit 0x20 of the component flags is set. The record with
                // that bit clear is the last one.
                flags = PdfNumberReader.ReadUShort(stream, this.shortBuffer);
                cg.Flags = flags;
                cg.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.shortBuffer);
                cg.XScale = 1;
                cg.YScale = 1;

                // Arguments are two signed 16-bit values or two signed bytes; the sbyte cast keeps
                // negative byte offsets negative.
                if ((flags & ARG_1_AND_2_ARE_WORDS_FLAG) == ARG_1_AND_2_ARE_WORDS_FLAG)
                {
                    cg.Argument1 = PdfNumberReader.ReadShort(stream, this.shortBuffer);
                    cg.Argument2 = PdfNumberReader.ReadShort(stream, this.shortBuffer);
                }
                else
                {
                    cg.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    cg.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                if ((flags & WE_HAVE_A_SCALE_FLAG) == WE_HAVE_A_SCALE_FLAG)
                {
                    cg.XScale = PdfNumberReader.ReadF2Dot14(stream, this.shortBuffer);
                    cg.YScale = cg.XScale;
                }
                else if ((flags & WE_HAVE_AN_X_AND_Y_SCALE_FLAG) == WE_HAVE_AN_X_AND_Y_SCALE_FLAG)
                {
                    cg.XScale = PdfNumberReader.ReadF2Dot14(stream, this.shortBuffer);
                    cg.YScale = PdfNumberReader.ReadF2Dot14(stream, this.shortBuffer);
                }
                else
                {
                    // Four scale values are read when the two-by-two bit is set or the flags equal
                    // FIXED_FLAGS. Any other combination keeps the default 1, 1.
                    if ((flags & WE_HAVE_A_TWO_BY_TWO_FLAG) == WE_HAVE_A_TWO_BY_TWO_FLAG || flags == FIXED_FLAGS)
                    {
                        cg.XScale = PdfNumberReader.ReadF2Dot14(stream, this.shortBuffer);
                        cg.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.shortBuffer);
                        cg.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.shortBuffer);
                        cg.YScale = PdfNumberReader.ReadF2Dot14(stream, this.shortBuffer);
                    }
                }
            }
            while ((flags & 0x20) != 0);

            // These are reset for each component, so a component without its own offset or scale
            // uses the identity values.
            double xScale = 1;
            double scale01 = 0;
            double scale10 = 0;
            double yScale = 1;
            double dx = 0;
            double dy = 0;

            for (int gi = 0; gi < ranges.Count; ++gi)
            {
                cg = ranges[gi];
                xScale = 1;
                scale01 = 0;
                scale10 = 0;
                yScale = 1;
                dx = 0;
                dy = 0;
                var glyphIndex = cg.GlyphIndex;
                // Arguments become an offset only when the XY-values bit is set; otherwise the
                // offset stays 0.
                if ((cg.Flags & ARGS_ARE_XY_VALUES_FLAG) == ARGS_ARE_XY_VALUES_FLAG)
                {
                    dx = cg.Argument1;
                    dy = cg.Argument2;
                }

                if ((cg.Flags & WE_HAVE_A_SCALE_FLAG) == WE_HAVE_A_SCALE_FLAG ||
                    (cg.Flags & WE_HAVE_AN_X_AND_Y_SCALE_FLAG) == WE_HAVE_AN_X_AND_Y_SCALE_FLAG)
                {
                    xScale = cg.XScale;
                    yScale = cg.YScale;
                }

                if ((cg.Flags & WE_HAVE_A_TWO_BY_TWO_FLAG) == WE_HAVE_A_TWO_BY_TWO_FLAG ||
                    cg.Flags == FIXED_FLAGS)
                {
                    dx = cg.Argument1;
                    dy = cg.Argument2;
                    xScale = cg.XScale;
                    scale01 = cg.Scale01;
                    scale10 = cg.Scale10;
                    yScale = cg.YScale;
                }

                // Builds the component's own transform. If there is a parent, it is combined
                // through Multiply so that nested components carry every enclosing transform.
                var matrix = new PdfMatrix(xScale, scale01, scale10, yScale, dx, dy);
                if (parentMatrix != null)
                {
                    matrix.Multiply(parentMatrix);
                }

                // offsets[glyphIndex + 1] is read just below, so the entry after glyphIndex must
                // also exist.
                if (glyphIndex >= 0 && glyphIndex < offsets.Length)
                {
                    // add glyphs
                    var offset = offsets[glyphIndex];
                    var nextOffset = offsets[glyphIndex + 1];

                    if (nextOffset > (offset + 10) && offset < (ulong)stream.Length)
                    {
                        long seekResult = stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

                        var numberOfContoursInner = PdfNumberReader.ReadShort(stream, this.shortBuffer);

                        // Simple components are rewound to their start. Composite components are
                        // expanded only if they are not already on the nesting chain, and are
                        // removed again afterwards so that sibling components may reuse them.
                        if (numberOfContoursInner > 0)
                        {
                            stream.Seek(-2, SeekOrigin.Current);
                            builder.QuoteDrive();

                            this.AddSimpleGlyph(stream, offsets, glyphIndex, glyphDefinition, matrix, builder);
                        }
                        else if (this.compositePath.Add(glyphIndex))
                        {
                            this.AddCompositeGlyph(stream, offsets, glyphDefinition, matrix, builder);
                            this.compositePath.Remove(glyphIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Emits each contour through the builder and returns false on a point sequence it cannot
        /// interpret. Point types are 0 for off-curve quadratic, 1 for on-curve and 2 for cubic
        /// control. lastIndex walks the points of each contour in order.
        /// </summary>
        bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] pointFlags, ExtensibleGraphicPath extensibleGraphicPath)
        {
            double x, y, xtmp, ytmp, x1, x2, y1, y2, dx, dy;

            int lastIndex = 0;
            int prevIndex = 0;

            bool isDone = true;

            int i, index;
            byte flags;

            for (i = 0; i < endPoints.Length; ++i)
            {
                isDone = true;
                index = endPoints[i];

                xtmp = points[lastIndex].X;
                ytmp = points[lastIndex].Y;

                x = points[index].X;

                y = points[index].Y;

                x1 = xtmp;
                y1 = ytmp;

                // The contour's first point decides where drawing starts, and a cubic control
                // point there is rejected.
                flags = (byte)(pointFlags[lastIndex] & POINT_TYPE_MASK);
                if (flags == CUBIC_CONTROL_POINT)
                {
                    return false;
                }

                // If the first point is off-curve, the start moves to the last point when that
                // point is on-curve, and the end shrinks by one. Otherwise it moves to the
                // midpoint of the first and last points. Decrementing lastIndex makes the walk
                // below revisit the first point.
                if (flags == OFF_CURVE_POINT) // off curve
                {
                    if ((pointFlags[index] & POINT_TYPE_MASK) == ON_CURVE_POINT) // on curve
                    {
                        xtmp = x;
                        ytmp = y;
                        index--;
                    }
                    else
                    {
                        xtmp = (xtmp + x) / 2;
                        ytmp = (ytmp + y) / 2;

                        x = xtmp;
                        y = ytmp;
                    }

                    lastIndex--;
                }

                // The start point is passed to ExtractStream, and every segment of this contour
                // continues from it.
                extensibleGraphicPath.ExtractStream(xtmp, ytmp);

                while (lastIndex < index)
                {

                    lastIndex++;
                    flags = (byte)(pointFlags[lastIndex] & POINT_TYPE_MASK);
                    // On-curve points are passed singly to RebuildProject.
                    if (flags == ON_CURVE_POINT)
                    {
                        extensibleGraphicPath.RebuildProject(points[lastIndex].X, points[lastIndex].Y);
                    }
                    else
                    {
                        if (flags == OFF_CURVE_POINT)
                        {
                            // A run of off-curve points is split at implied midpoints. For
                            // example, with on A, off B, off C, on D, the calls are LoadMenu(B,
                            // mid(B, C)) and then LoadMenu(C, D).
                            bool continueOuterLoop = false;
                            double xNext, yNext, xCenter, yCenter;
                            x1 = points[lastIndex].X;
                            y1 = points[lastIndex].Y;

                            while (lastIndex < index)
                            {
                                lastIndex++;
                                flags = (byte)(pointFlags[lastIndex] & POINT_TYPE_MASK);
                                xNext = points[lastIndex].X;
                                yNext = points[lastIndex].Y;

                                if (flags == ON_CURVE_POINT)
                                {
                                    extensibleGraphicPath.LoadMenu(x1, y1, xNext, yNext);

                                    continueOuterLoop = true;

                                    break;
                                }

                                if (flags != OFF_CURVE_POINT)
                                {
                                    return false;
                                }

                                xCenter = (x1 + xNext) / 2;
                                yCenter = (y1 + yNext) / 2;

                                extensibleGraphicPath.LoadMenu(x1, y1, xCenter, yCenter);

                                x1 = xNext;
                                y1 = yNext;
                            }

                            // The run ended on an on-curve point, so the walk resumes with the
                            // next point.
                            if (continueOuterLoop)
                            {
                                continue;
                            }

                            // The contour ended while still off-curve, so the last curve closes
                            // back to the start. isDone then suppresses the closing
                            // RebuildProject.
                            extensibleGraphicPath.LoadMenu(x1, y1, xtmp, ytmp);

                            isDone = false;

                            break;
                        }

                        // Any other type must be followed by a type-2 point within the contour;
                        // the pair is used as the two cubic control points.
                        if (lastIndex + 1 > index || (pointFlags[lastIndex + 1] & POINT_TYPE_MASK) != CUBIC_CONTROL_POINT)
                        {
                            return false;
                        }

                        lastIndex = lastIndex + 2;
                        x1 = points[lastIndex - 2].X;
                        y1 = points[lastIndex - 2].Y;

                        x2 = points[lastIndex - 1].X;
                        y2 = points[lastIndex - 1].Y;

                        // The third point ends the cubic if it lies in this contour; otherwise the
                        // curve ends at the contour start, which also closes it.
                        if (lastIndex <= index)
                        {
                            dx = points[lastIndex].X;
                            dy = points[lastIndex].Y;
                            extensibleGraphicPath.SaveCommand(x1, y1, x2, y2, dx, dy);
                        }
                        else
                        {
                            extensibleGraphicPath.SaveCommand(x1, y1, x2, y2, xtmp, ytmp);
                            isDone = false;
                            break;
                        }
                    }
                }

                // A contour that did not end in a closing curve gets a final RebuildProject back
                // to its start.
                if (isDone)
                {
                    extensibleGraphicPath.RebuildProject(xtmp, ytmp);
                }

                // The next contour starts just after this one's end index, whatever lastIndex was
                // moved to above.
                lastIndex = endPoints[i] + 1;
            }

            // These two calls come only after every contour has been emitted without an early
            // false return.
            extensibleGraphicPath.UpdateFile();
            extensibleGraphicPath.ChangeContext();

            return true;
        }
    }
}

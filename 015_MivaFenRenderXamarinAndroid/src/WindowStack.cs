/*
 * Reads a glyph outline from the font's 'loca' and 'glyf' tables and replays it as calls on an
 * ExtensibleGraphicPath, collecting the finished paths in a GlyphDefinition. AddImage finds the
 * glyph's bytes, builds a font matrix and passes control to RenderSimpleGlyph or
 * RenderCompositeGlyph. A composite recurses through its parts and passes a combined matrix down;
 * each simple glyph decodes its points and hands them to SetPoints, which emits the contour
 * segments. All reads share one MemoryStream over the glyph table, so each renderer seeks to its
 * own offset first, and the read buffer and the set of open composite offsets are shared across
 * the recursion. AddImage then applies the font matrix to every collected path.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds one scratch buffer and one set of composite offsets, so a single instance carries
    /// per-call state between AddImage and the renderers it calls.
    /// </summary>
    class WindowStack
    {
        #region Fields

        /// <summary>
        /// Masks for a simple glyph's per-point flag byte. OnCurve (3) selects the low two bits,
        /// which SetPoints compares with OnPoint (1), OffPointLinear (0) and OffPointQuadratic (2).
        /// Duplicate_Positive (18) is XShortVector (2) plus Positive_XShortVector (16) and is
        /// cleared after each coordinate pass.
        /// </summary>
        const byte otfGlyphFlags_OnCurve = 3;
        const byte otfGlyphFlags_OnPoint = 1;
        const byte otfGlyphFlags_OffPointLinear = 0;
        const byte otfGlyphFlags_OffPointQuadratic = 2;
        const byte otfGlyphFlags_XShortVector = 2;
        const byte otfGlyphFlags_YShortVector = 4;
        const byte otfGlyphFlags_Repeat = 8;
        const byte otfGlyphFlags_Positive_XShortVector = 16;
        const byte otfGlyphFlags_Positive_YShortVector = 32;
        const byte otfGlyphFlags_Duplicate_Positive = 18;

        /// <summary>
        /// Bits of a composite component's flag word, tested in RenderCompositeGlyph both while
        /// reading parts and while building each part's matrix.
        /// </summary>
        const ushort ARG_1_AND_2_ARE_WORDS = 1;
        const ushort ARGS_ARE_XY_VALUES = 2;
        const ushort WE_HAVE_A_SCALE = 8;
        const ushort MORE_COMPONENTS = 32;
        const ushort WE_HAVE_AN_X_AND_Y_SCALE = 64;
        const ushort WE_HAVE_A_TWO_BY_TWO = 128;

        /// <summary>
        /// A 32-byte scratch area passed to every multi-byte read and reused by all calls on this
        /// instance, recursive ones included.
        /// </summary>
        byte[] readBuffer;
        /// <summary>
        /// Supplies the font through DisableDrive and the FreeMenuItem divisor used by the font
        /// matrix and the width adjustment.
        /// </summary>
        ToolboxInvoker fontCachedData;
        /// <summary>
        /// Stream offsets of composite glyphs that are currently being built, so that a composite
        /// cannot enter itself again through its own parts.
        /// </summary>
        HashSet<long> compositeGlyphStarts;

        #endregion

        #region Constructors

        /// <summary>
        /// The buffer and the set are created once and reused by every later AddImage call.
        /// </summary>
        internal WindowStack(ToolboxInvoker fontCachedData)
        {
            this.fontCachedData = fontCachedData;
            this.readBuffer = new byte[32];
            this.compositeGlyphStarts = new HashSet<long>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a GlyphDefinition whose path list holds one path per simple glyph rendered. An
        /// out-of-range index, missing offsets, a glyph of ten bytes or fewer, or any exception
        /// during reading yields a definition holding whatever paths were collected up to that
        /// point.
        /// </summary>
        internal GlyphDefinition AddImage(int glyphIndex, bool forceWidth, double forcedWidth, ExtensibleGraphicPath graphicPath)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // An earlier call that threw part way through a composite can leave entries behind,
            // and those composites would otherwise be skipped in this call.
            compositeGlyphStarts.Clear();

            try
            {
                OtfFont font = fontCachedData.DisableDrive;

                // 'loca' table
                OtfTable locaTable = font.GetFontTable(1819239265);
                // If a table lookup does not return the expected type, the member access that
                // follows throws, and the catch below returns the empty glyph.
                OtfLocaTable locaTable1 = locaTable as OtfLocaTable;
                uint[] glyphOffsets = locaTable1.Offsets;

                // 'glyf' table
                OtfTable glyfTable = font.GetFontTable(1735162214);
                OtfGlyfTable glyfTable1 = glyfTable as OtfGlyfTable;
                byte[] glyphStreamData = glyfTable1.TableData;

                // One stream covers the whole glyph table, and the loca offsets are positions
                // within it.
                MemoryStream glyphStream = new MemoryStream(glyphStreamData);

                if (glyphIndex >= 0)
                {
                    // Requiring glyphIndex below Length - 1 keeps glyphOffsets[glyphIndex + 1] in
                    // range, since a glyph's size is the difference between consecutive offsets.
                    if (glyphOffsets != null && glyphIndex < glyphOffsets.Length - 1)
                    {
                        // glyph dimensions

                        uint glyphStart = glyphOffsets[glyphIndex];
                        uint glyphEnd = glyphOffsets[glyphIndex + 1];

                        // Ten bytes is the contour count plus the four bounding box values, so a
                        // glyph of that size or less has no outline; offsets 0 and 8 give a glyph
                        // that is skipped. The start must also lie inside the table data.
                        if ((glyphEnd - glyphStart) > 10 && glyphStart < glyphStream.Length)
                        {
                            long read;
                            long seek;
                            read = glyphStream.Seek(glyphOffsets[glyphIndex], System.IO.SeekOrigin.Begin);
                            // A positive count marks a simple glyph; zero or a negative count goes
                            // to the composite branch.
                            short contoursCount = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

                            short numberOfContours = contoursCount;
                            // calculate glyph outline scale
                            double xscale = 1d / fontCachedData.FreeMenuItem;
                            double xskew = 0d;
                            double yskew = 0d;
                            double yscale = 1d;

                            ushort unitsPerEm = fontCachedData.FreeMenuItem;
                            // unitsPerEm holds FreeMenuItem, so both axes are divided by the same
                            // value: with 1000, M11 and M22 both become 0.001, mapping font units
                            // into a unit em.
                            PdfMatrix fontMatrix = new PdfMatrix(xscale, xskew, yskew, yscale / unitsPerEm, 0, 0);

                            //force width
                            if (!forceWidth && forcedWidth > 0)
                            {
                                OtfHmtxTable hmtxTable = fontCachedData.DisableDrive.HmtxTable;
                                // Without horizontal metrics, or with a zero advance, the matrix
                                // is left unchanged.
                                if ((object)hmtxTable != null)
                                {
                                    if (glyphIndex < hmtxTable.Widths.Length)
                                    {
                                        int advanceWidth = hmtxTable.Widths[glyphIndex];

                                        if (advanceWidth > 0)
                                        {
                                            // A glyph narrower than the forced width is shifted
                                            // right by the difference: advance 500, forced 600 and
                                            // divisor 1000 give TX 0.1. A glyph as wide or wider
                                            // is squeezed horizontally instead: advance 800 with
                                            // forced 600 multiplies M11 by 0.75.
                                            if (advanceWidth < forcedWidth)
                                            {
                                                fontMatrix.TX = (forcedWidth - advanceWidth) / (double)fontCachedData.FreeMenuItem;
                                            }
                                            else
                                            {
                                                fontMatrix.M11 = fontMatrix.M11 * forcedWidth / advanceWidth;
                                            }
                                        }
                                    }
                                }
                            }

                            if (numberOfContours > 0)    // simple glyph
                            {
                                seek = glyphStream.Seek(-2, SeekOrigin.Current);

                                // BatchBuildPlugin is called on the path before each simple glyph
                                // is decoded, both here and for each simple part of a composite.
                                graphicPath.BatchBuildPlugin();

                                RenderSimpleGlyph(glyphStream, glyphOffsets, glyphIndex, glyph, null, graphicPath);
                            }
                            else   // composite glyph
                            {
                                // The stream sits just past the contour count, and
                                // RenderCompositeGlyph relies on this to find the composite's
                                // start offset and to read the bounding box next.
                                RenderCompositeGlyph(glyphStream, glyphOffsets, glyph, null, graphicPath);
                            }

                            int i;

                            // Part matrices were already applied to the points, so the font matrix
                            // acts last and scales the whole glyph once from font units.
                            for (i = 0; i < glyph.UnregisterTextFile.Count; i++)
                            {
                                GraphicPath glyphCenterLine = glyph.UnregisterTextFile[i];
                                glyphCenterLine.AttachSolution(fontMatrix);
                            }
                        }
                    }
                }

            }
            catch
            {
            }

            // Reached both on success and after a swallowed exception.
            return glyph;
        }

        /// <summary>
        /// Decodes one simple glyph from its loca offset in this order: contour end indexes,
        /// skipped instructions, run-length flags, then delta-encoded X and Y coordinates. It
        /// transforms them if a matrix is given and passes them to SetPoints. The path from
        /// DisableDockingPane is added to the glyph only when SetPoints succeeds.
        /// </summary>
        void RenderSimpleGlyph(Stream glyphStream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath graphicPath)
        {
            if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length)
            {
                return;
            }

            uint glyphStart = glyphOffsets[glyphIndex];
            uint glyphEnd = glyphOffsets[glyphIndex + 1];

            if ((glyphEnd - glyphStart) <= 10)
            {
                return;
            }

            // Seeks to the glyph start itself, so callers may leave the stream anywhere.
            long seek = glyphStream.Seek((long)glyphOffsets[glyphIndex], SeekOrigin.Begin);

            short numberOfContours = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

            // A count above 128 is treated as invalid, and the glyph is skipped.
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }

            short xMin = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);
            short yMin = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);
            short xMax = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);
            short yMax = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);

            // Four extra points, all at the origin, are appended after the outline points so that
            // they pass through the same shift and transform.
            PdfPoint[] ctrlPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            // read contours points indexes
            int i;

            // Each entry is the index of a contour's last point, so the final entry plus one is
            // the point count: ends of 3 and 7 give two contours of four points each and eight
            // points in total.
            ushort[] contourEndIndexes = new ushort[numberOfContours];

            for (i = 0; i < numberOfContours; i++)
            {
                contourEndIndexes[i] = PdfNumberReader.ReadUShort(glyphStream, readBuffer);
            }

            // skip instructions
            ushort instructionsSize = PdfNumberReader.ReadUShort(glyphStream, readBuffer);
            // The instructions are not interpreted; only their length is used to move past them.
            seek = glyphStream.Seek((long)instructionsSize, SeekOrigin.Current);

            // read flags
            int numberOfPoints = contourEndIndexes[contourEndIndexes.Length - 1] + 1;

            // Returns when fewer bytes remain than there are points, before the arrays are
            // allocated.
            if (glyphStream.Length - glyphStream.Position < numberOfPoints)
            {
                return;
            }

            PdfPoint[] points = new PdfPoint[numberOfPoints + 4];

            byte[] flags = new byte[numberOfPoints + 4];
            i = 0;
            byte f;
            while (i < numberOfPoints)
            {
                // One flag is read per point unless the repeat bit is set. In that case the next
                // byte gives how many following points reuse the same flag, so a repeat count of 3
                // fills four entries. Indexes past the point count are not written, so an overlong
                // count only advances i.
                f = (byte)PdfNumberReader.ReadByte(glyphStream);
                flags[i] = f;
                points[i] = new PdfPoint();
                // check repeat
                if ((flags[i] & otfGlyphFlags_Repeat) == otfGlyphFlags_Repeat)
                {
                    byte r = (byte)PdfNumberReader.ReadByte(glyphStream);
                    while (r > 0)
                    {
                        i++;
                        if (i < numberOfPoints)
                        {
                            flags[i] = f;
                            points[i] = new PdfPoint();
                        }
                        r--;
                    }
                }
                i++;
            }

            // read X coords
            int value = 0;
            // Coordinates are deltas from the previous point, so previousValue is a running sum:
            // deltas 100, -20 and 0 give X values 100, 80 and 80.
            int previousValue = 0;

            i = 0;
            while (i < numberOfPoints)
            {
                value = 0;
                // With the short bit set, one unsigned byte follows and the positive bit gives its
                // sign. With the short bit clear, a set positive bit means a zero delta (the
                // coordinate repeats), and a clear one means a signed 16-bit delta follows.
                if ((flags[i] & otfGlyphFlags_XShortVector) != 0)
                {
                    value = PdfNumberReader.ReadByte(glyphStream);

                    if ((flags[i] & otfGlyphFlags_Positive_XShortVector) == 0)
                    {
                        value = -value;
                    }
                }
                else
                {
                    if ((flags[i] & otfGlyphFlags_Positive_XShortVector) == 0)
                    {
                        // next 2 bytes is an x-delta
                        value = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);
                    }
                }

                previousValue += value;
                points[i].X = (double)previousValue;
                // Clearing bits 2 and 16 removes the X short-vector bit, which shares its position
                // with the OffPointQuadratic value, so flags & OnCurve later yields only the
                // on-curve bit; a flag of 19 becomes 1.
                flags[i] = (byte)(flags[i] & ~otfGlyphFlags_Duplicate_Positive);
                i++;
            }

            // read Y coords
            value = 0;
            // The Y values follow all the X values and use the same delta scheme, with the Y short
            // and positive bits (4 and 32).
            previousValue = 0;

            i = 0;
            while (i < numberOfPoints)
            {
                value = 0;
                if ((flags[i] & otfGlyphFlags_YShortVector) != 0)
                {
                    value = PdfNumberReader.ReadByte(glyphStream);
                    if ((flags[i] & otfGlyphFlags_Positive_YShortVector) == 0)
                    {
                        value = -value;
                    }
                }
                else
                {
                    if ((flags[i] & otfGlyphFlags_Positive_YShortVector) == 0)
                    {
                        // next 2 bytes is an y-delta
                        value = PdfNumberReader.ReadShort(glyphStream, this.readBuffer);
                    }
                }

                previousValue += value;
                points[i].Y = (double)previousValue;

                // Bits 2 and 16 are cleared again. Bits 4 and 32 stay set, but SetPoints ignores
                // them because it masks with OnCurve.
                flags[i] = (byte)(flags[i] & ~otfGlyphFlags_Duplicate_Positive);

                i++;
            }

            // points was allocated with four spare slots, so the control points fill indexes
            // numberOfPoints through numberOfPoints + 3.
            Array.Copy(ctrlPoints, 0, points, numberOfPoints, 4);
            numberOfPoints = numberOfPoints + 4;

            // adjust glyph horizontal

            if (ctrlPoints[0].X != 0)
            {
                // The shift is the first control point's X and applies to every point, the control
                // points included.
                double shift = ctrlPoints[0].X;

                for (i = 0; i < numberOfPoints; i++)
                {
                    points[i].X = points[i].X - shift;
                }
            }

            // transform points
            if ((object)transform != null)
            {
                // For a composite part, transform is that part's matrix already multiplied with
                // its parents', so the points land in the outer glyph's coordinate space.
                transform.TransformPoints(points);
            }

            try
            {
                //build
                if (SetPoints(contourEndIndexes, points, flags, graphicPath))
                {
                    // If SetPoints fails or building throws, nothing is added, and the glyph's
                    // earlier paths stay as they were.
                    glyph.UnregisterTextFile.Add(graphicPath.DisableDockingPane());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads every component record of a composite first, then renders each component at its
        /// own offset and scale, recursing for components that are themselves composite. The stream
        /// must sit just after the composite's contour count when this is called.
        /// </summary>
        void RenderCompositeGlyph(Stream glyphStream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix transform, ExtensibleGraphicPath graphicPath)
        {
            // a composite glyph already being built further up is not entered again
            long compositeStart = glyphStream.Position - 2;
            // Position - 2 is the composite's own start, because the two-byte count was already
            // read. If that offset is already in the set, this composite is its own ancestor, and
            // the call returns without drawing.
            if (!compositeGlyphStarts.Add(compositeStart))
            {
                return;
            }

            // read index of the first glyph part
            OtfCompositeGlyph part = null;
            ushort flag = 0;
            List<OtfCompositeGlyph> compositeGlyph = new List<OtfCompositeGlyph>();

            // read bounding box
            long seek;
            // Read to move past the bounding box to the first component record.
            short xMin = PdfNumberReader.ReadShort(glyphStream, readBuffer);
            short yMin = PdfNumberReader.ReadShort(glyphStream, readBuffer);
            short xMax = PdfNumberReader.ReadShort(glyphStream, readBuffer);
            short yMax = PdfNumberReader.ReadShort(glyphStream, readBuffer);

            // read glyph parts
            do
            {
                part = new OtfCompositeGlyph();
                compositeGlyph.Add(part);

                // Each record holds a flag word and a glyph index, then two arguments and a scale
                // block whose size depends on the flags. Reading stops after the first record
                // without MORE_COMPONENTS, so at least one part is always read.
                flag = PdfNumberReader.ReadUShort(glyphStream, readBuffer);
                part.Flags = flag;
                part.GlyphIndex = PdfNumberReader.ReadUShort(glyphStream, readBuffer);
                part.XScale = 1;
                part.YScale = 1;

                // XY-values are words
                if ((flag & ARG_1_AND_2_ARE_WORDS) == ARG_1_AND_2_ARE_WORDS)
                {
                    part.Argument1 = PdfNumberReader.ReadShort(glyphStream, readBuffer);
                    part.Argument2 = PdfNumberReader.ReadShort(glyphStream, readBuffer);
                }
                else
                {
                    // Byte arguments are cast to sbyte, so values above 127 become negative
                    // offsets: a byte of 246 gives -10.
                    part.Argument1 = (sbyte)PdfNumberReader.ReadByte(glyphStream);
                    part.Argument2 = (sbyte)PdfNumberReader.ReadByte(glyphStream);
                }

                if ((flag & WE_HAVE_A_SCALE) == WE_HAVE_A_SCALE)
                { // read F2Dot14 Scale
                    part.XScale = PdfNumberReader.ReadF2Dot14(glyphStream, readBuffer);
                    part.YScale = part.XScale;
                }
                else if ((flag & WE_HAVE_AN_X_AND_Y_SCALE) == WE_HAVE_AN_X_AND_Y_SCALE)
                { // read F2Dot14 X and Y scales
                    part.XScale = PdfNumberReader.ReadF2Dot14(glyphStream, readBuffer);
                    part.YScale = PdfNumberReader.ReadF2Dot14(glyphStream, readBuffer);
                }
                else if ((flag & WE_HAVE_A_TWO_BY_TWO) == WE_HAVE_A_TWO_BY_TWO || flag == 4367)
                {
                    // The four values are read in the order xscale, Scale01, Scale10, yscale,
                    // which the build loop below uses unchanged. A flag word equal to 4367 is
                    // handled the same as the two-by-two bit here and below.
                    part.XScale = PdfNumberReader.ReadF2Dot14(glyphStream, readBuffer);
                    part.Scale01 = PdfNumberReader.ReadF2Dot14(glyphStream, readBuffer);
                    part.Scale10 = PdfNumberReader.ReadF2Dot14(glyphStream, readBuffer);
                    part.YScale = PdfNumberReader.ReadF2Dot14(glyphStream, readBuffer);
                }
            }
            while ((flag & MORE_COMPONENTS) != 0);

            // These values live outside the part loop and are reset for each part, so a part
            // without its own offset or scale flags uses the identity.
            double xscale = 1;
            double xskew = 0;
            double yskew = 0;
            double yscale = 1;
            double px = 0;
            double py = 0;

            // build
            int j;
            // For each part, a matrix is built from its offsets and scale and combined with the
            // inherited transform, and the referenced glyph is then rendered through it.
            for (j = 0; j < compositeGlyph.Count; j++)
            {
                part = compositeGlyph[j];
                xscale = 1; xskew = 0; yskew = 0; yscale = 1; px = 0; py = 0;

                int glyphIndex = part.GlyphIndex;

                // Offsets apply only when the arguments are XY values; otherwise the part stays at
                // the origin unless the two-by-two case below sets them.
                if ((part.Flags & ARGS_ARE_XY_VALUES) == ARGS_ARE_XY_VALUES)
                {
                    px = (double)part.Argument1;
                    py = (double)part.Argument2;
                }

                if ((part.Flags & WE_HAVE_A_SCALE) == WE_HAVE_A_SCALE ||
                    (part.Flags & WE_HAVE_AN_X_AND_Y_SCALE) == WE_HAVE_AN_X_AND_Y_SCALE)
                {
                    xscale = part.XScale;
                    yscale = part.YScale;
                }

                // The two-by-two case takes its offsets from the arguments even without the
                // XY-values bit, and it overrides any scale set above.
                if ((part.Flags & WE_HAVE_A_TWO_BY_TWO) == WE_HAVE_A_TWO_BY_TWO
                    || part.Flags == 4367)
                {
                    px = (double)part.Argument1;
                    py = (double)part.Argument2;
                    xscale = part.XScale;
                    xskew = part.Scale01;
                    yskew = part.Scale10;
                    yscale = part.YScale;
                }

                // The arguments are xscale, xskew, yskew, yscale, px, py: a part scaled by 0.5 and
                // shifted by (100, 0) gives (0.5, 0, 0, 0.5, 100, 0).
                PdfMatrix partMatrix = new PdfMatrix(xscale, xskew, yskew, yscale, px, py);

                if (transform != null)
                {
                    // Multiplying by the parent transform nests placements, so a part inside a
                    // part is placed relative to its own composite and then relative to the outer
                    // glyph.
                    partMatrix.Multiply(transform);
                }

                // A part whose index is out of range, whose data is ten bytes or fewer, or whose
                // start lies beyond the stream is skipped, and the other parts still render.
                if (glyphIndex >= 0 && glyphIndex < glyphOffsets.Length)
                {
                    uint glyphStart = glyphOffsets[glyphIndex];
                    uint glyphEnd = glyphOffsets[glyphIndex + 1];

                    if (glyphEnd > glyphStart + 10 && (long)glyphStart < glyphStream.Length)
                    {
                        // Each part seeks to its own absolute offset, so the position left by the
                        // previous part does not matter.
                        seek = glyphStream.Seek((long)glyphOffsets[glyphIndex], SeekOrigin.Begin);

                        short simpleContourCount = PdfNumberReader.ReadShort(glyphStream, readBuffer);

                        if (simpleContourCount > 0)  // this is a simple glyph
                        {
                            seek = glyphStream.Seek(-2, SeekOrigin.Current);
                            graphicPath.BatchBuildPlugin();
                            RenderSimpleGlyph(glyphStream, glyphOffsets, glyphIndex, glyph, partMatrix, graphicPath);
                        }
                        else
                        {   // this is a compostite glyph
                            // The stream is left just after the child's contour count, as the
                            // recursive call requires.
                            RenderCompositeGlyph(glyphStream, glyphOffsets, glyph, partMatrix, graphicPath);
                        }
                    }
                }
            }

            // Removing the offset after all parts lets the same composite be used again by a later
            // sibling; only a chain of ancestors is blocked.
            compositeGlyphStarts.Remove(compositeStart);
        }

        /// <summary>
        /// Turns decoded points into path calls, one contour at a time: RegisterOptions with the
        /// start point, FindSolution for on-curve points, DetachVector for runs of off-curve points
        /// with implied midpoints, RebuildXmlFile for quadratic-flagged pairs, and FindSolution
        /// back to the start to close. It returns false at the first flag pattern it cannot handle,
        /// possibly after earlier contours were already sent to the path.
        /// </summary>
        bool SetPoints(ushort[] contourEndIndexes, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath glyphPath)
        {
            double firstX;
            double firstY;

            double currentX;
            double currentY;

            double middleX;
            double middleY;
            int contourStartIndex = 0;
            int i;
            byte currentFlags;
            bool doDetach;

            for (i = 0; i < contourEndIndexes.Length; i++)
            {
                doDetach = true;
                // points also holds four control points after the outline, but every index used
                // here is bounded by contourEndIndexes, so those entries are not read as outline
                // points.
                int contourEndIndex = contourEndIndexes[i];

                firstX = points[contourStartIndex].X;
                firstY = points[contourStartIndex].Y;

                currentX = points[contourEndIndex].X;
                currentY = points[contourEndIndex].Y;

                currentFlags = (byte)(flags[contourStartIndex] & otfGlyphFlags_OnCurve);

                // A contour that starts on a quadratic-flagged point rejects the whole glyph.
                if (currentFlags == otfGlyphFlags_OffPointQuadratic)
                {
                    return false;
                }
                else if (currentFlags == otfGlyphFlags_OffPointLinear)
                {
                    // When the first point is off-curve and the last point is on-curve, the
                    // contour starts at the last point, which is then dropped from the end.
                    // Otherwise it starts at the midpoint of first and last: first (0,0) and last
                    // (10,0) give (5,0).
                    if ((flags[contourEndIndex] & otfGlyphFlags_OnCurve) == otfGlyphFlags_OnPoint)
                    {
                        firstX = currentX;
                        firstY = currentY;
                        contourEndIndex--;
                    }
                    else
                    {
                        firstX = (firstX + currentX) / 2.0;
                        firstY = (firstY + currentY) / 2.0;

                        currentX = firstX;
                        currentY = firstY;
                    }

                    // Moving the index back one makes the loop's first increment revisit the first
                    // point, which is then drawn as a control point.
                    contourStartIndex--;
                }

                glyphPath.RegisterOptions(firstX, firstY);
                // The index is incremented before each read, so the start point is not drawn twice
                // unless the index was moved back above.
                while (contourStartIndex < contourEndIndex)
                {
                    contourStartIndex++;
                    currentFlags = (byte)(flags[contourStartIndex] & otfGlyphFlags_OnCurve);

                    if (currentFlags == otfGlyphFlags_OnPoint)
                    {
                        glyphPath.FindSolution(points[contourStartIndex].X, points[contourStartIndex].Y);
                    }
                    else if (currentFlags == otfGlyphFlags_OffPointLinear)
                    {
                        // Consecutive off-curve points imply on-curve midpoints. For off (0,10),
                        // off (10,10), on (10,0), the calls are DetachVector((0,10),(5,10)) and
                        // then DetachVector((10,10),(10,0)).
                        bool isLastProcessed = false;

                        double previousX;
                        double previousY;

                        double pointX;
                        double pointY;

                        previousX = points[contourStartIndex].X;
                        previousY = points[contourStartIndex].Y;

                        while (contourStartIndex < contourEndIndex)
                        {
                            contourStartIndex++;
                            currentFlags = (byte)(flags[contourStartIndex] & otfGlyphFlags_OnCurve);

                            pointX = points[contourStartIndex].X;
                            pointY = points[contourStartIndex].Y;

                            if (currentFlags == otfGlyphFlags_OnPoint)
                            {
                                glyphPath.DetachVector(previousX, previousY, pointX, pointY);

                                isLastProcessed = true;
                                break;
                            }
                            else if (currentFlags == otfGlyphFlags_OffPointLinear)
                            {
                                middleX = (previousX + pointX) / 2;
                                middleY = (previousY + pointY) / 2;

                                glyphPath.DetachVector(previousX, previousY, middleX, middleY);
                                previousX = pointX;
                                previousY = pointY;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // On reaching an on-curve point, the outer loop carries on from that
                        // point. Otherwise the run reached the contour end, so it closes to the
                        // start point below and the final FindSolution is skipped.
                        if (isLastProcessed)
                        {
                            continue;
                        }

                        glyphPath.DetachVector(previousX, previousY, firstX, firstY);
                        doDetach = false;
                        break;
                    }
                    else    // off point, quadratic
                    {
                        // A quadratic point must be followed within the contour by another
                        // quadratic point. The pair goes to RebuildXmlFile with the point after
                        // it, or with the start point when the pair ends the contour, which also
                        // closes the contour.
                        if (contourStartIndex + 1 > contourEndIndex || ((flags[contourStartIndex + 1] & otfGlyphFlags_OnCurve) != otfGlyphFlags_OffPointQuadratic))
                        {
                            return false;
                        }

                        contourStartIndex += 2;
                        double startX = points[contourStartIndex - 2].X;
                        double startY = points[contourStartIndex - 2].Y;
                        double middleButX = points[contourStartIndex - 1].X;
                        double middleButY = points[contourStartIndex - 1].Y;

                        if (contourStartIndex <= contourEndIndex)
                        {
                            double endX = points[contourStartIndex].X;
                            double endY = points[contourStartIndex].Y;
                            glyphPath.RebuildXmlFile(startX, startY, middleButX, middleButY, endX, endY);
                        }
                        else
                        {
                            glyphPath.RebuildXmlFile(startX, startY, middleButX, middleButY, firstX, firstY);
                            doDetach = false;
                            break;
                        }
                    }
                }

                // Closes the contour back to its start unless a trailing off-curve run or
                // quadratic pair has already done so.
                if (doDetach)
                {
                    glyphPath.FindSolution(firstX, firstY);
                }

                // Taken from the array rather than the local end index, which may have been
                // decremented, so the next contour starts just after this one's real last point.
                contourStartIndex = contourEndIndexes[i] + 1;
            }

            // Called once after all contours, and only when every contour was accepted.
            glyphPath.CheckPartition();
            glyphPath.TestDomain();

            return true;
        }

        #endregion
    }
}

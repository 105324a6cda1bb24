/*
 * Turns glyph outlines stored in a font's glyph data into path commands. Selection wraps an
 * ImageLayout that FormatPlugin creates, and forwards table and lookup queries to it. To draw a
 * glyph, Selection builds a PathStack over the same layout. PathStack finds each glyph record
 * through an offsets array, where entry i+1 marks the end of entry i. OrderProject decodes simple
 * glyphs into points and flags and hands them to AttachOutline, while IncreaseStream decodes
 * composite glyphs into components whose transforms are combined and then resolved recursively.
 * FormatPlugin must run before any member that reads imageLayout.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Services;

    /// <summary>
    /// Loads a font through ImageLayout and exposes its encoding tables, glyph lookups and outline
    /// building to the ContextLoader base; imageLayout stays null until FormatPlugin runs.
    /// </summary>
    internal class Selection : ContextLoader
    {
        private ImageLayout imageLayout;

        public Selection()
        {
        }

        internal override OtfEncodingRecordTable[] ProcessForm
        {
            get
            {
                return this.imageLayout.ProcessForm;
            }
        }

        /// <summary>
        /// Returns a static value from ReferenceLayout, which does not depend on this instance's
        /// loaded layout.
        /// </summary>
        internal ReferenceLayout OpenMethod
        {
            get
            {
                return ReferenceLayout.activeManager;
            }
        }

        /// <summary>
        /// Reads and writes go to the current layout, so a value set here is lost when FormatPlugin
        /// replaces that layout.
        /// </summary>
        internal override OtfEncodingRecordTable DisposeToolbox
        {
            get
            {
                return this.imageLayout.DisposeToolbox;
            }
            set
            {
                this.imageLayout.DisposeToolbox = value;
            }
        }

        /// <summary>
        /// Replaces any earlier layout with a fresh one loaded from the argument, then copies two
        /// of its values into base-class fields; the return value is always true and carries no
        /// status.
        /// </summary>
        internal bool FormatPlugin(string activeManager)
        {
            this.imageLayout = new ImageLayout();
            this.imageLayout.FormatPlugin(activeManager);
            this.currentCaption = this.imageLayout.AddEditor;
            this.firstGenerator = this.imageLayout.JoinEmulator;

            return true;
        }

        /// <summary>
        /// Returns null when the font has no table with that tag, so callers must handle null;
        /// otherwise the table's bytes are wrapped in a MemoryStream and handed to a new
        /// EditorResolver.
        /// </summary>
        internal EditorResolver BatchBuildStub()
        {
            EditorResolver result = null;

            // 0x43464620 is the "CFF " table tag
            OtfTable editorBuilder = this.imageLayout.FormatResource.GetFontTable(0x43464620);

            if (editorBuilder != null)
            {
                result = new EditorResolver();
                result.FormatPlugin(new MemoryStream(editorBuilder.TableData), true);
            }

            return result;
        }

        /// <summary>
        /// AddCommand, GenerateSolution and FindPath pass straight through to the loaded layout.
        /// </summary>
        internal override int AddCommand(string activeManager)
        {
            return this.imageLayout.AddCommand(activeManager);
        }

        internal override int GenerateSolution(int activeManager)
        {
            return this.imageLayout.GenerateSolution(activeManager);
        }

        /// <summary>
        /// A new PathStack is made on each call, so its composite recursion set starts empty every
        /// time. Glyph index 0 is passed on as -1, and OrderProject returns without adding anything
        /// for any negative index.
        /// </summary>
        protected override GlyphDefinition BatchBuildAssistant(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            PathStack converter = new PathStack(this.imageLayout);

            if (glyphIndex == 0)
            {
                glyphIndex = -1;
            }

            return converter.BuildMenu(glyphIndex, this.LoadActivator.IncreaseGroup, size, path);
        }

        internal override int FindPath(int activeManager)
        {
            return this.imageLayout.FindPath(activeManager);
        }
    }

    internal partial class PathStack
    {
        /// <summary>
        /// Scratch buffer of 32 bytes passed to each multi-byte PdfNumberReader read made by this
        /// instance.
        /// </summary>
        private byte[] activeManager;

        private ImageLayout dataPosition;

        /// <summary>
        /// Indexes of composites that IncreaseStream is currently expanding; an index is added
        /// before recursing into it and removed afterwards, so the set blocks cycles but not
        /// repeated use of one glyph in separate components.
        /// </summary>
        private HashSet<int> compositeChain = new HashSet<int>();

        internal PathStack(ImageLayout fontLayout)
        {
            this.dataPosition = fontLayout;
            this.activeManager = new byte[32];
        }

        /// <summary>
        /// Decodes one simple glyph record at glyphOffsets[glyphIndex] and appends its outline to
        /// glyph.ConnectStream. glyphOffsets needs one more entry than there are glyphs, because a
        /// record's length is the next offset minus its own; a record of 10 bytes or less holds at
        /// most the contour count and bounding box, so it is skipped.
        /// </summary>
        private void OrderProject(Stream fontStream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, MivaFen.Graphics.PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
            {
                return;
            }

            uint position = glyphOffsets[glyphIndex];
            if (glyphOffsets[glyphIndex + 1] - position <= 10)
            {
                return;
            }

            fontStream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
            short numberOfContours = PdfNumberReader.ReadShort(fontStream, this.activeManager);
            // Zero or negative counts mark empty or composite glyphs, which this method does not
            // draw; counts above 128 are also rejected.
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }

            // skip xMin, yMin, xMax, yMax values
            PdfNumberReader.ReadShort(fontStream, this.activeManager);
            PdfNumberReader.ReadShort(fontStream, this.activeManager);
            PdfNumberReader.ReadShort(fontStream, this.activeManager);
            PdfNumberReader.ReadShort(fontStream, this.activeManager);
            // Four extra points, appended after the outline points once the coordinates are
            // decoded.
            MivaFen.Graphics.PdfPoint[] c = new MivaFen.Graphics.PdfPoint[4];
            for (var i = 0; i < 4; i++)
            {
                c[i] = new MivaFen.Graphics.PdfPoint();
            }

            int i0 = 0;
            ushort[] endPtsOfContours = new ushort[numberOfContours];
            for (i0 = 0; i0 < numberOfContours; i0++)
            {
                endPtsOfContours[i0] = PdfNumberReader.ReadUShort(fontStream, this.activeManager);
            }

            // skip the byte code
            int instructionLength = PdfNumberReader.ReadUShort(fontStream, this.activeManager);
            fontStream.Seek(instructionLength, SeekOrigin.Current);

            // the number of coordinates should equal the last item in end point contour array plus one
            int numberOfCoordinates = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

            // Every point needs at least one flag byte, so fewer remaining bytes than points
            // cannot hold the flag array.
            if (fontStream.Length - fontStream.Position < numberOfCoordinates)
            {
                // no more data to read, the font file is truncated
                return;
            }

            // add four more points for the phantom points
            MivaFen.Graphics.PdfPoint[] pointArray = new MivaFen.Graphics.PdfPoint[numberOfCoordinates + 4];
            byte[] flagArray = new byte[numberOfCoordinates + 4];

            // read flag array;
            i0 = 0;
            for (; i0 < numberOfCoordinates; i0++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(fontStream);
                flagArray[i0] = flag;
                pointArray[i0] = new MivaFen.Graphics.PdfPoint();

                // repeat flag
                if ((flagArray[i0] & 8) == 8)
                {
                    // Bit 8 means the next byte is a repeat count, and the flag is copied to that
                    // many following points; for example, flag 0x09 followed by 2 fills three
                    // points with 0x09. Repeats past the last point are read but dropped, and the
                    // for loop's own increment steps past the last copy.
                    byte j = (byte)PdfNumberReader.ReadByte(fontStream);
                    while (j > 0)
                    {
                        i0++;
                        if (i0 < numberOfCoordinates)
                        {
                            flagArray[i0] = flag;
                            pointArray[i0] = new MivaFen.Graphics.PdfPoint();
                        }

                        j--;
                    }
                }
            }

            int i2;
            int i1 = 0;
            i2 = 0;

            // read x coordinates
            i0 = 0;
            // Each X is a delta from the previous point, summed in i2. With bit 2 the delta is one
            // byte, positive only when bit 16 is set; without bit 2, bit 16 means a zero delta and
            // its absence means a signed 16-bit delta. Example: +5 (bits 2 and 16, byte 5) then
            // bit 2 alone with byte 3 give X = 5 then 2.
            for (; i0 < numberOfCoordinates; i0++)
            {
                i1 = 0;
                if ((flagArray[i0] & 2) != 0)
                {
                    i1 = PdfNumberReader.ReadByte(fontStream);
                    if ((flagArray[i0] & 16) == 0)
                    {
                        i1 = -i1;
                    }
                }
                else if ((flagArray[i0] & 16) == 0)
                {
                    i1 = PdfNumberReader.ReadShort(fontStream, this.activeManager);
                }

                i2 += i1;
                pointArray[i0].X = i2;
                // 0xED clears bits 2 and 16, so the low two bits keep only the on-curve bit, which
                // AttachOutline reads as 1 or 0; the Y bits 4 and 32 survive for the next loop.
                flagArray[i0] &= 0xED; // remove flag
            }

            i1 = 0;
            i2 = 0;

            // read y coordinates
            i0 = 0;
            // Uses the same scheme as X with bits 4 and 32, and the running total starts again
            // from zero.
            for (; i0 < numberOfCoordinates; i0++)
            {
                i1 = 0;
                if ((flagArray[i0] & 4) != 0)
                {
                    i1 = PdfNumberReader.ReadByte(fontStream);
                    if ((flagArray[i0] & 32) == 0)
                    {
                        i1 = -i1;
                    }
                }
                else if ((flagArray[i0] & 32) == 0)
                {
                    i1 = PdfNumberReader.ReadShort(fontStream, this.activeManager);
                }

                i2 += i1;
                pointArray[i0].Y = i2;
                flagArray[i0] &= 0xED; // remove flag
            }

            // The extra points go after the outline, so contour end indexes stay valid, and
            // AttachOutline, which visits only points up to the last end index, never draws them.
            System.Array.Copy(c, 0, pointArray, numberOfCoordinates, 4);
            numberOfCoordinates += 4;

            // apply lsb
            if (c[0].X != 0)
            {
                // When the first extra point's X is non-zero, every point, the extra ones
                // included, is shifted left by that amount.
                double dx = c[0].X;
                i0 = 0;
                for (; i0 < numberOfCoordinates; i0++)
                {
                    pointArray[i0].X = pointArray[i0].X - dx;
                }
            }

            // The matrix is applied after the shift, so a component transform passed in from
            // IncreaseStream moves the already shifted outline.
            if (matrix != null)
            {
                matrix.TransformPoints(pointArray);
            }

            try
            {
                // Only an outline that AttachOutline fully emits adds an entry to
                // glyph.ConnectStream; a false return leaves the glyph without one.
                if (this.AttachOutline(endPtsOfContours, pointArray, flagArray, path))
                {
                    glyph.ConnectStream.Add(path.Enable());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decodes a composite glyph and draws each component through OrderProject, or through this
        /// method again for nested composites. The stream must already sit just past the record's
        /// contour count, because the first reads here are the bounding box, and the recursive call
        /// below depends on this. All component records are read first, because drawing a component
        /// seeks the stream elsewhere.
        /// </summary>
        private void IncreaseStream(Stream fontStream, uint[] glyphOffsets, GlyphDefinition glyph, MivaFen.Graphics.PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            OtfCompositeGlyph form = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> formList = new List<OtfCompositeGlyph>();

            // skip xmin, ymin, xmax, ymax
            PdfNumberReader.ReadShort(fontStream, this.activeManager);
            PdfNumberReader.ReadShort(fontStream, this.activeManager);
            PdfNumberReader.ReadShort(fontStream, this.activeManager);
            PdfNumberReader.ReadShort(fontStream, this.activeManager);

            // Reads component records until one lacks bit 32. Bit 1 selects 16-bit arguments over
            // signed bytes; bit 8 gives one scale for both axes, bit 64 separate X and Y scales,
            // and bit 128 four values; the first matching branch wins.
            do
            {
                form = new OtfCompositeGlyph();
                formList.Add(form);
                flags = PdfNumberReader.ReadUShort(fontStream, this.activeManager);
                form.Flags = flags;
                form.GlyphIndex = PdfNumberReader.ReadUShort(fontStream, this.activeManager);
                form.XScale = 1;
                form.YScale = 1;

                // arguments are words
                if ((flags & 1) == 1)
                {
                    form.Argument1 = PdfNumberReader.ReadShort(fontStream, this.activeManager);
                    form.Argument2 = PdfNumberReader.ReadShort(fontStream, this.activeManager);
                }
                else
                {
                    form.Argument1 = (sbyte)PdfNumberReader.ReadByte(fontStream);
                    form.Argument2 = (sbyte)PdfNumberReader.ReadByte(fontStream);
                }

                if ((flags & 8) == 8)
                {
                    form.XScale = form.YScale = PdfNumberReader.ReadF2Dot14(fontStream, this.activeManager);
                }
                else if ((flags & 64) == 64)
                {
                    form.XScale = PdfNumberReader.ReadF2Dot14(fontStream, this.activeManager);
                    form.YScale = PdfNumberReader.ReadF2Dot14(fontStream, this.activeManager);
                }
                else if ((flags & 128) == 128 ||
                    flags == 4367)
                {
                    form.XScale = PdfNumberReader.ReadF2Dot14(fontStream, this.activeManager);
                    form.Scale01 = PdfNumberReader.ReadF2Dot14(fontStream, this.activeManager);
                    form.Scale10 = PdfNumberReader.ReadF2Dot14(fontStream, this.activeManager);
                    form.YScale = PdfNumberReader.ReadF2Dot14(fontStream, this.activeManager);
                }
            }
            while ((flags & 32) != 0);

            // These values are reset for each component, so a component whose flags set none of
            // them uses no scale and no offset.
            double m00 = 1;
            double m01 = 0;
            double m10 = 0;
            double m11 = 1;
            double dx = 0;
            double dy = 0;
            int glyphIndex;

            for (int i = 0; i < formList.Count; i++)
            {
                form = formList[i];
                glyphIndex = form.GlyphIndex;
                m00 = 1;
                m01 = 0;
                m10 = 0;
                m11 = 1;
                dx = 0;
                dy = 0;

                // arguments are x/y values
                if ((form.Flags & 2) == 2)
                {
                    // With bit 2 the arguments are an X/Y offset; otherwise dx and dy stay zero
                    // and the arguments go unused here.
                    dx = form.Argument1;
                    dy = form.Argument2;
                }

                // These scale flags set only the diagonal, leaving m01 and m10 at zero.
                if ((form.Flags & 8) == 8 ||
                    (form.Flags & 64) == 64)
                {
                    m00 = form.XScale;
                    m11 = form.YScale;
                }

                if ((form.Flags & 128) == 128 ||
                    form.Flags == 4367)
                {
                    dx = form.Argument1;
                    dy = form.Argument2;
                    m00 = form.XScale;
                    m01 = form.Scale01;
                    m10 = form.Scale10;
                    m11 = form.YScale;
                }

                // The component's own matrix is combined with the one passed in, so nested
                // components inherit every enclosing transform.
                MivaFen.Graphics.PdfMatrix formMatrix = new MivaFen.Graphics.PdfMatrix(m00, m01, m10, m11, dx, dy);
                if (matrix != null)
                {
                    formMatrix.Multiply(matrix);
                }

                // Checks the same bounds OrderProject uses, plus that the offset lies inside the
                // stream, before seeking to the component record.
                if (glyphIndex >= 0 && glyphIndex < glyphOffsets.Length - 1)
                {
                    uint p = glyphOffsets[glyphIndex];
                    if (glyphOffsets[glyphIndex + 1] > p + 10)
                    {
                        if (p < fontStream.Length)
                        {
                            fontStream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
                            short numberOfContours = PdfNumberReader.ReadShort(fontStream, this.activeManager);
                            // A positive contour count marks a simple component; ProcessDisk is
                            // called on the path before each one's outline is added.
                            if (numberOfContours > 0)
                            {
                                fontStream.Seek(-2, SeekOrigin.Current);

                                path.ProcessDisk();
                                this.OrderProject(fontStream, glyphOffsets, glyphIndex, glyph, formMatrix, path);
                            }
                            else if (this.compositeChain.Add(glyphIndex))
                            {
                                // Otherwise the component is treated as a composite. HashSet.Add
                                // returns false when the index is already in the chain, so a glyph
                                // that refers to itself, directly or through other composites, is
                                // skipped instead of recursing without end; the finally block
                                // removes the index even if the nested call throws.
                                try
                                {
                                    this.IncreaseStream(fontStream, glyphOffsets, glyph, formMatrix, path);
                                }
                                finally
                                {
                                    this.compositeChain.Remove(glyphIndex);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Emits path commands for each contour from decoded points and flags, where the low two
        /// flag bits are 1 for an on-curve point, 0 for a quadratic control point and 2 for a point
        /// used in pairs for three-point PrintMenu segments. Returns false once a contour starts on
        /// a type-2 point or a type-2 point lacks a partner, after any earlier commands were
        /// already emitted; BuildPage and RebuildNetwork run only when every contour succeeds.
        /// </summary>
        private bool AttachOutline(ushort[] endPoints, MivaFen.Graphics.PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            int pointIndex = 0;
            double x; double y; double x1; double y1; double prevX; double prevY;

            for (int i = 0; i < endPoints.Length; i++)
            {
                bool closeFigure = true;
                int lastPoint = endPoints[i];
                x = points[pointIndex].X;
                y = points[pointIndex].Y;
                x1 = points[lastPoint].X;
                y1 = points[lastPoint].Y;
                prevX = x;
                prevY = y;

                // get the first on curve point
                byte flag = (byte)(flags[pointIndex] & 3);

                if (flag == 2)
                {
                    return false;
                }

                // first point is off curve, the last point may be on curve
                if (flag == 0)
                {
                    // last point is on curve
                    if ((flags[lastPoint] & 3) == 1)
                    {
                        x = x1;
                        y = y1;

                        // back one point since we're using it now
                        lastPoint--;
                    }
                    else
                    {
                        // last point is also off curve
                        // we generate a fake 'on curve' point based on the first and last points
                        x = (x + x1) / 2;
                        // Example: an off-curve first point (0,0) and last point (10,4) give a
                        // start point of (5,2), which also serves as the contour's end.
                        y = (y + y1) / 2;
                        x1 = x;
                        y1 = y;
                    }

                    // Moving pointIndex back one lets the loop's pre-increment revisit the first
                    // point as a control point. Example: for points 0 to 3, with 0 off-curve and 3
                    // on-curve, the contour starts at 3, lastPoint becomes 2, and the loop visits
                    // 0, 1 and 2 before closing back to 3.
                    pointIndex--;
                }

                path.SearchIcon(x, y);
                while (pointIndex < lastPoint)
                {
                    pointIndex++;
                    flag = (byte)(flags[pointIndex] & 3);
                    if (flag == 1)
                    {
                        path.HideActivator(points[pointIndex].X, points[pointIndex].Y);
                    }
                    else
                    {
                        if (flag == 0)
                        {
                            // Consecutive off-curve points get an implied on-curve midpoint
                            // between them. Example: off (0,0), off (10,0), on (10,10) give a
                            // segment controlled by (0,0) that ends at (5,0), then one controlled
                            // by (10,0) that ends at (10,10).
                            bool found = false;
                            prevX = points[pointIndex].X;
                            prevY = points[pointIndex].Y;

                            while (pointIndex < lastPoint)
                            {
                                pointIndex++;
                                flag = (byte)(flags[pointIndex] & 3);
                                double pointX = points[pointIndex].X;
                                double pointY = points[pointIndex].Y;
                                if (flag == 1)
                                {
                                    path.IncreaseGroup(prevX, prevY, pointX, pointY);
                                    found = true;
                                    break;
                                }

                                // A type-2 point inside a run of quadratic control points ends the
                                // whole outline with false.
                                if (flag != 0)
                                {
                                    return false;
                                }

                                double cx = (prevX + pointX) / 2;
                                double cy = (prevY + pointY) / 2;

                                path.IncreaseGroup(prevX, prevY, cx, cy);
                                prevX = pointX;
                                prevY = pointY;
                            }

                            if (found)
                            {
                                continue;
                            }
                            else
                            {
                                // The run reached the contour end without an on-curve point, so
                                // the last control curves back to the start point; the closing
                                // call below is skipped because the contour is already back at its
                                // start.
                                path.IncreaseGroup(prevX, prevY, x, y);
                                closeFigure = false;
                                break;
                            }
                        }
                        else
                        {
                            // A type-2 point needs a second type-2 point right after it inside the
                            // contour. The pair and the point after them go to PrintMenu, and when
                            // the pair ends the contour, the start point takes the third place and
                            // closes it.
                            if (pointIndex + 1 > lastPoint || (flags[pointIndex + 1] & 3) != 2)
                            {
                                return false;
                            }

                            pointIndex += 2;

                            double x0 = points[pointIndex - 2].X;
                            double y0 = points[pointIndex - 2].Y;
                            double cp1x = points[pointIndex - 1].X;
                            double cp1y = points[pointIndex - 1].Y;

                            if (pointIndex <= lastPoint)
                            {
                                double cp2x = points[pointIndex].X;
                                double cp2y = points[pointIndex].Y;
                                path.PrintMenu(x0, y0, cp1x, cp1y, cp2x, cp2y);
                            }
                            else
                            {
                                path.PrintMenu(x0, y0, cp1x, cp1y, x, y);
                                closeFigure = false;
                                break;
                            }
                        }
                    }
                }

                if (closeFigure)
                {
                    path.HideActivator(x, y);
                }

                // Resetting from endPoints rather than the working lastPoint keeps the next
                // contour aligned even when lastPoint was moved back for an off-curve start.
                pointIndex = endPoints[i] + 1;
            }

            path.BuildPage();
            path.RebuildNetwork();

            return true;
        }
    }
}

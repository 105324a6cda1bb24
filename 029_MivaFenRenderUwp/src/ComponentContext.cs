/*
 * Reads TrueType glyph outlines from a stream holding glyf data and turns them into path calls. A
 * caller-supplied offsets array gives each glyph's data the range offsets[i] to offsets[i+1].
 * ReadSimpleGlyph decodes flags and delta-coded coordinates, transforms the points and hands them
 * to BuildContours. BuildContours walks each contour, emitting path calls, and then finishes the
 * path. ReadCompositeGlyph reads the component records and recurses into each component with a
 * combined matrix, tracking visited glyph indices so that self-containing glyphs stop.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
    internal class ComponentContext
    {
        /// <summary>
        /// Scratch space passed to every PdfNumberReader multi-byte read; one buffer serves all
        /// reads of this instance.
        /// </summary>
        byte[] buffer;
        TeltanexToken token;
        internal ComponentContext(TeltanexToken token)
        {
            this.token = token;
            this.buffer = new byte[32];
        }

        /// <summary>
        /// Decodes one simple glyph and, if its contours build, adds the path result to
        /// glyph.ConnectView. Malformed data makes it return without touching the glyph, leaving
        /// the stream wherever reading stopped.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            // offsets[glyphIndex + 1] must exist, because the glyph's length is the gap to the
            // next offset.
            if (glyphIndex < 0 || glyphIndex + 1 >= offsets.Length) return;
            uint glyphOffset = offsets[glyphIndex];
            // Data of 10 bytes or less holds at most the header (contour count plus four bounds),
            // so it has no outline; for example, offsets 100 and 110 give 10 and return.
            if (offsets[glyphIndex + 1] - glyphOffset <= 10) return;
            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(stream, buffer);
            // Zero or negative counts (empty or composite glyphs) and counts above 128 are
            // rejected.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            short xMin = PdfNumberReader.ReadShort(stream, buffer);
            short yMin = PdfNumberReader.ReadShort(stream, buffer);
            short xMax = PdfNumberReader.ReadShort(stream, buffer);
            short yMax = PdfNumberReader.ReadShort(stream, buffer);

            // Four extra points, left at their default coordinates, are appended after the
            // outline, so the point and flag arrays hold pointCount + 4 entries.
            PdfPoint[] phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int j = 0;



            ushort[] endPoints = new ushort[contourCount];
            for (j = 0; j < contourCount; j++)
            {
                endPoints[j] = PdfNumberReader.ReadUShort(stream, buffer);
                // End-point indices must not decrease; for example, 5 followed by 3 aborts the
                // glyph.
                if (j > 0 && endPoints[j] < endPoints[j - 1])
                {
                    return;
                }
            }

            int instructionLength = PdfNumberReader.ReadUShort(stream, buffer);
            // Hinting instructions are skipped, not run.
            stream.Seek(instructionLength, SeekOrigin.Current);

            // The last contour's end index gives the point total: ends {3, 7} mean 8 points.
            int pointCount = (int)endPoints[endPoints.Length - 1] + 1;
            // Every point needs at least one flag byte, so fewer remaining bytes than points means
            // the data is truncated.
            if (stream.Length - stream.Position < pointCount) return;
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];

            for (j = 0; j < pointCount; j++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[j] = flag;
                points[j] = new PdfPoint();
                // Bit 0x08 means the next byte is a repeat count, and the same flag is copied to
                // that many following points. The outer j++ then moves past the last copy. Copies
                // beyond pointCount are dropped, but the count byte is still consumed.
                if ((flags[j] & 0x08) == 8)
                {

                    for (byte repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > 0; repeat--)
                    {
                        j++;
                        if (j < pointCount)
                        {
                            flags[j] = flag;
                            points[j] = new PdfPoint();
                        }
                    }
                }
            }

            int delta = 0;
            int coordinate = 0;
            for (j = 0; j < pointCount; j++)
            {
                delta = 0;
                // Bit 0x02 means a one-byte magnitude whose sign comes from bit 0x10 (set means
                // positive). Without 0x02, bit 0x10 set means the same x as before (delta 0), and
                // clear means a signed 16-bit delta. Example: previous x is 100, the flag is short
                // without 0x10, and the byte is 5, giving 95.
                if ((flags[j] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[j] & 0x10) == 0) //...1 ....
                    {
                        delta = -delta;
                    }
                }
                else
                {
                    if ((flags[j] & 0x10) == 0)
                    {
                        delta = PdfNumberReader.ReadShort(stream, buffer);
                    }
                }

                // Coordinates are running sums starting at 0, so each stored value is absolute.
                coordinate = coordinate + delta;
                points[j].X = coordinate;

                // Clearing bits 0x02 and 0x10 leaves the on-curve bit as the only one set in the
                // low two bits, which is what BuildContours reads with & 3.
                flags[j] = (byte)(flags[j] & ~0x12); //change bit

            }

            delta = 0;
            coordinate = 0;
            for (j = 0; j < pointCount; j++)
            {
                delta = 0;

                // Same encoding as x, using bit 0x04 for a one-byte delta and bit 0x20 for the
                // sign or a repeated value.
                if ((flags[j] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[j] & 0x20) == 0) //..1. ....
                    {
                        delta = -delta;
                    }
                }
                else
                {
                    if ((flags[j] & 0x20) == 0)
                    {
                        delta = PdfNumberReader.ReadShort(stream, buffer);
                    }
                }

                coordinate = coordinate + delta;
                points[j].Y = coordinate;
                flags[j] = (byte)(flags[j] & ~0x12);  //change bit

            }


            // The extra points go after the real ones, so the contour indices in endPoints stay
            // valid.
            Array.Copy(phantomPoints, 0, points, pointCount, phantomPoints.Length);
            pointCount = pointCount + phantomPoints.Length;

            if (phantomPoints[0].X != 0)
            {
                double xoffs = phantomPoints[0].X;
                for (j = 0; j < pointCount; j++)
                {
                    points[j].X = points[j].X - xoffs;

                }
            }


            // A null matrix leaves the points in font units; composite components pass their
            // combined transform here.
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }
            // Exceptions from contour building are swallowed, so a bad glyph yields no outline
            // instead of failing the caller; a false result likewise adds nothing.
            try
            {
                if (BuildContours(endPoints, points, flags, path))
                {
                    glyph.ConnectView.Add(path.AddEmulator());
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Expects the stream just past the glyph's contour count, since it starts by reading the
        /// four bounds. All component records are read first, and then each component is drawn
        /// through ReadSimpleGlyph or a recursive call.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited)
        {

            OtfCompositeGlyph component = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();
            PdfNumberReader.ReadShort(stream, buffer);
            short yMin = PdfNumberReader.ReadShort(stream, buffer);


            short xMax = PdfNumberReader.ReadShort(stream, buffer);
            short yMax = PdfNumberReader.ReadShort(stream, buffer);


            // Records are read until one lacks bit 0x0020, so at least one record is always read.
            do
            {
                component = new OtfCompositeGlyph();
                components.Add(component);

                ushort type = PdfNumberReader.ReadUShort(stream, buffer);
                flags = type;

                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(stream, buffer);

                component.XScale = 1d;
                component.YScale = 1d;
                // Bit 0x0001 selects signed 16-bit arguments; otherwise they are signed bytes, so
                // byte 0xFF becomes -1.
                if ((flags & 0x0001) == 0x0001)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
                    component.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
                }
                else
                {
                    component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Scales are 2.14 fixed-point: 0x0008 gives one uniform scale, 0x0040 separate x
                // and y scales, and 0x0080 a full 2x2 matrix. The 0x110F value also takes the 2x2
                // branch. With none of these, both scales stay 1.
                if ((flags & 0x0008) == 0x0008)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & 0x0040) == 0x0040)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
                else if ((flags & 0x0080) == 0x0080 || flags == 0x110F)
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }

            } while ((flags & 0x0020) != 0);

            // These values are reset for each component.
            double XScale = 1d;
            double scale01 = 0d;
            double scale10 = 0d;
            double YScale = 1d;
            double xoffs = 0d;
            double yoffs = 0d;
            int glyphIndex;
            for (int i = 0; i < components.Count; i++)
            {

                {
                    component = components[i];
                }
                glyphIndex = component.GlyphIndex;
                // Values are reset for each component, so one component's transform never carries
                // into the next.
                XScale = 1d; scale01 = 0d; scale10 = 0d; YScale = 1d; xoffs = 0d; yoffs = 0d;

                // The arguments count as an offset only with bit 0x0002; otherwise the offset
                // stays 0 here.
                if ((component.Flags & 0x0002) == 0x0002)
                {
                    xoffs = component.Argument1;
                    yoffs = component.Argument2;
                }

                if ((component.Flags & 0x0008) == 0x0008 || (component.Flags & 0x0040) == 0x0040)
                {
                    XScale = component.XScale;
                    YScale = component.YScale;
                }


                // The 2x2 case takes the arguments as offsets whether or not bit 0x0002 is set.
                if ((component.Flags & 0x0080) == 0x0080 || component.Flags == 0x110F)
                {
                    xoffs = component.Argument1;
                    yoffs = component.Argument2;
                    XScale = component.XScale;
                    scale01 = component.Scale01;
                    scale10 = component.Scale10;
                    YScale = component.YScale;
                }

                // The component's matrix is multiplied by the parent matrix, so nested components
                // keep every ancestor's transform.
                PdfMatrix transform = new PdfMatrix(XScale, scale01, scale10, YScale, xoffs, yoffs);
                if (matrix != null)
                {
                    transform.Multiply(matrix);
                }

                // visited holds the glyph indices on the current recursion chain. An index is
                // added before descending and removed after. A glyph may therefore repeat across
                // sibling components, but a glyph that contains itself is skipped.
                if (glyphIndex >= 0 && glyphIndex + 1 < offsets.Length && visited.Contains(glyphIndex) == false)
                {
                    visited.Add(glyphIndex);
                    uint offset = offsets[glyphIndex];
                    // Same rule as the simple reader: more than 10 bytes of data, and a start
                    // inside the stream.
                    if (offsets[glyphIndex + 1] > offset + 10)
                    {
                        if (offset < stream.Length)
                        {
                            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
                            short contourCount = PdfNumberReader.ReadShort(stream, buffer);
                            // A positive count marks a simple glyph. Zero or negative counts are
                            // read as another composite, with the stream left just after the count
                            // as ReadCompositeGlyph expects.
                            if (contourCount > 0) // simple glyph
                            {
                                stream.Seek(-2, SeekOrigin.Current);

                                path.TestProcess();
                                ReadSimpleGlyph(stream, offsets, glyphIndex, glyph, transform, path);
                            }
                            else // compose glyph
                            {
                                ReadCompositeGlyph(stream, offsets, glyph, transform, path, visited);
                            }
                        }
                    }

                    visited.Remove(glyphIndex);
                }
            }
        }


        /// <summary>
        /// Emits FreeReference for each contour start, RegisterAssistant for on-curve points,
        /// InsertBitmap for a control point plus an end point, and ViewRegistry for a control pair
        /// plus an end point. Returns false on a flag pattern it can't place, skipping
        /// DisposeOutline and SortConfig. Otherwise both run once after all contours.
        /// </summary>
        private bool BuildContours(ushort[] endPoints, PdfPoint[] points, byte[] pointFlags, ExtensibleGraphicPath path)
        {

            int begin = 0, end;

            byte flags;
            bool last_point_online;
            double pX, pY, bX, bY, eX, eY;


            for (int dx = 0; dx < endPoints.Length; dx++)
            {
                last_point_online = true;
                end = endPoints[dx];
                pX = points[begin].X;
                pY = points[begin].Y;
                bX = points[end].X;
                bY = points[end].Y;

                // Only the low two bits matter: 1 is on-curve, 0 is a single control point, and 2
                // is the first of a control pair. A contour that starts with 2 fails.
                flags = (byte)(pointFlags[begin] & 3);

                if (flags == 2)
                {
                    return false;
                }

                // A contour that starts off-curve needs an on-curve start. If the last point is
                // on-curve it becomes the start, and end drops so that point isn't drawn twice.
                // Otherwise the start is the midpoint of the first and last points: first (0,0)
                // and last (10,20) give (5,10). begin-- makes the loop's first begin++ revisit the
                // first point.
                if (flags == 0) //off curve
                {
                    if ((pointFlags[end] & 3) == 1) //on line
                    {
                        pX = bX;
                        pY = bY;
                        end--;
                    }
                    else
                    {
                        pX = (pX + bX) / 2;
                        pY = (pY + bY) / 2;
                        bX = pX;
                        bY = pY;
                    }

                    begin--;
                }

                path.FreeReference(pX, pY);

                while (begin < end)
                {
                    begin++;
                    flags = (byte)(pointFlags[begin] & 3);

                    if (flags == 1)
                    {
                        path.RegisterAssistant(points[begin].X, points[begin].Y);
                    }
                    else if (flags == 0) // optional points 
                    {
                        // In a run of off-curve points, each adjacent pair gets an implied
                        // on-curve midpoint. Example: start A is on-curve, then B off, C off, D
                        // on; this gives InsertBitmap(B, mid(B,C)) and then InsertBitmap(C, D).
                        bool gIsOnLine = false;

                        bX = points[begin].X; // start optional
                        bY = points[begin].Y;

                        while (begin < end)
                        {
                            begin++;
                            flags = (byte)(pointFlags[begin] & 3);

                            eX = points[begin].X;
                            eY = points[begin].Y;

                            if (flags == 1)
                            {
                                path.InsertBitmap(bX, bY, eX, eY);
                                gIsOnLine = true;
                                break;
                            }
                            else if (flags == 0) // off curve consectutive points
                            {
                                double lastOffX = (bX + eX) / 2;
                                double lastOffY = (bY + eY) / 2;
                                // generate implied on curve points between
                                path.InsertBitmap(bX, bY, lastOffX, lastOffY);
                                bX = eX;
                                bY = eY;
                            }
                            else
                            {
                                return false; // unknown flags
                            }
                        }

                        if (gIsOnLine) // point generated via end flag is "online" point
                        {
                            continue; // go to outer while
                        }

                        // The run reached the contour end without an on-curve point, so it closes
                        // onto the start point and skips the closing RegisterAssistant.
                        path.InsertBitmap(bX, bY, pX, pY);
                        last_point_online = false;

                        break;
                    }
                    else // conic curve
                    {
                        // A control pair needs a second point flagged 2 within the same contour.
                        if (begin + 1 > end || (pointFlags[begin + 1] & 3) != 2)
                        {
                            return false; // invalid format
                        }

                        begin += 2;

                        double gx0 = points[begin - 2].X;
                        double gy0 = points[begin - 2].Y;
                        double gx1 = points[begin - 1].X;
                        double gy1 = points[begin - 1].Y;
                        // If the pair ends the contour, the curve finishes at the start point
                        // instead of a third point.
                        if (begin <= end)
                        {
                            double endPointX = points[begin].X;
                            double endPointY = points[begin].Y;

                            path.ViewRegistry(gx0, gy0, gx1, gy1, endPointX, endPointY);
                        }
                        else
                        {
                            // Last point is going to be our beginning.
                            path.ViewRegistry(gx0, gy0, gx1, gy1, pX, pY);
                            last_point_online = false;
                            break;
                        }
                    }
                }

                // Closes the contour back to its start unless a curve already ended there.
                if (last_point_online)
                {
                    path.RegisterAssistant(pX, pY);
                }

                // Taken from endPoints rather than end, because end may have been decremented and
                // the walk may have stopped early.
                begin = endPoints[dx] + 1;
            }

            path.DisposeOutline();
            path.SortConfig();
            return true;
        }
    }
}

/*
 * Decodes TrueType glyph outlines from a font stream, located through a loca offset array, into
 * calls on an ExtensibleGraphicPath, and adds each finished path to the GlyphDefinition's
 * CheckClient list. LoadSimpleGlyph reads one glyph's contour ends, flags and delta-coded
 * coordinates, applies an optional transform and hands the points to BuildGlyphPath.
 * BuildGlyphPath walks each contour and passes its start point, on-curve points and curve control
 * points to the path. LoadCompositeGlyph reads component records, builds a matrix per component
 * combined with the parent transform, and loads each component as a simple glyph or, recursively,
 * as another composite. The stream, the path object and a small scratch buffer are shared by all
 * these calls, and each method seeks the stream for itself.
 */
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ActivityType
    {
        /// <summary>
        /// Scratch space passed to every multi-byte number read, so all reads in this class reuse
        /// one 32-byte array.
        /// </summary>
        private byte[] buffer;

        private QueueSite service;

        internal ActivityType(QueueSite service)
        {
            this.service = service;
            this.buffer = new byte[32];
        }

        /// <summary>
        /// Reads the simple glyph at loca[glyphIndex] and, if its outline builds, adds
        /// gp.CopyForm() to glyphDef.CheckClient. The glyph's byte length is loca[glyphIndex + 1]
        /// minus loca[glyphIndex], so loca needs one more entry than there are glyphs. Out-of-range
        /// indices, glyphs of 10 bytes or less, contour counts outside 1..128 and truncated data
        /// all return without adding anything.
        /// </summary>
        private void LoadSimpleGlyph(Stream stream, uint[] loca, Int32 glyphIndex, GlyphDefinition glyphDef, PdfMatrix transform, ExtensibleGraphicPath gp)
        {
            if (glyphIndex < 0 || glyphIndex >= loca.Length - 1)
            {
                return;
            }
            UInt32 glyphOffset = loca[glyphIndex];
            if (loca[glyphIndex + 1] - glyphOffset <= 10)
            {
                //empty glyph
                return;
            }
            stream.Seek(loca[glyphIndex], SeekOrigin.Begin);
            Int16 numberOfContours = Services.PdfNumberReader.ReadShort(stream, this.buffer);
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }
            // Skips the four 16-bit bounding-box values that follow the contour count in the glyph
            // header.
            Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Services.PdfNumberReader.ReadShort(stream, this.buffer);
            // Four default points copied after the outline points; BuildGlyphPath never reaches
            // them because contour ends stay below the original point count.
            PdfPoint[] phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            Int32 j = 0;
            UInt16[] endPtsOfContours = new UInt16[numberOfContours];
            for (j = 0; j < numberOfContours; j++)
            {
                endPtsOfContours[j] = Services.PdfNumberReader.ReadUShort(stream, this.buffer);
            }
            // Hinting instructions are not interpreted, only skipped by their byte length.
            Int32 instructionLength = Services.PdfNumberReader.ReadUShort(stream, this.buffer);
            //skip instructions
            stream.Seek(instructionLength, SeekOrigin.Current);
            // End indices are inclusive, so the last one plus one is the point count: for ends {3,
            // 7} there are 8 points.
            Int32 pointCount = endPtsOfContours[endPtsOfContours.Length - 1] + 1;
            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // the data is cut short.
            if ((stream.Length - stream.Position) < pointCount)
            {
                return;
            }
            // An end index at or past pointCount would point outside the outline points that
            // BuildGlyphPath indexes.
            for (j = 0; j < numberOfContours; j++)
            {
                if (endPtsOfContours[j] >= pointCount)
                {
                    return;
                }
            }
            // Both arrays get four extra slots for the phantom points copied in later.
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];
            j = 0;
            for (; j < pointCount; j++)
            {
                byte flag = (byte)Services.PdfNumberReader.ReadByte(stream);
                flags[j] = flag;
                points[j] = new PdfPoint();
                // Bit 0x08 means the next byte is a repeat count: flag 0x09 followed by 2 gives
                // this point and the next two the same flag. Repeats past pointCount are still
                // consumed from the stream but dropped.
                if ((flags[j] & 8) == 8)
                {
                    byte repeatCount = (byte)Services.PdfNumberReader.ReadByte(stream);
                    while (repeatCount > 0)
                    {
                        j++;
                        if (j < pointCount)
                        {
                            flags[j] = flag;
                            points[j] = new PdfPoint();
                        }
                        repeatCount--;
                    }
                }
            }

            Int32 val = 0;
            Int32 x = 0;
            j = 0;
            // Bit 0x02 marks a one-byte x delta whose sign comes from bit 0x10 (set means
            // positive); without 0x02, bit 0x10 set means x repeats the previous value and clear
            // means a signed 16-bit delta follows. Deltas accumulate: flags 0x13, 0x03, 0x11 with
            // bytes 5 and 7 give x = 5, -2, -2.
            for (; j < pointCount; j++)
            {
                val = 0;
                if ((flags[j] & 0x02) != 0)
                {
                    val = Services.PdfNumberReader.ReadByte(stream);
                    if ((flags[j] & 0x10) == 0)
                    {
                        val = -val;
                    }
                }
                else if ((flags[j] & 0x10) == 0)
                {
                    val = Services.PdfNumberReader.ReadShort(stream, this.buffer);
                }
                x = x + val;
                points[j].X = x;
                // Clearing bits 0x02 and 0x10 leaves bit 0x01, the on-curve flag, as the only bit
                // BuildGlyphPath sees through its 0x03 mask; 0x13 becomes 0x01.
                flags[j] = (byte)(flags[j] & ~0x12);
            }

            // Y uses the same scheme with bit 0x04 for one-byte deltas and bit 0x20 for sign or
            // repeat, accumulating again from 0.
            x = 0;
            j = 0;
            for (; j < pointCount; j++)
            {
                val = 0;
                if ((flags[j] & 0x04) != 0)
                {
                    val = Services.PdfNumberReader.ReadByte(stream);
                    if ((flags[j] & 0x20) == 0)
                    {
                        val = -val;
                    }
                }
                else if ((flags[j] & 0x20) == 0)
                {
                    val = Services.PdfNumberReader.ReadShort(stream, this.buffer);
                }
                x = x + val;
                points[j].Y = x;
                flags[j] = (byte)(flags[j] & ~0x12);
            }

            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            // The count now includes the phantom points, so the transform below covers them too.
            pointCount += 4;

            if (phantomPoints[0].X != 0)
            {
                double shiftX = phantomPoints[0].X;
                j = 0;
                for (; j < pointCount; j++)
                {
                    points[j].X = points[j].X - shiftX;
                }
            }

            // With a null transform the points stay in the glyph's own units.
            if (transform != null)
            {
                transform.TransformPoints(points);
            }

            // Any exception while building or copying the path is caught and discarded, so a
            // malformed glyph just adds nothing.
            try
            {
                if (BuildGlyphPath(endPtsOfContours, points, flags, gp))
                {
                    glyphDef.CheckClient.Add(gp.CopyForm());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the component records of a composite glyph and loads each referenced glyph through
        /// a per-component matrix. The stream must sit just past the glyph's contour count, which
        /// is where the recursive call below leaves it. compositeGlyphs holds the glyph indices on
        /// the current recursion path: an index is added before its load and removed after, so a
        /// glyph that refers back to itself is skipped, while one glyph may still serve several
        /// sibling components.
        /// </summary>
        private void LoadCompositeGlyph(Stream stream, uint[] loca, GlyphDefinition glyphDef, PdfMatrix transform, ExtensibleGraphicPath gp, HashSet<int> compositeGlyphs)
        {
            // All records are read into this list before any component is loaded, because loading
            // a component seeks the stream away from the records.
            List<Graphics.Fonts.Otf.OtfCompositeGlyph> glyphs = new List<Graphics.Fonts.Otf.OtfCompositeGlyph>();
            uint glyphOffset;
            Graphics.Fonts.Otf.OtfCompositeGlyph glyph = null;
            ushort flags = 0;

            // Skips the four bounding-box values.
            Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Services.PdfNumberReader.ReadShort(stream, this.buffer);
            Services.PdfNumberReader.ReadShort(stream, this.buffer);

            //read composite glyphs
            do
            {
                glyph = new Graphics.Fonts.Otf.OtfCompositeGlyph();
                glyphs.Add(glyph);
                glyph.Flags = flags = Services.PdfNumberReader.ReadUShort(stream, this.buffer);
                glyph.GlyphIndex = Services.PdfNumberReader.ReadUShort(stream, this.buffer);
                glyph.XScale = 1;
                glyph.YScale = 1;
                if ((flags & 0x0001) == 0x0001)//ARG_1_AND_2_ARE_WORDS
                {
                    glyph.Argument1 = Services.PdfNumberReader.ReadShort(stream, this.buffer);
                    glyph.Argument2 = Services.PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    glyph.Argument1 = (sbyte)Services.PdfNumberReader.ReadByte(stream);
                    glyph.Argument2 = (sbyte)Services.PdfNumberReader.ReadByte(stream);
                }

                // Scale values are F2Dot14 fixed point and the three branches exclude each other,
                // so the flags decide whether 0, 2, 4 or 8 more bytes follow.
                if ((flags & 0x0008) == 0x0008)//WE_HAVE_A_SCALE
                {
                    glyph.XScale = glyph.YScale = Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 0x0040) == 0x0040)//WE_HAVE_AN_X_AND_Y_SCALE
                {
                    glyph.XScale = Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyph.YScale = Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & 0x0080) == 0x0080 || flags == 4367)//WE_HAVE_A_TWO_BY_TWO || (Microsoft cambria bold case)
                {
                    glyph.XScale = Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyph.Scale01 = Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyph.Scale10 = Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    glyph.YScale = Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            } while ((flags & 0x20) != 0);//MORE_COMPONENTS

            //transformation matrix
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;
            int i;

            int j = 0;
            for (; j < glyphs.Count; j++)
            {
                glyph = glyphs[j];
                i = glyph.GlyphIndex;
                // The matrix restarts as identity for every component; bit 0x0002 makes the two
                // arguments the x and y offset, otherwise the offsets stay 0 unless the two-by-two
                // branch below sets them.
                a = 1;
                b = 0;
                c = 0;
                d = 1;
                e = 0;
                f = 0;
                if ((glyph.Flags & 0x0002) == 0x0002)//ARGS_ARE_XY_VALUES
                {
                    e = glyph.Argument1;
                    f = glyph.Argument2;
                }
                if ((glyph.Flags & 0x0008) == 0x0008 || (glyph.Flags & 0x0040) == 0x0040)
                {
                    a = glyph.XScale;
                    d = glyph.YScale;
                }
                // This test is not chained with else, so it overrides the scale-only values with
                // the full 2x2 matrix and also takes the arguments as offsets.
                if ((glyph.Flags & 0x0080) == 0x0080 || glyph.Flags == 4367)// WE_HAVE_A_TWO_BY_TWO, || (Microsoft cambria bold case)
                {
                    e = glyph.Argument1;
                    f = glyph.Argument2;
                    a = glyph.XScale;
                    b = glyph.Scale01;
                    c = glyph.Scale10;
                    d = glyph.YScale;
                }

                // Example: scale 0.5 with offsets (100, 0) gives matrix (0.5, 0, 0, 0.5, 100, 0),
                // which is then combined with the parent transform, so nested components pick up
                // every enclosing matrix.
                PdfMatrix matrix = new PdfMatrix(a, b, c, d, e, f);
                if (transform != null)
                {
                    matrix.Multiply(transform);
                }

                // Same index bounds as in LoadSimpleGlyph; an index outside them silently skips
                // the component.
                if (i >= 0 && i < loca.Length - 1)
                {
                    bool visited = compositeGlyphs.Contains(i);
                    if (!visited)
                    {
                        bool added = compositeGlyphs.Add(i);
                        glyphOffset = loca[i];
                        // Components of 10 bytes or less and offsets past the stream end are
                        // skipped, matching the empty-glyph test in LoadSimpleGlyph.
                        if (loca[i + 1] > glyphOffset + 10)
                        {
                            if (glyphOffset < stream.Length)
                            {
                                stream.Seek(loca[i], SeekOrigin.Begin);
                                short numberOfContours = Services.PdfNumberReader.ReadShort(stream, this.buffer); //higher level stream reader is faster than lower level one
                                // A positive count means a simple glyph; zero or negative recurses
                                // as another composite, with the stream already past the count as
                                // that call expects.
                                if (numberOfContours > 0)
                                {
                                    //return the stream position back 2 bytes for simple glyph
                                    stream.Seek(-2, SeekOrigin.Current);
                                    // FormatPackage is called on the shared path before each
                                    // simple component, and each simple component adds its own
                                    // entry to glyphDef.CheckClient.
                                    gp.FormatPackage();
                                    LoadSimpleGlyph(stream, loca, i, glyphDef, matrix, gp);
                                }
                                else //compound glyph can include another compound glyph
                                {
                                    LoadCompositeGlyph(stream, loca, glyphDef, matrix, gp, compositeGlyphs);
                                }
                            }
                        }
                        // Removing the index after the load lets later components use the same
                        // glyph again.
                        bool removed = compositeGlyphs.Remove(i);
                    }
                }
            }
        }

        /// <summary>
        /// Walks each contour and feeds the shared path: PublishTemplate gets the contour start,
        /// DisconnectClient gets on-curve points, EnableDatabase gets a control point and an end
        /// point, SelectDevice gets three points, and a final DisconnectClient returns to the start
        /// unless the contour closed through a curve. Flags must already be reduced so that bit
        /// 0x01 marks on-curve points. Returns false, with the path partly fed, when a flag pattern
        /// can't be followed; on success it calls TestPage and ClearClient.
        /// </summary>
        private bool BuildGlyphPath(ushort[] endPtsOfContours, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath gp)
        {
            double startX, startY, X, Y, fx, fy;
            int startPoint = 0;

            Int32 i, endPoint;
            byte flag;
            bool flagsConstancy;
            // Example: off P0, on P1, off P2, off P3 start at mid(P0, P3) and give
            // EnableDatabase(P0, P1), EnableDatabase(P2, mid(P2, P3)), EnableDatabase(P3, start),
            // with no closing DisconnectClient.
            for (i = 0; i < endPtsOfContours.Length; i++)
            {
                flagsConstancy = true;
                endPoint = endPtsOfContours[i];
                startX = points[startPoint].X;
                startY = points[startPoint].Y;
                X = points[endPoint].X;
                Y = points[endPoint].Y;
                fx = startX;
                fy = startY;
                flag = (byte)(flags[startPoint] & 0x03);
                if (flag == 0x02) // off-curve point
                {
                    return false;
                }
                // When the first point is off-curve, the contour starts at the last point if that
                // one is on-curve (which is then dropped from the walk), otherwise at the midpoint
                // of first and last; startPoint is decremented so the walk begins at the first
                // point itself.
                if (flag == 0x00) // On-curve point
                {
                    if ((flags[endPoint] & 0x03) == 0x01) // On-curve point
                    {
                        startX = X;
                        startY = Y;
                        endPoint--;
                    }
                    else // Off-curve point
                    {
                        startX = (startX + X) / 2;
                        startY = (startY + Y) / 2;
                        X = startX;
                        Y = startY;
                    }
                    startPoint--;
                }
                gp.PublishTemplate(startX, startY);

                while (startPoint < endPoint)
                {
                    startPoint++;
                    flag = (byte)(flags[startPoint] & 0x03);

                    if (flag == 0x01) // On-curve point
                    {
                        gp.DisconnectClient(points[startPoint].X, points[startPoint].Y);
                    }
                    else if (flag == 0x00) // Off-curve point
                    {
                        //fix for Conic and Arial O glyph
                        bool ready;
                        double cx, cy, x, y;
                        ready = false;
                        // Consecutive off-curve points imply an on-curve midpoint between them:
                        // for off A, off B, on C the calls are EnableDatabase(A, mid(A, B)) then
                        // EnableDatabase(B, C).
                        fx = points[startPoint].X;
                        fy = points[startPoint].Y;
                        while (startPoint < endPoint) // Each two off-curve points 
                        {
                            startPoint++;
                            flag = (byte)(flags[startPoint] & 0x03);

                            // Read two points 
                            cx = points[startPoint].X;
                            cy = points[startPoint].Y;
                            if (flag == 0x01) // On-curve point
                            {
                                gp.EnableDatabase(fx, fy, cx, cy);
                                ready = true;
                                break;
                            }
                            else if (flag == 0x00) // Off-curve point
                            {
                                // Calculate implicit point 
                                x = (fx + cx) / 2;
                                y = (fy + cy) / 2;

                                gp.EnableDatabase(fx, fy, x, y);
                                fx = cx;
                                fy = cy;
                                continue;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        // If the run reached the contour end without an on-curve point, the last
                        // control curves back to the contour start and the closing line is
                        // skipped.
                        if (ready)
                        {
                            continue;
                        }
                        gp.EnableDatabase(fx, fy, startX, startY);
                        flagsConstancy = false;
                        break;
                    }
                    else // off-curve, quadratic bezier
                    {
                        // Two points with mask 0x02 in a row are taken with the point after them
                        // as one three-point segment; a lone one fails the whole build.
                        if (startPoint + 1 > endPoint || (flags[startPoint + 1] & 0x03) != 0x02)
                        {
                            return false;
                        }

                        startPoint += 2;
                        double c1x = points[startPoint - 2].X;
                        double c1y = points[startPoint - 2].Y;
                        double p1x = points[startPoint - 1].X;
                        double p1y = points[startPoint - 1].Y;
                        //end point may lie beyond the last point of the contour
                        if (startPoint <= endPoint)
                        {
                            double c2x = points[startPoint].X;
                            double c2y = points[startPoint].Y;
                            gp.SelectDevice(c1x, c1y, p1x, p1y, c2x, c2y);
                            continue;
                        }
                        else
                        {
                            // Running past the contour end closes onto the start point instead,
                            // and no closing line follows.
                            gp.SelectDevice(c1x, c1y, p1x, p1y, startX, startY);
                            flagsConstancy = false;
                            break;
                        }
                    }
                }
                if (flagsConstancy)
                {
                    gp.DisconnectClient(startX, startY); //fix for TISC_N.TTF character " but G = 2 and V = 5 are coincide
                }
                // Uses the stored end index rather than endPoint, because endPoint may have been
                // decremented for this contour.
                startPoint = endPtsOfContours[i] + 1;
            }
            gp.TestPage();
            gp.ClearClient();
            return true;
        }
    }
}

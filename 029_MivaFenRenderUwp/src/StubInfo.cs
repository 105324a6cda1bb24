/*
 * Decodes TrueType glyf-table outlines from a stream into path commands. FormatCommand reads a
 * composite glyph's component records and builds an affine matrix for each component, combined
 * with the caller's matrix. It then hands each component to OpenDatabase when its contour count is
 * positive, or back to itself otherwise; openComposites stops reference cycles. OpenDatabase reads
 * a simple glyph's contour ends, run-length flags and delta-coded coordinates, transforms the
 * points, and passes them to ClearNetwork. ClearNetwork turns on- and off-curve points into lines
 * and curves on the path. The parentMessage buffer is shared scratch space for every multi-byte
 * read, so calls on one instance must not run concurrently.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;
using System.IO;
using MivaFen.Services;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal partial class StubInfo
    {
        /// <summary>
        /// Scratch buffer handed to every ReadShort, ReadUShort and ReadF2Dot14 call in this class;
        /// it is created once in the constructor and reused for all reads.
        /// </summary>
        private byte[] parentMessage;
        private WindowEventArgs firstMessage;
        /// <summary>
        /// Glyph indexes of composite glyphs being expanded on the current recursion path.
        /// FormatCommand adds an index before recursing and removes it in a finally block, so a
        /// composite that refers to itself, directly or through other composites, is skipped
        /// instead of recursing without end.
        /// </summary>
        private readonly HashSet<int> openComposites = new HashSet<int>();

        internal StubInfo(WindowEventArgs parentMessage)
        {
            firstMessage = parentMessage;
            this.parentMessage = new byte[32];
        }

        /// <summary>
        /// Draws the simple glyph at glyphIndex. Its bytes span glyphOffsets[glyphIndex] up to
        /// glyphOffsets[glyphIndex + 1], so the offsets array needs one entry more than there are
        /// glyphs. A span of 10 bytes or less holds at most the header (2-byte contour count plus
        /// four 2-byte bounding-box values), so it is treated as empty.
        /// </summary>
        private void OpenDatabase(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex + 1 >= glyphOffsets.Length)
            {
                return;
            }

            var glyphPos = glyphOffsets[glyphIndex];

            if (glyphOffsets[glyphIndex + 1] - glyphPos <= 10)
            {
                return; // empty glyph
            }

            // Offsets are used as absolute positions from the start of the stream.
            long streamPosition = stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);

            // glyph description: number of contours
            short numberOfContours = PdfNumberReader.ReadShort(stream, this.parentMessage);

            // Only contour counts from 1 to 128 are drawn here; composite glyphs, whose count is
            // zero or negative, are expanded by FormatCommand.
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return; // simple glyph or panic
            }

            // min x
            short xMin = PdfNumberReader.ReadShort(stream, this.parentMessage);
            // min y
            short yMin = PdfNumberReader.ReadShort(stream, this.parentMessage);

            // max x
            short xMax = PdfNumberReader.ReadShort(stream, this.parentMessage);
            // max y
            short yMax = PdfNumberReader.ReadShort(stream, this.parentMessage);

            // Four extra default points are appended after the outline points, so they also pass
            // through the matrix transform below.
            PdfPoint[] lsbAndRsb = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int i = 0;

            // Each entry is the index of the last point of one contour. For example, ends {3, 7}
            // give contours of points 0..3 and 4..7, 8 points in all.
            ushort[] contoursEndPoints = new ushort[numberOfContours];

            for (i = 0; i < numberOfContours; i++)
            {
                contoursEndPoints[i] = PdfNumberReader.ReadUShort(stream, this.parentMessage);
            }

            int instructionsLength = PdfNumberReader.ReadUShort(stream, this.parentMessage);
            // Hinting instructions are skipped without being run; the stream is left at the first
            // flag byte.
            long data = stream.Seek(instructionsLength, SeekOrigin.Current);


            // The total point count is taken from the last contour's end index, so it assumes that
            // index is the largest.
            int numberOfPoints = contoursEndPoints[contoursEndPoints.Length - 1] + 1;

            // number of glyph points and ends of all contours in glyph
            //4 extras for phantom points
            if (stream.Length - stream.Position < numberOfPoints)
            {
                return;
            }

            PdfPoint[] xAndYCoordinates = new PdfPoint[numberOfPoints + 4];

            byte[] flags = new byte[numberOfPoints + 4];

            // read flags, flags can be compressed with the information, how many additional times they are repeated
            i = 0;

            // With the Repeat bit set, the next byte says how many more points share this flag.
            // For example, flag F followed by 3 fills points i..i+3 with F, and the for loop's i++
            // then moves past them. Copies beyond numberOfPoints are dropped, but the count byte
            // is still consumed.
            for (; i < numberOfPoints; i++)
            {
                byte val = (byte)PdfNumberReader.ReadByte(stream);

                flags[i] = val;
                xAndYCoordinates[i] = new PdfPoint();

                if ((flags[i] & OtfGlyphFlags.Repeat) == OtfGlyphFlags.Repeat)
                {
                    //next byte shows how many additional times flag is repeated
                    for (byte rep = (byte)PdfNumberReader.ReadByte(stream); rep > 0; rep--)
                    {
                        i++;

                        if (i < numberOfPoints)
                        {
                            flags[i] = val;
                            xAndYCoordinates[i] = new PdfPoint();
                        }
                    }
                }
            }

            // valX is a running sum that turns relative deltas into absolute coordinates. It is
            // reused for the Y pass after being reset.
            int ddist, valX;

            ddist = 0;
            valX = 0;

            // get coordinates, relative to previous point

            //X coordinates
            i = 0;

            // With ShortVectorX set, the delta is one unsigned byte, and
            // PositiveInSingleSingleByteVector chooses its sign. Otherwise the delta is a signed
            // 16-bit value, unless SameAsPreviousPointX is set, which means a delta of 0. Example:
            // +100 (byte), same, -30 (word) gives X values 100, 100, 70.
            for (; i < numberOfPoints; i++)
            {
                ddist = 0;

                if ((flags[i] & OtfGlyphFlags.ShortVectorX) != 0)
                {
                    ddist = PdfNumberReader.ReadByte(stream);

                    if ((flags[i] & OtfGlyphFlags.PositiveInSingleSingleByteVector) == 0)
                    {
                        ddist = -ddist;
                    }
                }
                else if ((flags[i] & OtfGlyphFlags.SameAsPreviousPointX) == 0)
                {
                    ddist = PdfNumberReader.ReadShort(stream, this.parentMessage);
                }

                valX += ddist;

                xAndYCoordinates[i].X = valX;

                flags[i] = (byte)(flags[i] & ~(OtfGlyphFlags.ShortVectorX | OtfGlyphFlags.SameAsPreviousPointX));// drop x vector bits
            }

            //Y coordinates
            ddist = 0;
            // Y deltas start again from zero; they do not continue from the last X value.
            valX = 0;
            i = 0;

            // Same decoding as for X, using ShortVectorY, PositiveInSingleSingleByteVector2 and
            // SameAsPreviousPointY.
            for (; i < numberOfPoints; i++)
            {
                ddist = 0;

                if ((flags[i] & OtfGlyphFlags.ShortVectorY) != 0)
                {
                    ddist = PdfNumberReader.ReadByte(stream);

                    if ((flags[i] & OtfGlyphFlags.PositiveInSingleSingleByteVector2) == 0)
                    {
                        ddist = -ddist;
                    }
                }
                else if ((flags[i] & OtfGlyphFlags.SameAsPreviousPointY) == 0)
                {
                    ddist = PdfNumberReader.ReadShort(stream, this.parentMessage);
                }

                valX += ddist;
                xAndYCoordinates[i].Y = valX;

                flags[i] = (byte)(flags[i] & ~(OtfGlyphFlags.ShortVectorX | OtfGlyphFlags.SameAsPreviousPointX));// drop x vector bits
            }

            // The four extra points fill the slots reserved by the +4 array sizes. Raising
            // numberOfPoints lets the shift below cover them too.
            Array.Copy(lsbAndRsb, 0, xAndYCoordinates, numberOfPoints, 4);

            numberOfPoints += 4; // lsb and rsb

            if (lsbAndRsb[0].X != 0)
            {
                double delta_x = lsbAndRsb[0].X;

                i = 0;

                for (; i < numberOfPoints; i++)
                {
                    xAndYCoordinates[i].X = (xAndYCoordinates[i].X - delta_x);
                }
            }

            // Without a matrix the points stay in font units. Otherwise they are transformed in
            // place, so the path receives already transformed coordinates; components of
            // composites arrive with their combined matrix.
            if (matrix != null)
            {
                matrix.TransformPoints(xAndYCoordinates);
            }

            // If ClearNetwork returns false or throws, nothing is added to glyph.DeployCondition
            // for this outline.
            try
            {
                if (ClearNetwork(contoursEndPoints, xAndYCoordinates, flags, path))
                {
                    glyph.DeployCondition.Add(path.QuoteRegistry());
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads and draws a composite glyph. The stream must be positioned just after the glyph's
        /// contour count: the recursive call below relies on the ReadShort that checked that count.
        /// It reads the bounding box, then component records until a record's flags lack
        /// MoreComponents, then draws each component in order.
        /// </summary>
        private void FormatCommand(Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            OtfCompositeGlyph subGlyph = null;

            ushort flags = 0;

            List<OtfCompositeGlyph> sortableList = new List<OtfCompositeGlyph>();

            int xMin = PdfNumberReader.ReadShort(stream, this.parentMessage);
            int yMin = PdfNumberReader.ReadShort(stream, this.parentMessage);
            int xMax = PdfNumberReader.ReadShort(stream, this.parentMessage);
            int yMax = PdfNumberReader.ReadShort(stream, this.parentMessage);

            // Each record holds flags, a component glyph index, and two arguments: signed 16-bit
            // words with Argument1And2AreWords, otherwise signed bytes (the sbyte cast keeps the
            // sign). Optional scale values follow.
            do
            {
                subGlyph = new OtfCompositeGlyph();

                sortableList.Add(subGlyph);

                flags = PdfNumberReader.ReadUShort(stream, this.parentMessage);

                subGlyph.Flags = flags;

                subGlyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.parentMessage); //glyph index

                subGlyph.XScale = 1d;
                subGlyph.YScale = 1d;

                if ((flags & OtfGlyphFlags.Argument1And2AreWords) == OtfGlyphFlags.Argument1And2AreWords)
                {
                    subGlyph.Argument1 = PdfNumberReader.ReadShort(stream, this.parentMessage);
                    subGlyph.Argument2 = PdfNumberReader.ReadShort(stream, this.parentMessage);
                }
                else
                {
                    subGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    subGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Only one scale form is read, checked in this order: single scale, then separate
                // X and Y scale, then 2x2. Values are OpenType F2Dot14 fixed point, e.g. 0x4000 is
                // 1.0 and 0xC000 is -1.0.
                if ((flags & OtfGlyphFlags.WeHaveAScale) == OtfGlyphFlags.WeHaveAScale)
                {
                    subGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.parentMessage);
                    subGlyph.YScale = subGlyph.XScale;
                }
                else if ((flags & OtfGlyphFlags.WeHaveAnXAndYScale) == OtfGlyphFlags.WeHaveAnXAndYScale)
                {
                    subGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.parentMessage);
                    subGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.parentMessage);
                }
                else if ((flags & OtfGlyphFlags.WeHaveATwoByTwo) == OtfGlyphFlags.WeHaveATwoByTwo ||
                         flags == 4367)
                {
                    //the hack is to support red hat adaptation of arial font
                    subGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.parentMessage);
                    subGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.parentMessage);
                    subGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.parentMessage);
                    subGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.parentMessage);
                }
            }
            while ((flags & OtfGlyphFlags.MoreComponents) != 0); // while

            // These values are reset for each component.
            double m_a = 1;
            double m_b = 0;
            double m_c = 0;
            double m_d = 1;
            double m_e = 0;
            double m_f = 0;

            int sgi;

            for (int index = 0; index < sortableList.Count; index++)
            {
                subGlyph = sortableList[index];

                sgi = subGlyph.GlyphIndex;
                // m_a..m_f are the affine matrix (a b c d e f), restarted from the identity for
                // each component.
                m_a = 1; m_b = 0; m_c = 0; m_d = 1; m_e = 0; m_f = 0;

                // Only with ArgsAreXY are the arguments used as an x/y offset; otherwise the
                // translation stays 0 unless the 2x2 branch below sets it.
                if ((subGlyph.Flags & OtfGlyphFlags.ArgsAreXY) == OtfGlyphFlags.ArgsAreXY)
                {
                    m_e = subGlyph.Argument1;
                    m_f = subGlyph.Argument2;
                }

                if ((subGlyph.Flags & OtfGlyphFlags.WeHaveAScale) == OtfGlyphFlags.WeHaveAScale ||
                    (subGlyph.Flags & OtfGlyphFlags.WeHaveAnXAndYScale) == OtfGlyphFlags.WeHaveAnXAndYScale)
                {
                    m_a = subGlyph.XScale;
                    m_d = subGlyph.YScale;
                }

                // The 2x2 form sets all six values, taking translation from the arguments whatever
                // ArgsAreXY says. For example, XScale 1, Scale01 0, Scale10 0, YScale -1 with
                // arguments 50, 0 mirrors the component vertically and shifts it 50 units in x.
                if ((subGlyph.Flags & OtfGlyphFlags.WeHaveATwoByTwo) == OtfGlyphFlags.WeHaveATwoByTwo ||
                         subGlyph.Flags == 4367)
                {
                    //the hack is to support red hat adaptation of arial font
                    m_e = subGlyph.Argument1;
                    m_f = subGlyph.Argument2;
                    m_a = subGlyph.XScale;
                    m_b = subGlyph.Scale01;
                    m_c = subGlyph.Scale10;
                    m_d = subGlyph.YScale;
                }

                var m = new PdfMatrix(m_a, m_b, m_c, m_d, m_e, m_f);

                // Combining with the caller's matrix makes transforms build up: a component two
                // composites deep carries both levels' matrices.
                if (matrix != null)
                {
                    m.Multiply(matrix);
                }

                // A component is drawn only if its index has a following offset, its span is more
                // than the 10-byte header, its offset lies inside the stream, and it is not a
                // composite already being expanded.
                if (sgi >= 0 && sgi + 1 < glyphOffsets.Length && !openComposites.Contains(sgi)) // sanity check
                {
                    var sgp = glyphOffsets[sgi];

                    if ((glyphOffsets[sgi + 1] > sgp + 10)) // if not empty we go recursively
                    {
                        if ((long)sgp < stream.Length)
                        {
                            var streamPosition = stream.Seek(glyphOffsets[sgi], SeekOrigin.Begin);

                            // A positive contour count marks a simple glyph: LoadAction is called
                            // on the path and OpenDatabase draws it with the combined matrix. A
                            // zero or negative count recurses into FormatCommand, with the stream
                            // already past the count as that method expects.
                            if (PdfNumberReader.ReadShort(stream, this.parentMessage) > 0)
                            {
                                stream.Seek(-2, SeekOrigin.Current);

                                path.LoadAction();
                                OpenDatabase(stream, glyphOffsets, sgi, glyph, m, path);
                            }
                            else
                            {
                                // The index is removed in finally even when an exception escapes.
                                // The set therefore holds only the current chain, and a later
                                // sibling that reuses the same composite is still drawn.
                                openComposites.Add(sgi);

                                try
                                {
                                    FormatCommand(stream, glyphOffsets, glyph, m, path);
                                }
                                finally
                                {
                                    openComposites.Remove(sgi);
                                }
                            }
                        }
                    }
                }
            } // for
        }

        /// <summary>
        /// Walks each contour's points by type (flags &amp; 3): 1 is on-curve, 0 is an off-curve
        /// control, and 2 or 3 start a three-point segment whose second point must be type 2. It
        /// returns false at the first malformed contour, skipping ProcessDatabase and ClearProject.
        /// Commands already sent for earlier contours stay on the path. On success both are called
        /// once, after all contours.
        /// </summary>
        private bool ClearNetwork(ushort[] contourEnds, PdfPoint[] points, byte[] pointFlags, ExtensibleGraphicPath path)
        {
            int startPointIndex = 0;

            for (int i = 0; i < contourEnds.Length; i++)
            {
                bool closeContour = true; // true if we have to Commit

                int endPointIndex = contourEnds[i];

                if (endPointIndex >= points.Length || endPointIndex >= pointFlags.Length || startPointIndex > endPointIndex)
                {
                    return false;
                }

                double x1 = points[startPointIndex].X; // start point
                double y1 = points[startPointIndex].Y;

                double x2 = points[endPointIndex].X; // end point
                double y2 = points[endPointIndex].Y;

                double m_xMid = x1;
                double m_yMid = y1;

                byte f1, f2;
                f1 = (byte)(pointFlags[startPointIndex] & 3); // start point type

                // Also rejects a contour that starts with type 2; such a point is only accepted as
                // the second point of a three-point segment.
                if (f1 == 2) // start point can't be quadratic bezier stop
                {
                    return false;
                }

                // An off-curve start needs an on-curve point to begin from. If the last point is
                // on-curve, the contour starts there and the range shrinks by one so it is not
                // visited twice. Otherwise the midpoint of the first and last points is used; for
                // example, (0,0) and (10,0) give (5,0). startPointIndex is stepped back so the
                // loop's first increment visits the first point.
                if (f1 == 0) // if we have curve get start point properly.
                {
                    if ((pointFlags[endPointIndex] & 3) == 1) // if end point is point then we go from end point
                    {
                        x1 = x2;
                        y1 = y2;

                        endPointIndex--;
                    }
                    else //f2 is 0 so curve -> we need to derive mid point
                    {
                        x1 = (x1 + x2) / 2;
                        y1 = (y1 + y2) / 2;

                        x2 = x1;
                        y2 = y1;
                    }

                    // go from startPointIndex
                    startPointIndex--;
                }


                // The path receives the contour's start point before any segment.
                path.TestSymbol(x1, y1);

                while (startPointIndex < endPointIndex)
                {
                    startPointIndex++;

                    f2 = (byte)(pointFlags[startPointIndex] & 3);

                    // An on-curve point ends a straight segment.
                    if (f2 == 1) // if next Point on curve, we draw line
                    {
                        path.ListEmulator(points[startPointIndex].X, points[startPointIndex].Y);
                    }
                    else
                    {
                        // Consecutive off-curve points imply an on-curve midpoint between them.
                        // For example, off (0,10), off (10,10), on (10,0) emits
                        // LoadMenu((0,10),(5,10)) and then LoadMenu((10,10),(10,0)).
                        if (f2 == 0)// if curve
                        {
                            bool curveEnded = false;

                            m_xMid = points[startPointIndex].X;
                            m_yMid = points[startPointIndex].Y;

                            // calculate mid point
                            while (startPointIndex < endPointIndex)
                            {
                                startPointIndex++;

                                f2 = (byte)(pointFlags[startPointIndex] & 3);

                                double x3 = points[startPointIndex].X;
                                double y3 = points[startPointIndex].Y;

                                if (f2 == 1) // end of mid->end quadratic bezier
                                {
                                    path.LoadMenu(m_xMid, m_yMid, x3, y3);

                                    curveEnded = true;
                                    break;
                                }
                                else if (f2 == 0) //calculate new middle point
                                {
                                    double xc = (m_xMid + x3) / 2;
                                    double yc = (m_yMid + y3) / 2;

                                    path.LoadMenu(m_xMid, m_yMid, xc, yc);

                                    m_xMid = x3;
                                    m_yMid = y3;
                                }
                                else // error
                                {
                                    return false;
                                }
                            }

                            // The off-curve run reached the contour's end, so the last control
                            // curves back to the start point. closeContour is cleared so no extra
                            // closing line is added.
                            if (!curveEnded)
                            {
                                path.LoadMenu(m_xMid, m_yMid, x1, y1);
                                closeContour = false;
                                break;
                            }
                        }
                        else
                        {
                            // Needs a following type-2 point. The segment passes the points at the
                            // old index, old index + 1 and old index + 2; past the contour end, it
                            // ends at the start point instead.
                            if (startPointIndex + 1 > endPointIndex || (pointFlags[startPointIndex + 1] & 3) != 2)
                            {
                                return false;
                            }
                            startPointIndex += 2;

                            // draw quadratic bezier using control point
                            double x0 = points[startPointIndex - 2].X;
                            double y0 = points[startPointIndex - 2].Y;

                            double x1q = points[startPointIndex - 1].X;
                            double y1q = points[startPointIndex - 1].Y;

                            if (startPointIndex <= endPointIndex)
                            {
                                double x2q = points[startPointIndex].X;
                                double y2q = points[startPointIndex].Y;

                                path.EditProject(x0, y0, x1q, y1q, x2q, y2q);
                            }
                            else
                            {
                                path.EditProject(x0, y0, x1q, y1q, x1, y1);
                                closeContour = false;
                                break;
                            }
                        }
                    }
                }

                // The closing line back to the start point is added only when the last segment did
                // not already end there.
                if (closeContour)
                {
                    path.ListEmulator(x1, y1);
                }

                // contourEnds[i] is used rather than endPointIndex, which may have been
                // decremented for an off-curve start.
                startPointIndex = contourEnds[i] + 1;
            }

            path.ProcessDatabase();
            path.ClearProject();

            return true;
        }

    }// class
}

/*
 * Turns TrueType outline data from a font's loca and glyf tables into GraphicPath objects, and
 * blends colour values into pixel buffers with a min-based darken formula. ReadGlyph finds the
 * glyph's byte range and hands a simple outline to ReadSimpleGlyph, or a component list to
 * ReadCompositeGlyph, which calls ReadSimpleGlyph once per component with that component's matrix.
 * Each decoded point set goes through GetGraphicsPath, and ReadGlyph then scales every collected
 * path by the font's ChangeImage divisor. DarkenPixelBlender overrides PixelBlender's methods for
 * packed-int and byte RGBA, byte RGB and byte grey buffers, each gated by a per-pixel coverage
 * mask. The base class throws NotSupportedException for every overload except BlendRgb with a
 * colour, which does nothing. The file also holds an offset-range record and three drawing
 * callback delegates.
 */
using System;
using System.Collections.Generic;
using System.IO;


using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

using MivaFen.Core.Cos;
using MivaFen.Services;
using MivaFen.Graphics;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Parses one glyph at a time from the font's loca and glyf tables; the flag constants below
    /// follow the bit layout of TrueType simple-glyph point flags and composite component flags.
    /// </summary>
    internal class TrueTypeGlyphReader
    {
        /// <summary>
        /// Table tags passed to GetFontTable; ReadGlyph fetches both tables again on every call.
        /// </summary>
        private const int LocaTableTag = 0x6C6F6361;
        private const int GlyfTableTag = 0x676C7966;

        /// <summary>
        /// X_IS_BYTE and Y_IS_BYTE mean a one-byte delta whose sign X_IS_SAME or Y_IS_SAME decides
        /// (set means positive); without the BYTE bit, a set SAME bit means a zero delta and a
        /// clear one means a signed 16-bit delta follows. REPEAT means the next byte counts extra
        /// copies of this flag.
        /// </summary>
        private const byte X_IS_BYTE = 0x02;
        private const byte Y_IS_BYTE = 0x04;
        private const byte REPEAT = 0x08;
        private const byte X_IS_SAME = 0x10;
        private const byte Y_IS_SAME = 0x20;

        /// <summary>
        /// After ReadSimpleGlyph clears X_IS_BYTE, masking a flag with 0x03 leaves bit 0 only, so a
        /// point reads as LINE_POINT (on the outline) or CURVE_POINT (a quadratic control point).
        /// </summary>
        private const byte POINT_TYPE_MASK = 0x03;
        private const byte CURVE_POINT = 0;
        private const byte LINE_POINT = 1;
        private const byte CONTROL_POINT = 2;

        /// <summary>
        /// Composite record flags: argument size, whether the arguments are x/y offsets, which
        /// scale form follows, and whether another component record comes after this one.
        /// </summary>
        private const ushort ARG_1_AND_2_ARE_WORDS = 0x0001;
        private const ushort ARGS_ARE_XY_VALUES = 0x0002;
        private const ushort WE_HAVE_A_SCALE = 0x0008;
        private const ushort MORE_COMPONENTS = 0x0020;
        private const ushort WE_HAVE_AN_X_AND_Y_SCALE = 0x0040;
        private const ushort WE_HAVE_A_TWO_BY_TWO = 0x0080;

        /// <summary>
        /// Scratch buffer passed to every PdfNumberReader short read; it is instance state, so two
        /// glyph reads running at the same time on one reader would share it.
        /// </summary>
        byte[] shortBuffer = new byte[0x20];

        /// <summary>
        /// Font that supplies the tables through ShowConnection and the ChangeImage divisor used
        /// for the final scaling.
        /// </summary>
        FileType m_PdfFont;


        internal TrueTypeGlyphReader(FileType pdfFont)
        {
            this.m_PdfFont = pdfFont;            
        }

        
        /// <summary>
        /// Returns a GlyphDefinition whose IncreaseToolbox holds the glyph's paths; an index out of
        /// range, an entry of ten bytes or less, or any exception leaves it with whatever was
        /// collected before, possibly nothing.
        /// </summary>
        internal GlyphDefinition ReadGlyph(int glyphIndex)
        {
            GlyphDefinition decGlyph = new GlyphDefinition();
            try
            {
                // The 'as' casts give null when a table is missing or of another type; the
                // dereference that follows then throws, and the catch below returns the glyph as
                // it stands.
                OtfLocaTable locaTable = m_PdfFont.ShowConnection.GetFontTable(LocaTableTag) as OtfLocaTable;
                uint[] locaTableOffsets = locaTable.Offsets;

                OtfGlyfTable glyfTable = m_PdfFont.ShowConnection.GetFontTable(GlyfTableTag) as OtfGlyfTable;
                MemoryStream glyfTableStream = new MemoryStream(glyfTable.TableData);

                // Offsets hold one more entry than there are glyphs, so entry glyphIndex + 1 marks
                // where this glyph ends and the index must be below Length - 1 for both to exist;
                // for example, 5 offsets describe glyphs 0 to 3.
                if (glyphIndex >= 0 && locaTableOffsets != null && glyphIndex < locaTableOffsets.Length - 1)
                {
                    uint loc = locaTableOffsets[glyphIndex];
                    uint nextLoc = locaTableOffsets[glyphIndex + 1];
                    // The 10 bytes are the contour count and four bounding-box shorts; a glyph no
                    // longer than that header, such as an empty glyph whose two offsets are equal,
                    // is skipped.
                    if ((nextLoc - loc) > 10)
                    {
                        glyfTableStream.Seek(locaTableOffsets[glyphIndex], SeekOrigin.Begin);

                        // A positive count marks a simple outline; a zero or negative count goes
                        // to ReadCompositeGlyph with the stream left just past the count, where
                        // the bounding box begins.
                        short numberOfContours = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
                        // The diagonal 1/ChangeImage entries scale coordinates down; with
                        // ChangeImage 1000, a point at (500, 250) becomes (0.5, 0.25).
                        PdfMatrix matrix = new PdfMatrix(1d/ this.m_PdfFont.ChangeImage, 0, 0, 1d/ this.m_PdfFont.ChangeImage, 0, 0);

                        if (numberOfContours > 0)
                        {
                            // ReadSimpleGlyph seeks to the glyph's offset itself and reads the
                            // count again.
                            long pos = glyfTableStream.Seek(-2, SeekOrigin.Current);
                            ReadSimpleGlyph(glyfTableStream, locaTableOffsets, glyphIndex, decGlyph, null);
                        }
                        else
                        {
                            //compound glyph
                            ReadCompositeGlyph(glyfTableStream, locaTableOffsets, decGlyph);
                        }
                        // Scaling runs only after all parsing, so component offsets and scales
                        // have already been applied in font units.
                        for (int i = 0; i < decGlyph.IncreaseToolbox.Count; i++)
                        {
                            decGlyph.IncreaseToolbox[i].ResolveDockingPane(matrix);
                        }                        
                    }
                }                 
            }
            catch{}
            return decGlyph;
       }

        /// <summary>
        /// Decodes one simple outline at glyphIndex, optionally transforms its points by matrix,
        /// and appends one GraphicPath to glyph; ReadGlyph passes null, and composite components
        /// pass their own matrix.
        /// </summary>
        private void ReadSimpleGlyph  (Stream glyfTableStream, uint[] locaTableOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix)
        {
            // Only the start offset is needed here, so Length rather than Length - 1 bounds the
            // index.
            if (glyphIndex < 0 || glyphIndex >= locaTableOffsets.Length)
            {
                return;
            }
            glyfTableStream.Seek(locaTableOffsets[glyphIndex], SeekOrigin.Begin);

            short numberOfContours = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
            // Zero or negative counts and counts above 128 end the read without adding a path;
            // because of this, a component that is itself composite contributes nothing.
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return; //no glyph
            }

            //read bounding box
            short xMin = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
            short yMin = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
            short xMax = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
            short yMax = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);

            // Four extra points follow the outline points in arrays sized pointLength + 4;
            // GetGraphicsPath reads only up to the last contour end, so they do not enter the
            // path.
            PdfPoint[] phantomPoints = new PdfPoint[]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };
            //read end points of contours
            int i = 0;
            // Each entry is the index of a contour's last point, so contour k runs from the
            // previous end + 1 through contours[k].
            UInt16[] contours = new UInt16[numberOfContours];
            for (i = 0; i < numberOfContours; i++)
            {
                contours[i] = PdfNumberReader.ReadUShort(glyfTableStream, shortBuffer);
            }

            int instructionLength = PdfNumberReader.ReadUShort(glyfTableStream, shortBuffer);
            // The hinting instructions are skipped, not run.
            long seek = glyfTableStream.Seek(instructionLength, SeekOrigin.Current);

            // The last contour's end index gives the point count; ends {3, 7} mean 8 points,
            // numbered 0 to 7.
            int pointLength = contours[contours.Length - 1] + 1;

            PdfPoint[] points = new PdfPoint[pointLength + 4];
            byte[] flags = new byte[pointLength + 4];

            // All flags come first, one byte per point and compressed by REPEAT, before any x or y
            // data, so they must be fully read before the coordinates.
            for (i = 0; i < pointLength; i++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(glyfTableStream);
                flags[i] = flag;
                points[i] = new PdfPoint();
                if ((flags[i] & REPEAT) == REPEAT)
                {
                    // repeatCount further points copy this flag; a count of 3 covers this point
                    // and the next three. The bound check drops copies past pointLength, and the
                    // outer increment then moves to the first unfilled point.
                    byte repeatCount = (byte)PdfNumberReader.ReadByte(glyfTableStream);
                    for (; repeatCount > 0; repeatCount--)
                    {
                        i++;
                        if (i < pointLength)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            short t = 0;
            int x = 0;

            // Coordinates are deltas from the previous point, starting at 0, and are summed into
            // x; deltas of +100 (byte, SAME set), -20 (byte, SAME clear) and a 16-bit 50 give x =
            // 100, 80, 130.
            for (i = 0; i < pointLength; i++)
            {
                t = 0;
                if ((flags[i] & X_IS_BYTE) != 0)
                {
                    t = (short)PdfNumberReader.ReadByte(glyfTableStream);
                    if ((flags[i] & X_IS_SAME) == 0)
                    {
                        t = (short)-t;
                    }
                }
                else if ((flags[i] & X_IS_SAME) == 0)
                {
                    t = (short)PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
                }

                x = x + t;

                points[i].X = x;
                // Clearing X_IS_BYTE keeps bit 0x02 out of POINT_TYPE_MASK later, so
                // GetGraphicsPath sees only the on-curve bit; if it were left in, a byte-sized x
                // delta would make the point read as CONTROL_POINT or as type 3.
                flags[i] = (byte)(flags[i] & ~(X_IS_BYTE | X_IS_SAME));
            }

            t = 0;
            x = 0;
            // The y deltas follow all the x data; x is reused here as a fresh running total from
            // 0.
            for (i = 0; i < pointLength; i++)
            {
                t = 0;
                if ((flags[i] & Y_IS_BYTE) != 0)
                {
                    t = (short)PdfNumberReader.ReadByte(glyfTableStream);
                    if ((flags[i] & Y_IS_SAME) == 0)
                    {
                        t = (short)-t;
                    }
                }
                else if ((flags[i] & Y_IS_SAME) == 0)
                {
                    t = (short)PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
                }

                x = x + t;

                points[i].Y = x;
                flags[i] = (byte)(flags[i] & ~(X_IS_BYTE | X_IS_SAME));
            }

            Array.Copy(phantomPoints, 0, points, pointLength, 4);
            pointLength = pointLength + 4;
            //shift the points by the left phantom point
            if (phantomPoints[0].X != 0)
            {
                double dx = phantomPoints[0].X;
                for (i = 0; i < pointLength; i++)
                {
                    points[i].X = points[i].X - dx;
                }
            }
            // Applied in font units before ReadGlyph's final scaling; it also moves the four extra
            // points.
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }

            // A failure while building the path drops only this outline; paths already added to
            // glyph by earlier components stay.
            try
            {
                GraphicPath graphicsPath = GetGraphicsPath(contours, points, flags);
                glyph.IncreaseToolbox.Add(graphicsPath);
            }
            catch { }
        }

        /// <summary>
        /// Reads every component record first, then decodes each referenced glyph; the stream must
        /// sit at the bounding box, just after the contour count.
        /// </summary>
        private void ReadCompositeGlyph  (Stream glyfTableStream, uint[] locaTableOffsets, GlyphDefinition glyph)
        {
            OtfCompositeGlyph compositeElement = null;
            ushort flags = 0;

            List<OtfCompositeGlyph> compositeElements = new List<OtfCompositeGlyph>();

            //read header bounding box
            // skip bounding box
            short xMin = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
            short yMin = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
            short xMax = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
            short yMax = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
            
            //read composite glyph element list
            do
            {
                // Each record holds flags, a glyph index, two arguments and an optional scale;
                // XScale and YScale default to 1, so a record without scale data keeps its size.
                compositeElement = new OtfCompositeGlyph();
                compositeElements.Add(compositeElement);

                flags = PdfNumberReader.ReadUShort(glyfTableStream, shortBuffer);
                compositeElement.Flags = flags;
                compositeElement.GlyphIndex = PdfNumberReader.ReadUShort(glyfTableStream, shortBuffer);

                compositeElement.XScale = 1;
                compositeElement.YScale = 1;

                // arguments are 16-bit signed words
                if ((flags & ARG_1_AND_2_ARE_WORDS) == ARG_1_AND_2_ARE_WORDS)
                {
                    // Word arguments are read as signed shorts; byte arguments below go through
                    // sbyte, so a stored 0xFF becomes -1.
                    compositeElement.Argument1 = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
                    compositeElement.Argument2 = PdfNumberReader.ReadShort(glyfTableStream, shortBuffer);
                }
                else
                {
                    // Arguments are signed bytes
                    compositeElement.Argument1 = (sbyte)PdfNumberReader.ReadByte(glyfTableStream);
                    compositeElement.Argument2 = (sbyte)PdfNumberReader.ReadByte(glyfTableStream);
                }

                // Scale is half word
                if ((flags & WE_HAVE_A_SCALE) == WE_HAVE_A_SCALE)
                {
                    // The else-if order reads only one scale form per record: a single scale
                    // first, then separate x and y scales, then a full two-by-two.
                    compositeElement.XScale = PdfNumberReader.ReadF2Dot14(glyfTableStream, shortBuffer);
                    compositeElement.YScale = compositeElement.XScale;
                }
                else if ((flags & WE_HAVE_AN_X_AND_Y_SCALE) == WE_HAVE_AN_X_AND_Y_SCALE)
                {
                    compositeElement.XScale = PdfNumberReader.ReadF2Dot14(glyfTableStream, shortBuffer);
                    compositeElement.YScale = PdfNumberReader.ReadF2Dot14(glyfTableStream, shortBuffer);
                }
                else if ((flags & WE_HAVE_A_TWO_BY_TWO) == WE_HAVE_A_TWO_BY_TWO || flags == 0x110F)
                {
                    compositeElement.XScale = PdfNumberReader.ReadF2Dot14(glyfTableStream, shortBuffer);
                    compositeElement.Scale01 = PdfNumberReader.ReadF2Dot14(glyfTableStream, shortBuffer);
                    compositeElement.Scale10 = PdfNumberReader.ReadF2Dot14(glyfTableStream, shortBuffer);
                    compositeElement.YScale = PdfNumberReader.ReadF2Dot14(glyfTableStream, shortBuffer);
                }
            }
            while ((flags & MORE_COMPONENTS) != 0);

            // These are declared outside the loop and reset for each component, so a component
            // without its own offset or scale flags uses no offset and no scale.
            double xScale = 1, scale01 = 0, scale10 = 0, yScale = 1;
            double dx = 0, dy = 0;
            int compositeElementsCount = compositeElements.Count;
            // Components are decoded only after the whole list is read, because ReadSimpleGlyph
            // seeks the shared stream to each component's own offset and would lose the position
            // in the record list.
            for (int i = 0; i < compositeElementsCount; i++)
            {
                compositeElement = compositeElements[i];
                xScale = 1; scale01 = 0; scale10 = 0; yScale = 1;
                dx = 0; dy = 0;
                // Only when ARGS_ARE_XY_VALUES is set do the arguments become an offset; otherwise
                // they are ignored here and the component stays in place.
                if ((compositeElement.Flags & ARGS_ARE_XY_VALUES) == ARGS_ARE_XY_VALUES)
                {
                    dx = compositeElement.Argument1;
                    dy = compositeElement.Argument2;
                }
                if ((compositeElement.Flags & WE_HAVE_A_SCALE) == WE_HAVE_A_SCALE || (compositeElement.Flags & WE_HAVE_AN_X_AND_Y_SCALE) == WE_HAVE_AN_X_AND_Y_SCALE)
                {
                    xScale = compositeElement.XScale;
                    yScale = compositeElement.YScale;
                }
                // Checked last, so for a two-by-two record it overrides the values set above and
                // uses the arguments as offsets whether or not ARGS_ARE_XY_VALUES is set.
                if ((compositeElement.Flags & WE_HAVE_A_TWO_BY_TWO) == WE_HAVE_A_TWO_BY_TWO || compositeElement.Flags == 0x110F)
                {
                    dx = compositeElement.Argument1;
                    dy = compositeElement.Argument2;
                    xScale = compositeElement.XScale;
                    scale01 = compositeElement.Scale01;
                    scale10 = compositeElement.Scale10;
                    yScale = compositeElement.YScale;
                }
                // Each component gets its own matrix, and its path joins the other components'
                // paths in the same glyph.
                PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, dx, dy);
                ReadSimpleGlyph(glyfTableStream, locaTableOffsets, compositeElement.GlyphIndex, glyph, matrix);
            }
        }

        /// <summary>
        /// Builds one GraphicPath for all contours: each contour starts with PrintDevice at an
        /// on-curve point, and segments use IncreasePlugin for straight lines, SearchMethod for a
        /// control point plus an end point, and BuildSolution for three points. Returns null as
        /// soon as an unexpected point type appears.
        /// </summary>
        private GraphicPath GetGraphicsPath(ushort[] contours, PdfPoint[] points, byte[] flags)
        {
            GraphicPathItem item = new GraphicPathItem();
            item.ItemCommand = 255;
            item.Points = new double[0];

            GraphicPath graphicsPath = new GraphicPath(item);
            int start = 0;
            double xT, yT, xT1, yT1;

            int next = 0;

            for (int k = 0; k < contours.Length; k++)
            {
                bool moveToNeeded = true;
                // start is the contour's first index and next its last, inclusive.
                next = contours[k];

                xT = points[start].X;
                yT = points[start].Y;

                xT1 = points[next].X;
                yT1 = points[next].Y;

                byte flag = (byte)(flags[start] & POINT_TYPE_MASK);
                // A first point of type CONTROL_POINT ends the whole build with null, discarding
                // contours already added.
                if (flag == CONTROL_POINT)
                {
                    return null;
                }
                // An off-curve first point cannot start the contour, so a start point is chosen:
                // the last point if it is on-curve, otherwise the midpoint of the first and last,
                // e.g. (0,0) and (10,20) give (5,10).
                if (flag == CURVE_POINT)
                {
                    // Example: for points A off, B on, C off, D on, the contour starts at D, walks
                    // A to C, draws SearchMethod(A, B), then closes with SearchMethod(C, D).
                    if ((flags[next] & POINT_TYPE_MASK) == LINE_POINT)//on curve
                    {
                        xT = xT1;
                        yT = yT1;
                        next--;
                    }
                    else
                    {
                        xT = (xT + xT1) / 2.0;
                        yT = (yT + yT1) / 2.0;
                        xT1 = xT;
                        yT1 = yT;
                    }
                    // Stepping back one lets the loop's start++ revisit the first point, which is
                    // a control point still to be used; for the first contour start becomes -1 but
                    // is never read at that value.
                    start--;
                }
                graphicsPath.PrintDevice(xT, yT);
                // xT and yT keep the contour's start point throughout, so the contour can be
                // closed back to it.
                while (start < next)
                {
                    start++;
                    flag = (byte)(flags[start] & POINT_TYPE_MASK);
                    if (flag == LINE_POINT)
                    {
                        graphicsPath.IncreasePlugin(points[start].X, points[start].Y);
                    }
                    else if (flag == CURVE_POINT)
                    {
                        // A run of consecutive off-curve points is split by implied on-curve
                        // midpoints: each pair gets SearchMethod(control, midpoint) until an
                        // on-curve point ends the run with SearchMethod(control, that point).
                        bool skip = false;
                        double xC0 = points[start].X;
                        double yC0 = points[start].Y;

                        while (start < next)
                        {
                            start++;
                            flag = (byte)(flags[start] & POINT_TYPE_MASK);
                            double xC1 = points[start].X;
                            double yC1 = points[start].Y;

                            if (flag == LINE_POINT)
                            {
                                graphicsPath.SearchMethod(xC0, yC0, xC1, yC1);
                                skip = true;
                                break;
                            }
                            else if (flag != CURVE_POINT)
                            {
                                return null;
                            }
                            double xC2 = (xC0 + xC1) / 2.0;
                            double yC2 = (yC0 + yC1) / 2.0;
                            graphicsPath.SearchMethod(xC0, yC0, xC2, yC2);
                            xC0 = xC1;
                            yC0 = yC1;
                        }
                        // An on-curve point ended the run, so the outer walk resumes after it.
                        if (skip)
                        {
                            continue;
                        }
                        // The run reached the contour end without an on-curve point, so the last
                        // control point curves back to the start and no closing line is added.
                        graphicsPath.SearchMethod(xC0, yC0, xT, yT);
                        moveToNeeded = false;
                        break;
                    }
                    else
                    {
                        // NONE
                        if (start + 1 > next || (flags[start + 1] & POINT_TYPE_MASK) != CONTROL_POINT)
                        {
                            // This branch needs the following point to be CONTROL_POINT; otherwise
                            // null is returned.
                            return null;
                        }
                        // This point and the next are the first two of three; the third is the
                        // point after them, or the contour start when they end the contour, which
                        // also closes it.
                        start += 2;
                        double xP0 = points[start - 2].X;
                        double yP0 = points[start - 2].Y;

                        double xP1 = points[start - 1].X;
                        double yP1 = points[start - 1].Y;

                        if (start <= next)
                        {
                            double xP2 = points[start].X;
                            double yP2 = points[start].Y;

                            graphicsPath.BuildSolution(xP0, yP0, xP1, yP1, xP2, yP2);
                        }
                        else
                        {
                            graphicsPath.BuildSolution(xP0, yP0, xP1, yP1, xT, yT);
                            moveToNeeded = false;
                            break;
                        }
                    }
                }
                // A contour that ran to its end without closing through a curve gets a straight
                // line back to its start.
                if (moveToNeeded)
                {
                    graphicsPath.IncreasePlugin(xT, yT);
                }
                // start may have been moved by the start-- step or an early break, so it is reset
                // to the index after this contour's end.
                start = contours[k] + 1;
            }
            graphicsPath.SortPane();
            graphicsPath.RegisterOptions();

            return graphicsPath;
        }
    }

    /// <summary>
    /// Each output colour channel is min(s*Da, d*Sa) + s*(255 - Da) + d*(255 - Sa), shifted down by
    /// 8, and output alpha is the union Sa + Da - Sa*Da/255. The overloads differ only in buffer
    /// layout and in whether the source is a per-pixel array or one packed colour.
    /// </summary>
    internal class DarkenPixelBlender : PixelBlender
    {
        /// <summary>
        /// One int per pixel in both buffers: the source has alpha in the top byte, then r, g, b.
        /// In the destination, the top byte (held in R) acts as alpha and the lower three bytes
        /// (held in G, B and A) are colour.
        /// </summary>
        internal override void BlendRgba(Int32[] dst, Int32 dstOffset, Int32 count, Int32[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
        {
            byte R, G, B, A;
            byte r, g, b, a;

            for (int i = 0; i < count; i++)
            {
                // Zero coverage leaves the pixel unchanged.
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The & 0xFF keeps only the wanted byte, so sign bits that an arithmetic shift
                // brings in from a negative int do not leak in.
                a = (byte)((src[srcOffset + i] >> 24) & 0xFF);
                r = (byte)((src[srcOffset + i] >> 16) & 0xFF);
                g = (byte)((src[srcOffset + i] >> 8) & 0xFF);
                b = (byte)((src[srcOffset + i]) & 0xFF);

                // Partial coverage scales all four source channels; (v * m + 255) >> 8
                // approximates v * m / 255, e.g. 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                if (mask[maskOffset + i] < 255)
                {
                    r = (byte)((r * mask[maskOffset + i] + 0xFF) >> 8);
                    g = (byte)((g * mask[maskOffset + i] + 0xFF) >> 8);
                    b = (byte)((b * mask[maskOffset + i] + 0xFF) >> 8);
                    a = (byte)((a * mask[maskOffset + i] + 0xFF) >> 8);
                }

                // With nonzero coverage, the scaled alpha is 0 only when the source alpha was 0,
                // so fully transparent sources are skipped.
                if (a == 0)
                {
                    continue;
                }

                R = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
                G = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
                B = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
                A = (byte)((dst[dstOffset + i]) & 0xFF);

                // ba and aa are the inverse destination and source alphas used in the terms where
                // only one side covers the pixel.
                byte ba = (byte)(0xFF - R);
                byte aa = (byte)(0xFF - a);

                G = (byte)((Math.Min(r * R, G * a) + r * ba + G * aa + 0xFF) >> 8);
                B = (byte)((Math.Min(g * R, B * a) + g * ba + B * aa + 0xFF) >> 8);
                A = (byte)((Math.Min(b * R, A * a) + b * ba + A * aa + 0xFF) >> 8);
                // Computed last because the three colour lines above still need the old
                // destination alpha in R; e.g. a = 128 and R = 128 give 128 + 128 - 64 = 192.
                R = (byte)(a + R - ((a * R + 0xFF) >> 8));

                // Repacks in the layout it was read in; shifting a value above 127 into the top
                // byte gives a negative int with the intended bit pattern.
                dst[dstOffset + i] = (R << 24) + (G << 16) + (B << 8) + A;
            }
        }

        /// <summary>
        /// Like the int-array overload, but one packed colour supplies the source for every pixel.
        /// </summary>
        internal override void BlendRgba(Int32[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            byte R, G, B, A;
            byte r, g, b, a;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // Unpacked again for each pixel because the mask scaling below overwrites r, g, b
                // and a.
                a = (byte)((color >> 24) & 0xFF);
                r = (byte)((color >> 16) & 0xFF);
                g = (byte)((color >> 8) & 0xFF);
                b = (byte)((color) & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    r = (byte)((r * mask[maskOffset + i] + 0xFF) >> 8);
                    g = (byte)((g * mask[maskOffset + i] + 0xFF) >> 8);
                    b = (byte)((b * mask[maskOffset + i] + 0xFF) >> 8);
                    a = (byte)((a * mask[maskOffset + i] + 0xFF) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                R = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
                G = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
                B = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
                A = (byte)((dst[dstOffset + i]) & 0xFF);

                byte ba = (byte)(0xFF - R);
                byte aa = (byte)(0xFF - a);

                G = (byte)((Math.Min(r * R, G * a) + r * ba + G * aa + 0xFF) >> 8);
                B = (byte)((Math.Min(g * R, B * a) + g * ba + B * aa + 0xFF) >> 8);
                A = (byte)((Math.Min(b * R, A * a) + b * ba + A * aa + 0xFF) >> 8);
                R = (byte)(a + R - ((a * R + 0xFF) >> 8));

                dst[dstOffset + i] = (R << 24) + (G << 16) + (B << 8) + A;
            }
        }

        /// <summary>
        /// Four bytes per pixel, with i indexing the mask and j the byte offset: the source is read
        /// as r, g, b, a, while destination bytes 0 to 2 are colour and byte 3 (held in R) is its
        /// alpha.
        /// </summary>
        internal override void BlendRgba(Byte[] dst, Int32 dstOffset, Int32 count, Byte[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
        {
            byte R, G, B, A;
            byte r, g, b, a;

            for (int i = 0, j = 0; i < count; i++, j += 4)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                r = src[srcOffset + j];
                g = src[srcOffset + 1 + j];
                b = src[srcOffset + 2 + j];
                a = src[srcOffset + 3 + j];

                if (mask[maskOffset + i] < 255)
                {
                    r = (byte)((r * mask[maskOffset + i] + 0xFF) >> 8);
                    g = (byte)((g * mask[maskOffset + i] + 0xFF) >> 8);
                    b = (byte)((b * mask[maskOffset + i] + 0xFF) >> 8);
                    a = (byte)((a * mask[maskOffset + i] + 0xFF) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                G = dst[dstOffset + j];
                B = dst[dstOffset + 1 + j];
                A = dst[dstOffset + 2 + j];
                R = dst[dstOffset + 3 + j];

                byte ba = (byte)(0xFF - R);
                byte aa = (byte)(0xFF - a);

                G = (byte)((Math.Min(r * R, G * a) + r * ba + G * aa + 0xFF) >> 8);
                B = (byte)((Math.Min(g * R, B * a) + g * ba + B * aa + 0xFF) >> 8);
                A = (byte)((Math.Min(b * R, A * a) + b * ba + A * aa + 0xFF) >> 8);
                R = (byte)(a + R - ((a * R + 0xFF) >> 8));

                dst[dstOffset + j] = G;
                dst[dstOffset + 1 + j] = B;
                dst[dstOffset + 2 + j] = A;
                dst[dstOffset + 3 + j] = R;
            }
        }

        /// <summary>
        /// Packed-colour counterpart of the byte RGBA overload, with the same destination byte
        /// order.
        /// </summary>
        internal override void BlendRgba(Byte[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            byte R, G, B, A;
            byte r, g, b, a;

            for (int i = 0, j = 0; i < count; i++, j += 4)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                a = (byte)((color >> 24) & 0xFF);
                r = (byte)((color >> 16) & 0xFF);
                g = (byte)((color >> 8) & 0xFF);
                b = (byte)((color) & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    r = (byte)((r * mask[maskOffset + i] + 0xFF) >> 8);
                    g = (byte)((g * mask[maskOffset + i] + 0xFF) >> 8);
                    b = (byte)((b * mask[maskOffset + i] + 0xFF) >> 8);
                    a = (byte)((a * mask[maskOffset + i] + 0xFF) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                G = dst[dstOffset + j];
                B = dst[dstOffset + 1 + j];
                A = dst[dstOffset + 2 + j];
                R = dst[dstOffset + 3 + j];

                byte ba = (byte)(0xFF - R);
                byte aa = (byte)(0xFF - a);

                G = (byte)((Math.Min(r * R, G * a) + r * ba + G * aa + 0xFF) >> 8);
                B = (byte)((Math.Min(g * R, B * a) + g * ba + B * aa + 0xFF) >> 8);
                A = (byte)((Math.Min(b * R, A * a) + b * ba + A * aa + 0xFF) >> 8);
                R = (byte)(a + R - ((a * R + 0xFF) >> 8));

                dst[dstOffset + j] = G;
                dst[dstOffset + 1 + j] = B;
                dst[dstOffset + 2 + j] = A;
                dst[dstOffset + 3 + j] = R;
            }
        }

        /// <summary>
        /// The source has four bytes per pixel (offset j) but the destination three (offset k); the
        /// destination has no alpha, so it is taken as opaque.
        /// </summary>
        internal override void BlendRgb(Byte[] dst, Int32 dstOffset, Int32 count, Byte[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
        {
            byte R, G, B, A;
            byte r, g, b, a;

            for (int i = 0, j = 0, k = 0; i < count; i++, j += 4, k += 3)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                r = src[srcOffset + j];
                g = src[srcOffset + 1 + j];
                b = src[srcOffset + 2 + j];
                a = src[srcOffset + 3 + j];

                if (mask[maskOffset + i] < 255)
                {
                    r = (byte)((r * mask[maskOffset + i] + 0xFF) >> 8);
                    g = (byte)((g * mask[maskOffset + i] + 0xFF) >> 8);
                    b = (byte)((b * mask[maskOffset + i] + 0xFF) >> 8);
                    a = (byte)((a * mask[maskOffset + i] + 0xFF) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                G = dst[dstOffset + k];
                B = dst[dstOffset + 1 + k];
                A = dst[dstOffset + 2 + k];
                // With destination alpha 255, ba is 0 and each channel reduces to min(s * 255, d *
                // Sa) + d * (255 - Sa); no alpha is written back.
                R = 0xFF;
                byte ba = (byte)(0xFF - R);
                byte aa = (byte)(0xFF - a);

                G = (byte)((Math.Min(r * R, G * a) + r * ba + G * aa + 0xFF) >> 8);
                B = (byte)((Math.Min(g * R, B * a) + g * ba + B * aa + 0xFF) >> 8);
                A = (byte)((Math.Min(b * R, A * a) + b * ba + A * aa + 0xFF) >> 8);

                dst[dstOffset + k] = G;
                dst[dstOffset + 1 + k] = B;
                dst[dstOffset + 2 + k] = A;
            }
        }

        /// <summary>
        /// Three-byte destination pixels with one packed colour as the source, blended as in the
        /// byte-array RGB overload.
        /// </summary>
        internal override void BlendRgb(Byte[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            byte R, G, B, A;
            byte r, g, b, a;

            for (int i = 0, j = 0; i < count; i++, j += 3)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                a = (byte)((color >> 24) & 0xFF);
                r = (byte)((color >> 16) & 0xFF);
                g = (byte)((color >> 8) & 0xFF);
                b = (byte)((color) & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    r = (byte)((r * mask[maskOffset + i] + 0xFF) >> 8);
                    g = (byte)((g * mask[maskOffset + i] + 0xFF) >> 8);
                    b = (byte)((b * mask[maskOffset + i] + 0xFF) >> 8);
                    a = (byte)((a * mask[maskOffset + i] + 0xFF) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                G = dst[dstOffset + j];
                B = dst[dstOffset + 1 + j];
                A = dst[dstOffset + 2 + j];
                R = 0xFF;
                byte ba = (byte)(0xFF - R);
                byte aa = (byte)(0xFF - a);

                G = (byte)((Math.Min(r * R, G * a) + r * ba + G * aa + 0xFF) >> 8);
                B = (byte)((Math.Min(g * R, B * a) + g * ba + B * aa + 0xFF) >> 8);
                A = (byte)((Math.Min(b * R, A * a) + b * ba + A * aa + 0xFF) >> 8);

                dst[dstOffset + j] = G;
                dst[dstOffset + 1 + j] = B;
                dst[dstOffset + 2 + j] = A;
            }
        }

        /// <summary>
        /// The source has two bytes per pixel, grey then alpha, and the destination one grey byte
        /// taken as opaque (A = 255); only alpha is scaled by the mask.
        /// </summary>
        internal override void BlendGray(Byte[] dst, Int32 dstOffset, Int32 count, Byte[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
        {
            byte R, A = 0xFF;
            byte r, a;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                r = src[srcOffset + i * 2];
                a = src[srcOffset + i * 2 + 1];

                if (mask[maskOffset + i] < 255)
                {
                    a = (byte)((a * mask[maskOffset + i] + 0xFF) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                R = dst[dstOffset + i];
                byte ba = (byte)(0xFF - A);
                byte aa = (byte)(0xFF - a);

                // With A = 255, ba is 0 and this is min(r * 255, R * a) + R * (255 - a), shifted
                // down by 8.
                R = (byte)((Math.Min(r * A, R * a) + r * ba + R * aa + 0xFF) >> 8);

                dst[dstOffset + i] = R;
            }
        }

        /// <summary>
        /// The packed colour holds grey in its low byte and alpha in the next byte.
        /// </summary>
        internal override void BlendGray(Byte[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            byte R, A = 0xFF;
            byte r, a;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                a = (byte)((color >> 8) & 0xFF);
                r = (byte)((color) & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    a = (byte)((a * mask[maskOffset + i] + 0xFF) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                R = dst[dstOffset + i];
                byte ba = (byte)(0xFF - A);
                byte aa = (byte)(0xFF - a);
                R = (byte)((Math.Min(r * A, R * a) + r * ba + R * aa + 0xFF) >> 8);

                dst[dstOffset + i] = R;
            }
        }
    }

    /// <summary>
    /// Holds a start, a length and an array of offsets as settable properties, with no checks tying
    /// them together.
    /// </summary>
    internal class OffsetRange
    {
        long start, length;
        long[] offsets;

        public OffsetRange()
        {

        }

        internal long Start
        {
            get { return this.start; }
            set { this.start = value; }
        }

        internal long Length
        {
            get { return this.length; }
            set { this.length = value; }
        }

        internal long[] Offsets
        {
            get { return this.offsets; }
            set { this.offsets = value; }
        }
    }

    /// <summary>
    /// Base blender whose overloads throw NotSupportedException for any format a subclass does not
    /// override; DarkenPixelBlender leaves both BlendCmyk overloads to these.
    /// </summary>
    internal class PixelBlender
    {
        public PixelBlender()
        {

        }

        internal virtual void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, Byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendCmyk(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendCmyk(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the others, this overload has an empty body, so a subclass without an override
        /// leaves dst unchanged.
        /// </summary>
        internal virtual void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
    }

    /// <summary>
    /// Callback signature for drawing an image under a rendering graphics state.
    /// </summary>
    internal delegate void ImageDrawHandler(GraphicImage img, PdfRenderingGraphicsState gs);

    /// <summary>
    /// Callback signature for drawing a form stream under a graphics state, with the isType3Glyph
    /// flag passed through to the handler.
    /// </summary>
    internal delegate void FormDrawHandler(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

    /// <summary>
    /// Callback signature for drawing a shading under a graphics state.
    /// </summary>
    internal delegate void ShadingDrawHandler(GraphicShading sh, PdfRenderingGraphicsState gs);
}

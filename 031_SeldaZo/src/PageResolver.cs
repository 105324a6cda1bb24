/*
 * Turns TrueType glyf outlines into path commands on an ExtensibleGraphicPath and collects
 * finished paths on a GlyphDefinition. Glyph i's data starts at offset[i] and ends at offset[i +
 * 1] in the stream. FreeBuilder decodes a simple glyph's contour ends, flags and delta-encoded
 * coordinates, applies an optional matrix, and hands the points to CleanDevice. CleanDevice walks
 * each contour, emitting lines, quadratic curves and cubic segments. LoadDisk reads a composite
 * glyph's component records, builds a matrix for each, and sends every component with usable
 * offsets to FreeBuilder or back into itself, with compositeDepth bounding that recursion.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Services;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using System.Collections.Generic;

namespace SeldaZo
{
    internal class PageResolver
    {
        // simple glyph flags
        private const byte FlagXShort = 2;
        private const byte FlagYShort = 4;
        /// <summary>
        /// Repeat means the next byte counts how many following points reuse this flag.
        /// </summary>
        private const byte FlagRepeat = 8;
        /// <summary>
        /// With the short bit set, the Same bit gives the sign, and set means positive. Without the
        /// short bit, a set Same bit means a zero delta, so the coordinate repeats the previous
        /// one.
        /// </summary>
        private const byte FlagXSame = 16;
        private const byte FlagYSame = 32;

        // point types
        private const byte PointTypeMask = 3;
        private const byte PointOffCurve = 0;
        private const byte PointOnCurve = 1;
        /// <summary>
        /// In CleanDevice, two consecutive PointControl points form a cubic segment that ends at
        /// the point after them.
        /// </summary>
        private const byte PointControl = 2;

        // composite glyph flags
        private const ushort ArgsAreWords = 1;
        /// <summary>
        /// The arguments become the translation when this bit is set. The 2x2 form in LoadDisk also
        /// uses them as the translation regardless of this bit.
        /// </summary>
        private const ushort ArgsAreXYValues = 2;
        private const ushort HasScale = 8;
        private const ushort MoreComponents = 32;
        private const ushort HasXYScale = 64;
        private const ushort HasTwoByTwo = 128;

        // maximum nesting of composite glyph components
        private const int MaxCompositeDepth = 32;

        /// <summary>
        /// Scratch buffer handed to every PdfNumberReader call that takes one.
        /// </summary>
        private byte[] fixed_block;
        private PackageInfo _font;
        /// <summary>
        /// Current composite nesting level. It is raised around each recursive LoadDisk call and
        /// restored in a finally block.
        /// </summary>
        private int compositeDepth;

        internal PageResolver(PackageInfo font)
        {
            _font = font;
            this.fixed_block = new byte[32];
        }

        /// <summary>
        /// Decodes the simple glyph at index cache and, when CleanDevice succeeds, adds the
        /// resulting path to _glyph.RemoveMethod. Every early return leaves the glyph unchanged. It
        /// seeks to the glyph's own offset, so the stream position on entry does not matter.
        /// </summary>
        private void FreeBuilder(System.IO.Stream stream_Wrapper, uint[] offset, int cache, GlyphDefinition _glyph, PdfMatrix matrix, ExtensibleGraphicPath _path)
        {
            // Both offset[cache] and offset[cache + 1] are read, so the index must leave room for
            // the entry that follows it.
            if (cache < 0 || cache + 1 >= offset.Length)
            {
                return;
            }

            uint glyfOffset = offset[cache];

            // Ten bytes is the header alone (a contour count plus four bounding-box shorts), so a
            // glyph of that size or smaller has nothing to draw.
            if ((offset[cache + 1] - glyfOffset) <= 10)
            {
                // no outline
                return;
            }

            stream_Wrapper.Seek(offset[cache], SeekOrigin.Begin);

            short s_numberOfContours = PdfNumberReader.ReadShort(stream_Wrapper, this.fixed_block);

            // A negative count marks a composite glyph in TrueType, which this method does not
            // decode; LoadDisk routes those to itself instead.
            if (s_numberOfContours <= 0 || s_numberOfContours > 128)
            {
                // number of contours can't be zero or bigger that 128
                return;
            }

            # region header

            short s_xMin = PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);                // glyph XMin
            short s_yMin = PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);                // glyph YMin
            short s_xMax = PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);                // glyph XMax
            short s_yMax = PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);                // glyph YMax

            # endregion

            // Four default points, appended after the outline points further down.
            PdfPoint[] points = new PdfPoint[]
            {
                new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()
            };

            int i = 0;

            // Each entry is the index of the last point of a contour, so the final entry plus one
            // is the point count. End points 3 and 9 mean 10 points in two contours.
            ushort[] endPoints = new ushort[s_numberOfContours];

            for (i = 0; i < s_numberOfContours; i++)
            {
                endPoints[i] = PdfNumberReader.ReadUShort(stream_Wrapper, fixed_block);
            }

            int instructionsLength = PdfNumberReader.ReadUShort(stream_Wrapper, fixed_block);

            # region instructions

            // Hinting instructions are skipped by seeking past their length.
            stream_Wrapper.Seek(instructionsLength, SeekOrigin.Current);

            # endregion

            int nPoints = endPoints[endPoints.Length - 1] + 1;

            // Decoding stops when fewer bytes remain than there are points.
            if ((stream_Wrapper.Length - stream_Wrapper.Position) < nPoints)
            {
                // bullet proofing    
                return;
            }

            # region Flags

            // Read Flags
            PdfPoint[] outlinePoints = new PdfPoint[nPoints + 4];

            // allocate spase for outline
            byte[] outlinepointsType = new byte[nPoints + 4];

            i = 0;            

            while (i < nPoints)
            {
                // Let's get flags.

                byte flag = (byte)PdfNumberReader.ReadByte(stream_Wrapper);

                outlinepointsType[i] = flag;

                outlinePoints[i] = new PdfPoint();

                if ((outlinepointsType[i] & FlagRepeat) == FlagRepeat)
                {
                    // With flag F and a repeat count of 2, points i, i+1 and i+2 all get F. Slots
                    // past nPoints are not written, but the count is still used up.
                    int repeatCount = (byte)PdfNumberReader.ReadByte(stream_Wrapper);

                    while (repeatCount > 0)
                    {
                        i++;

                        if (i < nPoints)
                        {
                            outlinepointsType[i] = flag;

                            outlinePoints[i] = new PdfPoint();
                        }

                        repeatCount--;
                    }
                }

                i++;
            }

            # endregion

            # region xCoordinates

            int vx = 0;                         // value
            int pos = 0;                        // X-coordinate

            // Process x-coordinates.            

            i = 0;

            // X values are deltas from the previous point, summed into pos: deltas 100 then -20
            // give X values of 100 and 80.
            while (i < nPoints)
            {
                vx = 0;

                // A short delta is an unsigned byte, positive only when the Same bit is set.
                // Without the short bit, a set Same bit means a zero delta, and a clear one means
                // an int16 delta follows.
                if ((outlinepointsType[i] & FlagXShort) != 0)
                {
                    // next is byte flag i.e., coordinate < 255

                    vx = PdfNumberReader.ReadByte(stream_Wrapper);

                    if ((outlinepointsType[i] & FlagXSame) == 0)
                    {
                        vx = -vx;
                    }
                }
                else if ((outlinepointsType[i] & FlagXSame) == 0)
                {
                    // flag is two bytes short (int16) ... read it
                    vx = PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);
                }

                pos = pos + vx;

                outlinePoints[i].X = pos;

                // Clearing the X short and X same bits leaves only bit 0 among the low two bits,
                // so PointTypeMask later sees just the on-curve bit. With bit 1 still set, an
                // x-short point would read as neither on-curve nor off-curve.
                outlinepointsType[i] = (byte)(outlinepointsType[i] & ~(FlagXShort | FlagXSame));

                i++;
            }

            # endregion

            # region yCoordinates

            vx = 0;

            pos = 0;

            i = 0;

            // Y deltas are decoded the same way with the Y bits. This runs only after every X
            // value, because the glyph stores all X deltas before any Y delta.
            while (i < nPoints)
            {
                vx = 0;

                if ((outlinepointsType[i] & FlagYShort) != 0)
                {
                    // next is byte flag i.e., coordinate < 255

                    vx = PdfNumberReader.ReadByte(stream_Wrapper);

                    if ((outlinepointsType[i] & FlagYSame) == 0)
                    {
                        vx = -vx;
                    }
                }
                else if ((outlinepointsType[i] & FlagYSame) == 0)
                {
                    vx = PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);
                }

                pos = pos + vx;

                outlinePoints[i].Y = pos;

                outlinepointsType[i] = (byte)(outlinepointsType[i] & ~(FlagXShort | FlagXSame));

                i++;
            }
            # endregion

            # region decorate points

            // The appended points grow the count by four and are transformed with the rest.
            // CleanDevice only reads indices up to the last end point, though.
            System.Array.Copy(points, 0, outlinePoints, nPoints, 4);

            nPoints += 4;

            # endregion

            # region normalize points

            // When the first appended point has a non-zero X, every X is shifted left by that
            // amount.
            if (points[0].X != 0)
            {
                double dx = points[0].X;

                i = 0;

                while (i < nPoints)
                {
                    outlinePoints[i].X = outlinePoints[i].X - dx;

                    i++;
                }
            }

            // The matrix is applied after the shift, to all points including the appended four.
            if (matrix != null)
            {
                matrix.TransformPoints(outlinePoints);
            }

            # endregion

            // convert outline into an outline path
            try
            {
                // The path is added only when CleanDevice returns true.
                if (CleanDevice(endPoints, outlinePoints, outlinepointsType, _path))
                {
                    _glyph.RemoveMethod.Add(_path.QuoteVector());
                }
            }
            catch
            {
                // malformed outlines are ignored
            }
        }

        /// <summary>
        /// Reads a composite glyph whose contour count has just been read, so the stream must sit
        /// right after that count, at the bounding box. All component records are read first, then
        /// each component is drawn with its own matrix combined with the incoming one.
        /// </summary>
        private void LoadDisk(System.IO.Stream stream_Wrapper, uint[] offset, GlyphDefinition _glyph, PdfMatrix matrix, ExtensibleGraphicPath _path)
        {
            OtfCompositeGlyph compositeGlyph = null;

            ushort flags = 0;

            List<OtfCompositeGlyph> glyphs = new List<OtfCompositeGlyph>();

            PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);                  // glyph XMin

            PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);                  // glyph YMin

            PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);                  // glyph XMax

            PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);                  // glyph YMax

            // Records follow one another until one arrives without the MoreComponents flag. Each
            // record holds at least a flags word and a glyph index.
            do
            {
                compositeGlyph = new OtfCompositeGlyph();

                glyphs.Add(compositeGlyph);

                flags = PdfNumberReader.ReadUShort(stream_Wrapper, fixed_block);

                compositeGlyph.Flags = flags;

                compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(stream_Wrapper, fixed_block);

                compositeGlyph.XScale = 1;

                compositeGlyph.YScale = 1;

                // Arguments are int16 values with ArgsAreWords and signed bytes otherwise, so a
                // byte of 0xFF becomes -1.
                if ((flags & ArgsAreWords) == ArgsAreWords)
                {
                    compositeGlyph.Argument1 = PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);

                    compositeGlyph.Argument2 = PdfNumberReader.ReadShort(stream_Wrapper, fixed_block);
                }
                else
                {
                    compositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream_Wrapper);
                    compositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream_Wrapper);
                }

                // Only one scale form is read per record, tried in this order. F2Dot14 is a 2.14
                // fixed-point number, so 0x4000 reads as 1.0.
                if ((flags & HasScale) == HasScale)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream_Wrapper, fixed_block);

                    compositeGlyph.YScale = compositeGlyph.XScale;
                }
                else if ((flags & HasXYScale) == HasXYScale)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream_Wrapper, fixed_block);

                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream_Wrapper, fixed_block);
                }
                else if ((flags & HasTwoByTwo) == HasTwoByTwo || flags == 4367)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream_Wrapper, fixed_block);

                    compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream_Wrapper, fixed_block);

                    compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream_Wrapper, fixed_block);

                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream_Wrapper, fixed_block);
                }
            }
            while ((flags & MoreComponents) != 0);

            // These values are reset for each component, so a component without its own offset or
            // scale uses the identity.
            double xScale = 1;
            double scale01 = 0;
            double scale10 = 0;
            double yScale = 1;

            double xTranslate = 0;
            double yTranslate = 0;

            int k = 0;

            while (k < glyphs.Count)
            {
                compositeGlyph = glyphs[k];

                xScale = 1;
                scale01 = 0;
                scale10 = 0;
                yScale = 1;
                xTranslate = 0;
                yTranslate = 0;

                int index = compositeGlyph.GlyphIndex;

                // Check if there are xy offsets

                if ((compositeGlyph.Flags & ArgsAreXYValues) == ArgsAreXYValues)
                {
                    xTranslate = compositeGlyph.Argument1;
                    yTranslate = compositeGlyph.Argument2;
                }

                // Check for scale and create matrix

                if ((compositeGlyph.Flags & HasScale) == HasScale ||
                    (compositeGlyph.Flags & HasXYScale) == HasXYScale)
                {
                    xScale = compositeGlyph.XScale;

                    yScale = compositeGlyph.YScale;
                }

                // The 2x2 form overrides the earlier choices and always takes the arguments as the
                // translation.
                if ((compositeGlyph.Flags & HasTwoByTwo) == HasTwoByTwo ||
                    compositeGlyph.Flags == 4367)
                {
                    xTranslate = compositeGlyph.Argument1;

                    yTranslate = compositeGlyph.Argument2;

                    xScale = compositeGlyph.XScale;

                    scale01 = compositeGlyph.Scale01;

                    scale10 = compositeGlyph.Scale10;

                    yScale = compositeGlyph.YScale;
                }

                // Arguments are xx, 01, 10, yy, then the translation: a uniform scale of 0.5 with
                // offset (100, 0) gives (0.5, 0, 0, 0.5, 100, 0).
                PdfMatrix componentMatrix = new PdfMatrix(xScale,
                                                               scale01,
                                                               scale10,
                                                               yScale,
                                                               xTranslate,
                                                               yTranslate);
                
                // Multiplying by the incoming matrix lets nested components inherit every
                // transform above them.
                if (matrix != null)
                {
                    componentMatrix.Multiply(matrix);
                }

                // A component is skipped when its index has no following offset, its data is no
                // larger than the 10-byte header, or its offset lies past the end of the stream.
                if (index >= 0 && index + 1 < offset.Length)
                {
                    uint glyphOffset = offset[index];
                    uint nextOffset = offset[index + 1];

                    if (nextOffset > glyphOffset + 10 && glyphOffset < stream_Wrapper.Length)
                    {
                        // Read together number of contours in a component

                        long d0 = stream_Wrapper.Seek(offset[index], SeekOrigin.Begin);

                        short numContours = PdfNumberReader.ReadShort(stream_Wrapper, this.fixed_block);

                        // A positive contour count means simple data. Zero or negative goes to the
                        // composite branch, which stops at MaxCompositeDepth levels, so
                        // self-referencing components cannot recurse without end.
                        if (numContours > 0)
                        {
                            // Simple or composite data?
                            // Simple data, go back
                            stream_Wrapper.Seek(-2, SeekOrigin.Current);

                            // Start a path
                            _path.ListTeltanex();

                            FreeBuilder(stream_Wrapper, offset, index, _glyph, componentMatrix, _path);
                        }
                        else if (compositeDepth < MaxCompositeDepth)
                        {
                            // composite glyph, go recursively
                            compositeDepth++;

                            // The finally block restores the depth even when a nested read throws.
                            try
                            {
                                LoadDisk(stream_Wrapper, offset, _glyph, componentMatrix, _path);
                            }
                            finally
                            {
                                compositeDepth--;
                            }
                        }
                    }
                }

                k++;
            }
        }
        
        // Convert points into an outline path

        private bool CleanDevice(ushort[] firstPoint, PdfPoint[] glyphPoints, byte[] flags, ExtensibleGraphicPath _path)
        {
            // Despite its name, firstPoint holds contour end indices. Each contour starts at a
            // point on the curve and emits lines for on-curve points, quadratic curves for
            // off-curve runs and cubic segments for PointControl pairs. It returns false on a
            // point type it cannot place, leaving the path partly built.
            int firstGlyphPoint = 0;

            double x0;
            double y0;
            double xLast;
            double yLast;

            for (int i = 0; i < firstPoint.Length; i++)
            {
                bool closeContour = true;

                int lastGlyphPoint = firstPoint[i];

                x0 = glyphPoints[firstGlyphPoint].X;

                y0 = glyphPoints[firstGlyphPoint].Y;

                xLast = glyphPoints[lastGlyphPoint].X;

                yLast = glyphPoints[lastGlyphPoint].Y;

                double xControl = x0;

                double yControl = y0;

                byte glyphPointType = (byte)(flags[firstGlyphPoint] & PointTypeMask);

                if (glyphPointType == PointControl)
                {
                    // corrupted pointType
                    return false;
                }

                // An off-curve first point cannot start the contour. If the last point is
                // on-curve, the contour starts there and the range shrinks by one. Otherwise it
                // starts at the midpoint of the first and last points: (0, 0) and (10, 20) give
                // (5, 10).
                if (glyphPointType == PointOffCurve)
                {
                    if ((flags[lastGlyphPoint] & PointTypeMask) == PointOnCurve)
                    {
                        x0 = xLast;

                        y0 = yLast;

                        lastGlyphPoint--;
                    }
                    else
                    {
                        x0 = (x0 + xLast) / (double)2;

                        y0 = (y0 + yLast) / (double)2;

                        xLast = x0;

                        yLast = y0;
                    }

                    // Stepping back one lets the loop's pre-increment revisit the first point,
                    // which still has to be drawn.
                    firstGlyphPoint--;
                }
                
                _path.DisableVector(x0, y0);

                while (firstGlyphPoint < lastGlyphPoint)
                {
                    firstGlyphPoint++;

                    glyphPointType = (byte)(flags[firstGlyphPoint] & PointTypeMask);

                    if (glyphPointType == PointOnCurve)
                    {
                        _path.ToggleDrive(glyphPoints[firstGlyphPoint].X, glyphPoints[firstGlyphPoint].Y);

                        continue;
                    }

                    if (glyphPointType == PointOffCurve)
                    {
                        bool endF = false;

                        xControl = glyphPoints[firstGlyphPoint].X;

                        yControl = glyphPoints[firstGlyphPoint].Y;

                        // Between two consecutive off-curve points, the midpoint ends one
                        // quadratic segment and starts the next, so controls (0, 0) and (10, 0)
                        // meet at (5, 0).
                        while (firstGlyphPoint < lastGlyphPoint)
                        {
                            firstGlyphPoint++;

                            glyphPointType = (byte)(flags[firstGlyphPoint] & PointTypeMask);

                            double xPoint = glyphPoints[firstGlyphPoint].X;

                            double yPoint = glyphPoints[firstGlyphPoint].Y;

                            if (glyphPointType == PointOnCurve)
                            {
                                _path.ClearPath(xControl, yControl, xPoint, yPoint);

                                endF = true;

                                break;
                            }

                            if (glyphPointType != PointOffCurve)
                            {
                                return false;
                            }

                            // Add an implicit on-point.

                            double xMid = (xControl + xPoint) / (double)2;

                            double yMid = (yControl + yPoint) / (double)2;

                            _path.ClearPath(xControl, yControl, xMid, yMid);

                            xControl = xPoint;

                            yControl = yPoint;
                        }

                        if (endF)
                        {
                            continue;
                        }

                        // The run reached the contour's end without an on-curve point, so the last
                        // curve ends at the start point and no closing line is drawn.
                        _path.ClearPath(xControl, yControl, x0, y0);

                        closeContour = false;

                        break;
                    }

                    // A cubic needs two PointControl points in a row. It uses this point and the
                    // next as controls and the point after them as its end.
                    if (firstGlyphPoint + 1 > lastGlyphPoint ||
                        (flags[firstGlyphPoint + 1] & PointTypeMask) != PointControl)
                    {
                        // corrupted pointType
                        return false;
                    }

                    firstGlyphPoint = firstGlyphPoint + 2;

                    double xStart = glyphPoints[firstGlyphPoint - 2].X;

                    double yStart = glyphPoints[firstGlyphPoint - 2].Y;

                    double xControlPoint = glyphPoints[firstGlyphPoint - 1].X;

                    double yControlPoint = glyphPoints[firstGlyphPoint - 1].Y;

                    if (firstGlyphPoint <= lastGlyphPoint)
                    {
                        double x1 = glyphPoints[firstGlyphPoint].X;

                        double y1 = glyphPoints[firstGlyphPoint].Y;

                        // Draw a bezier

                        _path.BatchBuildFunction(xStart, yStart, xControlPoint, yControlPoint, x1, y1);

                        continue;
                    }

                    // With no point left after the two controls, the cubic ends at the contour
                    // start and no closing line is drawn.
                    _path.BatchBuildFunction(xStart, yStart, xControlPoint, yControlPoint, x0, y0);

                    closeContour = false;

                    break;
                }

                // A contour that ended on a line or an on-curve point gets a closing line back to
                // its start.
                if (closeContour)
                {
                    _path.ToggleDrive(x0, y0);
                }

                // The next contour starts one past this end point, which also undoes the range
                // shrink and the step back made for an off-curve start.
                firstGlyphPoint = firstPoint[i] + 1;
            }

            // Runs once after all contours; an early false return skips both of these calls.
            _path.DetachVector();
            _path.InsertServer();

            return true;
        }
    }
}

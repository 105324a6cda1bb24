/*
 * Reads TrueType-style glyph outlines from a glyph data stream and turns them into path calls. The
 * uint array passed between the methods holds each glyph's start offset. Glyph i spans from entry
 * i to entry i+1, so the last entry only marks an end. DisposeSelection handles composite glyphs:
 * it collects their component records, builds a transform for each and sends each component to
 * PublishTeltanex for a simple outline or back to itself for a nested composite. All of these
 * calls share one stream and move its position. PublishTeltanex decodes contours, flags and delta
 * coordinates, then hands them to PublishBitmap, which emits the segments.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using System.IO;
using MivaFen.Services;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds a 32-byte scratch buffer that every PdfNumberReader call in this class reuses, so no
    /// call here needs a fresh array per number read.
    /// </summary>
    internal class ConnectionOptions
    {
		internal ConnectionOptions(LineTree wrapper)
        {
			this.pathEnabled = wrapper;
			this.wrapper = new byte[32];
        }

        #region Fields

		private byte[] wrapper;
		private LineTree pathEnabled;
        #endregion

        #region Methods

		/// <summary>
		/// Decodes the simple glyph at index sessionSet, transforms its points by previousSession
		/// when that is not null, and builds the outline into previousVersion. Malformed or empty
		/// data makes it return without adding anything to managerHeader.
		/// </summary>
		private void PublishTeltanex(Stream wrapper, uint[] pathEnabled, int sessionSet, GlyphDefinition managerHeader, PdfMatrix previousSession, ExtensibleGraphicPath previousVersion)
        {
            // The index must leave room for the next offset, because a glyph's length is the
            // difference between two neighbouring entries.
            if (sessionSet < 0 || sessionSet >= pathEnabled.Length - 1)
                return;

            // A glyph of 10 bytes or fewer holds only the five-short header (contour count and
            // bounding box) and no outline. For example, offsets 100 and 110 give a length of 10,
            // so that glyph is skipped.
            uint glyphAddress = pathEnabled[sessionSet];

            //skip zero refered composite glyphs
            if ((pathEnabled[sessionSet + 1] - glyphAddress) <= 10u)
                return;

            // Seeks explicitly because composite processing can leave the shared stream anywhere.
            long currentPos = wrapper.Seek((long)pathEnabled[sessionSet], SeekOrigin.Begin);
            short temp;

            // A negative count marks a composite glyph, so only counts from 1 to 128 are drawn
            // here.
            short numContours = PdfNumberReader.ReadShort(wrapper, this.wrapper);
            if (numContours <= 0 || numContours > 128)
                return;

            // The bounding box values are read to move past the header; the outline does not use
            // them.
            short xMin = PdfNumberReader.ReadShort(wrapper, this.wrapper);
            temp = PdfNumberReader.ReadShort(wrapper, this.wrapper);
            short xMax = PdfNumberReader.ReadShort(wrapper, this.wrapper);
            short yMax = PdfNumberReader.ReadShort(wrapper, this.wrapper);

            // Four phantom points at the origin are appended after the real points.
            PdfPoint[] phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };


            int pointCount = 0;
            // Each entry is the index of the last point of one contour.
            ushort[] contourEndPoints = new ushort[numContours];

            for (pointCount = 0; pointCount < numContours; pointCount++)
                contourEndPoints[pointCount] = PdfNumberReader.ReadUShort(wrapper, this.wrapper);

            int instructionLength = PdfNumberReader.ReadUShort(wrapper, this.wrapper);
            // Skips the hinting instructions by their byte length.
            long newPos = wrapper.Seek(instructionLength, SeekOrigin.Current);

            // End indices must not decrease, otherwise the contours would overlap or run
            // backwards.
            for (int c = 1; c < contourEndPoints.Length; c++)
            {
                if (contourEndPoints[c] < contourEndPoints[c - 1])
                    return;
            }

            // For example, end indices 3 and 9 give 10 points, numbered 0 to 9.
            pointCount = (int)(contourEndPoints[contourEndPoints.Length - 1] + 1);

            // Every point needs at least one flag byte, so fewer remaining bytes cannot hold the
            // outline.
            if ((wrapper.Length - wrapper.Position) < pointCount)
                return;

            // The four extra slots take the phantom points.
            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];

            //Flags
            for (int j = 0; j < pointCount; j++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(wrapper);
                flags[j] = flag;
                points[j] = new PdfPoint();

                // With bit 8 set, the next byte is a repeat count, and the same flag is copied to
                // that many following points. For example, a count of 3 fills four entries in all.
                // Copies past pointCount are dropped, but j still advances.
                if ((flags[j] & 8) == 8)
                {
                    for (byte z = (byte)PdfNumberReader.ReadByte(wrapper); z > 0; z--)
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

            // Coordinates are stored as deltas, so these running totals turn them into absolute
            // positions.
            int xPos = 0;
            int yPos = 0;
            int coordValue = 0;

            //XCoords
            for (int z = 0; z < pointCount; z++)
            {
                // Bit 2 means a one-byte magnitude whose sign comes from bit 16 (set means
                // positive). Without bit 2, bit 16 set means a delta of zero, and clear means a
                // signed 16-bit delta. For example, deltas 100 and -20 give x positions 100 and
                // 80.
                coordValue = 0;
                if ((flags[z] & 2) != 0)
                {
                    //short vector
                    coordValue = PdfNumberReader.ReadByte(wrapper);
                    if ((flags[z] & 16) == 0)
                    {
                        coordValue = -coordValue;
                    }
                }
                else if ((flags[z] & 16) == 0)
                {
                    coordValue = PdfNumberReader.ReadShort(wrapper, this.wrapper);
                }

                xPos += coordValue;
                points[z].X = xPos;
                // Clearing bits 2 and 16 (mask 18) leaves only bit 1 in the low two bits, so
                // PublishBitmap sees type 0 or 1 for these points. Left set, a short x flag would
                // read as type 2 or 3, which PublishBitmap treats as cubic control points.
                flags[z] = (byte)(flags[z] & ~18);
            }

            //YCoords
            for (int z = 0; z < pointCount; z++)
            {
                coordValue = 0;
                // Same scheme as x, using bit 4 for a one-byte magnitude and bit 32 for its sign
                // or a zero delta.
                if ((flags[z] & 4) != 0)
                {
                    coordValue = PdfNumberReader.ReadByte(wrapper);
                    if ((flags[z] & 32) == 0)
                    {
                        coordValue = -coordValue;
                    }
                }
                else if ((flags[z] & 32) == 0)
                {
                    coordValue = PdfNumberReader.ReadShort(wrapper, this.wrapper);
                }

                yPos += coordValue;
                points[z].Y = yPos;
                flags[z] = (byte)(flags[z] & ~18);
            }
            // Contour end indices never reach these appended slots, so PublishBitmap never draws
            // the phantom points.
            Array.Copy(phantomPoints, 0, points, pointCount, 4);

            pointCount += 4;

            if (phantomPoints[0].X != 0)
            {
                double lsb = phantomPoints[0].X;
                for (int i = 0; i < pointCount; i++)
                {
                    points[i].X -= lsb;
                }
            }

            // The matrix here is the combined transform passed down from any composite parents.
            if (previousSession != null)
                previousSession.TransformPoints(points);

            try
            {
                // The finished path is added only when PublishBitmap returns true. Any exception
                // is caught and discarded, so that glyph contributes nothing.
                if (PublishBitmap(contourEndPoints, points, flags, previousVersion))
                    managerHeader.ProcessBookmark.Add(previousVersion.DeployPackage());
            }
            catch
            {

            }
        }

		/// <summary>
		/// Draws a composite glyph. It expects the stream to be positioned just after the glyph's
		/// contour count. managerHeader is the parent transform or null, previousSession is the
		/// path being built, and previousVersion holds the glyph indices on the current recursion
		/// path.
		/// </summary>
		private void DisposeSelection(Stream wrapper, uint[] pathEnabled, GlyphDefinition sessionSet, PdfMatrix managerHeader, ExtensibleGraphicPath previousSession, HashSet<int> previousVersion)
        {

            OtfCompositeGlyph compositeGlyph = null;
            int data = 0;
            ushort flags = 0;

            List<OtfCompositeGlyph> compositeGlyphsList = new List<OtfCompositeGlyph>();

            // The recursive call below has already consumed the contour count, so these four
            // shorts, whatever their local names, move past the remaining eight bytes of the
            // ten-byte header.
            short numContours = PdfNumberReader.ReadShort(wrapper, this.wrapper);
            PdfNumberReader.ReadShort(wrapper, this.wrapper);
            PdfNumberReader.ReadShort(wrapper, this.wrapper);
            short yMax = PdfNumberReader.ReadShort(wrapper, this.wrapper);

            // All component records are read before any is drawn, because each drawing call seeks
            // the shared stream elsewhere. Reading continues while bit 32 (more components) is
            // set.
            do
            {
                compositeGlyph = new OtfCompositeGlyph();
                compositeGlyphsList.Add(compositeGlyph);

                flags = PdfNumberReader.ReadUShort(wrapper, this.wrapper);

                compositeGlyph.Flags = flags;
                compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(wrapper, this.wrapper);

                compositeGlyph.XScale = 1;
                compositeGlyph.YScale = 1;

                // Bit 1 selects 16-bit arguments. Otherwise each argument is one byte
                // sign-extended through sbyte, so 0xFF becomes -1.
                if ((flags & 1) == 1)
                {
                    compositeGlyph.Argument1 = PdfNumberReader.ReadShort(wrapper, this.wrapper);
                    compositeGlyph.Argument2 = PdfNumberReader.ReadShort(wrapper, this.wrapper);
                }
                else
                {
                    compositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(wrapper);
                    compositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(wrapper);
                }

                // Scales are F2Dot14 values. Bit 8 gives one uniform scale and bit 64 separate x
                // and y scales. Bit 128, or a flags value of exactly 0x110F, gives a full 2x2
                // matrix read in the order xx, 01, 10, yy.
                if ((flags & 8) != 0)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(wrapper, this.wrapper);
                    compositeGlyph.YScale = compositeGlyph.XScale;
                }
                else if ((flags & 64) != 0)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(wrapper, this.wrapper);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(wrapper, this.wrapper);
                }
                else if ((flags & 128) != 0 || flags == 0x110F)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(wrapper, this.wrapper);
                    compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(wrapper, this.wrapper);
                    compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(wrapper, this.wrapper);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(wrapper, this.wrapper);
                }
            }
            while ((flags & 32) != 0);

            // These values are reset for each component, so a component that sets no scale or
            // offset gets identity scale and zero offset.
            double xScale = 1;
            double scale01 = 0;
            double scale10 = 0;
            double yScale = 1;
            double arg1 = 0;
            double arg2 = 0;
            int sessionValue;

            for (int i = 0; i < compositeGlyphsList.Count; i++)
            {
                compositeGlyph = compositeGlyphsList[i];

                xScale = 1;
                scale01 = 0;
                scale10 = 0;
                yScale = 1;
                arg1 = 0;
                arg2 = 0;

                data = compositeGlyph.GlyphIndex;

                // Bit 2 means the arguments are X and Y offsets; when it is clear, the offsets are
                // left at zero.
                if ((compositeGlyph.Flags & 2) == 2)
                {
                    arg1 = compositeGlyph.Argument1;
                    arg2 = compositeGlyph.Argument2;
                }

                // A uniform or x/y scale replaces the identity diagonal, and the off-diagonal
                // terms stay zero.
                if ((compositeGlyph.Flags & 8) == 8 || (compositeGlyph.Flags & 64) == 64)
                {
                    xScale = compositeGlyph.XScale;
                    yScale = compositeGlyph.YScale;
                }

                // In the 2x2 case, the arguments are taken as offsets even when bit 2 is clear.
                if ((compositeGlyph.Flags & 128) == 128 || (compositeGlyph.Flags == 0x110F))
                {
                    arg1 = compositeGlyph.Argument1;
                    arg2 = compositeGlyph.Argument2;

                    xScale = compositeGlyph.XScale;
                    scale01 = compositeGlyph.Scale01;
                    scale10 = compositeGlyph.Scale10;
                    yScale = compositeGlyph.YScale;
                }

                // Combining with the parent matrix lets transforms accumulate through nested
                // composites.
                PdfMatrix currentMatrix = new PdfMatrix(xScale, scale01, scale10, yScale, arg1, arg2);
                if (managerHeader != null)
                {
                    currentMatrix.Multiply(managerHeader);
                }

                // These continue paths skip the Remove at the end. That matters because an index
                // found in the set belongs to an ancestor, and removing it would break cycle
                // detection.
                if (data < 0 || data >= pathEnabled.Length - 1)
                    continue;

                bool tryingGlyphs = previousVersion.Contains(data);

                if (tryingGlyphs)
                    continue;

                // Added before descending and removed afterwards, so sibling components may reuse
                // a glyph, but a glyph cannot reach itself through its own components.
                previousVersion.Add(data);

                // The component is drawn only if it is longer than a bare ten-byte header and
                // starts inside the stream.
                uint startPos = pathEnabled[data];

                //skip zero refered composite glyphs
                if (pathEnabled[data + 1] > (startPos + 10u) && (long)startPos < wrapper.Length)
                {
                    long currentPos = wrapper.Seek((long)pathEnabled[data], SeekOrigin.Begin);

                    // A positive count is a simple glyph; zero or negative goes down the composite
                    // path.
                    sessionValue = PdfNumberReader.ReadShort(wrapper, this.wrapper);

                    if (sessionValue > 0)
                    {
                        // it is a simple glyph.
                        long tempPos = wrapper.Seek(-2, SeekOrigin.Current);
                        previousSession.IncreaseEmulator();
                        // PublishTeltanex seeks to the glyph start itself.
                        PublishTeltanex(wrapper, pathEnabled, data, sessionSet, currentMatrix, previousSession);
                    }
                    else
                    {
                        // The stream is left just after the contour count, which the header reads
                        // at the top of the call expect.
                        DisposeSelection(wrapper, pathEnabled, sessionSet, currentMatrix, previousSession, previousVersion);
                    }
                }

                previousVersion.Remove(data);
            }
        }

        /// <summary>
        /// Emits each contour as a start call followed by segment calls. The low two flag bits give
        /// the point type: 1 is on-curve, 0 is an off-curve quadratic control, and 2 or 3 starts a
        /// cubic control pair. It returns false on a malformed sequence, and any calls already made
        /// stay in the path.
        /// </summary>
        private bool PublishBitmap(ushort[] wrapper, PdfPoint[] pathEnabled, byte[] sessionSet, ExtensibleGraphicPath managerHeader)
        {
            double xa, ya, xb, yb, xc, yc;

            // startContour is the first point of contour i. It is reset at the end of each pass
            // from the original end index, not from the adjusted endContour.
            for (int startContour = 0, i = 0; i < wrapper.Length; i++)
            {
                // Records whether a closing line back to the start is still needed. It is cleared
                // when the last curve already ends at the start point.
                bool alertLoaded = true;
                {
                    int endContour = wrapper[i];

                    xa = pathEnabled[startContour].X;
                    ya = pathEnabled[startContour].Y;
                    xb = pathEnabled[endContour].X;
                    yb = pathEnabled[endContour].Y;

                    xc = xa;
                    yc = ya;
                    byte startType = (byte)(sessionSet[startContour] & 3);

                    if (startType == 2)
                        return false;

                    // For an off-curve start, a last point that is on-curve becomes the start and
                    // is dropped from the loop so it is not drawn twice. Otherwise the start is
                    // the midpoint of the first and last points, for example (0,0) and (10,20)
                    // give (5,10). The decrement makes the first increment revisit point 0.
                    if (startType == 0)
                    {
                        if ((sessionSet[endContour] & 3) == 1)
                        {
                            xa = xb;
                            ya = yb;
                            endContour--;
                        }
                        else
                        {
                            xa = ((xa + xb) / 2);
                            ya = ((ya + yb) / 2);
                            xb = xa;
                            yb = ya;
                        }
                        startContour--;
                    }
                    managerHeader.SplitLine(xa, ya);

                    while (startContour < endContour)
                    {
                        startContour++;
                        startType = (byte)(sessionSet[startContour] & 3);

                        // An on-curve point gives a straight segment.
                        if (startType == 1)
                        {
                            managerHeader.InsertStore(pathEnabled[startContour].X, pathEnabled[startContour].Y);
                        }
                        else
                        {
                            if (startType == 0)
                            {
                                // Two consecutive off-curve points imply an on-curve midpoint
                                // between them. For on (0,0), off (10,10), off (20,0), on (30,0),
                                // this emits a curve through (10,10) to (15,5), then through
                                // (20,0) to (30,0). A final line back to (0,0) then closes the
                                // contour.
                                bool found = false;
                                xc = pathEnabled[startContour].X;
                                yc = pathEnabled[startContour].Y;

                                while (startContour < endContour)
                                {
                                    startContour++;
                                    startType = (byte)(sessionSet[startContour] & 3);
                                    xb = pathEnabled[startContour].X;
                                    yb = pathEnabled[startContour].Y;

                                    if (startType == 1)
                                    {
                                        managerHeader.SelectReference(xc, yc, xb, yb);
                                        found = true;
                                        break;
                                    }

                                    if (startType != 0)
                                        return false;

                                    double xMid = ((xc + xb) / 2);
                                    double yMid = ((yc + yb) / 2);
                                    managerHeader.SelectReference(xc, yc, xMid, yMid);
                                    xc = xb;
                                    yc = yb;
                                }

                                if (found)
                                    continue;

                                // The run reached the contour end without an on-curve point, so
                                // the curve closes onto the start and no closing line is added.
                                managerHeader.SelectReference(xc, yc, xa, ya);
                                alertLoaded = false;
                                break;
                            }
                            // A cubic needs two consecutive type-2 controls followed by an end
                            // point. When the pair is last in the contour, the curve ends at the
                            // start point.
                            if (((startContour + 1) > endContour) || ((sessionSet[startContour + 1] & 3) != 2))
                                return false;

                            startContour += 2;
                            double base2 = pathEnabled[startContour - 2].X;
                            double baseLine2 = pathEnabled[startContour - 2].Y;
                            double base3 = pathEnabled[startContour - 1].X;
                            double baseLine3 = pathEnabled[startContour - 1].Y;

                            if (startContour <= endContour)
                            {
                                double base1 = pathEnabled[startContour].X;
                                double baseLine1 = pathEnabled[startContour].Y;
                                managerHeader.SelectSolution(base2, baseLine2, base3, baseLine3, base1, baseLine1);
                            }
                            else
                            {
                                managerHeader.SelectSolution(base2, baseLine2, base3, baseLine3, xa, ya);
                                alertLoaded = false;
                                break;
                            }
                        }
                    }

                    if (alertLoaded)
                        managerHeader.InsertStore(xa, ya);

                    // Moves to the first point of the next contour.
                    startContour = wrapper[i] + 1;
                }
            }

            // Both finishing calls run once, after every contour has been emitted.
            managerHeader.SearchToolbox();
            managerHeader.CheckSelection();

            return true;
        }

        #endregion
    }
}

/*
 * Decodes TrueType glyph outlines from a font stream into path objects. An offset array indexed by
 * glyph number locates each glyph's record. FindDomain reads a simple glyph's contour end indexes,
 * flags and delta-coded coordinates, transforms the points by an optional matrix, and hands them
 * to EditActivity, which walks each contour and issues JoinAspect, RemoveDeployment,
 * ConnectCondition and LoadAssembly calls on an ExtensibleGraphicPath. GenerateAssistant reads a
 * composite glyph's component records and builds a matrix for each component, combined with its
 * parent's matrix. It then decodes each component as a simple glyph or recurses into it, with the
 * compositePath list stopping cycles.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using IOException = System.IO.IOException;
using Stream = System.IO.Stream;
using SeekOrigin = System.IO.SeekOrigin;
using Array = System.Array;
using Convert = System.Convert;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Stateful decoder: the byte buffer and compositePath are instance fields reused by every read
    /// and every nested composite call.
    /// </summary>
    internal class DeviceSerializer
    {
        internal DeviceSerializer(ToolboxHelper userDataCount)
        {
            previousUserData = userDataCount;
            // This 32-byte array is passed as scratch space to each multi-byte PdfNumberReader
            // read instead of allocating one per call.
            this.userDataCount = new byte[32];
        }

        /// <summary>
        /// Decodes the simple glyph numbered propStoreID into activeColor and, on success, adds the
        /// result of DeployEditor to optionsPosition.ConnectConfig; every rejected or malformed
        /// record returns without adding anything.
        /// </summary>
        private void FindDomain(Stream userDataCount, uint[] previousUserData, int propStoreID, MivaFen.Rendering.Core.Fonts.GlyphDefinition optionsPosition, PdfMatrix firstHandler, MivaFen.Rendering.Core.ExtensibleGraphicPath activeColor)
        {
            // The record length is the difference between entries propStoreID and propStoreID+1,
            // so a following entry must exist.
            if (propStoreID < 0 || propStoreID + 1 >= previousUserData.Length)
                return;

            uint offset = previousUserData[propStoreID];
            // Ten bytes hold only the contour count and bounding box, so a record of that size or
            // less has no outline; offsets 200 and 210 give length 10 and the glyph is skipped.
            if (previousUserData[propStoreID + 1] - offset <= 10)
                return;

            long l = userDataCount.Seek(previousUserData[propStoreID], SeekOrigin.Begin);

            short nContours = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
            // Negative counts mark composite glyphs, which GenerateAssistant decodes; zero or more
            // than 128 contours is rejected here.
            if (nContours <= 0 || nContours > 0x80) // 128
                return;

            // The bounding box is read only to advance the stream to the contour end indexes.
            short xMin = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
            short yMin = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
            short xMax = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
            short yMax = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);

            var phantomPoints = new[]
            {
                    new PdfPoint(),
                    new PdfPoint(),
                    new PdfPoint(),
                    new PdfPoint()
                };

            int i = 0;
            // Each entry is the index of a contour's last point; they must not decrease, so a
            // sequence such as 3 then 2 rejects the glyph.
            ushort[] indexes = new ushort[nContours];
            for (i = 0; i < nContours; i++)
            {
                indexes[i] = PdfNumberReader.ReadUShort(userDataCount, this.userDataCount);
                if (i > 0 && indexes[i] < indexes[i - 1])
                    return;
            }

            int instructionCount = PdfNumberReader.ReadUShort(userDataCount, this.userDataCount);

            // The hinting instruction bytes are skipped by seeking past their count.
            long r = userDataCount.Seek(instructionCount, SeekOrigin.Current);

            // The last end index gives the point total, e.g. end indexes 3 and 7 give 8 points.
            int pointCount = indexes[indexes.Length - 1] + 1;
            // Every point needs at least one flag byte, so fewer remaining bytes than points means
            // the record is cut short.
            if (userDataCount.Length - userDataCount.Position < pointCount)
                return;

            // Four extra slots receive the points appended after the outline.
            var points = new PdfPoint[pointCount + 4];
            var flags = new byte[pointCount + 4];

            i = 0;

            for (; i < pointCount; i++)
            {
                var flag = (byte)PdfNumberReader.ReadByte(userDataCount);
                flags[i] = flag;

                points[i] = new PdfPoint();

                // With the repeat bit set, the next byte counts extra copies of this flag: flag
                // 0x09 with count 2 fills slots i, i+1 and i+2, i is left on the last copy so the
                // loop's increment moves to the next unread flag, and copies past pointCount are
                // dropped.
                if ((flags[i] & 0x08) == 0x08) //repeat bit
                {
                    byte nextcount = (byte)PdfNumberReader.ReadByte(userDataCount);
                    for (; nextcount > 0; nextcount--)
                    {
                        i++;
                        if (i < pointCount)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            int aarg = 0, internalValue = 0;

            //Calculate dots X positions 

            i = 0;

            internalValue = 0;

            for (i = 0; i < pointCount; i++)
            {
                aarg = 0;

                // With 0x02 the delta is one unsigned byte whose sign comes from 0x10 (set means
                // positive); without 0x02, a set 0x10 means a delta of zero, otherwise a signed
                // 16-bit delta follows. From X 100, flag 0x12 with byte 5 gives 105 and flag 0x02
                // with byte 5 gives 95.
                if ((flags[i] & 0x02) != 0) // Argument is 1 byte
                {
                    aarg = PdfNumberReader.ReadByte(userDataCount);
                    if ((flags[i] & 0x10) == 0)
                    {
                        aarg = -aarg;
                    }
                }
                else
                {
                    if ((flags[i] & 0x10) == 0)
                        aarg = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
                }

                // The running sum turns the stored deltas into absolute coordinates.
                internalValue += aarg;
                points[i].X = internalValue;

                // Masking with 0xED clears bits 0x02 and 0x10, so the low two bits that
                // EditActivity reads carry only the on-curve bit 0x01.
                flags[i] = (byte)(flags[i] & 0xED);
            }

            aarg = 0; internalValue = 0;

            //Calculate dots Y positions 

            i = 0;

            internalValue = 0;

            for (i = 0; i < pointCount; i++)
            {
                aarg = 0;

                // Y coordinates use the same scheme with 0x04 as the one-byte bit and 0x20 as the
                // sign or repeat bit.
                if ((flags[i] & 0x04) != 0) // Argument is 1 byte
                {
                    aarg = PdfNumberReader.ReadByte(userDataCount);
                    if ((flags[i] & 0x20) == 0)
                    {
                        aarg = -aarg;
                    }
                }
                else
                {
                    if ((flags[i] & 0x20) == 0)
                        aarg = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
                }

                internalValue += aarg;
                points[i].Y = internalValue;

                flags[i] = (byte)(flags[i] & 0xED);
            }
            // The appended points are transformed with the outline, but EditActivity reads no
            // index beyond the last contour end, so they never become path points.
            Array.Copy(phantomPoints, 0, points, pointCount, 4);
            pointCount += 4;

            if (phantomPoints[0].X != 0)
            {
                double shift = phantomPoints[0].X;

                for (i = 0; i < pointCount; i++)
                {
                    points[i].X = points[i].X - shift;
                }
            }

            if (firstHandler != null)
            {
                // The matrix is applied before contours are built, so a composite's offset and
                // scale reach every point.
                firstHandler.TransformPoints(points);
            }

            // Generation of contours from the points

            try
            {
                // Any exception while building the path is caught and ignored, and a false return
                // also adds nothing, so a malformed outline simply contributes no entry.
                if (EditActivity(indexes, points, flags, activeColor))
                {
                    optionsPosition.ConnectConfig.Add(activeColor.DeployEditor());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Walks each contour of the points using the end indexes in userDataCount and the flags in
        /// propStoreID, feeding optionsPosition; returns false on an unsupported flag sequence, and
        /// otherwise true after GeneratePackage and DeleteSolution.
        /// </summary>
        private bool EditActivity(ushort[] userDataCount, PdfPoint[] previousUserData, byte[] propStoreID, MivaFen.Rendering.Core.ExtensibleGraphicPath optionsPosition)
        {
            // j indexes points across all contours and is moved to the next contour's first point
            // after each contour.
            int j = 0;
            double x, y;

            {
                double prevX, prevY;
                int i = 0, last;
                bool extended;

                double cx, cy;

                for (i = 0; i < userDataCount.Length; i++)
                {
                    extended = true;
                    last = userDataCount[i];

                    x = previousUserData[j].X;
                    y = previousUserData[j].Y;

                    double mx = x, my = y;

                    // Low two bits: 1 is an on-curve point, 0 an off-curve control point, and 2 or
                    // 3 take part in three-point segments.
                    byte flg = (byte)(propStoreID[j] & 3);

                    switch (flg)
                    {
                        // An off-curve first point needs another start: an on-curve last point is
                        // used and last is lowered so it is not drawn again; otherwise the
                        // midpoint is used, e.g. first (0,0) and last (10,20) give (5,10). j is
                        // decremented so the loop's first increment revisits the first point as a
                        // control.
                        case 0:
                            //initial stored point is control - need to find initial point in curve
                            if ((propStoreID[last] & 3) == 1)
                            {
                                //Last point is on curve
                                x = previousUserData[last].X;
                                y = previousUserData[last].Y;
                                mx = x; my = y;
                                last--;
                            }
                            else
                            {
                                //Last point also is control - need Middle point as initial
                                x = (x + previousUserData[last].X) / 2.0;
                                y = (y + previousUserData[last].Y) / 2.0;
                                mx = x; my = y;
                            }
                            j--;
                            break;
                        case 2:
                            // A contour may not begin on a point flagged 2.
                            return false;
                        default:
                            //Ok - we have defined point on curve
                            break;
                    }

                    // mx and my keep this start point for closing the contour.
                    optionsPosition.JoinAspect(x, y);


                    while (j < last)
                    {
                        j++;

                        flg = (byte)(propStoreID[j] & 3);
                        switch (flg)
                        {
                            // An on-curve point is passed straight to RemoveDeployment.
                            case 1:
                                //Defined line
                                optionsPosition.RemoveDeployment(previousUserData[j].X, previousUserData[j].Y);
                                break;
                            case 0:
                                {
                                    // A run of control points has an implied on-curve midpoint
                                    // between each consecutive pair.
                                    bool processed = false;
                                    prevX = previousUserData[j].X;
                                    prevY = previousUserData[j].Y;

                                    while (j < last)
                                    {
                                        j++;
                                        flg = (byte)(propStoreID[j] & 3);

                                        x = previousUserData[j].X;
                                        y = previousUserData[j].Y;

                                        // The next on-curve point ends the run: ConnectCondition
                                        // gets the last control point and that point.
                                        if (flg == 1)
                                        {
                                            optionsPosition.ConnectCondition(prevX, prevY, x, y);
                                            processed = true;
                                            break;
                                        }
                                        else if (flg != 0)
                                        {
                                            return false;
                                        }

                                        // Between two control points the segment ends at their
                                        // midpoint, e.g. controls (0,0) and (10,0) give an end at
                                        // (5,0), and (10,0) becomes the next control.
                                        cx = (prevX + x) / 2.0; cy = (prevY + y) / 2.0;
                                        optionsPosition.ConnectCondition(prevX, prevY, cx, cy);

                                        prevX = x;
                                        prevY = y;
                                    }
                                    // The run reached the contour end without an on-curve point,
                                    // so it curves back to the start and extended is cleared to
                                    // skip the closing line.
                                    if (!processed)
                                    {
                                        //Closing hole
                                        optionsPosition.ConnectCondition(prevX, prevY, mx, my);
                                        extended = false;
                                        break;
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Flags 2 and 3 need the following point flagged 2; the
                                    // current point, that point and the next one are passed to
                                    // LoadAssembly, and when the third lies past last, the start
                                    // point closes the contour instead.
                                    if (j + 1 > last || (propStoreID[j + 1] & 3) != 2)
                                    {
                                        return false;
                                    }
                                    // After this jump, j-2 is the current point, j-1 the second
                                    // point, and j the end point.
                                    j += 2;

                                    double rx = previousUserData[j - 2].X;
                                    double ry = previousUserData[j - 2].Y;
                                    double cdx = previousUserData[j - 1].X;
                                    double cdy = previousUserData[j - 1].Y;

                                    if (j <= last)
                                    {
                                        cx = previousUserData[j].X;
                                        cy = previousUserData[j].Y;
                                        optionsPosition.LoadAssembly(rx, ry, cdx, cdy, cx, cy);
                                    }
                                    else
                                    {
                                        optionsPosition.LoadAssembly(rx, ry, cdx, cdy, mx, my);
                                        extended = false;
                                        break;
                                    }
                                }
                                break;
                        }
                    }

                    // Contours not already closed by a curve end with a line back to their start
                    // point.
                    if (extended)
                    {
                        //Finish shape by connecting first point with last
                        optionsPosition.RemoveDeployment(mx, my);
                    }

                    // Setting j from the stored end index also undoes the lowering of last done
                    // when the first point was off-curve.
                    j = userDataCount[i] + 1;
                }
            }


            // Both finishing calls are made once, after all contours.
            optionsPosition.GeneratePackage();
            optionsPosition.DeleteSolution();
            return true;
        }


        /// <summary>
        /// Decodes a composite glyph whose contour count has already been read, since it reads the
        /// bounding box without seeking; optionsPosition is the parent matrix or null, and
        /// firstHandler receives every component's outline.
        /// </summary>
        private void GenerateAssistant(Stream userDataCount, uint[] previousUserData, MivaFen.Rendering.Core.Fonts.GlyphDefinition propStoreID, PdfMatrix optionsPosition, MivaFen.Rendering.Core.ExtensibleGraphicPath firstHandler)
        {
            OtfCompositeGlyph glyph = null;
            ushort Flags = 0;
            var glyphs = new List<OtfCompositeGlyph>();

            // Read xMin, yMin, xMax, yMax and discard it - not useful for composite glyph


            short xMin = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
            short yMin = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
            short xMax = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
            short yMax = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);

            // At least one component record is read, and more follow while flag 0x20 is set.
            do
            {
                glyph = new OtfCompositeGlyph();
                glyphs.Add(glyph);

                Flags = glyph.Flags = PdfNumberReader.ReadUShort(userDataCount, this.userDataCount);
                glyph.GlyphIndex = PdfNumberReader.ReadUShort(userDataCount, this.userDataCount);

                //Composite glyphs may use different Binary record structures
                glyph.XScale = 1; // Absolute scale if no scale specified
                glyph.YScale = 1; // Absolute scale if no scale specified
                // With 0x01 both arguments are signed 16-bit values; otherwise each is one byte
                // cast to sbyte, so byte 0xFB becomes -5.
                if ((Flags & 0x01) == 1) // arguments 1 and 2 are words
                {
                    glyph.Argument1 = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
                    glyph.Argument2 = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);
                }
                else
                {
                    glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(userDataCount);
                    glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(userDataCount);
                }

                // The scale branches are exclusive and checked in the order 0x08, 0x40, 0x80; 0x80
                // reads a full 2x2 matrix.
                if ((Flags & 0x08) == 0x08) // Single Scale value specified
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(userDataCount, this.userDataCount);
                    glyph.YScale = glyph.XScale;
                }
                else if ((Flags & 0x40) == 0x40) // XY Scale values specified
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(userDataCount, this.userDataCount);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(userDataCount, this.userDataCount);
                }
                else if ((Flags & 0x80) == 0x80 || Flags == 4367) // Rotation or shearing specified
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(userDataCount, this.userDataCount);
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(userDataCount, this.userDataCount);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(userDataCount, this.userDataCount);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(userDataCount, this.userDataCount);
                }
            }
            while ((Flags & 0x20) != 0); // more components


            // These are declared outside the loop and reset for each component. A component that
            // does not set offsets or scale uses the identity values.
            double scaleX = 1, scaleY = 1, shearX = 0, shearY = 0, arg1 = 0, arg2 = 0;

            // Loop to all internal glyphs, calculate Transformation matrix and Render recursively

            for (int i = 0; i < glyphs.Count; i++)
            {
                glyph = glyphs[i];
                // Values are reset for each component so one component's offsets or scale never
                // carry into the next.
                scaleX = 1; scaleY = 1; shearX = 0; shearY = 0; arg1 = 0; arg2 = 0;

                int glyphIndex = glyph.GlyphIndex;


                // Arguments become offsets only when 0x02 is set or in the 0x80 branch below;
                // otherwise the offset stays zero.
                if ((glyph.Flags & 0x02) == 0x02) // arguments are XY values
                {
                    arg1 = glyph.Argument1;
                    arg2 = glyph.Argument2;
                }
                if ((glyph.Flags & 0x08) == 0x08 || (glyph.Flags & 0x40) == 0x40)
                {
                    scaleX = glyph.XScale;
                    scaleY = glyph.YScale;
                }
                if ((glyph.Flags & 0x80) == 0x80 || glyph.Flags == 4367)
                {
                    arg1 = glyph.Argument1;
                    arg2 = glyph.Argument2;

                    scaleX = glyph.XScale;
                    shearX = glyph.Scale01;
                    shearY = glyph.Scale10;
                    scaleY = glyph.YScale;
                }

                // For flags 0x02 and 0x08 with arguments (10,-5) and scale 0.5 the matrix is (0.5,
                // 0, 0, 0.5, 10, -5).
                var m = new PdfMatrix(scaleX, shearX, shearY, scaleY, arg1, arg2);
                // Combining with the parent matrix lets transforms build up through nested
                // composites.
                if (optionsPosition != null)
                {
                    // this Matrix already calculated for external Glyph - need Multiply this for parent one
                    m.Multiply(optionsPosition);
                }

                // Same offset and length checks as FindDomain, plus the offset must lie inside the
                // stream.
                if ((glyphIndex >= 0) && (glyphIndex + 1 < previousUserData.Length))
                {
                    uint offset = previousUserData[glyphIndex];
                    if (previousUserData[glyphIndex + 1] > offset + 10)
                    {
                        if (offset < userDataCount.Length)
                        {
                            userDataCount.Seek(previousUserData[glyphIndex], SeekOrigin.Begin);

                            short nContours = PdfNumberReader.ReadShort(userDataCount, this.userDataCount);


                            // A positive count means a simple component; EnableAspect is called
                            // before each one, as for a separate character.
                            if (nContours > 0)
                            {
                                long l = userDataCount.Seek(-2, SeekOrigin.Current);
                                firstHandler.EnableAspect(); // Called for each internal glyph - as for separate char
                                FindDomain(userDataCount, previousUserData, glyphIndex, propStoreID, m, firstHandler);
                            }
                            else if (!compositePath.Contains(glyphIndex))
                            {
                                compositePath.Add(glyphIndex);
                                try
                                {
                                    GenerateAssistant(userDataCount, previousUserData, propStoreID, m, firstHandler);
                                }
                                finally
                                {
                                    // The pop happens in finally so the path holds only the active
                                    // chain even if the recursion throws.
                                    compositePath.RemoveAt(compositePath.Count - 1);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scratch buffer shared by all multi-byte reads of this instance.
        /// </summary>
        private byte[] userDataCount;
        private ToolboxHelper previousUserData;
        /// <summary>
        /// Glyph indexes of the composites currently being expanded, innermost last.
        /// </summary>
        private readonly List<int> compositePath = new List<int>();
    }
}

/*
 * Decodes TrueType glyph outlines from a glyf-style byte stream into paths and adds them to a
 * GlyphDefinition, using an offset table in which glyph n spans the bytes from entry n up to entry
 * n+1. CleanActivator reads a simple glyph's contour ends, flags and delta-coded coordinates and
 * transforms the points. It then hands them to ListAspect, which emits move, line, quadratic and
 * cubic commands on an ExtensibleGraphicPath. ChangeConfig reads composite component records,
 * builds one matrix per component and recurses into CleanActivator or itself. The stream position
 * is shared state, so each glyph read seeks to its offset first.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds a scratch byte array that is passed to every multi-byte PdfNumberReader read.
    /// </summary>
    internal class DatabaseInfo
    {
        private byte[] captionPosition;
        private ToolboxManager syncObject;

        internal DatabaseInfo(ToolboxManager captionPosition)
        {
            this.syncObject = captionPosition;
            // Fixed 32-byte buffer shared by all reads of this instance.
            this.captionPosition = new byte[32];
        }

        /// <summary>
        /// Reads the simple glyph at index nextTimer and, if its outline builds, adds uriList's
        /// resulting path to wrapperCache.ChangePartition. Any glyph that fails a check is skipped
        /// silently.
        /// </summary>
        private void CleanActivator(Stream captionPosition, uint[] syncObject, int nextTimer, GlyphDefinition wrapperCache, PdfMatrix filterCache, ExtensibleGraphicPath uriList)
        {
            // The index needs a following offset table entry, because the glyph's length is the
            // difference between the two entries.
            if ((nextTimer < 0) || (nextTimer + 1 >= syncObject.Length))
                return;

            uint offset0 = syncObject[nextTimer];

            // Ten bytes hold only the header (contour count plus four bounding-box shorts), so a
            // glyph that short has no outline to read.
            if ((syncObject[nextTimer + 1] - offset0) <= 10)
                return;

            captionPosition.Seek(syncObject[nextTimer], SeekOrigin.Begin);

            short numberOfContours = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);

            // Only 1 to 128 contours are accepted; zero or negative counts are left to the
            // composite path in ChangeConfig.
            if ((numberOfContours <= 0) || (numberOfContours > 128))
                return;

            short xMin = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
            short yMin = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
            short xMax = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
            short yMax = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);

            PdfPoint[] phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int i = 0;
            ushort[] endPtsOfContours = new ushort[numberOfContours];

            for (i = 0; i < numberOfContours; i++)
            {
                endPtsOfContours[i] = PdfNumberReader.ReadUShort(captionPosition, this.captionPosition);
            }

            int instructionLength = PdfNumberReader.ReadUShort(captionPosition, this.captionPosition);

            captionPosition.Seek(instructionLength, SeekOrigin.Current);

            // The last contour's end index gives the point count, e.g. end points [3, 7] mean 8
            // points.
            int pointsCount = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // the data is cut off.
            if ((captionPosition.Length - captionPosition.Position) < pointsCount)
                return;

            // Four extra slots are kept for the phantom points appended after decoding.
            PdfPoint[] points = new PdfPoint[pointsCount + 4];
            byte[] flags = new byte[pointsCount + 4];

            for (i = 0; i < pointsCount; i++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(captionPosition);

                flags[i] = flag;
                points[i] = new PdfPoint();

                // Bit 0x08 means the next byte is a repeat count. For example, flag 0x09 followed
                // by 3 gives this point and the next three the same flag. Repeats past pointsCount
                // are consumed but not stored.
                if ((flags[i] & 0x08) == 0x08)
                {
                    for (byte j = (byte)PdfNumberReader.ReadByte(captionPosition); j > 0; j--)
                    {
                        i++;

                        if (i < pointsCount)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            int k = 0;
            int v = 0;

            // X deltas: with 0x02 set, one unsigned byte is read and 0x10 makes it positive; with
            // 0x02 clear and 0x10 set, the delta is 0; otherwise a signed short is read. Deltas
            // 10, -3, 0 give X values 10, 7, 7.
            for (i = 0; i < pointsCount; i++)
            {
                k = 0;

                if ((flags[i] & 0x02) != 0)
                {
                    k = PdfNumberReader.ReadByte(captionPosition);

                    if ((flags[i] & 0x10) == 0)
                        k = -k;
                }
                else if ((flags[i] & 0x10) == 0)
                {
                    k = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
                }

                v += k;
                points[i].X = v;

                flags[i] = (byte)(flags[i] & (~(0x12)));
            }

            k = 0;
            v = 0;

            // Y is decoded the same way with bits 0x04 and 0x20 and a separate running total.
            for (i = 0; i < pointsCount; i++)
            {
                k = 0;

                if ((flags[i] & 0x04) != 0)
                {
                    k = PdfNumberReader.ReadByte(captionPosition);

                    if ((flags[i] & 0x20) == 0)
                        k = -k;
                }
                else if ((flags[i] & 0x20) == 0)
                {
                    k = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
                }

                v += k;
                points[i].Y = v;

                flags[i] = (byte)(flags[i] & (~(0x12)));
            }

            // The phantom points start at the origin and are appended after the real points, so
            // they also go through the shift and transform below.
            Array.Copy(phantomPoints, 0, points, pointsCount, 4);

            pointsCount += 4;

            if (phantomPoints[0].X != 0)
            {
                double offset = phantomPoints[0].X;

                for (i = 0; i < pointsCount; i++)
                {
                    points[i].X = points[i].X - offset;
                }
            }

            // filterCache is the composite component's matrix when called from ChangeConfig and
            // may be null.
            if (filterCache != null)
            {
                filterCache.TransformPoints(points);
            }

            // Any exception while building the outline is discarded, and the glyph then adds no
            // path.
            try
            {
                if (ListAspect(endPtsOfContours, points, flags, uriList))
                {
                    wrapperCache.ChangePartition.Add(uriList.DeployEditor());
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads a composite glyph whose stream sits just after its contour count, then draws each
        /// component through the offset table. uriList holds the glyph indexes on the current
        /// recursion chain.
        /// </summary>
        private void ChangeConfig(Stream captionPosition, uint[] syncObject, GlyphDefinition nextTimer, PdfMatrix wrapperCache, ExtensibleGraphicPath filterCache, HashSet<int> uriList)
        {
            OtfCompositeGlyph glyph = null;
            ushort flags = 0;

            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

            int xMin = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
            int yMin = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
            int xMax = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
            int yMax = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);


            // Component records repeat while flag 0x0020 is set; 0x0001 selects 16-bit arguments
            // instead of signed bytes.
            do
            {
                glyph = new OtfCompositeGlyph();

                components.Add(glyph);

                flags = (ushort)PdfNumberReader.ReadUShort(captionPosition, this.captionPosition);
                glyph.Flags = flags;
                glyph.GlyphIndex = PdfNumberReader.ReadUShort(captionPosition, this.captionPosition);

                glyph.XScale = 1;
                glyph.YScale = 1;

                if ((flags & 0x0001) == 0x0001)
                {
                    glyph.Argument1 = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
                    glyph.Argument2 = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);
                }
                else
                {
                    glyph.Argument1 = (sbyte)(PdfNumberReader.ReadByte(captionPosition));
                    glyph.Argument2 = (sbyte)(PdfNumberReader.ReadByte(captionPosition));
                }

                // Scale comes as one F2Dot14 value (0x0008), separate X and Y (0x0040), or a full
                // 2x2 matrix (0x0080, or flags exactly 0x110F); otherwise scale stays 1.
                if ((flags & 0x0008) == 0x0008)
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(captionPosition, this.captionPosition);
                    glyph.YScale = glyph.XScale;
                }
                else if ((flags & 0x0040) == 0x0040)
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(captionPosition, this.captionPosition);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(captionPosition, this.captionPosition);
                }
                else if ((flags & 0x0080) == 0x0080 || flags == 0x110F)
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(captionPosition, this.captionPosition);
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(captionPosition, this.captionPosition);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(captionPosition, this.captionPosition);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(captionPosition, this.captionPosition);
                }
            }
            while ((flags & 0x0020) != 0);

            // These values are reset for each component.
            double xScale1 = 1;
            double scale01 = 0;
            double scale10 = 0;
            double yScale1 = 1;
            double xOffset1 = 0;
            double yOffset1 = 0;

            int k = 0;

            for (k = 0; k < components.Count; k++)
            {
                glyph = components[k];

                int glyphIndex = glyph.GlyphIndex;
                xScale1 = 1; scale01 = 0; scale10 = 0; yScale1 = 1; xOffset1 = 0; yOffset1 = 0;

                // Arguments are used as an offset only when 0x0002 is set. The 2x2 branch below
                // sets them as the offset regardless.
                if ((glyph.Flags & 0x0002) == 0x0002)
                {
                    xOffset1 = glyph.Argument1;
                    yOffset1 = glyph.Argument2;
                }

                if ((glyph.Flags & 0x0008) == 0x0008 || (glyph.Flags & 0x0040) == 0x0040)
                {
                    xScale1 = glyph.XScale;
                    yScale1 = glyph.YScale;
                }

                if ((glyph.Flags & 0x0080) == 0x0080 || glyph.Flags == 0x110F)
                {
                    xOffset1 = glyph.Argument1;
                    yOffset1 = glyph.Argument2;

                    xScale1 = glyph.XScale;
                    scale01 = glyph.Scale01;
                    scale10 = glyph.Scale10;
                    yScale1 = glyph.YScale;
                }

                PdfMatrix components_Transform = new PdfMatrix(xScale1, scale01, scale10, yScale1, xOffset1, yOffset1);

                // The component matrix is multiplied by the parent's transform, so nested
                // composites keep composing transforms.
                if (wrapperCache != null)
                {
                    components_Transform.Multiply(wrapperCache);
                }

                // Skipping an index already on the chain stops a glyph from recursing into itself.
                // Removing it afterwards still lets sibling components reuse the same glyph.
                if (glyphIndex >= 0 && glyphIndex + 1 < syncObject.Length && !uriList.Contains(glyphIndex))
                {
                    bool add = uriList.Add(glyphIndex);

                    uint offset0 = syncObject[glyphIndex];

                    // Same ten-byte header rule as in CleanActivator, plus a check that the offset
                    // lies inside the stream.
                    if (syncObject[glyphIndex + 1] > (offset0 + 10))
                    {
                        if (offset0 < captionPosition.Length)
                        {
                            captionPosition.Seek(syncObject[glyphIndex], SeekOrigin.Begin);
                            short numberOfContours = PdfNumberReader.ReadShort(captionPosition, this.captionPosition);

                            if (numberOfContours > 0)
                            {
                                captionPosition.Seek(-2, SeekOrigin.Current);

                                // The path is prepared before each simple component, because
                                // CleanActivator adds each one as its own path.
                                filterCache.DisposeTextFile();

                                CleanActivator(captionPosition, syncObject, glyphIndex, nextTimer, components_Transform, filterCache);
                            }
                            else
                            {
                                // A contour count of zero or less recurses with the stream right
                                // after the count, which is the position ChangeConfig expects.
                                ChangeConfig(captionPosition, syncObject, nextTimer, components_Transform, filterCache, uriList);
                            }
                        }
                    }

                    uriList.Remove(glyphIndex);
                }
            }
        }
        /// <summary>
        /// Turns points into path commands, using the low two flag bits: 1 is on-curve, 0 is a
        /// quadratic control, and other values are cubic controls. Returns false on a sequence it
        /// cannot place.
        /// </summary>
        private bool ListAspect(ushort[] captionPosition, PdfPoint[] syncObject, byte[] nextTimer, ExtensibleGraphicPath wrapperCache)
        {
            int i = 0;
            int j;

            byte flags;

            bool noWaypoint;

            double fx = 0, fy = 0, tx, ty, mx, my;
            double ctrlPx = 0, ctrlPy = 0;

            for (int p = 0; p < captionPosition.Length; p++)
            {
                noWaypoint = true;

                // i is the contour's first point and j its last, inclusive.
                j = captionPosition[p];

                fx = syncObject[i].X;
                fy = syncObject[i].Y;

                tx = syncObject[j].X;
                ty = syncObject[j].Y;

                ctrlPx = fx;
                ctrlPy = fy;

                flags = (byte)(nextTimer[i] & 0x03);

                // A contour may not start on a cubic control point.
                if (flags == 0x02)
                {
                    return false;
                }
                else if (flags == 0x0)
                {
                    // An off-curve first point makes the contour start at the last point when that
                    // is on-curve, which then drops out of the loop range. Otherwise it starts at
                    // the midpoint of first and last; (0,0) and (10,0) give (5,0).
                    if ((nextTimer[j] & 0x03) == 0x1)
                    {
                        fx = tx;
                        fy = ty;

                        --j;
                    }
                    else
                    {
                        fx = (fx + tx) / 2;
                        fy = (fy + ty) / 2;

                        tx = fx;
                        ty = fy;
                    }

                    // Stepping i back makes the loop below revisit the first point as a control
                    // point.
                    --i;
                }

                wrapperCache.ShowDrive(fx, fy);

                while (i < j)
                {
                    ++i;

                    mx = syncObject[i].X;
                    my = syncObject[i].Y;

                    flags = (byte)(nextTimer[i] & 0x03);

                    if (flags == 0x01)
                    {
                        wrapperCache.DisconnectFunction(mx, my);
                    }
                    else if(flags == 0x0)
                    {
                        // Consecutive quadratic controls imply an on-curve point at each midpoint,
                        // emitted as a control/end pair through FreeProcess.
                        noWaypoint = false;

                        ctrlPx = syncObject[i].X;
                        ctrlPy = syncObject[i].Y;

                        while (i < j)
                        {
                            ++i;

                            flags = (byte)(nextTimer[i] & 0x03);

                            tx = syncObject[i].X;
                            ty = syncObject[i].Y;

                            if (flags == 0x01)
                            {
                                wrapperCache.FreeProcess(ctrlPx, ctrlPy, tx, ty);

                                noWaypoint = true;

                                break;
                            }
                            else if (flags != 0x00)
                            {
                                return false;
                            }

                            mx = (ctrlPx + tx) / 2;
                            my = (ctrlPy + ty) / 2;

                            wrapperCache.FreeProcess(ctrlPx, ctrlPy, mx, my);

                            ctrlPx = tx;
                            ctrlPy = ty;
                        }

                        // Reaching a real on-curve point continues the outer loop; running out of
                        // points closes the curve back to the start.
                        if(noWaypoint)
                        {
                            continue;
                        }

                        wrapperCache.FreeProcess(ctrlPx, ctrlPy, fx, fy);

                        break;
                    }
                    else
                    {
                        // A cubic needs two control points in a row; the point after them is the
                        // end, or the start point when the contour ends first.
                        if(i + 1  > j || (nextTimer[i + 1] & 0x03) != 0x02)
                        {
                            return false;
                        }

                        i += 2;

                        double ctrlx0 = syncObject[i - 2].X;
                        double ctrly0 = syncObject[i - 2].Y;

                        double ctrlx1 = syncObject[i - 1].X;
                        double ctrly1 = syncObject[i - 1].Y;

                        if (i <= j)
                        {
                            double endx = syncObject[i].X;
                            double endy = syncObject[i].Y;

                            wrapperCache.SaveTextFile(ctrlx0, ctrly0, ctrlx1, ctrly1, endx, endy);
                        }
                        else
                        {
                            wrapperCache.SaveTextFile(ctrlx0, ctrly0, ctrlx1, ctrly1, fx, fy);

                            noWaypoint = false;

                            break;
                        }
                    }
                }

                // A contour that did not close on a curve gets a final line back to its start
                // point.
                if (noWaypoint)
                {
                    wrapperCache.DisconnectFunction(fx, fy);
                }

                // Taken from the end-point array rather than j, because j and i may have been
                // shifted above.
                i = captionPosition[p] + 1;
            }

            // These two calls run once after all contours are emitted.
            wrapperCache.ToggleControl();
            wrapperCache.InsertDialog();

            return true;
        }
    }
}

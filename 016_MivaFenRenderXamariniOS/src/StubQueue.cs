using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Embodies IOS related opentype font loader class.
    /// </summary>
    internal partial class StubQueue
    {
        private byte[] activeValues;

        private ConditionConverter urlDisposed;


        internal StubQueue(ConditionConverter loader)
        {
            this.urlDisposed = loader;
            // One 32-byte buffer is shared by every number read, so an instance must not be used
            // by two threads at once.
            this.activeValues = new byte[32];
        }

        private void CopyPackage(Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyphDefinition, PdfMatrix transform, ExtensibleGraphicPath path)
        {
            // The next offset is needed to find the glyph length, so the last index in the offset
            // table is never drawn.
            if (glyphIndex >= 0 && glyphIndex + 1 < glyphOffsets.Length)
            {
                uint offset = glyphOffsets[glyphIndex];
                // A glyph of 10 bytes or fewer holds only its header and has no outline.
                if (glyphOffsets[glyphIndex + 1] - offset <= 10)
                {
                    return;
                }

                long l = stream.Seek(glyphOffsets[glyphIndex], SeekOrigin.Begin);
                short numberOfContours = PdfNumberReader.ReadShort(stream, this.activeValues);
                // Composite glyphs (negative count), empty glyphs and more than 128 contours are
                // all rejected here.
                if (numberOfContours <= 0 || numberOfContours > 128)
                {
                    return;
                }

                short xMin = PdfNumberReader.ReadShort(stream, this.activeValues);
                short yMin = PdfNumberReader.ReadShort(stream, this.activeValues);
                short xMax = PdfNumberReader.ReadShort(stream, this.activeValues);
                short yMax = PdfNumberReader.ReadShort(stream, this.activeValues);

                // These four zero phantom points are appended after the real points; since the
                // first X is 0, no shift is applied below.
                var points = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
                int j = 0;
                //This table defines end point of each contour.
                ushort[] endPtsOfContours = new ushort[numberOfContours];
                for (j = 0; j < numberOfContours; j++)
                {
                    endPtsOfContours[j] = PdfNumberReader.ReadUShort(stream, this.activeValues);
                    // End point indexes must never decrease; a decreasing list means corrupt data
                    // and the glyph is dropped.
                    if (j > 0 && endPtsOfContours[j] < endPtsOfContours[j - 1])
                    {
                        return;
                    }
                }

                int instructionLength = PdfNumberReader.ReadUShort(stream, this.activeValues);
                // Hinting instructions are skipped, because the outline is drawn without hinting.
                long newPosition = stream.Seek(instructionLength, SeekOrigin.Current);

                int numberOfPoints = endPtsOfContours[endPtsOfContours.Length - 1] + 1;
                // Each point needs at least one flag byte, so fewer bytes than points left means
                // the data is truncated.
                if ((stream.Length - stream.Position) < numberOfPoints) //there are not enough bytes left
                {
                    return;
                }

                //Flags that describe the glyph and contour.
                var pointsX = new PdfPoint[numberOfPoints + 4];
                var pointsY = new byte[numberOfPoints + 4];
                //Total point count is count of coordinates in simple glyph description + 4 machted points.

                for (j = 0; j < numberOfPoints; j++)
                {
                    byte flag = (byte)PdfNumberReader.ReadByte(stream);
                    pointsY[j] = flag;
                    pointsX[j] = new PdfPoint();
                    if ((pointsY[j] & (byte)0x08) == 0x08) //Next byte has count of repeating flags.
                    {
                        byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);
                        // Repeated flags move j forward; repeats past the point count are consumed
                        // but not stored.
                        while (repeatCount-- > 0)
                        {
                            j++;
                            if (j < numberOfPoints)
                            {
                                pointsY[j] = flag;
                                pointsX[j] = new PdfPoint();
                            }
                        }
                    }
                }

                int x = 0;
                int shortIncrement = 0;
                //Read x-coordinates, short or long values.
                for (j = 0; j < numberOfPoints; j++)
                {
                    shortIncrement = 0;
                    //The flags (pointsY[j] & 0x02) == 0x02 and (pointsY[j] & 0x10) == 0x10 combination could happen but would be interpreted as following:
                    //(pointsY[j] & 0x02) == 0x02 has a priority in this case.
                    if ((pointsY[j] & 0x02) != 0)
                    {
                        shortIncrement = PdfNumberReader.ReadByte(stream);
                        // With the short flag set, 0x10 gives the sign: clear means negative, so a
                        // byte of 12 becomes -12.
                        if ((pointsY[j] & (byte)0x10) == 0x00)
                        {
                            shortIncrement = -shortIncrement;
                        }
                    }
                    else if ((pointsY[j] & (byte)0x10) == 0x00)
                    {
                        shortIncrement = PdfNumberReader.ReadShort(stream, this.activeValues);
                    }

                    // Coordinates are stored as deltas, so each X is the running sum; deltas 100,
                    // -20 and 5 give 100, 80 and 85.
                    x += shortIncrement;
                    pointsX[j].X = x;
                    pointsY[j] = (byte)(pointsY[j] & ~0x12); //reset flags 0x02 and 0x10
                }

                shortIncrement = 0;
                int y = 0;
                //Read y-coordinates, short or long values.
                for (j = 0; j < numberOfPoints; j++)
                {
                    shortIncrement = 0;
                    //The flags (pointsY[j] & 0x04) == 0x04 and (pointsY[j] & 0x20) == 0x20 combination could happen but would be interpreted as following:
                    //(pointsY[j] & 0x04) == 0x04 has a priority in this case.
                    if ((pointsY[j] & 0x04) != 0)
                    {
                        shortIncrement = PdfNumberReader.ReadByte(stream);
                        if ((pointsY[j] & (byte)0x20) == 0x00)
                        {
                            shortIncrement = -shortIncrement;
                        }
                    }
                    else if ((pointsY[j] & (byte)0x20) == 0x00)
                    {
                        shortIncrement = PdfNumberReader.ReadShort(stream, this.activeValues);
                    }

                    y += shortIncrement;
                    pointsX[j].Y = y;
                    // This clears 0x02 and 0x10, not the Y bits 0x04 and 0x20; only the low two
                    // bits are read later, so the result is the same.
                    pointsY[j] = (byte)(pointsY[j] & ~0x12); //reset flags 0x02 and 0x10
                }

                //Copy matched coordinates data.
                Array.Copy(points, 0, pointsX, numberOfPoints, 4);
                numberOfPoints += 4;

                if (points[0].X != 0d)
                {
                    double offsetX = points[0].X;
                    for (j = 0; j < numberOfPoints; j++)
                    {
                        pointsX[j].X = pointsX[j].X - offsetX;
                    }
                }

                if (transform != null)
                {
                    // The transform is applied after all coordinates are absolute, including the
                    // phantom points.
                    transform.TransformPoints(pointsX);
                }

                try
                {
                    // An outline exception is swallowed, so a bad glyph draws nothing instead of
                    // stopping page rendering.
                    if (this.TestIcon(endPtsOfContours, pointsX, pointsY, path))
                    {
                        glyphDefinition.TestLine.Add(path.InsertOutline());
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The stream must be positioned just after the contour count of a composite glyph.
        /// </summary>
        private void DisconnectWindow(Stream stream, uint[] glyphOffsets, GlyphDefinition glyphDefinition, PdfMatrix transform, ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
        {
            OtfCompositeGlyph glyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> glyphs = new List<OtfCompositeGlyph>();
            //Read composite glyph.
            short xMin = PdfNumberReader.ReadShort(stream, this.activeValues);
            short yMin = PdfNumberReader.ReadShort(stream, this.activeValues);
            short xMax = PdfNumberReader.ReadShort(stream, this.activeValues);
            short yMax = PdfNumberReader.ReadShort(stream, this.activeValues);

            do
            {
                glyph = new OtfCompositeGlyph();
                glyphs.Add(glyph);

                flags = PdfNumberReader.ReadUShort(stream, this.activeValues);
                glyph.Flags = flags;
                glyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.activeValues);

                glyph.XScale = 1d;//default
                glyph.YScale = 1d;//default

                // Offsets are signed: 16-bit when flag 0x0001 is set, otherwise signed bytes.
                if ((flags & 0x0001) == 0x0001) //ARG_1_AND_2_ARE_WORDS = 1//arguments are 16-bit
                {
                    glyph.Argument1 = PdfNumberReader.ReadShort(stream, this.activeValues);
                    glyph.Argument2 = PdfNumberReader.ReadShort(stream, this.activeValues);
                }
                else
                {
                    glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                if ((flags & 0x0008) == 0x0008) //WE_HAVE_A_SCALE = 1//one 2.14 number for scale for both x and y.
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.activeValues);
                    glyph.YScale = glyph.XScale;
                }
                else if ((flags & 0x0040) == 0x0040) //WE_HAVE_AN_X_AND_Y_SCALE = 1//two 2.14 numbers, x = xscale, y = yscale.
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.activeValues);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.activeValues);
                }
                else if ((flags & 0x0080) == 0x0080 || flags == 0x110F)  //WE_HAVE_A_TWO_BY_TWO = 1
                {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.activeValues); //one 2.14 word and two 2.14 bytes for scale i.e. XScale = word Scale01 = byte Scale10 = byte YScale = byte.
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.activeValues);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.activeValues);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.activeValues);
                }
            } while ((flags & 0x0020) != 0);

            double scaleX = 1;
            double scaleXY = 0;
            double scaleYX = 0;
            double scaleY = 1;
            double dx = 0;
            double dy = 0;
            int i = 0;
            int glyphId;

            for (i = 0; i < glyphs.Count; i++)
            {
                glyph = glyphs[i];
                glyphId = glyph.GlyphIndex;
                scaleX = 1; scaleXY = 0; scaleYX = 0; scaleY = 1; dx = 0; dy = 0;
                // Offsets and scales start from their defaults for each component.
                if ((glyph.Flags & 0x0002) == 0x0002) // ARGS_ARE_XY_VALUES_
                {
                    //Arg1 and Arg2 are X and Y offsets
                    dx = glyph.Argument1;
                    dy = glyph.Argument2;
                }

                if ((glyph.Flags & 0x0008) == 0x0008 || (glyph.Flags & 0x0040) == 0x0040) // WE_HAVE_A_SCALE_, WE_HAVE_AN_X_AND_Y_SCALE
                {
                    scaleX = glyph.XScale;
                    scaleY = glyph.YScale;
                }

                if ((glyph.Flags & 0x0080) == 0x0080 || glyph.Flags == 0x110F) // WE_HAVE_A_TWO_BY_TWO_
                {
                    dx = glyph.Argument1;
                    dy = glyph.Argument2;
                    scaleX = glyph.XScale;
                    scaleXY = glyph.Scale01;
                    scaleYX = glyph.Scale10;
                    scaleY = glyph.YScale;
                }

                var nextTransform = new PdfMatrix(scaleX, scaleXY, scaleYX, scaleY, dx, dy);

                if (transform != null)
                {
                    // The component matrix is combined with the parent transform so nested
                    // components end up in glyph space.
                    nextTransform.Multiply(transform);
                }

                if (glyphId >= 0 && glyphId + 1 < glyphOffsets.Length)
                {
                    //check for infinite loop
                    var value = visitedGlyphs.Contains(glyphId);
                    // A glyph already on the current path is skipped, so a component that refers
                    // back to an ancestor cannot recurse forever.
                    if (!value)
                    {
                        var added = visitedGlyphs.Add(glyphId);
                        uint offset = glyphOffsets[glyphId];

                        if ((glyphOffsets[glyphId + 1]) > (offset + 10) && (ulong)offset < (ulong)stream.Length)
                        {
                            stream.Seek(glyphOffsets[glyphId], SeekOrigin.Begin);
                            short numberOfContours = PdfNumberReader.ReadShort(stream, this.activeValues);
                            if (numberOfContours > 0)
                            {
                                // Rewinds over the contour count, because CopyPackage reads it
                                // again from the glyph start.
                                long l = stream.Seek(-2, SeekOrigin.Current);
                                // Each simple component starts its own subpath in the shared path.
                                path.JoinVector();
                                this.CopyPackage(stream, glyphOffsets, glyphId, glyphDefinition, nextTransform, path);
                            }
                            else
                            {
                                this.DisconnectWindow(stream, glyphOffsets, glyphDefinition, nextTransform, path, visitedGlyphs);
                            }
                        }

                        // Removing the index on the way back up lets the same glyph appear again
                        // as a sibling; only ancestors are blocked.
                        var removed = visitedGlyphs.Remove(glyphId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false on an invalid flag sequence, and the caller then adds no outline.
        /// </summary>
        private bool TestIcon(ushort[] endPtsOfContours, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            int endPointIndex;
            int i = 0;

            double x1, y1, x2, y2, px, py;
            int j;
            bool currentIsApproch;
            // endPtsOfContours[j] has count of last point per contour.
            // y-Flags contain curve definition plus point coordinate type.
            // bit 0 of the glyph description is interpreted as a “morphological flag”:
            //      1 = on-curve point, the actual end of an outline segment,
            //      0 = off-curve point, a control point of a quadratic Bezier curve.
            //      x-Short/y-Short flags ((pointsY[i] & 0x02) == 0x02, (pointsY[i] & (byte)0x04) == 0x04) affects position value meaning for off-curve points:
            //          x-Short = 1, positive 8-bit offset,
            //          x-Short = 0, and x-Same = 0, signed 16-bit offset, 
            //          x-Short = 0, x-Same = 1, identical to the x value of preceding point. 
            //          y-Short and y-Same flags are similarly defined for individual values of the y coordinate.
            // points[].X absolute x values.
            // points[].Y absolute y values.
            for (j = 0; j < endPtsOfContours.Length; j++)
            {
                currentIsApproch = true;
                endPointIndex = endPtsOfContours[j];

                x1 = points[i].X;
                y1 = points[i].Y;
                x2 = points[endPointIndex].X;
                y2 = points[endPointIndex].Y;
                px = x1;
                py = y1;

                byte flag = (byte)(flags[i] & 0x03);
                // Flag value 2 in the low bits is treated as invalid at a contour start, and the
                // whole glyph is abandoned.
                if (flag == 0x02) //outline has major error. probably an error. do nothing.
                {
                    return false;
                }
                else if (flag == 0) //find which point is on the curve. this is usually the first point of glyph description.
                {
                    //this is off-curve point start
                    if ((flags[endPointIndex] & 0x03) == 0x01) //on-curve
                    {
                        x1 = x2;
                        y1 = y2;
                        endPointIndex--;
                    }
                    else //off-curve also.
                    {
                        x1 = (x1 + x2) / 2d;
                        y1 = (y1 + y2) / 2d;
                        x2 = x1;
                        y2 = y1;
                    }
                    // Steps back one so the loop's pre-increment revisits the first point as a
                    // control point.
                    --i;
                }

                path.SearchActivity(x1, y1);

                while (i < endPointIndex)
                {
                    ++i;
                    flag = (byte)(flags[i] & 0x03);
                    if (flag == 0x01)//if on-curve point
                    {
                        path.BatchBuildEditor(points[i].X, points[i].Y);
                    }
                    else if (flag == 0)
                    {
                        double qx, qy, midX, midY;
                        bool hasChecked = false;
                        px = points[i].X;
                        py = points[i].Y;
                        while (i < endPointIndex)
                        {
                            i += 1;
                            flag = (byte)(flags[i] & 0x03);
                            qx = points[i].X;
                            qy = points[i].Y;
                            if (flag == 0x01) //if on-curve point
                            {
                                path.RegisterImage(px, py, qx, qy);
                                hasChecked = true;
                                break;
                            }
                            else if (flag != 0) //major error
                            {
                                return false;
                            }
                            // Two off-curve points in a row imply an on-curve point halfway
                            // between them; control points at 0 and 10 give 5.
                            midX = (px + qx) / 2d;
                            midY = (py + qy) / 2d;
                            path.RegisterImage(px, py, midX, midY);
                            px = qx;
                            py = qy;
                        }

                        if (hasChecked)
                        {
                            continue;
                        }

                        // The contour ended on a control point, so the curve closes back to the
                        // start point.
                        path.RegisterImage(px, py, x1, y1);
                        currentIsApproch = false;
                        break;
                    }
                    else if (i + 1 <= endPointIndex && ((flags[i + 1] & 0x03) == 0x02)) //three successive off-curve points.
                    {
                        i += 2;//get three off-curve points
                        double cx1 = points[i - 2].X;
                        double cy1 = points[i - 2].Y;
                        double cx2 = points[i - 1].X;
                        double cy2 = points[i - 1].Y;
                        if (i <= endPointIndex) //join point is off-curve point.
                        {
                            double x3 = points[i].X;
                            double y3 = points[i].Y;
                            path.HideServer(cx1, cy1, cx2, cy2, x3, y3);
                        }
                        else //join point is on-curve This can happen when glyph is spiral.
                        {
                            path.HideServer(cx1, cy1, cx2, cy2, x1, y1);
                            currentIsApproch = false;
                            break;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                if (currentIsApproch)
                {
                    path.BatchBuildEditor(x1, y1);
                }

                // Resets from the stored end index, because endPointIndex may have been
                // decremented for an off-curve start.
                i = endPtsOfContours[j] + 1; // set index for start of next closed contour
            }

            // Every contour is finished before the path is closed and published.
            path.OpenPlugin();
            path.PublishTreeNode();

            return true;
        }
    }
}

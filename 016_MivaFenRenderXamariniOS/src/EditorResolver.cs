/*
 * Decodes TrueType-style glyph outlines from a byte stream, where an offsets array gives each
 * glyph's start, and feeds the contours into an ExtensibleGraphicPath. ReadSimpleGlyph reads the
 * contour end points, the flags and the delta-encoded coordinates, applies an optional matrix, and
 * hands the points to AddContours. AddContours walks each contour and issues start, line and curve
 * calls on the path. ReadCompositeGlyph first reads all component records, then builds one matrix
 * per component and re-enters ReadSimpleGlyph or itself for each referenced glyph. One scratch
 * buffer is reused by every numeric read, and activeComponents holds the composite indices
 * currently being expanded.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    using Graphics;
    using Graphics.Fonts.Otf;
    using Rendering.Core;
    using Rendering.Core.Fonts;
    using Services;

    /// <summary>
    /// Keeps scratch state in instance fields, so each instance carries its own buffer and its own
    /// set of in-progress composite indices.
    /// </summary>
    class EditorResolver
    {
        /// <summary>
        /// Scratch bytes passed to every multi-byte PdfNumberReader call; it is allocated once with
        /// 32 bytes and shared by all reads on this instance.
        /// </summary>
        private byte[] buffer;
        private ResourceLoader loader;
        /// <summary>
        /// Glyph indices of nested composites being expanded right now. An index is added before
        /// the recursion and removed in a finally block, so a component that refers back to a glyph
        /// already on the expansion chain is skipped instead of recursing without end.
        /// </summary>
        private System.Collections.Generic.HashSet<int> activeComponents = new System.Collections.Generic.HashSet<int>();

        internal EditorResolver(ResourceLoader loader)
        {
            this.loader = loader;


            this.buffer = new byte[32];
        }

        /// <summary>
        /// The glyph's byte length is offsets[glyphIndex + 1] minus offsets[glyphIndex], so the
        /// last valid index is offsets.Length - 2. An out-of-range index returns without touching
        /// the path or the glyph.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex >= offsets.Length - 1)
            {
                return;
            }

            uint glyphDataOffset = offsets[glyphIndex];
            uint glyphDataLength = offsets[glyphIndex + 1] - glyphDataOffset;

            // Ten bytes hold only the contour count and the four bounding-box shorts, so there is
            // no outline to read. For example, offsets 100 and 110 give a length of 10 and the
            // method returns.
            if (glyphDataLength <= 10)
            {
                return;
            }

            long setOffset = stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

            short numberOfContours = PdfNumberReader.ReadShort(stream, this.buffer);

            // A contour count of zero or below, or above 128, ends the read with nothing added to
            // the glyph.
            if (numberOfContours > 128 || numberOfContours <= 0)
            {
                return;
            }

            // Reading the bounding box moves the stream to the array of contour end points.
            short xMin = PdfNumberReader.ReadShort(stream, this.buffer);

            short yMin = PdfNumberReader.ReadShort(stream, this.buffer);
            short xMax = PdfNumberReader.ReadShort(stream, this.buffer);
            short yMax = PdfNumberReader.ReadShort(stream, this.buffer);

            int i = 0;

            // Four extra points that are appended after the outline points. They go through the
            // same shift and matrix transform as the outline, and the first one's X decides
            // whether the whole outline is shifted.
            PdfPoint[] phantomPoints = new PdfPoint[]
                {
                    new PdfPoint(),
                    new PdfPoint(),
                    new PdfPoint(),
                    new PdfPoint()
                };

            i = 0;
            ushort[] endPtsOfContours = new ushort[numberOfContours];
            for (i = 0; i < numberOfContours; i++)
            {
                endPtsOfContours[i] = PdfNumberReader.ReadUShort(stream, this.buffer);
            }

            // The instruction bytes are skipped with a relative seek, which leaves the stream at
            // the first flag byte.
            int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
            stream.Seek(instructionLength, SeekOrigin.Current);
            // The last contour's end index is the highest point index, so the count is one more:
            // end points {3, 7} give 8 points.
            int pointsCount = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

            // Each point needs at least one flag byte, so fewer remaining bytes than points ends
            // the read.
            if (stream.Length - stream.Position < pointsCount)
                return;

            // Four slots past the outline points are reserved for the phantom points copied in
            // later.
            PdfPoint[] points = new PdfPoint[pointsCount + 4];
            byte[] flags = new byte[pointsCount + 4];

            i = 0;
            while (i < pointsCount)
            {
                byte pointFlag = (byte)PdfNumberReader.ReadByte(stream);
                flags[i] = pointFlag;
                points[i] = new PdfPoint();

                // With the repeat bit set, the next byte says how many more points share this
                // flag. For example, flag F with count 3 fills indexes i to i+3 with F, and i
                // advances by 4 in total. The bounds check drops repeats that would run past
                // pointsCount.
                if ((flags[i] & (byte)OtfGlyphPointFlags.RepeatFlag) != 0)
                {
                    byte repeatCounter = (byte)PdfNumberReader.ReadByte(stream);
                    while (repeatCounter > 0)
                    {
                        i++;
                        if (i < pointsCount)
                        {
                            flags[i] = pointFlag;
                            points[i] = new PdfPoint();
                        }

                        repeatCounter--;
                    }
                }

                i++;
            }

            //X plane
            int diffValue = 0;
            int acum = 0;

            i = 0;
            while (i < pointsCount)
            {
                diffValue = 0;

                // A one-byte delta is positive when RightX is set and negative otherwise. Without
                // XByte, a set RightX means a delta of 0 and a clear one means a signed 16-bit
                // delta follows. X values are running sums, so deltas 10, -3 and 0 give X values
                // 10, 7 and 7.
                if ((flags[i] & (byte)OtfGlyphPointFlags.XByte) != 0)
                {
                    //next byte is X delta value
                    diffValue = PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & (byte)OtfGlyphPointFlags.RightX) == 0)
                        diffValue = -diffValue;
                }
                else if ((flags[i] & (byte)OtfGlyphPointFlags.RightX) == 0)
                {
                    //next word is x delta value
                    diffValue = PdfNumberReader.ReadShort(stream, this.buffer);
                }

                acum += diffValue;
                points[i].X = acum;
                // The X bits are cleared once used, so the flags passed to AddContours no longer
                // carry them.
                flags[i] = (byte)(flags[i] & ~(byte)(OtfGlyphPointFlags.XByte | OtfGlyphPointFlags.RightX));
                i++;
            }

            //Y plane
            diffValue = 0;
            acum = 0;

            i = 0;
            while (i < pointsCount)
            {
                diffValue = 0;

                // Follows the same scheme as the X pass, with YByte selecting a one-byte delta and
                // UpY giving its sign or marking an unchanged Y; the sums restart from 0.
                if ((flags[i] & (byte)OtfGlyphPointFlags.YByte) != 0)
                {
                    diffValue = PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & (byte)OtfGlyphPointFlags.UpY) == 0)
                        diffValue = -diffValue;
                }
                else if ((flags[i] & (byte)OtfGlyphPointFlags.UpY) == 0)
                {
                    diffValue = PdfNumberReader.ReadShort(stream, this.buffer);
                }

                acum += diffValue;
                points[i].Y = acum;
                flags[i] = (byte)(flags[i] & ~(byte)(OtfGlyphPointFlags.YByte | OtfGlyphPointFlags.UpY));
                i++;
            }

            // The phantom points fill the four reserved slots and the count grows to include them,
            // so the shift and transform below cover them too.
            System.Array.Copy(phantomPoints, 0, points, pointsCount, 4);
            pointsCount += 4;

            // A non-zero X on the first phantom point moves every point, the phantoms included,
            // left by that amount.
            if (phantomPoints[0].X != 0)
            {
                double shiftX = phantomPoints[0].X;

                for (i = 0; i < pointsCount; i++)
                {
                    points[i].X -= shiftX;
                }
            }

            // A null matrix leaves the coordinates in font units; otherwise the points are
            // transformed in place before the path is built.
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }


            // A path is added to the glyph only when AddContours returns true. Exceptions thrown
            // while building are swallowed, so a malformed glyph adds nothing instead of failing
            // the caller.
            try
            {
                if (AddContours(endPtsOfContours, points, flags, path))
                {
                    glyph.DisableDevice.Add(path.SortAction());
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Expects the stream to sit just past a composite glyph's contour count, at its bounding
        /// box. Every component record is read before any component is resolved, because resolving
        /// a component seeks the stream to another glyph.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            OtfCompositeGlyph lastComposite = null;
            ushort flags = 0;

            System.Collections.Generic.List<OtfCompositeGlyph> components = new System.Collections.Generic.List<OtfCompositeGlyph>();


            short lastXMin, lastYMin, lastXMax, lastYMax;
            lastXMin = PdfNumberReader.ReadShort(stream, this.buffer);
            lastYMin = PdfNumberReader.ReadShort(stream, this.buffer);
            lastXMax = PdfNumberReader.ReadShort(stream, this.buffer);
            lastYMax = PdfNumberReader.ReadShort(stream, this.buffer);

            // Records continue while MoreComponents is set on the record just read, so the last
            // record is the first one without that bit.
            do
            {
                lastComposite = new OtfCompositeGlyph();
                components.Add(lastComposite);

                flags = lastComposite.Flags = PdfNumberReader.ReadUShort(stream, this.buffer);

                lastComposite.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                lastComposite.XScale = 1;
                lastComposite.YScale = 1;

                // The two arguments are signed shorts when Arg1AndArg2AreWords is set, and signed
                // bytes otherwise. The sbyte cast makes byte values above 127 negative, so 0xFE
                // becomes -2.
                if ((flags & (ushort)OtfCompositeGlyphFlags.Arg1AndArg2AreWords) == (ushort)OtfCompositeGlyphFlags.Arg1AndArg2AreWords)
                {
                    lastComposite.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
                    lastComposite.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    lastComposite.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    lastComposite.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }


                // Only one transform form is read, checked in this order: one scale for both axes,
                // separate X and Y scales, or a full 2x2 matrix. With none of these, both scales
                // stay at 1.
                if ((flags & (ushort)OtfCompositeGlyphFlags.IsAnXyScale) == (ushort)OtfCompositeGlyphFlags.IsAnXyScale)
                {
                    lastComposite.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    lastComposite.YScale = lastComposite.XScale;
                }
                else if ((flags & (ushort)OtfCompositeGlyphFlags.XyAreDifferent) == (ushort)OtfCompositeGlyphFlags.XyAreDifferent)
                {
                    lastComposite.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    lastComposite.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flags & (ushort)OtfCompositeGlyphFlags.WeHaveTwoByTwo) == (ushort)OtfCompositeGlyphFlags.WeHaveTwoByTwo || flags == 0x110F)
                {
                    lastComposite.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    lastComposite.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    lastComposite.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                    lastComposite.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
                }
            } while ((flags & (ushort)OtfCompositeGlyphFlags.MoreComponents) != 0);

            // These values are reset for each component.
            double reqX = 1, reqY01 = 0, reqX10 = 0, reqY = 1, reqArg1 = 0, reqArg2 = 0;
            // Each component starts from the identity. Its arguments become the translation when
            // ArgsAreXyValues is set, and also in the 2x2 case below, which assigns them whatever
            // that flag says.
            foreach (OtfCompositeGlyph otf in components)
            {
                int index = otf.GlyphIndex;
                reqX = 1; reqY01 = 0; reqX10 = 0; reqY = 1; reqArg1 = 0; reqArg2 = 0;

                if ((otf.Flags & (ushort)OtfCompositeGlyphFlags.ArgsAreXyValues) == (ushort)OtfCompositeGlyphFlags.ArgsAreXyValues)
                {
                    reqArg1 = otf.Argument1;
                    reqArg2 = otf.Argument2;
                }

                if ((otf.Flags & (ushort)OtfCompositeGlyphFlags.IsAnXyScale) == (ushort)OtfCompositeGlyphFlags.IsAnXyScale ||
                    (otf.Flags & (ushort)OtfCompositeGlyphFlags.XyAreDifferent) == (ushort)OtfCompositeGlyphFlags.XyAreDifferent)
                {
                    reqX = otf.XScale;
                    reqY = otf.YScale;
                }

                if ((otf.Flags & (ushort)OtfCompositeGlyphFlags.WeHaveTwoByTwo) == (ushort)OtfCompositeGlyphFlags.WeHaveTwoByTwo
                    || otf.Flags == 0x110F)
                {
                    reqArg1 = otf.Argument1;
                    reqArg2 = otf.Argument2;

                    reqX = otf.XScale;
                    reqY01 = otf.Scale01;
                    reqX10 = otf.Scale10;
                    reqY = otf.YScale;
                }

                // The scale and cross terms come first and the translation last. When an outer
                // matrix is given, the component matrix is multiplied by it, so nested components
                // build up their transforms.
                PdfMatrix mat = new PdfMatrix(reqX, reqY01, reqX10, reqY, reqArg1, reqArg2);

                if (matrix != null)
                {
                    mat.Multiply(matrix);
                }

                // A component is skipped when its index is outside the offsets table, its data is
                // 10 bytes or shorter, or it starts at or beyond the stream end.
                if (index >= 0 && index < offsets.Length - 1)
                {
                    uint glyphDataOffset = offsets[index];

                    if (offsets[index + 1] <= glyphDataOffset + 10)
                    {
                        continue;
                    }

                    if (glyphDataOffset >= stream.Length)
                    {
                        continue;
                    }

                    long setOffset = stream.Seek(offsets[index], SeekOrigin.Begin);

                    short numberOfContours = PdfNumberReader.ReadShort(stream, this.buffer);

                    // A positive count marks a simple glyph, which is read with this component's
                    // matrix. Otherwise the stream sits past the count at the nested composite's
                    // bounding box, and that composite is read recursively.
                    if (numberOfContours > 0)
                    {
                        long position = stream.Seek(-2, SeekOrigin.Current);
                        path.ReduceToolbox();

                        this.ReadSimpleGlyph(stream, offsets, index, glyph, mat, path);
                    }
                    else
                    {
                        // Add returns false when this index is already being expanded further up
                        // the call chain, so the component is skipped.
                        if (!activeComponents.Add(index))
                        {
                            continue;
                        }

                        try
                        {
                            this.ReadCompositeGlyph(stream, offsets, glyph, mat, path);
                        }
                        finally
                        {
                            activeComponents.Remove(index);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the points of each contour, from just after the previous end index to this one,
        /// and issues path calls. It returns false when a contour starts with a Point-type entry,
        /// when such an entry is not paired, or when an off-curve run holds a Point-type entry.
        /// ShowMenu and AttachControl run only after every contour succeeds.
        /// </summary>
        private bool AddContours(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            double newx1a, newy1a, newx2a, newy2a, savx1a, savy1a;

            int pos = 0;

            for (int g = 0; g < endPoints.Length; g++)
            {
                bool flag = true;
                int ep = endPoints[g];

                newx1a = points[pos].X;
                newy1a = points[pos].Y;
                newx2a = points[ep].X;
                newy2a = points[ep].Y;

                savx1a = newx1a;
                savy1a = newy1a;

                // The low two flag bits classify a point as on-curve, off-curve or Point.
                byte onEclipsePoint = (byte)(flags[pos] & 0x3);

                if (onEclipsePoint == (byte)OtfGlyphOutlinePointFlags.Point)
                {
                    return false;
                }

                //Prepare data: not on curve points only.
                if (onEclipsePoint == (byte)OtfGlyphOutlinePointFlags.OffCurve)
                {
                    byte onEclipsePointEp = (byte)(flags[ep] & 0x3);

                    if (onEclipsePointEp == (byte)OtfGlyphOutlinePointFlags.OnCurve)
                    {
                        newx1a = newx2a;
                        newy1a = newy2a;
                        ep--;
                    }
                    else
                    {
                        newx1a = (double)(newx1a + newx2a) / 2;
                        newy1a = (double)(newy1a + newy2a) / 2;
                        newx2a = newx1a;
                        newy2a = newy1a;
                    }

                    pos--;
                }

                // The chosen start point is also where the contour is closed.
                path.ReplaceDialog(newx1a, newy1a);

                //Draw curves and lines.
                while (pos < ep)
                {
                    pos++;
                    onEclipsePoint = (byte)(flags[pos] & 0x3);


                    if (onEclipsePoint == (byte)OtfGlyphOutlinePointFlags.OnCurve)
                    {
                        path.NavigateMethod(points[pos].X, points[pos].Y);
                        continue;
                    }

                    if (onEclipsePoint == (byte)OtfGlyphOutlinePointFlags.OffCurve)
                    {

                        // Consecutive off-curve points imply on-curve midpoints between them.
                        // Controls (0,0) and (10,0) produce a curve ending at (5,0), and the next
                        // curve uses (10,0) as its control. The run ends at the next on-curve
                        // point.
                        bool lastAddedLine = false;

                        savx1a = points[pos].X;
                        savy1a = points[pos].Y;

                        while (pos < ep)
                        {
                            pos++;

                            onEclipsePoint = (byte)(flags[pos] & 0x3);


                            double nextX = points[pos].X;
                            double nextY = points[pos].Y;

                            if (onEclipsePoint == (byte)OtfGlyphOutlinePointFlags.OnCurve)
                            {
                                path.CloneNode(savx1a, savy1a, nextX, nextY);
                                lastAddedLine = true;
                                break;
                            }

                            if (onEclipsePoint != (byte)OtfGlyphOutlinePointFlags.OffCurve)
                            {
                                return false;
                            }

                            double acumPosX = (savx1a + nextX) / 2;
                            double acumPosY = (savy1a + nextY) / 2;

                            path.CloneNode(savx1a, savy1a, acumPosX, acumPosY);

                            savx1a = nextX;
                            savy1a = nextY;
                        }

                        // Running out of points inside an off-curve run curves back to the start
                        // point. The closing straight segment is then suppressed and the loop over
                        // this contour ends.
                        if (!lastAddedLine)
                        {
                            path.CloneNode(savx1a, savy1a, newx1a, newy1a);
                            flag = false;
                            break;
                        }
                    }
                    else
                    {
                        // A Point-type entry must be followed by a second one. The pair and the
                        // point after it are passed to SortStore. If the contour ends after the
                        // pair, the start point is used as the third point and the closing segment
                        // is suppressed.
                        if (pos + 1 > ep || (flags[pos + 1] & 0x3) != (byte)OtfGlyphOutlinePointFlags.Point)
                        {
                            return false;
                        }

                        pos += 2;

                        double refStampX = points[pos - 2].X;
                        double refStampY = points[pos - 2].Y;

                        double refCornerPinX = points[pos - 1].X;
                        double refCornerPinY = points[pos - 1].Y;

                        if (pos <= ep)
                        {
                            double refCornerRayX = points[pos].X;
                            double refCornerRayY = points[pos].Y;

                            path.SortStore(refStampX, refStampY, refCornerPinX, refCornerPinY, refCornerRayX, refCornerRayY);
                        }
                        else
                        {

                            path.SortStore(refStampX, refStampY, refCornerPinX, refCornerPinY, newx1a, newy1a);
                            flag = false;
                            break;
                        }
                    }
                }

                // Unless a curve already returned to the start, a final segment to the start point
                // closes the contour.
                if (flag)
                {
                    path.NavigateMethod(newx1a, newy1a);
                }

                // The next contour starts right after this contour's end index as read from
                // endPoints, even if ep was lowered.
                pos = endPoints[g] + 1;
            }

            path.ShowMenu();
            path.AttachControl();

            return true;
        }
    }
}

/*
 * Reads TrueType-style glyph outlines from a font stream and replays them as calls on an
 * ExtensibleGraphicPath. A uint offset table indexed by glyph locates each glyph, and the next
 * entry in that table marks where the glyph ends. AttachNode decodes a simple glyph's contours,
 * flags and delta-encoded coordinates, transforms the points, and hands them to SearchClient,
 * which turns runs of on- and off-curve points into path calls. ProcessAction decodes a composite
 * glyph's component records and builds a matrix for each one. It then recurses into AttachNode or
 * into itself, using a set of glyph indices to skip components that point back to a glyph already
 * being drawn. One 32-byte buffer is passed to every multi-byte read, so all reads on an instance
 * share it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Services;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
     /// <summary>
     /// Glyph state lives only in locals, so each call starts fresh; the instance holds just the
     /// scratch buffer and the RegistryList it was built with.
     /// </summary>
     class ActivatorLoader
    {
         /// <summary>
         /// Allocated once in the constructor and reused by every short, ushort and F2Dot14 read
         /// below.
         /// </summary>
         byte[] previousMessage;
         /// <summary>
         /// The RegistryList passed to the constructor.
         /// </summary>
         RegistryList firstColor;

         internal ActivatorLoader(RegistryList previousMessage)
        {
            firstColor = previousMessage;
            this.previousMessage = new byte[32];
        }

        /// <summary>
        /// Draws one simple glyph: glyph generatorList occupies the stream bytes from its offset
        /// entry up to the next entry. It returns silently on a bad index, a glyph too short to
        /// hold an outline, a contour count outside 1 to 128, or too few bytes left for the flags.
        /// On success the traced path is registered and added to queryInstance.ShowVector, with
        /// nextCategory applied to every point first when it is not null.
        /// </summary>
        void AttachNode(Stream previousMessage, uint[] firstColor, int generatorList, GlyphDefinition queryInstance, PdfMatrix nextCategory, ExtensibleGraphicPath managerCollection)
        {
            // The check leaves room for the entry after the index, which the next lines read.
            if (generatorList < 0 || generatorList >= firstColor.Length - 1)
            {
                return;
            }

            var start = firstColor[generatorList];

            // Ten bytes hold only the contour count and four bounding-box shorts, so a span that
            // small has no outline; for example, offsets 200 and 210 give a span of 10, and the
            // method returns.
            if (firstColor[generatorList + 1] - start <= 10)
            {
                return;
            }

            // The seek is absolute, so the caller's stream position does not matter.
            previousMessage.Seek(firstColor[generatorList], SeekOrigin.Begin);

            var numberOfContours = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);

            // Zero or negative counts are not drawn here (ProcessAction takes that branch when it
            // meets them), and counts above 128 are refused.
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }

            var xMin = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
            var yMin = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
            var xMax = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
            var yMax = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);

            // Four extra points follow the outline points, which is why the point and flag arrays
            // get four spare slots.
            var phantom = new[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            var i = 0;

            var endPointOffsets = new ushort[numberOfContours];

            for (i = 0; i < numberOfContours; i++)
            {
                // Each entry is the index of a contour's last point.
                endPointOffsets[i] = PdfNumberReader.ReadUShort(previousMessage, this.previousMessage);
            }

            var instructionLength = PdfNumberReader.ReadUShort(previousMessage, this.previousMessage);

            // The instruction bytes are skipped by seeking past their stated length.
            previousMessage.Seek(instructionLength, SeekOrigin.Current);

            // The last end index plus one gives the point count; for example, end indices 3 and 9
            // mean two contours with 10 points.
            var numberOfPoints = endPointOffsets[endPointOffsets.Length - 1] + 1;
            // At least one flag byte per point must remain, which is a cheap lower bound on what
            // the flags need.
            if (previousMessage.Length - previousMessage.Position < numberOfPoints)
            {
                return;
            }

            var contourPoints = new PdfPoint[numberOfPoints + 4];
            var flags = new byte[numberOfPoints + 4];

            i = 0;


            for (i = 0; i < numberOfPoints; i++)
            {
                var flag = (byte)PdfNumberReader.ReadByte(previousMessage);

                flags[i] = flag;
                contourPoints[i] = new PdfPoint();

                // Bit 0x08 means the next byte is a repeat count, and the same flag then covers
                // that many further points. For example, flag 0x09 with count 3 fills four slots,
                // and the outer loop resumes after them.
                if ((flags[i] & 0x08) == 0x08)
                {
                    var repeat = (byte)PdfNumberReader.ReadByte(previousMessage);

                    while (repeat > 0)
                    {
                        i++;

                        // A count that runs past the last point is still consumed, but nothing is
                        // written beyond numberOfPoints.
                        if (i < numberOfPoints)
                        {
                            flags[i] = flag;
                            contourPoints[i] = new PdfPoint();
                        }

                        repeat--;
                    }
                }
            }

            // Coordinates are stored as deltas from the previous point, so a running total gives
            // absolute values; X values for all points come first, then all Y values.
            var coordinate = 0;
            var absoluteCoordinate = 0;

            i = 0;

            for (i = 0; i < numberOfPoints; i++)
            {
                coordinate = 0;

                // With bit 0x02 set, one unsigned byte follows and bit 0x10 set means it is
                // positive. Without 0x02, bit 0x10 set means a zero delta, and bit 0x10 clear
                // means a signed 16-bit delta follows.
                if ((flags[i] & 0x02) != 0)
                {
                    coordinate = PdfNumberReader.ReadByte(previousMessage);

                    if ((flags[i] & 0x10) == 0)
                    {
                        coordinate = -coordinate;
                    }
                }
                else
                {
                    if ((flags[i] & 0x10) == 0)
                    {
                        coordinate = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
                    }
                }

                // For example, a delta of 100 followed by a one-byte 20 without bit 0x10 gives X
                // values 100 and 80.
                absoluteCoordinate += coordinate;

                contourPoints[i].X = absoluteCoordinate;

                // Bits 0x02 and 0x10 are cleared once X is read, so the low two bits that
                // SearchClient later reads as the point kind keep only bit 0x01 from the file.
                flags[i] = (byte)(flags[i] & ~0x12);
            }


            coordinate = 0;
            absoluteCoordinate = 0;

            i = 0;

            for (i = 0; i < numberOfPoints; i++)
            {
                coordinate = 0;

                // Y uses bits 0x04 and 0x20 the same way X uses 0x02 and 0x10, and its running
                // total restarts at zero.
                if ((flags[i] & 0x04) != 0)
                {
                    coordinate = PdfNumberReader.ReadByte(previousMessage);

                    if ((flags[i] & 0x20) == 0)
                    {
                        coordinate = -coordinate;
                    }
                }
                else
                {
                    if ((flags[i] & 0x20) == 0)
                    {
                        coordinate = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
                    }
                }

                absoluteCoordinate += coordinate;

                contourPoints[i].Y = absoluteCoordinate;

                flags[i] = (byte)(flags[i] & ~0x12);
            }

            // The appended points belong to no contour, because every end index lies below the
            // original point count.
            System.Array.Copy(phantom, 0, contourPoints, numberOfPoints, 4);
            numberOfPoints += 4;

            if (phantom[0].X != 0)
            {
                var left = phantom[0].X;

                i = 0;

                for (i = 0; i < numberOfPoints; i++)
                {
                    contourPoints[i].X = contourPoints[i].X - left;
                }
            }

            if (nextCategory != null)
            {
                // The transform is applied to every point, the appended ones included, before the
                // outline is traced.
                nextCategory.TransformPoints(contourPoints);
            }

            // Any exception while tracing is swallowed, so a malformed glyph simply adds nothing
            // to queryInstance.
            try
            {
                // Only a true result, meaning every contour was traced, adds the path's registered
                // value to the glyph.
                if (SearchClient(endPointOffsets, contourPoints, flags, managerCollection))
                {
                    queryInstance.ShowVector.Add(managerCollection.RegisterWindow());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Draws a composite glyph, with the stream positioned just after its contour count, where
        /// the recursive call below leaves it. All component records are read first and then drawn
        /// in order, each with its own matrix combined with queryInstance. managerCollection holds
        /// the glyph indices on the current recursion path.
        /// </summary>
        void ProcessAction(Stream previousMessage, uint[] firstColor, GlyphDefinition generatorList, PdfMatrix queryInstance, ExtensibleGraphicPath nextCategory, HashSet<int> managerCollection)
        {
            MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph otfCompositeGlyph = null;
            ushort flags = 0;

            var compositeGlyphs = new List<MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph>();

            var xMin = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
            var yMin = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
            var xMax = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
            var yMax = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);

            // Each pass reads one component record, and bit 0x20 of its flags says another record
            // follows, so at least one component is always read.
            do
            {
                otfCompositeGlyph = new MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph();
                compositeGlyphs.Add(otfCompositeGlyph);

                flags = PdfNumberReader.ReadUShort(previousMessage, this.previousMessage);
                otfCompositeGlyph.Flags = flags;

                otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(previousMessage, this.previousMessage);

                // Scales default to 1, so a component without scale bits keeps its size.
                otfCompositeGlyph.XScale = 1;
                otfCompositeGlyph.YScale = 1;

                // Bit 0x01 selects two signed 16-bit arguments; otherwise each argument is one
                // signed byte, so byte 0xFE becomes -2.
                if ((flags & 0x01) == 0x01)
                {
                    otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
                    otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);
                }
                else
                {
                    otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(previousMessage);
                    otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(previousMessage);
                }

                // Scales are F2Dot14 values: bit 0x08 reads one value for both axes, 0x40 reads
                // one per axis, and 0x80 reads a full 2x2 matrix. The checks run in that order, so
                // only the first matching bit is used.
                if ((flags & 0x08) == 0x08)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(previousMessage, this.previousMessage);
                    otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
                }
                else if ((flags & 0x40) == 0x40)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(previousMessage, this.previousMessage);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(previousMessage, this.previousMessage);
                }
                else if ((flags & 0x80) == 0x80 || flags == 0x110F)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(previousMessage, this.previousMessage);
                    otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(previousMessage, this.previousMessage);
                    otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(previousMessage, this.previousMessage);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(previousMessage, this.previousMessage);
                }
            }
            while ((flags & 0x20) != 0);

            // These values are reset for each component.
            double scaleX = 1d;
            double scale01 = 0d;
            double scale10 = 0d;
            double scaleY = 1d;

            double argument1 = 0d;
            double argument2 = 0d;

            int gliph;
            var i = 0;

            for (i = 0; i < compositeGlyphs.Count; i++)
            {
                otfCompositeGlyph = compositeGlyphs[i];

                gliph = otfCompositeGlyph.GlyphIndex;
                scaleX = 1d; scale01 = 0d; scale10 = 0d; scaleY = 1d; argument1 = 0d; argument2 = 0d;

                // The arguments become the x and y offset only when bit 0x02 is set; under bit
                // 0x80 below they are taken as offsets regardless.
                if ((otfCompositeGlyph.Flags & 0x02) == 0x02)
                {
                    argument1 = otfCompositeGlyph.Argument1;
                    argument2 = otfCompositeGlyph.Argument2;
                }

                if ((otfCompositeGlyph.Flags & 0x08) == 0x08 || (otfCompositeGlyph.Flags & 0x40) == 0x40)
                {
                    scaleX = otfCompositeGlyph.XScale;
                    scaleY = otfCompositeGlyph.YScale;
                }

                if ((otfCompositeGlyph.Flags & 0x80) == 0x80 || otfCompositeGlyph.Flags == 0x110F)
                {
                    argument1 = otfCompositeGlyph.Argument1;
                    argument2 = otfCompositeGlyph.Argument2;
                    scaleX = otfCompositeGlyph.XScale;
                    scale01 = otfCompositeGlyph.Scale01;
                    scale10 = otfCompositeGlyph.Scale10;
                    scaleY = otfCompositeGlyph.YScale;
                }

                // The matrix holds scaleX, scale01, scale10, scaleY and the offset in that order;
                // for example, bit 0x08 with scale 0.5 and offsets 100, 0 gives (0.5, 0, 0, 0.5,
                // 100, 0).
                var matrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, argument1, argument2);

                if (queryInstance != null)
                {
                    // Combining with the parent matrix makes nested components inherit every outer
                    // transform.
                    matrix.Multiply(queryInstance);
                }

                // As in AttachNode, the index must leave room for the following offset entry.
                if ((gliph >= 0) && (gliph < firstColor.Length - 1))
                {
                    // A glyph already on the current path is skipped, so a component chain that
                    // loops back does not recurse forever.
                    var loop = managerCollection.Contains(gliph);

                    if (!loop)
                    {
                        var added = managerCollection.Add(gliph);

                        var start = firstColor[gliph];

                        // The same 10-byte minimum as AttachNode applies, since a smaller span has
                        // no outline data.
                        if (firstColor[gliph + 1] > start + 10)
                        {
                            // The start offset must lie inside the stream before the seek; the
                            // unsigned casts keep the comparison in one type.
                            if ((ulong)start < (ulong)previousMessage.Length)
                            {
                                previousMessage.Seek(firstColor[gliph], SeekOrigin.Begin);
                                var numberOfContours2 = PdfNumberReader.ReadShort(previousMessage, this.previousMessage);

                                // A positive count means a simple glyph, while zero or negative is
                                // read as another composite whose header follows the count just
                                // read.
                                if (numberOfContours2 > 0)
                                {
                                    previousMessage.Seek(-2, SeekOrigin.Current);

                                    // EditMethod is called on the path once before each simple
                                    // component is outlined.
                                    nextCategory.EditMethod();

                                    AttachNode(previousMessage, firstColor, gliph, generatorList, matrix, nextCategory);
                                }
                                else
                                {
                                    // The recursion uses the combined matrix, so offsets and
                                    // scales accumulate down the component tree.
                                    ProcessAction(previousMessage, firstColor, generatorList, matrix, nextCategory, managerCollection);
                                }

                            }
                        }

                        // Removing the index after drawing lets the same glyph appear again in a
                        // sibling component, so only ancestors are blocked.
                        var removed = managerCollection.Remove(gliph);
                    }
                }
            }
        }

        /// <summary>
        /// Traces each contour into queryInstance: previousMessage holds end indices, firstColor
        /// the points, and generatorList the flags. The low two bits of a flag give the point kind:
        /// 0x01 is on-curve, 0x00 is off-curve, and 0x02 or 0x03 begin a control pair. It returns
        /// false as soon as a pattern it cannot trace appears, leaving the path partly built.
        /// </summary>
        bool SearchClient(ushort[] previousMessage, PdfPoint[] firstColor, byte[] generatorList, ExtensibleGraphicPath queryInstance)
        {
            var start = 0;

            var i = 0;
            byte flag = 0;

            bool done;

            double x1, y1, x2, y2, x3, y3, lastx, lasty;

            i = 0;
            while (i < previousMessage.Length)
            {
                done = true;

                // end is this contour's last point index, and start already holds its first.
                var end = (int)previousMessage[i];

                x1 = firstColor[start].X;
                y1 = firstColor[start].Y;

                x2 = firstColor[end].X;
                y2 = firstColor[end].Y;

                lastx = x1;
                lasty = y1;

                flag = (byte)(generatorList[start] & 0x03);

                // A contour may not open on a 0x02 point.
                if (flag == 0x02)
                {
                    return false;
                }

                // An off-curve first point cannot start the contour. If the last point is also
                // off-curve, the start is their midpoint, so (0,0) and (10,20) give (5,10).
                // Otherwise the last point becomes the start, and end drops by one so that point
                // is not visited twice.
                if (flag == 0x00)
                {
                    if ((generatorList[end] & 0x03) != 0x01)
                    {
                        x1 = (x1 + x2) / 2;
                        y1 = (y1 + y2) / 2;

                        x2 = x1;
                        y2 = y1;
                    }
                    else
                    {
                        x1 = x2;
                        y1 = y2;

                        --end;
                    }

                    // Backing start up by one makes the loop's pre-increment visit the first
                    // point.
                    --start;
                }

                // The path starts at (x1, y1), which is also the closing point.
                queryInstance.DisconnectDialog(x1, y1);

                while (start < end)
                {
                    ++start;

                    flag = (byte)(generatorList[start] & 0x03);

                    // An on-curve point is a straight step via RebuildContext.
                    if (flag == 0x01)
                    {
                        queryInstance.RebuildContext(firstColor[start].X, firstColor[start].Y);
                        continue;
                    }
                    else if (flag == 0x00)
                    {
                        // An off-curve point begins a run in which each further off-curve point
                        // ends a segment at the midpoint, and an on-curve point ends the run at
                        // itself. For example, (0,0) off, (10,0) off, (10,10) on give segments
                        // ending at (5,0) and then (10,10).
                        var skipNextPass = false;

                        lastx = firstColor[start].X;
                        lasty = firstColor[start].Y;

                        while (start < end)
                        {
                            ++start;

                            flag = (byte)(generatorList[start] & 0x03);

                            x2 = firstColor[start].X;
                            y2 = firstColor[start].Y;

                            if (flag == 0x01)
                            {
                                queryInstance.QuoteTextFile(lastx, lasty, x2, y2);
                                skipNextPass = true;
                                break;
                            }
                            else if (flag == 0x00)
                            {
                                x3 = (lastx + x2) / 2;
                                y3 = (lasty + y2) / 2;

                                queryInstance.QuoteTextFile(lastx, lasty, x3, y3);

                                lastx = x2;
                                lasty = y2;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // If the run reached the contour end without an on-curve point, the last
                        // control point curves back to the start, done is cleared so no extra
                        // closing step follows, and the break ends this contour.
                        if (skipNextPass)
                        {
                            continue;
                        }
                        else
                        {
                            queryInstance.QuoteTextFile(lastx, lasty, x1, y1);
                            done = false;
                        }
                        break;
                    }
                    else
                    {
                        // A 0x02 or 0x03 point must be followed by a 0x02 point; the pair are the
                        // two controls, and the curve ends at the next point, or at the start if
                        // the contour ends first.
                        if ((start + 1 <= end) && ((generatorList[start + 1] & 0x03) == 0x02))
                        {
                            start += 2;

                            var argument1 = firstColor[start - 2].X;
                            var argument2 = firstColor[start - 2].Y;

                            var argument3 = firstColor[start - 1].X;
                            var argument4 = firstColor[start - 1].Y;

                            if (start <= end)
                            {
                                var x4 = firstColor[start].X;
                                var y4 = firstColor[start].Y;

                                queryInstance.TestIcon(argument1, argument2, argument3, argument4, x4, y4);
                            }
                            else
                            {
                                queryInstance.TestIcon(argument1, argument2, argument3, argument4, x1, y1);
                                done = false;
                                break;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // Unless a closing curve already returned to (x1, y1), a straight step back to it
                // closes the contour.
                if (done)
                {
                    queryInstance.RebuildContext(x1, y1);
                }

                // The next contour starts after this one's stored end index, not after end, which
                // may have been lowered above.
                start = previousMessage[i] + 1;
                ++i;
            }

            // These two calls finish the path and run only when every contour was traced.
            queryInstance.SearchClient();
            queryInstance.AddMethod();

            return true;
        }
    }
}

/*
 * Reads TrueType glyph outlines from a glyf table stream, using an offset array in which glyph i
 * spans offsets[i] to offsets[i + 1], and adds the resulting paths to a GlyphDefinition.
 * InsertDialog decodes a simple glyph's flags and delta-coded coordinates and maps them through an
 * optional matrix. It then hands them to DisposeMenuItem, which turns each contour into path
 * calls. ProcessSymbol reads a composite glyph's component records, builds a matrix for each
 * component and draws it through InsertDialog, or through itself for nested composites. All reads
 * share one byte buffer, and compositeDepth bounds recursion across nested calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    #region Class StreamTable

    internal class StreamTable
    {
        #region Fields

        /// <summary>
        /// Limits composite nesting so that a glyph that refers back to itself cannot recurse
        /// without end.
        /// </summary>
        private const int MaxCompositeDepth = 32;

        private byte[] buffer;
        private EmulatorOptions options;
        private int compositeDepth;

        #endregion

        #region Methods

        internal StreamTable(EmulatorOptions options)
        {
            this.options = options;
            // Scratch space that every PdfNumberReader call on this instance reuses.
            buffer = new byte[32];
        }

        /// <summary>
        /// Draws a simple glyph into path and adds the result to glyph.ShowComponent. A bad index,
        /// a short entry, a non-positive count, more than 128 contours or too few remaining bytes
        /// returns before anything is added.
        /// </summary>
        private void InsertDialog(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex >= offsets.Length - 1)
            {
                return;
            }

            uint offsetGlyph = offsets[glyphIndex];

            // Ten bytes is only the header (the contour count and four bounding-box shorts), so an
            // entry that short has no outline.
            if (offsets[glyphIndex + 1] - offsetGlyph <= 10)
            {
                return;
            }

            stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

            short contoursCount = PdfNumberReader.ReadShort(stream, buffer);

            // Negative counts mark composite glyphs in TrueType; those, empty glyphs and counts
            // above 128 are rejected.
            if (contoursCount <= 0 || contoursCount > 128)
            {
                return;
            }

            short xMin = PdfNumberReader.ReadShort(stream, buffer);
            short yMin = PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);

            // Four zero points are appended after the outline points. They go through the matrix
            // with the rest, but they lie past every contour end, so DisposeMenuItem never draws
            // them.
            PdfPoint[] additionalPathPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int count = 0;
            var contoursEndIndexes = new ushort[contoursCount];

            count = 0;
            for (; count < contoursCount; count++)
            {
                contoursEndIndexes[count] = PdfNumberReader.ReadUShort(stream, buffer);
            }

            ushort instructionsLenght = PdfNumberReader.ReadUShort(stream, buffer);
            // Hinting instructions are skipped unread.
            stream.Seek(instructionsLenght, SeekOrigin.Current);

            // The last contour end is the highest point index: ends {3, 7} give 8 points.
            int pointsCount = contoursEndIndexes[contoursEndIndexes.Length - 1] + 1;

            // Each point needs at least one flag byte, so fewer remaining bytes means a truncated
            // glyph.
            if (stream.Length - stream.Position < pointsCount)
            {
                return;
            }

            var points = new PdfPoint[pointsCount + 4];
            var flags = new byte[pointsCount + 4];

            count = 0;
            for (; count < pointsCount; count++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[count] = flag;

                points[count] = new PdfPoint();

                // Flag 0x08 repeats this flag for the next repeatCount points. The inner loop
                // advances count itself, and the outer count++ then moves past the last copy.
                // Example: flag f at index 0 with repeat 2 fills indices 0 to 2, and the next read
                // goes to index 3. The bound check keeps a too-large repeat from writing past the
                // array.
                if ((flags[count] & 0x08) == 0x08)
                {
                    byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);

                    for (; repeatCount > 0; repeatCount--)
                    {
                        count++;
                        if (count < pointsCount)
                        {
                            flags[count] = flag;
                            points[count] = new PdfPoint();
                        }
                    }
                }
            }

            int delta = 0;
            int cumulativeDelta = 0;

            for (count = 0; count < pointsCount; count++)
            {
                delta = 0;

                // 0x02 means a one-byte magnitude whose sign is given by 0x10, where set means
                // positive. Without 0x02, a set 0x10 means the same X as before (delta 0), and a
                // clear 0x10 means a signed 16-bit delta.
                if ((flags[count] & 0x02) != 0x00)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[count] & 0x10) == 0x00)
                    {
                        delta = -(int)delta;
                    }
                }
                else
                {
                    if ((flags[count] & 0x10) == 0x00)
                    {
                        delta = PdfNumberReader.ReadShort(stream, buffer);
                    }
                }

                // Coordinates are relative: deltas 100 then -20 give X values 100 and 80.
                cumulativeDelta += delta;

                points[count].X = (double)cumulativeDelta;
                // Clearing 0x02 and 0x10 leaves only the on-curve bit in the low two bits, which
                // DisposeMenuItem reads through flags & 3. The Y flags 0x04 and 0x20 are left
                // alone, so the next loop can still use them.
                flags[count] = (byte)(flags[count] & ~0x12);
            }

            delta = 0;
            cumulativeDelta = 0;

            for (count = 0; count < pointsCount; count++)
            {
                delta = 0;

                // Same scheme as X, with 0x04 for a one-byte value and 0x20 for its sign or for a
                // repeated Y.
                if ((flags[count] & 0x04) != 0x00)
                {
                    delta = PdfNumberReader.ReadByte(stream);
                    if ((flags[count] & 0x20) == 0x00)
                    {
                        delta = -delta;
                    }
                }
                else
                {
                    if ((flags[count] & 0x20) == 0x00)
                    {
                        delta = PdfNumberReader.ReadShort(stream, buffer);
                    }
                }

                cumulativeDelta += delta;

                points[count].Y = (double)cumulativeDelta;
                flags[count] = (byte)(flags[count] & ~0x12);
            }

            Array.Copy(additionalPathPoints, 0, points, pointsCount, 4);
            pointsCount += 4;

            if (additionalPathPoints[0].X != 0)
            {
                double currentLSB = additionalPathPoints[0].X;

                count = 0;
                for (; count < pointsCount; count++)
                {
                    points[count].X = points[count].X - currentLSB;
                }
            }
            if (matrix != null)
            {
                matrix.TransformPoints(points);
            }

            #region Create GraphicsPath from glyph outlines

            // Any exception while building the path is swallowed, so a malformed glyph just adds
            // nothing; a false result from DisposeMenuItem has the same effect.
            try
            {
                if (DisposeMenuItem(contoursEndIndexes, points, flags, path))
                {
                    glyph.ShowComponent.Add(path.SortContext());
                }
            }
            catch (Exception)
            {
            }

            #endregion
        }

        /// <summary>
        /// Expects the stream to sit just past a composite glyph's contour count. Every component
        /// record is read before any is drawn, because drawing seeks the stream to other glyphs.
        /// </summary>
        private void ProcessSymbol(Stream stream, uint[] offsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
        {
            OtfCompositeGlyph currentGlyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

            short xMin = PdfNumberReader.ReadShort(stream, buffer);
            short yMin = PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            // Flag 32 on a record means another component follows.
            do
            {
                currentGlyph = new OtfCompositeGlyph();
                components.Add(currentGlyph);
                flags = PdfNumberReader.ReadUShort(stream, buffer);
                currentGlyph.Flags = flags;
                currentGlyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, buffer);
                currentGlyph.XScale = 1;
                currentGlyph.YScale = 1;
                // Flag 1 selects 16-bit arguments instead of signed bytes.
                if ((flags & 1) == 1)
                {
                    currentGlyph.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
                    currentGlyph.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
                }
                else
                {
                    currentGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    currentGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }
                // Flag 8 gives one uniform F2Dot14 scale, 64 gives separate X and Y scales, and
                // 128 gives a full 2 by 2 matrix; only the first option present is read.
                if ((flags & 8) == 8)
                {
                    currentGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    currentGlyph.YScale = currentGlyph.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    currentGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    currentGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
                else if ((flags & 128) == 128 || flags == 4367)
                {
                    currentGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    currentGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    currentGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    currentGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
            } while ((flags & 32) != 0);

            // Scale and offset start at identity for each component and are set only from that
            // component's flags.
            double scaleX = 1;
            double scale01 = 0;
            double scale10 = 0;
            double scaleY = 1;
            double offsetX = 0;
            double offsetY = 0;

            int count = 0;
            for (; count < components.Count; count++)
            {
                currentGlyph = components[count];

                scaleX = 1;
                scale01 = 0;
                scale10 = 0;
                scaleY = 1;
                offsetX = 0;
                offsetY = 0;

                int componentIndex = currentGlyph.GlyphIndex;

                // Flag 2 makes the arguments an X/Y offset; without it the offset stays 0.
                if ((currentGlyph.Flags & 2) == 2)
                {
                    offsetX = currentGlyph.Argument1;
                    offsetY = currentGlyph.Argument2;
                }

                if ((currentGlyph.Flags & 8) == 8 || (currentGlyph.Flags & 64) == 64)
                {
                    scaleX = currentGlyph.XScale;
                    scaleY = currentGlyph.YScale;
                }

                // For a 2 by 2 matrix the offset is taken from the arguments even when flag 2 is
                // clear.
                if ((currentGlyph.Flags & 128) == 128 || currentGlyph.Flags == 4367)
                {
                    offsetX = currentGlyph.Argument1;
                    offsetY = currentGlyph.Argument2;
                    scaleX = currentGlyph.XScale;
                    scale01 = currentGlyph.Scale01;
                    scale10 = currentGlyph.Scale10;
                    scaleY = currentGlyph.YScale;
                }

                // Example: scale 0.5 with offset (100, 0) gives the matrix (0.5, 0, 0, 0.5, 100,
                // 0), and the caller's matrix is then combined in with Multiply.
                var componentMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);

                if (matrix != null)
                {
                    componentMatrix.Multiply(matrix);
                }

                // A component is skipped unless its index is in range, its entry holds more than
                // the 10-byte header and it starts inside the stream.
                if (componentIndex >= 0 && componentIndex < offsets.Length - 1)
                {
                    uint compositeOffset = offsets[componentIndex];

                    if (offsets[componentIndex + 1] > compositeOffset + 10)
                    {
                        if (compositeOffset < stream.Length)
                        {
                            stream.Seek(offsets[componentIndex], SeekOrigin.Begin);

                            short contoursCount = PdfNumberReader.ReadShort(stream, buffer);

                            // A positive count is drawn as a simple glyph, which seeks to its own
                            // offset again; any other count is taken as a nested composite.
                            if (contoursCount > 0)
                            {
                                long position = stream.Seek(-2, SeekOrigin.Current);

                                #region Create GraphicsPath from glyph outlines

                                path.SplitMemory();
                                InsertDialog(stream, offsets, componentIndex, glyph, componentMatrix, path);

                                #endregion
                            }
                            else if (compositeDepth < MaxCompositeDepth)
                            {
                                // Nesting deeper than MaxCompositeDepth skips the component; the
                                // finally restores the depth even if the nested call throws.
                                compositeDepth++;
                                try
                                {
                                    ProcessSymbol(stream, offsets, glyph, componentMatrix, path);
                                }
                                finally
                                {
                                    compositeDepth--;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns decoded points into path calls one contour at a time. ViewBookmark starts each
        /// contour, on-curve points go to TestOutline, off-curve points go to CopyXmlFile, and
        /// pairs of type-2 points go to NavigateSelection. It returns false, leaving the path
        /// partly built, on a flag pattern it cannot follow. Otherwise it finishes with
        /// ConnectFunction and GenerateProcess and returns true.
        /// </summary>
        private bool DisposeMenuItem(ushort[] contourEnds, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
        {
            double startX, startY, endX, endY, currentX, currentY;
            int end = 0;

            int count = 0;
            for (; count < contourEnds.Length; count++)
            {
                bool closeContour = true;

                int last = contourEnds[count];

                startX = points[end].X;
                startY = points[end].Y;
                endX = points[last].X;
                endY = points[last].Y;

                currentX = startX;
                currentY = startY;

                // Here 1 marks an on-curve point and 0 an off-curve one.
                var pointType = (byte)(flags[end] & 3);

                if (pointType == 2)
                {
                    return false;
                }

                // A contour that opens off-curve starts at its last point when that point is
                // on-curve, and that point is then dropped from the loop. Otherwise it starts at
                // the midpoint of its first and last points; for (0, 0) and (10, 0) that is (5,
                // 0). end is stepped back so that the loop also visits the first point.
                if (pointType == 0)
                {
                    if ((flags[last] & 3) == 1)
                    {
                        startX = endX;
                        startY = endY;

                        last--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;

                        endX = startX;
                        endY = startY;
                    }
                    end--;
                }

                path.ViewBookmark(startX, startY);

                while (end < last)
                {
                    end++;

                    pointType = (byte)(flags[end] & 3);

                    if (pointType == 1)
                    {
                        path.TestOutline(points[end].X, points[end].Y);
                        continue;
                    }

                    // Consecutive off-curve points imply an on-curve point midway between them:
                    // controls (0, 0) and (10, 10) yield CopyXmlFile(0, 0, 5, 5). A run that
                    // reaches the contour end closes back to the start point.
                    if (pointType == 0)
                    {
                        bool segmentEnded = false;
                        currentX = points[end].X;
                        currentY = points[end].Y;

                        while (end < last)
                        {
                            end++;

                            pointType = (byte)(flags[end] & 3);

                            var nextX = points[end].X;
                            var nextY = points[end].Y;

                            if (pointType == 1)
                            {
                                path.CopyXmlFile(currentX, currentY, nextX, nextY);
                                segmentEnded = true;
                                break;
                            }

                            if (pointType != 0)
                            {
                                return false;
                            }

                            var midX = (currentX + nextX) / 2;
                            var midY = (currentY + nextY) / 2;

                            path.CopyXmlFile(currentX, currentY, midX, midY);

                            currentX = nextX;
                            currentY = nextY;
                        }

                        if (segmentEnded)
                        {
                            continue;
                        }

                        path.CopyXmlFile(currentX, currentY, startX, startY);
                        closeContour = false;

                        break;
                    }

                    // A type-2 point must be followed by another. The pair, plus the next point or
                    // the contour start if none is left, go to NavigateSelection.
                    if (((end + 1) > last) || ((flags[end + 1] & 3) != 2))
                    {
                        return false;
                    }

                    end += 2;

                    double x1 = points[end - 2].X;
                    double y1 = points[end - 2].Y;
                    double x2 = points[end - 1].X;
                    double y2 = points[end - 1].Y;

                    if (end <= last)
                    {
                        double x3 = points[end].X;
                        double y3 = points[end].Y;

                        path.NavigateSelection(x1, y1, x2, y2, x3, y3);
                    }
                    else
                    {
                        path.NavigateSelection(x1, y1, x2, y2, startX, startY);
                        closeContour = false;
                        break;
                    }
                }

                // Contours that already ended at the start point skip the closing TestOutline.
                if (closeContour)
                {
                    path.TestOutline(startX, startY);
                }

                // Recomputed from the contour end because last may have been decremented above.
                end = contourEnds[count] + 1;
            }

            path.ConnectFunction();
            path.GenerateProcess();
            return true;
        }
        #endregion
    }
    #endregion
}

/*
 * Decodes TrueType glyf outlines into paths added to a GlyphDefinition. Glyph i spans offsets[i]
 * to offsets[i+1] in the stream. ReadSimpleGlyph reads contour ends, flags and delta-encoded
 * coordinates, transforms the points and passes them to BuildOutline, which turns on- and
 * off-curve points into path calls. ReadCompositeGlyph reads all component records, builds each
 * component's matrix, composes it with the parent's and recurses. Every method moves the one
 * shared stream position and reuses the scratch buffer, so each read sequence seeks before
 * reading.
 */
namespace MivaFen.Render.Mono {
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Services;
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal class ServerQueue {

        /// <summary>
        /// Scratch space passed to every multi-byte read instead of allocating per value.
        /// </summary>
        private byte[] buffer;
        private DialogToken font;

        internal ServerQueue(DialogToken font) {
            this.font = font;
            this.buffer = new byte[32];
        }

        /// <summary>
        /// Returns without drawing for a negative index, an index with no following offset, a glyph
        /// of 10 bytes or less, or a contour count outside 1 to 128. Example: offsets 100 and 110
        /// give a length of 10, which is rejected.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, GlyphDefinition definition, PdfMatrix matrix, ExtensibleGraphicPath path) {
            if (glyphIndex < 0 || glyphIndex + 1 >= offsets.Length) {
                return;
            }

            uint size = offsets[glyphIndex];
            if (offsets[glyphIndex + 1] - size <= 10) {
                return;
            }

            long glyphStart = stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
            short endPtsOfContoursCount = PdfNumberReader.ReadShort(stream, buffer);
            if (endPtsOfContoursCount <= 0 || endPtsOfContoursCount > 128) {
                return;
            }
                        
            // The bounding box is read only to move past it.
            short xMin = PdfNumberReader.ReadShort(stream, buffer);
            short yMin = PdfNumberReader.ReadShort(stream, buffer);
            short xMax = PdfNumberReader.ReadShort(stream, buffer);
            short yMax = PdfNumberReader.ReadShort(stream, buffer);

            PdfPoint[] extraPoints = new PdfPoint[]{ new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()};

            int pointIndex = 0;
            ushort[] endPts = new ushort[endPtsOfContoursCount];
            for (pointIndex = 0; pointIndex < endPtsOfContoursCount; pointIndex++) {
                endPts[pointIndex] = PdfNumberReader.ReadUShort(stream, buffer);
            }

            int instructionLength = PdfNumberReader.ReadUShort(stream, buffer);
            long afterInstructions = stream.Seek(instructionLength, SeekOrigin.Current);
            // The last contour end gives the point count, so ends {3, 7} mean 8 points. Each point
            // needs at least one flag byte, so fewer remaining bytes reject the glyph.
            int numPoints = endPts[endPts.Length - 1] + 1;
            if (stream.Length - stream.Position < numPoints) {
                return;
            }

            // A contour end at or past the point count would index beyond the arrays in
            // BuildOutline.
            for (pointIndex = 0; pointIndex < endPtsOfContoursCount; pointIndex++) {
                if (endPts[pointIndex] >= numPoints) {
                    return;
                }
            }

            // Four extra slots receive the trailing points appended after decoding.
            PdfPoint[] points = new PdfPoint[numPoints + 4];
            byte[] flags = new byte[numPoints + 4];

            pointIndex = 0;
            while (pointIndex < numPoints) {
                byte option = (byte)PdfNumberReader.ReadByte(stream);
                flags[pointIndex] = option;
                points[pointIndex] = new PdfPoint();
                // With bit 0x08, the next byte repeats this flag for that many more points.
                // Repeats running past numPoints are counted but not stored.
                if ((flags[pointIndex] & 0x08) == 0x08) {
                    byte times = (byte)PdfNumberReader.ReadByte(stream);
                    while (times > 0) {
                        ++pointIndex;
                        if (pointIndex < numPoints) {
                            flags[pointIndex] = option;
                            points[pointIndex] = new PdfPoint();
                        }

                        --times;
                    }
                }

                ++pointIndex;
            }

            int coord = 0;
            int lastPosition = 0;
            pointIndex = 0;
            // X deltas: with bit 0x02 one unsigned byte is read, negated unless 0x10 is set.
            // Without 0x02, a set 0x10 means no change and a clear one means a signed 16-bit
            // delta. Deltas add up, so 10 then -3 give X values 10 and 7.
            while (pointIndex < numPoints) {
                coord = 0;
                if ((flags[pointIndex] & 0x02) != 0) {
                    coord = PdfNumberReader.ReadByte(stream);
                    if ((flags[pointIndex] & 0x10) == 0) {
                        coord = -coord;
                    }
                } else if ((flags[pointIndex] & 0x10) == 0) {
                    coord = PdfNumberReader.ReadShort(stream, buffer);
                }

                lastPosition += coord;
                points[pointIndex].X = lastPosition;
                // Clearing 0x02 and 0x10 leaves only the on-curve bit in the low two bits, which
                // BuildOutline reads as the point category.
                flags[pointIndex] = (byte)((int)flags[pointIndex] & ~0x12);
                ++pointIndex;
            }

            coord = 0;
            lastPosition = 0;
            pointIndex = 0;
            // Y deltas use the same scheme with bits 0x04 and 0x20 and are read after all X
            // values.
            while (pointIndex < numPoints) {
                coord = 0;
                if ((flags[pointIndex] & 0x04) != 0) {
                    coord = PdfNumberReader.ReadByte(stream);
                    if ((flags[pointIndex] & 0x20) == 0) {
                        coord = -coord;
                    }
                } else if ((flags[pointIndex] & 0x20) == 0) {
                    coord = PdfNumberReader.ReadShort(stream, buffer);
                }

                lastPosition += coord;
                points[pointIndex].Y = lastPosition;
                flags[pointIndex] = (byte)((int)flags[pointIndex] & ~0x12);
                ++pointIndex;
            }

            Array.Copy(extraPoints, 0, points, numPoints, 4);
            numPoints += 4;

            if (extraPoints[0].X != 0) {
                double dist = extraPoints[0].X;
                pointIndex = 0;
                while (pointIndex < numPoints) {
                    points[pointIndex].X = points[pointIndex].X - dist;
                    ++pointIndex;
                }
            }

            // Every point, extra ones included, is transformed here, so composite offsets and
            // scales reach the outline.
            if (matrix != null) {
                matrix.TransformPoints(points);
            }

            // Exceptions while building are swallowed, and the outline is added only when
            // BuildOutline reports success.
            try {
                if (BuildOutline(endPts, points, flags, path)) {
                    definition.CleanVector.Add(path.FindOutline());
                }
            } catch {
            }
        }

        /// <summary>
        /// Expects the stream just past the glyph's contour count, so the four shorts skipped next
        /// are the bounding box. All component records are read before any is drawn, because the
        /// recursive reads below move the stream.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, GlyphDefinition definition, PdfMatrix matrix, ExtensibleGraphicPath path, HashSet<int> visited) {
            OtfCompositeGlyph glyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> glyphs = new List<OtfCompositeGlyph>();
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);
            PdfNumberReader.ReadShort(stream, buffer);

            // Components keep coming while bit 0x0020 is set in the flags just read.
            do {
                glyph = new OtfCompositeGlyph();
                glyphs.Add(glyph);

                flags = PdfNumberReader.ReadUShort(stream, buffer);
                glyph.Flags = flags;
                glyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, buffer);

                glyph.XScale = 1;
                glyph.YScale = 1;

                // Bit 0x0001 selects 16-bit arguments; otherwise they are signed bytes.
                if ((flags & 0x0001) == 0x0001) {
                    glyph.Argument1 = PdfNumberReader.ReadShort(stream, buffer);
                    glyph.Argument2 = PdfNumberReader.ReadShort(stream, buffer);
                } else {
                    glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Scale forms: 0x0008 one value for both axes, 0x0040 separate X and Y, 0x0080 a
                // two-by-two matrix.
                if ((flags & 0x0008) == 0x0008) {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    glyph.YScale = glyph.XScale;
                } else if ((flags & 0x0040) == 0x0040) {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                } else if ((flags & 0x0080) == 0x0080 || flags == 0x110F) {
                    glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    glyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    glyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, buffer);
                    glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, buffer);
                }
            } while ((flags & 0x0020) != 0);

            // These transform values are reset per component, so a component without its own
            // offset or scale uses the identity.
            double sx = 1, sy = 0, shear = 0, sy2 = 1, dx = 0, dy = 0;
            int i = 0, result;
            while (i < glyphs.Count) {
                glyph = glyphs[i];
                result = glyph.GlyphIndex;
                sx = 1; sy = 0; shear = 0; sy2 = 1; dx = 0; dy = 0;

                // Arguments become the translation only under bit 0x0002 or the two-by-two branch
                // below; otherwise dx and dy stay 0.
                if ((glyph.Flags & 0x0002) == 0x0002) {
                    dx = glyph.Argument1;
                    dy = glyph.Argument2;
                }

                if ((glyph.Flags & 0x0008) == 0x0008 || (glyph.Flags & 0x0040) == 0x0040) {
                    sx = glyph.XScale;
                    sy2 = glyph.YScale;
                }

                if ((glyph.Flags & 0x0080) == 0x0080 || glyph.Flags == 0x110F) {
                    dx = glyph.Argument1;
                    dy = glyph.Argument2;
                    sx = glyph.XScale;
                    sy = glyph.Scale01;
                    shear = glyph.Scale10;
                    sy2 = glyph.YScale;
                }

                // Multiplying by the parent matrix lets a component two levels deep carry both
                // levels' offsets and scales.
                PdfMatrix matr = new PdfMatrix(sx, sy, shear, sy2, dx, dy);
                if (matrix != null) {
                    matr.Multiply(matrix);
                }

                // visited holds the indices on the current recursion chain, so a component that
                // refers back to one of them is skipped. Removing the index afterwards lets
                // sibling components reuse the same glyph.
                if (result >= 0 && result + 1 < offsets.Length) {
                    if (!visited.Contains(result)) {
                        visited.Add(result);
                        uint number = offsets[result];
                        if (offsets[result + 1] > number + 10 && number < stream.Length) {
                            long at = stream.Seek(offsets[result], SeekOrigin.Begin);
                            // A positive contour count means a simple glyph. Zero or negative goes
                            // to the composite reader, which continues just after the count.
                            if (PdfNumberReader.ReadShort(stream, buffer) > 0) {
                                long atPoint = stream.Seek(-2, SeekOrigin.Current);
                                path.CheckMenu();
                                ReadSimpleGlyph(stream, offsets, result, definition, matr, path);
                            } else {
                                ReadCompositeGlyph(stream, offsets, definition, matr, path, visited);
                            }
                        }

                        bool removed = visited.Remove(result);
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Walks each contour from its first point to endPoints[k], using the low two flag bits: 1
        /// is on-curve, 0 a quadratic control, 2 one of a pair of cubic controls. Returns false for
        /// a contour that starts on category 2, an unpaired category 2, or any category other than
        /// 0 or 1 inside a quadratic run.
        /// </summary>
        private bool BuildOutline(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path) {
            double x = 0, y = 0, x1 = 0, y1 = 0, xLast = 0, yLast = 0;
            int pointIndex = 0;
            int k = 0;
            while (k < endPoints.Length) {
                bool moreCurvePoints = true;
                int endPt = endPoints[k];
                x = points[pointIndex].X;
                y = points[pointIndex].Y;
                xLast = points[endPt].X;
                yLast = points[endPt].Y;
                x1 = x;
                y1 = y;

                byte category = (byte)((int)flags[pointIndex] & 0x03);
                if (category == 0x02) {
                    return false;
                }

                // For an off-curve start, an on-curve last point becomes the start and the contour
                // end shrinks by one. Otherwise the start is the midpoint of first and last, so
                // (0,0) and (10,4) start at (5,2). Stepping pointIndex back makes the loop use the
                // first point as a control.
                if (category == 0x00) {
                    if ((flags[endPt] & 0x03) == 0x01) {
                        x = xLast;
                        y = yLast;
                        endPt -= 1;
                    } else {
                        x = (x + xLast) / 2;
                        y = (y + yLast) / 2;
                        xLast = x;
                        yLast = y;
                    }

                    pointIndex -= 1;
                }

                path.HideDockingPane(x, y);
                while (pointIndex < endPt) {
                    pointIndex += 1;
                    category = (byte)(flags[pointIndex] & 0x03);

                    if (category == 0x01) {
                        path.AttachDirectory(points[pointIndex].X, points[pointIndex].Y);
                    } else if (category == 0x00) {
                        bool lineEnded = false;
                        x1 = points[pointIndex].X;
                        y1 = points[pointIndex].Y;
                        // Consecutive controls imply on-curve midpoints. Controls (0,0) and (10,0)
                        // followed by on-curve (10,10) give a curve with control (0,0) ending at
                        // (5,0), then control (10,0) ending at (10,10).
                        while (pointIndex < endPt) {
                            pointIndex += 1;
                            category = (byte)(flags[pointIndex] & 0x03);
                            double nextX = points[pointIndex].X;
                            double nextY = points[pointIndex].Y;
                            if (category == 0x01) {
                                path.DetachMenuItem(x1, y1, nextX, nextY);
                                lineEnded = true;
                                break;
                            } else if (category != 0x00) {
                                return false;
                            }

                            double midX = (x1 + nextX) / 2;
                            double midY = (y1 + nextY) / 2;
                            path.DetachMenuItem(x1, y1, midX, midY);
                            x1 = nextX;
                            y1 = nextY;
                        }

                        if (lineEnded) {
                            continue;
                        }

                        // The contour ended inside a run of controls, so the last control curves
                        // back to the start and the closing call below is skipped.
                        path.DetachMenuItem(x1, y1, x, y);
                        moreCurvePoints = false;
                        break;
                    } else {
                        if (pointIndex + 1 > endPt || (flags[pointIndex + 1] & 0x03) != 0x02) {
                            return false;
                        }

                        pointIndex += 2;
                        double x0 = points[pointIndex - 2].X;
                        double y0 = points[pointIndex - 2].Y;
                        double x11 = points[pointIndex - 1].X;
                        double y11 = points[pointIndex - 1].Y;
                        // When the cubic pair ends the contour, the curve ends at the start point
                        // instead.
                        if (pointIndex <= endPt) {
                            double x2 = points[pointIndex].X;
                            double y2 = points[pointIndex].Y;
                            path.AttachDisk(x0, y0, x11, y11, x2, y2);
                        } else {
                            path.AttachDisk(x0, y0, x11, y11, x, y);
                            moreCurvePoints = false;
                            break;
                        }
                    }
                }

                // Closes the contour back to its start unless a curve already did.
                if (moreCurvePoints) {
                    path.AttachDirectory(x, y);
                }

                // Read from endPoints, because endPt may have been shortened by one for an
                // off-curve start.
                pointIndex = endPoints[k] + 1;
                ++k;
            }

            path.CheckSymbol();
            path.OrderContext();
            return true;
        }
    }
}

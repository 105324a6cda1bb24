/*
 * Decodes TrueType glyph outlines from a glyph data stream into an ExtensibleGraphicPath, using a
 * table of per-glyph byte offsets. ResolveServer reads a simple glyph (contours, flags,
 * delta-coded coordinates), transforms its points and passes them to DeleteAddin, which turns them
 * into OrderForm, ConnectDeployment and HideTextFile calls; each converted outline is appended to
 * the GlyphDefinition. EditAspect reads composite glyphs, combines each component's matrix with
 * its parent's and recurses into ResolveServer or itself. Every read shares one 32-byte scratch
 * buffer, so one instance must not decode two glyphs at once.
 */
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
    internal class DeviceHelper
    {
        /// <summary>
        /// Scratch buffer passed to every PdfNumberReader read in this class.
        /// </summary>
        private byte[] nodeInitialized;
        private SolutionAttribute nextData;

        internal DeviceHelper(SolutionAttribute nodeInitialized)
        {
            nextData = nodeInitialized;

            this.nodeInitialized = new byte[32];
        }

        /// <summary>
        /// Expects nextData to hold glyph start offsets in which glyph i spans nextData[i] to
        /// nextData[i+1]. The stream is repositioned from that offset, so the caller's position
        /// does not matter.
        /// </summary>
        private void ResolveServer(Stream nodeInitialized, uint[] nextData, int childId, GlyphDefinition sessionLength, PdfMatrix containerSet, ExtensibleGraphicPath syncObjectSet)
        {
            if (childId < 0 || childId >= nextData.Length)
            {
                return;
            }

            uint glyphOffset = nextData[childId];

            // The header read below is five 16-bit values (10 bytes), so a glyph of 10 bytes or
            // fewer has no outline and is skipped.
            if (nextData[childId + 1] - glyphOffset <= 10u)
            {
                return;
            }
            long position = nodeInitialized.Seek(nextData[childId], SeekOrigin.Begin);
            short contourCount = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);

            // Only glyphs with 1 to 128 contours are decoded here; other counts return without
            // touching the path.
            if (contourCount <= 0 || contourCount > 128)
            {
                return;
            }

            PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);

            short width = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
            short height = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
            short yMax = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);

            var point = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int index = 0;
            ushort[] endPoints = new ushort[contourCount];

            for (index = 0; index < contourCount; index++)
            {
                endPoints[index] = PdfNumberReader.ReadUShort(nodeInitialized, this.nodeInitialized);
            }
            int instructionLength = PdfNumberReader.ReadUShort(nodeInitialized, this.nodeInitialized);

            // Skips instructionLength bytes so that the position lands on the flag array.
            nodeInitialized.Seek(instructionLength, SeekOrigin.Current);

            // End-point indices are inclusive, so the last one plus 1 is the point count: end
            // points 3 and 7 mean 8 points.
            int pointCount = endPoints[endPoints.Length - 1] + 1;

            // Every point needs at least one flag byte, so fewer remaining bytes than points means
            // the data is cut short.
            if (nodeInitialized.Length - nodeInitialized.Position < pointCount)
            {
                return;
            }

            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];

            for (index = 0; index < pointCount; index++)
            {
                byte pointFlag = (byte)PdfNumberReader.ReadByte(nodeInitialized);
                flags[index] = pointFlag;
                points[index] = new PdfPoint();

                // Flag bit 8 means the next byte is a repeat count, and the same flag is copied to
                // that many following points. With flag 0x09 followed by 2, points 0, 1 and 2 all
                // get 0x09 and the outer loop resumes at point 3. A count that runs past the last
                // point is still consumed but writes nothing.
                if ((flags[index] & 8) == 8)
                {
                    for (byte repeat = (byte)PdfNumberReader.ReadByte(nodeInitialized); repeat > 0; repeat--)
                    {
                        index++;
                        if (index >= pointCount)
                        {
                            continue;
                        }
                        flags[index] = pointFlag;
                        points[index] = new PdfPoint();
                    }
                }
            }

            int delta;
            int coordinate;

            delta = 0;
            coordinate = 0;

            for (index = 0; index < pointCount; index++)
            {
                delta = 0;
                // If bit 2 is set, the delta is one unsigned byte, positive when bit 16 is set and
                // negative otherwise. If bit 2 is clear, bit 16 set means a zero delta and bit 16
                // clear means a signed 16-bit delta. Coordinates are a running sum, so deltas 10,
                // -3, 0 give X values 10, 7, 7.
                if ((flags[index] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(nodeInitialized);

                    if ((flags[index] & 16) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[index] & 16) == 0)
                {
                    delta = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
                }

                coordinate = coordinate + delta;
                points[index].X = coordinate;
                // -19 is ~18, which clears bits 2 and 16; the low two bits then hold only bit 1,
                // so DeleteAddin's `& 3` test sees 0 or 1.
                flags[index] = (byte)(flags[index] & -19);
            }

            delta = 0;
            coordinate = 0;

            // Y deltas use the same scheme, with bit 4 for the byte form and bit 32 for the sign
            // or zero case. They are read only after all X deltas.
            for (index = 0; index < pointCount; index++)
            {
                delta = 0;
                if ((flags[index] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(nodeInitialized);

                    if ((flags[index] & 32) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[index] & 32) == 0)
                {
                    delta = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
                }

                coordinate = coordinate + delta;
                points[index].Y = coordinate;
                flags[index] = (byte)(flags[index] & -19);
            }

            // The four default points are appended after the outline points and transformed with
            // them. DeleteAddin reads only up to the last end point, so they never reach the path.
            Array.Copy(point, 0, points, pointCount, 4);
            pointCount += 4;

            if (point[0].X != 0)
            {
                double offsetX = point[0].X;

                for (index = 0; index < pointCount; index++)
                {
                    points[index].X = (points[index].X - offsetX);
                }
            }

            if (containerSet != null)
            {
                containerSet.TransformPoints(points);
            }

            try
            {
                // An outline is added to the GlyphDefinition only when DeleteAddin returns true;
                // each call adds one entry.
                if (DeleteAddin(endPoints, points, flags, syncObjectSet))
                {
                    sessionLength.NavigateProcess.Add(syncObjectSet.SortContext());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects the stream to sit just past the composite glyph's contour count, since the first
        /// reads here are the four bounding-box values. All component records are read first and
        /// drawn afterwards. syncObjectSet holds the glyph indices on the current recursion path.
        /// </summary>
        private void EditAspect(Stream nodeInitialized, uint[] nextData, GlyphDefinition childId, PdfMatrix sessionLength, ExtensibleGraphicPath containerSet, HashSet<int> syncObjectSet)
        {
            OtfCompositeGlyph otfComponentGlyph = null;

            ushort componentFlags = 0;
            var components = new List<OtfCompositeGlyph>();
            short xMin = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
            short yMin = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
            short xMax = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
            short yMax = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);

            do
            {
                otfComponentGlyph = new OtfCompositeGlyph();
                components.Add(otfComponentGlyph);
                componentFlags = PdfNumberReader.ReadUShort(nodeInitialized, this.nodeInitialized);

                otfComponentGlyph.Flags = componentFlags;
                otfComponentGlyph.GlyphIndex = PdfNumberReader.ReadUShort(nodeInitialized, this.nodeInitialized);
                otfComponentGlyph.XScale = 1.0;
                otfComponentGlyph.YScale = 1.0;

                // Flag bit 1 selects two signed 16-bit arguments; otherwise two bytes are read as
                // signed values, so 0xF6 becomes -10.
                if ((componentFlags & 1) == 1)
                {
                    otfComponentGlyph.Argument1 = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
                    otfComponentGlyph.Argument2 = PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized);
                }
                else
                {
                    otfComponentGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(nodeInitialized);
                    otfComponentGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(nodeInitialized);
                }

                // Scale data is in F2Dot14 form. Bit 8 gives one value for both axes, bit 64 gives
                // separate X and Y values, and bit 128 (or flags exactly 4367) gives a full 2x2
                // matrix. With none of these set, both scales stay 1.0.
                if ((componentFlags & 8) == 8)
                {
                    otfComponentGlyph.XScale = (otfComponentGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.nodeInitialized));
                }
                else if ((componentFlags & 64) == 64)
                {
                    otfComponentGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.nodeInitialized);
                    otfComponentGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.nodeInitialized);
                }
                else if ((componentFlags & 128) == 128 || componentFlags == 4367)
                {
                    otfComponentGlyph.XScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.nodeInitialized);
                    otfComponentGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.nodeInitialized);
                    otfComponentGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.nodeInitialized);
                    otfComponentGlyph.YScale = PdfNumberReader.ReadF2Dot14(nodeInitialized, this.nodeInitialized);
                }
            }
            while ((componentFlags & 32) != 0);

            double scaleX = 1.0;
            double scale01 = 0.0;
            double scale10 = 0.0;
            double scaleY = 1.0;
            double offsetX = 0.0;
            double offsetY = 0.0;
            int glyphIndex;

            for (int i = 0; i < components.Count; i++)
            {
                OtfCompositeGlyph component = components[i];
                otfComponentGlyph = component;
                glyphIndex = otfComponentGlyph.GlyphIndex;
                scaleX = 1.0;
                scale01 = 0.0;
                scale10 = 0.0;
                scaleY = 1.0;
                offsetX = 0.0;
                offsetY = 0.0;

                // The arguments become the offset only when bit 2 is set; otherwise the offset
                // stays zero, except in the 2x2 branch below, which always takes the arguments as
                // offsets.
                if ((otfComponentGlyph.Flags & 2) == 2)
                {
                    offsetX = otfComponentGlyph.Argument1;
                    offsetY = otfComponentGlyph.Argument2;
                }

                if ((otfComponentGlyph.Flags & 8) == 8 || (otfComponentGlyph.Flags & 64) == 64)
                {
                    scaleX = otfComponentGlyph.XScale;
                    scaleY = otfComponentGlyph.YScale;
                }

                if ((otfComponentGlyph.Flags & 128) == 128 || otfComponentGlyph.Flags == 4367)
                {
                    offsetX = otfComponentGlyph.Argument1;
                    offsetY = otfComponentGlyph.Argument2;
                    scaleX = otfComponentGlyph.XScale;
                    scale01 = otfComponentGlyph.Scale01;
                    scale10 = otfComponentGlyph.Scale10;
                    scaleY = otfComponentGlyph.YScale;
                }

                var pdfMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, offsetX, offsetY);

                // A nested component inherits its parent's transform by multiplying its own matrix
                // with the matrix passed in.
                if (sessionLength != null)
                {
                    pdfMatrix.Multiply(sessionLength);
                }

                // Skips out-of-range indices and any glyph already on the current recursion path,
                // which stops a composite from including itself directly or through another
                // composite. Removing the index after the recursive call lets the same glyph still
                // appear in sibling components.
                if (glyphIndex >= 0 && glyphIndex < nextData.Length && !syncObjectSet.Contains(glyphIndex))
                {
                    syncObjectSet.Add(glyphIndex);
                    uint glyphOffset = nextData[glyphIndex];

                    if (nextData[glyphIndex + 1] > glyphOffset + 10u && glyphOffset < nodeInitialized.Length)
                    {
                        long position = nodeInitialized.Seek(nextData[glyphIndex], SeekOrigin.Begin);

                        // A positive contour count marks a simple glyph: the stream steps back 2
                        // bytes and CloseMenuItem runs on the path before ResolveServer decodes
                        // the glyph. Anything else is read as a composite from the current
                        // position.
                        if (PdfNumberReader.ReadShort(nodeInitialized, this.nodeInitialized) > 0)
                        {
                            long rewoundPosition = nodeInitialized.Seek(-2L, SeekOrigin.Current);
                            containerSet.CloseMenuItem();
                            ResolveServer(nodeInitialized, nextData, glyphIndex, childId, pdfMatrix, containerSet);
                        }
                        else
                        {
                            EditAspect(nodeInitialized, nextData, childId, pdfMatrix, containerSet, syncObjectSet);
                        }
                    }
                    syncObjectSet.Remove(glyphIndex);
                }
            }
        }

        /// <summary>
        /// nodeInitialized holds inclusive contour end indices, nextData the points and childId the
        /// flags, whose bit 1 marks an on-curve point. Contours are emitted in order, and j walks
        /// the shared point array across them. BuildPage and UpdateGroup run once, after the last
        /// contour, before the method returns true.
        /// </summary>
        private bool DeleteAddin(ushort[] nodeInitialized, PdfPoint[] nextData, byte[] childId, ExtensibleGraphicPath sessionLength)
        {
            double x;
            double y;
            double x1;
            double y1;
            double x2;
            double y2;
            int j = 0;
            int contourEnd;
            byte pointType;
            bool closeContour;

            for (int i = 0; i < nodeInitialized.Length; i = i + 1)
            {
                closeContour = true;
                contourEnd = nodeInitialized[i];
                x = nextData[j].X;
                y = nextData[j].Y;
                x2 = nextData[contourEnd].X;
                y2 = nextData[contourEnd].Y;
                x1 = x;
                y1 = y;
                pointType = (byte)(childId[j] & 3);

                if (pointType == 2)
                {
                    return false;
                }
                // A contour cannot start on an off-curve point. If the last point is on-curve, the
                // contour starts there and contourEnd drops by one so that point is not drawn
                // twice; otherwise it starts at the midpoint of the first and last points. j steps
                // back so the walk below revisits the first point as a control point.
                if (pointType == 0)
                {
                    if ((childId[contourEnd] & 3) == 1)
                    {
                        x = x2;
                        y = y2;
                        contourEnd--;
                    }
                    else
                    {
                        x = (x + x2) / 2;
                        y = (y + y2) / 2;
                        x2 = x;
                        y2 = y;
                    }
                    j--;
                }

                sessionLength.OrderForm(x, y);

                // Example with end index 2: off (0,0), off (10,0), on (10,10). The contour starts
                // at (10,10) with contourEnd 1. The walk emits HideTextFile((0,0),(5,0)) through
                // the implied midpoint, then HideTextFile((10,0),(10,10)) back to the start, and
                // skips the final ConnectDeployment.
                while (j < contourEnd)
                {
                    j++;
                    pointType = (byte)(childId[j] & 3);

                    if (pointType == 1)
                    {
                        sessionLength.ConnectDeployment(nextData[j].X, nextData[j].Y);
                    }
                    else
                    {
                        bool segmentEnded;
                        double x3;
                        double y3;
                        double x4;
                        double y4;

                        if (pointType != 0)
                        {
                            if (j + 1 > contourEnd || (childId[j + 1] & 3) != 2)
                            {
                                return false;
                            }
                            else
                            {
                                j += 2;
                                x3 = nextData[j - 2].X;
                                y3 = nextData[j - 2].Y;
                                x4 = nextData[j - 1].X;
                                y4 = nextData[j - 1].Y;

                                if (j <= contourEnd)
                                {
                                    double endX = nextData[j].X;
                                    double endY = nextData[j].Y;
                                    sessionLength.InsertWindow(x3, y3, x4, y4, endX, endY);
                                }
                                else
                                {
                                    sessionLength.InsertWindow(x3, y3, x4, y4, x, y);
                                    closeContour = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // In a run of off-curve points, each adjacent pair is joined through
                            // their midpoint; the run ends at the next on-curve point.
                            segmentEnded = false;
                            x1 = nextData[j].X;
                            y1 = nextData[j].Y;

                            while (j < contourEnd)
                            {
                                j++;
                                pointType = (byte)(childId[j] & 3);
                                x3 = nextData[j].X;
                                y3 = nextData[j].Y;

                                if (pointType == 1)
                                {
                                    sessionLength.HideTextFile(x1, y1, x3, y3);
                                    segmentEnded = true;
                                    break;
                                }
                                if (pointType != 0)
                                {
                                    return false;
                                }
                                else
                                {
                                    x4 = (x1 + x3) / 2;
                                    y4 = (y1 + y3) / 2;
                                    sessionLength.HideTextFile(x1, y1, x4, y4);
                                    x1 = x3;
                                    y1 = y3;
                                }
                            }

                            if (segmentEnded)
                            {
                                continue;
                            }
                            else
                            {
                                // The contour ran out during an off-curve run, so the last curve
                                // ends at the contour's start and the closing ConnectDeployment is
                                // skipped.
                                sessionLength.HideTextFile(x1, y1, x, y);
                                closeContour = false;
                                break;
                            }
                        }
                    }
                }

                if (closeContour)
                {
                    sessionLength.ConnectDeployment(x, y);
                }
                // j is reset from the stored end index because contourEnd may have been reduced
                // and the walk may have stopped early.
                j = nodeInitialized[i] + 1;
            }

            sessionLength.BuildPage();
            sessionLength.UpdateGroup();

            return true;
        }
    }
}

/*
 * Reads TrueType glyph outlines from a font stream and turns them into path commands. SplitPlugin
 * decodes a simple glyph at an offset taken from a table of glyph start offsets. It transforms the
 * glyph's points and hands them to ChangeBitmap, which walks each contour and issues start, line
 * and curve calls on an ExtensibleGraphicPath; the finished template is then added to the
 * GlyphDefinition. RebuildMethod decodes composite glyphs, builds a matrix per component and
 * descends into each component by its offset, sharing a set of glyph indices on the current call
 * path to stop cycles. All reads go through one 32-byte scratch buffer owned by the instance.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConnectionStack
    {
        /// <summary>
        /// Scratch buffer passed to every PdfNumberReader read. Since all methods share it, one
        /// instance must not decode on two threads at once.
        /// </summary>
        private byte[] activeNames;

        private TreeNodeOptions colorHeader;

        /// <summary>
        /// Keeps the TreeNodeOptions it was created for and allocates the shared read buffer once
        /// for the life of the instance.
        /// </summary>
        internal ConnectionStack(TreeNodeOptions activeNames)
        {
            colorHeader = activeNames;
            this.activeNames = new byte[32];
        }

        /// <summary>
        /// Decodes the simple glyph with index versionSet. colorHeader holds glyph start offsets:
        /// entries i and i+1 bound glyph i, so the array needs one more entry than there are
        /// glyphs. The points are transformed by previousKeywords when it is given, drawn into
        /// logInitialized, and the result is added to idCount; every early return or failure leaves
        /// idCount unchanged.
        /// </summary>
        private void SplitPlugin(Stream activeNames, uint[] colorHeader, int versionSet, GlyphDefinition idCount, PdfMatrix previousKeywords, ExtensibleGraphicPath logInitialized)
        {
            // The index must leave room for its end offset at versionSet + 1, so out-of-range
            // indices draw nothing.
            if (versionSet < 0 || versionSet >= colorHeader.Length - 1)
            {
                return;
            }
            uint num = colorHeader[versionSet];
            // Glyphs of 10 bytes or fewer hold at most the header (contour count plus four
            // bounding values) and are skipped, e.g. offsets 200 and 210.
            if (colorHeader[versionSet + 1] - num <= 10u)
            {
                return;
            }
            long num2 = activeNames.Seek(colorHeader[versionSet], SeekOrigin.Begin);
            // The first header field is the contour count. Zero, negative (the composite form) or
            // more than 128 contours are rejected.
            short num3 = PdfNumberReader.ReadShort(activeNames, this.activeNames);
            if (num3 <= 0 || num3 > 128)
            {
                return;
            }
            // The four bounding values are read only to move past the header.
            short num4 = PdfNumberReader.ReadShort(activeNames, this.activeNames);
            short num5 = PdfNumberReader.ReadShort(activeNames, this.activeNames);
            PdfNumberReader.ReadShort(activeNames, this.activeNames);
            PdfNumberReader.ReadShort(activeNames, this.activeNames);
            // Four extra points, appended after the outline points further down. Only the first
            // one's X is consulted afterwards.
            PdfPoint[] array = new PdfPoint[4]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };
            // End-point index of each contour, in order; the last one fixes the point count.
            ushort[] array2 = new ushort[num3];
            for (int index = 0; index < num3; index++)
            {
                array2[index] = PdfNumberReader.ReadUShort(activeNames, this.activeNames);
            }
            // Skips the instruction bytes, whose length precedes them.
            int num6 = PdfNumberReader.ReadUShort(activeNames, this.activeNames);
            activeNames.Seek(num6, SeekOrigin.Current);
            // The point count is the last end index plus one, e.g. end indices [3, 7] give 8
            // points.
            int num7 = array2[array2.Length - 1] + 1;
            // Every point needs at least one flag byte, so fewer remaining bytes than points means
            // the record is cut short.
            if (activeNames.Length - activeNames.Position < num7)
            {
                return;
            }
            // Both arrays get four spare slots for the extra points copied in after decoding.
            PdfPoint[] array3 = new PdfPoint[num7 + 4];
            byte[] array4 = new byte[num7 + 4];
            for (int index = 0; index < num7; index++)
            {
                byte b = (byte)PdfNumberReader.ReadByte(activeNames);
                array4[index] = b;
                array3[index] = new PdfPoint();
                // Bit 0x08 means the next byte is a repeat count. With a count of 2, the same flag
                // fills this slot and the next two, and the outer index++ then moves past them.
                // Repeats beyond the point count are read but dropped.
                if ((array4[index] & 8) == 8)
                {
                    for (byte b2 = (byte)PdfNumberReader.ReadByte(activeNames); b2 > 0; b2--)
                    {
                        index++;
                        if (index < num7)
                        {
                            array4[index] = b;
                            array3[index] = new PdfPoint();
                        }
                    }
                }
            }
            int delta = 0;
            int coordinate = 0;
            // X deltas follow all the flags. Flag 0x02 means a one-byte magnitude, positive with
            // 0x10 and negative without it. No 0x02 but 0x10 set means the same X as before (delta
            // 0). Neither bit means a signed 16-bit delta. Example: flag 0x12 with byte 5, then
            // flag 0x00 with short -3, give X values 5 and 2.
            for (int index = 0; index < num7; index++)
            {
                delta = 0;
                if ((array4[index] & 2) != 0)
                {
                    delta = PdfNumberReader.ReadByte(activeNames);
                    if ((array4[index] & 0x10) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((array4[index] & 0x10) == 0)
                {
                    delta = PdfNumberReader.ReadShort(activeNames, this.activeNames);
                }
                coordinate += delta;
                array3[index].X = coordinate;
                // -19 is ~0x12, so this clears bits 0x02 and 0x10 and keeps bit 0x01, which
                // ChangeBitmap reads through & 3 as the on-curve marker.
                array4[index] = (byte)(array4[index] & -19);
            }
            delta = 0;
            coordinate = 0;
            // Y deltas follow the X block and use bits 0x04 and 0x20 the way X uses 0x02 and 0x10.
            for (int index = 0; index < num7; index++)
            {
                delta = 0;
                if ((array4[index] & 4) != 0)
                {
                    delta = PdfNumberReader.ReadByte(activeNames);
                    if ((array4[index] & 0x20) == 0)
                    {
                        delta = -delta;
                    }
                }
                else if ((array4[index] & 0x20) == 0)
                {
                    delta = PdfNumberReader.ReadShort(activeNames, this.activeNames);
                }
                coordinate += delta;
                array3[index].Y = coordinate;
                // Applies the same ~0x12 mask again. The Y bits 0x04 and 0x20 stay set, and the &
                // 3 test in ChangeBitmap does not see them.
                array4[index] = (byte)(array4[index] & -19);
            }
            // The four extra points are placed after the outline and are shifted and transformed
            // with it. ChangeBitmap only visits indices up to the last contour end.
            Array.Copy(array, 0, array3, num7, 4);
            num7 += 4;
            // If the first extra point has a non-zero X, every point, the extra ones included, is
            // shifted left by that amount.
            if (array[0].X != 0.0)
            {
                double x = array[0].X;
                for (int index = 0; index < num7; index++)
                {
                    array3[index].X -= x;
                }
            }
            // The matrix is applied after the shift, so the shift is made in the glyph's own
            // units. A null matrix leaves the points as decoded.
            if (previousKeywords != null)
            {
                previousKeywords.TransformPoints(array3);
            }
            // An exception from ChangeBitmap or GenerateTemplate is swallowed, so a malformed
            // outline adds nothing to idCount instead of stopping the caller. A false return adds
            // nothing either.
            try
            {
                if (ChangeBitmap(array2, array3, array4, logInitialized))
                {
                    idCount.UncheckBookmark.Add(logInitialized.GenerateTemplate());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decodes a composite glyph whose record starts at the current stream position. It reads
        /// component entries until one lacks the 0x20 flag, then draws each component in order
        /// through SplitPlugin or, for nested composites, through itself. idCount is the transform
        /// inherited from the parent. logInitialized holds the glyph indices being expanded on this
        /// call path, and each index is removed again before the method returns. If the stream ends
        /// before the last component, nothing is drawn.
        /// </summary>
        private void RebuildMethod(Stream activeNames, uint[] colorHeader, GlyphDefinition versionSet, PdfMatrix idCount, ExtensibleGraphicPath previousKeywords, HashSet<int> logInitialized)
        {
            OtfCompositeGlyph otfCompositeGlyph = null;
            ushort num = 0;
            List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();
            // Four header shorts are consumed so that the loop starts at the first component.
            PdfNumberReader.ReadShort(activeNames, this.activeNames);
            short num2 = PdfNumberReader.ReadShort(activeNames, this.activeNames);
            short num3 = PdfNumberReader.ReadShort(activeNames, this.activeNames);
            PdfNumberReader.ReadShort(activeNames, this.activeNames);
            while (true)
            {
                if (activeNames.Position >= activeNames.Length)
                {
                    return;
                }
                otfCompositeGlyph = new OtfCompositeGlyph();
                list.Add(otfCompositeGlyph);
                num = PdfNumberReader.ReadUShort(activeNames, this.activeNames);
                otfCompositeGlyph.Flags = num;
                otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(activeNames, this.activeNames);
                otfCompositeGlyph.XScale = 1.0;
                otfCompositeGlyph.YScale = 1.0;
                // Flag 0x01 selects 16-bit arguments; otherwise the arguments are two signed
                // bytes, e.g. byte 0xFB becomes -5.
                if ((num & 1) == 1)
                {
                    otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(activeNames, this.activeNames);
                    otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(activeNames, this.activeNames);
                }
                else
                {
                    otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(activeNames);
                    otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(activeNames);
                }
                // Scales are F2Dot14 values. 0x08 gives one uniform scale, 0x40 separate X and Y
                // scales, and 0x80 a full 2x2 matrix; a flags word equal to 4367 is also read in
                // the 2x2 form. Without any of these bits the scales stay 1.0.
                if ((num & 8) == 8)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(activeNames, this.activeNames);
                    otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
                }
                else if ((num & 0x40) == 64)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(activeNames, this.activeNames);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(activeNames, this.activeNames);
                }
                else if ((num & 0x80) == 128 || num == 4367)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(activeNames, this.activeNames);
                    otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(activeNames, this.activeNames);
                    otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(activeNames, this.activeNames);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(activeNames, this.activeNames);
                }
                // Bit 0x20 means another component follows. Once it is clear the whole list is
                // known and drawing starts, with each component's matrix rebuilt from identity.
                if ((num & 0x20) == 0)
                {
                    double num4 = 1.0;
                    double num5 = 0.0;
                    double num6 = 0.0;
                    double num7 = 1.0;
                    double num8 = 0.0;
                    double num9 = 0.0;
                    int num10 = 0;

                    for (; num10 < list.Count; num10++)
                    {
                        otfCompositeGlyph = list[num10];
                        num4 = 1.0;
                        num5 = 0.0;
                        num6 = 0.0;
                        num7 = 1.0;
                        num8 = 0.0;
                        num9 = 0.0;
                        int num11 = otfCompositeGlyph.GlyphIndex;
                        // The arguments become the X and Y offsets only when bit 0x02 marks them
                        // as coordinates; otherwise the offset stays 0.
                        if ((otfCompositeGlyph.Flags & 2) == 2)
                        {
                            num8 = otfCompositeGlyph.Argument1;
                            num9 = otfCompositeGlyph.Argument2;
                        }
                        if ((otfCompositeGlyph.Flags & 8) == 8 || (otfCompositeGlyph.Flags & 0x40) == 64)
                        {
                            num4 = otfCompositeGlyph.XScale;
                            num7 = otfCompositeGlyph.YScale;
                        }
                        // The 2x2 case takes the offsets from the arguments even when bit 0x02 is
                        // clear.
                        if ((otfCompositeGlyph.Flags & 0x80) == 128 || otfCompositeGlyph.Flags == 4367)
                        {
                            num8 = otfCompositeGlyph.Argument1;
                            num9 = otfCompositeGlyph.Argument2;
                            num4 = otfCompositeGlyph.XScale;
                            num5 = otfCompositeGlyph.Scale01;
                            num6 = otfCompositeGlyph.Scale10;
                            num7 = otfCompositeGlyph.YScale;
                        }
                        // Constructor arguments are XScale, Scale01, Scale10, YScale, offset X,
                        // offset Y. For example, scale 0.5 with arguments (100, 0) gives (0.5, 0,
                        // 0, 0.5, 100, 0), and the parent transform is then multiplied in.
                        PdfMatrix pdfMatrix = new PdfMatrix(num4, num5, num6, num7, num8, num9);
                        if (idCount != null)
                        {
                            pdfMatrix.Multiply(idCount);
                        }
                        // Skips indices outside the offset table and any glyph already being
                        // expanded further up this call path, so a component that refers back to
                        // an ancestor cannot recurse forever. The index is removed afterwards, so
                        // sibling components may reuse the same glyph.
                        if (num11 >= 0 && num11 < colorHeader.Length - 1 && !logInitialized.Contains(num11))
                        {
                            bool flag = logInitialized.Add(num11);
                            uint num12 = colorHeader[num11];
                            // The component needs more than the 10-byte header and a start offset
                            // inside the stream.
                            if (colorHeader[num11 + 1] > num12 + 10 && num12 < activeNames.Length)
                            {
                                long num13 = activeNames.Seek(colorHeader[num11], SeekOrigin.Begin);
                                // A positive contour count marks a simple glyph. The stream steps
                                // back over the count and the path gets EditCommand first.
                                // SplitPlugin then adds one template per simple component to
                                // versionSet.
                                if (PdfNumberReader.ReadShort(activeNames, this.activeNames) > 0)
                                {
                                    long num14 = activeNames.Seek(-2L, SeekOrigin.Current);
                                    previousKeywords.EditCommand();
                                    SplitPlugin(activeNames, colorHeader, num11, versionSet, pdfMatrix, previousKeywords);
                                }
                                else
                                {
                                    // A nested composite. The stream is two bytes past the glyph
                                    // start, so the nested call's four header reads end at its
                                    // first component.
                                    RebuildMethod(activeNames, colorHeader, versionSet, pdfMatrix, previousKeywords, logInitialized);
                                }
                            }
                            bool flag2 = logInitialized.Remove(num11);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Walks the contours, where activeNames holds each contour's last point index, and issues
        /// path calls on idCount. CloseContext gets a start point, ToggleAssembly an on-curve
        /// point, DetachDeployment one control point and an end point, and SortBuilder two control
        /// points and an end point. versionSet &amp; 3 classifies each point: 1 is on-curve, 0 is
        /// off-curve and 2 is a paired control point. On a sequence it cannot draw, the method
        /// returns false with the path partly built. After all contours, DetachVector and
        /// QuoteDirectory finish the path.
        /// </summary>
        private bool ChangeBitmap(ushort[] activeNames, PdfPoint[] colorHeader, byte[] versionSet, ExtensibleGraphicPath idCount)
        {
            double x;
            double y;
            double num;
            double num2;
            double num3;
            double num4;
            int pointIndex = 0;
            for (int contour = 0; contour < activeNames.Length; contour++)
            {
                bool flag = true;
                int contourEnd = activeNames[contour];
                x = colorHeader[pointIndex].X;
                y = colorHeader[pointIndex].Y;
                num = colorHeader[contourEnd].X;
                num2 = colorHeader[contourEnd].Y;
                num3 = x;
                num4 = y;
                // A contour may not open with a type-2 point.
                byte b = (byte)(versionSet[pointIndex] & 3);
                if (b == 2)
                {
                    return false;
                }
                // An off-curve first point needs an on-curve start. The last point is used if it
                // is on-curve, and the walk then stops one point earlier. Otherwise the midpoint
                // of the first and last points is used, e.g. (0,0) and (10,0) give (5,0).
                // pointIndex is decremented so the loop below revisits the first point as a
                // control.
                if (b == 0)
                {
                    if ((versionSet[contourEnd] & 3) == 1)
                    {
                        x = num;
                        y = num2;
                        contourEnd--;
                    }
                    else
                    {
                        x = (x + num) / 2.0;
                        y = (y + num2) / 2.0;
                        num = x;
                        num2 = y;
                    }
                    pointIndex--;
                }
                idCount.CloseContext(x, y);
                while (pointIndex < contourEnd)
                {
                    pointIndex++;
                    b = (byte)(versionSet[pointIndex] & 3);
                    if (b == 1)
                    {
                        idCount.ToggleAssembly(colorHeader[pointIndex].X, colorHeader[pointIndex].Y);
                        continue;
                    }
                    // A run of off-curve points. Each pair with no on-curve point between them
                    // gets an implied on-curve midpoint, e.g. controls (0,0) and (10,0) emit a
                    // curve ending at (5,0). The run ends at an on-curve point, or at the
                    // contour's end by curving back to the start, which also replaces the closing
                    // line.
                    if (b == 0)
                    {
                        bool flag2 = false;
                        num3 = colorHeader[pointIndex].X;
                        num4 = colorHeader[pointIndex].Y;
                        while (pointIndex < contourEnd)
                        {
                            pointIndex++;
                            b = (byte)(versionSet[pointIndex] & 3);
                            double x2 = colorHeader[pointIndex].X;
                            double y2 = colorHeader[pointIndex].Y;
                            if (b == 1)
                            {
                                idCount.DetachDeployment(num3, num4, x2, y2);
                                flag2 = true;
                                break;
                            }
                            if (b != 0)
                            {
                                return false;
                            }
                            double x3 = (num3 + x2) / 2.0;
                            double y3 = (num4 + y2) / 2.0;
                            idCount.DetachDeployment(num3, num4, x3, y3);
                            num3 = x2;
                            num4 = y2;
                        }
                        if (flag2)
                        {
                            continue;
                        }
                        idCount.DetachDeployment(num3, num4, x, y);
                        flag = false;
                        break;
                    }
                    // Any other point must be followed by a second type-2 point. The point after
                    // those two ends the cubic segment, or the start point does if the contour has
                    // ended.
                    if (pointIndex + 1 > contourEnd || (versionSet[pointIndex + 1] & 3) != 2)
                    {
                        return false;
                    }
                    pointIndex += 2;
                    double x4 = colorHeader[pointIndex - 2].X;
                    double y4 = colorHeader[pointIndex - 2].Y;
                    double x5 = colorHeader[pointIndex - 1].X;
                    double y5 = colorHeader[pointIndex - 1].Y;
                    if (pointIndex <= contourEnd)
                    {
                        double x6 = colorHeader[pointIndex].X;
                        double y6 = colorHeader[pointIndex].Y;
                        idCount.SortBuilder(x4, y4, x5, y5, x6, y6);
                    }
                    else
                    {
                        idCount.SortBuilder(x4, y4, x5, y5, x, y);
                        flag = false;
                        break;
                    }
                }
                // Closes the contour with a straight line unless a final curve already returned to
                // the start.
                if (flag)
                {
                    idCount.ToggleAssembly(x, y);
                }
                // Resets from the stored end index, because contourEnd may have been shortened and
                // pointIndex may have moved past it.
                pointIndex = activeNames[contour] + 1;
            }
            idCount.DetachVector();
            idCount.QuoteDirectory();
            return true;
        }
    }
}

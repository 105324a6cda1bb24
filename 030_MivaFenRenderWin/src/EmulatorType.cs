/*
 * Builds glyph outlines from glyph data laid out as in the TrueType glyf table, using an offset
 * table indexed by glyph number. NavigateDomain decodes a simple glyph's contour end indices,
 * flags and delta-coded coordinates, transforms the points and passes them to QuoteNode, which
 * replays each contour onto an ExtensibleGraphicPath. DisconnectMethod reads a composite glyph's
 * component records, builds a matrix for each, and sends each component either to NavigateDomain
 * or back into itself. All number reads go through one 32-byte scratch buffer held by the
 * instance, and the instance also tracks which composites are being expanded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    internal class EmulatorType
    {
        /// <summary>
        /// Scratch buffer passed to every PdfNumberReader call; inside the methods the Stream
        /// parameter shares this name, so this.previousWindow is always this buffer.
        /// </summary>
        private byte[] previousWindow;

        private PageSite childManager;

        /// <summary>
        /// Glyph indices of composites currently being expanded on the recursion path, used to stop
        /// a composite from expanding itself again.
        /// </summary>
        private readonly HashSet<int> activeComposites = new HashSet<int>();

        internal EmulatorType(PageSite previousWindow)
        {
            this.childManager = previousWindow;
            this.previousWindow = new byte[32];
        }

        /// <summary>
        /// Decodes the simple glyph at index firstId from the stream, offset by the table
        /// childManager, and passes its points to QuoteNode. If the outline converts, the
        /// EditAssistant result of versionEnabled is added to categoryToken.AllocateConnection.
        /// </summary>
        private void NavigateDomain(Stream previousWindow, uint[] childManager, int firstId, GlyphDefinition categoryToken, PdfMatrix activeFont, ExtensibleGraphicPath versionEnabled)
        {
            // The glyph's length is the next offset minus this one, so both entries must exist.
            if (firstId < 0 || firstId + 1 >= childManager.Length)
            {
                return;
            }
            uint num = childManager[firstId];
            // The header read below is one short plus four shorts, which is 10 bytes. A glyph of
            // 10 bytes or fewer has no outline data, so it is skipped.
            if (childManager[firstId + 1] - num <= 10u)
            {
                return;
            }
            // Offsets are absolute positions in the stream.
            long position = previousWindow.Seek(childManager[firstId], SeekOrigin.Begin);
            short num2 = PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            // Only contour counts from 1 to 128 are decoded here; zero or a negative count ends
            // the method with nothing added.
            if (num2 <= 0 || num2 > 128)
            {
                return;
            }
            // These four shorts are read and discarded (the bounding box in the glyf layout).
            PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            PdfPoint[] array = new PdfPoint[]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };
            int i = 0;
            ushort[] array2 = new ushort[(int)num2];
            for (i = 0; i < (int)num2; i++)
            {
                array2[i] = PdfNumberReader.ReadUShort(previousWindow, this.previousWindow);
            }
            // Skips the instruction bytes by their stored length.
            int num3 = (int)PdfNumberReader.ReadUShort(previousWindow, this.previousWindow);
            previousWindow.Seek((long)num3, SeekOrigin.Current);
            // The point count is the last contour end index plus one; for example, end indices [3,
            // 7] give 8 points.
            int num4 = (int)array2[array2.Length - 1] + 1;
            // Each point takes at least one flag byte, so fewer remaining bytes than points means
            // the data is cut short.
            if (previousWindow.Length - previousWindow.Position < (long)num4)
            {
                return;
            }
            // Four extra slots hold the points appended after decoding; the extra flag bytes stay
            // 0.
            PdfPoint[] array3 = new PdfPoint[num4 + 4];
            byte[] array4 = new byte[num4 + 4];
            i = 0;
            // With flag bit 8 set, the next byte is a repeat count. For example, flag 0x09
            // followed by 2 fills three entries. The i < num4 check stops a repeat count from
            // writing past the point count.
            while (i < num4)
            {
                byte b = (byte)PdfNumberReader.ReadByte(previousWindow);
                array4[i] = b;
                array3[i] = new PdfPoint();
                if ((array4[i] & 8) == 8)
                {
                    for (byte b2 = (byte)PdfNumberReader.ReadByte(previousWindow); b2 > 0; b2 -= 1)
                    {
                        i++;
                        if (i < num4)
                        {
                            array4[i] = b;
                            array3[i] = new PdfPoint();
                        }
                    }
                }
                i++;
            }
            int num5 = 0;
            int num6 = 0;
            i = 0;
            // For each point, X is a delta from the previous X. With bit 2 set, one byte is read
            // and bit 16 gives its sign: byte 5 gives +5 with bit 16 and −5 without it. With bit 2
            // clear, bit 16 set means a delta of 0; otherwise a signed short is read.
            while (i < num4)
            {
                num5 = 0;
                if ((array4[i] & 2) != 0)
                {
                    num5 = PdfNumberReader.ReadByte(previousWindow);
                    if ((array4[i] & 16) == 0)
                    {
                        num5 = -num5;
                    }
                }
                else if ((array4[i] & 16) == 0)
                {
                    num5 = (int)PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
                }
                num6 += num5;
                array3[i].X = (double)num6;
                // Clearing bits 0x02 and 0x10 leaves only the on-curve bit in the low two bits, so
                // QuoteNode sees 0 or 1 for these points.
                array4[i] = (byte)(array4[i] & ~0x12);
                i++;
            }
            num5 = 0;
            num6 = 0;
            i = 0;
            // Y uses the same scheme with bit 4 for a one-byte delta and bit 32 for its sign or
            // for a repeated value.
            while (i < num4)
            {
                num5 = 0;
                if ((array4[i] & 4) != 0)
                {
                    num5 = PdfNumberReader.ReadByte(previousWindow);
                    if ((array4[i] & 32) == 0)
                    {
                        num5 = -num5;
                    }
                }
                else if ((array4[i] & 32) == 0)
                {
                    num5 = (int)PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
                }
                num6 += num5;
                array3[i].Y = (double)num6;
                array4[i] = (byte)(array4[i] & ~0x12);
                i++;
            }
            // The four points from array are appended after the outline points, so the shift and
            // transform below apply to them too.
            Array.Copy(array, 0, array3, num4, 4);
            num4 += 4;
            // If the first appended point has a nonzero X, every point is moved left by that
            // amount.
            if (array[0].X != 0.0)
            {
                double x = array[0].X;
                i = 0;
                while (i < num4)
                {
                    array3[i].X -= x;
                    i++;
                }
            }
            if (activeFont != null)
            {
                // The transform is applied after the shift, so the shift is in glyph units.
                activeFont.TransformPoints(array3);
            }
            try
            {
                // Only a successful conversion adds the path's result. Any exception here is
                // caught and discarded, and the glyph adds nothing.
                if (QuoteNode(array2, array3, array4, versionEnabled))
                {
                    categoryToken.AllocateConnection.Add(versionEnabled.EditAssistant());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expands a composite glyph. The stream must be positioned just past the glyph's contour
        /// count. categoryToken is the transform inherited from the parent, or null at the top.
        /// </summary>
        private void DisconnectMethod(Stream previousWindow, uint[] childManager, GlyphDefinition firstId, PdfMatrix categoryToken, ExtensibleGraphicPath activeFont)
        {
            try
            {
                // This stops deep composite nesting before the stack runs out; the glyph is then
                // silently skipped.
                RuntimeHelpers.EnsureSufficientExecutionStack();
            }
            catch (InsufficientExecutionStackException)
            {
                return;
            }
            OtfCompositeGlyph otfCompositeGlyph = null;
            ushort num = 0;
            List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();
            // Skips the four header shorts that follow the contour count.
            PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
            // All component records are read before any component is drawn, because drawing a
            // component seeks the stream elsewhere. Bit 32 of each record's flags means another
            // record follows.
            do
            {
                otfCompositeGlyph = new OtfCompositeGlyph();
                list.Add(otfCompositeGlyph);
                num = PdfNumberReader.ReadUShort(previousWindow, this.previousWindow);
                otfCompositeGlyph.Flags = num;
                otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(previousWindow, this.previousWindow);
                otfCompositeGlyph.XScale = 1.0;
                otfCompositeGlyph.YScale = 1.0;
                // Flag bit 1 selects 16-bit arguments; otherwise each argument is a signed byte.
                if ((num & 1) == 1)
                {
                    otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
                    otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
                }
                else
                {
                    otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(previousWindow);
                    otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(previousWindow);
                }
                // The scale layout depends on the flags. Bit 8 means one F2Dot14 scale used for
                // both axes. Bit 64 means separate X and Y scales. Bit 128 means a 2×2 matrix.
                if ((num & 8) == 8)
                {
                    otfCompositeGlyph.XScale = (otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(previousWindow, this.previousWindow));
                }
                else if ((num & 64) == 64)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(previousWindow, this.previousWindow);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(previousWindow, this.previousWindow);
                }
                else if ((num & 128) == 128 || num == 4367)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(previousWindow, this.previousWindow);
                    otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(previousWindow, this.previousWindow);
                    otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(previousWindow, this.previousWindow);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(previousWindow, this.previousWindow);
                }
            }
            while ((num & 32) != 0);
            double xScale = 1.0;
            double scale = 0.0;
            double scale2 = 0.0;
            double yScale = 1.0;
            double offsetX = 0.0;
            double offsetY = 0.0;
            for (int i = 0; i < list.Count; i++)
            {
                otfCompositeGlyph = list[i];
                int glyphIndex = otfCompositeGlyph.GlyphIndex;
                // Each component starts again from the identity matrix with no offset.
                xScale = 1.0; scale = 0.0; scale2 = 0.0; yScale = 1.0; offsetX = 0.0; offsetY = 0.0;
                // The arguments become the offset only when flag bit 2 is set; otherwise the
                // offset stays 0.
                if ((otfCompositeGlyph.Flags & 2) == 2)
                {
                    offsetX = (double)otfCompositeGlyph.Argument1;
                    offsetY = (double)otfCompositeGlyph.Argument2;
                }
                if ((otfCompositeGlyph.Flags & 8) == 8 || (otfCompositeGlyph.Flags & 64) == 64)
                {
                    xScale = otfCompositeGlyph.XScale;
                    yScale = otfCompositeGlyph.YScale;
                }
                // In this branch the arguments become the offset even when flag bit 2 is clear.
                if ((otfCompositeGlyph.Flags & 128) == 128 || otfCompositeGlyph.Flags == 4367)
                {
                    offsetX = (double)otfCompositeGlyph.Argument1;
                    offsetY = (double)otfCompositeGlyph.Argument2;
                    xScale = otfCompositeGlyph.XScale;
                    scale = otfCompositeGlyph.Scale01;
                    scale2 = otfCompositeGlyph.Scale10;
                    yScale = otfCompositeGlyph.YScale;
                }
                // The component's own matrix is combined with the parent transform, so nested
                // components build up every level's scale and offset.
                PdfMatrix pdfMatrix = new PdfMatrix(xScale, scale, scale2, yScale, offsetX, offsetY);
                if (categoryToken != null)
                {
                    pdfMatrix.Multiply(categoryToken);
                }
                if (glyphIndex >= 0 && glyphIndex + 1 < childManager.Length)
                {
                    uint num2 = childManager[glyphIndex];
                    // The component must have more than the 10-byte header and must start inside
                    // the stream.
                    if (childManager[glyphIndex + 1] > num2 + 10u && (ulong)num2 < (ulong)previousWindow.Length)
                    {
                        long position = previousWindow.Seek(childManager[glyphIndex], SeekOrigin.Begin);
                        short num3 = PdfNumberReader.ReadShort(previousWindow, this.previousWindow);
                        if (num3 > 0)
                        {
                            // Moves back to the start of the contour count before calling
                            // AddRegistry and decoding the component as a simple glyph.
                            long position2 = previousWindow.Seek(-2L, SeekOrigin.Current);
                            activeFont.AddRegistry();
                            NavigateDomain(previousWindow, childManager, glyphIndex, firstId, pdfMatrix, activeFont);
                        }
                        else if (this.activeComposites.Add(glyphIndex))
                        {
                            try
                            {
                                DisconnectMethod(previousWindow, childManager, firstId, pdfMatrix, activeFont);
                            }
                            finally
                            {
                                // Removing the index afterward lets the same glyph appear again as
                                // a later sibling component.
                                this.activeComposites.Remove(glyphIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replays each contour of the decoded points onto categoryToken. previousWindow holds the
        /// contour end indices, childManager the points and firstId the flags, whose low two bits
        /// mark the point type. Returns false on a point-type order it cannot handle; otherwise it
        /// calls QuoteVector and OpenTextFile and returns true.
        /// </summary>
        private bool QuoteNode(ushort[] previousWindow, PdfPoint[] childManager, byte[] firstId, ExtensibleGraphicPath categoryToken)
        {
            // Index of the current contour's first point.
            int num = 0;
            for (int i = 0; i < previousWindow.Length; i++)
            {
                bool closeContour = true;
                int num8 = (int)previousWindow[i];
                double num2 = childManager[num].X;
                double num3 = childManager[num].Y;
                double num4 = childManager[num8].X;
                double num5 = childManager[num8].Y;
                double num6 = num2;
                double num7 = num3;
                // The start type decides where the contour begins.
                byte b = (byte)(firstId[num] & 3);
                if (b == 2)
                {
                    return false;
                }
                // If the first point is off-curve and the last is on-curve, the contour starts at
                // the last point, which is then dropped from the end. Otherwise it starts at the
                // midpoint of the first and last points, for example (0,0) and (10,0) giving
                // (5,0).
                if (b == 0)
                {
                    if ((firstId[num8] & 3) == 1)
                    {
                        num2 = num4;
                        num3 = num5;
                        num8--;
                    }
                    else
                    {
                        num2 = (num2 + num4) / 2.0;
                        num3 = (num3 + num5) / 2.0;
                        num4 = num2;
                        num5 = num3;
                    }
                    // Steps back one place so that the loop's first increment lands on the
                    // contour's first point again.
                    num--;
                }
                categoryToken.ClearMenuItem(num2, num3);
                while (num < num8)
                {
                    num++;
                    b = (byte)(firstId[num] & 3);
                    // Each on-curve point is passed to ResolvePartition.
                    if (b == 1)
                    {
                        categoryToken.ResolvePartition(childManager[num].X, childManager[num].Y);
                    }
                    else
                    {
                        // A run of off-curve points is passed as pairs to SortOptions. Between two
                        // off-curve points, their midpoint is used as the end point. For example,
                        // A(0,0) and B(10,10) followed by on-curve C(20,0) give SortOptions(A,
                        // (5,5)) and then SortOptions(B, C).
                        if (b == 0)
                        {
                            bool flag = false;
                            num6 = childManager[num].X;
                            num7 = childManager[num].Y;
                            while (num < num8)
                            {
                                num++;
                                b = (byte)(firstId[num] & 3);
                                double x = childManager[num].X;
                                double y = childManager[num].Y;
                                if (b == 1)
                                {
                                    categoryToken.SortOptions(num6, num7, x, y);
                                    flag = true;
                                    break;
                                }
                                if (b != 0)
                                {
                                    return false;
                                }
                                double x2 = (num6 + x) / 2.0;
                                double y2 = (num7 + y) / 2.0;
                                categoryToken.SortOptions(num6, num7, x2, y2);
                                num6 = x;
                                num7 = y;
                            }
                            // If the run reaches the contour's end with no on-curve point, it
                            // closes on the start point and skips the final ResolvePartition call.
                            if (!flag)
                            {
                                categoryToken.SortOptions(num6, num7, num2, num3);
                                closeContour = false;
                                break;
                            }
                            continue;
                        }
                        else
                        {
                            // Point type 2 or 3 must be followed by a type-2 point. The two points
                            // are passed to QuoteOptions with the next point, or with the start
                            // point when the contour ends first.
                            if (num + 1 > num8 || (firstId[num + 1] & 3) != 2)
                            {
                                return false;
                            }
                            num += 2;
                            double x3 = childManager[num - 2].X;
                            double y3 = childManager[num - 2].Y;
                            double x4 = childManager[num - 1].X;
                            double y4 = childManager[num - 1].Y;
                            if (num <= num8)
                            {
                                double x5 = childManager[num].X;
                                double y5 = childManager[num].Y;
                                categoryToken.QuoteOptions(x3, y3, x4, y4, x5, y5);
                            }
                            else
                            {
                                categoryToken.QuoteOptions(x3, y3, x4, y4, num2, num3);
                                closeContour = false;
                                break;
                            }
                        }
                    }
                }
                if (closeContour)
                {
                    categoryToken.ResolvePartition(num2, num3);
                }
                // The next contour starts after the stored end index rather than num8, because
                // num8 may have been reduced by one above.
                num = previousWindow[i] + 1;
            }
            categoryToken.QuoteVector();
            categoryToken.OpenTextFile();
            return true;
        }
    }
}

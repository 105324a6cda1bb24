/*
 * Turns TrueType glyph outline records read from a stream into calls on an ExtensibleGraphicPath.
 * The offsets array holds each glyph's start position, and the next entry marks its end.
 * OpenXmlFile decodes a simple glyph into points and flags, and QuoteForm traces those into
 * segments. UpdateReference decodes a composite glyph, builds a transform per component, and calls
 * back into OpenXmlFile or into itself. All reads share one 32-byte scratch buffer, and
 * compositeStack tracks the composites currently being expanded.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Collections.Generic;

#region Mivoza
using MivaFen.Services;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Rendering.Core;
#endregion

#pragma warning disable 1591

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ProjectContext
    {
        /// <summary>
        /// Scratch buffer reused by every multi-byte read in this class, so concurrent parsing with
        /// one instance would share it.
        /// </summary>
        private byte[] dataAvailable;
        private ResourceManager wrapperEnabled;
        /// <summary>
        /// Glyph indices of composites on the current recursion path; a component that points back
        /// to one of them is skipped instead of recursing forever.
        /// </summary>
        private HashSet<int> compositeStack = new HashSet<int>();

        internal ProjectContext(ResourceManager dataAvailable)
        {
            this.wrapperEnabled = dataAvailable;
            this.dataAvailable = new byte[32];
        }

        private void OpenXmlFile(Stream dataAvailable, uint[] wrapperEnabled, int timerList, GlyphDefinition syncObjectCollection, PdfMatrix variableCollection, ExtensibleGraphicPath queryID)
        {
            // An index outside the offsets array yields no outline and no error.
            if (timerList < 0 || timerList >= wrapperEnabled.Length)
            {
                return;
            }

            uint num = wrapperEnabled[timerList];
            // The record size is the next offset minus this one. Ten bytes or fewer is only the
            // fixed header (contour count plus four bounding-box shorts), so there is no outline
            // to read.
            if (wrapperEnabled[timerList + 1] - num <= 10u)
            {
                return;
            }
            dataAvailable.Seek((long)wrapperEnabled[timerList], SeekOrigin.Begin);
            short num2 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            // Only 1 to 128 contours are accepted. Zero, negative (composite) and larger counts
            // return without adding anything.
            if (num2 <= 0 || num2 > 128)
            {
                return;
            }

            // The four shorts after the contour count complete the fixed ten-byte header.
            short filterID = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            short num3 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            short num4 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            // Four zero points that are appended after the outline points further down, so they
            // pass through the transform with the glyph.
            PdfPoint[] array = new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};

            int num5 = 0;
            // Last point index of each contour, in order; the final entry plus one is the glyph's
            // point count.
            ushort[] array2 = new ushort[(int)num2];

            for (num5 = 0; num5 < (int)num2; num5++)
            {
                array2[num5] = PdfNumberReader.ReadUShort(dataAvailable, this.dataAvailable);
            }

            // The instruction byte count is read and that many bytes are skipped, which leaves the
            // stream at the flag array.
            int num6 = (int)PdfNumberReader.ReadUShort(dataAvailable, this.dataAvailable);
            dataAvailable.Seek((long)num6, SeekOrigin.Current);
            // For example, end indices [3, 9] give 10 points. The check below only requires one
            // byte per point to remain, which is a lower bound on the flag and coordinate data.
            int num7 = (int)(array2[array2.Length - 1] + 1);
            if (dataAvailable.Length - dataAvailable.Position < (long)num7)
            {
                return;
            }

            // The four extra slots hold the appended zero points, and the flag array gets the same
            // size.
            PdfPoint[] array3 = new PdfPoint[num7 + 4];
            byte[] array4 = new byte[num7 + 4];
            num5 = 0;
            while (num5 < num7)
            {
                byte b = (byte)PdfNumberReader.ReadByte(dataAvailable);
                array4[num5] = b;
                array3[num5] = new PdfPoint();
                // Flag bit 8 means the next byte is a repeat count, and the same flag is copied
                // into that many following points. For example, flag 0x09 with count 2 fills three
                // entries. Copies past the point count are dropped, but the count byte is still
                // consumed.
                if ((array4[num5] & 8) == 8)
                {
                    byte b2 = (byte)PdfNumberReader.ReadByte(dataAvailable);

                    while (b2 > 0)
                    {
                        num5++;
                        if (num5 < num7)
                        {
                            array4[num5] = b;
                            array3[num5] = new PdfPoint();
                        }

                        b2 -= 1;
                    }
                }
                num5++;
            }

            int num8 = 0;
            int num9 = 0;

            num5 = 0;

            while (num5 < num7)
            {
                num8 = 0;
                // Bit 2 means a one-byte magnitude whose sign comes from bit 16 (set means
                // positive). Without bit 2, bit 16 set keeps the previous X; otherwise a signed
                // short follows. Example: flag 0x12 with byte 5 and then flag 0x02 with byte 3
                // give X values 5 and 2.
                if ((array4[num5] & 2) != 0)
                {
                    num8 = PdfNumberReader.ReadByte(dataAvailable);
                    if ((array4[num5] & 16) == 0)
                    {
                        num8 = -num8;
                    }
                }
                else if ((array4[num5] & 16) == 0)
                {
                    num8 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
                }
                // Deltas accumulate, so each X is relative to the previous point and the first one
                // is relative to zero.
                num9 += num8;
                array3[num5].X = (double)num9;
                // Mask 237 clears bits 2 and 16, which leaves only the on-curve bit in the low two
                // bits that QuoteForm reads.
                array4[num5] = (byte)(array4[num5] & 237);
                num5++;
            }

            num8 = 0;
            num9 = 0;
            num5 = 0;
            while (num5 < num7)
            {
                num8 = 0;
                // Y uses the same scheme, with bit 4 for a one-byte value and bit 32 for its sign
                // or for keeping the previous Y.
                if ((array4[num5] & 4) != 0)
                {
                    num8 = PdfNumberReader.ReadByte(dataAvailable);
                    if ((array4[num5] & 32) == 0)
                    {
                        num8 = -num8;
                    }
                }
                else if ((array4[num5] & 32) == 0)
                {
                    num8 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
                }
                num9 += num8;
                array3[num5].Y = (double)num9;
                array4[num5] = (byte)(array4[num5] & 237);
                num5++;
            }

            // The point count grows by four so that the transform below also covers the appended
            // points.
            Array.Copy(array, 0, array3, num7, 4);
            num7 += 4;
            if (array[0].X != 0.0)
            {
                double num10 = array[0].X;
                num5 = 0;
                while (num5 < num7)
                {
                    array3[num5].X = array3[num5].X - num10;
                    num5++;
                }
            }
            // A null matrix leaves the points in font units.
            if (variableCollection != null)
            {
                variableCollection.TransformPoints(array3);
            }

            // Any exception while tracing is swallowed, so a malformed glyph simply adds nothing.
            // A false result also adds nothing.
            try
            {
                if (this.QuoteForm(array2, array3, array4, queryID))
                {
                    syncObjectCollection.InsertForm.Add(queryID.LoadWindow());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects the stream to sit just past the contour count, as the recursive call below
        /// leaves it. It reads the remaining four header shorts before the component records.
        /// </summary>
        private void UpdateReference(Stream dataAvailable, uint[] wrapperEnabled, GlyphDefinition timerList, PdfMatrix syncObjectCollection, ExtensibleGraphicPath variableCollection)
        {
            OtfCompositeGlyph otfCompositeGlyph = null;
            ushort flags = 0;
            List<OtfCompositeGlyph> list = new List<OtfCompositeGlyph>();
            short num = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            short num2 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            short num3 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
            
            // Every component record is read before any component is drawn; the loop continues
            // while flag bit 32 says another component follows.
            do
            {
                otfCompositeGlyph = new OtfCompositeGlyph();
                list.Add(otfCompositeGlyph);
                ushort value = PdfNumberReader.ReadUShort(dataAvailable, this.dataAvailable);
                flags = value;
                otfCompositeGlyph.Flags = flags;
                otfCompositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(dataAvailable, this.dataAvailable);
                otfCompositeGlyph.XScale = 1.0;
                otfCompositeGlyph.YScale = 1.0;

                // Bit 1 selects two signed shorts for the arguments; otherwise the arguments are
                // two signed bytes.
                if ((flags & 1) == 1)
                {
                    otfCompositeGlyph.Argument1 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
                    otfCompositeGlyph.Argument2 = PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable);
                }
                else
                {
                    otfCompositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(dataAvailable);
                    otfCompositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(dataAvailable);
                }
                // Bit 8 gives one F2Dot14 value used for both axes, bit 64 gives separate X and Y
                // values, and bit 128 (or flags exactly 4367) gives a full 2x2 matrix. Only the
                // first matching case is read.
                if ((flags & 8) == 8)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(dataAvailable, this.dataAvailable);
                    otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
                }
                else if ((flags & 64) == 64)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(dataAvailable, this.dataAvailable);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(dataAvailable, this.dataAvailable);
                }
                else if ((flags & 128) == 128 || flags == 4367)
                {
                    otfCompositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(dataAvailable, this.dataAvailable);
                    otfCompositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(dataAvailable, this.dataAvailable);
                    otfCompositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(dataAvailable, this.dataAvailable);
                    otfCompositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(dataAvailable, this.dataAvailable);
                }
            }
            while ((flags & 32) != 0);
            // The matrix values are reset for each component, so a component without its own
            // offset or scale uses the identity.
            double xx = 1.0;
            double xy = 0.0;
            double yx = 0.0;
            double yy = 1.0;
            double dx = 0.0;
            double dy = 0.0;
            for (int i = 0; i < list.Count; i++)
            {
                otfCompositeGlyph = list[i];
                int glyphIndex = otfCompositeGlyph.GlyphIndex;
                xx = 1.0; xy = 0.0; yx = 0.0; yy = 1.0; dx = 0.0; dy = 0.0;

                // Bit 2 makes the two arguments an X,Y offset.
                if ((otfCompositeGlyph.Flags & 2) == 2)
                {
                    dx = (double)otfCompositeGlyph.Argument1;
                    dy = (double)otfCompositeGlyph.Argument2;
                }
                if ((otfCompositeGlyph.Flags & 8) == 8 || (otfCompositeGlyph.Flags & 64) == 64)
                {
                    xx = otfCompositeGlyph.XScale;
                    yy = otfCompositeGlyph.YScale;
                }
                // A 2x2 component always takes its arguments as offsets, even when bit 2 is not
                // set.
                if ((otfCompositeGlyph.Flags & 128) == 128 || otfCompositeGlyph.Flags == 4367)
                {
                    dx = (double)otfCompositeGlyph.Argument1;
                    dy = (double)otfCompositeGlyph.Argument2;
                    xx = otfCompositeGlyph.XScale;
                    xy = otfCompositeGlyph.Scale01;
                    yx = otfCompositeGlyph.Scale10;
                    yy = otfCompositeGlyph.YScale;
                }

                // The parent's matrix is multiplied in, so the transforms of nested composites
                // compose down the recursion.
                PdfMatrix pdfMatrix = new PdfMatrix(xx, xy, yx, yy, dx, dy);
                if (syncObjectCollection != null)
                {
                    pdfMatrix.Multiply(syncObjectCollection);
                }

                if (glyphIndex >= 0 && glyphIndex < wrapperEnabled.Length)
                {
                    uint num4 = wrapperEnabled[glyphIndex];
                    // A component is drawn only when its record is larger than the ten-byte header
                    // and starts inside the stream.
                    if (wrapperEnabled[glyphIndex + 1] > num4 + 10u && (ulong)num4 < (ulong)dataAvailable.Length)
                    {
                        long num5 = dataAvailable.Seek((long)wrapperEnabled[glyphIndex], SeekOrigin.Begin);
                        // A positive contour count means a simple glyph, which is drawn straight
                        // into the shared path with this component's matrix. Otherwise the glyph
                        // is treated as another composite.
                        if (PdfNumberReader.ReadShort(dataAvailable, this.dataAvailable) > 0)
                        {
                            dataAvailable.Seek(-2L, SeekOrigin.Current);
                            variableCollection.ExtractReference();
                            this.OpenXmlFile(dataAvailable, wrapperEnabled, glyphIndex, timerList, pdfMatrix,variableCollection);
                        }
                        else if (this.compositeStack.Add(glyphIndex))
                        {
                            // Add fails when the index is already being expanded higher up, which
                            // stops cycles. The finally block removes the index so the same glyph
                            // can still appear as a sibling component.
                            try
                            {
                                this.UpdateReference(dataAvailable, wrapperEnabled, timerList, pdfMatrix, variableCollection);
                            }
                            finally
                            {
                                this.compositeStack.Remove(glyphIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for flag patterns it cannot follow. dataAvailable holds each contour's
        /// last point index, and num tracks the first index of the current contour.
        /// </summary>
        private bool QuoteForm(ushort[] dataAvailable, PdfPoint[] wrapperEnabled, byte[] timerList, ExtensibleGraphicPath syncObjectCollection)
        {
            int num = 0;
            for (int i = 0; i < dataAvailable.Length; i++)
            {
                bool flag = true;
                int num2 = (int)dataAvailable[i];
                double num3 = wrapperEnabled[num].X;
                double num4 = wrapperEnabled[num].Y;
                double num5 = wrapperEnabled[num2].X;
                double num6 = wrapperEnabled[num2].Y;
                double xPrev = num3;
                double yPrev = num4;
                // In the low two bits, 1 is an on-curve point and 0 an off-curve control. Any
                // other value starts a two-control segment whose second point must carry 2, and a
                // contour may not begin with 2.
                byte b = (byte)(timerList[num] & 3);
                if (b == 2)
                {
                    return false;
                }
                // An off-curve start borrows an on-curve last point as the start and drops it from
                // the end. Otherwise the start is the midpoint of the first and last points, e.g.
                // (0,0) and (10,4) give (5,2). num is stepped back so the loop revisits the first
                // point.
                if (b == 0)
                {
                    if ((timerList[num2] & 3) == 1)
                    {
                        num3 = num5;
                        num4 = num6;
                        num2--;
                    }
                    else
                    {
                        num3 = (num3 + num5) / 2.0;
                        num4 = (num4 + num6) / 2.0;
                        num5 = num3;
                        num6 = num4;
                    }
                    num--;
                }

                // LoadMenu receives the contour's start point, and RegisterMethod then receives
                // each on-curve point.
                syncObjectCollection.LoadMenu(num3, num4);
                while (num < num2)
                {
                    num++;
                    b = (byte)(timerList[num] & 3);
                    if (b == 1)
                    {
                        syncObjectCollection.RegisterMethod(wrapperEnabled[num].X, wrapperEnabled[num].Y);
                    }
                    else if (b == 0)
                    {
                        // A run of off-curve points gets an implied point at the midpoint of each
                        // pair, and each one is reached by a four-argument ToggleTextFile call.
                        // The run ends at the next on-curve point.
                        bool flag2 = false;
                        xPrev = wrapperEnabled[num].X;
                        yPrev = wrapperEnabled[num].Y;

                        while (num < num2)
                        {
                            num++;
                            b = (byte)(timerList[num] & 3);
                            double x = wrapperEnabled[num].X;
                            double y = wrapperEnabled[num].Y;

                            if (b == 1)
                            {
                                syncObjectCollection.ToggleTextFile(xPrev, yPrev, x, y);
                                flag2 = true;
                                break;
                            }
                            if (b != 0)
                            {
                                return false;
                            }
                            
                            double x2 = (xPrev + x) / 2.0;
                            double y2 = (yPrev + y) / 2.0;
                            syncObjectCollection.ToggleTextFile(xPrev, yPrev, x2, y2);

                            xPrev = x;
                            yPrev = y;
                        }

                        if (flag2)
                        {
                            continue;
                        }

                        // The run reached the contour's end while still off-curve, so the last
                        // control curves back to the start and the closing straight segment is
                        // skipped.
                        syncObjectCollection.ToggleTextFile(xPrev, yPrev, num3, num4);
                        flag = false;
                        break;

                    }
                    else
                    {
                        // The point after this one must carry flag 2, or the whole outline is
                        // rejected.
                        if (num + 1 > num2 || (timerList[num + 1] & 3) != 2)
                        {
                            return false;
                        }
                        
                        num += 2;
                        double xPriv = wrapperEnabled[num - 2].X;
                        double yPriv = wrapperEnabled[num - 2].Y;
                        double xCur = wrapperEnabled[num - 1].X;
                        double yCur = wrapperEnabled[num - 1].Y;

                        // The segment ends at the next point, or at the start point when the
                        // contour runs out, which also closes the contour.
                        if (num <= num2)
                        {
                            double x = wrapperEnabled[num].X;
                            double y = wrapperEnabled[num].Y;
                            syncObjectCollection.SplitTeltanex(xPriv, yPriv, xCur, yCur, x, y);
                        }
                        else
                        {
                            syncObjectCollection.SplitTeltanex(xPriv, yPriv, xCur, yCur, num3, num4);
                            flag = false;
                            break;
                        }
                    }
                }

                // A contour not closed by a curve gets a straight segment back to its start.
                if (flag)
                {
                    syncObjectCollection.RegisterMethod(num3, num4);
                }

                // The next contour starts right after this contour's last index.
                num = dataAvailable[i] + 1;
            }

            // CleanAspect and PublishTreeNode run once after all contours, and only when no
            // contour was rejected.
            syncObjectCollection.CleanAspect();
            syncObjectCollection.PublishTreeNode();
        
            return true;
        }
    }
}

#pragma warning restore 1591
